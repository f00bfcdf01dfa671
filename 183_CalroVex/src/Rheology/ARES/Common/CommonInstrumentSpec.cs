using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.ARES.Common
{
    /// <summary>
    /// Instrument type values shared by the ARES instruments.
    /// </summary>
    public static class CommonInstrumentSpec
    {
        public static class InstrumentTypes
        {
            /// <summary>The instrument type before the instrument has reported one.</summary>
            public const InstrumentType INSTRUMENT_UNKNOWN = InstrumentType.Unknown;
        }
    }
}
