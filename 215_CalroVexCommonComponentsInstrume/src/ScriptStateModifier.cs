namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Enumerated script state values 
    /// 
    /// Project         : Ares
    /// 
    /// File            : IScriptStateModifier.cs
    /// </summary>

    public enum ScriptStateModifier
    {

        /// <summary>
        /// Values are fixed numbers shared with the script side.
        /// </summary>
        Normal = 0,       // started, not in a wait, or normally processing

        /// <summary>
        /// Soft wait that may be skipped.
        /// </summary>
        CanSkip = 1,       // a soft wait, can generate skip event, skips if enabled

        /// <summary>
        /// Acquisition may be cut short.
        /// </summary>
        CanAcqAbort = 2,   // the in-acq terminator continue, soft wait, put into post acq

        /// <summary>
        /// Wait that cannot be skipped.
        /// </summary>
        InScriptWait = 3, // not in a soft wait at run time

        /// <summary>
        /// Was skipped out of a soft wait.
        /// </summary>
        InSkip = 4,  // in a soft wait and skipped out of

        /// <summary>
        /// Acquisition cut short, post acquisition running.
        /// </summary>
        InAcqAbort = 5,    // in terminator continue, soft wait and post acq'ing now

        /// <summary>
        /// Delay may be skipped.
        /// </summary>
        CanDelaySkip = 6,  // can do: magnet, planets, temp soak, min visc, 

        /// <summary>
        /// May hold at the next wait.
        /// </summary>
        CanHold = 7,      // can be set for next soft wait following current




    };

}
