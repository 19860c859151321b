namespace Velneto.RISr2.DataWindow.DataWindowBase
{
 using System;
 using System.Collections;
 using System.Collections.Generic;
 using System.ComponentModel;
 using System.Data;
 using System.Diagnostics;
 using System.Drawing;
 using System.Drawing.Design;
 using System.Drawing.Drawing2D;
 using System.Text;
 using System.Windows.Forms;
 using Velneto.RISr2.Configuration;
 using Velneto.RISr2.Datastore;
 using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
 using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MirroredControls;
 using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
 using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
 using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors;
 using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
 using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Shortcuts;
 using Velneto.RISr2.Datastore.WebReference;
 using Velneto.RISr2.Logging;
 using Velneto.RISr2.Lib;
 using Velneto.RISr2.Lib.util;
 using Velneto.RISr2.r2Common;
 using Velneto.RISr2.r2Common.ControlIntercept;
 using Velneto.RISr2.r2Common.Controls;
 using Velneto.RISr2.r2Common.Utils;
 using Infragistics.Win.Misc;
 using Infragistics.Win.UltraWinChart;
 using Infragistics.Win.UltraWinGrid;

  [System.ComponentModel.Designer(typeof(MyControlDesigner))]
 public class DWTabs : System.Windows.Forms.UserControl, IValidate, ILoadData, IComponents, IShortcutsProvider
 {

	 public System.Collections.ICollection MDataSetCached
	 {
		 get { return mDataSetCached; }
		 set { mDataSetCached = value; }
	 }
	 private System.Collections.ICollection mDataSetCached = null;
	 private bool mbFirstDisplay = true;
	 public event System.EventHandler ChangesMade;
	 public event System.EventHandler TabChanged;
	 public CustomControls.MnemonicTabControl tabControl1;

	[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
	public bool ReadOnly
	{
		get
		{
			if (mbFirstDisplay)
				return false;
			else
			{
				ArrayList colTabPages = new ArrayList(tabControl1.TabPages);
				foreach (TabPage pg in colTabPages)
				{
					foreach (object objControl in pg.Controls)
					{
						DataWindow objDataWindow = objControl as DataWindow;
						if (objDataWindow != null)
						{
							if (!objDataWindow.ReadOnly)
							{
								return false;
							}
						}
					}
				}
				return true;
			}
		}
		set
		{
			// The first access builds the tabs. The Selected handler is detached meanwhile, so
			// adding and selecting pages does not trigger its loading and focus logic.
			if (mbFirstDisplay)
			{
				mbFirstDisplay = false;
				EventHelper.UnRegisterEvent(tabControl1, "Selected", new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected));
				DisplayTabs();
				EventHelper.RegisterEvent(tabControl1, "Selected", new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected));
			}

			ArrayList colTabPages = new ArrayList(tabControl1.TabPages);
			// The Tag may hold a List<TabPage> of pages kept outside the TabControl. They get the
			// same treatment as visible pages here and in the other loops that merge Tag.
			if (tabControl1.Tag is List<TabPage>)
			{
				colTabPages.AddRange(tabControl1.Tag as List<TabPage>);
			}
			foreach (TabPage pg in colTabPages)
			{
				foreach (object objControl in pg.Controls)
				{
					DataWindow objDataWindow = objControl as DataWindow;
					if (objDataWindow != null)
					{
						// A slot configured as "Y" is always read-only, whatever value is
						// assigned. Its tab image is also cleared, because an image index other
						// than -1 marks a page as invalid elsewhere.
						if (readOnly[objDataWindow.InitialTabIndex] == "Y")
						{
							objDataWindow.ReadOnly = true;
							TabPage page = (objDataWindow.Parent as TabPage);
							if (page != null)
							{
								page.ImageIndex = -1;
							}
						}
						else
						{
							if (objDataWindow != null)
							{
								objDataWindow.ReadOnly = value;
							}
						}
					}
				}
			}
		}
	}
		/// <summary>
		/// Just setting the property ReadOnly = true is not sufficient for mandatory fields, because otherwise they get a red color.
		/// This problem is solved by this method: A list of data set names is passed as parameter and in all data windows the controls for the passed data sets are set readonly
		/// </summary>
		/// <param name="dataSetNames">list of data set names for which the controls are set readonly</param>
		public void SetReadonly(List<string> dataSetNames)
		{
			//this is exactly the same code as for the ReadOnly property above - except that the datawindows SetReadOnly method is called instead of setting the Readonly property
			
			if (mbFirstDisplay)
			{
				mbFirstDisplay = false;
				EventHelper.UnRegisterEvent(tabControl1, "Selected", new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected));
				DisplayTabs();
				EventHelper.RegisterEvent(tabControl1, "Selected", new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected));
			}

			ArrayList colTabPages = new ArrayList(tabControl1.TabPages);
			if (tabControl1.Tag is List<TabPage>)
			{
				colTabPages.AddRange(tabControl1.Tag as List<TabPage>);
			}
			foreach (TabPage pg in colTabPages)
			{
				foreach (object objControl in pg.Controls)
				{
					DataWindow objDataWindow = objControl as DataWindow;
					if (objDataWindow != null)
					{
						objDataWindow.SetReadonly(dataSetNames);
					}
				}
			}
	}
	public string getShortCutKey()
	{
		return ShortcutHelper.getInstance().ConvertToStandardFormat(GUIConfiguration.getInstance().NextMandatoryDWFieldShortcutKey);
	}
	public void setShortCutKey(string shortCutKey)
	{
	}

	/// <summary>
	/// Shortcut action: focuses the next empty required field on the selected tab. If nothing
	/// follows, it starts again from the top. When nothing is found at all, it says so.
	/// </summary>
	public virtual void invokeDoAction()
	{
		foreach (object obj in tabControl1.SelectedTab.Controls)
		{
			DataWindow dataWindow = obj as DataWindow;
			if (dataWindow != null && dataWindow.mControlsCached != null)
			{
				// Does nothing while the DataWindow reports that a change is in progress.
				if (dataWindow.mBlnInChange)
				{
					break;
				}
				Control ctrFirst = dataWindow.mFocusedControl;

				ctrFirst = DWTabs.SetFocusToNextControl(dataWindow, dataWindow.mFocusedControl);
				// If still null, we wrapped around the the beginning, so go back to where we started.
				if (ctrFirst == null)
				{
					ctrFirst = DWTabs.SetFocusToNextControl(dataWindow, null);
					if (ctrFirst == null)
					{
						Velneto.RISr2.r2Common.Controls.MessageBoxCS.Show(this, "There are no empty required fields on this tab.");
					}
				}
				break;
			}
		}
	}

	#region ControlProperties

		[System.ComponentModel.Description("DefaultTabIndex")]
		[Category("_TabEditor")]
		[Browsable(true)]
		public int DefaultTabIndex { get; set; } = 0;

		[Description("VersionString")]
		[Browsable(true)]
		public string ControllerName
		{
			get { return _controllerName; }
			set { _controllerName = value; }
		}

		[Description("VersionString")]
		[Browsable(true)]
		public string VersionString
		{
			get { return mVersionString; }
			set { mVersionString = value; }
		}

		private string mVersionString = "";

#region EditorProperies

		#region DWCTabs
		[System.ComponentModel.Description("DWCTabs")]
		[Category("_TabEditor")]
		[Browsable(true)]
		[Editor(typeof(DWCTabsEditor), typeof(UITypeEditor))]
		public string DWCTabs
		{
			// Serializes every non-blank tab as "name\rcontrol\rreadonly\n". Example: two tabs
			// give "Exam\rExamDW\rN\nNotes\rNotesDW\rY\n".
			get
			{
				System.Text.StringBuilder retval = new System.Text.StringBuilder();

				for(int i = 0; i < tabs.Count; i++)
				{
					if (tabs[i] != null && tabs[i].Trim().Length > 0)
					{
						retval.Append(tabs[i]);
						retval.Append("\r");
						retval.Append(tabCtr[i]);
						retval.Append("\r");
						retval.Append(readOnly[i]);
						retval.Append("\n");
					}
				}
				return retval.ToString();
			}
			set
			{
				// ctr counts non-blank lines, so blank slots are squeezed out and the tabs are
				// packed from slot 0. A line without "\r" has no parts[1] and throws.
				int ctr = 0;
				string[] items = value.Split('\n');
				// Grows the three parallel lists so the slot count is never smaller than the
				// number of lines. Split always yields one more item than there are "\n"
				// characters.
				while (items.Length > tabs.Count)
				{
					tabs.Add("");
					tabCtr.Add("");
					readOnly.Add("N");
				}
				foreach(string item in items)
				{
					if (item.Trim().Length > 0)
					{
						string[] parts = item.Split('\r');
						// The read-only flag is optional. Without it the slot keeps its previous
						// value.
						if (parts.Length > 2)
						{
							readOnly[ctr] = parts[2];
						}
						tabs[ctr] = parts[0];
						tabCtr[ctr++] = parts[1];
					}
				}
				// Clears every slot after the last parsed tab, so tabs removed from the text
				// disappear and default to not read-only.
				for (int i = ctr; i < tabs.Count; i++ )
				{
					tabs[i] = "";
					tabCtr[i] = "";
					readOnly[i] = "N";
				}
				UpdateTabs();
			}
		}
		#endregion

		#region Names

		#region Tab1Name
		[System.ComponentModel.Description("Tab1")]
		[Category("_Tabs")]
		[Browsable(true)]
		public string Tab1Name
		{
			get { return tabs[0]; }

			set
			{
				tabs[0] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab2Name
		[System.ComponentModel.Description("Tab2")]
		[Category("_Tabs")]
		[Browsable(true)]
		public string Tab2Name
		{
			get { return tabs[1]; }

			set
			{
				tabs[1] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab3Name
		[System.ComponentModel.Description("Tab3")]
		[Category("_Tabs")]
		[Browsable(true)]
		public string Tab3Name
		{
			get { return tabs[2]; }

			set
			{
				tabs[2] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab4Name
		[System.ComponentModel.Description("Tab4")]
		[Category("_Tabs")]
		[Browsable(true)]
		public string Tab4Name
		{
			get { return tabs[3]; }

			set
			{
				tabs[3] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab5Name
		[System.ComponentModel.Description("Ta5")]
		[Category("_Tabs")]
		[Browsable(true)]
		public string Tab5Name
		{
			get { return tabs[4]; }

			set
			{
				tabs[4] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab6Name
		[System.ComponentModel.Description("Tab6")]
		[Category("_Tabs")]
		[Browsable(true)]
		public string Tab6Name
		{
			get { return tabs[5]; }
			set
			{
				tabs[5] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab7Name
		[System.ComponentModel.Description("Tab7")]
		[Category("_Tabs")]
		[Browsable(false)]
		public string Tab7Name
		{
			get { return tabs[6]; }
			set
			{
				tabs[6] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab8Name
		[System.ComponentModel.Description("Tab8")]
		[Category("_Tabs")]
		[Browsable(false)]
		public string Tab8Name
		{
			get { return tabs[7]; }
			set
			{
				tabs[7] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab9Name
		[System.ComponentModel.Description("Tab9")]
		[Category("_Tabs")]
		[Browsable(false)]
		public string Tab9Name
		{
			get { return tabs[8]; }
			set
			{
				tabs[8] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab10Name
		[System.ComponentModel.Description("Tab10")]
		[Category("_Tabs")]
		[Browsable(false)]
		public string Tabs10Name
		{
			get { return tabs[9]; }
			set
			{
				tabs[9] = value;
				UpdateTabs();
			}
		}
		#endregion

		#endregion

		#region Ctrs
		#region Tab1Ctr
		[System.ComponentModel.Description("Tab1")]
		[Category("_Tabs")]
		[Browsable(true)]
		[TypeConverter(typeof(DataWindowListConverter))]
		public string Tab1Ctr
		{
			get { return tabCtr[0]; }
			set
			{
				tabCtr[0] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab2Ctr
		[System.ComponentModel.Description("Tab2")]
		[Category("_Tabs")]
		[Browsable(true)]
		[TypeConverter(typeof(DataWindowListConverter))]
		public string Tab2Ctr
		{
			get { return tabCtr[1]; }
			set
			{
				tabCtr[1] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab3Ctr
		[System.ComponentModel.Description("Tab3")]
		[Category("_Tabs")]
		[Browsable(true)]
		[TypeConverter(typeof(DataWindowListConverter))]
		public string Tab3Ctr
		{
			get { return tabCtr[2]; }
			set
			{
				tabCtr[2] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab4Ctr
		[System.ComponentModel.Description("Tab4")]
		[Category("_Tabs")]
		[Browsable(true)]
		[TypeConverter(typeof(DataWindowListConverter))]
		public string Tab4Ctr
		{
			get { return tabCtr[3]; }
			set
			{
				tabCtr[3] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab5Ctr
		[System.ComponentModel.Description("Tab5")]
		[Category("_Tabs")]
		[Browsable(true)]
		[TypeConverter(typeof(DataWindowListConverter))]
		public string Tab5Ctr
		{
			get { return tabCtr[4]; }
			set
			{
				tabCtr[4] = value;
				UpdateTabs();
			}
		}

		#endregion

		#region Tab7Ctr
		[System.ComponentModel.Description("Tab7")]
		[Category("_Tabs")]
		[Browsable(false)]
		[TypeConverter(typeof(DataWindowListConverter))]
		public string Tab7Ctr
		{
			get { return tabCtr[6]; }
			set
			{
				tabCtr[6] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab8Ctr
		[System.ComponentModel.Description("Tab8")]
		[Category("_Tabs")]
		[Browsable(false)]
		[TypeConverter(typeof(DataWindowListConverter))]
		public string Tab8Ctr
		{
			get { return tabCtr[7]; }
			set
			{
				tabCtr[7] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab9Ctr
		[System.ComponentModel.Description("Tab9")]
		[Category("_Tabs")]
		[Browsable(false)]
		[TypeConverter(typeof(DataWindowListConverter))]
		public string Tab9Ctr
		{
			get { return tabCtr[8]; }
			set
			{
				tabCtr[8] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab10Ctr
		[System.ComponentModel.Description("Tab10")]
		[Category("_Tabs")]
		[Browsable(false)]
		[TypeConverter(typeof(DataWindowListConverter))]
		public string Tabs10Ctr
		{
			get { return tabCtr[9]; }
			set
			{
				tabCtr[9] = value;
				UpdateTabs();
			}
		}
		#endregion

		#region Tab6Ctr
		[System.ComponentModel.Description("Tab6")]
		[Category("_Tabs")]
		[Browsable(true)]
		[TypeConverter(typeof(DataWindowListConverter))]
		public string Tab6Ctr
		{
			get { return tabCtr[5]; }
			set
			{
				tabCtr[5] = value;
				UpdateTabs();
			}
		}
		#endregion

		#endregion

#region Read Only
		/// <summary>
		/// tabs, tabCtr and readOnly are parallel lists indexed by the slot number, which
		/// DisplayTabs stores as InitialTabIndex. All three must keep the same length. The fixed
		/// TabNName and TabNCtr properties assume at least ten slots.
		/// </summary>
		public List<string> tabs = new List<string>(new string[] { "", "", "", "", "", "", "", "", "", "" });

		private List<string> tabCtr = new List<string>(new string[] { "", "", "", "", "", "", "", "", "", "" });
		public List<string> readOnly = new List<string>(new string[] { "", "", "", "", "", "", "", "", "", "" });
#endregion

#endregion

		#endregion

		/// <summary>
		/// Rebuilds all pages from the settings. i advances for every slot, null ones included, so
		/// tabCtr[i] and InitialTabIndex refer to the settings slot and not to the page's position
		/// in the control.
		/// </summary>
		private void DisplayTabs()
		{
			Logger.Log(new decimal(102108));
			Cursor.Current = Cursors.WaitCursor;
			Application.UseWaitCursor = true;
			try
			{
				ControlHelper.ClearControlsWithDispose(tabControl1.TabPages);
				int i = -1;
				foreach (string strTab in tabs)
				{
					i++;
					if (strTab == null)
						continue;
					if (strTab.Trim().Length > 0)
					{
						MirroredTabPage pg = new MirroredTabPage();
						// A DataWindow listed in NotTranslatedDWs keeps its raw tab text even when
						// translation is on.
						if (!GUIConfiguration.getInstance().NotTranslatedDWs.Contains(tabCtr[i]) && GUIConfiguration.getInstance().DataWindowNameTranslationEnabled)
						{
							pg.Text = GUIIntercept.ApplyTranslation(strTab.Trim());
						}
						else
						{
							pg.Text = strTab.Trim();
						}
						if (UserPreferenceContainer.getInstance().RightToLeftSetting)
							pg.Mirrored = true;
						tabControl1.TabPages.Add(pg);
						// Some functionality/properties cant work on DWC objects in designer-mode like dwc.Parent, we need them in order to
						// set some properties (like DataSetNames) on the datawindows before they are added to the tab page.
						if (DesignMode)
						{
							Label info = new Label();
							info.Text = "The data window '" + tabCtr[i] + "' will go here";
							tabControl1.TabPages[tabControl1.TabPages.Count - 1].Controls.Add(info);
							info.Dock = DockStyle.Fill;
						}
						else
						{

							string tCtr = tabCtr[i];
							Type DWType = null;
							if (tCtr != null)
							{
								DWType = CachableDWContainer.GetDWType(tCtr);
							}
							if (DWType != null)
							{
								Control dw = null;

								// a viewer window (ViewerDataWindow, bound through the tabs' controller) is no DataWindow
								dw = typeof(DataWindow).IsAssignableFrom(DWType) ? CachableDWContainer.CreateDWInstance(DWType) : (Control)Activator.CreateInstance(DWType);
								// Layout is suspended while the DataWindow is configured and
								// docked, and resumed in finally even if setup throws.
								dw.SuspendLayout();
								try
								{
									if (dw is DataWindow) {
									// This is set so the Dws have access to the gradient used to paint the background of the container.
									(dw as DataWindow).BgColor1 = DWContainer.BgColor1;
									(dw as DataWindow).BgColor2 = DWContainer.BgColor2;
									(dw as DataWindow).InitialTabIndex = i;

									// Some functionality/properties cant work on DWC objects in designer-mode like dwc.Parent, we need them in order to
									// set some properties (like DataSetNames) on the datawindows before they are added to the tab page.
									(dw as DataWindow).dwc = (DWContainer)Parent;
									(dw as DataWindow).ControlEnhancement();
									// Setup controls.
									(dw as DataWindow).SaveControlsEnabledState();
									if (GUIConfiguration.getInstance().RegisterTableDependencyChangeActive)
									{
										foreach (Control ctr in ControlHelper.GetControls((Control)(dw as DataWindow)))
										{
											if ((dw as DataWindow).fieldInfoProvider.GetDataTable(ctr) != "")
											{
												// Now register the table with the data window to dictate when that data window will update.
												string tableName = (dw as DataWindow).fieldInfoProvider.GetDataTable(ctr);
												(dw as DataWindow).RegisterTableDependency(tableName, ctr);
											}
										}
									}
									// ChangesMade from each DataWindow is passed on through
									// DWTabs_ChangesMade, which drops it while a load is running.
									EventHelper.RegisterEvent((DataWindow)dw, "ChangesMade", new System.EventHandler(this.DWTabs_ChangesMade));
									}

									tabControl1.TabPages[tabControl1.TabPages.Count - 1].Controls.Add(dw);
									dw.Dock = DockStyle.Fill;
								}
								finally
								{
									dw.ResumeLayout();
								}
							}
							else
							{
								Label info = new Label();
								if (tabCtr[i] != null)
								{
									info.Text = "Unable to find control for '" + tabCtr[i] + "'.";
								}
								else
								{
									info.Text = "No Datawindow assigned to tab.";
								}
								tabControl1.TabPages[tabControl1.TabPages.Count - 1].Controls.Add(info);
								info.Dock = DockStyle.Fill;
							}
						}
					}
				}
			}
			finally
			{
				// Always selects the default tab, including after a failure, and restores the wait
				// cursor.
				ResetControl();
				Application.UseWaitCursor = false;
			}
		}

		private void DWTabs_ChangesMade(object sender, EventArgs e)
		{
			// Changes raised while mBlnInLoad is set are caused by loading, so they are not
			// reported as user edits.
			if (ChangesMade != null && !mBlnInLoad)
			{
				ChangesMade(sender, e);
			}
		}

		/// <summary>
		/// Builds placeholder pages only in design mode. At run time the pages are built later by
		/// DisplayTabs.
		/// </summary>
		private void UpdateTabs()
		{
			Logger.Log(new decimal(102109));
			if (DesignMode)
			{
				ControlHelper.ClearControlsWithDispose(tabControl1.TabPages);
				int i = -1;
				foreach (string strTab in tabs)
				{
					i++;
					if (strTab == null) continue;
					
					if (strTab.Trim().Length > 0)
					{
						MirroredTabPage pg = new MirroredTabPage();
						pg.Text = strTab.Trim();
						if (UserPreferenceContainer.getInstance().RightToLeftSetting)
							pg.Mirrored = true;
						tabControl1.TabPages.Add(pg);

						Label info = new Label();
						info.Text = "The data window '" + tabCtr[i] + "' will go here";
						tabControl1.TabPages[tabControl1.TabPages.Count - 1].Controls.Add(info);
						info.Dock = DockStyle.Fill;
					}
				}
			 }
		}

		public bool OverrideControlsDoNotSave = false;

		protected string _controllerName = null;

		private bool mBlnInLoad = false;

		private List<string> mFieldsListLimiter = null;

		private System.ComponentModel.IContainer components = null;

		public DWTabs()
		{
			// Prevent the form from repainting for performance improvements
			this.SetStyle(System.Windows.Forms.ControlStyles.FixedWidth | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.CacheText | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
			
			InitializeComponent();
			EventHelper.RegisterEvent(this, "Load", new System.EventHandler(this.DWTabs_Load));

			System.Windows.Forms.ErrorProvider objErrorProvider = new System.Windows.Forms.ErrorProvider();
			// Image indices are fixed by this order: 0 is the error icon, 1 the yellow flag, 2 the
			// red light. DoValidation treats 0 and 1 on an unselected page as a failure.
			tabControl1.ImageList = new ImageList();
			tabControl1.ImageList.Images.Add(objErrorProvider.Icon);
			tabControl1.ImageList.Images.Add(Resources.YellowFlag);
			tabControl1.ImageList.Images.Add(Resources.RedLight);
			tabControl1.ShowToolTips = true;

			EventHelper.RegisterEvent(tabControl1, "Selected", new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected));
			EventHelper.RegisterEvent(tabControl1, "SelectedIndexChanged", new System.EventHandler(this.tabControl1_TabIndexChanged));
			EventHelper.RegisterEvent(tabControl1, "Selecting", new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting));
		}

		private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
		{
			// This event is used instead of TabDeselecting because we need to cancel, which is not allowed in TabDeselecting.
			if (tabControl1.SelectedTab != null && tabControl1.SelectedTab.Controls.Count > 0)
			{
				DataWindow objDataWindow = tabControl1.SelectedTab.Controls[0] as DataWindow;
				if (objDataWindow != null)
				{
					// Forces the 'Leave' to occur so that the LostFocus event will occur.
					// If we need to cancel for some reason, we can.
					objDataWindow.DoValidation();
				}
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// A zero width or height would give the gradient brush an empty rectangle, which
			// LinearGradientBrush rejects.
			if (this.Width == 0 || this.Height == 0)
				return;

			Graphics g = e.Graphics;
			g.SmoothingMode = Statics.Smothing;

			LinearGradientBrush brshBackground = null;
			// Draw the background of the data window
			brshBackground = new LinearGradientBrush(new Rectangle(0, 0, this.Width, this.Height), DWContainer.BgColor1, DWContainer.BgColor2, LinearGradientMode.Vertical);
			// The brush spans the full height, but only the top 50 pixels are filled.
			g.FillRectangle(brshBackground, new Rectangle(0, 0, this.Width, 50));
			if (brshBackground != null)
			{
				brshBackground.Dispose();
			}
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Logger.Log(new decimal(102110));
			// Because the tabcontrol now only has one datawindow in their tabPages.Controls and becuase data isnt loaded unti you move to a datawindow, we need to
			// make the datawindow perform all of the rows the data windows need to make the muliple moves to do acutal validation
			if (tabControl1.SelectedTab != null)
			{
				tabControl1.SelectedTab.Invalidate();
				tabControl1.SelectedTab.Refresh();
			}
		}

		private void tabControl1_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
		{
			Logger.Log(new decimal(102111));
			// First tab was the only one established in the beginning, now we need to add the rest of the tabs.
			if (mbFirstDisplay)
			{
				mbFirstDisplay = false;
				DisplayTabs();
			}

			
			DWContainer objDWContainer = ControlHelper.FindDWC(this);
			// Data is reloaded only when the container has not been validated before saving, or
			// was validated for a different PPS key.
			if (objDWContainer != null && (!objDWContainer.wasValidatedBeforeSave || objDWContainer.wasValidatedCurrentPPSKey != objDWContainer.CurrentPPSKey))
			{
				foreach (TabPage pg in tabControl1.TabPages)
				{
					// We do not ALWAYS need to check all of the data windows. The only way we know when to
					// check is for the tabPage.Tag to contain a string like "All DWs checked". At this time
					// we do not know how to clean the string when the data changes so we decided not to enable this.

					// Make sure data is loaded properly on all data windows that contain help rules.

					// This will force each data window to do its first move temporarily until a better solution is discovered
					if (pg == tabControl1.SelectedTab || pg.ImageIndex != -1)
					{
						foreach (object objControl in pg.Controls)
						{
							ILoadData objDataWindow = objControl as ILoadData;
							if (objDataWindow != null)
							{
								// IsDuringTabChange is set only around LoadData. It is not reset
								// if LoadData throws.
								if (objDataWindow is DataWindow)
									(objDataWindow as DataWindow).IsDuringTabChange = true;

								objDataWindow.LoadData(mDataSetCached);

								if (objDataWindow is DataWindow)
									(objDataWindow as DataWindow).IsDuringTabChange = false;
							}
						}
					}

					// Imaged change is how we know the data window has a problem.
				}
			}

			// All data windows are now ready - lets decide which tabs are read only.
			TabActivation();
			
			// Now, set a focus timer.
			Timer tmr = new Timer();
			EventHelper.RegisterEvent(tmr, "Tick", new System.EventHandler(this.tmr_Tick));
			tmr.Interval = 10;
			tmr.Enabled = true;
			tmr.Start();
		}

		private void tmr_Tick(object sender, EventArgs e)
		{
			Timer tmr = (Timer)sender;

			EventHelper.UnRegisterEvent(tmr, "Tick", new System.EventHandler(this.tmr_Tick));
			tmr.Stop();
			tmr.Dispose();
			DoFieldSelection(false);
		}

		private void SelectedTab_Layout(object sender, LayoutEventArgs e)
		{
			EventHelper.UnRegisterEvent(tabControl1.SelectedTab, "Layout", new System.Windows.Forms.LayoutEventHandler(this.SelectedTab_Layout));
			DoFieldSelection(true);
		}

		/// <summary>
		/// Builds the tabs on Load with mBlnInLoad set, so that change events raised by
		/// construction are not forwarded.
		/// </summary>
		private void DWTabs_Load(object sender, EventArgs e)
		{
			// Now we will only show the tabPages that the customer wants to see via dwc.LoadData().
			mBlnInLoad = true;
			try
			{
				if (mbFirstDisplay)
				{
					mbFirstDisplay = false;
					DisplayTabs();
				}
			}
			finally
			{
				mBlnInLoad = false;
			}
		}

		/// <summary>
		/// Used to move the focus to the tab that will not validate properly, this method should be exactly the same as it is in DWC.
		/// </summary>
		/// <returns> false if the data window failed validation </returns>
		public bool DoValidation()
		{
			bool valid = true;

			// First - loop through the tabs and validate the data windows for the tabs that are not selected.
			foreach (TabPage page in tabControl1.TabPages)
			{
				if (tabControl1.SelectedTab == page)
				{
					// Loop through any remaining controls to validate.
					foreach (object objControl in page.Controls)
					{
						IValidate valid1 = objControl as IValidate;
						if (valid1 != null)
						{
							if (!valid1.DoValidation())
							{
								valid = false;
								break;
							}
						}
					}
				}
				else
				{
					if (page.ImageIndex == 0 || page.ImageIndex == 1)
					{
						valid = false;
					}
				}
				if (valid == false)
					break;
			}
			TabPage pageSelect = null;
			if (valid)
			{
				pageSelect = tabControl1.SelectedTab;
				// Only bother with this if there were no datawindows in the selected tabpage with validation rules.
				foreach (TabPage page in tabControl1.TabPages)
				{
					if (page != pageSelect)
					{
						foreach (object objControl in page.Controls)
						{
							DataWindow objDataWindow = objControl as DataWindow;
							if (objDataWindow != null)
							{
								if (objDataWindow.HasValidationRules)
								{
									// Radio AutoCheck is disabled around the tab switch, so that
									// focus passing through a radio button does not change its
									// value.
									objDataWindow.DisableRadioButtonsAutocheck();
									tabControl1.SelectedTab = page;
									valid = objDataWindow.DoValidation();
									objDataWindow.RestoreRadioButtonsAutocheck();
									if (valid == false)
										break;
								}
							}
						}
						if (valid == false)
							break;
					}
				}
			}
			if (!valid)
			{
				DoFieldSelection(true);
			}
			else
			{
				bool rb = false ;
				// Assumes the selected page has at least one control. Controls[0] throws on an
				// empty page.
				if (pageSelect.Controls[0] is DataWindow)
				{
					((DataWindow)pageSelect.Controls[0]).DisableRadioButtonsAutocheck();
					rb = true;
				}
				tabControl1.SelectedTab = pageSelect;
				if (rb)
				{
					((DataWindow)pageSelect.Controls[0]).RestoreRadioButtonsAutocheck();
				}
			}
			return valid;
		}

		/// <summary>
		/// Reloads every DataWindow from its own stored data sets. The guard skips the call while
		/// another load is running.
		/// </summary>
		public void RefreshVisableTabs()
		{
			// While initializing the LoadData() method, another event could fire that calls no reason to call LoadData if it is already loading a DW.
			if (mBlnInLoad) return;
			mBlnInLoad = true;
			try
			{
				foreach (TabPage pg in tabControl1.TabPages)
				{
					foreach (object objControl in pg.Controls)
					{
						DataWindow objDataWindow = objControl as DataWindow;
						if (objDataWindow != null)
						{
							// Forces refresh only on visable datawindows.  Uses datasets stored in its data window.
							objDataWindow.LoadData();
						}
					}
				}
			}
			finally
			{
				mBlnInLoad = false;
			}
		}

		/// <summary>
		/// Re-entrant calls are ignored while a load is running. The data sets are cached for later
		/// tab switches.
		/// </summary>
		public void LoadData(ICollection arrDataSets)
		{
			// While initializing the LoadData() method, another event could fire that calls no reason to call LoadData if it is already loading a DW.
			if (mBlnInLoad) return;
			mBlnInLoad = true;
			try
			{
				mDataSetCached = arrDataSets;
				// First tab was the only one established in the beginning, now we need to add the rest of the tabs.
				if (mbFirstDisplay)
				{
					mbFirstDisplay = false;
					// Selected is detached while the tabs are built, so its own load and focus
					// logic does not run inside this load.
					EventHelper.UnRegisterEvent(tabControl1, "Selected", new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected));
					DisplayTabs();
					EventHelper.RegisterEvent(tabControl1, "Selected", new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected));
				}

				ArrayList colTabPages = new ArrayList(tabControl1.TabPages);
				if (tabControl1.Tag is List<TabPage>)
				{
					colTabPages.AddRange(tabControl1.Tag as List<TabPage>);
				}
				foreach (TabPage pg in colTabPages)
				{
					foreach (object objControl in pg.Controls)
					{
						DataWindow objDataWindow = objControl as DataWindow;
						if (objDataWindow != null)
						{
							objDataWindow.AutoScrollPosition = new Point(0, 0);
							objDataWindow.OverrideControlsDoNotSave = OverrideControlsDoNotSave;
							// The field limiter applies only during this DataWindow's load and is
							// always cleared in finally.
							if (mFieldsListLimiter != null)
							{
								objDataWindow.mFieldListLimiter = mFieldsListLimiter;
							}
							try
							{
								// Load time per tab goes to the performance log as "tab text, tab,
								// milliseconds, tab, (ms)".
								Stopwatch w = new Stopwatch();
								w.Reset();
								w.Start();
							  
								objDataWindow.isTabLoad = true;
								objDataWindow.LoadData(arrDataSets);
								w.Stop();
								PerformanceLogger.Log("GUI-Tabs", pg.Text + "\t" + w.ElapsedMilliseconds.ToString() + "\t(ms)");
							}
							finally
							{
								objDataWindow.mFieldListLimiter = null;
								objDataWindow.isTabLoad = false;
							}
						}
					}
				}

				// Check all datagrids on the tab
				if (arrDataSets == null || arrDataSets.Count == 0)
				{
					foreach (System.Windows.Forms.Control objControl in ControlHelper.GetControls(this))
					{
						if (objControl is System.Windows.Forms.DataGrid)
						{
							if (((System.Windows.Forms.DataGrid)objControl).DataSource is DataView)
							{
								// Clear the data.
								if (GUIConfiguration.getInstance().getBoolean("NullifyGridDatasouce", true))
									((System.Windows.Forms.DataGrid)objControl).DataSource = null;
								else
									((System.Windows.Forms.DataGrid)objControl).DataSource = new DataView(((DataView)((System.Windows.Forms.DataGrid)objControl).DataSource).Table.Clone());
							}
						}
					}
					return;
				}

				// At this point, commit all fields to null so the default values are updated behind the scenes.
				foreach (TabPage pg in colTabPages)
				{
					foreach (object objControl in pg.Controls)
					{
						DataWindow objDataWindow = objControl as DataWindow;
						if (objDataWindow != null)
						{
							// DataWindows configured to save defaults when hidden always commit
							// them. Others commit only when their page is not in the hidden Tag
							// list.
							if(objDataWindow.fieldInfoProvider.GetSaveDefaultValuesInHiddenDataWindow(objDataWindow))
							{
								// Always save the DW if we should save the default value fields no matter the state of the DW.
								objDataWindow.CommitChangesOnAllDefaultValueFields();
							}
							else
							{
								// Only save the DW if it is active (not "Hidden" as in the case of the Report Data Window tab).
								List<TabPage> colPages = tabControl1.Tag as List<TabPage>;
								if (colPages == null || !colPages.Contains(pg))
								{
										objDataWindow.CommitChangesOnAllDefaultValueFields();
								}
							}
						}
					}
				}
				TabActivation();

				// This forces the invoke of TabChanged on the "Report Data Window" tab so it can be loaded before needed.
				if (tabControl1.TabCount > 0 
					&& tabControl1.SelectedTab != null 
					&& tabControl1.SelectedTab.Text.Contains(GUIConfiguration.getInstance().ReportDataWindowTabName))
				{
					// We should always be on the first tab when we invoke, so this should fire TabChanged on the DWC.
					TabChanged(tabControl1, null);
				}
			}
			finally
			{
				mBlnInLoad = false;
			}
		}

		/// <summary>
		/// Focuses the first invalid field of the selected tab. While the control is hidden it
		/// defers to VisibleChanged. The handler is removed before it is added, so repeated calls
		/// leave a single subscription.
		/// </summary>
		public void  DoFieldSelection(bool blnOnTimer)
		{
			// find out why the tab was not shown yet, that operation takes a bit of time and 
			// causes any focusing to no have effect
			if (!Visible)
			{
				VisibleChanged -= DWTabs_VisibleChanged;
				VisibleChanged += DWTabs_VisibleChanged;
				return;
			}

			// Does nothing without tabs, or when focus activation is switched off for all
			// instances through the static flag.
			if (tabControl1.TabCount == 0 || !mActivationEnabled)
			{
				return;
			}
			if (tabControl1.SelectedTab != null) 
			{
				// && binds tighter than ||. The branch runs when Left is held, or when Right is
				// held with no mouse button down.
				if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_LEFT) || Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_RIGHT) && Control.MouseButtons == MouseButtons.None)
				{
					//if user is pressing right or left key then set the focus to next required field
					SelectNextControl(tabControl1.SelectedTab, true, true, true, true);
					tabControl1.SelectedTab.Focus();
				}
				else
				{
					Control ctrFirst = null;
					foreach (object objControl in tabControl1.SelectedTab.Controls)
					{
						DataWindow objDataWindow = objControl as DataWindow;
						if (objDataWindow != null && objDataWindow.mControlsCached != null)
						{
							if (objDataWindow.mBlnInChange)
							{
								break;
							}
							ctrFirst = SetFocusToFirstControl(objDataWindow, blnOnTimer);
							break;
						}
					}
					if (ctrFirst != null)
					{
						UnselectText(ctrFirst);
					}
				}
			}
		}

		/// <summary>
		/// Clears the selection so that focusing a field does not highlight its text. Matches exact
		/// types only, so subclasses other than TextBoxSearch are left untouched. Combobox is
		/// deliberately left as is.
		/// </summary>
		public static void UnselectText(Control ctrFirst)
		{
			if (ctrFirst.GetType() == typeof(TextBoxSearch))
			{
				TextBoxSearch txtSearch = (TextBoxSearch)ctrFirst;
				//unselect text
				txtSearch.SelectionLength = 0;
			}
			else if (ctrFirst.GetType() == typeof(MaskedTextBox))
			{
				MaskedTextBox mskTxtBoxSSN = (MaskedTextBox)ctrFirst;
				//unselect text
				mskTxtBoxSSN.SelectionLength = 0;
			}
			else if (ctrFirst.GetType() == typeof(Combobox))
			{
				return;
			}
			else if (ctrFirst.GetType() == typeof(TextBox))
			{
				TextBox txtBox = (TextBox)ctrFirst;
				//unselect text
				txtBox.SelectionLength = 0;
			}
			else if (ctrFirst.GetType() == typeof(NumericUpDown))
			{
				NumericUpDown numUpDown = (NumericUpDown)ctrFirst;
				numUpDown.Select(0, 0);
			}
		}

		/// <summary>
		/// Picks the first control in tab order that carries an error or is an empty required
		/// field. If none does, it falls back to the first focusable control. Container controls,
		/// check boxes, radio buttons and controls without TabStop are never chosen. When
		/// blnOnTimer is set, focus is applied by a 100 ms timer, and the control is returned
		/// before it actually has focus.
		/// </summary>
		public static Control SetFocusToFirstControl(DataWindow dw, bool blnOnTimer)
		{
			Control ctrFirst = null;
			string sTabOrder = "";
			Control ctrFirstInvalid = null;
			string sTabOrderInvalid = "";
			foreach (Control ctr in dw.mControlsCached)
			{
				Control ctrContainer = ctr;
				// Only a grid that is both painted as required and registered as required gets
				// swapped for its linked button. Any other required-coloured grid is skipped.
				if (ctr is DataGrid && ctr.BackColor == StyleManager.RequiredBackColor)
				{
					// If another control is there that grabs tabstop then set them instead
					if (dw.validationiProvider1.GetIsRequired(ctr))
					{
						foreach (Control autoCtr in dw.mControlsCached)
						{
							// Replace this datagrid with an associated control (Add or Code control) if there is one.
							if (autoCtr is AddButton || autoCtr is ProcedureCodeEdit)
							{
								// If the addbuttons LinkedDatagrid is refering to this datagrid, then swap
								if ((autoCtr as GridButtonBase).LinkedDataGrid == (ctr as DataGrid).Name)
								{
									ctrContainer = autoCtr;
									break;
								}
							}
						}
					}
					if (ctrContainer == ctr)
						continue;
				}
				if (ctr is UltraGroupBox || ctr is Panel || !ctr.TabStop || ctr is CheckBox || ctr is RadioButton)
					continue;
				string sErr = (dw.errProvider).GetError(ctr);
				// add the left error provider as well - to be checked!
				sErr += (dw.errProviderLeft).GetError(ctr);
				sErr += (dw.requiredProvider).GetError(ctr);
				// The "req" marker only makes sErr non-empty. Its text is never shown.
				if (ctr.BackColor == StyleManager.RequiredBackColor && ctr.Text.Trim().Length == 0)
				{
					sErr += "req";
				}
				string sOrd = GetTabOrderString(ctr);
				if (sErr.Length > 0)
				{
					// An empty running key means nothing has been found yet, so the first control
					// with a non-empty key always wins it.
					if (sOrd.CompareTo(sTabOrderInvalid) < 0 || (sTabOrderInvalid.Length == 0 && sOrd.Length > 0))
					{
						sTabOrderInvalid = sOrd;
						ctrFirstInvalid = ctrContainer;
					}
				}
				if (sOrd.CompareTo(sTabOrder) < 0 || (sTabOrder.Length == 0 && sOrd.Length > 0))
				{
					sTabOrder = sOrd;
					ctrFirst = ctrContainer;
				}
			}

			//use either invalid control or first control nearest to top
			if (ctrFirstInvalid == null)
				ctrFirstInvalid = ctrFirst;

			// This flag covers only the immediate path. On the timer path the focus change happens
			// after finally has already reset the flag.
			dw.validationiProvider1.IgnoreFocusChange = true;
			try
			{
				if (ctrFirstInvalid != null)
				{
					if (blnOnTimer)
					{
						Timer tmr = new Timer();
						tmr.Interval = 100;
						tmr.Start();
						tmr.Enabled = true;
						tmr.Tag = ctrFirstInvalid;
						tmr.Tick += new System.EventHandler(tmrDelayFocusToFixAutoScrollProblem_Tick);
					}
					else
					{
						tmrDelayFocusToFixAutoScrollProblem_Tick(ctrFirstInvalid, null);
					}
				}
			}
			finally
			{
				dw.validationiProvider1.IgnoreFocusChange = false;
			}
			return ctrFirstInvalid;
		}

		/// <summary>
		/// Returns the invalid or empty required control whose tab-order key comes right after the
		/// start control's key, and focuses it. A null start gives an empty key, so the search
		/// begins at the top. Returns null when no flagged control comes later, which is how
		/// invokeDoAction detects that it must wrap around.
		/// </summary>
		public static Control SetFocusToNextControl(DataWindow dw, Control controlToStartFrom)
		{
			string previousOrderString = string.Empty;

			if (controlToStartFrom != null)
			{
				previousOrderString = GetTabOrderString(controlToStartFrom);
			}

			Control nextControl = null;
			string nextControlTabOrder = "";

			foreach (Control ctr in dw.mControlsCached)
			{
				Control ctrContainer = ctr;
				// A required grid cannot take focus in a useful way. It is replaced by an
				// AddButton or ProcedureCodeEdit whose LinkedDataGrid names it, and it is skipped
				// when no such control exists.
				if (ctr is DataGrid && ctr.BackColor == StyleManager.RequiredBackColor)
				{
					if (dw.validationiProvider1.GetIsRequired(ctr) || dw.validationiProvider1.GetCustomValidator(ctr) != "")
					{
						foreach (Control autoCtr in dw.mControlsCached)
						{
							// Replace this datagrid with an associated control (Add or Code control) if there is one.
							if (autoCtr is AddButton || autoCtr is ProcedureCodeEdit)
							{
								// If the addbuttons LinkedDatagrid is refering to this datagrid, then swap
								if ((autoCtr as GridButtonBase).LinkedDataGrid == (ctr as DataGrid).Name)
								{
									ctrContainer = autoCtr;
									break;
								}
							}
						}
					}
					if (ctrContainer == ctr)
					{
						continue;
					}
				}
				if (ctr is UltraGroupBox || ctr is Panel || !ctr.TabStop || ctr is CheckBox || ctr is RadioButton)
					continue;

				string invalidMsgsBorder = (dw.errProvider).GetError(ctr);

				// add the left error provider as well - to be checked!
				invalidMsgsBorder += (dw.errProviderLeft).GetError(ctr);
				invalidMsgsBorder += (dw.requiredProvider).GetError(ctr);

				if (ctr.BackColor == StyleManager.RequiredBackColor || ctr.BackColor == StyleManager.ActiveRequiredBackColor)
				{
					if (ctr is DataGrid)
					{
						DataGrid dg = ctr as DataGrid;
						// The grid counts as empty when no row is selected ("-99999"). It also
						// counts as empty when the selected row fails the provider's column check.
						object val = ControlHelper.GetValueFromControl(ctr); // For datagrids this returns the selected row index or "-99999"
						if (val.ToString() == "-99999")
						{
							invalidMsgsBorder += "req";
						}
						else if(!dw.validationiProvider1.CheckDataGridsColumnsForSelectedRow(dg))
						{
							invalidMsgsBorder += "req";
						}
					}
					else if (ctr.Text.Trim().Length == 0)
					{
						invalidMsgsBorder += "req";
					}
				}

				// The key comes from the substitute control rather than the grid, so the focus
				// order follows the button's position.
				string currentOrderString = GetTabOrderString(ctrContainer);

				if (invalidMsgsBorder.Length > 0)
				{
					// Only controls strictly after the start count. Among those, the smallest key
					// wins. A flagged control with an empty key is never picked.
					if (currentOrderString.CompareTo(previousOrderString) > 0)
					{
						// Find out if this is the next control
						if (currentOrderString.CompareTo(nextControlTabOrder) < 0 || (nextControlTabOrder.Length == 0 && currentOrderString.Length > 0))
						{
							nextControlTabOrder = currentOrderString;
							nextControl = ctrContainer;
						}
					}
				}
			}

			// Suppresses the validation provider's focus handling while focus is moved here, and
			// restores it in finally even if Focus throws.
			dw.validationiProvider1.IgnoreFocusChange = true;
			try
			{
				if (nextControl != null)
				{
					nextControl.Focus();
					dw.ScrollControlIntoView(nextControl);

					// This is a workaround for now to ensure that M1 Date on Authorization Request
					// gets focus when clicked Next Mandatory Button in the Authorization Entry DW. 
					dw.mFocusedControl = nextControl;
				}
			}
			finally
			{
				dw.validationiProvider1.IgnoreFocusChange = false;
			}

			return nextControl;
		}

		/// <summary>
		/// The sender is either the one-shot timer, with the target control in Tag, or the target
		/// control itself on a direct call. The timer disposes itself on its first tick, so it
		/// fires only once.
		/// </summary>
		private static void tmrDelayFocusToFixAutoScrollProblem_Tick(object sender, EventArgs e)
		{
			Control ctrFirstInvalid = null;
			if (sender is Timer)
			{
				Timer tmr = (Timer)sender;
				ctrFirstInvalid = (Control)tmr.Tag;
				tmr.Dispose();
			}
			else
			{
				ctrFirstInvalid = (Control)sender;
			}
			DataWindow dw = ControlHelper.FindParentDataWindow(ctrFirstInvalid);
			if (dw != null)
			{
				Form frm = dw.FindForm();
				// Focus is not moved when the data window is not on a form, or when it sits on the
				// form named RISShellView.
				if (frm == null || frm.Name == "RISShellView") { return; }
			}
			
			if (dw != null)
			{
				// Disabled the autocheck property of radiobuttons.  This was originally 
				// done to prevent focus from leaving and then being set back automatically, which allows
				// for data to go to the database during a save or move.  However, the need to disabled
				// autocheck that is what also made the radiobutton uncheckable.
				List<RadioButton> autoCheckRadioButtons = new List<RadioButton>();
				// AutoCheck is turned off during SelectNextControl so that moving focus across a
				// radio button does not check it. Only buttons that had AutoCheck on are
				// collected, and they are restored in finally.
				foreach (Control ctr in dw.mControlsCachedExcludingLables)
				{
					if (ctr is RadioButton)
					{
						if ((ctr as RadioButton).AutoCheck == true)
						{
							autoCheckRadioButtons.Add(ctr as RadioButton);
							(ctr as RadioButton).AutoCheck = false;
						}
					}
				}
				try
				{
					// Moves focus into the control's parent first. The explicit Focus and
					// ActiveControl calls below then land on the exact control.
					bool result = dw.SelectNextControl(ctrFirstInvalid.Parent, true, true, true, true);
				
					if (ctrFirstInvalid != null)
					{
						ctrFirstInvalid.Focus();
						try
						{
							dw.ActiveControl = ctrFirstInvalid;

							ctrFirstInvalid.Focus();
						}
						catch { }
					}
				}
				finally
				{
					// After SelectNextControl is run, the radio buttons are re-enabled for Autocheck.
					foreach (RadioButton radioButton in autoCheckRadioButtons)
					{
						radioButton.AutoCheck = true;
					}
				}
			}
		}

		private void DWTabs_VisibleChanged(object sender, EventArgs e)
		{
			DoFieldSelection(true);
		}

		// from an idea posted at: http://www.dotnet247.com/247reference/msgs/62/313280.aspx
		// a way to get a tab order string of the parents of a control
		// this should even be done completely without the calc helper by constructing the string this
		// way as well
		private static string GetTabOrderString(Control ctr)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (Control prt = ctr; prt != null && !(prt is DataWindow); prt = prt.Parent)
			{
				string sPnt = prt.TabIndex.ToString();
				while (sPnt.Length < 6)
					sPnt = "0" + sPnt;
				// Inserts at the front because the loop walks upward from the control, while the
				// outermost parent must come first in the key.
				sb.Insert(0, "." + sPnt);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The default tab is the number of leading pages whose DataWindow slot lies below
		/// DefaultTabIndex, counting stops at the first one that does not. Pages without a
		/// DataWindow are not counted. Example: slots 0, 1 and 3 with DefaultTabIndex 2 give index
		/// 2.
		/// </summary>
		internal void ResetControl()
		{
			int idx = 0;
			foreach (TabPage objTabPage in this.tabControl1.TabPages)
			{
				if (objTabPage.Controls.Count > 0)
				{
					DataWindow dw = objTabPage.Controls[0] as DataWindow;
					if (dw != null)
					{
						if (dw.InitialTabIndex < DefaultTabIndex)
							idx++;
						else
							break;
					}
				}
			}
			// Now we will only show the tabPages that the customer wants to see via dwc.LoadData().
			EventHelper.UnRegisterEvent(tabControl1, "Selected", new System.Windows.Forms.TabControlEventHandler(tabControl1_Selected));
			// Selected is detached here, so that choosing the default tab does not trigger loading
			// or focus.
			tabControl1.SelectedIndex = idx;
			EventHelper.RegisterEvent(tabControl1, "Selected", new System.Windows.Forms.TabControlEventHandler(tabControl1_Selected));
		}

		public void SetIndex(int index)
		{
			tabControl1.SelectedIndex = index;
		}

		public void TabActivation()
		{
			// called to enable or disable selected tabs
			foreach (TabPage page in new ArrayList(this.tabControl1.TabPages))
			{
				foreach (object objControl in page.Controls)
				{
					DataWindow objDataWindow = objControl as DataWindow;
					if (objDataWindow != null)
					{
						objDataWindow.TabActivation();
					}
				}
			}
			if (tabControl1.Tag is List<TabPage>)
			{
				List<TabPage> colTabPages = new List<TabPage>(tabControl1.Tag as List<TabPage>);
				foreach (TabPage pg in colTabPages)
				{
					foreach (object objControl in pg.Controls)
					{
						DataWindow objDataWindow = objControl as DataWindow;
						if (objDataWindow != null)
						{
							objDataWindow.TabActivation();
						}
					}
				}
			}
		}

		internal void AboutToSave()
		{
			foreach (TabPage page in tabControl1.TabPages)
			{
				foreach (object objControl in page.Controls)
				{
					if (objControl is DataWindow)
					{
						DataWindow dw = (DataWindow)objControl;
						dw.AboutToSave();
					}
				}
			}
		}

		private void tabControl1_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Ctrl plus right Shift with a click shows debug details, and only when the user's
			// ShowDebugMessages preference is on. InitializeComponent wires this handler to
			// MouseClick.
			if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL) && Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_RSHIFT))
			{
				// Show the name of the DW, the DWC version information, and the Dataset names of the datawindow, in a popup window.
				bool debugMode = UserPreferenceContainer.getInstance(RISDataStore.getInstance().UserName).ShowDebugMessages;
				if (debugMode)
				{
					ConfigurationFileList history = RISDataStore.getInstance().getConfigurationFileHistory("DataWindow." + Parent.Name + ".dwc.xml");
					StringBuilder status = new StringBuilder();
					status.Append("Container: ");
					status.Append(Parent.Name);
					status.Append("\r\n" + (Parent as DWContainer).VersionString);
					status.Append("\r\n\r\nDatawindow: ");
					status.Append(tabControl1.SelectedTab.Controls[0].Name);
					if (tabControl1.SelectedTab.Controls[0] is DataWindow)
						status.Append("\r\n" + ((DataWindow)tabControl1.SelectedTab.Controls[0]).VersionString);
					else
						status.Append("\r\nThis tab does not contain a datawindow. Perhaps it is a report place holder.");
					status.Append("\r\n\r\nDataSets: \r\n");

					if (tabControl1.SelectedTab.Controls[0] is DataWindow)
					{
						ICollection colDataSets = ((DataWindow)tabControl1.SelectedTab.Controls[0]).mDataSets;

						status.Append(TellUsWhatWeHave(colDataSets));
						ShowMessageNonModal(colDataSets, status.ToString(), "", true);
					}
					else
					{
						status.Append("This tab does not contain a datawindow. Perhaps it is a report place holder.");

						ShowMessageNonModal(null, status.ToString(), "", true);
					}
				}
			}
		}

		/// <summary>
		/// The message runs on its own STA thread, as Windows Forms dialogs require, so the box
		/// does not block the main UI thread.
		/// </summary>
		public static void ShowMessageNonModal(ICollection colDataSets, string msg, string title, bool IsTab)
		{
			System.Threading.Thread workerThread = new System.Threading.Thread(ShowMessageThread);
			workerThread.SetApartmentState(System.Threading.ApartmentState.STA);
			Object[] values = { msg, title, colDataSets, IsTab };
			workerThread.Start(values);
		}

		private static void ShowMessageThread(object values)
		{
			Object[] vals = (Object[])values;
			if (vals[2] != null)
			{
				DWInfoMsgBox frm = new DWInfoMsgBox((ICollection)vals[2], vals[1].ToString(), vals[0].ToString(), (bool)vals[3]);
				frm.ShowDialog();
				frm.Dispose();
			}
			else
			{
				Form frmForm = new Form();
				frmForm.TopMost = true;
				MessageBox.Show(frmForm, vals[0].ToString(), "DataWindow Information - " + vals[1].ToString());
				frmForm.Dispose();
			}
		}
		
		/// <summary>
		/// Lists distinct data set names, sorted, with PatientDetail removed, two per line. Each
		/// name is padded to 25 characters, and a tab separates the pair.
		/// </summary>
		private string TellUsWhatWeHave(ICollection colDataSets)
		{
			List<string> names = new List<string>();
			StringBuilder sbOut = new StringBuilder();

			// A null collection throws here. The caller passes a DataWindow's mDataSets.
			foreach (DataSet ds in colDataSets)
			{
				if (!names.Contains(ds.DataSetName))
				{
					names.Add(ds.DataSetName);
				}
			}
			names.Sort();
			names.Remove("PatientDetail");
			int mdctr = 0;
			foreach (string dsName in names)
			{
				sbOut.Append(dsName.PadRight(25, ' '));
				if ((mdctr % 2) == 0)
				{
					sbOut.Append("\t");
				}
				else
				{
					sbOut.Append("\r\n");
				}
				mdctr++;
			}
			return sbOut.ToString();

		}

		public void RefreshData()
		{
			foreach (TabPage pg in tabControl1.TabPages)
			{
				foreach (object objControl in pg.Controls)
				{
					if (objControl is DataWindow)
					{
						DataWindow dw = (DataWindow)objControl;
						dw.LoadData(); // Will refresh visable tabs only.
					}
				}
			}
		}

		internal void SetClearFlag()
		{
			foreach (TabPage pg in tabControl1.TabPages)
			{
				foreach (object objControl in pg.Controls)
				{
					if (objControl is DataWindow)
					{
						DataWindow dw = (DataWindow)objControl;
						ArrayList Charts = ControlHelper.GetControlsByType(dw, typeof(UltraChart));
						foreach (object chart in Charts)
						{
							if (chart is UltraChart)
							{
								if (((UltraChart)chart).Tooltip != null)
								{
									((UltraChart)chart).Tooltip.Dispose();
								}
							}
						}
						foreach (Control ctr in dw.Controls)
						{
							if (ctr is WebBrowser)
							{
								(ctr as WebBrowser).Navigate("about:blank");
							}
							else if(ctr is ChromiumWebBrowserControl)
							{
								(ctr as ChromiumWebBrowserControl).Load("about:blank");
							}
						}
						dw.ResetControlsFlag = true;
					}
				}
			}
		}

		internal List<DataWindow> GetDataWindows()
		{
			List<DataWindow> colDWs = new List<DataWindow>();
			foreach (TabPage pg in tabControl1.TabPages)
			{
				foreach (object objControl in pg.Controls)
				{
					if (objControl is DataWindow)
					{
						colDWs.Add((DataWindow)objControl);
					}
				}
			}
			return colDWs;
		}

		private void tabControl1_TabIndexChanged(object sender, EventArgs e)
		{
			// Because this event is captured by the DWContainer, we only
			// need to show the debugging text in one place.
			if (TabChanged != null)
			{
				TabChanged(sender, e);
			}
		}

		internal void SelectTab(string tabText)
		{
			if (this.tabControl1 != null)
			{
				foreach (TabPage pg in tabControl1.TabPages)
				{
					if (pg.Text == tabText)
					{
						this.tabControl1.SelectedTab = pg;
						if (TabChanged != null)  TabChanged(this, null);
					}
				}
			}
		}

		// Need to find the TabPage with that DW.Name
		// Then set as selected
		internal void SelectDW(string DWName)
		{
			if (this.tabControl1 != null)
			{
				foreach (TabPage pg in tabControl1.TabPages)
				{
					foreach (Control ctl in pg.Controls)
					{
						if (ctl is DataWindow && ctl.Name.Equals(DWName))
						{
							this.tabControl1.SelectedTab = pg;
							if (TabChanged != null)  TabChanged(this, null);
						}
					}
				}
			}
		}

		internal int GetCurrentTabIndex()
		{
			return this.tabControl1.SelectedIndex;
		}

		internal string GetDisplayText(DataWindow dw)
		{
			Logger.Log(new decimal(124789), "dw.Name = " + dw.Name);
			Logger.Log(new decimal(124789), "dw.TabIndex = " + dw.TabIndex);
			Logger.Log(new decimal(124789), "dw.InitialTabIndex = " + dw.InitialTabIndex);

			for (int i = 0; i < this.tabControl1.TabPages.Count; i++)
			{
				Logger.Log(new decimal(124789), "i = " + i + " tab.Name = " + this.tabControl1.TabPages[i].Text);
			}
			// Uses the page that holds the DataWindow. The settings slot matches the page position
			// only when no earlier slot was blank.
			TabPage ownerPage = dw.Parent as TabPage;
			if (ownerPage != null)
			{
				return ownerPage.Text;
			}
			return this.tabControl1.TabPages[dw.InitialTabIndex].Text;
		}

		public void ActivateSessionPopups()
		{
			ArrayList colTabPages = new ArrayList(this.tabControl1.TabPages);
			if (this.tabControl1.Tag is List<TabPage>)
			{
				colTabPages.AddRange(this.tabControl1.Tag as List<TabPage>);
			}
			foreach (TabPage pg in colTabPages)
			{
				foreach (object objControl in pg.Controls)
				{
					DataWindow objDataWindow = objControl as DataWindow;
					if (objDataWindow != null)
					{
						objDataWindow.ActivateSessionPopups();
					}
				}
			}
		}

		/// <summary>
		/// The field list applies to this load only and is cleared in finally, even if LoadData
		/// throws.
		/// </summary>
		internal void LoadData(ICollection mArrWorkingSets, List<string> aFieldsList)
		{
			mFieldsListLimiter = aFieldsList;
			try
			{
				LoadData(mArrWorkingSets);
			}
			finally
			{
				mFieldsListLimiter = null;
			}
		}

		#region Appeal Entry Enhancements
		public void LoadControls(List<FieldMapping> mappings)
		{
			LoadControls(mappings, null);
		}

		public List<Control> LoadControls(List<FieldMapping> mappings, ICollection arrDataSets)
		{
			// A null or empty collection leaves the cached data sets as they were.
			if (arrDataSets != null && arrDataSets.Count > 0)
			{
				mDataSetCached = arrDataSets;
			}
			List<Control> changedControls = new List<Control>();

			ArrayList colTabPages = new ArrayList(tabControl1.TabPages);
			if (tabControl1.Tag is List<TabPage>)
			{
				colTabPages.AddRange(tabControl1.Tag as List<TabPage>);
			}
			foreach (TabPage pg in colTabPages)
			{
				foreach (object objControl in pg.Controls)
				{
					DataWindow objDataWindow = objControl as DataWindow;
					if (objDataWindow != null)
					{
						changedControls.AddRange(objDataWindow.LoadControls(mappings, arrDataSets));
					}
				}
			}
			return changedControls;
		}
		#endregion

		public IContainer Components
		{
			get { return components; }
		}

		internal void saveInitialState()
		{
			ArrayList colTabPages = new ArrayList(this.tabControl1.TabPages);
			if (this.tabControl1.Tag is List<TabPage>)
			{
				colTabPages.AddRange(this.tabControl1.Tag as List<TabPage>);
			}
			foreach (TabPage pg in colTabPages)
			{
				foreach (object objControl in pg.Controls)
				{
					DataWindow objDataWindow = objControl as DataWindow;
					if (objDataWindow != null)
					{
						objDataWindow.saveInitialStateOfControls();
					}
				}
			}
		}

		public void UnRegisterDWTabs_Load()
		{
			EventHelper.UnRegisterEvent(this, "Load", new System.EventHandler(this.DWTabs_Load));
		}

		protected override void Dispose(bool disposing)
		{
			mDataSetCached = null;

			EventHelper.UnRegisterAllEvents(this);


			if (disposing)
			{
				// Pages held in Tag are not in the control tree, so base.Dispose would not reach
				// them. They are disposed here.
				List<TabPage> list = tabControl1.Tag as List<TabPage>;
				if (list != null)
				{
					foreach(TabPage page in list)
					{
						page.Dispose();
					}
					list.Clear();
				}
				tabControl1.Tag = null;
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MnemonicTabControl();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.HotTrack = true;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(427, 212);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabControl1_MouseDoubleClick);
			this.tabControl1.TabIndexChanged += new System.EventHandler(this.tabControl1_TabIndexChanged);
			// 
			// DWTabs
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(204)), ((System.Byte)(218)));
			this.Controls.Add(this.tabControl1);
			this.Name = "DWTabs";
			this.Size = new System.Drawing.Size(427, 212);
			this.ResumeLayout(false);
		}
#endregion

		/// <summary>
		/// Static, so turning it off stops field focusing in every DWTabs instance.
		/// </summary>
		public static bool mActivationEnabled = true;
  }

}
