/*
 * Adjusts a control at runtime once it sits on a DataWindow. It translates the control's visible
 * text, passes the control through an enhancer picked by a factory, hooks a MouseDown handler that
 * shows how the control is mapped to data, and adjusts border and focus once the control has a
 * parent. Translation runs before the enhancer, so it always acts on the control as first passed
 * in. CopyOverProperties supports swapping one control for another: it copies a fixed list of
 * layout and state properties, the DataWindow's per-control provider settings and the tooltip,
 * then disposes the source and puts the destination in the same place among the parent's children,
 * or in the same TableLayoutPanel cell.
 */
using Infragistics.Win.UltraWinEditors;
using Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Lib.util;
using log4net;
using DrawingControlFinal;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    /// <summary>
    /// this is a class to control the behavior of the auto controls  during runtime
    /// </summary>
    public class RuntimeConfigurableControlEnhancement
    {
        /// <summary>
        /// Order matters: translate, enhance, hook the mouse handler, then style the border, each
        /// step acting on the control produced by the step before it.
        /// </summary>
        public static void DoEnhancement(Control ctr, DataWindow dw)
        {
            DoTranslation(ctr, dw);

            // When the factory returns null, the control is used as it is for the remaining steps.
            IEnhance enhancer = EnhancementFactory.GetInstance(ctr);
            if (enhancer != null)
            {
                // From here on the returned control gets the event and border handling; the
                // caller's own reference is unchanged because the parameter is reassigned locally
                // and nothing is returned.
                ctr = enhancer.DoEnhanement(ctr, dw);
            }

            //register the control events
            if ((!(ctr is System.Windows.Forms.Label)) &&
                (!(ctr is System.Windows.Forms.WebBrowser)))
                EventHelper.RegisterEvent(ctr, "MouseDown",
                     new System.Windows.Forms.MouseEventHandler(ctr_MouseClick));

            //init focus and other events and border
            if (ctr.Parent != null)
            {
                // Skipped for controls with no parent yet.
                OptimizeBorderAndFocus.OptimizeBorder(ctr, dw);

            }

        }



        /// <summary>
        /// Acts only when the field info provider flags the control for auto-translation, or the
        /// common provider flags it as a button; otherwise the control is left untouched.
        /// </summary>
        private static void DoTranslation(Control ctr, DataWindow dw)
        {

            if (dw.fieldInfoProvider.GetAutoTranslate(ctr) ||
                dw.commonProvider.GetAutoTranslateButton(ctr as Button))
            {
                // The accessible name is swapped for the "JustTranslate" marker only while
                // translating, and the finally block puts the old name back even if translation
                // throws.
                string oldName = ctr.AccessibleName;
                try
                {
                    ctr.AccessibleName = "JustTranslate";
                    if (ctr is DataMappedLabel)
                    {
                        ((DataMappedLabel)ctr).DisplayFormat = GUIIntercept.ApplyTranslation(((DataMappedLabel)ctr).DisplayFormat);
                    }
                    else if (ctr is DataGrid)
                    {
                        // Every column header in every table style of the grid is translated in
                        // place.
                        foreach (DataGridTableStyle tst in ((DataGrid)ctr).TableStyles)
                        {
                            foreach (DataGridColumnStyle tstyl in tst.GridColumnStyles)
                                tstyl.HeaderText = GUIIntercept.ApplyTranslation(tstyl.HeaderText);
                        }
                    }
                    else
                    {
                        // Any other control type is handed whole to the GUI intercept.
                        GUIIntercept.BeforeGUIObjectDisplayed(ctr);
                    }
                }
                finally
                {
                    ctr.AccessibleName = oldName;
                }

            }
        }


        /// <summary>
        /// Debug aid: it acts only while Control and left Shift are both held and the current
        /// user's ShowDebugMessages preference is on, then shows what the clicked control is mapped
        /// to.
        /// </summary>
        private static void ctr_MouseClick(object sender, MouseEventArgs e)
        {
            if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL) &&
                Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_LSHIFT))
            {
                bool show =
                    (UserPreferenceContainer.getInstance(
                        RISDataStore.getInstance().UserName).ShowDebugMessages);
                if (show)
                {

                    Control ctr = sender as Control;
                    // A control hosted directly in a DrawingToolControl is reported as its host
                    // instead.
                    if (ctr.Parent is DrawingToolControl)
                    {
                        ctr = ctr.Parent as Control;
                    }
                    DataWindow dw = ControlHelper.FindParentDataWindow(ctr);
                    System.Text.StringBuilder sb = new System.Text.StringBuilder("Mapped to: ");

                    if (dw != null)
                    {
                        // Grid buttons report their linked grid and setter buttons their own
                        // ToString; any other control reports
                        // dataset.table.field:filterField.filterValue plus its required flag, with
                        // a note added when its data column is read-only.
                        if (ctr is GridButtonBase)
                        {

                            sb.Append("linkedToDataGrid: " + ((GridButtonBase)ctr).LinkedDataGrid);
                        }
                        else if (ctr is SetControlValueButton)
                        {
                            sb.Append("Setter Values: " + ((SetControlValueButton)ctr).ToString());
                        }
                        else
                        {
                            sb.Append(dw.fieldInfoProvider.GetDataSet(ctr));
                            sb.Append(".");
                            sb.Append(dw.fieldInfoProvider.GetDataTable(ctr));
                            sb.Append(".");
                            sb.Append(dw.fieldInfoProvider.GetField(ctr));
                            sb.Append(":");
                            sb.Append(dw.fieldInfoProvider.GetFilterField(ctr));
                            sb.Append(".");
                            sb.Append(dw.fieldInfoProvider.GetFilterValue(ctr));
                            sb.Append(" required: ");
                            sb.Append(dw.validationiProvider1.GetIsRequired(ctr));
                            if (dw.IsControlsDataReadonly(ctr))
                                sb.Append(" Controls DataColumn Is READONLY");
                        }

                        // These checks are not part of the chain above, so radio-button and
                        // combo-box values are appended after whatever that chain wrote.
                        if (ctr is RadioButton)
                        {
                            sb.Append(" rb_values:");
                            sb.Append(dw.fieldInfoProvider.GetItemValue(ctr as RadioButton));
                        }

                        if (ctr is ComboBox)
                        {
                            sb.Append(" cb_value:" + ((ComboBox)ctr).SelectedValue);
                        }
                    }
                    else
                    {
                        sb.Append("No datawindow assigned to this tab.");
                    }
                    // The message is shown without blocking, along with the control's type name.
                    DWTabs.ShowMessageNonModal(null,
                        sb.ToString(), ctr.GetType().Name, false);
                }
            }
        }


        /// <summary>
        /// Same as the four-argument overload with copySize true, so the destination also takes the
        /// source's size.
        /// </summary>
        internal static void CopyOverProperties(
            Control src, Control dst, DataWindow dw)
        {
            CopyOverProperties(src, dst, dw, true);
        }

        internal static void CopyOverProperties(
            Control src, Control dst, DataWindow dw, bool copySize)
        {
            // The parent is captured first because the source is removed from it later.
            Control parent = src.Parent;
            int controlIndex = -1;
            // A disposed source causes nothing to be copied, and the destination is not placed
            // anywhere.
            if (!src.IsDisposed)
            {
                if (src.Parent != null)
                {
                    // The child index stays -1 when the source has no parent; properties are still
                    // copied, but the swap below is skipped.
                    controlIndex = parent.Controls.GetChildIndex(src);
                }

                if (copySize)
                {
                    // The property names are copied by reflection, so a name the destination lacks
                    // depends on ReflectionHelper's handling.
                    ReflectionHelper.CopyProperties(src, dst,
                        new string[] { "Name", "Size", "Location", "Dock", "Anchor", "AccessibleName", "TabIndex", "TabStop", "MinimumSize", "MaximumSize", "MinDate", "MaxDate", "Visible", "Enabled" });
                }
                else
                {
                    // Same list without Size, so the destination keeps its own size.
                    ReflectionHelper.CopyProperties(src, dst,
                        new string[] { "Name", "Location", "Dock", "Anchor", "AccessibleName", "TabIndex", "TabStop", "MinimumSize", "MaximumSize", "MinDate", "MaxDate", "Visible", "Enabled" });
                }

                // The data-mapping key values move to the destination so it binds to the same
                // field as the source.
                object[] KeysValues = dw.fieldInfoProvider.GetKeysValuesByControl(src);
                dw.fieldInfoProvider.SetKeysValuesByControl(KeysValues, dst);
                // Validation extender settings are carried over per control, as is the tooltip on
                // the next line.
                ReflectionHelper.CopyExProp(dw.validationiProvider1, new string[] { "IsRequired", "ValidationErrorText", "ValidationEditor", "VisualAlertEditor", "ValidationRegEx" }, src, dst);
                dw.toolTip.SetToolTip(dst, dw.toolTip.GetToolTip(src));

                // delete and replace the control on the same spot of the controls collection
                if (controlIndex > -1)
                {
                    // The control at the saved index is the source itself.
                    Control ctToDelete = parent.Controls[controlIndex];
                    TableLayoutPanel tbParent = parent as TableLayoutPanel;
                    if (tbParent != null)
                    {
                        // The cell position and spans are read before removal, since the panel no
                        // longer holds them once the source is gone.
                        int column = tbParent.GetColumn(src);
                        int row = tbParent.GetRow(src);
                        int columnSpan = tbParent.GetColumnSpan(src);
                        int rowSpan = tbParent.GetRowSpan(src);
                        parent.Controls.RemoveAt(controlIndex);
                        ctToDelete.Dispose();
                        tbParent.Controls.Add(dst, column, row);
                        tbParent.SetColumnSpan(dst, columnSpan);
                        tbParent.SetRowSpan(dst, rowSpan);
                    }
                    else
                    {
                        // Add places the new control last, so SetChildIndex then moves it back to
                        // the old slot. For example, a source at index 2 of 5: after RemoveAt
                        // there are 4 children, Add puts the new one at 4, and SetChildIndex moves
                        // it to 2, keeping the z-order and docking order.
                        parent.Controls.RemoveAt(controlIndex);
                        ctToDelete.Dispose();
                        parent.Controls.Add(dst);
                        parent.Controls.SetChildIndex(dst, controlIndex);
                    }

                }

            }
        }

    }
}
