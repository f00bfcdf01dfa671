/*
 * Runs the automatic temperature calibration and its verification pass. DoCalibration picks the
 * single- or multi-sample temperature transformation, runs a commit-apply transform, and sets
 * CalibrationSuccess only if no calibration-analysis result reports the calibration as not
 * applied. DoValidation runs the temperature and enthalpy verifier over ValidationFiles and stores
 * the outcome in lastVerificationResult, which CanResume reads in validation mode. CleanUpQueue
 * drops leading pull and verification tests of the current auto-calibration from the execution
 * queue. It is called after verification success and when a validation run ends with an error
 * status or none. IsReadyToAnalyze uses the next queued test to decide when collection is
 * finished.
 */
using System;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.General.ResultValidations;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Utils;
using ThermalCommon = CalroVex.ThermalCommon.Analysis;
using TAUtils = CalroVex.Utils.MainAppNotify;
using Common = CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using InstrumentNodes = CalroVex.CommonComponents;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.CommonComponents.ResultsHandler;
using InstrumentNFile = CalroVex.Mercury.General.ResultsFileMercury;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Mercury.General.Transformations;
using CalroVex.Mercury.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalCommon;
using System.Collections.Generic;
using CalroVex.InstrumentMercuryDSC;

namespace CalroVex.InstrumentTriosMercuryDSC.AutoCalClasses
{
    public class TempAutoCal : AutoCal
    {
        /// <summary>
        /// Written by DoValidation and read by CanResume; it holds its default value until a
        /// validation has run.
        /// </summary>
        protected AutoCalResult lastVerificationResult;
        private bool isMultiSample;

        public TempAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid,
            Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService logger = null)
            : base(instrument, executionService, guid, logger)
        {
            // The cast requires a DSCInstrument; the flag chooses between the multi-sample and
            // single-sample temperature transformation types.
            isMultiSample = ((DSCInstrument)instrument).IsMultiSample;
        }

        public override bool CancelOnError
        {
            get
            {
                // Returns false regardless of any state of this object.
                return false;
            }
        }


        public override void DoCalibration()
        {
            TAUtils.NotifyNoDialog(
                NotificationLevel.Info,
                10834,
                string.Format(
                    Resources.AutoCalibration,
                    string.Format(Resources.Analyzing, Resources.TemperatureCalibrationTransform)));

            IDocViewApp docViewApp = MainApp.App as IDocViewApp;

            if(docViewApp == null)
            {
                // Without a document-view application the step returns before any transform,
                // leaving CalibrationSuccess untouched.
                TAUtils.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
                return;
            }

            IDocumentManager docManager = docViewApp.DocumentManager;

            List<IAppDoc> listAppDoc  = new List<IAppDoc>();

            foreach(InstrumentNodes.ResultsHandler.IResultsFile result in ResultsFiles)
                listAppDoc.Add(result.Doc);

            AutoCalResult analysisResults;
            if (listAppDoc.Count > 0)
            {
                string transformationType = isMultiSample ? MercuryDscTransformationTypes.TemperatureMultiSample : MercuryDscTransformationTypes.Temperature;

                IMercuryTransformationBase transformation =
                    (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation(transformationType);

                if (transformation == null)
                {
                    // A missing registration throws to the caller instead of sending a
                    // notification.
                    throw new Exception("No TEMPERATURE Transformation registered with plugin instrument");
                }
                // The cast assumes IMercuryAutoCalSupportedTransformation; analysisResults is not
                // read, and LastResult feeds the failure messages.
                if (((IMercuryAutoCalSupportedTransformation)transformation).CanTransform(
                    ResultsFiles,
                    out analysisResults))
                {
                    // The chosen type is passed with a "#CommitApply" suffix; the returned
                    // documents are checked next.
                    List<IAppDoc> transformResultList =
                        docManager.Transform(listAppDoc, transformationType + "#CommitApply");
                    if(transformResultList.Count > 0)
                    {
                        // Starts true and is cleared by the first ResultsFileMercuryCalAnalysis
                        // with CalIsApplied false; results of other types are ignored.
                        CalibrationSuccess = true;
                        foreach(IResultsDoc resultDoc in transformResultList)
                        {
                            if(resultDoc.Results is ResultsFileMercuryCalAnalysis
                                    && !(resultDoc.Results as ResultsFileMercuryCalAnalysis).CalIsApplied)
                            {
                                CalibrationSuccess = false;
                                break;
                            }
                        }
                        if(CalibrationSuccess)
                        {
                            TAUtils.NotifyNoDialog(
                                NotificationLevel.Info,
                                10834,
                                string.Format(
                                    Resources.AutoCalibration,
                                    string.Format(Resources.Successfull, Resources.TemperatureCalibrationTransform)));
                        }
                        else
                        {
                            // When results came back but were not applied, a fixed message asks
                            // the user to check values instead of showing LastResult.
                            TAUtils.NotifyDialog(
                                NotificationLevel.Error,
                                10830,
                                string.Format(Resources.AutoCalFailed, Resources.CalibrationFailedToApplyCheckValues));
                        }
                    }
                    else
                    {
                        // An empty transform output is reported with code 10830 and the localized
                        // LastResult.
                        TAUtils.NotifyDialog(
                            NotificationLevel.Error,
                            10830,
                            string.Format(
                                Resources.AutoCalFailed,
                                AutoCalStates.GetLocalizedAutoCalResult(
                                    (transformation as IMercuryAutoCalSupportedTransformation).LastResult)));
                    }
                }
                else
                {
                    TAUtils.NotifyDialog(
                        NotificationLevel.Error,
                        10834,
                        string.Format(
                            Resources.AutoCalFailed,
                            AutoCalStates.GetLocalizedAutoCalResult(
                                (transformation as IMercuryAutoCalSupportedTransformation).LastResult)));
                }
            }
            else
            {
                // With no results files, only an informational notification is sent and
                // CalibrationSuccess is not set.
                TAUtils.NotifyNoDialog(NotificationLevel.Info, 10834, "Auto Cal:Temperature calibdation \"No results found!\"");
            }
        }

        public override bool DoValidation()
        {
            NotificationService.LogDebugMessage("About to start verification analysis on TempCal");

            try
            {
                MercuryCalValidator mercuryCalValidator = new MercuryCalValidator();
                // Runs the verifier over the base class's ValidationFiles; the result is kept in
                // the field so that CanResume can act on it later.
                lastVerificationResult = mercuryCalValidator.VerifyTempEnthalpyCalibration(ValidationFiles);
                if (lastVerificationResult != AutoCalResult.Success)
                {
                    // NoResultsFound fails quietly with only a debug log, while any other
                    // non-success result also shows an error dialog with code 2511.
                    if (lastVerificationResult != AutoCalResult.NoResultsFound)
                    {
                        TAUtils.NotifyDialog(NotificationLevel.Error, 2511, string.Format(Resources.FailedToPerformVerificationAnalysis, AutoCalStates.GetLocalizedAutoCalResult(lastVerificationResult)));
                    }

                    NotificationService.LogDebugMessage("Temp cal verification analysis failed result = " + lastVerificationResult);
                    return false;
                }
                NotificationService.LogDebugMessage("Temp cal verification success");
            }
            catch (Exception e1)
            {
                // An exception during verification is logged and returns false, and
                // lastVerificationResult no longer reports success.
                lastVerificationResult = AutoCalResult.NoResultsFound;
                NotificationService.LogDebugMessage("AutoCal verification failed: " + e1);
                return false;
            }
            return true;
        }

        public override bool CanResume()
        {
            // In validation mode it returns true for both outcomes. After a successful
            // verification, CleanUpQueue runs first to remove the queued follow-up tests of this
            // calibration.
            if (IsValidation)
            {
                //is ok to resume if not validation success since on validation success
                //queue already contains a the next pull test
                if (lastVerificationResult != AutoCalResult.Success)
                    return true;
                else
                {
                    CleanUpQueue();
                    return true;
                }
            }
            else
            {
                // In calibration mode, resuming is allowed only if DoCalibration left
                // CalibrationSuccess true.
                return CalibrationSuccess;
            }
        }

        public override bool ContinueCalibration(InstrumentNodes.ResultsHandler.IResultsFile resultsFile)
        {
            // The base class decides the return value; this override only adds queue cleanup and
            // never changes retVal.
            bool retVal = base.ContinueCalibration(resultsFile);
            InstrumentNFile result = resultsFile as InstrumentNFile;
            // Files that are not ResultsFileMercury skip the status check entirely.
            if (result == null)
            {
                return retVal;
            }

            MercuryProcedureStatus lastStatus = result.LastStatusInFile;
            // A missing last status counts the same as an error end; the queue is cleaned only
            // during validation.
            if( lastStatus == null || lastStatus.ErrorEndStatus)
            {
                if (IsValidation)
                {
                    CleanUpQueue();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Removes queued tests only while the head of the queue is a StandardPull or
        /// SingleRunTempEnthalpyVerification test sharing the current test's AutoCalibrationGuid.
        /// It stops at an empty queue or at the first test that fails either condition. For
        /// example, the queue [Pull(same guid), Verify(same guid), Pull(other guid)] loses its
        /// first two entries and keeps the third.
        /// </summary>
        private void CleanUpQueue()
        {
            bool cleanRunning = true;
            while(cleanRunning)
            {
                // The queue is peeked again after each removal, so the new head is examined on the
                // next pass.
                ITest test = ExecutionService.PeekTest();
                if (test == null)
                {
                    cleanRunning = false;
                    continue;
                }
                if (test.TestType == MercuryProcedureType.StandardPull || test.TestType == MercuryProcedureType.SingleRunTempEnthalpyVerification)
                {
                    // The comparison uses ExecutionService.CurrentTest's guid, not this object's
                    // Guid, so CurrentTest must be non-null whenever a matching-type test is
                    // queued.
                    if (test.AutoCalibrationGuid == ExecutionService.CurrentTest.AutoCalibrationGuid)
                    {
                        ExecutionService.RemoveTest(test);
                        continue;
                    }
                }
                cleanRunning = false;

            }
        }

        public override bool IsReadyToAnalyze
        {
            get
            {
                // Every branch needs at least one results file. With a test queued, analysis is
                // ready when that test belongs to another auto-calibration, differs in type from
                // CurrentTest, or passes IsValidationTest. For example, a queued test with the
                // same Guid and type that is not a validation test returns false, so collection
                // continues.
                ITest test = ExecutionService.PeekTest();
                if (test == null)
                {
                    // An empty queue means no further runs will arrive, so any collected results
                    // are enough.
                    return ResultsFiles.Count > 0;
                }
                else if (test != null && test.AutoCalibrationGuid != Guid && ResultsFiles.Count > 0)
                {
                    // The next queued test belongs to a different auto-calibration, so this
                    // calibration's runs are finished.
                    return true;
                }
                else if (test != null && (test.TestType != CurrentTest.TestType) && ResultsFiles.Count > 0)
                {
                    // The test is from the same calibration but of a different type than
                    // CurrentTest, which also ends this batch.
                    return true;
                }
                else return IsValidationTest(test) && ResultsFiles.Count > 0;
            }
        }
    }
}
