/*
 * Search over a DataSet supplied to Init: callers read the original set and its filter and result
 * columns, run AND or OR searches with SearchFilter arrays, narrow results with ModifyFilter, and
 * call ResetData.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search
{
    public interface IDataSetSearch
    {
        void Init(DataSet ds);
        DataSet GetOrigDataSet();
        String[] GetFilterColumns();
        String[] GetResultColumns();
        object DoAndSearch(SearchFilter[] Inputs);
        System.Data.DataView DoAndSearchActive(SearchFilter[] Inputs);
        object[] DoOrSearch(SearchFilter[] Inputs, string[] orSearchFields, string orSearchString, string strFormatSeperator, bool blnOnlyActiveRows, bool populateSeq);

        DataView GetEmptyDataSet();

        /// <summary>
        /// modalityKeys defaults to null, so a two-argument call binds to this overload rather than
        /// the single-key one.
        /// </summary>
        void ModifyFilter(decimal resourseTypeKey, List<decimal> spsCodeKeys, 
            List<decimal> modalityKeys = null);

        void ModifyFilter(decimal resourseTypeKey);
        void ResetData();
    }
}
