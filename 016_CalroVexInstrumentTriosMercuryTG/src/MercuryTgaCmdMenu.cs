using System.Windows;

namespace CalroVex.InstrumentTriosMercuryTGA
{
    /// <summary>
    /// Represent the instrument specific menu commands that are to be applied to a Mercury TGA command panel.
    /// This allows the command panel to be built with specific commands.
    /// Any command not in this list wont be present on the MTGA Command Panel
    /// </summary>
    public class MercuryTgaCmdMenu
    {
        /// <summary>
        /// Command to stop a run after performing a heatCap Calibration (stop and go)
        /// </summary>
        public const string StopAndGo = "HeatCapCal";

        /// <summary>
        /// Command to stop the run after the current step is run only
        /// </summary>
        public const string StopAfterRun = "StopAfterRun";

        /// <summary>
        /// Command to stop the run after the stepType in the current step is run
        /// </summary>
        public const string StopAndContinueNext = "StopAndContinueNext";
    }
}
