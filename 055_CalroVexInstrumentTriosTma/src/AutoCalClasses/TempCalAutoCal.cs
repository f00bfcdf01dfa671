/*
 * Runs the TMA temperature auto-calibration step and the verification that follows it.
 * DoCalibration gathers the documents of the collected results files and applies the registered
 * temperature-calibration transformation, reporting the outcome through notifications.
 * DoValidation hands the validation files to ValidateTmaTempCal and stores the outcome in
 * _lastVerificationResult, which CanResume reads later to decide whether to clear the queue.
 * ContinueCalibration and CanResume both rely on CleanUpQueue to drop the queued diagnostic runs
 * that belong to the same auto-calibration. IsReadyToAnalyze looks at the next queued test to
 * decide whether enough runs have finished to start analysis.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using static CalroVex.MercuryCommonTestService.ITest;

namespace CalroVex.InstrumentTriosTma.AutoCalClasses
{
    // Temperature Calibration Logic
    public class TempCalAutoCal : AutoCal
    {
        public override bool CancelOnError => false;

        /// <summary>
        /// Outcome of the most recent DoValidation call. CanResume reads it, so DoValidation must
        /// have run before the user resumes. Until then it holds the enum's default value.
        /// </summary>
        private AutoCalResult _lastVerificationResult;

        public TempCalAutoCal(IMercuryInstrument instrument, MercuryCommonExecutionService.IExecutionService executionService, Guid guid, Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService logger = null) :
            base(instrument, executionService, guid, logger)
        {
        }

        public override void DoCalibration()
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834, String.Format(ThermalResources.Properties.Resources.AutoCalibration,
                String.Format(ThermalResources.Properties.Resources.Analyzing, ThermalResources.Properties.Resources.TempCalibration)), null);
            // Analysis runs through the app's document manager. Without an IDocViewApp the step is
            // logged and skipped instead of throwing.
            if (!(MainApp.App is IDocViewApp triosApp))
            {
                MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration", null);
                return;
            }

            IDocumentManager manager = triosApp.DocumentManager;
            // Holds one document per results file, in the same order as ResultsFiles.
            List<IAppDoc> docs = new List<IAppDoc>();
            foreach (IResultsFile file in ResultsFiles)
            {
                docs.Add(file.Doc);
            }

            AutoCalResult rc;

            if (docs.Count > 0)
            {
                // The transformation is looked up by name. A missing registration is thrown as an
                // exception rather than reported through a dialog.
                IMercuryTransformationBase transformBase = AnalysisManager.Instance.GetTransformation("MercuryTempCalSetTransformationTMA") as IMercuryTransformationBase;
                if (transformBase == null)
                {
                    throw new Exception("No TZERO Transformation registered with plugin instrument");
                }

                // CanTransform screens the results files before anything is applied. When it
                // refuses, the failure dialog below takes its text from the transformation's
                // LastResult, not from the out value.
                if (((IMercuryAutoCalSupportedTransformation)transformBase).CanTransform(ResultsFiles, out rc))
                {
                    // Transforms all documents in one call. An empty result list counts as a
                    // failure and leads to the fatal dialog below.
                    var results = manager.Transform(docs, "MercuryTempCalSetTransformationTMA#CommitApply");

                    if (results.Count > 0)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834,
                            String.Format(ThermalResources.Properties.Resources.AutoCalibration,
                                String.Format(ThermalResources.Properties.Resources.Successfull,
                                    ThermalResources.Properties.Resources.TemperatureCalibrationTransform)), null);
                        return;
                    }

                    MainAppNotify.NotifyDialog(NotificationLevel.Fatal, 10830,
                        String.Format(ThermalResources.Properties.Resources.AutoCalFailed,
                            AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)transformBase).LastResult)), null);
                    return;
                }

                MainAppNotify.NotifyDialog(NotificationLevel.Fatal, 10834,
                    String.Format(ThermalResources.Properties.Resources.AutoCalFailed,
                        AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)transformBase).LastResult)), null);
                return;
            }

            // Reached only when ResultsFiles is empty. Nothing is transformed and no dialog is
            // shown.
            MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834, "Auto Cal:Curie calibration \"No results found!\"", null);
        }

        /// <summary>
        /// Returns true only when VerifyTempCalibration reports Success. A ValidationFailed result
        /// gets no popup here, because VerifyTempCalibration has already shown its own result
        /// dialog. Any other failure code is shown as a fatal popup, and every failure is also
        /// written to the debug log.
        /// </summary>
        public override bool DoValidation()
        {
            NotificationService.LogDebugMessage("About to start verification analysis on TempCal");
            try
            {
                ValidateTmaTempCal validate = new ValidateTmaTempCal();
                _lastVerificationResult = validate.VerifyTempCalibration(ValidationFiles);
                if (_lastVerificationResult != AutoCalResult.Success)
                {
                    if (_lastVerificationResult != AutoCalResult.ValidationFailed)
                    {
                        // Send a popup to user
                        MainAppNotify.NotifyDialog(NotificationLevel.Fatal, 2511, string.Format(Resources.FailedToPerformVerificationAnalysis, AutoCalStates.GetLocalizedAutoCalResult(_lastVerificationResult)), null);
                    }

                    // Send an alert to the log
                    NotificationService.LogDebugMessage("Temp cal verification analysis failed result = " + _lastVerificationResult.ToString());
                    return false;
                }
                NotificationService.LogDebugMessage("Temp cal verification success");

            }
            catch (Exception e)
            {
                // An exception here is logged and counts as a failed verification, so the
                // queued verification runs are not cleaned up.
                NotificationService.LogDebugMessage($"AutoCal verification failed: {e.InnerException}");
                _lastVerificationResult = AutoCalResult.Cancelled;
                return false;
            }
            return true;
        }

        // We execute the following logic at the time the user clicks resume from the interrupt dialog.

        public override bool CanResume()
        {
            // Returns true on every path. Its only side effect comes after a passed validation,
            // when it clears the rest of this auto-calibration's queued diagnostic runs so that no
            // further verification runs execute.
            if (IsValidation)
            {
                if (_lastVerificationResult == AutoCalResult.Success)
                {
                    // done so stop
                    CleanUpQueue();
                    return true;
                }
                // try again
                return true;
            }
            return true;
        }

        /// <summary>
        /// Keeps the base result and adds one rule. If a validation run's file ends with no status
        /// or with an error end status, the remaining queued verification runs for this
        /// auto-calibration are removed. Files that are not ResultsFileMercury are passed through
        /// untouched.
        /// </summary>
        public override bool ContinueCalibration(IResultsFile resultsFile)
        {
            bool rc = base.ContinueCalibration(resultsFile);

            // If this is the last experiment result file, then we will want to check the result and
            // if a failure then the next validation test needs to be removed.
            if (!(resultsFile is ResultsFileMercury mercuryResults))
            {
                return rc;
            }

            MercuryProcedureStatus lastStatus = mercuryResults.LastStatusInFile;
            if (lastStatus is null || lastStatus.ErrorEndStatus)
            {
                if (IsValidation)
                {
                    CleanUpQueue();
                }
            }

            return rc;
        }

        /// <summary>
        /// Removes tests from the head of the queue while they are Diagnostic and carry the current
        /// test's AutoCalibrationGuid. It stops at the first test that does not match or when the
        /// queue is empty, so later tests stay queued. Example: a queue of [diagnostic A,
        /// diagnostic A, diagnostic B], where B has another guid, loses its first two entries.
        /// </summary>
        private void CleanUpQueue()
        {
            bool keepLooking = true;
            while (keepLooking)
            {
                MercuryCommonTestService.ITest nextTest = ExecutionService.PeekTest();
                if (nextTest is null)  // if nothing in the queue.
                {
                    keepLooking = false;
                }
                else if ((nextTest.TestType == MercuryProcedureType.Diagnostic)
                         && (nextTest.AutoCalibrationGuid == ExecutionService.CurrentTest.AutoCalibrationGuid))
                {
                    ExecutionService.RemoveTest(nextTest);
                }
                else
                {
                    keepLooking = false;
                }
            }
        }

        // This method should only be called when plan transform has fully completed.
        public override bool IsReadyToAnalyze
        {
            // Analysis needs at least one results file. With files present, it is ready when the
            // queue is empty, when the next test belongs to another auto-calibration, when it has
            // a different test type from the current one, or when it is a validation test.
            // Example: if the next test has the same Guid and type and is not a validation test,
            // the result is false and analysis waits for that run.
            get
            {
                MercuryCommonTestService.ITest peekedTest = ExecutionService.PeekTest();

                if (peekedTest is null)
                {
                    return ResultsFiles.Count > 0;
                }

                if (peekedTest != null && peekedTest.AutoCalibrationGuid != Guid && ResultsFiles.Count > 0)
                {
                    return true;
                }

                if (peekedTest != null && peekedTest.TestType != CurrentTest.TestType && ResultsFiles.Count > 0)
                {
                    return true;
                }

                return IsValidationTest(peekedTest) && ResultsFiles.Count > 0;
            }
        }

    }

}
