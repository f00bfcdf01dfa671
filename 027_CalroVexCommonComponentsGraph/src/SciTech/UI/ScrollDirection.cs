namespace CalroVex.CommonComponents.Graph.SciTech.UI
{
    /// <summary>
    /// Defines the scroll direction of trackbars and scrollbars.
    /// </summary>
    public enum ScrollDirection
    {
        /// <summary>
        /// Denotes the horizontal access on a chart.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Denotes the vertical access on a chart.
        /// </summary>
        Vertical
    }
}
