using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
  /// <summary>
  /// Carries the source of the change and the field mapping of the changed control.
  /// </summary>
  public class ChangesMadeEventArgs : EventArgs
  {
    private object mSender;
    private FieldMapping mControlMapping;    

    /// <summary>
    /// Gets the source of the event.
    /// </summary>
    public object Sender
    {
      get { return mSender; }
    }

    public FieldMapping ControlMapping
    {
      get { return mControlMapping;  }
    }

    /// <summary>
    /// A null mapping leaves ControlMapping null.
    /// </summary>
    public ChangesMadeEventArgs(object sender, FieldMapping ctrMapping)
    {
      this.mSender = sender;

      if (ctrMapping != null)
      {
        // Copies the mapping, so handlers that change the copy's setters do not alter the caller's
        // mapping, and later changes to the caller's mapping do not reach the event.
        this.mControlMapping = new FieldMapping(ctrMapping.DataSet, ctrMapping.DataTable, ctrMapping.DataField);
      }
    }
  }

  /// <summary>
  /// Control Field Mapping
  /// </summary>
  public class FieldMapping
  {
    private string mDataSet;
    private string mDataTable;
    private string mDataField;

    /// <summary>
    /// Constructor to map a control to its data set, data table and data field.
    /// </summary>
    /// <param name="aDataSet"></param>
    /// <param name="aDataTable"></param>
    /// <param name="aDataField"></param>
    public FieldMapping(string aDataSet, string aDataTable, string aDataField)
    {
      this.mDataSet = aDataSet;
      this.mDataTable = aDataTable;
      this.mDataField = aDataField;
    }

    /// <summary>
    /// returns Control Data Set
    /// </summary>
    public string DataSet
    {
      get
      {
        return mDataSet;
      }
      set
      {
        mDataSet = value;
      }
    }

    /// <summary>
    /// returns Control Data Table
    /// </summary>
    public string DataTable
    {
      get
      {
        return mDataTable;
      }
      set
      {
        mDataTable = value;
      }
    }

    /// <summary>
    /// returns Control Data Field
    /// </summary>
    public string DataField
    {
      get
      {
        return mDataField;
      }
      set
      {
        mDataField = value;
      }
    }
  }
}
