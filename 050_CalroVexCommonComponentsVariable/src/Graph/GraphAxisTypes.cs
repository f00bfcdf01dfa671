namespace CalroVex.CommonComponents.Variables.Graph
{
    /// <summary>
    /// Names of the axis indexes of a GraphAxisDefaultsCollection. The YSeven/YEight mapping onto
    /// the right-hand axes is of our own choosing (no file gives it).
    /// </summary>
    public static class GraphAxisTypes
    {
        public const int XMain = GraphAxisDefaultsCollection.X1;
        public const int YMain = GraphAxisDefaultsCollection.Y1;
        public const int YSeven = GraphAxisDefaultsCollection.Y2;
        public const int YEight = GraphAxisDefaultsCollection.Y3;
    }
}
