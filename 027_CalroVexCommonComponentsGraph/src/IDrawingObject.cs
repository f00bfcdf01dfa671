/*
 * Read-only view of a drawing object: its DrawingObjectType, line and fill colours, line settings,
 * width, transparency, and whether it is a line or can be filled.
 */
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph
{
    public interface IDrawingObject
    {
        DrawingObjectType DrawingType { get; }
        TAColorProperty DrawingObjectLineColor { get; }
        TAColorProperty DrawingObjectFillColor { get; }
        LineSettings LineSettings { get; }
        int DrawingObjectLineWidth { get; }
        int DrawingObjectTransparency { get; }
        bool IsLine { get; }
        bool CanFillObject { get; }
    }
}
