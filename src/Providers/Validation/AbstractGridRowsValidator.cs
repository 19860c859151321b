/*
 * Base for grid validators: Start registers the instance with ValidationFactory, IsSupported
 * accepts any DataGrid, and each subclass supplies Validate.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Data;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Validation {
    public abstract class AbstractGridRowsValidator : IDWValidator {    
        abstract public Object Validate(Control ctr, Object value, List<DataSet> dataItems);
        public void Start(){
            ValidationFactory.Register(this);
        }
        public bool IsSupported(Object obj){
            return obj is DataGrid;
        }
    }
}
