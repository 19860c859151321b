using System;
using System.Collections.Generic;
using System.Text;

using System.Reflection;
using System.ServiceModel;
using System.Data.SqlClient;

using Microsoft.JScript;
using Microsoft.JScript.Vsa;

using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues
{
    public class Evaluator
    {
        static AppDomain ad2 = null;
        static EvaluatorAppD OurEval = null;
        public static bool NoAppDomains = false; 
        static EvaluatorAppD nonAppDomainInst = null;
        public static bool ShowDebugInfo = false;

        public static object Eval(string str)
        {
            if (NoAppDomains) {
                if (nonAppDomainInst == null) {
                    nonAppDomainInst = new EvaluatorAppD();
                    //just in case one got created on closing, we might as well dispose.
                    Velneto.RISr2.Datastore.WebReference.ServiceWse.BeforeWSCall -= new ServiceWse.WSCall(ServiceWse_BeforeWSCall);
                    // Same remove-then-add pattern as the isolated path, so the recycle handler is
                    // attached once.
                    Velneto.RISr2.Datastore.WebReference.ServiceWse.BeforeWSCall += new ServiceWse.WSCall(ServiceWse_BeforeWSCall);
                }
                return nonAppDomainInst.Eval(str);
            }

            // Either reference being null rebuilds the whole isolation domain, including after
            // Dispose cleared them.
            if (ad2 == null || OurEval == null) {
                #region Create AppDomain One time...
                AppDomainSetup setup2 = new AppDomainSetup();
                setup2.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
                setup2.DisallowBindingRedirects = false;
                setup2.ShadowCopyDirectories = AppDomain.CurrentDomain.SetupInformation.ShadowCopyDirectories;
                setup2.LoaderOptimization = LoaderOptimization.SingleDomain;
                setup2.DisallowCodeDownload = true;
                setup2.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

                System.Security.PermissionSet DefaultPerms = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
                OurEval = null;
                ad2 = AppDomain.CreateDomain("AD #2", null, setup2, DefaultPerms, null);
                // The returned object is a proxy; Eval calls cross into the other domain and the
                // result is marshalled back.
                OurEval = (EvaluatorAppD)ad2.CreateInstanceAndUnwrap(typeof(EvaluatorAppD).Assembly.FullName, typeof(EvaluatorAppD).FullName);

                //If the server username (ApplicationId) or the service link changes, we should throw out our evaluator..
                //Evaluator shouldn't hurt anything, and also impacts RC/Dose caclulations.
                #region For App Id changes
                Velneto.RISr2.Datastore.WebReference.ServiceWse.BeforeWSCall -= new ServiceWse.WSCall(ServiceWse_BeforeWSCall);//ensure one time hookup.
                // Removing the handler first keeps exactly one subscription however many times a
                // domain is rebuilt.
                Velneto.RISr2.Datastore.WebReference.ServiceWse.BeforeWSCall += new ServiceWse.WSCall(ServiceWse_BeforeWSCall);

                #endregion For App Id changes

                #endregion Create AppDomain One time...
            }

            // The evaluator is not thread safe on the same thread. Web services apparently use different
            // threads, so once a web service was called, RISr2.exe was non-responsive.
            //  In reality, web services should probably be called from a different domain that was responsible for the web calls.
            object ret=OurEval.Eval(str);

            // A null result and one whose text is empty both come back as an empty string; any
            // other result comes back as its ToString text, not the original object.
            if (ret == null || ret.ToString().Equals("")) {
                return "";
            }
            StringBuilder ans = new StringBuilder();
            ans.Append(ret.ToString());
            return ans.ToString();
        }

        static int count = 0;
        private static void ServiceWse_BeforeWSCall(string name, object[] args)
        {
            // Calls made from other threads never advance the counter and never recycle the
            // engine.
            if (ServiceWse.mMainThread == System.Threading.Thread.CurrentThread)//Do not recycle non-main thread events.
            {
                //This will reset the evaluator so any static WSWrapper/VSA.Evaluator/VSA/app.restdll/etc... will be refreshed on each call, and allow changes to take effect with debugging..
                //  Reset count every 250 to keep things reasonable (and maybe help performance without compromising the goal...

                //Changed from 250 to 50 to minimize risk of screwing the darn Evaluator helpers up.
                count++;
                // Counts only main-thread service calls; the 51st such call triggers a recycle and
                // the count restarts at zero, so the engine lives for at most 50 calls.
                if (count > 50) {
                    count = 0;
                    Dispose();
                }
            }
        }
        public static object OnlyOneDisposeAtATimePlease=new object();
        //Server Message - q7ud4u75c-p7k6-u59p7-aG6i-2nS4v-9lhe7g65201i7m6o: 'Microsoft.Jscript.Evaluator_2.rem'

        public static void Dispose()
        {
            lock (OnlyOneDisposeAtATimePlease)
            {
                // The domain reference is cleared before unloading so a concurrent Eval builds a
                // fresh domain instead of using one being torn down.
                AppDomain tempAD2 = ad2;
                try
                {
                    ad2 = null;
                    if (tempAD2 != null)
                    {
                        if (OurEval != null)
                        {
                            OurEval.Dispose();
                            OurEval = null;
                        }
                        AppDomain.Unload(tempAD2);
                        tempAD2 = null;
                    }

                    if (nonAppDomainInst != null) {
                        // The in-process engine is not replaced, only reset, so the same instance
                        // keeps serving Eval.
                        nonAppDomainInst.ReNew();
                    }

                    count = 0;//..

                    ad2 = null;
                }
                catch (Exception exc)
                {
                    // Only exceptions whose message contains ".rem'" are swallowed; every other
                    // failure is rethrown after the finally block runs.
                    if (!exc.Message.Contains(".rem'"))
                    {
                        throw;
                    }
                    // else is problem with given message Server Message - q7ud4u75c-p7k6-u59p7-aG6i-2nS4v-9lhe7g65201i7m6o: 'Microsoft.Jscript.Evaluator_2.rem'
                }
                finally
                {
                    // If an exception happened before the unload finished, the domain is still
                    // unloaded here; after a normal pass tempAD2 is null and this is skipped.
                    if (tempAD2 != null)
                    {
                        AppDomain.Unload(tempAD2);
                    }

                }
            }//lock
        }
    }

    public class EvaluatorAppD: MarshalByRefObject
    {
        VsaEngine vsaEng = null;
        /// <summary>
        /// Both constructors build the same engine; the domain argument of the other overload is
        /// not used.
        /// </summary>
        public EvaluatorAppD(){
            vsaEng = VsaEngine.CreateEngine();
            vsaEng.GenerateDebugInfo = false;
            Console.WriteLine(vsaEng.Version);
        }

        public EvaluatorAppD(AppDomain ad)
        {
            vsaEng = VsaEngine.CreateEngine();
            vsaEng.GenerateDebugInfo = false;

            Console.WriteLine(vsaEng.Version);
        }

        public object Eval(string str)
        {
            try {
                // Runs the expression against this instance's engine, so state set by earlier
                // expressions stays until the engine is reset.
                object ret = Microsoft.JScript.Eval.JScriptEvaluate(str,"unsafe", vsaEng);
                return ret;
            }
            catch (JScriptException exc) {
                if (Evaluator.ShowDebugInfo) {
                    //There are supposed to be line numbers in there, but in 10+ years I've never seen one.
                    //On the other hand, maybe they do exist, as applied by app.restdll/etc as "Sheet file 333953b8-7330-469b-90b9-ff2fb712f0be.1.1.548059.cs line 85" least for SendMessage.
                    MessageBoxCS.ShowException(null, exc, "Possible Syntax Error", "");
                }
                // The error is always rethrown; the message box appears only when ShowDebugInfo is
                // set.
                throw;
            }
        }

        internal void ReNew()
        {
            if (vsaEng != null)
            {
                vsaEng.RevokeCache();
                vsaEng.Reset();
                vsaEng.Restart();
            }
        }

        /// <summary>
        /// Does the same reset as ReNew but without the null check, so it assumes the engine was
        /// created.
        /// </summary>
        internal void Dispose()
        {
            vsaEng.RevokeCache();
            vsaEng.Reset();
            vsaEng.Restart();
        }

    }

    public class StringArray:List<string>
    {
        /// <summary>
        /// Joins items with a line feed and no trailing separator; an empty list gives an empty
        /// string, and three items give "a\nb\nc".
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();

            foreach(string s in this)
            {
                if (ret.Length != 0) ret.Append("\n");
                ret.Append(s);
            }

            return ret.ToString();
        }

    }
}
