namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary> Enumeration of the two bearing modes </summary>
    public enum BearingMode
    {
        /// <summary>
        /// Stiff is 0, so default(BearingMode) is Stiff, not Unknown.
        /// </summary>
        Unknown = -1,
        Stiff,
        Soft
    }
}
