namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Enumerated skip type of in-wait-condition
    /// 
    /// Project         : Ares
    /// 
    /// File            : ISkipTypeId.cs
    /// </summary>

    public enum SkipTypeId
    {

        /// <summary>
        /// Fixed numbers; SkipFlag matches register 999.
        /// </summary>
        None = 0,           // started, not in a wait, or normally processing

        /// <summary>
        /// Skip flag.
        /// </summary>
        SkipFlag = 1,       // script ref var value = 999 (bool)

        /// <summary>
        /// Gap stop.
        /// </summary>
        GapStop = 2,        // used by limits for safe limits protection

        /// <summary>
        /// Delay skip.
        /// </summary>
        DelaySkip = 3,      // display only across all instr

        /// <summary>
        /// Semaphore.
        /// </summary>
        Semaphor = 4,       // for magnet or planetary trap wait

        /// <summary>
        /// Acquisition abort.
        /// </summary>
        AcqAbort = 5,       // terminator, 'stable' or sync'd on gap, strain, (and follow etc)

        /// <summary>
        /// Arby abort.
        /// </summary>
        ArbyAbort = 6,       // terminator, 'stable' or sync'd on gap, strain, (and follow etc)

    };

 
}
