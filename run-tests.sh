#!/usr/bin/env bash
# Builds everything, runs the xunit tests under Mono (and Xvfb where there is no display),
# and ends with "P passed, F failed"; exits non-zero when a test fails or none ran.
set -o pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build DataWindow.sln -nologo -v:q -clp:NoSummary || exit 1
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
if [ -z "$DISPLAY" ]; then
  # a display of our own, waited for until its socket is there (xvfb-run -a sometimes hands over too soon)
  n=$((100 + RANDOM % 400)); while [ -e /tmp/.X$n-lock ]; do n=$((n + 1)); done
  Xvfb :$n -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 & xpid=$!
  trap 'kill $xpid 2>/dev/null' EXIT
  for i in $(seq 100); do [ -S /tmp/.X11-unix/X$n ] && break; sleep 0.1; done
  export DISPLAY=:$n
fi
timeout 600 mono "$runner" tests/bin/Debug/Tests.dll -noshadow | tee /tmp/xunit-out.$$
summary=$(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' /tmp/xunit-out.$$ | tail -1)
rm -f /tmp/xunit-out.$$
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary"); errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary"); skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
passed=$((total - failed - skipped)); failed=$((failed + errors))
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
