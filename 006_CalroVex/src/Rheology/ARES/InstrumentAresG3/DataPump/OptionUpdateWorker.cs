/*
 * Builds the option text for a results file and, when the file carries an Options object, copies
 * the instrument's DSP command log into its main scalar bucket and passes calScalars.Bucket to
 * SplinePhaseHelper.MoveToOptions. The calibration scalars' state goes to Pending at the start and
 * to Done in a finally block, so it reaches Done even after an error.
 */
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    // Hand off work & allow task to service later.
    internal sealed class OptionUpdateWorker
    {
        private readonly IResultsFile rf;
        private readonly AresCalScalars calScalars;
        private readonly OptionsHelper optHelp;
        private readonly ITartInstrNotify tartNotify;

        internal OptionUpdateWorker(AresCalScalars calScalars,
            IResultsFile rf, ITartInstrNotify tartNotify)
        {
            this.rf = rf;
            this.calScalars = calScalars;

            optHelp = new OptionsHelper();
            this.tartNotify = tartNotify;
        }

        internal void DoWork()
        {
            try
            {
                // Set before any work, so the Pending state covers the whole run.
                calScalars.EOBrisaTotate = AresCalScalars.EOTState.Pending;

                optHelp.BuildOptionText(rf);

                if (rf is IHasOptions hasOptions && hasOptions.Options is Options opts)
                {
                    ScalarBucket scalarBucket = opts.ScalarPool.MainBucket;

                    // The log is stored only when it was retrieved and is non-empty; the scalar is
                    // created on first use and overwritten afterwards.
                    if (calScalars.Tart.GetDSPCommandLog(out string dspCmdLog)
                        && dspCmdLog.Length > 0)
                    {
                        if (!scalarBucket.Contains(TartScalarIds.OptionDSPCmdLog))
                            scalarBucket.Add(TartScalarIds.OptionDSPCmdLog);

                        scalarBucket[TartScalarIds.OptionDSPCmdLog].SetValue(dspCmdLog);
                    }

                    FTRheologyAres.SplinePhaseHelper.MoveToOptions(
                        rf as ResultsFile,
                        calScalars.Bucket);
                }
            }
            catch (System.Exception e)
            {
                // Errors are logged, full trace first and then a short message, and are not
                // rethrown.
                tartNotify.Notify(NotificationLevel.DataDebugMsg, TartInstrError.DataDebugMsg, e.ToString());
                tartNotify.Notify(NotificationLevel.DataDebugMsg, TartInstrError.DataDebugMsg, "OptionsUpdateWorker error: " + e.Message);
            }
            finally
            {
                calScalars.EOBrisaTotate = AresCalScalars.EOTState.Done;
            }
        }
    }
}
