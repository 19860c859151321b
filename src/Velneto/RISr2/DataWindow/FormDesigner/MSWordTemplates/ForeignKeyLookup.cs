using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;

namespace Velneto.RISr2.DataWindow.FormDesigner.MSWordTemplates {
  /// <summary>
  /// This class is the foreign key black box.
  /// 
  /// I grabbed the fk's once for efficiency of calls, and provided this wrapper class to know fks in a
  /// pseudo j2ee way for reuse.  You can take fks from here and keep the initial array tied or reproduce
  /// this collection and populate it with only certain fks if you need to limit the overall set.
  /// 
  /// </summary>
  public class ForeignKeyLookup {
	/// <summary>
	/// This array is used in nuisance methods and to populate the hashmap this class maintains for fks.
	/// 
	/// This array we get from the datastore.  It is metadata and known as FKAdapter.
	/// </summary>
	private FKMetaData[] mFks = null;

	/// <summary>
	/// This hashmap is used in the methods of this class to feed other more useful methods.
	/// 
	/// This was implemented to optimize the lookup for specific fks based on a supplied tablename/columnname pair.
	/// This was taken from the mFks array.
	/// </summary>
	private Hashtable mHashOfFksByTableNameDotColumnName = new Hashtable();
	
	/// <summary>
	/// The constructor.  It loads the fks from the datastore.
	/// 
	/// It will automatically populate the array and the hashmap for you.
	/// </summary>
	public ForeignKeyLookup() {
	  // Loads the metadata once per instance; the getters only read the cached index after this.
	  mFks = RISDataStore.getInstance().getFKMetadata();

	  foreach (FKMetaData fk in mFks) {
		// The key is "table.column". Lookups in the getters build the key the same way, and the
		// comparison is case-sensitive.
		string tableNameDotColumnName = fk.SrcTable + "." + fk.SrcColumn;
	    // Several FKs can share a source column, so each key holds a list instead of a single
	    // entry.
	    if (!mHashOfFksByTableNameDotColumnName.Contains(tableNameDotColumnName)) {
		  mHashOfFksByTableNameDotColumnName[tableNameDotColumnName] = new ArrayList();
		}
	    
		ArrayList fkMetadataElements = mHashOfFksByTableNameDotColumnName[tableNameDotColumnName] as ArrayList;
		fkMetadataElements.Add(fk);
	  }
	}
	
	/// <summary>
	/// Provide it a tablename/columnname and it returns the fks as a collection that apply to the tablename/columnname.
	/// </summary>
	/// <param name="tableName">String</param>
	/// <param name="columnName">String</param>
	/// <returns>List<FKMetaData></returns>
	public List<FKMetaData> getFKs(string tableName, string columnName) {
	  List<FKMetaData> ret = new List<FKMetaData>();

	  string tableNameDotColumnName = tableName + "." + columnName;
	  if (!mHashOfFksByTableNameDotColumnName.Contains(tableNameDotColumnName)) {
		//we don't have a foreign key for the column you specified.
		return ret;
	  }

	  foreach (var fk in (ArrayList)mHashOfFksByTableNameDotColumnName[tableNameDotColumnName]) {
        var fkMetadata = (FKMetaData)fk;
        foreach (string dataSetName in TablesAndFields.GetDataSets()) {
		  // Data sets with an empty name are skipped.
		  if (dataSetName.Length > 0) {
		    foreach (string dataTableName in TablesAndFields.GetDataTablesBySet(dataSetName)) {
              if (!dataTableName.Equals(fkMetadata.DstTable)) {
                continue;
              }
              foreach (string dataFieldDisplayName in TablesAndFields.GetDataFieldsByTable(dataSetName, dataTableName)) {
                // The table match is already assured by the continue above; only the column match
                // decides here.
                if (dataTableName.Equals(fkMetadata.DstTable) && dataFieldDisplayName.Equals(fkMetadata.DstColumn)) {
			      ret.Add(fkMetadata);
                }
              }
            }
          }
        }
      }

	  return ret;
	}

    /// <summary>
	/// Provide it a tablename/columnname and it returns the names of the data sets that hold the columns its fks point to.
	/// </summary>
	/// <param name="tableName">String</param>
	/// <param name="columnName">String</param>
	/// <returns>ArrayList of data set names</returns>
	public ArrayList getDataSetNames(string tableName, string columnName) {
	  ArrayList ret = new ArrayList();

	  string tableNameDotColumnName = tableName + "." + columnName;
	  if (!mHashOfFksByTableNameDotColumnName.Contains(tableNameDotColumnName)) {
		//we don't have a foreign key for the column you specified.
		return ret;
	  }

	  foreach (FKMetaData fk in ((ArrayList)mHashOfFksByTableNameDotColumnName[tableNameDotColumnName])) {
	    foreach (string dataSetName in TablesAndFields.GetDataSets()) {
		  if (dataSetName.Length > 0) {
		    foreach (string dataTableName in TablesAndFields.GetDataTablesBySet(dataSetName)) {
              if (!dataTableName.Equals(fk.DstTable)) {
                continue;
              }
              foreach (string dataFieldDisplayName in TablesAndFields.GetDataFieldsByTable(dataSetName, dataTableName)) {
                if (dataTableName.Equals(fk.DstTable) && dataFieldDisplayName.Equals(fk.DstColumn)) {
			      ret.Add(dataSetName);
                }
              }
            }
          }
        }
      }

	  return ret;
	}

  }
}
