namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// ZeroGapStyle
    /// </summary>
    public enum ZeroGapStyle
    {
        /// <summary>
        /// Indicates a head that does not require a Zero Gap action e.g. Peltier head
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates a head that can perform normal ZeroGaps to find a base point (assume nothing)
        /// </summary>
        Normal = 1,

        /// <summary>
        /// Indicates a head that can perform a good ZeroGap using prompts to raise and lower the head.
        /// </summary>
        Wizard = 2
    }
}
