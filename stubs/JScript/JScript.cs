// Stand-in for Microsoft.JScript / Microsoft.JScript.Vsa (the .NET Framework JScript engine, absent
// from Mono): VsaEngine, Eval.JScriptEvaluate and JScriptException, handing the evaluation on to the
// Jint JavaScript interpreter from NuGet. One Jint engine per VsaEngine keeps the state of earlier
// expressions until Reset; the System namespace of .NET is reachable as in JScript's "unsafe" mode.
using System;
using Jint;
using Jint.Runtime;
using Jint.Runtime.Interop;

namespace Microsoft.JScript.Vsa
{
    public class VsaEngine
    {
        private Engine engine;

        public static VsaEngine CreateEngine() => new VsaEngine();

        public bool GenerateDebugInfo { get; set; }
        public string Version => "JScript stand-in on Jint " + typeof(Engine).Assembly.GetName().Version;

        internal Engine Engine => engine ?? (engine = NewEngine());

        private static Engine NewEngine()
        {
            var e = new Engine(o => o.AllowClr(typeof(Uri).Assembly, typeof(System.Data.DataTable).Assembly));
            e.SetValue("System", new NamespaceReference(e, "System"));
            return e;
        }

        /// <summary>Forgets compiled code: nothing is cached beyond the engine itself.</summary>
        public void RevokeCache() { }
        /// <summary>Drops the engine and its global state.</summary>
        public void Reset() { engine = null; }
        /// <summary>Starts a fresh engine.</summary>
        public void Restart() { engine = NewEngine(); }
    }
}

namespace Microsoft.JScript
{
    using Microsoft.JScript.Vsa;

    /// <summary>A script error: syntax error or error thrown while evaluating.</summary>
    [Serializable]
    public class JScriptException : Exception
    {
        public JScriptException(string message, Exception inner) : base(message, inner) { }
        protected JScriptException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    public static class Eval
    {
        /// <summary>Evaluates source on the engine; the value of the last statement is returned as a .NET object.</summary>
        public static object JScriptEvaluate(object source, string unsafeOption, VsaEngine engine)
        {
            try
            {
                return engine.Engine.Evaluate(Convert.ToString(source)).ToObject();
            }
            catch (JavaScriptException e) { throw new JScriptException(e.Message, e); }
            catch (Acornima.ParseErrorException e) { throw new JScriptException(e.Message, e); }
            catch (JintException e) { throw new JScriptException(e.Message, e); }
        }
    }
}
