using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.r2Common.DataGrid;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// Collection editor for grid column styles. When the edited grid sits three parents below a
    /// control exposing a "Host" property, columns are created and destroyed through that designer
    /// host so they become real components; otherwise the base editor behaviour is used.
    /// </summary>
    class CustomColumnStylesCollectionEditor : CollectionEditor
    {
        public CustomColumnStylesCollectionEditor(Type type) : base(type)
        {
        }

        protected override Type[] CreateNewItemTypes()
        {
            // The order of this array is the order of the types offered by the editor's Add
            // drop-down.
            return new Type[]
            {
                typeof(DataGridLinkedControlColumn),
                typeof (DataGridTextBoxColumn), 
                typeof(DataGridImageColumn),
                typeof (DataGridBoolColumn), 
                typeof(DataGridForeignControlColumn)
            };

        }

        protected override void DestroyInstance(object instance)
        {            
            /* This code will only work if IN DESIGN MODE*/
            Control dataWindowControl = Context.Container.Components[0] as Control;
                // The first component is taken to sit three levels below the control that exposes
                // "Host"; if any of these parents is null, a NullReferenceException is thrown
                // here.
                dataWindowControl = dataWindowControl.Parent.Parent.Parent;


            //parent out parent has to have the IDesignerHost for some reason
            PropertyInfo DesignerInterface = dataWindowControl.GetType().GetProperty("Host");

            // No "Host" property means there is no designer to own the component, so the base
            // editor handles removal.
            if (DesignerInterface == null)
            {

                /*This is when we are not in design mode*/
                base.DestroyInstance(instance);
                return;
            }

            IDesignerHost idh = (IDesignerHost)DesignerInterface.GetValue(dataWindowControl, null);

            // The transaction groups the destroy into one undoable designer step; Commit must
            // follow or the change stays pending.
            DesignerTransaction DesignTransaction = idh.CreateTransaction();

            //remove our component
            idh.DestroyComponent(instance as IComponent);

            DesignTransaction.Commit();
        }

        protected override object CreateInstance(Type itemType)
        {
            /* This code will only work if IN DESIGN MODE*/
            Control dataWindowControl = Context.Container.Components[0] as Control;
            // Same three-parent walk as DestroyInstance; both methods must agree on where the host
            // lives.
            dataWindowControl = dataWindowControl.Parent.Parent.Parent;

            //parent out parent has to have the IDesignerHost for some reason
            PropertyInfo DesignerInterface = dataWindowControl.GetType().GetProperty("Host");

            if (DesignerInterface == null)
            {
                return base.CreateInstance(itemType);
            }
                        
            IDesignerHost idh = (IDesignerHost)DesignerInterface.GetValue(dataWindowControl, null);

            DesignerTransaction DesignTransaction = idh.CreateTransaction();
            
            // CreateComponent sites the new column in the designer so it gets a name and is
            // serialized; the cast fails if itemType is not a DataGridColumnStyle.
            DataGridColumnStyle NewColumn = (DataGridColumnStyle)idh.CreateComponent(itemType);
                            
            DesignTransaction.Commit();

            return NewColumn;
        }

        //must be overridden incase you try to copy and paste, or sometimes when you exit the editor this function will be called again,
        //   and must return a NAME for the copied or new item, as it is used in the collection editor as a tool tip
        protected override string GetDisplayText(object value)
        {
            // Casts without checking, so value must be a DataGridColumnStyle. A column with header
            // "Age" shows as "dgcAge".
            string DisplayText = "dgc" + ((DataGridColumnStyle)value).HeaderText;
            return DisplayText;
        }
    }
}
