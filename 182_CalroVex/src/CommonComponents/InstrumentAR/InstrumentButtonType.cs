namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// This enum defines the buttons that are on the front of the instrument such as Trim Gap.
    /// </summary>
    public enum InstrumentButtonType
    {
        /// <summary>
        /// No button
        /// </summary>
        None,

        /// <summary>
        /// Start button
        /// </summary>
        Start,

        /// <summary>
        /// The Stop
        /// </summary>
        Stop,

        /// <summary>
        /// The Trim Gap button
        /// </summary>
        TrimGap
    }
}
