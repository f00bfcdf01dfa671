using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.DocumentManagers
{
    /// <summary>
    /// The range of instrument types of backburner (offline) instruments, inclusive. Values of our
    /// own choosing, above every InstrumentType member.
    /// </summary>
    internal static class TAOfficeInstrumentType
    {
        public const InstrumentType TA_BACKBURNER_INSTRUMENT_TYPE = (InstrumentType)2000;
        public const InstrumentType TA_END_BACKBURNER_INSTRUMENT = (InstrumentType)2099;
    }
}
