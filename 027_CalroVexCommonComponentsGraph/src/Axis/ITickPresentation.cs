/*
 * How tick marks and labels are drawn: mark style, label style, overlap handling and log label
 * style. As in IAxesCommonSettings, major ticks get FontSettings and minor ticks only a size.
 * GetFont returns a System.Drawing.Font for an outer or other tick at a given size ratio.
 */
using CalroVex.CommonComponents.Graph.PropertyHandling;
using System.Drawing;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface ITickPresentation 
    {
        bool AnyTickLabeling { get; }
        bool LabelAllTicks { get; }
        bool LabelOuterTicksOnly { get; }
        TickLabelOverlapStyle LabelOverlapStyle { get; set; }
        TickLabelStyle LabelStyle { get; set; }
        LogTickLabelStyle LogLabelStyle { get; set; }
        FontSettings MajorTickFont { get; set; }
        int MinorTickFontSize { get; set; }
        bool NoTickLabeling { get; }
        TickMarkStyle Style { get; set; }
        Font GetFont(bool isOuterTick, float fontRatio);
        void ResetToDefaults();
    }
}
