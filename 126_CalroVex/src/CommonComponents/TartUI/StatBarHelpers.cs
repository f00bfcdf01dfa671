/*
 * Gives status panels the point monitor of the app's current instrument, cast through
 * IHasInstrument and ITartInstrument again on every read.
 */
using CalroVex.Utils;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.Rheology.ARES.InstrumentAresG3.DataPump;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI
{
  class StatBarHelpers
  {
    internal static DataMonitor DataCounters
    {
      get { return ((ITartInstrument)((IHasInstrument)MainApp.App).Instrument).PointMonitor; }
    }
  }
}
