/*
 * Starts an option update for the given calibration scalars and results file on a separate
 * long-running task and returns at once.
 */
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal static class OptionsUpdateWorker
    {
        #region Static Methods

        internal static void Update(AresCalScalars calScalars,
                                    IResultsFile rf,
                                    ITartInstrNotify tartNotify)
        {
            var optionUpdateWorker = new OptionUpdateWorker(calScalars,
                                                            rf,
                                                            tartNotify);
            // The task is discarded, so callers cannot wait for it, and any exception it throws is
            // not observed here.
            _ = Task.Factory.StartNew(optionUpdateWorker.DoWork,
                                      TaskCreationOptions.LongRunning);
        }

        #endregion Static Methods
    }
}
