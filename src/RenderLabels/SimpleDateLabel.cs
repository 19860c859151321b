/*
 * Chart label renderer that parses the context's series label as a date and shows it in the
 * current culture's short date pattern. A missing or unparseable label gives an empty string.
 */
using System;
using System.Collections;
using System.Globalization;
using Infragistics.UltraChart.Resources;

namespace Velneto.RISr2.DataWindow.DataWindowBase.RenderLabels
{
	class SimpleDateLabel : IRenderLabel
	{
		public string ToString(Hashtable context)
		{
			string x = context["SERIES_LABEL"] as string;
			if(x != null)
			{
				DateTime oDate;
				if (DateTime.TryParse(x, out oDate))
				{
					return oDate.ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern);
				}
			}
			return String.Empty;
		}
	}
}
