/*
 * Verifies a temperature/enthalpy calibration on the multi-sample instrument and reduces the
 * outcome to a boolean. DoValidation passes the inherited ValidationFiles to
 * MultiSampleCalValidator, stores the outcome in the inherited lastVerificationResult, and returns
 * true only for Passed.
 */
using System;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.ResultValidations;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.InstrumentTriosMercuryDSC.AutoCalClasses;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalResources.Properties;


namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.AutoCalClasses
{
    public class TempVerifyAutoCal : TempAutoCal
    {
        public TempVerifyAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid, INotificationService logger = null)
            : base(instrument, executionService, guid, logger)
        {
        }
        /// <summary>
        /// Returns false when the analysis throws or gives a non-Passed result.
        /// </summary>
        public override bool DoValidation()
        {
            NotificationService.LogDebugMessage("About to start verification analysis on TempCal");
            try
            {
                // The result goes into the inherited field rather than a local, so it remains set
                // after this method returns, including on a non-Passed outcome.
                lastVerificationResult = new MultiSampleCalValidator().VerifyTempEnthalpyCalibration(ValidationFiles);
                if (lastVerificationResult != AutoCalResult.Passed)
                {
                    // A plain Failed result is only logged. Any other non-Passed result also shows
                    // a warning dialog, notification id 2511, naming the localized result.
                    if (lastVerificationResult != AutoCalResult.Failed)
                    {
                        MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                            (ushort)2511, string.Format(Resources.FailedToPerformVerificationAnalysis, AutoCalStates.GetLocalizedAutoCalResult(lastVerificationResult)));
                    }
                    NotificationService.LogDebugMessage("Temp cal verification analysis failed result = " + lastVerificationResult.ToString());
                    return false;
                }
                NotificationService.LogDebugMessage("Temp cal verification success");
            }
            catch (Exception exp)
            {
                // Any exception from the analysis is logged with its full text and turned into a
                // false return instead of reaching the caller.
                NotificationService.LogDebugMessage("AutoCal verification failed: " + exp);
                return false;
            }
            return true;
        }
    }

}
