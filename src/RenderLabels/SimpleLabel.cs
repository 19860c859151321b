/*
 * Chart label renderer that shows a double X value to at most two decimals, so 3.456 becomes 3.46.
 */
using System;
using System.Collections;
using Infragistics.UltraChart.Resources;

namespace Velneto.RISr2.DataWindow.DataWindowBase.RenderLabels
{
	class SimpleLabel : IRenderLabel
	{
		public string ToString(Hashtable context)
		{
			object value = context["DATA_VALUE_X"];
			if (value != null && value is double)
			{
				return ((double)value).ToString("#.##");
			}
			return String.Empty;
		}
	}
}
