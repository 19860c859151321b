/*
 * Works out, for each control type, which property names appear on the short "show min" screen and
 * which are hidden from the "show more" screen. getIncludeMinList and getExcludeMoreList each copy
 * a static base list and then apply one half of an override pair from getOverrides. That pair
 * comes from the control itself when its type implements IDWControl, otherwise from a flat table
 * keyed by the type's short name, otherwise it is two empty lists. A "!" prefix and a bare name
 * act in opposite ways in the two methods. The instance cache and the public exclude list are
 * static, so every call and every caller shares them.
 */
#region Using Directives
using System;
using System.Collections.Generic;

using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Interface;
#endregion

namespace Velneto.RISr2.r2Common.Controls.CustomTypDescriptor
{
    /// <summary>
    /// Every member is static, so the class is used without an instance and its lists and cache are
    /// shared by the whole process; the two public properties are independent of the list-building
    /// methods.
    /// </summary>
    public class MinMoreConfig
    {
        #region Class Fields

        /// <summary>
        /// Base set for the min screen. getIncludeMinList copies it before editing, so within this
        /// class the list itself is only read and never changed. Override names are matched against
        /// it with exact, case-sensitive string comparison, so a name with different casing is
        /// treated as a different property.
        /// </summary>
        static List<string> generalIncludeList = new List<string>(new string[]
        {
            "RightToLeftTranslate", "Text", "TabIndex", "Name",
            "ImageVisible", "IgnoreReadonly", "Location",
            "DataSet", "DataTable", "DataField", "Field",
            "LinkedToDataGridRow", "FieldExpression", "DesignComment",
            "IsRequired", "Size", "LookupDataSet",
            "LookupSortField", "LookupSortOrder", "LookupDataTable", "LookupDesc", "LookupID",
            "DateFormat", "ShowValues", "ItemValue",
            "DisableValuesPnl", "DisableValues", "HideValues", "HideValuesPnl",
            "FontColor", "HeaderIcon", "HeaderLocation", "PopupPlacement",
            "SearchPanel", "TouchScreenEnhanced", "LinkedDataGrid", "Lookups",
            "DefaultValues", "Mask", "Columns", "TableStyles", "AllowSorting", "DisplayFormat",
            "WallPaper", "ShapeTools", "ImageField", "Autherization", "Enabled",
            "DefaultValuesEditor", "DataWindowNameToNavigate", "Anchor", "Dock",
            "RowSpan", "ColumnSpan"
        });
        /// <summary>
        /// the general exlude list for Showmore configuration
        /// <para>additional items can be added by the controls</para>
        /// </summary>
        public static List<string> generalExcludeForMoreList = new List<string>(new string[]
        {
            "AutoTranslate",
            "AutoCompleteCustomSource",
            "LimitToFirstPPS", "AutoCompleteMode", "AutoCompleteSource",
            "BorderStyleRounded",
            "BeepOnError", "FormatString", "FormattingEnabled", 
            "HelpKeyword", "HelpNavigator", "ShowHelp", "HelpString",
            "ItemValueLookupTable", "FilterValueLookupTable",
            "Padding", "UseCompatibleTextRendering", "UseWaitCursor",
            "Cursor", "ShortcutsEnabled",
            "MinDate", "MaxDate", 
            "ImeMode", "BackColor", "BorderStyle", "CharacterCasting", "HideUpDown",
            "CausesValidation", "Margin", "AllowDrop",
            "TopLevelControl",
            "Lines", "ContextMenuStrip",
            "ValidationErrorText", "ValidationRegEx", "Error", "IconAlignment", "IconPadding", "ImageList", "ImageKey", "ImageIndex",
            "Visible", "MaximumSize", "MinimumSize",
            "DateToNumConversionType", "DateToNumDynamicDayCutoff", "DateToNumDynamicMonthCutoff", "DateToNumDynamicWeekCutoff",
            "RuntimeEnhance",
            "(DataBindings)",
            "DrawMode", "DropDownHeight", "DropDownWidth",
            "IntegralHeight", "ItemHeight", "MaxDropDownItems",
            "DropDownStyle", "Value",
            "CalendarFont", "CalendarForeColor", "CalendarMonthBackground", "CalendarTitleBackColor", "CalendarTitleForeColor",
            "CalendarTrailingForeColor", "Checked", "CustomFormat", "Format", "RightToLeftLayout", "OnScreenKeyboardType",
            "AllowNavigation", "FlatMode", "BulletIndent", "DetectUrls", "EnableAutoDragDrop", "ZoomFactor",
            "AutoValidate", "AutoScroll", "AutoScrollMargin", "AutoScrollMinSize", "AutoWordSelection", "ShowSelectionMargin", "Tag",
            "DefaultValueDS", "DisabledDefaultValue",
            "AutoSizeMode", "LinkedToControllerFieldTableName"
        });

        /// <summary>
        /// This is a list of overriden include/exlude list to be included next to the above lists in the respective order
        /// <para>The overiden lists will be applied if and only if the control type name exist in this list.</para>
        /// </summary>
        static object[] controlSpecificOverides = new object[]
        {
            "TextBox"
            ,new List<string>(new string[]{"!Text", "!AutoSize"})
            ,new List<string>(new string[]{
                "HideSelection", "!AutoSize", "AcceptsReturn"})
            
            ,"UltraExpandableGroupBox"
            ,new List<string>(new string[]{
                  "AutoTranslate", "!IsRequired", 
                  "CollapsedValues", "DisableValuesExp", "ReadOnlyUltraGroup", "ReadOnlyUltraGroupValues",
                  "!ContentAreaAppearance"})
            ,new List<string>(new string[]{
                  "HideSelection", "!AutoSize", "AcceptsReturn"})
            
            ,"TableLayoutPanel"
            ,new List<string>(new string[]{
                  "ColumnStyles", "RowStyles", "!DataSet", "!DataTable", "!DataField", "!Field",
                  "!DefaultValuesEditor", "!DisableValuesPnl", "!HideValuesPnl", "!LinkedToDataGridRow"})
            ,new List<string>(new string[]{})

            ,"TextBoxSearch"
            ,new List<string>(new string[]{})
            ,new List<string>(new string[]
            {
                "!AcceptsTab", "!AcceptsReturn",
                "!DataSetInstance", "!MaxLength",
                "!ScrollBars", "!SelectedDataView", "!SelectedKey"
            })
            
            ,"Label"
            ,new List<string>(new string[]{
                 "AutoTranslate", "!Size", "!FlatStyle"
 
            })
            ,new List<string>(new string[]{
                  "AutoSize", "BorderStyle", "!FlatStyle", "UseMnemonic",
                  "!DataLoadingEnabled", "!DataSavingEnabled", "!ToolTip", "BackColor",
                  "Image", "!ValidationEditor", "!VisualAlertEditor", "!AutoEllipsis"
            })

            ,"WebLinkLabel"
            ,new List<string>(new string[]{
                 "AutoTranslate", "!Size", "LinkValue"
            })
            ,new List<string>(new string[]{
                  "BorderStyle", "FlatStyle", "UseMnemonic",
                  "!DataLoadingEnabled", "!DataSavingEnabled", "!ToolTip", "BackColor",
                  "Image", "!ValidationEditor", "!VisualAlertEditor", "!AutoEllipsis"
            })

            ,"ShellExecute"
            ,new List<string>(new string[]{
                 "AutoTranslate"
                 , "BringToFrontIfRunning", "Arguments", "ProgramExecutable", 
                  "WorkingDirectory", "WaitForExit", "HideWindow", "Maximized"
            })
            ,new List<string>(new string[]{
                  "BorderStyle", "FlatStyle", "UseMnemonic",
                  "!DataLoadingEnabled", "!DataSavingEnabled", "!ToolTip", "BackColor",
                  "Image", "!ValidationEditor", "!VisualAlertEditor", "!AutoEllipsis"
            })

            ,"RISActionButton"
            ,new List<string>(new string[]{
                 "AutoTranslate", "!Size", "RISAction"
            })
            ,new List<string>(new string[]{
                  "BorderStyle", "FlatStyle", "UseMnemonic",
                  "!DataLoadingEnabled", "!DataSavingEnabled", "!ToolTip", "BackColor",
                  "Image", "!ValidationEditor", "!VisualAlertEditor", "!AutoEllipsis"
            })

            ,"ViewScansButton"
            ,new List<string>(new string[]{
                 "AutoTranslate", "ScanDocType", "CurrentOrderOnly", "ShowPatientScans", "ViewOnly"
            })
            ,new List<string>(new string[]{
                  "BorderStyle", "FlatStyle", "UseMnemonic",
                  "!DataLoadingEnabled", "!DataSavingEnabled", "!ToolTip", "BackColor",
                  "Image", "!ValidationEditor", "!VisualAlertEditor", "!AutoEllipsis"
            })

            ,"ScanDocViewerTool"
            ,new List<string>(new string[]{
                 "ScanDocType", "ShowPatientScans"
            })
            ,new List<string>(new string[]{
                  "BorderStyle", "FlatStyle", "UseMnemonic",
                  "!DataLoadingEnabled", "!DataSavingEnabled", "!ToolTip", "BackColor",
                  "Image", "!ValidationEditor", "!VisualAlertEditor", "!AutoEllipsis"
            })

            ,"Combobox"
            ,new List<string>(new string[]{
                "!OnScreenKeyboardType", "!Text"
            
            })
            ,new List<string>(new string[]{
                "IntegralHeight", "MaxDropDownItems", "AutoCompleteMode",
                "DropDownHeight", "DropDownStyle", "DropDownWidth",
                "FlatStyle"
                 
            })

            ,"DataWindow"
            ,new List<string>(new string[]{
                "AutoTranslate", "LimitToFirstPPS",
                "!BackgroundImage", "!DataSet", "!Field",
                "!DataTable", "!DoubleBuffered", "!OnScreenKeyboardType", 
                "!Text", "!FieldExpression", "!DesignComment",
                "!LinkedToDataGridRow", "!ShowValues"
            })
            ,new List<string>(new string[]{
                "LimitToFirstPPS", "!BackgroundImage",
                "!ToolTip", "!ValidationEditor", "!VisualAlertEditor"
            })

            ,"ShowCondition"
            ,new List<string>(new string[]{
                "FilterField", "FilterValue", "!Size",
                "!DoubleBuffered", "!OnScreenKeyboardType", 
                "!Text", "!TabIndex"
            })
            ,new List<string>(new string[]{
                "!ToolTip", "", "!ValidationEditor",
                "!VisualAlertEditor", "!DataSavingEnabled", 
                "!BackgroundImageLayout", "!AutoSizeMode", "!TabStop",
                "!TabIndex"
            })

            ,"MaskedTextBox"
            ,new List<string>(new string[]{
                "!Text", "!AutoSize"
            })
            ,new List<string>(new string[]{
                "HideSelection", "ValidatingType", "!ShortcutsEnabled", "!AutoSize",
                "!Culture", "!AsciiOnly"
                 
            })

            ,"RadioButton"
            ,new List<string>(new string[]{
                "AutoTranslate",
                "!DoubleBuffered", "!OnScreenKeyboardType", "!Text", "!IgnoreReadonly"
            })
            ,new List<string>(new string[]{
                 "AutoSize", "FlatStyle", "UseMnemonic", "!BackgroundImageLayout", "!AutoCheck",
                 "!IgnoreReadonly"
                 
            })
            
            ,"CheckBox"
            ,new List<string>(new string[]{
                "AutoTranslate",
                "!DoubleBuffered", "!OnScreenKeyboardType", "Text", "!IgnoreReadonly"
            })
            ,new List<string>(new string[]{
                 "FlatStyle", "UseMnemonic", 
                 "!ValidationEditor", "!IgnoreReadonly",
                 "!VisualAlertEditor", "!AutoCheck", "!CheckState",
                 "!ThreeState", "!BackgroundImageLayout"
            })

            ,"Panel"
            ,new List<string>(new string[]{
                "DataLoadingEnabled", "!IsRequired", 
                "!DoubleBuffered", "!OnScreenKeyboardType", 
                "!Text", "!TabStop", "AutoSetChildPropertiesPnl"
            })
            ,new List<string>(new string[]{
                "AutoScroll", "AutoScrollMargin", "AutoScrollMinSize", "AutoScrollPosition", "HorizontialScroll",
                "!ToolTip", "!IsRequired", "!ValidationEditor",
                "!VisualAlertEditor", "!DataSavingEnabled", "!TabStop",
                "!BackgroundImageLayout", "!AutoSizeMode", "!AutoScrollMode"
            })
            
            ,"GroupBox"
            ,new List<string>(new string[]{
                "AutoTranslate", 
                "DataLoadingEnabled", "!IsRequired", 
                "!DoubleBuffered", "!OnScreenKeyboardType",
                 "AutoSetChildProperties"
            })
            ,new List<string>(new string[]{
                "!ToolTip", "!ValidationEditor",
                "!VisualAlertEditor", "!IsRequired", "!DataSavingEnabled", 
                "!BackgroundImageLayout", "!FlatStyle", "!HeaderFont",
                "!LinkedFormatString"
                  
            })

            ,"NumericUpDown"
            ,new List<string>(new string[]{
                 "!IsRequired", "ValidationEditor"
            })
            ,new List<string>(new string[]{
                  "BorderStyle",
                  "DecimalPlaces",
                  "Increment",
                  "Maximum",
                  "Minimum",
                  "ThousandSeparator"
                  
            })

            ,"DataMappedLabel"
            ,new List<string>(new string[]{
                 "AutoTranslate", "!IsRequired", "!Text", "!DefaultValuesEditor", "!ScrollBars"
            })
            ,new List<string>(new string[]{
                 "!AutoWordSelection", "DetectUrls", 
                 "!DefaultValuesEditor", "ShowSelectionMargin" , "!ZoomFactor",
                 "DateToNumConversionType", "DateToNumDynamicDayCutoff", "DateToNumDynamicMonthCutoff", "DateToNumDynamicWeekCutoff",
                 "!Text", "!DataSavingEnabled", "!MaxLength", "!ScrollBars", "!AcceptsTab", "!ArgsObj",
                 "!ReadOnly", "!HideSelection", "!Culture", "!IncludePrompt", "!PromptChar"
            })
            
            ,"DrawingToolControl"
            ,new List<string>(new string[]{
                 "AutoTranslate", "!IsRequired", 
                 "!Text", "!OnScreenKeyboardType" , "!ShowValues"
            })
            ,new List<string>(new string[]{
                 "RuntimeBehavior", "!ToolTip", "!IsRequired", 
                 "!OnScreenKeyboardType", "!ShowValues" , "!AutoSize",
                 "!AutoSizeMode", "!BackgroundImage", "!BackgroundImageLayout",
                 "!ItemCount", "!LinkedTo",
                 "!RightToLeft"
                  
            })
            
            ,"DataGridTable"
            ,new List<string>(new string[]{
                 "AutoTranslate", "IsRequired", "!LinkedTo",
                 "!LinkedToDataGridRow",
                 "!OnScreenKeyboardType", "!DataField", "!Field"
            })
            ,new List<string>(new string[]{
                "BorderStyle", "!ValidationEditor", "!VisualAlertEditor",
                "CaptionBackColor", "CaptionFont", "CaptionForeColor", "CaptionText", "CaptionVisable",
                "!ToolTip", "!LinkedTo", "!LinkedToDataGridRow", "!OnScreenKeyboardType", "!DataField", "!Field",
                "!ValidationEditor", "!VisualAlertEditor"
                , "!BackgroundColor", "!GridLineStyle", "!LinkColor"
            })

            ,"DataGridView"
            ,new List<string>(new string[]{"AutoTranslate"})
            ,new List<string>(new string[]{})

            ,"ProcedureCodePickerCtr"
            ,new List<string>(new string[]{
                "AutoTranslate", "!IsRequired", 
                "!Text", "!OnScreenKeyboardType" , "!ShowValues"
            })
            ,new List<string>(new string[]{
                 "RuntimeBehavior", "!ToolTip", "!IsRequired", 
                 "!OnScreenKeyboardType", "!ShowValues" , "!AutoSize",
                 "!AutoSizeMode", "!BackgroundImage", "!BackgroundImageLayout",
                 "!LinkedTo",
                 "!RightToLeft"
                  
            })

            ,"DateTimeSlicker"
            ,new List<string>(new string[]{})
            ,new List<string>(new string[]{
                "DateToNumDynamicDayCutoff", "DateToNumDynamicWeekCutoff", "!CheckedEnabled",
                "DateToNumDynamicMonthCutoff", "DateToNumConversionType", "!ShowCheckBox",
                "!ShowUpDown", "!BackDisabledColor"
            })

            ,"GraphTemplate"
            ,new List<string>(new string[]{
                "!DisableValuesPnl"
            })
            ,new List<string>(new string[]{
                "!DataSavingEnabled", "!AutoSizeMode", "!BackgroundImageLayout", "!DisableValuesPnl"
            })
            
            ,"AddButton"
            ,new List<string>(new string[]{"AutoTranslate", "!ImageVisible", "!IgnoreReadonly"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!DialogResult",
                "!ImageVisible", "!UseVisualStyleBackColor",
                "!IgnoreReadonly"
            })

            ,"DeleteButton"
            ,new List<string>(new string[]{"AutoTranslate", "!ImageVisible", "!IgnoreReadonly"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!DialogResult",
                "!ImageVisible", "!UseVisualStyleBackColor",
                "!IgnoreReadonly"
            })

            ,"MoveUpButton"
            ,new List<string>(new string[]{"AutoTranslate", "!ImageVisible", "!IgnoreReadonly"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!DialogResult",
                "!ImageVisible", "!UseVisualStyleBackColor",
                "!IgnoreReadonly"
            })

            ,"MoveDownButton"
            ,new List<string>(new string[]{"AutoTranslate", "!ReverseSeqOrder", "!SeqField", "!ImageVisible", "!IgnoreReadonly"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!DialogResult",
                "!ImageVisible", "!UseVisualStyleBackColor",
                "!IgnoreReadonly"
            })

            ,"SetControlValueButton"
            ,new List<string>(new string[]{"AutoTranslate"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!DialogResult",
                 "!UseVisualStyleBackColor"
            })

            ,"ProcedureCodeEdit"
            ,new List<string>(new string[]{"AutoTranslate", "!ImageVisible"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!DialogResult",
                "!ImageVisible", "!UseVisualStyleBackColor"
            })
            
            ,"ScanningButton"
            ,new List<string>(new string[]{"AutoTranslate"
                ,"_ShowDialog", "_ScanDocType", "_DocumentDescription",
                "_ShowPreview"
            })
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!AutoSizeMode", "!AutoEllipsis",
                "!UseVisualStyleBackColor", "!DialogResult", "!FlatAppearance",
                "!FlatStyle"
            })

            ,"CapturePatientPictureButton"
            ,new List<string>(new string[]{"AutoTranslate"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!AutoSizeMode", "!AutoEllipsis",
                "!UseVisualStyleBackColor", "!DialogResult", "!FlatAppearance",
                "!FlatStyle"
            })
            
            ,"ImportDataButton"
            ,new List<string>(new string[]{"AutoTranslate"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!DialogResult",
                 "!UseVisualStyleBackColor"
            })

            ,"TextBoxAutoSuggest"
            ,new List<string>(new string[]{
                "!Text", "!AutoSize"
            })
            ,new List<string>(new string[]{
                "HideSelection", "!AutoSize", "AcceptsReturn"})
            
            ,"GoToControlButton"
            ,new List<string>(new string[]{"AutoTranslate"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!DialogResult", "!UseVisualStyleBackColor"
            })

            ,"Button"
            ,new List<string>(new string[]{"AutoTranslate"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!DialogResult", "!UseVisualStyleBackColor"
            })
            ,"DeleteButtonWrapper"
            ,new List<string>(new string[]{"AutoTranslate"})
            ,new List<string>(new string[]{
                "!BackgroundImageLayout", "!DialogResult", "!UseVisualStyleBackColor", "!CurrentTable"
            })
            
            


        };

        /// <summary>
        /// Holds one IDWControl instance per control type, used only to ask that type for its
        /// override lists. getOverrides fills it on the first request for a type and reuses the
        /// entry afterwards, so a type's constructor normally runs once rather than on every
        /// lookup.
        /// </summary>
        static Dictionary<Type, IDWControl> mCacheOfTypesForPropertyNames = new Dictionary<Type, IDWControl>();

        #endregion
        
        #region Class Properties


        /// <summary>
        /// List of ALL DW _Control_ properties in ShowMore menu, that when modified,
        /// cause propagation to all child DW _Controls_
        /// Not valid for DW block propagation
        /// </summary>
        public static List<string> PropertiesForContainerPropagationCopy
        {
            // Builds a fresh list on each read, so a caller that adds or removes names cannot
            // change what the next caller receives.
            get
            {
                return new List<string>(new string[] {"DataSet", "DataTable", "FilterField", "FilterValue"});
            }
        }

        /// <summary>
        /// list of properties that when modified apply to Lookup DW's
        /// propagating up the tree
        /// </summary>
        public static List<string> PropertiesForPropagationTrigger
        {
            // Also built fresh on each read, for the same reason as
            // PropertiesForContainerPropagationCopy.
            get
            {
                // Holds the same four names as PropertiesForContainerPropagationCopy, plus the two
                // child-property switches that the GroupBox and Panel entries add to their min
                // lists in controlSpecificOverides.
                return new List<string>(new string[] {"DataSet", "DataTable", "FilterField", "FilterValue", 
                "AutoSetChildProperties", "AutoSetChildPropertiesPnl"});
            }
        }
        #endregion

        #region Logic

        /// <summary>
        /// Get List of properties that must be exluded from Show More screen
        /// <para>Based on combining general exlude lists with overriden specific to the control type</para>
        /// </summary>
        /// <returns>
        /// list of properities that must be excluded from show more screen
        /// </returns>
        public static List<string> getExcludeMoreList(Type typ)
        {
            // Copy first, because removing names from generalExcludeForMoreList directly would
            // carry one type's overrides into every later call. Names that controls have added to
            // the public list before this call are included in the copy.
            List<string> lstExcludeList = new List<string>(generalExcludeForMoreList);
            // Element 1 of the returned pair holds the show-more overrides; element 0 is used only
            // by getIncludeMinList.
            object[] overrides = getOverrides(typ);

            // Each override must be a List<string> for this cast and loop to work. For a type with
            // no match the override is an empty list, so the general exclude list comes back
            // unchanged.
            foreach (string strExcludeProperty in overrides[1] as List<string>)
            {
                // In this method "!" hides a property: the name after the prefix joins the exclude
                // list, and a bare name is taken out of it so the property shows. For example, for
                // Label, "BorderStyle" and "BackColor" are in the general list and are removed, so
                // both appear on the show-more screen, while "!FlatStyle" adds "FlatStyle".
                // Removing an absent name such as "AutoSize" does nothing, and adding a name
                // already present leaves it listed twice.
                if (strExcludeProperty.StartsWith("!"))//explicit remove from includelist
                    lstExcludeList.Add(strExcludeProperty.Substring(1));
                else//explicit add to include list
                    lstExcludeList.Remove(strExcludeProperty);
            }

            // The result is a new list owned by the caller, who may change it without affecting
            // later calls.
            return lstExcludeList;
        }

        /// <summary>
        /// get list of properties to be shown in show min screen
        /// </summary>
        public static List<string> getIncludeMinList(Type typ)
        {
            // Copy of the private base list, taken for the same reason as in getExcludeMoreList.
            List<string> lstIncludeList = new List<string>(generalIncludeList);
            object[] overrides = getOverrides(typ);
            // Element 0 of the pair holds the show-min overrides and must be a List<string> for
            // the cast to yield a list to loop over.
            foreach (string strIncludeProperty in overrides[0] as List<string>)
            {
                // This is the reverse of the exclude logic: "!" removes the stripped name from the
                // min screen, and a bare name adds it. For example, for TextBox, "!Text" removes
                // "Text", while "!AutoSize" finds nothing to remove because "AutoSize" is not in
                // the base list. Add does not check for an existing entry, so a bare name already
                // in the base list (as CheckBox does with "Text") ends up listed twice, and Remove
                // drops only the first match.
                if (strIncludeProperty.StartsWith("!"))//explicit removal
                    lstIncludeList.Remove(strIncludeProperty.Substring(1));
                else //explicit add
                    lstIncludeList.Add(strIncludeProperty);
            }

            // Returned as a new list that the caller owns.
            return lstIncludeList;
        }

        /// <summary>
        /// Get overrides fo Min & more lists for a specific control type
        /// by either by calling a method on the control if it implements the custom interface
        /// or by seraching for a match in the controlSpecificOverides
        /// </summary>
        /// <returns>object array of 2 parts: list of overrides for min list and list of overrides for more list</returns>
        static object[] getOverrides(Type typ)
        {
            // The interface path is tried first, so a type that implements IDWControl never
            // reaches the name table, even if an entry with its name exists there.
            Type dwControlInterfaceType =
                typeof(IDWControl);
            //easy way if this type already implements the interface
            // fetch the info
            foreach (Type typInterface in typ.GetInterfaces())
            {
                // GetInterfaces also reports interfaces inherited through base classes, so a
                // subclass of an IDWControl control takes this path as well. The test is exact
                // identity with the IDWControl type.
                if (typInterface.Equals(dwControlInterfaceType))
                {
                    // Lazy cache fill: only the first lookup for a type creates an instance, and
                    // later lookups reuse the stored one.
                    if (!mCacheOfTypesForPropertyNames.ContainsKey(typ))
                    {
                        // Activator.CreateInstance needs a public parameterless constructor. If
                        // there is none, or the constructor throws, the exception leaves this
                        // method and nothing is cached, so the next lookup for the type tries
                        // again.
                        IDWControl objInstanceForMethods = (IDWControl)Activator.CreateInstance(typ);
                        mCacheOfTypesForPropertyNames[typ] = objInstanceForMethods;
                    }
                    // Both methods are called on every lookup, so the pair reflects what the
                    // cached instance returns now rather than a stored copy. Element 0 holds the
                    // min overrides and element 1 the more overrides, matching the order of the
                    // table below.
                    return new object[] { 
                        mCacheOfTypesForPropertyNames[typ].GetShowMinPropertyOverrides(),
                        mCacheOfTypesForPropertyNames[typ].GetShowMorePropertyOverrides()
                    };
                }
            }

            //if the above failed, go for the specific
            int index = 0;
            // controlSpecificOverides is a flat array of triplets: a type name, then its min
            // override list, then its more override list. index tracks the position of the current
            // element in that array.
            foreach (object objItem in controlSpecificOverides)
            {
                // Only the name strings are compared. List elements are skipped here but are still
                // counted by index.
                if (objItem is string)
                {
                    // Matches against the short Type.Name, without namespace, using ordinal,
                    // case-sensitive comparison. Types with the same short name in different
                    // namespaces therefore get the same overrides.
                    if (objItem.ToString().Equals(typ.Name))
                    {
                        // For a name at position i, the lists sit at i+1 and i+2, so every name
                        // must be followed by exactly two lists. The first matching name wins. The
                        // lists returned are the table's own instances, which the two callers
                        // above only read.
                        return new object[] { 
                                    controlSpecificOverides[index+1],
                                    controlSpecificOverides[index+2]
                                };
                    }
                }
                // Incremented for every element, string or list, so it stays equal to the position
                // of objItem.
                index ++;
            }

            //nothing
            return new object[] { new List<string>(), new List<string>()};
        }
        #endregion
    }
}
