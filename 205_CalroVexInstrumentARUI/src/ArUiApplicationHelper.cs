/*
 * Gives the application's current instrument as IInstrumentAr, read fresh from
 * ApplicationHelper.AppInstrumentSupport on every access and passed to CheckParameter.ForAsFailure
 * when the cast yields null.
 */
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentARUI
{
  static class ArUiApplicationHelper
  {
    public static IInstrumentAr ActiveInstrument
    {
      get
      {
        IHasInstrument pageInstrument = ApplicationHelper.AppInstrumentSupport;
        IInstrumentAr activeInstrument = pageInstrument.Instrument as CommonComponents.InstrumentAR.IInstrumentAr;
        CheckParameter.ForAsFailure ( activeInstrument , "instrument is IInstrumentAr" );

        return activeInstrument;
      }
    }
  }
}
