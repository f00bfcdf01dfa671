namespace CalroVex.CommonComponents.Graph.SciTech.UI.Plots
{
    
    /// <summary>
    /// Defines the possible axis types of plots/graphs based on how
    /// the DefaultAxisType is assigned.
    /// </summary>
    public enum AxisType
    {
        /// <summary>
        /// Axis has not been assigned
        /// </summary>
        None            = -1,
        /// <summary>
        /// Denotes the x axis.
        /// </summary>
        X               = 0,
        /// <summary>
        /// Denotes the y axis.
        /// </summary>
        Y               = 1
    }
}
