using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms
{
    /// <summary>
    /// Ramp types the DSC calibration transformations give the zones they build.
    /// </summary>
    internal static class RampType
    {
        /// <summary>
        /// A DSC isothermal step (DSCStandardRampType.Isothermal).
        /// </summary>
        public const int Isothermal = (int)DSCStandardRampType.Isothermal;
    }
}
