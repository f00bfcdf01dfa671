/*
 * Holds a graph's background fill (area, two colors and style) and its axis line look (style,
 * width and color), with a separate change event for each group.
 */
using System;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IGraphBackgroundSettings
    {
        BackgroundArea BackgroundArea { get; set; }
        System.Drawing.Color BackgroundColor1 { get; set; }
        System.Drawing.Color BackgroundColor2 { get; set; }
        BackgroundStyle BackgroundStyle {get; set;}
        GraphLineStyle AxisLineStyle {set; get;}
        int AxisLineWidth { get; set; }
        System.Drawing.Color AxisLineColor { get; set; }

        event EventHandler BackgroundSettingChanged;
        event EventHandler AxisSettingChanged;
    }
}
