/*
 * Prepares DataGrid controls in a DataWindow. FixGrid wires static handlers for data source
 * changes, selection, F2 row deletion and focus, and stretches the last column. DoEnhanement adds
 * cell tooltips and a one-time required-field style handler. It also drops unformatted columns
 * from grids in the STND_REPORT_ITEMS container when configuration allows. Tooltip state sits in
 * instance fields, so the tip changes only when the pointer enters a new cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.DataGrid;
using Velneto.RISr2.DataWindow;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
	public class EnhanceDataGrid : IEnhance
	{
		public Type ControlType { get { return typeof(DataGrid); } }

		/// <summary>
		/// Read once from configuration and then shared by all instances; "Y", the default, enables
		/// column trimming.
		/// </summary>
		static string DoReportGridEnhancement = null;

		public Control DoEnhanement(Control ctr, DataWindow dw)
		{
			FixGrid((DataGrid)ctr);

			DataGridToolTips((DataGrid)ctr);

			if (DoReportGridEnhancement == null)
			{
				DoReportGridEnhancement = GUIConfiguration.getInstance().getString("ReportDWCGridEnhancement", "Y");
			}

			if (!CachableDWContainer.UsingTestDLL && DoReportGridEnhancement == "Y")
			{
				DWContainer dwcontainer = ControlHelper.FindDWC(dw);

				if (dwcontainer != null && dwcontainer.Name.Equals("STND_REPORT_ITEMS"))
				{
					RemoveColumnsThatAreNotNeeded((DataGrid)ctr);
				}
			}

			((DataGrid)ctr).DataSourceChanged += new EventHandler(EnhanceDataGrid_DataSourceChanged);

			return ctr;
		}

		/// <summary>
		/// Runs once: the first time an enabled grid gets a non-null data source, it unsubscribes
		/// itself and applies the required back color if validation marks the grid as required.
		/// </summary>
		private void EnhanceDataGrid_DataSourceChanged(object sender, EventArgs e)
		{
			if (((DataGrid)(sender)).Enabled)
			{
				if (((DataGrid)(sender)).DataSource != null)
				{
					DataWindow dw = ControlHelper.FindParentDataWindow((Control)sender);
					((DataGrid)(sender)).DataSourceChanged -= new EventHandler(EnhanceDataGrid_DataSourceChanged);
					if (dw != null && dw.validationiProvider1.GetIsRequired((Control)sender))
					{
						StyleManager.Style((Control)(sender), StyleManager.RequiredBackColor);
					}
				}
			}
		}

		/// <summary>
		/// Keeps only the text box columns of the first table style that have a non-empty Format
		/// and removes all others. They are gathered into a list first because the collection can't
		/// change while it is being enumerated.
		/// </summary>
		private void RemoveColumnsThatAreNotNeeded(DataGrid dataGrid)
		{
			if (dataGrid.TableStyles.Count > 0)
			{
				List<DataGridColumnStyle> removal = new List<DataGridColumnStyle>();
				foreach (DataGridColumnStyle dgcs in dataGrid.TableStyles[0].GridColumnStyles)
				{
					if (dgcs is DataGridTextBoxColumn)
					{
						string Format = ((DataGridTextBoxColumn)(dgcs)).Format;
						if (Format != null && Format.Length > 0)
						{
							continue;
						}
					}
					removal.Add(dgcs);
				}
				foreach (DataGridColumnStyle gcs in removal)
				{
					dataGrid.TableStyles[0].GridColumnStyles.Remove(gcs);
				}
			}
		}

		/// <summary>
		/// Cell whose tooltip is shown, or -1 when none; shared by every grid this instance
		/// enhanced.
		/// </summary>
		private int hitRow = -1;
		private int hitCol = -1;

		private void DataGridToolTips(DataGrid dataGrid)
		{
			dataGrid.MouseMove += new MouseEventHandler(dataGrid_MouseMove);
		}

		private void dataGrid_MouseMove(object sender, MouseEventArgs e)
		{
			DataGrid dg = (DataGrid)sender;
			if (dg.DataSource == null)
				return;
			DataWindow dw = ControlHelper.FindParentDataWindow(dg);

			ToolTip tip = dw.toolTipForDataGridCells;
			DataGrid.HitTestInfo hti = dg.HitTest(new Point(e.X, e.Y));
			// Rows at or past the binding count, such as the new-row placeholder, fall to the else
			// branch and clear the tip.
			BindingManagerBase bindingParent = dw.BindingContext[dg.DataSource, dg.DataMember];

			if (hti.Row < bindingParent.Count && hti.Type == DataGrid.HitTestType.Cell)
			{
				Type cellType = dg[hti.Row, hti.Column].GetType();
				if (cellType.Name != "Byte[]")
				{
					if (hti.Row != hitRow || hti.Column != hitCol)
					{
						tip.Active = false;
						string errorText = dg[hti.Row, hti.Column].ToString();
						if (hti.Column > -1)
						{
							if (dg.TableStyles.Count > 0 && dg.TableStyles[0].GridColumnStyles.Count > hti.Column)
							{
								if (dg.TableStyles[0].GridColumnStyles[hti.Column] is DataGridLinkedControlColumn)
								{
									DataGridLinkedControlColumn col = dg.TableStyles[0].GridColumnStyles[hti.Column] as DataGridLinkedControlColumn;
									string t = col.getErrorTextAt(hti.Row);
									if (t != null && t.Length > 0)
									{
										errorText = t;
									}
								}
							}
						}
						// Text of one character or less shows no tip and forgets the cell, so it
						// is checked again next time.
						if (errorText.Length > 1)
						{
							tip.SetToolTip((Control)(sender), errorText);
							tip.Active = true;
							hitRow = hti.Row;
							hitCol = hti.Column;
						}
						else
						{
							hitCol = -1;
							hitRow = -1;
						}
					}
				}
			}
			else
			{
				tip.SetToolTip((Control)(sender), "");
				hitCol = -1;
				hitRow = -1;
			}
		}

		#region Grid items
		/// <summary>
		/// The data-source handler is registered and then called directly, so a grid that already
		/// holds data gets the same setup. Read-only grids get row selection and focus on MouseUp;
		/// editable grids get F2 handling.
		/// </summary>
		public static void FixGrid(DataGrid dataGrid)
		{
			DataWindow dw = ControlHelper.FindParentDataWindow(dataGrid);
			EventHelper.RegisterEvent(dataGrid, "DataSourceChanged", new EventHandler(dataGrid_DataSourceChanged));
			dataGrid_DataSourceChanged(dataGrid, null);
			if (dataGrid.ReadOnly)
			{
				EventHelper.RegisterEvent(dataGrid, "MouseUp", new MouseEventHandler(dataGrid_MouseUp));
			}
			else
			{
				EventHelper.RegisterEvent(dataGrid, "PreviewKeyDown", new PreviewKeyDownEventHandler(dataGrid_PreviewKeyDown));
			}
			EventHelper.RegisterEvent(dataGrid, "MouseDown", new MouseEventHandler(dataGrid_MouseDown));
			EventHelper.RegisterEvent(dataGrid, "MouseUp", new MouseEventHandler(dataGrid_MouseUpToFixMultSelectBugTR001030));

			//Resize and fit the columns to the grid
			if (dataGrid.TableStyles.Count > 0 && (dataGrid.Tag == null || !dataGrid.Tag.ToString().Equals("NA")))
				if (dataGrid.TableStyles.Count == 1 && dataGrid.TableStyles[0].GridColumnStyles.Count == 1 && dataGrid.RowHeadersVisible == false)
				{
					// All sizing is skipped when Tag is "NA". A lone column without row headers
					// fills the grid width minus 30.
					dataGrid.TableStyles[0].GridColumnStyles[0].Width = dataGrid.Width - 30;
				}
				else
				{
					// colWidth estimates the space already used before the column widths are
					// added. With a 17-pixel scroll bar and row headers it is 20 + 25 + 8 = 53;
					// without row headers it is 17 + 8 = 25.
					dataGrid.TableStyles[0].RowHeaderWidth = 20;
					dataGrid.RowHeaderWidth = 20;
					int colWidth = dataGrid.RowHeaderWidth + ((int)(SystemInformation.VerticalScrollBarWidth * 1.5)) + 8; //Padding
					if (dataGrid.RowHeadersVisible == false)
						colWidth = SystemInformation.VerticalScrollBarWidth + 8; //Padding
					if (dataGrid.TableStyles[0].GridColumnStyles.Count > 0)
					{
						foreach (DataGridColumnStyle col in dataGrid.TableStyles[0].GridColumnStyles)
						{
							colWidth += col.Width;
							col.NullText = "";
						}
						// Spare width goes to the last column. For a grid 400 wide with columns of
						// 100 and 100, colWidth is 253, the spare is 147, and the last column
						// becomes 247. The step is skipped if the column would drop to zero or
						// below, or if the spare is 500 or more.
						if (dw != null && dw.fieldInfoProvider.GetAutoResize(dataGrid))
						{
							DataGridColumnStyle lastcol = dataGrid.TableStyles[0].GridColumnStyles[dataGrid.TableStyles[0].GridColumnStyles.Count - 1];
							int toSpare = dataGrid.Width - colWidth;
							int last = lastcol.Width + toSpare;
							if (last > 0 && toSpare < 500)
								lastcol.Width += toSpare;
						}
					}
				}
		}

		private static void dataGrid_MouseDown(object sender, MouseEventArgs e)
		{
			dataGridResizeHeight((DataGrid)(sender));
		}

		/// <summary>
		/// With Ctrl or Shift held, a click on a cell or row header unselects every row of the
		/// DataView and selects only the clicked one.
		/// </summary>
		private static void dataGrid_MouseUpToFixMultSelectBugTR001030(object sender, MouseEventArgs e)
		{
			if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL) || Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_SHIFT))
			{
				DataGrid dg = (DataGrid)sender;
				Point mouseDownLocation = new Point(e.X, e.Y);
				DataGrid.HitTestInfo hti = dg.HitTest(mouseDownLocation);
				if (hti.Type == DataGrid.HitTestType.Cell || hti.Type == DataGrid.HitTestType.RowHeader)
				{
					dg.CurrentCell = new DataGridCell(hti.Row, hti.Column);
					dg.SuspendLayout();
					try
					{
						for (int i = 0; i < ((DataView)dg.DataSource).Count; i++)
						{
							dg.UnSelect(i);
						}
					}
					finally
					{
						dg.ResumeLayout();
					}

					dg.Select(hti.Row);
				}
			}
		}

		/// <summary>
		/// Acts only on a non-empty DataView inside a DataWindow. It selects row 0, then turns
		/// AllowNew off when an AddButton or ProcedureCodeEdit links to this grid by name or the
		/// view already forbids new rows; otherwise it turns AllowNew on for an editable grid.
		/// Exceptions are caught and ignored.
		/// </summary>
		private static void dataGrid_DataSourceChanged(object sender, EventArgs e)
		{
			DataGrid dataGrid = (DataGrid)sender;
			try
			{
				if (dataGrid.DataSource != null && ((DataView)(dataGrid.DataSource)).Count > 0)
				{
					DataWindow dWin = ControlHelper.FindParentDataWindow(dataGrid);

					if (dWin == null)
						return;

					dataGrid.Select(0);


					bool linkedToButton = false;
					foreach (Control ctr in dWin.mControlsCached)
					{
						if (ctr is AddButton || ctr is ProcedureCodeEdit)
						{
							if (((GridButtonBase)(ctr)).LinkedDataGrid == dataGrid.Name)
							{
								linkedToButton = true;
							}
						}
					}

					if ((dataGrid.DataSource != null && linkedToButton) || (dataGrid.DataSource != null && !((DataView)(dataGrid.DataSource)).AllowNew))
					{
						CurrencyManager cm = (CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource];
						((DataView)(cm.List)).AllowNew = false;
					}
					else
						if (!dataGrid.ReadOnly)
						{
							CurrencyManager cm = (CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource];
							((DataView)(cm.List)).AllowNew = true;
						}
					dataGridResizeHeight(dataGrid);
				}
			}
			catch (Exception)
			{

			}
		}

		private static bool dataGridResizeHeight(DataGrid dg)
		{
			return true;
		}

		private static void dataGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			dataGridProcessKeyDown(sender, e.KeyCode);
		}

		/// <summary>
		/// Acts on F2 only. It cancels the pending edit and deletes the current row; if the list is
		/// then empty, it adds a blank row so the grid keeps one, and it refreshes. A missing data
		/// source, a non-CurrencyManager binding or position -1 returns early.
		/// </summary>
		public static void dataGridProcessKeyDown(object sender, Keys key)
		{
			if (key == Keys.F2)
			{
				DataGrid dg = (DataGrid)sender;
				if (dg.DataSource == null)
					return;
				CurrencyManager cm = dg.BindingContext[dg.DataSource] as CurrencyManager;
				if (cm == null)
					return;
				if (cm.Count >= 1)
				{
					cm.CancelCurrentEdit();
					DataView dv = (DataView)(cm.List);
					if (cm.Position == -1)
						return;
					dv.Delete(cm.Position);
				}

				if (cm.Count == 0)
				{
					cm.AddNew();
				}
				cm.Refresh();
			}
		}

		/// <summary>
		/// Selects the current cell's row. For a read-only grid it then focuses the tab-stop linked
		/// form item with the lowest TabIndex, or the grid itself if no linked item is a tab stop.
		/// </summary>
		private static void dataGrid_MouseUp(object sender, MouseEventArgs e)
		{
			DataGrid dataGrid = (DataGrid)sender;
			try
			{
				dataGrid.Select(dataGrid.CurrentCell.RowNumber);
			}
			catch (IndexOutOfRangeException)
			{ return; }

			if (dataGrid.ReadOnly)
			{
				DataWindow dw = ControlHelper.FindParentDataWindow(dataGrid);
				int focusTabIndex = int.MaxValue;
				Control controlToFocus = dataGrid;
				if (dw != null && dw.mLinkedDataTable != null)
				{
					ArrayList ctrls = dw.mLinkedDataTable.GetLinkedFormItems(dataGrid.Name);
					if (ctrls != null)
					{
						foreach (Control ctr in ctrls)
						{
							if (ctr.TabStop && ctr.TabIndex < focusTabIndex)
							{
								focusTabIndex = ctr.TabIndex;
								controlToFocus = ctr;
							}
						}
						controlToFocus.Focus();
					}
				}
			}

		}
		#endregion
	}
}
