/*
 * Background fill (area, two colours, style) and axis line look (style, width, colour), each with
 * its own change event.
 */
using System;
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGraphBackgroundSettings
	{
	    BackgroundArea BackgroundArea { get; set; }
	    Color BackgroundColor1 { get; set; }
	    Color BackgroundColor2 { get; set; }
	    BackgroundStyle BackgroundStyle { get; set; }

	    GraphLineStyle AxisLineStyle { get; set; }
	    int AxisLineWidth { get; set; }
	    Color AxisLineColor { get; set; }

		event EventHandler BackgroundSettingChanged;
		event EventHandler AxisSettingChanged; 
	}
}
