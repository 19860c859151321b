/*
 * Lets a property declare, by attribute, which lookup table and display column feed its drop-down.
 * LookupTablePopulateConverter reads the LookupTableMapping attribute from the edited property's
 * descriptor and calls its GetValues. GetValues loads the table from RISDataStore and returns the
 * display column values ordered by that column, and the converter sorts the result again as
 * strings.
 */
using System;
using System.Collections.Generic;
using Velneto.RISr2.Datastore;
using System.Data;
using System.ComponentModel;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters.LookupTablePopulate
{
    public class LookupTableMapping : System.Attribute
    {        
        public string LookupTable="";
        public string DisplayField="";
        /// <summary>
        /// Only tested against null: any non-null value adds a blank first entry, and the value
        /// itself is not read here.
        /// </summary>
        public object EmptyValue = null;
        public LookupTableMapping(string lookupTable, string displayField, object emptyValue)
        {
            LookupTable = lookupTable;
            DisplayField = displayField;
            EmptyValue = emptyValue;
        }

        public string[] GetValues()
        {
            DataSet dsLookup = RISDataStore.getInstance().getLookupTable(LookupTable);
            List<string> dsTemp = new List<string>();
            if (EmptyValue != null)
            {
                dsTemp.Add("");
            }

            // Select with an empty filter and DisplayField as the sort returns all rows of the
            // first table ordered by that column.
            foreach (DataRow dr in dsLookup.Tables[0].Select("", DisplayField))
            {
                dsTemp.Add(dr[DisplayField].ToString());
            }
            return dsTemp.ToArray();
        }

    }

    public sealed class LookupTablePopulateConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The attribute is looked up on the property descriptor, so it must be applied to the
            // property being edited.
            Attribute attr = context.PropertyDescriptor.Attributes[typeof(LookupTableMapping)];
            LookupTableMapping ltm = attr as LookupTableMapping; 

            if (ltm == null)
            {
                return new StandardValuesCollection(null);
            }
            List<string> list=new List<string>(ltm.GetValues());
            // The second sort compares the strings themselves; a blank entry, if present, stays
            // first because the empty string sorts before all others.
            list.Sort();
            return new StandardValuesCollection(list.ToArray());
        }        
    }

     
}
