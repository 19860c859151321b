using System.Collections.Generic;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.r2Common.Utils.DataSet
{
    /// <summary>The server-side filter of an ICD code search: active codes whose code starts with the text or whose description contains it, of the coding scheme when one is given (a key above 0).</summary>
    public static class ICD10FilterHelper
    {
        public static BaseBoolExpression GetExpression(string searchText, decimal codingSchemeKey)
        {
            List<BaseBoolExpression> all = new List<BaseBoolExpression>
            {
                new ColumnBoolExpression { ColumnName = "ACTIVE", Operator = "=", Value = "Y" },
            };
            if (!string.IsNullOrEmpty(searchText))
                all.Add(new OrBoolExpression
                {
                    Items = new BaseBoolExpression[]
                    {
                        new ColumnBoolExpression { ColumnName = "CODE", Operator = "LIKE", Value = searchText + "%" },
                        new ColumnBoolExpression { ColumnName = "DESCRIPTION", Operator = "LIKE", Value = "%" + searchText + "%" },
                    }
                });
            if (codingSchemeKey > 0)
                all.Add(new ColumnBoolExpression { ColumnName = "CODE_SCHEME_KEY", Operator = "=", Value = codingSchemeKey });
            return new AndBoolExpression { Items = all.ToArray() };
        }
    }
}
