/*
 * Describes where a bound screen field lives in stored data: a DataSet name, a table in that
 * DataSet and a field in that table. It also holds an optional filter field and value and a lookup
 * flag. Every property is a DataMember, so the whole mapping can go through WCF data contract
 * serialization. Equals, the == and != operators and the hash code all rest on the three names
 * alone. Two mappings that differ only in their filter or lookup flag therefore count as the same.
 */
#region System Using Directives

using System.Runtime.Serialization;

#endregion

namespace Velneto.RISr2.DataWindow.DataWindowBase.DataBinder
{
    /// <summary>
    /// DSCBindMappingFormat - This class is DataContract format for serializing the DSC bind mapping objects.
    /// </summary>
    [DataContract]
    public class DSCBindMappingFormat : IBindMappingFormat
    {
        // For Schedule Message
        /// <summary>
        /// Name of DataSet type
        /// </summary>
        protected string _dataSetName;
        /// <summary>
        /// Name of DataTable in DataSet 
        /// </summary>
        protected string _dataSetTableName;
        /// <summary>
        /// Name of DataTable Filed in DataTable 
        /// </summary>
        protected string _dataSetFieldName;

        /// <summary>
        /// Optional pair naming a column and the value it must hold to pick rows. Both stay null
        /// unless set through the filter constructor, the copy constructor or the properties.
        /// </summary>
        protected string _filterField;
        protected string _filterValue;

        /// <summary>
        /// Lookup Table Indicator
        /// </summary>
        protected bool _isLookup; //ebr-7074


        /// <summary>
        /// Gets or sets DataSet Name.
        /// </summary>
        [DataMember]
        public string DataSetName
        {
            get { return _dataSetName; }
            set { _dataSetName = value; }
        }

        /// <summary>
        /// Gets or sets DataSet Table Name.
        /// </summary>
        [DataMember]
        public string DataSetTableName
        {
            get { return _dataSetTableName; }
            set { _dataSetTableName = value; }
        }

        /// <summary>
        /// Gets or sets DataSet Field Name.
        /// </summary>
        [DataMember]
        public string DataSetFieldName
        {
            get { return _dataSetFieldName; }
            set { _dataSetFieldName = value; }
        }

        [DataMember]
        public string FilterField
        {
            get { return _filterField; }
            set { _filterField = value; }
        }

        [DataMember]
        public string FilterValue
        {
            get { return _filterValue; }
            set { _filterValue = value; }
        }

        //ebr-7074
        /// <summary>
        /// Gets or sets Lookup Table boolean.
        /// </summary>
        [DataMember]
        public bool IsLookup
        {
            get { return _isLookup; }
            set { _isLookup = value; }
        }


        /// <summary>
        /// DSCBindMappingFormat - Constructor
        /// </summary>
        /// <param name="dataSetName">Name of DataSet type</param>
        /// <param name="dataSetTableName">Name of DataTable in DataSet </param>
        /// <param name="dataSetFieldName">Name of DataTable Filed in DataTable</param>
        //ebr-7074
        public DSCBindMappingFormat(string dataSetName, string dataSetTableName, string dataSetFieldName)
        {
            this.DataSetName = dataSetName;
            this.DataSetTableName = dataSetTableName;
            this.DataSetFieldName = dataSetFieldName;
            // Every constructor chains here, so each new mapping, copies included, starts with
            // IsLookup false.
            this.IsLookup = false;
        }

        /// <summary>
        /// DSCBindMappingFormat - Constructor with FilterField & FilterValue
        /// </summary>
        /// <param name="dataSetName">Name of DataSet type</param>
        /// <param name="dataSetTableName">Name of DataTable in DataSet </param>
        /// <param name="dataSetFieldName">Name of DataTable Filed in DataTable</param>
        /// <param name="filterField">Filter field on the data table</param>
        /// <param name="filterValue">Filter value to be used to filter the data table</param>
        //ebr-7074
        public DSCBindMappingFormat(string dataSetName, string dataSetTableName, string dataSetFieldName, string filterField, string filterValue) :
            this(dataSetName, dataSetTableName, dataSetFieldName)
        {
            this.FilterField = filterField;
            this.FilterValue = filterValue;
        }

        /// <summary>
        /// DSCBindMappingFormat - Copy Constructor
        /// </summary>
        /// <param name="sourceDSCBindMappingFormat">mapping format to copy</param>
        //ebr-7074
        public DSCBindMappingFormat(DSCBindMappingFormat sourceDSCBindMappingFormat) :
            this(sourceDSCBindMappingFormat.DataSetName,
            sourceDSCBindMappingFormat.DataSetTableName,
            sourceDSCBindMappingFormat.DataSetFieldName)
        {
            // The filter pair is copied only when the source has a FilterField, so a source with a
            // FilterValue but a null FilterField leaves both null here. The source must not be
            // null, because the chained constructor call already reads its properties.
            if(sourceDSCBindMappingFormat.FilterField != null)
            {
                this.FilterField = sourceDSCBindMappingFormat.FilterField;
                this.FilterValue = sourceDSCBindMappingFormat.FilterValue;
            }
        }

        /// <summary>
        /// Compares only DataSetName, DataSetTableName and DataSetFieldName, each with ordinal,
        /// case-sensitive string equality in which two nulls count as equal. A null argument or one
        /// that is not a DSCBindMappingFormat gives false. For example ("DS", "T", "F") equals
        /// ("DS", "T", "F") whatever their filters hold, but not ("DS", "t", "F").
        /// </summary>
        public bool MyEquals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            DSCBindMappingFormat dscBindMappingFormat = obj as DSCBindMappingFormat;
            if (dscBindMappingFormat == null)
            {
                return false;
            }
            if ((this.DataSetName == null && dscBindMappingFormat.DataSetName == null) || (this.DataSetName != null && this.DataSetName.Equals(dscBindMappingFormat.DataSetName)))
            {
                if ((this.DataSetTableName == null && dscBindMappingFormat.DataSetTableName == null) || (this.DataSetTableName != null && this.DataSetTableName.Equals(dscBindMappingFormat.DataSetTableName)))
                {
                    if ((this.DataSetFieldName == null && dscBindMappingFormat.DataSetFieldName == null) || (this.DataSetFieldName != null && this.DataSetFieldName.Equals(dscBindMappingFormat.DataSetFieldName)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Null-safe comparison of the filter pair. When both FilterFields are null the result is
        /// true whatever the FilterValues hold. Otherwise the FilterFields must be equal, and the
        /// FilterValues must be equal or both null. equalsTo must not be null. MyEquals does not
        /// include this check, so filters never affect equality.
        /// </summary>
        protected bool IsFilterFieldAndFilterValueEqual(DSCBindMappingFormat equalsTo)
        {
            if ((this.FilterField == null && equalsTo.FilterField == null))
            {
                return true;
            }
            else
            {
                if ((this.FilterField != null) &&
                    this.FilterField.Equals(equalsTo.FilterField))
                {
                    if ((FilterValue == null && equalsTo.FilterValue == null) ||
                        (FilterValue != null) && FilterValue.Equals(equalsTo.FilterValue))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            return MyEquals(obj);
        }

        /// <summary>
        /// A null left operand is handled here, because calling Equals on it would throw. Two nulls
        /// are equal, and null against a mapping is not. A null right operand reaches MyEquals,
        /// which returns false.
        /// </summary>
        public static bool operator ==(DSCBindMappingFormat x, DSCBindMappingFormat y)
        {
            if (ReferenceEquals(x, null))
            {
                return ReferenceEquals(y, null);
            }
            return x.Equals(y);
        }

        public static bool operator !=(DSCBindMappingFormat x, DSCBindMappingFormat y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Hashes the concatenation of the same three names Equals compares, so equal mappings
        /// always get equal hashes, and null names concatenate as empty strings. Different splits
        /// can collide: "AB"+"C"+"D" and "A"+"BC"+"D" both give "ABCD". That is allowed, because
        /// Equals still tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            string k = DataSetName + DataSetTableName + DataSetFieldName;

            return k.GetHashCode();
        }
    }
}
