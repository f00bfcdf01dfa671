/*
 * Cursor image kinds; None and Line are both 0, so Anchor is 1.
 */
namespace CalroVex.CommonComponents.Graph.Cursor
{
    public enum GraphCursorImageType
    {
        None = 0, // backwards compatibility
        Line = 0,
        Anchor,
        Rotate,
        Analysis,
        VdownTriangle,
        PointMarker,
        LeftRight,
        UpDown
    }
}
