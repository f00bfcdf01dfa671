using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Limits checks the orthogonal sampling limits ask for.
    /// </summary>
    internal static class ErrorTypes
    {
        /// <summary>
        /// Only the low error limit is checked.
        /// </summary>
        public const uint Minimum = (uint)LimitsRecord.LimitsFlags.LoErr;
    }
}
