namespace CalroVex.UIComponents
{
    /// <summary>
    /// Named values for TACollapsiblePanel.Accelerator.
    /// </summary>
    public static class CollapseMethod
    {
        /// <summary>
        /// No extra acceleration: the Accelerator setter raises it to its lowest step.
        /// </summary>
        public const int NONE = 0;
    }
}
