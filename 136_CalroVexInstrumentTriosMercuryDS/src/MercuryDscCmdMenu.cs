// ------------------------- MercuryDscCmdMenu.cs ----------- 
#region Using Directives

#endregion

namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>
    /// Holds three string constants for command menu choices; StopAndGo's value differs from its
    /// name, while the other two values match their names.
    /// </summary>
    public class MercuryDscCmdMenu
    {
        // For heat capacity calibration
        public const string StopAndGo = "HeatCapCal";
        public const string StopAfterRun = "StopAfterRun";
        public const string StopAndContinueNext = "StopAndContinueNext";
    }
}
