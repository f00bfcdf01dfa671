using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalGeneral.Analysis
{
    /// <summary>
    /// Ramp types the thermal analysis factories give the zones they build.
    /// </summary>
    internal static class RampType
    {
        /// <summary>
        /// A TGA temperature ramp (TGAStandardRampType.Ramp).
        /// </summary>
        public const int Ramp = (int)TGAStandardRampType.Ramp;
    }
}
