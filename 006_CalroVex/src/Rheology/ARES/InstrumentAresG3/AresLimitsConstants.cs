using CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.Rheology.ARES.InstrumentAresG3
{
    // for limits (post validation) -- Note: limits checking comes from "expert" pointers 
    internal static class AresLimitsConstants
    {
        /// <summary>
        /// Displacement limits, used after validation; MinAresDispl is 1e-6 and MaxAresDispl is
        /// 55.0.
        /// </summary>
        internal const double MinAresDispl = 1e-6;
        internal const double MaxAresDispl = 55.0;   // Known to be accurate
        internal const double MaxPressureCellDisplacement = 0.4;
        internal const double MaxOSPDisp = 5e-5;
        internal const double MinOSPDisp = 5e-7;
        internal const double MaxSamplesPerSec = 25e+3;
        /// <summary>
        /// Derived from the sample rate: 1 / 25000 = 4e-5 seconds per sample, so changing
        /// MaxSamplesPerSec changes this too.
        /// </summary>
        internal const double MinSecPerSample = 1.0 / MaxSamplesPerSec;
    }
}
