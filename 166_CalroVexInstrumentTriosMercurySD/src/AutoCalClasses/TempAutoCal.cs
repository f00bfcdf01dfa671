/*
 * Runs the temperature calibration step of an automatic calibration and manages the verification
 * tests queued after it. DoCalibration applies the registered temperature calibration
 * transformation to the documents of the collected results files through the host's document
 * manager and reports the outcome. DoValidation runs the SDT temperature and enthalpy verification
 * on the validation files and stores the result in lastVerificationResult, which CanResume reads:
 * a pass removes this calibration's remaining verification tests through CleanUpQueue.
 * ContinueCalibration also clears them when a validation run ends with no status or an error
 * status, and IsReadyToAnalyze decides when enough results have been gathered.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.General.ResultValidations;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt;
using CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Mercury.General.Transformations;


namespace CalroVex.InstrumentTriosMercurySDT.AutoCalClasses
{
    public class TempAutoCal : Mercury.General.AutoCalClasses.AutoCal
    {
        /// <summary>
        /// Written only by DoValidation, including Cancelled when it throws, and read by CanResume;
        /// before the first validation it holds the enum's default value.
        /// </summary>
        private CalroVex.ThermalCommon.Calibration.AutoCalResult lastVerificationResult;

        public TempAutoCal(
            CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrument,
            CalroVex.MercuryCommonExecutionService.IExecutionService executionService,
            Guid guid,
            CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService logger = null)
             : base(instrument, executionService, guid, logger)
        {
        }


        /// <summary>
        /// Always false for this step, whatever the outcome; the property has no state behind it.
        /// </summary>
        public override bool CancelOnError
        {
            get
            {
                return false;
            }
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
                        CalroVex.ThermalResources.Properties.Resources.Calibration)));

            // Without a document-view host there is no manager, so the step logs a debug note and
            // returns.
            CalroVex.Utils.IDocViewApp app = CalroVex.Utils.MainApp.App as CalroVex.Utils.IDocViewApp;
            if (app == null)
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
                return;
            }
            CalroVex.Utils.IDocumentManager manager = app.DocumentManager;
            System.Collections.Generic.List<CalroVex.Utils.IAppDoc> appDocs = new System.Collections.Generic.List<CalroVex.Utils.IAppDoc>();
            foreach (IResultsFile results in ResultsFiles)
            {
                appDocs.Add((CalroVex.Utils.IAppDoc)results.Doc);
            }
            CalroVex.ThermalCommon.Calibration.AutoCalResult transformationResult = default(CalroVex.ThermalCommon.Calibration.AutoCalResult);
            // With no documents, the transformation lookup is skipped and only an informational
            // "no results" notice is posted.
            if (appDocs.Count > 0)
            {
                CalroVex.Mercury.General.Transformations.IMercuryTransformationBase tempTransformation = (CalroVex.Mercury.General.Transformations.IMercuryTransformationBase)CalroVex.CommonComponents.Analysis.AnalysisManager.Instance.GetTransformation(MercurySdtTransformationTypes.TempCal);
                if (tempTransformation == null)
                {
                    throw new Exception("No TEMPERATURE Transformation registered with plugin instrument");
                }
                // CanTransform checks the raw results files; when it rejects them the transform is
                // not attempted and the else branch shows the failure.
                if (((IMercuryAutoCalSupportedTransformation)tempTransformation).CanTransform(ResultsFiles, out transformationResult))
                {
                    // Analyze the selected experiment files
                    if (manager.Transform(appDocs, MercurySdtTransformationTypes.TempCal + "#CommitApply").Count > 0)
                    {
                        // The success notice is posted as soon as the manager returns items,
                        // before LastResult is checked. Example: a transform that commits but
                        // leaves LastResult other than Pass shows the success notice and then a
                        // critical failure dialog.
                        CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                                            CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information,
                                            10834,
                                            string.Format(
                                                CalroVex.ThermalResources.Properties.Resources.AutoCalibration,
                                                string.Format(ThermalResources.Properties.Resources.Successfull, CalroVex.ThermalResources.Properties.Resources.Calibration)));
                        if (((IMercuryAutoCalSupportedTransformation)tempTransformation).LastResult != AutoCalResult.Pass)
                        {
                            CalroVex.Utils.MainAppNotify.NotifyDialog(
                                                    CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                                                    10830,
                                                    string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalFailed, CalroVex.ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(((CalroVex.Mercury.General.Transformations.IMercuryAutoCalSupportedTransformation)tempTransformation).LastResult)));
                        }
                    }
                    else
                    {
                        CalroVex.Utils.MainAppNotify.NotifyDialog(
                                                CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                                                10830,
                                                string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalFailed, CalroVex.ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(((CalroVex.Mercury.General.Transformations.IMercuryAutoCalSupportedTransformation)tempTransformation).LastResult)));
                    }


                }

                else
                {
                    CalroVex.Utils.MainAppNotify.NotifyDialog(
                        CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                        10834,
                        string.Format(
                            CalroVex.ThermalResources.Properties.Resources.AutoCalFailed,
                            CalroVex.ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(((CalroVex.Mercury.General.Transformations.IMercuryAutoCalSupportedTransformation)tempTransformation).LastResult)));

                }
            }
            else
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                    CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information,
                    10834,
                    "Auto Cal:Temperature calibdation \"No results found!\"");
            }
        }

        public override Boolean DoValidation()
        {
            NotificationService.LogDebugMessage("About to start verification analysis on TempCal");
            try
            {
                CalroVex.Mercury.General.ResultValidations.MercuryCalValidator val = new Mercury.General.ResultValidations.MercuryCalValidator();
                // The result maps to three outcomes: Fail is logged and returns false with no
                // dialog; any other non-Pass value also shows a critical dialog and returns false;
                // Pass returns true.
                lastVerificationResult = val.VerifySdtTempEnthalpyCalibration(ValidationFiles);

                if (lastVerificationResult == CalroVex.ThermalCommon.Calibration.AutoCalResult.Fail)
                {
                    NotificationService.LogDebugMessage("Temp cal verification analysis failed result = " + lastVerificationResult.ToString());
                    return false;
                }
                else if (lastVerificationResult != CalroVex.ThermalCommon.Calibration.AutoCalResult.Pass)
                {
                    CalroVex.Utils.MainAppNotify.NotifyDialog(
                        CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                        2511,
                        string.Format(
                            CalroVex.ThermalResources.Properties.Resources.FailedToPerformVerificationAnalysis,
                            ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(lastVerificationResult)));
                    NotificationService.LogDebugMessage("Temp cal verification analysis failed result = " + lastVerificationResult.ToString());
                    return false;
                }
                NotificationService.LogDebugMessage("Temp cal verification success");
            }
            catch (Exception e)
            {
                // An exception counts as a failed validation, so the queued verification tests are
                // kept. Only the inner exception is logged, and it may be null.
                NotificationService.LogDebugMessage("AutoCal verification failed: " + e.InnerException);
                // Storing Cancelled replaces any earlier result, so CanResume does not act on a
                // stale Pass from a previous run.
                lastVerificationResult = CalroVex.ThermalCommon.Calibration.AutoCalResult.Cancelled;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true on every path; its only effect is the queue cleanup. In validation mode a
        /// non-Pass result keeps the remaining verification tests, while Pass removes them through
        /// CleanUpQueue. Outside validation nothing happens.
        /// </summary>
        public override bool CanResume()
        {
            if (IsValidation)
            {
                if (lastVerificationResult != CalroVex.ThermalCommon.Calibration.AutoCalResult.Pass)
                {
                    return true;
                }
                CleanUpQueue();
            }
            return true;
        }


        /// <summary>
        /// Returns the base result unchanged. A resultsFile that is null or not a
        /// ResultsFileMercury skips the status check. When the file's last status is missing or
        /// flagged ErrorEndStatus during validation, this calibration's queued verification tests
        /// are removed, so they do not run after a failed one.
        /// </summary>
        public override bool ContinueCalibration(CalroVex.CommonComponents.ResultsHandler.IResultsFile resultsFile)
        {
            bool result = base.ContinueCalibration(resultsFile);

            //Only deal with resultsfile if its not null
            CalroVex.Mercury.General.ResultsFileMercury file = resultsFile as CalroVex.Mercury.General.ResultsFileMercury;
            if (file == null)
            {
                return result;
            }
            MercuryProcedureStatus status = file.LastStatusInFile;
            if (status == null || status.ErrorEndStatus)
            {
                if (IsValidation)
                {
                    CleanUpQueue();
                }
            }
            return result;
        }


        /// <summary>
        /// Removes queued tests from the front while each is SapphireCal or TempCalVerification and
        /// shares the current test's AutoCalibrationGuid, comparing against
        /// ExecutionService.CurrentTest rather than this object's Guid. Example: a queue of
        /// TempCalVerification, SapphireCal, then a test of another type, all with the current
        /// Guid, loses the first two and stops at the third.
        /// </summary>
        private void CleanUpQueue()
        {
            bool cleanUp = true;
            while (cleanUp)
            {
                // Each pass depends on RemoveTest taking the peeked test off the queue, so that
                // the next PeekTest returns a different one.
                ITest tst = ExecutionService.PeekTest();
                if (tst == null)
                {
                    cleanUp = false;
                    continue;
                }
                if (tst.TestType != MercuryProcedureType.SapphireCal && tst.TestType != MercuryProcedureType.TempCalVerification)
                {
                    cleanUp = false;
                    continue;
                }
                if (tst.AutoCalibrationGuid != ExecutionService.CurrentTest.AutoCalibrationGuid)
                {
                    cleanUp = false;
                    continue;
                }
                ExecutionService.RemoveTest(tst);
            }
        }


        /// <summary>
        /// Never true without collected results. With an empty queue, any results are enough.
        /// Otherwise, results plus a next test from another calibration Guid, or of a different
        /// type than CurrentTest, make it ready; failing those, only a next validation test does.
        /// Example: two results and a next test with a new Guid give true; zero results give false
        /// in every case.
        /// </summary>
        public override bool IsReadyToAnalyze
        {
            get
            {
                ITest nextTest = ExecutionService.PeekTest();
                if (nextTest == null)
                {
                    //We have run the balance of tests, do the rest of the tasks we need to.  Probably validate
                    return ResultsFiles.Count > 0;
                }
                if (nextTest != null)
                {
                    //check for fresh Autocal
                    if (nextTest.AutoCalibrationGuid != Guid && ResultsFiles.Count > 0)
                    {
                        return true;
                    }
                    if (nextTest.TestType != CurrentTest.TestType && ResultsFiles.Count > 0)
                    {
                        return true;
                    }
                }
                return IsValidationTest(nextTest) && ResultsFiles.Count > 0;
            }
        }
    }
}
