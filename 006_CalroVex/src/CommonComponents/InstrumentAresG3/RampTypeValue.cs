using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Ramp type values of ARES-G3 ramp steps.
    /// </summary>
    public static class RampTypeValue
    {
        /// <summary>A ramp driven from outside the instrument (the External ramp type).</summary>
        public const int ExternalRamp = (int)OtherRampType.External;
    }
}
