/*
 * Small axis enums; PointLocationOnAxis is -1, 0 or 1, so its sign gives before, within or after.
 */
namespace CalroVex.CommonComponents.Graph.Axis
{
    public enum AxisPosition
    {
        Outer,
        Inner,
    }

    public enum IncludeOffset
    {
        No,
        Yes,
    }
    
    public enum PointLocationOnAxis
    {
        BeforeAxis = -1,
        WithinAxis = 0,
        AfterAxis = 1,
    }
}
