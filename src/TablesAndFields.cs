/*
 * Supplies the dropdown values and schema lookups that data windows need: data set names, the
 * tables of a set, the columns of a table and a column's runtime type. Data set types are found by
 * reflection over the "r2ds" assembly and cached in static fields on first use. The site sets
 * (site-specific lookup, worklist, order list, patient list) are not reflected types and are read
 * from RISDataStore instead. Table and column lists merge custom view entries, store-held
 * extension columns and protocol tables, then add a blank entry and sort. TableNameConverter feeds
 * the property grid from GetDataTablesBySet, using the data set that a FieldInfoProvider in the
 * design container reports for the selected controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Data;
using System.Windows.Forms;

using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Datastore;

using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
	/// <summary>
	/// Offers table names as a fixed dropdown: both overrides return true, so the grid shows only
	/// the returned list and does not accept free text.
	/// </summary>
	public sealed class TableNameConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The instance is a single Control, or an object array when several controls are
			// selected; in the array case the first selected control is kept here only for finding
			// the parent data window.
			System.Windows.Forms.Control control = context.Instance as Control;
			if (control == null)
			{
				if (context.Instance is Object[])
				{
					control = ((Object[])context.Instance)[0] as Control;
				}
			}

			// Only the first FieldInfoProvider found matters, because every path inside the match
			// either breaks out of the loop or returns.
			foreach (System.ComponentModel.Component component in context.Container.Components)
			{
				if (component is FieldInfoProvider)
				{
					string strSetName = null;

					if (context.Instance is Control)
					{
						strSetName = ((FieldInfoProvider) component).GetDataSet((Control) context.Instance);
					}
					else
					{
						//Multi-Selected
						foreach (Object obj in (Object[]) context.Instance)
						{
							string strTmpSet = ((FieldInfoProvider) component).GetDataSet((Control) obj);
							// The first control sets the name and each later one must agree; for
							// controls in "A", "A", "B" the third mismatch resets it to null, so
							// no list is offered.
							if (strSetName == null)
							{
								strSetName = strTmpSet;
							}
							else if (!strSetName.Equals(strTmpSet))
							{
								strSetName = null;
								break;
							}
						}
					}

					// A null or empty set name leaves the loop and ends at the final return null,
					// so the grid gets no standard values.
					if (strSetName == null || strSetName.Length == 0)
					{
						break;
					}
					else
					{
                        String[] dataTablesBySet = TablesAndFields.GetDataTablesBySet(strSetName);
                        if (dataTablesBySet == null) break;


                        List<string> lstTables = new List<string>(dataTablesBySet);


						//Filter if in Local DataWindow 
						if (!Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL))
						{
							// Reached only when Ctrl is not held; holding Ctrl while opening the
							// dropdown shows every table of the set.
							DataWindow parentDataWindow = ControlHelper.FindParentDataWindow(control);

							if (parentDataWindow.Name.StartsWith("LT_") || parentDataWindow.Name.StartsWith("CoreLT_") || parentDataWindow.Name.ToUpper().StartsWith("SITE_CoreLT_".ToUpper()))
							{
								// Everything up to and including the first "LT_" is dropped, so
								// "LT_ORDERS", "CoreLT_ORDERS" and "SITE_CoreLT_ORDERS" all
								// yield "ORDERS".
								string strSubTable = parentDataWindow.Name.Substring(parentDataWindow.Name.ToUpper().IndexOf("LT_") + 3);

								// The list is narrowed to the one derived table only when the set
								// really has it; the narrowed list no longer holds the blank
								// entry.
								if (lstTables.Contains(strSubTable) )
								{
									lstTables = new List<string> ();
									lstTables.Add(strSubTable);
								}
							}
						}

						return new StandardValuesCollection(lstTables.ToArray());
					}
				}
			}

			return null;
		}
	}

	public sealed class TablesAndFields
	{
        /// <summary>
        /// Compared case-sensitively with set names here, and also added as a name in the
        /// GetDataSets list.
        /// </summary>
        public static string SITE_SPECIFIC_LOOKUP_DATASET_NAME = "SiteSpecificLookup";

		/// <summary>
		/// Keyed by the short type name, so lookups into it are case-sensitive.
		/// </summary>
		private static Hashtable mDataSetsHash = null; // stores the Type vs its Name.
		private static string[] mArrDataSet = null; // stores the names of dataset alphabetically.
        /// <summary>
        /// Matched against the upper-cased DataSetName of the data set built in GetDataTablesBySet.
        /// </summary>
        private static string[] protocolCapableDataSets = { "PATIENTDETAIL", "VISITDETAIL", "ORDERDETAIL", "SPSDETAIL", "PPSDETAIL", "REPORTDETAIL", "FINDINGDETAIL", "PATIENTFOLDERDETAIL" };

		/// <summary>
		/// Builds the table list of a set: custom view tables first, then the set's own tables and,
		/// for protocol-capable sets, matching protocol tables. Returns null for a name that is
		/// neither a reflected type nor a known site set.
		/// </summary>
		public static string[] GetDataTablesBySet(string set)
		{
			if (mDataSetsHash == null)
			{
				GetDataSets();
			}

			List<string> tables = new List<string>();

			// Add in anything local
			tables.AddRange(DataWindowBase.CustomDataSet.CustomViewFactory.GetTables(set));

			if (set.Equals(SITE_SPECIFIC_LOOKUP_DATASET_NAME))
			{
				LookupTableControl lookupTableControl = RISDataStore.getInstance().getLookupTableControl();
				foreach (LookupTableControl.LOOKUPTABLE_CONTROLRow controlRow in lookupTableControl.Tables[0].Rows)
				{
					if (controlRow.DATA_SET_NAME.StartsWith("SITE_"))
					{
						tables.Add(controlRow.DATA_SET_NAME);
					}
				}
			}
			else
			{
				// For site sets other than the lookup set this gives null and the name is matched
				// case-insensitively below.
				Type typ = (Type)mDataSetsHash[set];

				DataSet dataset = null;

				if (typ != null)
				{
					dataset = (DataSet)Activator.CreateInstance(typ);
				}

				if (typ == null)
				{
					if (set.ToUpper().Equals("SITEWORKLIST"))
					{
						dataset = ((ServiceWse)RISDataStore.getInstance()).getSiteWorklistSchema();
					}
					else if (set.ToUpper().Equals("SITEORDERLIST"))
					{
						dataset = ((ServiceWse)RISDataStore.getInstance()).getSiteOrderListSchema();
					}
					else if (set.ToUpper().Equals("SITEPATIENTLIST"))
					{
						dataset = RISDataStore.getInstance().getSitePatientListSchema();
					}
					else
					{
						return null;
					}
				}

				foreach (DataTable dataTable in dataset.Tables)
				{
					tables.Add(dataTable.TableName);
				}

                //  hard coded for the protocol capable data sets, add protocol tables if they have a 
                //    main table match
                if (Array.IndexOf(protocolCapableDataSets, dataset.DataSetName.ToUpper()) > -1)
				{
					// get the list of protocol tables
					ProtocolTable lookupData = new ProtocolTable();
					// For protocol-capable sets the protocol lookup is loaded from the store, and
					// each protocol table whose main table is in the set is added once; "SPS/PPS"
					// matches a set with either an SPS or a PPS table.
					RISDataStore.getInstance().loadLookupTable(lookupData);

					foreach (ProtocolTable.PROTOCOL_TABLERow pt in lookupData.PROTOCOL_TABLE.Rows)
					{
						// protocol table MAIN_TABLE_NAME fields may be a composite string,
						//   so only compare 1st element of string - and SPS/PPS
						if (dataset.Tables.Contains(pt.MAIN_TABLE_NAME) ||
							(pt.MAIN_TABLE_NAME == "SPS/PPS" && (dataset.Tables.Contains("PPS") || dataset.Tables.Contains("SPS")))
							)
						{
							if (!tables.Contains(pt.TABLE_NAME))
							{
								tables.Add(pt.TABLE_NAME);
							}
						}
					}
				}
			}

			// Sorting puts the blank entry first, since an empty string orders before any other.
			tables.Add(""); // Add an empty string to the list for blank selection

			tables.Sort();

			return tables.ToArray();
		}


		private static String[] mSiteDataSets = null;

		/// <summary>
		/// The sorted list is built on the first call and the same array object is returned
		/// afterwards, so a caller that changes its elements changes what later callers get.
		/// </summary>
		public static string[] GetSiteTables()
		{
			if (mSiteDataSets == null)
			{
				// just return hard coded list of data tables
				mSiteDataSets = new string[] { 
				"PERSON", "PATIENT", "VISIT", "ORDERS", "REQUESTED_PROCEDURE", "SPS", "PPS", "REPORT", "LOAN",
				"MAMMO_GROUP", "MAMMO_BATCH", "MAMMO_IMPORT", "GUARANTOR", "NEXT_OF_KIN", "INSURER", "INTERPRETATION", "FINDING",
				"FINDING_RECOMENDATION", "PATHOLOGY", "FINAL_ASSESMENT", "FINAL_RECOMENDATION", 
				"INVENTORY_ITEMS",  "MEDICATION_PATIENT",  "ALLERGY",  "PATIENT_PROBLEM_LIST",  "IMMUNIZATIONS",  "LAB_RESULT",  "MEDICATION_VISIT",  
				"VISIT_PROBLEM_LIST", 
				"PEER_REVIEW", "QA_STUDY_INDIVIDUAL_AUDIT", "PPS_PERSON_REFERENCE", "PROTOCOL_DATA" };

				Array.Sort(mSiteDataSets);
			}
			return mSiteDataSets;
		}


		/// <summary>
		/// Each entry is tested as a "." plus name suffix of a reflected type's full name by
		/// isValidSet.
		/// </summary>
		private static string[] InvalidList = { "AccessControlList" , "DatawindowList" , "DictationList" , "EventDetail" , "LocalLookupTable" , "LookupTableControl" , "PatientList" , "PersonList" , "ReportSchemaDetail" , "ReportSchemaList" , "ReportTemplateDetail" , "ReportTemplateList" , "UserList" , "WorklistCriteria" , "SiteTableDetails" , "" , "" , "" , "" , "" , "" };
		/// <summary>
		/// Returns null for any name missing from the hash, which includes all four site set names.
		/// </summary>
		public static Type GetDataSetTypeFromName( string name )
		{
			if( mDataSetsHash == null )
			{
				GetDataSets();
			}

			if( !mDataSetsHash.Contains( name ) )
			{
				return null;
			}

			return mDataSetsHash[name] as Type;

		}

		/// <summary>
		/// Get the Names of All the Datasets.
		/// </summary>
		public static string[] GetDataSets()
		{
			// Filled once; later calls return the cached sorted array without touching the hash.
			if( mDataSetsHash == null )
			{
				mDataSetsHash = new Hashtable();

				Assembly r2dsAssembly = Assembly.Load("r2ds");

				Type[] allTypes = r2dsAssembly.GetTypes();

				foreach( Type typ in allTypes )
				{
					// Only classes whose direct base is DataSet and whose full name contains
					// ".WebReference." are kept; classes deriving through an intermediate type are
					// skipped.
					if( typ.FullName.Contains( ".WebReference." ) && typ.IsClass && typ.BaseType.Equals(typeof(DataSet)) )
					{
						if (isValidSet(typ))
							mDataSetsHash[typ.Name] = typ;
					}
				}

                // Five extra slots hold exactly the four site names and one blank: with 10
                // reflected sets the array has 15 entries, indices 0–9 for types, 10–13 for site
                // names and 14 for "".
                mArrDataSet = new string[mDataSetsHash.Count + 5]; // leave extra null for local DataSets and Site Only Stuff in the next lines

				int iIndex = 0;
				foreach( string strName in mDataSetsHash.Keys )
				{
					mArrDataSet[iIndex++] = strName;
				}

				mArrDataSet[iIndex++] = SITE_SPECIFIC_LOOKUP_DATASET_NAME;
                mArrDataSet[iIndex++] = "SiteWorklist";
                mArrDataSet[iIndex++] = "SiteOrderList";
                mArrDataSet[iIndex++] = "SitePatientList";


				mArrDataSet[iIndex] = "";

				Array.Sort( mArrDataSet );
			}

			return mArrDataSet;
		}


		// Exclude Types for unusable data tables
		private static bool isValidSet(Type typ)
		{
			// Rejects a type when its full name ends in "." followed by any listed name, so a
			// nested or similarly named type in another namespace is excluded as well.
			foreach (string invalid in InvalidList)
			{
				if (typ.FullName.EndsWith("." + invalid))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Get the Fields By The Table Name.
		/// </summary>
		public static string[] GetDataFieldsByTable ( string set, string strTable )
		{
            // Builds the column list of one table, starting from custom view columns and adding
            // the source's columns by set kind; returns null for a null table or an unknown
            // reflected set.
            if (strTable == null) return null;

			bool bIsLookupTable = false;
			List<string> lstFields = new List<string> ();


			lstFields.AddRange(DataWindowBase.CustomDataSet.CustomViewFactory.GetColumns(set, strTable));


			// For the site lookup set the store's lookup table supplies the columns, minus its
			// key, active flag and table name columns.
			if ( set.Equals( SITE_SPECIFIC_LOOKUP_DATASET_NAME ))
			{
				DataSet lookupData = RISDataStore.getInstance().getLookupTable( strTable );

				foreach( DataColumn dc in lookupData.Tables[0].Columns )
				{
					if( dc.ColumnName == DSDetails.LocalLookupTable.LOCAL_LOOKUPTABLE.LOCAL_LOOKUPTABLE_KEYColumn.ColumnName ||
						dc.ColumnName == DSDetails.LocalLookupTable.LOCAL_LOOKUPTABLE.ACTIVEColumn.ColumnName ||
						dc.ColumnName == DSDetails.LocalLookupTable.LOCAL_LOOKUPTABLE.TABLE_NAMEColumn.ColumnName )
					{
						continue;
					}

					lstFields.Add( dc.ColumnName );
				}
			}
			else if( set.ToUpper().Equals( "SITEWORKLIST" ) )
			{
				DataSet davda = (( ServiceWse )RISDataStore.getInstance()).getSiteWorklistSchema();
				// DataTableCollection's indexer gives null for a table name it lacks, so an
				// unknown table here fails on .Columns.
				foreach( DataColumn dc in davda.Tables[ strTable ].Columns )
				{
					lstFields.Add ( dc.ColumnName );
				}
			}
			else if( set.ToUpper().Equals( "SITEORDERLIST" ) )
			{
				DataSet davda = (( ServiceWse )RISDataStore.getInstance()).getSiteOrderListSchema();
				foreach( DataColumn dc in davda.Tables[ strTable ].Columns )
				{
					lstFields.Add ( dc.ColumnName );
				}
			}
			else if( set.ToUpper().Equals( "SITEPATIENTLIST" ) )
			{
				DataSet davda = RISDataStore.getInstance().getSitePatientListSchema();
				foreach( DataColumn dc in davda.Tables[ strTable ].Columns )
				{
					lstFields.Add ( dc.ColumnName );
				}
			}
				// Is a Protocol Table
			else if (RISDataStore.getInstance().IsProtocolTable(strTable))
			{
				// for a protocol let's use the sitetabledetails definitions
				string actualName = strTable.Substring(5);

				// The first five characters of the protocol table name are dropped to get the name
				// used for the site table details; a name shorter than five characters makes
				// Substring throw.
				DataRowView[] siteDetails = RISDataStore.getInstance().getSiteTableDetails(actualName);
				foreach (DataRowView siteDetailRow in siteDetails)
				{
					TablesExtensionsMetaData.VWTABLES_EXTENSIONS_METADATARow row = (TablesExtensionsMetaData.VWTABLES_EXTENSIONS_METADATARow)siteDetailRow.Row;

					lstFields.Add(row.COLUMN_NAME);
			   }
			}
			else
			{
				if( mDataSetsHash == null )
				{
					GetDataSets();
				}

				Type typ = (Type)mDataSetsHash[set];
				
				if( typ == null )
				{
					return null;
				}

				DataSet ds = ( DataSet )Activator.CreateInstance( typ );

				// For a set listed in the lookup control the created instance is replaced by the
				// store's lookup data, and the extension columns below are not added.
				if( IsLookupTable( set ) )
				{
					ds = RISDataStore.getInstance().getLookupTable( set );

					bIsLookupTable = true;
				}

				// A table missing from the set yields null only when no custom columns were found;
				// otherwise the custom columns are returned with the blank entry.
				if( !ds.Tables.Contains( strTable ) )
				{
					if (lstFields.Count == 0)
					{
						return null;
					}
				}
				else 
				{
					foreach (DataColumn dc in ds.Tables[strTable].Columns)
					{
						lstFields.Add(dc.ColumnName);
					}

					// Extension columns from the site table details are added unless their name
					// matches a primary key column of the table.
					if( !bIsLookupTable )
					{
						DataRowView[] siteDetails = RISDataStore.getInstance().getSiteTableDetails( strTable );
						foreach( DataRowView drv in siteDetails )
						{
							TablesExtensionsMetaData.VWTABLES_EXTENSIONS_METADATARow row = ( TablesExtensionsMetaData.VWTABLES_EXTENSIONS_METADATARow )drv.Row;

	                        //  if it is part of primary key don't add it
	                        bool pk = false;
	                        foreach (DataColumn dc in ds.Tables[strTable].PrimaryKey)
	                        {
	                            if (dc.ColumnName == row.COLUMN_NAME) { pk = true;}
	                        }
	                        if (!pk)
	                        {
	                            lstFields.Add(row.COLUMN_NAME);
	                        }
						}
					}
				}
			}

			lstFields.Add( "" );// adding an Empty String. 

			lstFields.Sort();

			return lstFields.ToArray();
		}


		/// <summary>
		/// Case-insensitive match of the set name against every DATA_SET_NAME row of the lookup
		/// control table, fetched from the store on each call.
		/// </summary>
		private static bool IsLookupTable ( string set )
		{
			RISDataStore instance = RISDataStore.getInstance();
			LookupTableControl ltc = instance.getLookupTableControl();

			foreach( LookupTableControl.LOOKUPTABLE_CONTROLRow row in ltc.LOOKUPTABLE_CONTROL )
			{
				if( set.ToUpper().Equals( row.DATA_SET_NAME.ToUpper() ) )
				{
					return true;
				}
			}

			return false;
		}

		
		/// <summary>
		/// Returns the column's runtime type, or null for a blank argument. A set that is neither in
		/// the hash nor a site set makes CreateInstance throw on a null type; an unknown table or
		/// column throws a null reference.
		/// </summary>
		public static Type GetFieldType ( string set, string tab, string col )
		{
            // Null, empty or whitespace-only arguments return null before the hash is loaded.
            if (set == null || set.Trim().Length == 0) return null;
            if (tab == null || tab.Trim().Length == 0) return null;
            if (col == null || col.Trim().Length == 0) return null;

			if( mDataSetsHash == null )
			{
				GetDataSets();
			}

			// Looked up before the site checks; for site set names this is null and is not used.
			Type typ = (Type)mDataSetsHash[set];

			// The site sets have no type in the hash; their tables come from the store, as the
			// dropdowns read them.
			if( set.Equals( SITE_SPECIFIC_LOOKUP_DATASET_NAME ) )
				return RISDataStore.getInstance().getLookupTable( tab ).Tables[0].Columns[col].DataType;

			DataSet ds;
			if( set.ToUpper().Equals( "SITEWORKLIST" ) )
				ds = (( ServiceWse )RISDataStore.getInstance()).getSiteWorklistSchema();
			else if( set.ToUpper().Equals( "SITEORDERLIST" ) )
				ds = (( ServiceWse )RISDataStore.getInstance()).getSiteOrderListSchema();
			else if( set.ToUpper().Equals( "SITEPATIENTLIST" ) )
				ds = RISDataStore.getInstance().getSitePatientListSchema();
			else
				ds = (DataSet)Activator.CreateInstance(typ);

			// Checked after the site branches, so a site set name listed in the lookup control
			// would also be replaced by the store's lookup data.
			if( IsLookupTable( set ) )
			{
				ds = RISDataStore.getInstance().getLookupTable( set );
			}

			// Custom tables are consulted only when the data set lacks the table, so a data set
			// table wins over a custom table of the same name.
			if (!ds.Tables.Contains(tab))
			{
				// Let's look in the Custom Table repository for this
				if (DataWindowBase.CustomDataSet.CustomViewFactory.GetTables(set).Contains(tab))
				{
					DataTable dt = DataWindowBase.CustomDataSet.CustomViewFactory.GetEmptyTable(set, tab);

					return dt.Columns[col].DataType;
				}
			}

			return ds.Tables[tab].Columns[col].DataType;
		}
	}
}
