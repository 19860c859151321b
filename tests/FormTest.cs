using System;
using System.Collections.Generic;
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

        /// <summary>Shows on the form a container whose first tab holds a window of type T (namespace DataWindow.dw of the tests), then the tabs moreTabs lists, made by the container's tabs as a host's are.</summary>
        protected DWContainer Open<T>(out T window, string moreTabs = "") where T : DataWindow
        {
            TestingDWVersion.TestVer = 1;                       // the window is looked up in this assembly
            TestingDWVersion.curTestAsm = typeof(T).Assembly;
            try
            {
                DWContainer dwc = new DWContainer { Size = new System.Drawing.Size(800, 600) };
                dwc.dwTabs1.DWCTabs = typeof(T).Name + "\r" + typeof(T).FullName + "\rN\n" + moreTabs;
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

    /// <summary>A window holding one button of type T, for a test to open through the container's tabs (FormTest.Open).</summary>
    public class ButtonWindow<T> : DataWindow where T : Control, new()
    {
        public readonly T Button = new T { Name = "btn" + typeof(T).Name };

        public ButtonWindow()
        {
            Name = GetType().Name;
            Controls.Add(Button);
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

    internal static class Settings
    {
        /// <summary>The client's settings as read from SystemConfiguration.xml, for a test to change and put back.</summary>
        public static Dictionary<string, string> Values
        {
            get { return (Dictionary<string, string>)typeof(Velneto.RISr2.Configuration.SystemConfiguration).GetField("mValues", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GUIConfiguration.getInstance()); }
        }
    }

    /// <summary>While alive, answers each message box that opens with its button of the given text, and adds the box's message to shown.</summary>
    internal sealed class MessageBoxes : IDisposable
    {
        private readonly Timer mTimer = new Timer { Interval = 100 };
        public string Button;

        public MessageBoxes(List<string> shown = null, string button = "OK")
        {
            Button = button;
            mTimer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box == null)
                    return;
                shown?.Add(box.Field<string>("msgbox_text"));   // the message Mono's message box form shows
                box.Controls.OfType<Button>().First(b => b.Text == Button).PerformClick();
            };
            mTimer.Start();
        }

        public void Dispose()
        {
            mTimer.Dispose();
        }
    }
}
