/*
 * Grid-line settings of an axis: colour, style, width and pen. GridStyle takes the GridStyles
 * flags, so several grid kinds combine in one value.
 */
using System.Drawing;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface IGridSettings 
    {
        bool AnyGridlines { get; }
        bool ZeroGridLine { get; set; }
        Color GridColor { get; set; }
        GraphLineStyle GridLineStyle { get; set; }
        Pen GridPen { get; }
        bool MajorGridLine { get; set; }
        bool MinorGridLine { get; set; }
        void ResetToDefaults();
        GridStyles GridStyle { get; set; }
        int GridWidth { get; set; }
    }
}
