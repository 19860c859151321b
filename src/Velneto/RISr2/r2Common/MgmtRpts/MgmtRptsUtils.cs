using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Stubs.Reports;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Reporting;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.r2Common.MgmtRpts
{
    /// <summary>
    /// Management reports (forms and labels): the report definition is read from the server's
    /// configuration files and rendered with its parameters (a form or label takes the exam id
    /// as its one parameter), then saved, previewed or printed.
    /// </summary>
    public static class MgmtRptsUtils
    {
        private static readonly Dictionary<MRFormatType, string> mExtensions = new Dictionary<MRFormatType, string>
        {
            { MRFormatType.Pdf, ".pdf" }, { MRFormatType.Word, ".doc" }, { MRFormatType.Excel, ".xls" },
        };

        private static byte[] Render(string reportFile, IEnumerable<MRParameter> parameters)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (MRParameter p in parameters)
                values[p.Name] = string.Join(",", (p.Values ?? new MRParameterValue[0]).OfType<MRDiscreteParameterValue>().Select(v => Convert.ToString(v.Value)));
            return ReportRenderer.Render(RISDataStore.getInstance().getConfigurationFile(reportFile, -1), values);
        }

        private static byte[] RenderForExam(string reportFile, object examId)
        {
            MRParameter[] parameters = RISDataStore.getInstance().GetMRReportParameters(reportFile, UserContext.getInstance().userPersonKey, RISShellViewDataElements.SectionCode);
            if (parameters.Length > 0)
                parameters[0].Values = new MRParameterValue[] { new MRDiscreteParameterValue { Value = examId } };
            return Render(reportFile, parameters);
        }

        /// <summary>Renders the report with the parameters into a new temporary file named after the report; returns the file's path.</summary>
        public static string SaveReportToFile(string reportFile, string reportName, MRParameter[] parameters, MRFormatType format)
        {
            string name = string.Join("_", (string.IsNullOrEmpty(reportName) ? Path.GetFileNameWithoutExtension(reportFile) : reportName).Split(Path.GetInvalidFileNameChars()));
            string path = Path.Combine(Path.GetTempPath(), name + "_" + Guid.NewGuid().ToString("N") + mExtensions[format]);
            File.WriteAllBytes(path, Render(reportFile, parameters));
            return path;
        }

        /// <summary>Shows the form or label of each exam in a preview window.</summary>
        public static void previewFormOrLabel(string reportFile, ArrayList examIds)
        {
            foreach (object examId in examIds)
            {
                IPDFViewer viewer = PDFViewerFactory.GetPDFViewer();
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
                File.WriteAllBytes(path, RenderForExam(reportFile, examId));
                viewer.Open(path);
                using (Form preview = new Form { Text = Path.GetFileNameWithoutExtension(reportFile) + " - " + examId, Size = new Size(800, 600) })
                {
                    Control c = viewer.GetControl();
                    c.Dock = DockStyle.Fill;
                    preview.Controls.Add(c);
                    preview.ShowDialog();
                }
            }
        }

        /// <summary>Prints the form or label of the exam on the printer, the given number of copies.</summary>
        public static void PrintFormOrLabel(string reportFile, string documentName, decimal examId, string printerName, int copies)
        {
            string[] lines = Encoding.UTF8.GetString(RenderForExam(reportFile, examId)).Split('\n');
            using (PrintDocument doc = new PrintDocument { DocumentName = documentName })
            {
                if (!string.IsNullOrEmpty(printerName))
                    doc.PrinterSettings.PrinterName = printerName;
                doc.PrinterSettings.Copies = (short)Math.Max(1, copies);
                doc.PrintPage += (s, e) =>
                {
                    using (Font font = new Font(FontFamily.GenericMonospace, 10))
                        e.Graphics.DrawString(string.Join("\n", lines), font, Brushes.Black, e.MarginBounds);
                };
                doc.Print();
            }
        }

        /// <summary>Asks for a folder and saves there the form or label of each exam.</summary>
        public static void SaveFormOrLabel(string reportFile, string name, ArrayList examIds)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                foreach (object examId in examIds)
                    File.WriteAllBytes(Path.Combine(dlg.SelectedPath, string.Join("_", (name + "_" + examId).Split(Path.GetInvalidFileNameChars())) + ".pdf"), RenderForExam(reportFile, examId));
            }
        }
    }
}
