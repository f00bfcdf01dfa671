namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Enumerated script wait type values 
    /// 
    /// Project         : Ares
    /// 
    /// File            : IScriptWaitType.cs
    /// </summary>

    public enum ScriptWaitType
    {

        /// <summary>
        /// Fixed numbers matched by script state.
        /// </summary>
        None = 0,           // started, not in a wait, or normally processing

        /// <summary>
        /// Gap load done.
        /// </summary>
        GapLoadDone = 1,    // gap preload

        /// <summary>
        /// Oscillation point.
        /// </summary>
        OscPt = 2,         // acq'ing

    };


}
