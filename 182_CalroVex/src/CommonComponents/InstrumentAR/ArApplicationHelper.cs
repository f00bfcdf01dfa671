/*
 * Hands back the application-wide instrument as an ArInstrument, passing the cast result to
 * CheckParameter.ForAsFailure before returning it.
 */
#nullable enable
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal static class ArApplicationHelper
    {
        public static ArInstrument ActiveInstrument
        {
            get
            {
                var instrument = ApplicationHelper.Instrument as ArInstrument;
                CheckParameter.ForAsFailure(instrument!, $"{nameof(instrument)} is {nameof(ArInstrument)}");
                return instrument!;
            }
        }
    }
}
