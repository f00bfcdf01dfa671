namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// A curve point's screen position while a curve is drawn, with where it lies relative to
    /// the clip rectangle.
    /// </summary>
    public class PositionSettings
    {
        public PositionWrapper Position { get; set; }

        public PointRelativePosition RelativePosition { get; set; }
    }
}
