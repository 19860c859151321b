using System;
using System.Windows.Forms;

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
            Form form = new Form { Text = "DataWindow example host", Width = 1000, Height = 700 };
            form.Controls.Add(new Velneto.RISr2.DataWindow.DataWindowBase.TextboxLabel { Dock = DockStyle.Top, Text = "DataWindowBase loaded" });
            // The concrete windows of DataWindow.dll with the admin user's data.
            ConcreteWindowsHost.Show(form, ConcreteWindowsHost.LoadUser("admin"));
            if (Array.IndexOf(args, "--smoke") >= 0)
                form.Shown += (s, e) => { Console.WriteLine("example shown: " + form.Text); form.Close(); };
            Application.Run(form);
        }
    }
}
