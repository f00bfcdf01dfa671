/*
 * Runs the heat flow step of an automatic calibration and decides whether the queue may go on
 * afterwards. DoCalibration applies the registered heat flow transformation to the documents of
 * the collected results files through the host's document manager. It sets CalibrationSuccess from
 * the outcome, and CanResume returns that flag. When the base ContinueCalibration reports failure,
 * ContinueCalibration marks queued tests tied to this calibration's Guid as Incomplete.
 * DoValidation runs on the UI thread, feeds accepted validation files through a baseline
 * calibration transformation and sets CalibrationSuccess to true.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt;
using CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Mercury.General.Transformations;


namespace CalroVex.InstrumentTriosMercurySDT.AutoCalClasses
{
    public class HeatFlowAutoCal : Mercury.General.AutoCalClasses.AutoCal
    {
        public HeatFlowAutoCal(
                        CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrument,
            CalroVex.MercuryCommonExecutionService.IExecutionService executionService,
            Guid guid,
            CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService logger = null)
            : base(instrument, executionService, guid, logger)
        {
        }

        /// <summary>
        /// Passes the base result through unchanged; the extra work only runs when it is false.
        /// Example: PeekTest yields A and B with this Guid, then C with another; A and B become
        /// Incomplete and the loop stops at C.
        /// </summary>
        public override bool ContinueCalibration(IResultsFile resultsFile)
        {
            bool result = base.ContinueCalibration(resultsFile);

            if (result == false)
            {
                // If ContinueCalibration returns false, the heat flow calibration failed for some reason.

                // Set test status = incomplete for all tests requiring Heat Flow Cal
                ITest currentTest = ExecutionService.PeekTest();
                // An empty queue leaves nothing to mark, and false is returned as the base gave
                // it.
                if (currentTest == null)
                {
                    return false;
                }
                // Depends on PeekTest advancing. If it returns the same test again, the loop stops.
                while (currentTest.AutoCalibrationGuid == Guid)
                {
                    currentTest.Status = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Incomplete;
                    NotificationService.LogDebugMessage("Test Status changed to Incomplete from ContinueCalibration method");
                    ITest nextTest = ExecutionService.PeekTest();
                    if (nextTest == null || ReferenceEquals(nextTest, currentTest))
                    {
                        break;
                    }
                    currentTest = nextTest;
                }
            }
            return result;
        }



        public override void DoCalibration()
        {
            CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information,
                10834,
                string.Format(
                    CalroVex.ThermalResources.Properties.Resources.AutoCalibration,
                    string.Format(
                        ThermalResources.Properties.Resources.Analyzing,
                        CalroVex.ThermalResources.Properties.Resources.TransformationNameHeatFlowCalibration)));
                    
            // A non-IDocViewApp host leaves manager null; the step then returns quietly.
            IDocumentManager manager = MainApp.App is IDocViewApp ? ((IDocViewApp)MainApp.App).DocumentManager : null;
            if (manager == null)
            {
                return;
            }
            List<IAppDoc> appDocs = new List<IAppDoc>();
            foreach (IResultsFile results in ResultsFiles)
            {
                // The cast throws for a document that is not an IAppDoc, aborting the step.
                appDocs.Add((IAppDoc)results.Doc);
            }
            AutoCalResult transformationResult = default(AutoCalResult);
            // An empty ResultsFiles skips the lookup and only posts a warning; CalibrationSuccess
            // is left as it was.
            if (appDocs.Count > 0)
            {
                IMercuryTransformationBase heatFlowTransformation = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation(MercurySdtTransformationTypes.HeatFlow);
                if (heatFlowTransformation == null)
                {
                    // An unregistered transformation becomes an exception to the caller, not a
                    // notice.
                    throw new Exception("No Heat Flow Transformation registered with plugin instrument");
                }
                if (((IMercuryAutoCalSupportedTransformation)heatFlowTransformation).CanTransform(ResultsFiles, out transformationResult))
                {
                    // Analyze the selected experiment files
                    
                    if (manager.Transform(appDocs, MercurySdtTransformationTypes.HeatFlow + "#CommitApply").Count > 0)
                    {
                        // The cast assumes the registered heat flow transformation is
                        // SdtMercuryHeatFlowCalTransformation and throws otherwise. InvalidDeltaT,
                        // read after the transform has run, turns an otherwise successful
                        // transform into a failure with its own message, and CalibrationSuccess
                        // false then makes CanResume return false.
                        if (((SdtMercuryHeatFlowCalTransformation)heatFlowTransformation).InvalidDeltaT == true)
                        {
                            CalroVex.Utils.MainAppNotify.NotifyDialog(
                                    CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                                    10834,
                                    string.Format(
                                        ThermalResources.Properties.Resources.AutoCalFailed, CalroVex.ThermalResources.Properties.Resources.DeltaTEmptyValuesGreaterThanSapphire));
                            CalibrationSuccess = false;
                            return;
                        }
                        // Only this path sets the flag true; the failure dialogs in the else
                        // branches leave CalibrationSuccess untouched, so CanResume returns its
                        // earlier value there.
                        CalibrationSuccess = true;
                        CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                                CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information,
                                10834,
                                string.Format(
                                    CalroVex.ThermalResources.Properties.Resources.AutoCalibration,
                                    string.Format(
                                        ThermalResources.Properties.Resources.Successfull,
                                        CalroVex.ThermalResources.Properties.Resources.TransformationNameHeatFlowCalibration)));
                    }                    
                    else
                    {
                        CalroVex.Utils.MainAppNotify.NotifyDialog(
                                    CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                                    10830,
                                    string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalFailed, CalroVex.ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(((CalroVex.Mercury.General.Transformations.IMercuryAutoCalSupportedTransformation)heatFlowTransformation).LastResult)));
                    }
                }
                else
                {
                    CalroVex.Utils.MainAppNotify.NotifyDialog(
                        CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                        10834,
                        string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalFailed, CalroVex.ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(((CalroVex.Mercury.General.Transformations.IMercuryAutoCalSupportedTransformation)heatFlowTransformation).LastResult)));
                }
            }
            else
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                    CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                    10834,
                    "Auto Cal:Heat Flow calibration \"No results found!\"");
            }
        }


        public override bool DoValidation()
        {
            // When called off the UI thread, the method re-runs itself on the UI thread through
            // InvokeForUI and returns that call's result cast to bool.
            if (MainApp.App.InvokeRequiredForUI)
            {
                return (bool)MainApp.App.InvokeForUI(() => DoValidation());
            }
            // Set before any work, so CanResume returns true after validation whatever the
            // calibration step left in the flag.
            CalibrationSuccess = true;
            List<IResultsFile> ValidationFile = new List<IResultsFile>();
            SdtMercuryBaselineCalTransformation baselinecal = new SdtMercuryBaselineCalTransformation();
            // Each validation file is tested alone, so one unsuitable file is dropped without
            // rejecting the others; the accepted ones are then transformed together in a single
            // call.
            foreach (IResultsFile f in ValidationFiles)
            {
                if (baselinecal.CanTransform(new List<IResultsFile>() { f }))
                {
                    ValidationFile.Add(f);
                }
            }
            if (ValidationFile.Count > 0)
            {
                int ignoreMe;
                // The int output of Transform is discarded, and the method returns true whatever
                // the transform's outcome.
                baselinecal.Transform(ValidationFile, out ignoreMe);

            }
            return true;
        }

        /// <summary>
        /// Mirrors CalibrationSuccess: false after an invalid delta T, true after a committed
        /// transform or a validation run.
        /// </summary>
        public override bool CanResume()
        {
            return CalibrationSuccess;
        }
    }
}
