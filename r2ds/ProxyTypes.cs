// The value types and enums that travel between the data store client and the RIS server.
using System.Data;

namespace Velneto.RISr2.Datastore.WebReference
{
    public enum SortOrder { Ascending, Descending }

    public class ColSortDecl
    {
        public string ColumnName { get; set; }
        public SortOrder Order { get; set; }
    }

    public class SortDeclaration
    {
        public ColSortDecl[] Cols { get; set; }
    }

    /// <summary>A filter the server applies to a lookup table; see its subclasses.</summary>
    public abstract class BaseBoolExpression { }

    /// <summary>Column Operator Value, Operator one of = &lt;&gt; &lt; &lt;= &gt; &gt;= LIKE (with % wildcards).</summary>
    public class ColumnBoolExpression : BaseBoolExpression
    {
        public string ColumnName { get; set; }
        public string Operator { get; set; }
        public object Value { get; set; }
    }

    public class AndBoolExpression : BaseBoolExpression
    {
        public BaseBoolExpression[] Items { get; set; }
    }

    public class OrBoolExpression : BaseBoolExpression
    {
        public BaseBoolExpression[] Items { get; set; }
    }

    public enum PortalWebPageTypes { Prescribe, ManageMedications, ManageAllergies }

    public class FKMetaData
    {
        public string SrcTable { get; set; }
        public string SrcColumn { get; set; }
        public string DstTable { get; set; }
        public string DstColumn { get; set; }
    }

    public enum MRFormatType { Pdf, Word, Excel }

    public class MRParameterValue { }

    public class MRDiscreteParameterValue : MRParameterValue
    {
        public object Value { get; set; }
    }

    public class MRParameter
    {
        public string Name { get; set; }
        public MRParameterValue[] Values { get; set; }
    }

    public class UploadMUClinicalDocumentResult
    {
        public bool UploadProcessSuccessful { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class DynamicSearchTreeRelationsData
    {
        public DataSet ds;
        public string[][] firstLevel;
    }
}
