/*
 * Builds an ArInstrument from the instrument type, IP address text, preferences and user-interface
 * handler, and returns it typed as IInstrumentAr.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public static class ArInstrumentFactory
    {
        public static IInstrumentAr CreateArInstrument(InstrumentType instrumentType, string ipAddressText, IPreferences prefs, IInstrumentArUserInterface handler)
        {
            return new ArInstrument(instrumentType, ipAddressText, prefs, handler);
        }
    }
}
