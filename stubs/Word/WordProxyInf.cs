// Stand-in for WordProxyInf, the proxy to Word (a host program) through which report documents are
// opened and their fields written. ReportingSystem holds one document's fields in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using r2Common.Fields;

namespace WordProxyInf
{
    public interface IReportingSystem
    {
        object Document { get; }
        string DWCName { get; }
        DocumentMap DocumentMap { get; }
        bool ScreenUpdate { get; set; }
        bool Saved { get; set; }
        void Open(string fileName);
        void Protect();
        void UnProtect();
        List<string> GetFieldNamesInDocument();
        void RemoveAllEditors();
        void SetEditorsOnUserInputFields();
        void SetEditorOnField(Field field);
        void SetFieldValue(Field field, string value);
        void SetFieldValue(Field field, byte[] image);
        void SetFieldValue(Field field, string value, DocumentMap.FieldContentType contentType);
        void SetFieldValue(Field field, Dictionary<decimal, string> rows, Dictionary<decimal, string> rowMapping);
    }

    /// <summary>
    /// A report document in memory: the data window container it was built for (DWCName, e.g. "Exam.dwc")
    /// and its fields. Open names the document; nothing is drawn.
    /// </summary>
    public class ReportingSystem : IReportingSystem
    {
        public ReportingSystem(string dwcName, params Field[] fields)
        {
            DWCName = dwcName;
            DocumentMap.Fields.AddRange(fields);
        }

        public object Document { get; private set; }
        public string DWCName { get; }
        public DocumentMap DocumentMap { get; } = new DocumentMap();
        public bool ScreenUpdate { get; set; } = true;
        public bool Saved { get; set; }
        public bool Protected { get; private set; }

        public void Open(string fileName) { Document = fileName; }
        public void Close() { Document = null; }
        public void Protect() { Protected = true; }
        public void UnProtect() { Protected = false; }

        /// <summary>The names of the controls the data fields are filled from (their XPathExpression).</summary>
        public List<string> GetFieldNamesInDocument() => DocumentMap.DataFields.Select(d => d.XPathExpression).Distinct().ToList();

        public void RemoveAllEditors() { foreach (Field f in DocumentMap.Fields) f.HasEditor = false; }

        public void SetEditorsOnUserInputFields()
        {
            foreach (Field f in DocumentMap.UserInputs) f.HasEditor = !f.Approved;
        }

        public void SetEditorOnField(Field field) { field.HasEditor = true; }

        public void SetFieldValue(Field field, string value) => SetFieldValue(field, value, DocumentMap.FieldContentType.TEXT_FIELD);

        public void SetFieldValue(Field field, byte[] image)
        {
            field.Image = image;
            field.ReportText = "";
            Saved = false;
        }

        public void SetFieldValue(Field field, string value, DocumentMap.FieldContentType contentType)
        {
            field.ReportText = value ?? "";
            field.ContentType = contentType;
            Saved = false;
        }

        public void SetFieldValue(Field field, Dictionary<decimal, string> rows, Dictionary<decimal, string> rowMapping)
        {
            if (field is DataField d) d.Rows = new Dictionary<decimal, string>(rows);
            field.ReportText = string.Join(Environment.NewLine, rows.Values);
            Saved = false;
        }
    }
}
