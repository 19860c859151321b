/*
 * Replaces a placeholder scan viewer control with an ElementHost holding the WPF scan viewer. The
 * placeholder's document type filter, patient-scan and view-only settings are copied over, and the
 * host takes the placeholder's place in its parent.
 */
using System;
using System.Collections.Generic;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Velneto.RISr2.r2Common.Scanning.NewScanDocViewer.View;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using System.Data;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
	class EnhanceScanDocViewerTool : IEnhance
	{
		public Type ControlType
		{
			get { return typeof(ScanDocViewerTool); }
		}
		public Control DoEnhanement(Control ctr, DataWindow dw)
		{
			ctr = Replace((ScanDocViewerTool)ctr, dw);
			return ctr;
		}
		private static Control Replace(ScanDocViewerTool scanDocViewerTool, DataWindow dw)
		{
			ElementHost host = new ElementHost();
			host.Child = new NewScanDocViewerUC_WPF();
            
            #region Replace Logic
            // This label means no type filter, so the viewer's type key is left unset.
            if (scanDocViewerTool.ScanDocType != "All Scans (No Filter)")
			{
				ScanDocTypeDetail lookup = new ScanDocTypeDetail();
				lookup = (ScanDocTypeDetail)RISDataStore.getInstance().getLookupTable(lookup.DataSetName);
				// Picks active document types whose name matches the configured type.
				DataRow[] rows = lookup.SCAN_DOC_TYPES.Select(string.Format("{0}='{1}' and ACTIVE='Y'", lookup.SCAN_DOC_TYPES.SCAN_DOC_TYPE_NAMEColumn.ColumnName, scanDocViewerTool.ScanDocType.Replace("'", "''")));

				// Only the first match's key is used; with no match the key stays unset.
				if (rows.Length > 0)
				{
					((NewScanDocViewerUC_WPF)host.Child).ScanDocTypeKeyFromDWControl = decimal.Parse(rows[0][lookup.SCAN_DOC_TYPES.SCAN_DOC_TYPE_KEYColumn.ColumnName].ToString());
				}
			}

			((NewScanDocViewerUC_WPF)host.Child).ShowPatientScansFromDWControl = scanDocViewerTool.ShowPatientScans;
			((NewScanDocViewerUC_WPF)host.Child).ViewOnlyFromDWControl = scanDocViewerTool.ViewOnly;


            // The host joins the old parent before the placeholder is removed, and it takes the
            // placeholder's name so lookups by name find the host.
            host.Parent = scanDocViewerTool.Parent;
            scanDocViewerTool.Parent.Controls.Remove(scanDocViewerTool);
            host.Dock = DockStyle.Fill;
            host.Name = scanDocViewerTool.Name;

			return host;
            #endregion
		}
	}
}
