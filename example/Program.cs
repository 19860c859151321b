using System;
using System.Collections;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Shortcuts;

namespace Example
{
    /// <summary>
    /// The example host: does what a host program does for the library, then shows its container.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // The outside web hosts the buttons open (prescribing portal, info feeds) run on this machine.
            Stubs.Web.LocalWebHost.Start();
            // The scanning controller runs the scans the windows' scanning buttons ask for.
            Velneto.RISr2.Lib.Scanning.ScanningController.getInstance();
            string userId = "admin";
            UserAdministrationHost.Start(userId);
            Form form = new Form { Text = "DataWindow example host: user " + userId, Width = 1000, Height = 700 };
            ArrayList sets = UserAdministrationHost.LoadUser(userId);
            CachableDWContainer container = UserAdministrationHost.Show(form, sets);
            Button save = new Button { Text = "Save", Dock = DockStyle.Bottom };
            save.Click += (s, e) =>
            {
                if (UserAdministrationHost.Save(container, sets))
                {
                    sets = UserAdministrationHost.LoadUser(userId);
                    container.DataWindowLoadData(sets);
                }
                else
                    MessageBox.Show("Some required fields are empty.");
            };
            form.Controls.Add(save);
            // Shortcut keys are the host's to dispatch: a shown provider whose key is pressed acts (the tabs' F8: next empty required field).
            form.KeyPreview = true;
            form.KeyDown += (s, e) =>
            {
                string key = Velneto.RISr2.Lib.util.ShortcutHelper.getInstance().ConvertToStandardFormat(new KeysConverter().ConvertToString(e.KeyData));
                foreach (Control c in Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.GetControls(form))
                    if (c.Visible && c is IShortcutsProvider && ((IShortcutsProvider)c).getShortCutKey() == key)
                        ((IShortcutsProvider)c).invokeDoAction();
            };
            if (Array.IndexOf(args, "--smoke") >= 0)
                form.Shown += (s, e) => { Console.WriteLine("example shown: " + form.Text + ", tabs: " + container.GetCurrentTabIndex()); form.Close(); };
            Application.Run(form);
        }
    }
}
