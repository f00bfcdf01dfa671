namespace CalroVex.InstrumentTriosRuboTGA
{
    /// <summary>
    /// This class contains all commands related to the Rubo models menu
    /// </summary>
    public class RuboTGACmdMenu
    {
        /// <summary>
        /// The constant's name differs from its value, and callers see only the string
        /// "HeatCapCal".
        /// </summary>
        public const string StopAndGo = "HeatCapCal";
        public const string StopAfterRun = "StopAfterRun";
        public const string StopAndContinueNext = "StopAndContinueNext";
    }
}
