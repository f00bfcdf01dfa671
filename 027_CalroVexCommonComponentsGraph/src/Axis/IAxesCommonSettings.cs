/*
 * Font settings shared by axes: label and major-tick fonts as FontSettings, minor ticks by size
 * only.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface IAxesCommonSettings
    {
        FontSettings LabelFont { get; set; }
        FontSettings MajorTickFont { get; set; }
        int MinorTickFontSize { get; set; }
    }
}
