/*
 * Offers the web method names a DWPopupWithGridWS can choose from, as a closed list. The list is
 * fixed in code, a blank entry and GetModalityRadDose, and does not depend on the edited instance
 * or container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Schema;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters.LookupTablePopulate;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters
{
    class WebMethodConverterForDWPopupWS : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(GetWebMethods());
        }

        /// <summary>
        /// A new ArrayList is built on every call; offering another method means adding another
        /// entry here.
        /// </summary>
        private ICollection GetWebMethods()
        {
            ArrayList sortList = new ArrayList();
            // The blank first entry lets the property be cleared even though the list is
            // exclusive.
            sortList.Add(String.Empty);
            sortList.Add("GetModalityRadDose");
            return sortList;
        }
    }
}
