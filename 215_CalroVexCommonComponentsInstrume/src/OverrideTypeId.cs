namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Handle overrides of skip flag variable and skip equilibrium state
    /// </summary>
    public enum OverrideTypeId
    {

        /// <summary>
        /// Numbers 1 to 4 line up with SkipTypeId values of the same name.
        /// </summary>
        None = 0,

        /// <summary>
        /// Skip flag.
        /// </summary>
        SkipFlag = 1,

        /// <summary>
        /// Gap stop.
        /// </summary>
        GapStop = 2,

        /// <summary>
        /// Delay.
        /// </summary>
        Delay = 3,

        /// <summary>
        /// Semaphore.
        /// </summary>
        Semaphor = 4,

    };

}
