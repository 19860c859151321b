/*
 * Keeps a static, lock-guarded cache of reusable data windows and data window containers, keyed by
 * DLL name plus type name, and builds new ones by reflection from assemblies loaded out of the
 * data store. A lookup first runs CleanUpOldCopies to reset idle copies, then reuses an idle
 * (parentless, undisposed) cached copy or builds a fresh one, storing the cache list in its Tag so
 * the Disposed handler can remove it again. Building a data window recursively inlines child data
 * windows into DataWindowChild placeholders, wraps Core layouts with site-specific top and bottom
 * parts, and rejects repeated types and control names across the whole tree. Each container
 * instance holds one DWContainer child parked off-screen and forwards load, save, validation, tab
 * and focus calls to it, binding a configured Controller to viewers on every load. Outside test
 * mode, SetDLL or RegisterDLL must have put an assembly in mAsm before any type lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Windows.Forms;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.Datastore;
using DataTable = System.Data.DataTable;
using Velneto.RISr2.DataWindow.DataWindowBase.Core;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
	/// <summary>
	/// Summary description for DataWindowContainerClass.
	/// </summary>
	public class CachableDWContainer : System.Windows.Forms.UserControl, IComponents
	{
		/// <summary>
		/// Full type name of the container this instance builds; InitDWEnvironment stores it and
		/// CreateDWContainer then looks it up exactly as given, with no name rewriting.
		/// </summary>
		private string mDWContainerName;

		/// <summary>
		/// A freshly constructed instance starts with no children; the actual container is added
		/// later by CreateDWContainer.
		/// </summary>
		public CachableDWContainer()
		{
			//
			// Required for Windows Form Designer support
			//
			SetStyle(ControlStyles.FixedWidth | ControlStyles.AllPaintingInWmPaint | ControlStyles.CacheText | ControlStyles.OptimizedDoubleBuffer, true);


			InitializeComponent();
		}

		/// <summary>
		/// Expects a DWContainer child to be present; with none, GetDWContainer yields null and the
		/// setter throws a NullReferenceException.
		/// </summary>
		public bool ReadOnly
		{
			set
			{
				GetDWContainer().ReadOnly = value;
			}
		}

		/// <summary>
		/// Disposes every cached control that has no parent, then empties the whole cache, so
		/// attached controls stay alive but are no longer reachable through it.
		/// DataWindow.AllowDispose is raised only for the loop and restored in finally; an
		/// exception from the loop is dropped and the table is still cleared.
		/// </summary>
		public static void ClearDWCache()
		{
			lock (mHashTheCache)
			{
				DataWindow.AllowDispose = true;
				try
				{
					foreach (object obj in mHashTheCache.Keys)
					{
						// The snapshot matters: disposing a control runs dwccRet_Disposed, which
						// removes it from the very list in its Tag, and enumerating that list
						// directly while it shrinks would throw.
						foreach (Control c in new ArrayList((ICollection)mHashTheCache[obj]))
						{
							if (c.Parent == null)
								c.Dispose();
						}
					}
				}
				catch { }
				finally
				{
					DataWindow.AllowDispose = false;
				}
				mHashTheCache.Clear();
			}
		}

		/// <summary>
		/// Returns simple type names (Name, not FullName) of each type deriving from DWContainer.
		/// While a test version is active the test assembly is searched instead of the one
		/// registered under dllName; a missing assembly yields an empty list.
		/// </summary>
		public static List<string> GetDataWindowContainerNames(string dllName)
		{
			SetDLL(dllName);
			List<string> ret = new List<string>();
			Assembly asm = mAsm[dllName] as Assembly;
			if (TestingDWVersion.TestVer > 0)
			{
				asm = TestingDWVersion.curTestAsm;
			}
			if (asm != null)
			{
				Type[] types = asm.GetTypes();

				foreach (Type item in types)
				{
					if (item.IsSubclassOf(typeof(DWContainer)))
						ret.Add(item.Name);
				}
			}
			return ret;
		}

		/// <summary>
		/// Throwing wrapper around CreateSingleDWInstanceTry, for callers that treat an unknown
		/// type or a rejected build as an error.
		/// </summary>
		public static DataWindow CreateSingleDWInstance(string aDLLName, string aDWName)
		{
			DataWindow ret = CreateSingleDWInstanceTry(aDLLName, aDWName);
			if (ret == null)
			{
				throw new InvalidOperationException("Unable to getInstance for data window: " + aDWName);
			}
			return ret;
		}

		/// <summary>
		/// Builds an uncached data window: it is never stored in mHashTheCache and gets no Tag, so
		/// its Disposed handler has no list to update. With test version 3, 'DataWindow.dwFoo'
		/// becomes 'DataWindow.v3.dwFoo'; Replace rewrites every occurrence, and names containing
		/// '.Core' are left alone.
		/// </summary>
		public static DataWindow CreateSingleDWInstanceTry(string aDLLName, string aDWName)
		{
			if ((TestingDWVersion.TestVer > 0) && !aDWName.Contains(".Core"))
			{
				aDWName = aDWName.Replace("DataWindow.", "DataWindow.v" + TestingDWVersion.TestVer.ToString() + ".");
			}

			SetDLL(aDLLName);

			Type typ = GetDWType(aDWName);
			if (typ == null)
				return null;

			DataWindow ret = CreateDWInstance(typ);
			if (ret == null)
				return null;

			EventHelper.RegisterEvent(ret, "Disposed", new EventHandler(dwccRet_Disposed));

			ret.BgColor1 = ColourManager.getInstance().BackColour;
			ret.BgColor2 = ColourManager.getInstance().BackColour2;

			return ret;
		}

		public static DataWindow GetSingleDWInstance(string aDLLName, string aDWName)
		{
			DataWindow ret = GetSingleDWInstanceTry(aDLLName, aDWName);
			if (ret == null)
			{
				throw new InvalidOperationException("Unable to getInstance for data window: " + aDWName);
			}
			return ret;
		}

		/// <summary>
		/// Cached counterpart of CreateSingleDWInstanceTry. The key joins DLL name, 'dw-' and data
		/// window name, e.g. 'DataWindow.dll' and 'DataWindow.dwFoo' give
		/// 'DataWindow.dlldw-DataWindow.dwFoo', keeping these lists apart from container lists. The
		/// lock is reentrant, so HandleCoreChanges can call back in during a build started here.
		/// </summary>
		public static DataWindow GetSingleDWInstanceTry(string aDLLName, string aDWName)
		{

			if ((TestingDWVersion.TestVer > 0) && !aDWName.Contains(".Core"))
			{
				aDWName = aDWName.Replace("DataWindow.", "DataWindow.v" + TestingDWVersion.TestVer.ToString() + ".");
			}

			try
			{

				lock (mHashTheCache)
				{
					List<DataWindow> dwlst = null;
					if (!mHashTheCache.Contains(aDLLName + "dw-" + aDWName))
					{
						dwlst = new List<DataWindow>();
						mHashTheCache[aDLLName + "dw-" + aDWName] = dwlst;
					}
					dwlst = mHashTheCache[aDLLName + "dw-" + aDWName] as List<DataWindow>;

					// Runs the reset pass over every cached list before a copy is picked, with the
					// cache lock already held.
					CleanUpOldCopies();

					DataWindow ret = null;
					// Walks backwards so RemoveAt doesn't skip entries. The first idle, undisposed
					// entry met is the one returned; the loop continues only to prune disposed
					// entries.
					for (int i = dwlst.Count - 1; i >= 0; i--)
					{
						DataWindow dw = dwlst[i];
						if (dw.IsDisposed)
						{
							dwlst.RemoveAt(i);
						}
						else if ((dw.Parent == null) && (ret == null))
						{
							dw.BgColor1 = ColourManager.getInstance().BackColour;
							dw.BgColor2 = ColourManager.getInstance().BackColour2;
							ret = dw;
						}
					}
					if (ret != null)
					{
						return ret;
					}

					SetDLL(aDLLName);

					Type typ = GetDWType(aDWName);
					if (typ == null)
						return null;

					DataWindow dwnew = CreateDWInstance(typ);
					if (dwnew == null)
						return null;

					// The list goes into Tag so dwccRet_Disposed can take this instance back out
					// of it when it is disposed.
					dwnew.Tag = dwlst;
					EventHelper.RegisterEvent(dwnew, "Disposed", new EventHandler(dwccRet_Disposed));

					dwlst.Add(dwnew);

					// Only a debug trace: data window lists have no size limit.
					if (dwlst.Count > 5)
					{
						VSDebug.WriteLine("dw lst grew: " + dwlst.Count);
					}

					dwnew.BgColor1 = ColourManager.getInstance().BackColour;
					dwnew.BgColor2 = ColourManager.getInstance().BackColour2;
					return dwnew;
				}
			}
			finally
			{

			}
		}


		/// <summary>
		/// Maps DLL name to its loaded Assembly. Entries are only ever added: RegisterDLL and
		/// SetDLL both skip names already present.
		/// </summary>
		private static Hashtable mAsm = new Hashtable();
		/// <summary>
		/// Cache of reusable controls and the lock object for all cache work. Values are
		/// List&lt;DataWindow&gt; (keys DLL + 'dw-' + name), List&lt;CachableDWContainer&gt; (keys
		/// DLL + container name) or the '&lt;active&gt;' test list; IsCached tells them apart by
		/// list type.
		/// </summary>
		static Hashtable mHashTheCache = new Hashtable();

		internal static DataWindow CreateDWInstance(Type typ)
		{
			// One fresh table per top-level build, shared with every nested child build, so type
			// and name checks cover the whole tree of inlined data windows.
			Hashtable controlsByTypeName = new Hashtable();
			return CreateDWInstance(typ, controlsByTypeName);
		}

		/// <summary>
		/// Recursive builder: creates the data window, lets HandleCoreChanges rework Core layouts,
		/// then walks its controls, filling each DataWindowChild with a nested build and setting up
		/// strategy controls and table dependencies. Returning null for a data window type already
		/// in the tree is what stops a child from embedding its own ancestor endlessly.
		/// </summary>
		private static DataWindow CreateDWInstance(Type typ, Hashtable controlsByTypeName)
		{
			//create new instance
			DataWindow dw = Activator.CreateInstance(typ) as DataWindow;
			HandleCoreChanges(dw);

			//do not allow 2 dataswindow to have the same type, call it recursively if so...  This is a recursive
			//function--it needs to be so to check the type to see if the type can be swapped
			if (!AddControl(controlsByTypeName, dw, dw))
			{
				// A DataWindow of a type already seen in this build; the null makes
				// ReplaceContents hide the placeholder that asked for it.
				return null;
			}


			if (dw != null)
			{
				foreach (Control ctr in ControlHelper.GetControls(dw))
				{
					// The result is ignored for ordinary controls, but AddControl still throws
					// here when a non-empty control name repeats anywhere in the tree.
					AddControl(controlsByTypeName, ctr, dw);

					DataWindowChild child = ctr as DataWindowChild;
					if (child != null)
					{
						//gets the type name for the data window held in this container using a naming convention as follows:
						//DwNames of base names (not derivatives) of the following format:
						//DLLName.dwDwNameExt.  Example: DataWindowBase.dwFeeSchedule  The format should be:
						//DataWindow.dw1.dw2.dw3.dw4...  Example: DataWindow.dwFeeSchedule

						Type typChild = GetDWType(child.ChildDW);
						// GetDWType can return null for an unknown name; ReplaceContents then
						// shrinks and hides the placeholder instead of failing.
						child.BackColor = Color.Transparent;
						// Passing the same table is why control names must be unique across the
						// parent and every inlined child.
						ReplaceContents(child, typChild, controlsByTypeName);
					}

					StrategyControl strategyCtr = ctr as StrategyControl;
					if (strategyCtr != null)
					{
						// A strategy control that was already loaded is left as it is. The loop
						// still goes on to the controls after it.
						if (dw.strategyProvider.StrategyLoaded(ctr))
						{
							//we've already set the settings on the strategy object
						}
						else
						{
							// Maps each parameter name to the control on this data window that its
							// XML entry names.
							Dictionary<string, Control> strategyControls = GetStrategyParameters(dw, ctr);

							dw.strategyProvider.CreateStrategyInstance(ctr, dw, strategyControls);
						}
					}

					// Table dependencies are registered per control only while the global
					// RegisterTableDependencyChangeActive setting is off; controls with an empty
					// table name are skipped.
					if (!GUIConfiguration.getInstance().RegisterTableDependencyChangeActive)
					{
						if (dw.fieldInfoProvider.GetDataTable(ctr) != string.Empty)
						{
							string tblName = dw.fieldInfoProvider.GetDataTable(ctr);
							dw.RegisterTableDependency(tblName, ctr);
						}
					}
				}
			}

			return dw;
		}

		/// <summary>
		/// Reads the strategy's parameter XML and resolves each parameter's Value as a control name
		/// within dw; an empty XML string yields an empty dictionary. A Parameter with Name
		/// 'Target' and Value 'txtFee' becomes the entry 'Target' mapped to the control found by
		/// the name 'txtFee'.
		/// </summary>
		private static Dictionary<string, Control> GetStrategyParameters(DataWindow dw, Control strategyCtr)
		{
			Dictionary<string, Control> controlDefs = new Dictionary<string, Control>();
			string parametersXml = dw.strategyProvider.GetStrategyParameters(strategyCtr);
			if (parametersXml == string.Empty)
				return controlDefs;

			// XDocument.Parse throws on malformed XML, and nothing here catches it, so the whole
			// data window build fails.
			XDocument doc = XDocument.Parse(parametersXml);

			Dictionary<string, string> names = ParseParametersXML(doc);

			foreach (var item in names)
			{
				Control control = ControlHelper.FindControlByName(item.Value, dw);
				controlDefs.Add(item.Key, control);
			}

			return controlDefs;
		}

		private static Dictionary<string, string> ParseParametersXML(XDocument doc)
		{
			// Every Parameter element at any depth counts. One lacking a Name or Value child makes
			// .Value throw a NullReferenceException, and two with the same Name make ToDictionary
			// throw an ArgumentException.
			var results = from node in doc.Descendants("Parameter")
						  select new { Name = node.Element("Name").Value, Value = node.Element("Value").Value };

			return results.ToDictionary(element => element.Name, element => element.Value);
		}


		/// <summary>
		/// Only data windows whose Name starts with 'Core' are touched. For 'CorePatient' it looks
		/// up 'DataWindow.Site_CorePatientTop' and '...Bottom', which GetDWType resolves as
		/// 'DataWindow.dw.Site_CorePatientTop', the same type the placeholders below reach from
		/// 'Site_CorePatientTop'. If either exists, the original controls move into an inner panel
		/// with the site parts docked above and below.
		/// </summary>
		private static void HandleCoreChanges(DataWindow dw )
		{

			if (dw.Name.StartsWith("Core"))
			{
				//this marks setting that a dw should automatically have its text translated
				CoreDWFactory.SetDWItemsToAutoTranslate(dw);

				// These instances serve only for their heights and stay idle in the cache; the
				// placeholders below are filled separately through their ChildDW names.
				DataWindow dwtop = GetSingleDWInstanceTry("DataWindow.dll", "DataWindow.Site_" + dw.Name + "Top");
				DataWindow dwbottom = GetSingleDWInstanceTry("DataWindow.dll", "DataWindow.Site_" + dw.Name + "Bottom");
				if ((dwtop != null) || (dwbottom != null))
				{


					Panel pnloutside = new Panel();

					Panel pnlcontents = new Panel();

					pnloutside.SuspendLayout();
					pnlcontents.SuspendLayout();

					pnlcontents.Size = new System.Drawing.Size(dw.Size.Width,
										  dw.Size.Height);
					pnlcontents.Location = new System.Drawing.Point(0,0);

					// Copied first because removing controls from dw.Controls while enumerating it
					// would throw.
					List<Control> pnlcontentsObj = new List<Control>();
					foreach (Control ctrinner in dw.Controls)
					{
						pnlcontentsObj.Add(ctrinner);
					}

					foreach (Control ctrinner in pnlcontentsObj)
					{
						//remove from dw
						dw.Controls.Remove(ctrinner);
						//add to pnlcontents
						pnlcontents.Controls.Add(ctrinner);
					}
					pnlcontents.Dock = DockStyle.Fill;
					pnloutside.Controls.Add(pnlcontents);






					//add top
					if (dwtop != null)
					{

						DataWindowChild dwc = new DataWindowChild();
						dwc.Size = new System.Drawing.Size(dw.Size.Width,
											  dwtop.Size.Height);
						// Given without the 'DataWindow.' prefix; GetDWType adds 'dw.' and the
						// namespace when the placeholder is resolved.
						dwc.ChildDW = "Site_" + dw.Name + "Top";

						dwc.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
						dwc.Dock = System.Windows.Forms.DockStyle.Top;

						pnloutside.Controls.Add(dwc);
						pnlcontents.Location = new System.Drawing.Point(0, dwtop.Size.Height + 3);

					}

					//add bottom
					if (dwbottom != null)
					{

						DataWindowChild dwc = new DataWindowChild();
						dwc.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
						dwc.Size = new System.Drawing.Size(dw.Size.Width,
											 dwbottom.Size.Height);
						dwc.ChildDW = "Site_" + dw.Name + "Bottom";

						dwc.Dock = System.Windows.Forms.DockStyle.Bottom;

						pnloutside.Controls.Add(dwc);

					}


					// Layout on both panels stays suspended while controls move and is resumed
					// only after the wrapper is in dw.
					pnloutside.Dock = DockStyle.Fill;
					dw.Controls.Add(pnloutside);
					dw.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);


					pnloutside.ResumeLayout(false);
					pnlcontents.ResumeLayout(false);
					pnlcontents.PerformLayout();
				}
			}

		}

		/// <summary>
		/// The table holds two kinds of keys: a control's Type mapped to 'Y', and a control's Name
		/// mapped to the data window it sits on. A repeated type is rejected only for DataWindow
		/// controls, returning false before the name check; a repeated non-empty name throws, e.g.
		/// 'txtFee' on dwA and again on dwB reports both data windows.
		/// </summary>
		private static bool AddControl(Hashtable controlsByTypeName, Control ctr, DataWindow dw )
		{
			if (!controlsByTypeName.Contains(ctr.GetType()))
			{
				controlsByTypeName[ctr.GetType()] = "Y";
			}
			else if (ctr is DataWindow)
			{
				return false;
			}

			// Unnamed controls skip the name check, so any number of them may appear.
			if (ctr.Name != null && ctr.Name.Length > 0)
			{
				if (!controlsByTypeName.Contains(ctr.Name))
				{
					controlsByTypeName[ctr.Name] = dw.Name;
				}
				else
				{
					throw new Exception(string.Format("Customization Error (duplicate name): The control named '{0}' on the DW '{1}' exists in the DW '{2}'", ctr.Name, dw.Name, controlsByTypeName[ctr.Name]));
				}
			}

			return true;
		}

		/// <summary>
		/// Builds the child named by the placeholder, sizes the placeholder to it, adjusts
		/// ancestors by the difference, then moves the child's controls in and disposes the emptied
		/// child. Example: placeholder 20 high, child 150 gives OrginalChangeSize 130; ancestors up
		/// to the nearest DataWindow grow by 132 and its AutoScrollMinSize height by 150. With no
		/// child, NewSize stays 3, the change is -17, ancestors shrink by 15 and the placeholder is
		/// hidden.
		/// </summary>
		private static void ReplaceContents(DataWindowChild dwChild, Type typChild, Hashtable controlsByTypeName)
		{
			int OrginalChangeSize = 0;
			int NewSize = 3;
			DataWindow newDW = null;

			if (typChild != null)
			{
				//create new instance of child data window
				newDW = CreateDWInstance(typChild, controlsByTypeName);
				if (newDW != null)
					NewSize = newDW.Size.Height;

			}


			OrginalChangeSize = NewSize - dwChild.Size.Height;

			//we need to set the size of the datawindow child before we
			//set the size of all of the containers
			dwChild.Size = new System.Drawing.Size(
								 dwChild.Size.Width,
								 NewSize);

			// Only placeholders whose left edge is under 100 pixels pass the height change to
			// their ancestors; others resize just themselves.
			if (dwChild.Location.X < 100)
			{
				//go through all of the controls and make there maxsize the same
				//as well as the dwc's parent's 
				for (Control parent = dwChild.Parent; parent != null; parent = parent.Parent)
				{
					parent.Size = new System.Drawing.Size(parent.Size.Width, parent.Size.Height + OrginalChangeSize + 2);

					if (parent is DataWindow)
					{
						((DataWindow)parent).AutoScrollMinSize = new System.Drawing.Size(((DataWindow)parent).AutoScrollMinSize.Width,
							((DataWindow)parent).AutoScrollMinSize.Height + System.Math.Abs((NewSize)));
						// Stops at the first DataWindow ancestor, after resizing it and extending
						// its scroll area by the full new height rather than the difference.
						break;
					}
				}
			}


			if (newDW != null)
			{
				//at this point we have the other DW created, but
				//rather then add the entire DW 
				//we are going to move everything

				List<Control> removeCtrObj = new List<Control>();
				foreach (Control ctrinner in newDW.Controls)
				{
					removeCtrObj.Add(ctrinner);
				}

				// Each moved control goes through Merge with the same emptied child before it is
				// added, so Merge runs once per control and not at all when the child has no
				// controls.
				foreach (Control ctrinner in removeCtrObj)
				{
					//remove from dw
					newDW.Controls.Remove(ctrinner);

					//merge the merge objects
					dwChild.Merge(newDW);

					//add the control to the data window
					dwChild.Controls.Add(ctrinner);


				}

				//dispose of the DW we moved everything from 
				DataWindow.AllowDispose = true;
				// AllowDispose is raised just around this Dispose and restored in finally, the
				// same pattern ClearDWCache uses.
				try
				{
					newDW.Dispose();
				}
				finally
				{
					DataWindow.AllowDispose = false;
				}
			}
			else
			{
				// The requested child is unknown or was rejected as a repeated type; the
				// placeholder stays in the layout, hidden.
				dwChild.Visible = false;
			}

		}

		/// <summary>
		/// Normalises a name and resolves it. Names not starting 'DataWindow.dw' get 'dw.' before
		/// their last segment: 'Foo' becomes 'dw.Foo', 'DataWindow.Foo' becomes
		/// 'DataWindow.dw.Foo', and 'X.dw.Foo' becomes 'X.dw.dw.Foo', which the Replace folds back
		/// to 'X.dw.Foo'. Core names are searched in the assembly defining DataWindow; the rest,
		/// and Core names not found there, in the test assembly and then getAssembly().
		/// </summary>
		public static Type GetDWType(string dwName)
		{
			if (!dwName.StartsWith("DataWindow.dw"))
			{
				int index = dwName.LastIndexOf('.');
				if (index == -1)
				{
					dwName = "dw." + dwName;
				}
				else
				{
					dwName = dwName.Substring(0, index) + ".dw." + dwName.Substring(index + 1);
				}
			}

			dwName = dwName.Replace(".dw.dw.", ".dw.");

			Type typ = null;
			// 'CorePatient' becomes 'dw.CorePatient' above and is looked up here as
			// 'DataWindow.dw.CorePatient'.
			if (dwName.Contains("dw.Core"))
			{
				if (!dwName.StartsWith("DataWindow."))
				{
					dwName = "DataWindow." + dwName;
				}

				typ = System.Reflection.Assembly.GetAssembly(typeof(DataWindow)).GetType(dwName);
			}

			if (typ == null)
			{
				if (TestingDWVersion.TestVer > 0)
				{
					if (dwName.StartsWith("DataWindow."))
					{
						typ = TestingDWVersion.curTestAsm.GetType(dwName);
					}
					else
					{
						// Bare names get the versioned namespace: test version 2 turns 'dw.Foo'
						// into 'DataWindow.v2.dw.Foo'.
						typ = TestingDWVersion.curTestAsm.GetType("DataWindow.v" + TestingDWVersion.TestVer + "." + dwName);
					}
				}
				// getAssembly() returns the test assembly too while a test version is active, so
				// this try differs only by the unversioned prefix. Without a test version it needs
				// 'DataWindow.dll' already in mAsm.
				if (typ == null)
				{
					if (dwName.StartsWith("DataWindow."))
					{
						typ = getAssembly().GetType(dwName);
					}
					else
					{
						typ = getAssembly().GetType("DataWindow." + dwName);
					}
				}
			}

			return typ;
		}

		/// <summary>
		/// Two passes over every cache list; both callers in this class run it under the cache
		/// lock. The first collects names of DWContainers inside attached cached containers whose
		/// mHashForDWs is set. The second resets each idle cached copy that isn't clear: a data
		/// window directly, a container only when its DWContainer's name isn't in that list.
		/// Disposed and attached entries are left for the lookup loops.
		/// </summary>
		public static void CleanUpOldCopies()
		{
			//remove stray dws that have been around too long
			ArrayList dlllist = new ArrayList(mHashTheCache.Keys);

			List<string> aryActive = new List<string>();

			foreach (object dllname in dlllist)
			{
				foreach (Control ctr in (ICollection)mHashTheCache[dllname])
				{
					// Only container lists contribute, and activity is tracked by name, so idle
					// copies sharing an attached container's name are not reset.
					if ((ctr.Parent != null) && ctr is CachableDWContainer)
					{
						DWContainer dc = FindDWContainer(ctr);
						if (dc != null && dc.mHashForDWs != null)
						{
							aryActive.Add(dc.Name);
						}
					}
				}

			}
			foreach (object dllname in dlllist)
			{
				if (((ICollection)mHashTheCache[dllname]).Count > 10)
				{
					VSDebug.WriteLine(string.Format("Seems as though too many DW's have been created for {0} (current count is: {1}", dllname.ToString(), ((ICollection)mHashTheCache[dllname]).Count));
				}

				foreach (Control ctr in (ICollection)mHashTheCache[dllname])
				{
					if (ctr.IsDisposed || ctr.Parent != null)
					{
						//do nothing at this point
						//these will be taken care of when needed

					}
					else if (ctr is CachableDWContainer)
					{
						DWContainer dw = FindDWContainer(ctr);
						if (dw != null)
						{
							if (!dw.IsClear())
							{ //if we aren't active, clean us up
								if (!aryActive.Contains(dw.Name))
								{
									dw.ResetControl();
								}
							}
						}
					}
					else if (ctr is DataWindow)
					{
						// this doesn't cache the headers of any DWCs, just the dws themselves
						if (!((DataWindow)ctr).IsClear())
						{
							((DataWindow)ctr).ResetControl();
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks direct children only and returns the first DWContainer; none gives null, which
		/// most forwarding methods below treat as nothing loaded.
		/// </summary>
		public static DWContainer FindDWContainer(Control item)
		{
			foreach (Control c in item.Controls)
			{
				if (c is DWContainer)
				{
					return (DWContainer)c;
				}
			}
			return null;
		}

		#region Cachable Methods
		/// <summary>
		/// Fetched anew from the data store's 'DWCCache' lookup table on every access, not held in
		/// a field.
		/// </summary>
		private static Velneto.RISr2.Datastore.WebReference.DWCCache CacheProperties
		{
			get
			{
				return (Velneto.RISr2.Datastore.WebReference.DWCCache)RISDataStore.getInstance().getLookupTable("DWCCache");
			}
		}

		#region GetCacheIndex Methods
		/// <summary>
		/// Linear search through every container list in the cache; data window lists fail the type
		/// test and are skipped.
		/// </summary>
		public static bool IsCached(CachableDWContainer cachableDWContainer)
		{
			List<CachableDWContainer> dwlst = null;
			foreach (DictionaryEntry de in mHashTheCache)
			{
				if (de.Value is List<CachableDWContainer>)
				{
					dwlst = de.Value as List<CachableDWContainer>;
					if (dwlst.Contains(cachableDWContainer))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the caching method.
		/// </summary>
		/// <param name="aDWContainerName">Name of A DW container.</param>
		/// <param name="maxCopies">The max copies.</param>
		/// <returns></returns>
		private static CacheMethod GetDWCCacheMethod(string aDWContainerName, out int maxCopies)
		{
			// Defaults are CacheMethod.All and maxCopies -1, returned when no active row or no
			// method row matches. Single quotes are doubled for the DataTable filter, so a name
			// a'b is matched as 'a''b'. Only the first matching rows are used; Enum.Parse throws
			// when CODE isn't a CacheMethod member name, and maxCopies is read only for MaxCopies
			// and LRU.
			maxCopies = -1;
			CacheMethod ret = CacheMethod.All;
			Velneto.RISr2.Datastore.WebReference.DWCCache.DWC_CACHERow[] rows = (Velneto.RISr2.Datastore.WebReference.DWCCache.DWC_CACHERow[])CacheProperties.DWC_CACHE.Select(
								   string.Format("{0} = '{1}' AND ACTIVE = 'Y'", CacheProperties.DWC_CACHE.DWC_NAMEColumn.ColumnName,
								   aDWContainerName == null ? null : aDWContainerName.Replace("'", "''")));

			if (rows != null && rows.Length > 0)
			{
				//ex. CacheMethod.None, CacheMethod.MaxCopies
				Velneto.RISr2.Datastore.WebReference.DWCCache.DWC_CACHE_METHODRow[] methodrows =
					   (Velneto.RISr2.Datastore.WebReference.DWCCache.DWC_CACHE_METHODRow[])CacheProperties.DWC_CACHE_METHOD.Select(
					   string.Format("{0} = {1}", CacheProperties.DWC_CACHE_METHOD.DWC_CACHE_METHOD_KEYColumn.ColumnName, rows[0].CACHE_METHOD));

				if (methodrows != null && methodrows.Length > 0)
				{
					ret = (CacheMethod)Enum.Parse(typeof(CacheMethod), methodrows[0].CODE);
					if (ret == CacheMethod.MaxCopies || ret == CacheMethod.LRU)
					{
						maxCopies = (int)rows[0].MAX_CACHED_COPIES;
					}
				}
			}

			return ret;
		}
		#endregion


		/// <summary>
		/// Gets an instance of the DWC.  
		/// If any DWC is already showing it will return a new DWC, a copy.
		/// If a DWC is not full screen, it will return a blank and it's the responsibility
		/// of the control right below the dock pane factory to load what it's wanting to load.
		/// </summary>
		/// <param name="aDLLName">Name of A DLL.</param>
		/// <param name="aDWContainerName">Name of A DW container.</param>
		/// <returns></returns>
		public static CachableDWContainer GetInstance(string aDLLName, string aDWContainerName)
		{
			lock (mHashTheCache)
			{
				int d = -1;

				// Cache settings are read for the name as passed in, before the test-version
				// rewrite or the picker can change it.
				CacheMethod method = GetDWCCacheMethod(aDWContainerName, out d);

				// With test version 3, 'DataWindow.dwc.Foo' becomes 'DataWindow.v3.dwc.Foo';
				// unlike the data window methods there is no '.Core' exception.
				if (TestingDWVersion.TestVer > 0)
				{
					aDWContainerName = aDWContainerName.Replace("DataWindow.", "DataWindow.v" + TestingDWVersion.TestVer.ToString() + ".");
				}

				// Only with the test DLL on and Ctrl plus right Shift held: the picker may
				// substitute another name, and a name containing '<' returns the test container
				// built from ActiveDataWindows, bypassing the cache list.
				if (AllowCustomDWC())
				{
					if (aDWContainerName.StartsWith("DataWindow.") && aDWContainerName.Contains(".dwc."))
					{
						aDWContainerName = PickDWC(aDWContainerName);

						if (aDWContainerName.Contains("<"))
						{
							return GetActiveDWsDWCClass();
						}
					}
				}

				CacheImplementation.SimpleCache.StartStartupLog();

				CleanUpOldCopies();

				// Container keys are DLL name plus container name with no separator.
				List<CachableDWContainer> dwlst = null;
				if (!mHashTheCache.Contains(aDLLName + aDWContainerName))
				{
					dwlst = new List<CachableDWContainer>();
					mHashTheCache[aDLLName + aDWContainerName] = dwlst;
				}

				dwlst = mHashTheCache[aDLLName + aDWContainerName] as List<CachableDWContainer>;
				CachableDWContainer ret = null;
				// Reverse scan, pruning disposed entries. A copy is reused only if unattached,
				// non-empty and holding a DWContainer; its contents are parked off-screen and its
				// validation fields reset to the current key.
				for (int i = dwlst.Count - 1; i >= 0; i--)
				{
					CachableDWContainer dw = dwlst[i];
					if (dw.IsDisposed)
					{
						dwlst.RemoveAt(i);
					}
					else if (dw.Parent == null && ret == null)
					{
						dw.HideContents();
						dw.Visible = true;
						if (dw.Controls.Count > 0)
						{
							DWContainer dwc = FindDWContainer(dw);
							if (dwc != null)
							{
								dwc.AutoFocus = true;

								dwc.wasValidatedBeforeSave = false;
								dwc.wasValidatedCurrentPPSKey = dwc.CurrentPPSKey;
								EventHelper.RegisterEvent(dw, "ParentChanged", new EventHandler(dwcc_ParentChanged));

								ret = dw;
							}
						}
					}
				}

				if (ret != null)
				{
					// Under LRU a reused copy moves to the end, so the front holds the least
					// recently handed-out copies the eviction below looks at first.
					if (method == CacheMethod.LRU) { dwlst.Remove(ret); dwlst.Add(ret); }
					return ret;
				}

				CachableDWContainer dwcnew = new CachableDWContainer();

				if (!dwcnew.InitDWEnvironment(aDLLName, ref aDWContainerName))
				{
					return null;
				}
				EventHelper.RegisterEvent(dwcnew, "Disposed", new EventHandler(dwccRet_Disposed));
				// Under MaxCopies, at most d copies are kept. Further ones are returned without a
				// Tag, so they are neither reused nor removed from the list. Under None, nothing
				// is cached.
				// LRU keeps at most d copies: the least recently used idle copy makes room.
				CachableDWContainer lru = method == CacheMethod.LRU && dwlst.Count >= d ? dwlst.Find(x => x.Parent == null) : null;
				// LRU example with a limit of 3 and three cached copies: if one is unattached (one
				// the reuse loop skipped for lack of a DWContainer), Find returns it, it is
				// removed and disposed, the count drops to 2 and the new copy is cached. If all
				// three are attached nothing is evicted, the count stays 3 and the new copy is
				// returned uncached.
				if (lru != null) { dwlst.Remove(lru); lru.Dispose(); }
				if (method == CacheMethod.All || (method == CacheMethod.MaxCopies && dwlst.Count < d) || (method == CacheMethod.LRU && dwlst.Count < d))
				{
					dwcnew.Tag = dwlst;
					dwlst.Add(dwcnew);
				}

				VSDebug.WriteLine("dwc lst grew: " + dwlst.Count);

				dwcnew.Visible = true;
				dwcnew.HideContents();
				EventHelper.RegisterEvent(dwcnew, "ParentChanged", new EventHandler(dwcc_ParentChanged));

                // Removing before adding keeps exactly one subscription of this handler.
                dwcnew.ControlAdded -= new ControlEventHandler(dwccRet_ControlAdded);
				dwcnew.ControlAdded += new ControlEventHandler(dwccRet_ControlAdded);
				return dwcnew;
			}

		}


		/// <summary>
		/// Gets the new instance.
		/// </summary>
		/// <param name="aDLLName">Name of A DLL.</param>
		/// <param name="aDWContainerName">Name of A DW container.</param>
		/// <returns></returns>
		public static CachableDWContainer GetNewInstance(string aDLLName, string aDWContainerName)
		{
			// Builds a fresh container outside the cache: no Tag, no list entry and no
			// ControlAdded handler, so GetInstance never hands it out.
			CachableDWContainer dwcnew = new CachableDWContainer();

			if (!dwcnew.InitDWEnvironment(aDLLName, ref aDWContainerName))
			{
				return null;
			}
			EventHelper.RegisterEvent(dwcnew, "Disposed", new EventHandler(dwccRet_Disposed));
			dwcnew.Visible = true;
			dwcnew.HideContents();
			EventHelper.RegisterEvent(dwcnew, "ParentChanged", new EventHandler(dwcc_ParentChanged));

			return dwcnew;
		}



		private static void dwccRet_ControlAdded(object sender, ControlEventArgs e)
		{
			Control ctr = (Control)sender;
			Control ctrDWC = null;

			foreach (Control c in ctr.Controls)
			{
				if (c is DWContainer)
				{
					ctrDWC = c;
					break;
				}
			}

			//put the dwc back on top when added so it is visible
			if (ctrDWC != null
                && ctr.Controls.IndexOf(ctrDWC) > 0)
			{
				// Whenever a control is added to the container, its DWContainer is moved back to
				// index 0 of Controls, the front of the z-order, if not already there.
				ctrDWC.BringToFront();
			}
		}

		private static CachableDWContainer GetActiveDWsDWCClass()
		{
			/*  This method is used to create a DW which contains each DW listed within the FastDW key,
			 *  this is used only when testing Data Windows.
			 *  
			 *  NOTE: This Method is not handled by code,  it's a test method. */

			List<CachableDWContainer> dwlst = null;
			// The '<active>' list is rebuilt on every call. Its copies have no Tag and no Disposed
			// handler, so disposing them doesn't alter the list mid-loop.
			if (!mHashTheCache.Contains("<active>"))
			{
				dwlst = new List<CachableDWContainer>();
				mHashTheCache["<active>"] = dwlst;
			}

			dwlst = mHashTheCache["<active>"] as List<CachableDWContainer>;

			foreach (CachableDWContainer dwc in dwlst)
			{
				if (dwc.Parent == null)
				{
					dwc.Dispose();
				}
			}
			dwlst.Clear();

			DWContainer ret = new Velneto.RISr2.DataWindow.DataWindowBase.DWContainerClass.ActiveDWTestContainer();

			// Each name appears twice, split by a carriage return and ended by a line feed, so two
			// names A and B give four entries in two lines.
			string dwTabs = "";
			foreach (string dwname in ActiveDataWindows)
			{
				dwTabs += dwname;
				dwTabs += "\r";
				dwTabs += dwname;
				dwTabs += "\n";
			}

			ret.dwTabs1.DWCTabs = dwTabs;

			// This container never goes through InitDWEnvironment, so its container name stays
			// null and it holds only the test DWContainer added below.
			CachableDWContainer dwcnew = new CachableDWContainer();
			ret.Dock = System.Windows.Forms.DockStyle.Fill;

			dwcnew.Controls.Add(ret);
			dwlst.Add(dwcnew);

			return dwcnew;
		}


		private static void dwcc_ParentChanged(object sender, EventArgs e)
		{

			// Detaching a container sets its inner DWContainer's clear flag; attaching does
			// nothing here.
			Control ctr = (Control)sender;
			if (ctr.Parent == null)
			{
				DWContainer dc = FindDWContainer(ctr);
				if (dc != null)
				{
					dc.SetClearFlag();
				}
			}

		}

		/// <summary>
		/// Pick the DWC.
		/// </summary>
		/// <param name="aDWContainerName">Name of A DW container.</param>
		/// <returns></returns>
		private static string PickDWC(string aDWContainerName)
		{
			Velneto.RISr2.DataWindow.DataWindowBase.DWContainerClass.PickDWCName frm = new Velneto.RISr2.DataWindow.DataWindowBase.DWContainerClass.PickDWCName();
			// The prefix comes from the registry, falling back to 'DataWindow.dwc' or its
			// versioned form. Substring drops the prefix and the dot after it, so
			// 'DataWindow.dwc.Foo' shows 'Foo'; a name no longer than the prefix makes Substring
			// throw ArgumentOutOfRangeException.
			string dwPrefix = RegistryUtils.getConfigStringFromRegistry("DataWindowPrefix", "StandardDataWindowPrefix");
			if (dwPrefix.Length == 0)
			{
				dwPrefix = "DataWindow.dwc";
				if (TestingDWVersion.TestVer > 0)
				{
					dwPrefix = "DataWindow.v" + TestingDWVersion.TestVer + ".dwc";
				}
			}

			frm.DWCName = aDWContainerName.Substring(dwPrefix.Length + 1);
			frm.StartPosition = FormStartPosition.Manual;
			frm.Location = new Point(Control.MousePosition.X, Control.MousePosition.Y);

			// OK rebuilds the name from the prefix and the edited text; any other result keeps the
			// name passed in.
			if (frm.ShowDialog() == DialogResult.OK)
			{
				return dwPrefix + "." + frm.DWCName;
			}

			return aDWContainerName;
		}

		/// <summary>
		/// Returns a list of active data windows
		/// </summary>
		public static List<string> ActiveDataWindows
		{
			get
			{
				List<string> active = new List<string>();
				try
				{
					// A comma-separated list from the simple cache; entries aren't trimmed, so 'A,
					// B' yields 'A' and ' B'. Any failure is ignored and an empty list returned.
					string activeDW = CacheImplementation.SimpleCache.getInstance()["ActiveDWs.txt"] as string;
					if (activeDW != null)
					{
						active.AddRange(activeDW.Split(','));
					}
				}
				catch { }
				return active;
			}
		}

		private static bool AllowCustomDWC()
		{
			// True only while the test DLL is in use and both Ctrl and right Shift are held at the
			// moment of the call.
			if (CachableDWContainer.UsingTestDLL &&
				Velneto.RISr2.r2Common.Utils.Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL) &&
				Velneto.RISr2.r2Common.Utils.Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_RSHIFT))
			{
				return true;
			}
			return false;
		}

		private bool InitDWEnvironment(string aDLLName, ref string aDWContainerName)
		{
			// Must be stored before CreateDWContainer, which reads it from the field; the ref
			// parameter is not changed here.
			mDWContainerName = aDWContainerName;

			SetDLL(aDLLName);

			if (!CreateDWContainer(aDLLName))
			{
				return false;
			}

			return true;
		}

		//This is so that we can handle customization (a customization dll registers its assembly
		//from a static method).
		public static void RegisterDLL(Assembly asm, string aDLLName)
		{
			// The first registration for a name wins; SetDLL then never loads that name from the
			// data store.
			if (!mAsm.Contains(aDLLName))
			{
				mAsm[aDLLName] = asm;
			}
		}

		public static bool UsingTestDLL
		{
			get
			{
				return mUsingTestDLL;
			}
			set
			{
				// EnteringTestInRIS fires only on the switch from false to true, with null sender
				// and arguments; setting true again, or false, raises nothing.
				if ((mUsingTestDLL == false) && (value == true))
				{
					if (EnteringTestInRIS != null)
						EnteringTestInRIS(null, null);
				}

				mUsingTestDLL = value;
				VSDebug.UsingTestInRIS = value;
				VSDebug.DisplayTestInRISCaption = Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("Test in RIS");

			}
		}
		private static bool mUsingTestDLL = false;

		public static event EventHandler EnteringTestInRIS;

		/// <summary>
		/// Sets the DLL.
		/// </summary>
		/// <param name="aDLLName">Name of A DLL.</param>
		/// <returns></returns>
		public static bool SetDLL(string aDLLName)
		{
			//Load the library

			if (!mAsm.Contains(aDLLName))
			{
				// Double-checked loading: the outer check skips locking once loaded, the per-name
				// lock keeps two threads from loading the same DLL, and the inner check sees a
				// load finished while waiting. Failures throw, so the method only ever returns
				// true.
				lock (LockObjManager.GetLockObject(aDLLName + "'SetDLLMethod'"))
				{
					if (!mAsm.Contains(aDLLName))
					{
						byte[] assemblyBin = RISDataStore.getInstance().getConfigurationFile(aDLLName, -1);
						mAsm[aDLLName] = System.Reflection.Assembly.Load(assemblyBin);
					}
				}
			}

			return true;
		}

		private static void dwccRet_Disposed(object sender, EventArgs e)
		{

			// Unsubscribes itself, then removes the control from the cache list in its Tag;
			// instances with no Tag need nothing more.
			EventHelper.UnRegisterEvent(sender, "Disposed", new EventHandler(dwccRet_Disposed));

			// Data windows and containers live in lists of different element types, so the Tag is
			// cast by the sender's type.
			if (sender is DataWindow)
			{
				List<DataWindow> lst = ((Control)sender).Tag as List<DataWindow>;
				if (lst != null)
				{
					lst.Remove((DataWindow)sender);
				}
			}
			else
			{
				List<CachableDWContainer> lst = ((Control)sender).Tag as List<CachableDWContainer>;
				if (lst != null)
				{
					lst.Remove((CachableDWContainer)sender);
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets the active data sets of the DW container
		/// </summary>
		public ICollection DataWindowGetDataSets()
		{
			// Null when no DWContainer is loaded, otherwise whatever its GetActiveSets returns.
			if (Controls.Count > 0)
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
					return dw.GetActiveSets();
				}
			}

			return null;
		}

		/// <summary>
		/// The Hashtable indexer gives null until 'DataWindow.dll' has been loaded or registered.
		/// </summary>
		public static Assembly getAssembly()
		{
			if (TestingDWVersion.TestVer > 0)
			{
				return TestingDWVersion.curTestAsm;
			}
			else
			{
				return (Assembly)mAsm["DataWindow.dll"];
			}
		}
		/// <summary>
		/// Creates the DW container by searching all of the DLL's for a match.  
		/// If one is found the true dw container is created
		/// </summary>
		private bool CreateDWContainer(string aDLLName)
		{

			//create the DW container of the type specified
			Type typ = null;

			// Outside test mode mAsm[aDLLName] must already be set, which InitDWEnvironment
			// ensures by calling SetDLL first.
			if (TestingDWVersion.TestVer > 0)
			{
				typ = TestingDWVersion.curTestAsm.GetType(mDWContainerName);
			}
			else
			{
				typ = ((Assembly)mAsm[aDLLName]).GetType(mDWContainerName);
			}
			if (typ == null)
			{
				if (UserPreferenceContainer.getInstance().ShowDebugMessages)
				{
				}
				return false;
			}

			// The type must derive from DWContainer, since the result is cast to it below.
			UserControl dwc = (UserControl)Activator.CreateInstance(typ);

			if (dwc == null)
				return false;

			//add to the controls of user control
			ControlHelper.ClearControlsWithDispose(Controls);
			// Existing children are disposed and the new container parked undocked past the
			// top-left edge: a 300 by 200 control sits at (-310, -210), out of view until
			// ShowContents docks it.
			dwc.Location = new Point(-10 - dwc.Size.Width, -10 - dwc.Size.Height);
			dwc.Dock = DockStyle.None;
			this.Controls.Add(dwc);

			EventHelper.RegisterEvent(dwc as DWContainer, "ChangesMade", new EventHandler(DataWindowContainerClass_ChangesMade));

			// A controller name means a serialized Controller is read from that configuration file
			// and bound on each load.
			if (((DWContainer)dwc).dwTabs1.ControllerName != null)
			{
				Type[] types = new Type[]{ typeof(BoundedField), 
										   typeof(BoundedTableField), 
										   typeof(DSCBindMappingFormat), 
										   typeof(AddButtonCommand),
										   typeof(DeleteButtonCommand),
										   typeof(BoundedCheckBoxField),
										   typeof(BoundedRadioButtonField),
										   typeof(CalculatedBoundedField),										   
										   typeof(CalculatedField),
										   typeof(JSCalculatedField)};
				// DataContractSerializer must be told each concrete type that can appear in the
				// controller graph; a type missing from this list makes ReadObject fail.
				DataContractSerializer s = new DataContractSerializer(typeof(Controller), types);

				using (MemoryStream stream = new MemoryStream())
				{
					byte[] assemblyBin = RISDataStore.getInstance().getConfigurationFile(((DWContainer)dwc).dwTabs1.ControllerName, -1);
					stream.Write(assemblyBin, 0, assemblyBin.Length);
					stream.Flush();
					stream.Position = 0;

					controller = s.ReadObject(stream) as Controller;
				}

				// Controller and container changes both arrive at
				// DataWindowContainerClass_ChangesMade, which raises this control's ChangesMade.
				controller.ChangesMade += new EventHandler(DataWindowContainerClass_ChangesMade);
			}

			EventHelper.RegisterEvent(dwc as DWContainer, "TabChanged", new EventHandler(DataWindowContainerClass_CliftonTabChanged));

			BringToFront();

			return true;
		}

		private void DataWindowContainerClass_CliftonTabChanged(object sender, EventArgs e)
		{
			if (TabChanged != null)
			{
				TabChanged(sender, e);
			}
		}

		/// <summary>
		/// Handles the ChangesMade event of the DataWindowContainerClass control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void DataWindowContainerClass_ChangesMade(object sender, EventArgs e)
		{
			// Reentrancy guard: a ChangesMade raised while handlers are still running is dropped;
			// the flag is reset in finally even if a handler throws.
			if (mBlnInChangeMade)
			{
				return;
			}

			mBlnInChangeMade = true;
			try
			{
				if (ChangesMade != null)
				{
					ChangesMade(this, e);
				}
			}
			finally
			{
				mBlnInChangeMade = false;
			}
		}

		public void ShowContents()
		{
			foreach (Control ctr in Controls)
			{
				if (ctr is DWContainer)
				{
					// Docking to Fill undoes the off-screen parking of HideContents before
					// DoFieldSelection is called.
					ctr.Dock = System.Windows.Forms.DockStyle.Fill;
					((DWContainer)ctr).DoFieldSelection();
				}
			}
		}

		private void HideContents()
		{
			foreach (Control ctr in Controls)
			{
				if (ctr is DWContainer)
				{
					ctr.Dock = System.Windows.Forms.DockStyle.None;
					// Out of view but keeping its size, so docking it again restores it.
					ctr.Location = new Point(-10 - ctr.Size.Width, -10 - ctr.Size.Height);
				}
            }
		}

		private void TestForm_Load(object sender, EventArgs e)
		{
		}

		public bool AutoFocus
		{
			get
			{
				// With no children, or no DWContainer among them, the getter reports true; the
				// setter does nothing in the latter case.
				if (Controls.Count == 0)
				{
					return true;
				}
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
					return dw.AutoFocus;
				}
				else
				{
					return true;
				}
			}
			set
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
					dw.AutoFocus = value;
				}
			}
		}

		public bool DataWindowValidateData()
		{
			// An empty container, or one without a DWContainer, returns false, the same as failed
			// validation.
			if (Controls.Count == 0)
			{
				return false;  //don't allow to continue.
			}

			//find where the dw container is and call its
			//actual validate data
			IValidate dw = FindDWContainer(this);
			if (dw != null)
			{
				return dw.DoValidation();
			}

			return false;
		}
		private void cbInfoTips_CheckedChanged(object sender, EventArgs e)
		{

		}

		public void DataWindowSaveData()
		{
			if (Controls.Count > 0)
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
                    dw.CommitChanges();
				}
			}
		}

		public bool HasChanges()
		{
			if (Controls.Count > 0)
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
					if (dw.HasChanges())
					{
						return true;
					}
				}
			}

			return false;
		}

		private DWContainer GetDWContainer()
		{
			if (Controls.Count > 0)
			{
				DWContainer dw = FindDWContainer(this);
				return dw;
			}
			return null;
		}

		public bool Suspend
		{
			set
			{
				// Only a true-to-false change acts: it clears the flag and replays the last
				// DataWindowLoadData call, whose data sets are null if nothing was loaded yet.
				if ((value == false) && (mBlnSuspend == true))
				{
					mBlnSuspend = false;
					DataWindowLoadData(mPrevDataSets);
				}
				else if (value == true)
				{
					mBlnSuspend = value;
				}
			}
			get
			{
				return mBlnSuspend;
			}
		}


		public void DataWindowLoadData(ArrayList aArrayDataSets)
		{
			//store for suspend resume
			mPrevDataSets = aArrayDataSets;

			// The data sets are stored before this check, so a load requested while suspended is
			// replayed when Suspend goes back to false.
			if (mBlnSuspend)
			{
				return;
			}

			HideContents();   // hide the contetns to make it faster
			if (Controls.Count > 0)
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
					// Order: read-only names, then data, then the initial-state snapshot, then
					// session popups.
					dw.SetReadonly(ReadOnlyDataSetNames);
					dw.LoadData(aArrayDataSets);
					dw.saveInitialState();
					dw.dwTabs1.ActivateSessionPopups();

					try
					{
						// Binding needs a fixed nesting: dw.Controls[0].Controls[0].Controls[0]
						// must exist and each control at the second level must have a first child,
						// or the indexing throws.
						if (controller != null)
						{
							//set the controller params
							if (dw.Controls[0].Controls[0].Controls[0].Controls.Count > 0)
							{
								// the previous load's viewers are released, so their tables stop watching for row changes
								foreach (IViewer oldViewer in viewersList)
								{
									foreach (TableRowPositionChanged trpc in oldViewer.TableRowPositionChangedDictionary.Values)
									{
										EventHelper.UnRegisterEvent("PositionChanged", trpc);
									}
								}
								viewersList.Clear();

								IBinder binder = new DSCBinder();
								binder.SetDataToBinder(aArrayDataSets);

								controller.DataBinder = binder;
								controller.BindAllControllerFields();
								controller.InitControllerFields();

								foreach (Control ctr in dw.Controls[0].Controls[0].Controls)
								{
									Control dataWindowContainer = ctr.Controls[0];
									if (dataWindowContainer is ViewerDataWindow)
									{
										// One viewer per ViewerDataWindow, named after that
										// control; its tables are hooked to the controller before
										// it is kept.
										IViewer viewer = new WinFormsViewer(controller, dataWindowContainer.Name, dataWindowContainer);

										//add the tables for watching for corresponding command execution
										foreach (TableRowPositionChanged trpc in viewer.TableRowPositionChangedDictionary.Values)
										{
											trpc.RegisterTableToPositionChangedEvents(controller);
										}

										// Kept until the next load releases it.
										viewersList.Add(viewer);
									}
								}
							}
						}
					}
					catch (System.Exception er)
					{
						throw er;
					}

				}
			}
			// Runs after every load that isn't suspended, even when no DWContainer was found.
			ShowContents();   // all done... show updated content
		}

		public void RefreshData()
		{
			if (Controls.Count > 0)
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
					dw.RefreshData();
				}
			}
		}

		public void ClearDWControls()
		{
			if (Controls.Count > 0)
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
					dw.SetClearFlag();
				}
			}
		}

		/// <summary>
		/// Passed to SetReadonly on each load, so changes take effect at the next
		/// DataWindowLoadData.
		/// </summary>
		public System.Collections.Generic.List<string> ReadOnlyDataSetNames = new System.Collections.Generic.List<string>();

		/// <summary>
		/// Set only by CreateDWContainer when a controller is named; null means DataWindowLoadData
		/// skips binding.
		/// </summary>
		private Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Controller controller = null;
		private List<IViewer> viewersList = new List<IViewer>();

		private bool mBlnInChangeMade = false;
		private bool mBlnSuspend = false;
		private ArrayList mPrevDataSets = null;

		public event EventHandler ChangesMade;
        public event EventHandler TabChanged;

		public void SetHasChanges(bool p)
		{
			if (Controls.Count > 0)
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
					dw.SetHasChanges(p);
				}
			}
		}

		public int GetCurrentTabIndex()
		{
			DWContainer dw = FindDWContainer(this);
			if (dw == null)
			{
				// Without a DWContainer the index reported is 1.
				return 1;
			}
			return dw.GetCurrentTabIndex();
		}

		public void ChangeTab(int index)
		{
			if (Controls.Count > 0)
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
					dw.ChangeTabIndex(index);
				}
			}
		}

		public void ChangeTab(string tabText)
		{
			if (Controls.Count > 0)
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null)
				{
					dw.ChangeTabIndex(tabText);
				}
			}
		}

		/// <summary>
		/// Goes to the static DWContainer.SetBgColours, not to this instance's child.
		/// </summary>
		public void SetBgColours(Color color, Color color_2)
		{
			DWContainer.SetBgColours(color, color_2);
		}

		#region IComponents Members

		public IContainer Components
		{
			get { return components; }
		}

		#endregion

		/// <summary>
		/// Uses Controls[0] directly: an empty container throws ArgumentOutOfRangeException, and a
		/// first child that isn't a DWContainer is skipped.
		/// </summary>
		public void UnRegisterDWTabs_Load()
		{
			DWContainer dw = Controls[0] as DWContainer;
			if (dw != null)
			{
				dw.UnRegisterDWTabs_Load();
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Drops the saved data sets, then disposes the inner DWContainer explicitly unless it
			// reports clear, before the base disposal.
			mPrevDataSets = null;

			if (disposing)
			{
				DWContainer dw = FindDWContainer(this);
				if (dw != null && dw.IsClear() == false)
				{
					dw.Dispose();
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Designer generated code

		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CachableDWContainer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Name = "DataWindowContainerClass";
			this.Size = new System.Drawing.Size(373, 80);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
