namespace CalroVex.CommonComponents.Variables.Graph
{
    /// <summary>
    /// Axis indexes of a GraphAxisDefaultsCollection under the names the TMA RH results
    /// calculator uses. The quaternary axis carries the X variable (its comments say so); the
    /// mapping of the others onto Y1..Y3 is of our own choosing.
    /// </summary>
    public static class GraphImageYAxisNumEnum
    {
        public const int kQuaternary = GraphAxisDefaultsCollection.X1;
        public const int kSecondary = GraphAxisDefaultsCollection.Y1;
        public const int kTertiary = GraphAxisDefaultsCollection.Y2;
        public const int kQuinary = GraphAxisDefaultsCollection.Y3;
    }

    /// <summary>
    /// Axis indexes under the position names the SA results calculator uses (bottom is the X
    /// axis). The mapping of Right and Second_Left onto Y1 and Y2 is of our own choosing.
    /// </summary>
    public static class GraphAxisPosition
    {
        public const int Bottom = GraphAxisDefaultsCollection.X1;
        public const int Right = GraphAxisDefaultsCollection.Y1;
        public const int Second_Left = GraphAxisDefaultsCollection.Y2;
    }

    /// <summary>
    /// Axis indexes under the names the SDT results calculator and the TMA CTE calibration use
    /// (the CTE view puts its X variable on Left and its Y variable on Right).
    /// </summary>
    public static class GraphAxis
    {
        public const int X = GraphAxisDefaultsCollection.X1;
        public const int Y1 = GraphAxisDefaultsCollection.Y1;
        public const int Left = GraphAxisDefaultsCollection.X1;
        public const int Right = GraphAxisDefaultsCollection.Y1;
    }
}
