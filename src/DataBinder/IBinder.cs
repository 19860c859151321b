/*
 * Links bind mappings to controller fields and to data: fields are added or removed per mapping,
 * SetDataToBinder supplies the data, and values are read or set, and rows added or deleted,
 * through the same mappings.
 */
using System;
using System.Collections.Generic;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DataBinder
{
    public interface IBinder
    {
        void AddControllerFieldtoBinder(IBindMappingFormat bindMappingFormat, ControllerBase.ControllerField controllerField);

        void RemoveControllerFieldFromBinder(IBindMappingFormat bindMappingFormat, ControllerBase.ControllerField controllerField);

        List<ControllerBase.ControllerField> GetListOfBindedControllerFields(IBindMappingFormat bindMappingFormat);

        void SetDataToBinder(Object data);

        Object GetValueFromDataAccordingToBindMapping(IBindMappingFormat bindMappingForField);

        /// <summary>
        /// Default values arrive as column-name to value string pairs.
        /// </summary>
        void AddNewRowToTable(IBindMappingFormat tableMapping, Dictionary<string, string> defaultValuesColumnValuePairsList);

        /// <summary>
        /// Rows are addressed by integer position within the mapped table.
        /// </summary>
        void DeleteRowFromTable(IBindMappingFormat tableMapping, int rowPosition);

        Object GetTableFromView(Object view);

        /// <summary>
        /// Takes the current controller field along with the new value for the mapping.
        /// </summary>
        void SetBindingValue(IBindMappingFormat bindMappingFormat, Object newValue, ControllerBase.ControllerField currentControllerField);

        String JSMethodsToAddList(string jScriptStringWithControllerFieldsValues); // This is used for evaluatins js scripts

        /// <summary>
        /// Returns a mapping built from the given mapping, a filter field and a filter value.
        /// </summary>
        IBindMappingFormat UpdateBindMappingFormatForLinkedToTableControllerField(IBindMappingFormat BindMappingFormat,string filterField, String filterValue);
    }
}
