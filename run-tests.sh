#!/usr/bin/env bash
# Builds everything, runs the xunit tests under Mono (and Xvfb where there is no display),
# and ends with "P passed, F failed"; exits non-zero when a test fails or none ran.
set -o pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build DataWindow.sln -nologo -v:q -clp:NoSummary || exit 1
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
xvfb=""; [ -z "$DISPLAY" ] && xvfb="xvfb-run -a"
timeout 600 $xvfb mono "$runner" tests/bin/Debug/Tests.dll -noshadow | tee /tmp/xunit-out.$$
summary=$(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' /tmp/xunit-out.$$ | tail -1)
rm -f /tmp/xunit-out.$$
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary"); errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary"); skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
passed=$((total - failed - skipped)); failed=$((failed + errors))
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
