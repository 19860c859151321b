using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Lib.util;

namespace Tests
{
    using DataWindow = Velneto.RISr2.DataWindow.DataWindowBase.DataWindow;

    /// <summary>Set-up of the tests that show windows: a form of their own, disposed after each test, with the seeded user admin signed in.</summary>
    public abstract class FormTest : IDisposable
    {
        protected readonly Form mForm = new Form();

        protected FormTest()
        {
            UserContext.getInstance().Login("admin", "");
        }

        public void Dispose()
        {
            mForm.Dispose();
        }

        /// <summary>Shows on the form a container whose one tab holds a window of type T (namespace DataWindow.dw of the tests), made by the container's tabs as a host's are.</summary>
        protected DWContainer Open<T>(out T window) where T : DataWindow
        {
            TestingDWVersion.TestVer = 1;                       // the window is looked up in this assembly
            TestingDWVersion.curTestAsm = typeof(T).Assembly;
            try
            {
                DWContainer dwc = new DWContainer { Size = new System.Drawing.Size(800, 600) };
                dwc.dwTabs1.DWCTabs = typeof(T).Name + "\r" + typeof(T).FullName + "\rN\n";
                mForm.Controls.Add(dwc);
                mForm.Show();
                window = (T)dwc.dwTabs1.GetDataWindows()[0];
                return dwc;
            }
            finally
            {
                TestingDWVersion.TestVer = 0;
                TestingDWVersion.curTestAsm = null;
            }
        }
    }

    internal static class Dialogs
    {
        /// <summary>Runs trigger, which opens a modal form of type T, and answers that form with answer once it is shown.</summary>
        public static bool Answer<T>(Action trigger, Action<T> answer, string title = null) where T : Form
        {
            bool answered = false;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    T frm = Application.OpenForms.OfType<T>().FirstOrDefault(f => title == null || f.Text == title);
                    if (frm == null || !frm.Visible)
                        return;
                    timer.Stop();
                    answered = true;
                    answer(frm);
                };
                timer.Start();
                trigger();
            }
            return answered;
        }

        public static T Field<T>(this object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }
    }
}
