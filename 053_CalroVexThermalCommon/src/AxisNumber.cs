using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.ThermalCommon
{
    /// <summary>
    /// Axis indices of a <see cref="GraphAxisDefaultsCollection"/>, by axis name.
    /// </summary>
    public static class AxisNumber
    {
        public const int X = GraphAxisDefaultsCollection.X1;
        public const int Y1 = GraphAxisDefaultsCollection.Y1;
        public const int Y2 = GraphAxisDefaultsCollection.Y2;
        public const int Y3 = GraphAxisDefaultsCollection.Y3;
    }
}
