// Stand-in for r2Common.Fields, the field model of the Word report host: the named fields of an open
// report document (data fields filled from a data window, user input fields, internal fields).
using System;
using System.Collections.Generic;
using System.Linq;

namespace r2Common.Fields
{
    public class Field
    {
        public string Name { get; set; }
        /// <summary>The text the field shows in the document.</summary>
        public string ReportText { get; set; } = "";
        public bool Approved { get; set; }
        /// <summary>An image written into the field (drawing controls).</summary>
        public byte[] Image { get; set; }
        public DocumentMap.FieldContentType ContentType { get; set; }
        public bool HasEditor { get; set; }
    }

    public class InternalField : Field
    {
        public bool Editable { get; set; }
    }

    public class UserInputField : Field { }

    /// <summary>A field bound to a control: XPathExpression names the control of data window DataWindow.</summary>
    public class DataField : Field
    {
        public string DataWindow { get; set; }
        public string XPathExpression { get; set; }
        public bool AllowUserManualUpdate { get; set; }
        public Dictionary<decimal, string> rowMapping { get; set; }
        /// <summary>The rows written into a repeating field, keyed as the report rows.</summary>
        public Dictionary<decimal, string> Rows { get; set; }
    }

    public class DocumentMap
    {
        public enum FieldContentType { TEXT_FIELD, RTF_FIELD }

        public List<Field> Fields { get; } = new List<Field>();
        public IEnumerable<DataField> DataFields => Fields.OfType<DataField>();
        public IEnumerable<UserInputField> UserInputs => Fields.OfType<UserInputField>();
        public IEnumerable<InternalField> InternalFields => Fields.OfType<InternalField>();

        public List<Field> GetFieldByName(string name) => Fields.Where(f => f.Name == name).ToList();

        public List<Field> GetFieldsByName(string name, Type type) => Fields.Where(f => f.Name == name && type.IsInstanceOfType(f)).ToList();
    }
}
