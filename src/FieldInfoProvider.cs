/*
 * Keeps a separate Hashtable of named settings for each extended control or grid column style. The
 * bag is created on first access, and the designer and runtime read it through typed Get/Set
 * method pairs. Every getter goes through Str, Bool or Int, which fall back to a per-property
 * default when the object is null, the key is unset or the stored value has another type; every
 * setter goes through Put. Bags can be copied out and back as flat key-value arrays, or taken over
 * from another provider by Merge. A second table caches each control's parsed default-value
 * dataset, and the setters that change its source XML drop that cache entry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// Extender provider holding the data mapping and behaviour settings of each control of a
    /// DataWindow (data set, table, field, filter, lookups, read-only groups...). Each control has
    /// its own property bag; string getters give "" (never null) when nothing was set.
    /// </summary>
    [ProvideProperty("DataSet", typeof(Component))]
    [ProvideProperty("DataTable", typeof(Component))]
    [ProvideProperty("Field", typeof(Component))]
    [ProvideProperty("FilterField", typeof(Component))]
    [ProvideProperty("FilterValue", typeof(Component))]
    [ProvideProperty("FilterValueLookupTable", typeof(Component))]
    [ProvideProperty("LinkedTo", typeof(Component))]
    [ProvideProperty("LinkedToDataGridRow", typeof(Component))]
    [ProvideProperty("DataLoadingEnabled", typeof(Component))]
    [ProvideProperty("DataSavingEnabled", typeof(Component))]
    [ProvideProperty("RunTimeHide", typeof(Component))]
    [ProvideProperty("DefaultValuesEditor", typeof(Component))]
    [ProvideProperty("LookupDataSet", typeof(Component))]
    [ProvideProperty("LookupDataTable", typeof(Component))]
    [ProvideProperty("LookupID", typeof(Component))]
    [ProvideProperty("LookupDesc", typeof(Component))]
    [ProvideProperty("DesignComment", typeof(Component))]
    public sealed class FieldInfoProvider : Component, IExtenderProvider
    {
        /// <summary>
        /// Maps each extended object, by reference, to its own Hashtable of setting name to value.
        /// GetData fills it lazily, so even a getter call on a new control adds an empty bag here.
        /// </summary>
        private Hashtable mLookup = new Hashtable();
        /// <summary>
        /// Caches the parsed DefaultValuesDS per control. GetDefaultValueDataSet fills it, and
        /// SetDefaultValueDS and SetKeysValuesByControl remove a control's entry so that changed
        /// XML is parsed again.
        /// </summary>
        private Hashtable mDefaultValueDataSets = new Hashtable();

        /// <summary>
        /// Lets the designer attach the properties named in the ProvideProperty attributes to
        /// controls and to DataGrid column styles, which are components but not controls; any other
        /// component gets none. Get/Set pairs without such an attribute, for example
        /// LinkedToDataGridSingleCheck, are not offered as designer properties and are reached only
        /// through calls.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            return extendee is Control || extendee is DataGridColumnStyle;
        }

        /// <summary>
        /// Returns the bag for ctr, creating and storing an empty one on first use, so callers can
        /// read and write without null checks. A null ctr makes the Hashtable indexer throw
        /// ArgumentNullException, which is why Str, Bool and Int test for null first while Put does
        /// not.
        /// </summary>
        private Hashtable GetData(object ctr)
        {
            Hashtable h = mLookup[ctr] as Hashtable;
            if (h == null)
            {
                h = new Hashtable();
                mLookup[ctr] = h;
            }
            return h;
        }

        /// <summary>
        /// Returns the stored string or def. A missing key, a null value and a non-string value all
        /// give def. With the arguments used here, getters therefore return "" or their own
        /// fallback such as "{0}", "NONE" or "-".
        /// </summary>
        private string Str(object ctr, string key, string def = "")
        {
            if (ctr == null) return def;
            return GetData(ctr)[key] as string ?? def;
        }

        /// <summary>
        /// Only a boxed bool counts; an unset key or a value of another type, such as the string
        /// "True" restored by SetKeysValuesByControl, gives def. That is why DataLoadingEnabled
        /// reads true until something stores false.
        /// </summary>
        private bool Bool(object ctr, string key, bool def = false)
        {
            if (ctr == null) return def;
            object v = GetData(ctr)[key];
            return v is bool ? (bool)v : def;
        }

        /// <summary>
        /// Works like Bool with a fixed fallback of 0; a boxed long or a numeric string is not an
        /// int and also reads as 0.
        /// </summary>
        private int Int(object ctr, string key)
        {
            if (ctr == null) return 0;
            object v = GetData(ctr)[key];
            return v is int ? (int)v : 0;
        }

        /// <summary>
        /// Stores the value as given, null included, with no type check; only the typed setters
        /// keep each key's value type in line with its getter.
        /// </summary>
        private void Put(object ctr, string key, object value)
        {
            GetData(ctr)[key] = value;
        }

        /// <summary>Takes over the property bags of another provider (a child window's controls moved into this window); the bags are shared.</summary>
        internal void Merge(FieldInfoProvider fieldInfoProvider)
        {
            // Copies references, not contents: afterwards both providers hold the same bag
            // objects, so a later Set through either one shows in both. Keys already present here
            // are overwritten. The default-value cache is not merged, so this provider parses the
            // XML again on its first GetDefaultValueDataSet call.
            foreach (object key in fieldInfoProvider.mLookup.Keys)
                mLookup[key] = fieldInfoProvider.mLookup[key];
        }

        /// <summary>Flattens the property bag into key and value pairs: [k0, v0, k1, v1, ...]; nulls become "".</summary>
        public object[] GetKeysValuesByControl(Component ctr)
        {
            // For a control that has no bag yet, GetData creates one and the result is an empty
            // array.
            Hashtable h = GetData(ctr);
            // Two slots per entry, so a bag {Field="Name", Dirty=true} gives an array of length 4;
            // the pair order follows Hashtable enumeration and is not fixed.
            object[] arr = new object[h.Count * 2];
            int i = 0;
            foreach (DictionaryEntry de in h)
            {
                arr[i++] = de.Key;
                // A null stored by a setter comes out as "", which Str reads the same way as an
                // unset key.
                arr[i++] = de.Value ?? "";
            }
            return arr;
        }

        /// <summary>Reads pairs written by GetKeysValuesByControl into the control's bag; DBNull values are skipped.</summary>
        public void SetKeysValuesByControl(object[] keysValues, Component ctr)
        {
            // Merges into the existing bag: keys not in the array keep their values, and nothing
            // is removed.
            Hashtable h = GetData(ctr);
            // Reads whole pairs only. With 5 elements the pairs at 0 and 2 are read and the
            // unpaired key at 4 is ignored; an empty array changes nothing.
            for (int i = 0; i + 1 < keysValues.Length; i += 2)
            {
                // A DBNull value leaves the current entry, if any, untouched instead of storing
                // DBNull. Any other value is stored as it is, so a setting restored as a string
                // makes Bool and Int fall back to their defaults.
                if (keysValues[i + 1] != DBNull.Value)
                    h[keysValues[i]] = keysValues[i + 1];
            }
            // The pairs may have replaced DefaultValueDS, so the cached parsed dataset is dropped
            // and rebuilt on the next GetDefaultValueDataSet call.
            mDefaultValueDataSets.Remove(ctr);
        }

        /// <summary>Makes the controls inside a read-only group or panel of a window read-only, or editable again.</summary>
        private static void SetReadOnlyContents(Component c, bool blnReadOnly)
        {
            Control container = c as Control;
            // Column styles and other non-control components are skipped, and nothing changes
            // while DesignTime.Check is true. The flag itself is still stored by the calling
            // setter.
            if (container == null || Velneto.RISr2.r2Common.Utils.DesignTime.Check)
                return;
            // Each control returned by GetControls for the container gets the same state. The
            // state is applied only at the moment the flag is set, so controls added later are not
            // updated here.
            foreach (Control ctr in DWHelpers.ControlHelper.GetControls(container))
                DWHelpers.ControlHelper.SetReadOnly(ctr, blnReadOnly);
        }

        /// <summary>Makes a control read-only (text boxes) or disabled (other controls).</summary>
        public static void ChangeReadOnly(Control ctr, bool blnReadOnly)
        {
            // TextBoxBase covers TextBox, MaskedTextBox and RichTextBox, which can still be
            // selected and scrolled when read-only. Every other control is disabled instead, and
            // disabling a container also disables its children.
            if (ctr is TextBoxBase)
                ((TextBoxBase)ctr).ReadOnly = blnReadOnly;
            else
                ctr.Enabled = !blnReadOnly;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops only this provider's references. Bag objects shared through Merge stay in
                // the other provider's table and keep their values.
                mLookup.Clear();
                mDefaultValueDataSets.Clear();
            }
            base.Dispose(disposing);
        }

        #region Mapping
        /// <summary>
        /// DefaultValue lets the designer leave a property out of the generated code when it equals
        /// that value. Here the attribute and the fallback Str uses are both "", so an unset
        /// mapping is not written.
        /// </summary>
        [DefaultValue(""), TypeConverter(typeof(DataSetNameConverter))]
        public string GetDataSet(Component c) { return Str(c, "DataSet"); }
        public void SetDataSet(Component c, string v) { Put(c, "DataSet", v); }
        [DefaultValue(""), TypeConverter(typeof(TableNameConverter))]
        public string GetDataTable(Component c) { return Str(c, "DataTable"); }
        public void SetDataTable(Component c, string v) { Put(c, "DataTable", v); }
        [DefaultValue(""), TypeConverter(typeof(FieldNameConverter))]
        public string GetField(Component c) { return Str(c, "Field"); }
        public void SetField(Component c, string v) { Put(c, "Field", v); }
        [DefaultValue(""), TypeConverter(typeof(FilterNameConverter))]
        public string GetFilterField(Component c) { return Str(c, "FilterField"); }
        public void SetFilterField(Component c, string v) { Put(c, "FilterField", v); }
        [DefaultValue("")]
        public string GetFilterValue(Component c) { return Str(c, "FilterValue"); }
        public void SetFilterValue(Component c, string v) { Put(c, "FilterValue", v); }
        [DefaultValue("")]
        public string GetFilterValueLookupTable(Component c) { return Str(c, "FilterValueLookupTable"); }
        public void SetFilterValueLookupTable(Component c, string v) { Put(c, "FilterValueLookupTable", v); }
        [DefaultValue("")]
        public string GetLinkedTo(Component c) { return Str(c, "LinkedTo"); }
        public void SetLinkedTo(Component c, string v) { Put(c, "LinkedTo", v); }
        [DefaultValue("")]
        public string GetLinkedToDataGridRow(Component c) { return Str(c, "LinkedToDataGridRow"); }
        public void SetLinkedToDataGridRow(Component c, string v) { Put(c, "LinkedToDataGridRow", v); }
        public bool GetLinkedToDataGridSingleCheck(Component c) { return Bool(c, "LinkedToDataGridSingleCheck"); }
        public void SetLinkedToDataGridSingleCheck(Component c, bool v) { Put(c, "LinkedToDataGridSingleCheck", v); }
        public string GetLinkedFormatString(Component c) { return Str(c, "LinkedFormatString"); }
        public void SetLinkedFormatString(Component c, string v) { Put(c, "LinkedFormatString", v); }
        /// <summary>
        /// Defaults to true both in the attribute and in Bool, so an unset control loads data and
        /// the designer writes the value only when it is set to false.
        /// </summary>
        [DefaultValue(true)]
        public bool GetDataLoadingEnabled(Component c) { return Bool(c, "DataLoadingEnabled", true); }
        public void SetDataLoadingEnabled(Component c, bool v) { Put(c, "DataLoadingEnabled", v); }
        [DefaultValue(true)]
        public bool GetDataSavingEnabled(Component c) { return Bool(c, "DataSavingEnabled", true); }
        public void SetDataSavingEnabled(Component c, bool v) { Put(c, "DataSavingEnabled", v); }
        public string GetMoreMappings(Component c) { return Str(c, "MoreMappings"); }
        public void SetMoreMappings(Component c, string v) { Put(c, "MoreMappings", v); }
        public string GetMoreMappingsCb(Component c) { return Str(c, "MoreMappingsCb"); }
        public void SetMoreMappingsCb(Component c, string v) { Put(c, "MoreMappingsCb", v); }
        public string GetFieldExpression(Component c) { return Str(c, "FieldExpression"); }
        public void SetFieldExpression(Component c, string v) { Put(c, "FieldExpression", v); }
        public string GetImageField(Component c) { return Str(c, "ImageField"); }
        public void SetImageField(Component c, string v) { Put(c, "ImageField", v); }
        public bool GetLimitToFirstPPS(Component c) { return Bool(c, "LimitToFirstPPS"); }
        public void SetLimitToFirstPPS(Component c, bool v) { Put(c, "LimitToFirstPPS", v); }
        public bool GetForcedPush(Component c) { return Bool(c, "ForcedPush"); }
        public void SetForcedPush(Component c, bool v) { Put(c, "ForcedPush", v); }
        public bool GetSkipImport(Component c) { return Bool(c, "SkipImport"); }
        public void SetSkipImport(Component c, bool v) { Put(c, "SkipImport", v); }
        public bool GetDocumentTogetherSkipCopy(Component c) { return Bool(c, "DocumentTogetherSkipCopy"); }
        public void SetDocumentTogetherSkipCopy(Component c, bool v) { Put(c, "DocumentTogetherSkipCopy", v); }
        public bool GetOverrideValidationForLinkedKeys(Component c) { return Bool(c, "OverrideValidationForLinkedKeys"); }
        public void SetOverrideValidationForLinkedKeys(Component c, bool v) { Put(c, "OverrideValidationForLinkedKeys", v); }
        #endregion

        #region Lookups
        [TypeConverter(typeof(SourceDataSetNameConverter))]
        public string GetLookupDataSet(Component c) { return Str(c, "LookupDataSet"); }
        public void SetLookupDataSet(Component c, string v) { Put(c, "LookupDataSet", v); }
        [TypeConverter(typeof(SourceTableNameConverter))]
        public string GetLookupDataTable(Component c) { return Str(c, "LookupDataTable"); }
        public void SetLookupDataTable(Component c, string v) { Put(c, "LookupDataTable", v); }
        [TypeConverter(typeof(SourceFieldNameConverter))]
        public string GetLookupID(Component c) { return Str(c, "LookupID"); }
        public void SetLookupID(Component c, string v) { Put(c, "LookupID", v); }
        [TypeConverter(typeof(SourceFieldNameConverter))]
        public string GetLookupDesc(Component c) { return Str(c, "LookupDesc"); }
        public void SetLookupDesc(Component c, string v) { Put(c, "LookupDesc", v); }
        public string GetLookupFilterField(Component c) { return Str(c, "LookupFilterField"); }
        public void SetLookupFilterField(Component c, string v) { Put(c, "LookupFilterField", v); }
        public string GetLookupFilterValue(Component c) { return Str(c, "LookupFilterValue"); }
        public void SetLookupFilterValue(Component c, string v) { Put(c, "LookupFilterValue", v); }
        public string GetLookupSortField(Component c) { return Str(c, "LookupSortField"); }
        public void SetLookupSortField(Component c, string v) { Put(c, "LookupSortField", v); }
        public string GetLookupSortOrder(Component c) { return Str(c, "LookupSortOrder"); }
        public void SetLookupSortOrder(Component c, string v) { Put(c, "LookupSortOrder", v); }
        // A data-mapped label whose designer sets no format shows its first value.
        public string GetDisplayFormat(Component c) { return Str(c, "DisplayFormat", "{0}"); }
        public void SetDisplayFormat(Component c, string v) { Put(c, "DisplayFormat", v); }
        public string GetDisplayFormatCb(Component c) { return Str(c, "DisplayFormatCb"); }
        public void SetDisplayFormatCb(Component c, string v) { Put(c, "DisplayFormatCb", v); }
        public bool GetSuppressCommitOnFilterValueChangeInPopulate(Component c) { return Bool(c, "SuppressCommitOnFilterValueChangeInPopulate"); }
        public void SetSuppressCommitOnFilterValueChangeInPopulate(Component c, bool v) { Put(c, "SuppressCommitOnFilterValueChangeInPopulate", v); }
        // The same lookup settings for the auto-suggest text box (AS) and for grid combo columns (_).
        public string GetLookupDataSetAS(Component c) { return Str(c, "LookupDataSet"); }
        /// <summary>
        /// The AS and _ methods read and write the same keys as the plain lookup methods. Setting
        /// LookupDataSetAS therefore also changes what GetLookupDataSet and Get_LookupDataSet
        /// return, and one control holds a single set of lookup values however they are reached.
        /// </summary>
        public void SetLookupDataSetAS(Component c, string v) { Put(c, "LookupDataSet", v); }
        public string GetLookupDataTableAS(Component c) { return Str(c, "LookupDataTable"); }
        public void SetLookupDataTableAS(Component c, string v) { Put(c, "LookupDataTable", v); }
        public string GetLookupDescAS(Component c) { return Str(c, "LookupDesc"); }
        public void SetLookupDescAS(Component c, string v) { Put(c, "LookupDesc", v); }
        public string GetLookupFilterFieldAS(Component c) { return Str(c, "LookupFilterField"); }
        public void SetLookupFilterFieldAS(Component c, string v) { Put(c, "LookupFilterField", v); }
        public string GetLookupFilterValueAS(Component c) { return Str(c, "LookupFilterValue"); }
        public void SetLookupFilterValueAS(Component c, string v) { Put(c, "LookupFilterValue", v); }
        public string GetLookupSortFieldAS(Component c) { return Str(c, "LookupSortField"); }
        public void SetLookupSortFieldAS(Component c, string v) { Put(c, "LookupSortField", v); }
        public string GetLookupSortOrderAS(Component c) { return Str(c, "LookupSortOrder"); }
        public void SetLookupSortOrderAS(Component c, string v) { Put(c, "LookupSortOrder", v); }
        public string Get_LookupDataSet(Component c) { return Str(c, "LookupDataSet"); }
        public void Set_LookupDataSet(Component c, string v) { Put(c, "LookupDataSet", v); }
        public string Get_LookupDataTable(Component c) { return Str(c, "LookupDataTable"); }
        public void Set_LookupDataTable(Component c, string v) { Put(c, "LookupDataTable", v); }
        public string GetItemValue(Component c) { return Str(c, "ItemValue"); }
        public void SetItemValue(Component c, string v) { Put(c, "ItemValue", v); }
        public string GetItemValueLookupTable(Component c) { return Str(c, "ItemValueLookupTable"); }
        public void SetItemValueLookupTable(Component c, string v) { Put(c, "ItemValueLookupTable", v); }
        public string GetDynamicSearchPath(Component c) { return Str(c, "DynamicSearchPath"); }
        public void SetDynamicSearchPath(Component c, string v) { Put(c, "DynamicSearchPath", v); }
        public bool GetDynamicSearchOne2NRelation(Component c) { return Bool(c, "DynamicSearchOne2NRelation"); }
        public void SetDynamicSearchOne2NRelation(Component c, bool v) { Put(c, "DynamicSearchOne2NRelation", v); }
        public string GetNodesMetadata(Component c) { return Str(c, "NodesMetadata"); }
        public void SetNodesMetadata(Component c, string v) { Put(c, "NodesMetadata", v); }
        public bool GetMainDWTree(Component c) { return Bool(c, "MainDWTree"); }
        public void SetMainDWTree(Component c, bool v) { Put(c, "MainDWTree", v); }
        #endregion

        #region Default values and dirtiness
        public string GetDefaultValueDS(Component c) { return Str(c, "DefaultValueDS"); }
        public void SetDefaultValueDS(Component c, string v)
        {
            Put(c, "DefaultValueDS", v);
            // The cached parsed dataset belongs to the old XML; removing it makes the next
            // GetDefaultValueDataSet parse the new one. Besides this setter, only
            // SetKeysValuesByControl drops the entry.
            mDefaultValueDataSets.Remove(c);
        }

        /// <summary>The control's default value rules (DefaultValueDS XML) read into a DefaultValuesDS, kept until the XML changes; a missing FLAGS row is added with every flag off.</summary>
        public DefaultValuesDS GetDefaultValueDataSet(Component c)
        {
            // A cached instance is returned as is. Changes a caller makes to its tables stay in
            // the cache and are seen by later callers, but are not written back to the
            // DefaultValueDS string.
            DefaultValuesDS ds = mDefaultValueDataSets[c] as DefaultValuesDS;
            if (ds == null)
            {
                ds = new DefaultValuesDS();
                string xml = GetDefaultValueDS(c);
                // With no XML, the dataset keeps only the schema DefaultValuesDS itself defines.
                // If ReadXml throws on malformed XML, nothing is cached and the next call tries
                // again.
                if (xml.Length > 0)
                    ds.ReadXml(new StringReader(xml));
                // Rules saved without their FLAGS row take the flags' defaults (all off).
                if (ds.Tables["FLAGS"] != null && ds.Tables["FLAGS"].Rows.Count == 0)
                {
                    // NewRow fills each column with its DefaultValue, DBNull unless the schema
                    // sets one. The loop then overrides only the bool columns, so any non-bool
                    // flag column keeps that initial value.
                    DataRow flags = ds.Tables["FLAGS"].NewRow();
                    foreach (DataColumn col in ds.Tables["FLAGS"].Columns)
                        if (col.DataType == typeof(bool))
                            flags[col] = false;
                    ds.Tables["FLAGS"].Rows.Add(flags);
                    // AcceptChanges on the whole dataset leaves every row, the added FLAGS row
                    // included, Unchanged, so the added row is not reported by GetChanges as an
                    // edit.
                    ds.AcceptChanges();
                }
                // The result is cached whether or not a FLAGS table exists, so the XML is parsed
                // once per control until the cache entry is removed.
                mDefaultValueDataSets[c] = ds;
            }
            return ds;
        }

        /// <summary>
        /// The Editor attribute makes the designer use the DefaultValuesEditor type for this
        /// property. The getter and setter store a plain string under the DefaultValuesEditor key,
        /// separate from DefaultValueDS.
        /// </summary>
        [Editor(typeof(Providers.Editors.DefaultValuesEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string GetDefaultValuesEditor(Component c) { return Str(c, "DefaultValuesEditor"); }
        public void SetDefaultValuesEditor(Component c, string v) { Put(c, "DefaultValuesEditor", v); }
        public string GetDisabledDefaultValue(Component c) { return Str(c, "DisabledDefaultValue"); }
        public void SetDisabledDefaultValue(Component c, string v) { Put(c, "DisabledDefaultValue", v); }
        public bool GetSupportDefaultValueBackslash(Component c) { return Bool(c, "SupportDefaultValueBackslash"); }
        public void SetSupportDefaultValueBackslash(Component c, bool v) { Put(c, "SupportDefaultValueBackslash", v); }
        public bool GetSaveDefaultValuesInHiddenDataWindow(Component c) { return Bool(c, "SaveDefaultValuesInHiddenDataWindow"); }
        public void SetSaveDefaultValuesInHiddenDataWindow(Component c, bool v) { Put(c, "SaveDefaultValuesInHiddenDataWindow", v); }
        public bool GetDisableCustomDSSyncForDefaultValue(Component c) { return Bool(c, "DisableCustomDSSyncForDefaultValue"); }
        public void SetDisableCustomDSSyncForDefaultValue(Component c, bool v) { Put(c, "DisableCustomDSSyncForDefaultValue", v); }
        public bool GetIgnoreDefaultValueOnDirtinessCheck(Component c) { return Bool(c, "IgnoreDefaultValueOnDirtinessCheck"); }
        public void SetIgnoreDefaultValueOnDirtinessCheck(Component c, bool v) { Put(c, "IgnoreDefaultValueOnDirtinessCheck", v); }
        public bool GetIgnoreCompareToPreviousValue(Component c) { return Bool(c, "IgnoreCompareToPreviousValue"); }
        public void SetIgnoreCompareToPreviousValue(Component c, bool v) { Put(c, "IgnoreCompareToPreviousValue", v); }
        /// <summary>
        /// Dirty is only a stored flag: nothing here sets it when data changes, and it reads false
        /// until SetDirty(c, true) is called.
        /// </summary>
        public bool GetDirty(Component c) { return Bool(c, "Dirty"); }
        public void SetDirty(Component c, bool v) { Put(c, "Dirty", v); }
        /// <summary>Comma-separated names of the controls whose dirtiness this control reflects.</summary>
        public string GetIsDirtyControl(Component c) { return Str(c, "IsDirtyControl"); }
        public void SetIsDirtyControl(Component c, string v) { Put(c, "IsDirtyControl", v); }
        #endregion

        #region Layout, input and behaviour
        /// <summary>
        /// AutoResize and AutoTranslate read true when unset, unlike most bool settings here, which
        /// read false.
        /// </summary>
        public bool GetAutoResize(Component c) { return Bool(c, "AutoResize", true); }
        public void SetAutoResize(Component c, bool v) { Put(c, "AutoResize", v); }
        public bool GetAutoTranslate(Component c) { return Bool(c, "AutoTranslate", true); }
        public void SetAutoTranslate(Component c, bool v) { Put(c, "AutoTranslate", v); }
        public bool GetRightToLeftTranslate(Component c) { return Bool(c, "RightToLeftTranslate"); }
        public void SetRightToLeftTranslate(Component c, bool v) { Put(c, "RightToLeftTranslate", v); }
        public bool GetRunTimeHide(Component c) { return Bool(c, "RunTimeHide"); }
        public void SetRunTimeHide(Component c, bool v) { Put(c, "RunTimeHide", v); }
        public bool GetRuntimeEnhance(Component c) { return Bool(c, "RuntimeEnhance"); }
        public void SetRuntimeEnhance(Component c, bool v) { Put(c, "RuntimeEnhance", v); }
        /// <summary>
        /// An unset keyboard type reads as the text "NONE" rather than an empty string.
        /// </summary>
        public string GetOnScreenKeyboardType(Component c) { return Str(c, "OnScreenKeyboardType", "NONE"); }
        public void SetOnScreenKeyboardType(Component c, string v) { Put(c, "OnScreenKeyboardType", v); }
        public bool GetTooltipFromText(Component c) { return Bool(c, "TooltipFromText"); }
        public void SetTooltipFromText(Component c, bool v) { Put(c, "TooltipFromText", v); }
        public bool GetDisplayFocusFrames(Component c) { return Bool(c, "DisplayFocusFrames"); }
        public void SetDisplayFocusFrames(Component c, bool v) { Put(c, "DisplayFocusFrames", v); }
        public bool GetCollapsible(Component c) { return Bool(c, "Collapsible"); }
        public void SetCollapsible(Component c, bool v) { Put(c, "Collapsible", v); }
        public string GetCollapsedValues(Component c) { return Str(c, "CollapsedValues"); }
        public void SetCollapsedValues(Component c, string v) { Put(c, "CollapsedValues", v); }
        public string GetCaptionText(Component c) { return Str(c, "CaptionText"); }
        public void SetCaptionText(Component c, string v) { Put(c, "CaptionText", v); }
        public bool GetOnSaveLoseFocus(Component c) { return Bool(c, "OnSaveLoseFocus"); }
        public void SetOnSaveLoseFocus(Component c, bool v) { Put(c, "OnSaveLoseFocus", v); }
        public bool GetOnSaveExtraRefreshRow(Component c) { return Bool(c, "OnSaveExtraRefreshRow"); }
        public void SetOnSaveExtraRefreshRow(Component c, bool v) { Put(c, "OnSaveExtraRefreshRow", v); }
        /// <summary>
        /// Another setting that reads true when unset, so only an explicit false turns it off.
        /// </summary>
        public bool GetOnChangePopulateModalityTree(Component c) { return Bool(c, "OnChangePopulateModalityTree", true); }
        public void SetOnChangePopulateModalityTree(Component c, bool v) { Put(c, "OnChangePopulateModalityTree", v); }
        public bool GetDisableRefreshOnScroll(Component c) { return Bool(c, "DisableRefreshOnScroll"); }
        public void SetDisableRefreshOnScroll(Component c, bool v) { Put(c, "DisableRefreshOnScroll", v); }
        public bool GetDontShrinkOnValidation(Component c) { return Bool(c, "DontShrinkOnValidation"); }
        public void SetDontShrinkOnValidation(Component c, bool v) { Put(c, "DontShrinkOnValidation", v); }
        public bool GetEnableShortcutKeys(Component c) { return Bool(c, "EnableShortcutKeys"); }
        public void SetEnableShortcutKeys(Component c, bool v) { Put(c, "EnableShortcutKeys", v); }
        public bool GetHideUpDown(Component c) { return Bool(c, "HideUpDown"); }
        public void SetHideUpDown(Component c, bool v) { Put(c, "HideUpDown", v); }
        public bool GetApplyPhoneNumberMask(Component c) { return Bool(c, "ApplyPhoneNumberMask"); }
        public void SetApplyPhoneNumberMask(Component c, bool v) { Put(c, "ApplyPhoneNumberMask", v); }
        public string GetDateFormat(Component c) { return Str(c, "DateFormat"); }
        public void SetDateFormat(Component c, string v) { Put(c, "DateFormat", v); }
        public string GetDesignComment(Component c) { return Str(c, "DesignComment"); }
        public void SetDesignComment(Component c, string v) { Put(c, "DesignComment", v); }
        public bool GetMultipleValuesPanel(Component c) { return Bool(c, "MultipleValuesPanel"); }
        public void SetMultipleValuesPanel(Component c, bool v) { Put(c, "MultipleValuesPanel", v); }
        #endregion

        #region Dates shown as numbers (ages)
        /// <summary>
        /// An unset conversion type reads "NONE". The three cutoffs below read 0 when unset or when
        /// stored as anything but an int.
        /// </summary>
        public string GetDateToNumConversionType(Component c) { return Str(c, "DateToNumConversionType", "NONE"); }
        public void SetDateToNumConversionType(Component c, string v) { Put(c, "DateToNumConversionType", v); }
        public int GetDateToNumDynamicDayCutoff(Component c) { return Int(c, "DateToNumDynamicDayCutoff"); }
        public void SetDateToNumDynamicDayCutoff(Component c, int v) { Put(c, "DateToNumDynamicDayCutoff", v); }
        public int GetDateToNumDynamicWeekCutoff(Component c) { return Int(c, "DateToNumDynamicWeekCutoff"); }
        public void SetDateToNumDynamicWeekCutoff(Component c, int v) { Put(c, "DateToNumDynamicWeekCutoff", v); }
        public int GetDateToNumDynamicMonthCutoff(Component c) { return Int(c, "DateToNumDynamicMonthCutoff"); }
        public void SetDateToNumDynamicMonthCutoff(Component c, int v) { Put(c, "DateToNumDynamicMonthCutoff", v); }
        #endregion

        #region Read-only, show, hide, enable and disable by value
        public bool GetReadOnlyGroup(Component c) { return Bool(c, "ReadOnlyGroup"); }
        /// <summary>
        /// Unlike the other setters, the group and panel flags also change the contained controls
        /// at once through SetReadOnlyContents; passing false makes them editable or enabled again.
        /// The getter reports only the stored flag, not the controls' current state.
        /// </summary>
        public void SetReadOnlyGroup(Component c, bool v) { Put(c, "ReadOnlyGroup", v); SetReadOnlyContents(c, v); }
        public bool GetReadOnlyGroupWraper(Component c) { return Bool(c, "ReadOnlyGroupWraper"); }
        /// <summary>
        /// The wrapper flag is only stored and does not touch any child controls.
        /// </summary>
        public void SetReadOnlyGroupWraper(Component c, bool v) { Put(c, "ReadOnlyGroupWraper", v); }
        public string GetReadOnlyGroupValues(Component c) { return Str(c, "ReadOnlyGroupValues"); }
        public void SetReadOnlyGroupValues(Component c, string v) { Put(c, "ReadOnlyGroupValues", v); }
        public bool GetReadOnlyUltraGroup(Component c) { return Bool(c, "ReadOnlyUltraGroup"); }
        public void SetReadOnlyUltraGroup(Component c, bool v) { Put(c, "ReadOnlyUltraGroup", v); SetReadOnlyContents(c, v); }
        public string GetReadOnlyUltraGroupValues(Component c) { return Str(c, "ReadOnlyUltraGroupValues"); }
        public void SetReadOnlyUltraGroupValues(Component c, string v) { Put(c, "ReadOnlyUltraGroupValues", v); }
        public bool GetReadOnlyPanel(Component c) { return Bool(c, "ReadOnlyPanel"); }
        public void SetReadOnlyPanel(Component c, bool v) { Put(c, "ReadOnlyPanel", v); SetReadOnlyContents(c, v); }
        public string GetReadOnlyPanelValues(Component c) { return Str(c, "ReadOnlyPanelValues"); }
        public void SetReadOnlyPanelValues(Component c, string v) { Put(c, "ReadOnlyPanelValues", v); }
        public bool GetMakeControlsEnabledIfPnlIsEnabled(Component c) { return Bool(c, "MakeControlsEnabledIfPnlIsEnabled"); }
        public void SetMakeControlsEnabledIfPnlIsEnabled(Component c, bool v) { Put(c, "MakeControlsEnabledIfPnlIsEnabled", v); }
        public string GetShowValues(Component c) { return Str(c, "ShowValues"); }
        public void SetShowValues(Component c, string v) { Put(c, "ShowValues", v); }
        public string GetHideValues(Component c) { return Str(c, "HideValues"); }
        public void SetHideValues(Component c, string v) { Put(c, "HideValues", v); }
        public string GetDisableValues(Component c) { return Str(c, "DisableValues"); }
        public void SetDisableValues(Component c, string v) { Put(c, "DisableValues", v); }
        public string GetDisableValuesExp(Component c) { return Str(c, "DisableValuesExp"); }
        public void SetDisableValuesExp(Component c, string v) { Put(c, "DisableValuesExp", v); }
        // Panels: "-" (the default) means no show or hide list.
        public string GetShowValuesPnl(Component c) { return Str(c, "ShowValuesPnl", "-"); }
        public void SetShowValuesPnl(Component c, string v) { Put(c, "ShowValuesPnl", v); }
        public string GetHideValuesPnl(Component c) { return Str(c, "HideValuesPnl", "-"); }
        public void SetHideValuesPnl(Component c, string v) { Put(c, "HideValuesPnl", v); }
        /// <summary>
        /// The panel enable and disable lists read "" when unset, while the panel show and hide
        /// lists above read "-".
        /// </summary>
        public string GetEnableValuesPnl(Component c) { return Str(c, "EnableValuesPnl"); }
        public void SetEnableValuesPnl(Component c, string v) { Put(c, "EnableValuesPnl", v); }
        public string GetDisableValuesPnl(Component c) { return Str(c, "DisableValuesPnl"); }
        public void SetDisableValuesPnl(Component c, string v) { Put(c, "DisableValuesPnl", v); }
        #endregion
    }
}
