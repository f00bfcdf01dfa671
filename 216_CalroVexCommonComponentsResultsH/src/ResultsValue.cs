namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Defines the range of enum symbol values returned for queries on special points.
	/// </summary>
    public enum ResultsValueSpecialValue
    {
        /// <summary>
        /// A special value indicating that the column pertaining to this value is
        /// not defined at the given point.
        /// </summary>
        None,
        /// <summary>
        /// A special value indicating that the column pertaining to this value is
        /// undefined at the given point.
        /// </summary>
        Undefined
    }

    /// <summary>
    /// Values of the RunState property for page tabs.
    /// </summary>
    public enum RunningState
    {
        /// <summary>
        /// Nothing has ran on this page.
        /// </summary>
        NotRun,

        /// <summary>
        /// This page is running.
        /// </summary>
        Running,

        /// <summary>
        /// This page has completed successfully at least one time.
        /// </summary>
        Run,

        /// <summary>
        /// This page is not applicable for running in this zone.
        /// </summary>
        NotApplicable
    }

}
