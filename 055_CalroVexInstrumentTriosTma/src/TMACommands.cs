namespace CalroVex.InstrumentTriosTma
{
    /// <summary>
    /// Definitions of commands available to the platform user.
    /// </summary>
    public class TMACommands
    {
        /// <summary>Command to run the furnace to a specified temperature.</summary>
        public const string FurnaceAction = "FurnaceAction";
        /// <summary>Command to raise the probe.</summary>
        public const string ProbeUpAction = "ProbeUpAction";
        /// <summary>Command to lower the probe.</summary>
        public const string ProbeDownAction = "ProbeDownAction";
        /// <summary>Command to execute the measurement procedure (trigger a test or exiting standby condition).</summary>
        public const string MeasureAction = "MeasureAction";
        /// <summary>Command to do a Zero deflection.</summary>
        public const string ZeroAction = "ZeroAction";
        /// <summary>Command to run only a temperature tranfer analysis.</summary>
        public const string ResultsManagerTempCalSetTransformation = "ResultsManagerTempCalSetTransformation";
        /// <summary>Command to run only a CTE adjust analysis.</summary>
        public const string ResultsManagerCTECalSetTransformation = "ResultsManagerCTECalSetTransformation";
        /// <summary>
        /// These two names have no summary; as with the others, their string values are the command
        /// identifiers used at runtime.
        /// </summary>
        public const string StopAfterRun = "StopAfterRun";
        /// <summary>
        /// Renaming any of these strings changes which command is matched, so each value must stay
        /// identical to what its consumers look up.
        /// </summary>
        public const string StopAndContinueNext = "StopAndContinueNext";
    }
}
