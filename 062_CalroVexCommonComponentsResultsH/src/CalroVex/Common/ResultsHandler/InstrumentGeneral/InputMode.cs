namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Indicates what type of input an instrument alert asks for.
    /// </summary>
    public enum InputMode
    {
        /// <summary>
        /// None is -1, so default(InputMode) is String, not None.
        /// </summary>
        None = -1,
        String = 0,
        Float = 1,
        Int = 2,
    }
}
