using CalroVex.CommonComponents.Variables.Graph;

namespace Trios.Graph
{
    /// <summary>
    /// Graph axis indices (GraphAxisDefaultsCollection) by position: X1 is the bottom axis, Y2
    /// the right axis and Y4 the second right axis.
    /// </summary>
    internal static class GraphAxisIndex
    {
        public const int BottomAxis = GraphAxisDefaultsCollection.X1;
        public const int RightAxis = GraphAxisDefaultsCollection.Y2;
        public const int SecondRightAxis = GraphAxisDefaultsCollection.Y4;
    }
}
