namespace CalroVex.InstrumentTriosMercuryDSC.AutoCalClasses
{
    using System;
    using System.Collections.Generic;
    using InstrumentMercuryDSC;
    using Mercury.General;
    using Mercury.General.AutoCalClasses;
    using MercuryCommonExecutionService;
    using CommonComponents.ResultsHandler;
    using CommonComponents.Analysis;
    using MercuryCommonTestService;
    using ThermalCommon.Calibration;
    using Thermal.Mercury.InstrumentSupport;
    using CalibrationTransforms;
    using Common.PublicInterfaces.MercuryCommonNotificationService;
    using Mercury.General.Transformations;
    using ThermalResources.Properties;
    using static CalroVex.Utils.MainAppNotify;

    /// <summary>
    /// This calibration Class handles the Tzero auto Calibration 
    /// </summary>
    public class TZeroAutoCal : AutoCal
    {
        /// <summary>Initializes a new instance of the <see cref="TZeroAutoCal" /> class.</summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="executionService">The execution service.</param>
        /// <param name="guid">The auto calibration identifier.</param>
        /// <param name="logger">The notification service.</param>
        public TZeroAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid, INotificationService logger = null) : base(instrument, executionService, guid, logger)
        {
        }

        // Gets a value indicating whether this instance is ready to analyze.
        public override bool IsReadyToAnalyze
        {
            // Readiness depends on whether a queued test remains: with none queued any collected
            // results file is enough, otherwise the rules below decide per user level and test
            // type.
            get
            {
                var nextTest = this.ExecutionService.PeekTest();
                if (nextTest == null)
                {
                    // Should return true if there are results files to transform and test is not running
                    return ResultsFiles.Count > 0;
                }
                else
                {
                    // Operator level and below gets the earlier triggers; higher levels skip
                    // straight to the pan-mode and validation checks.
                    if (Utils.MainApp.App.UserLevel <= Utils.UserLevels.Operator)
                    {
                        // When we have 2 results files (baseline bare and sapphire bare), time to do a TZero
                        if (ResultsFiles.Count >= 2)
                        {
                            // Two files, for example a baseline and a sapphire run, are enough to
                            // analyse regardless of what test is queued next.
                            return true;
                        }

                        // Other than Validation tests we need to do a TZERO Calibration
                        // We do not care how many results files we have
                        if (nextTest != null && nextTest.TestType != MercuryProcedureType.DSC_Standard_TzeroSampleVerification && ResultsFiles.Count > 0)
                        {
                            // Any non-validation test waiting next means a calibration is due now,
                            // even with a single results file.
                            return true;
                        }
                    }

                    // The next test belongs to another auto calibration
                    // and 2 results files exist (baseline pans and sapphire pans)
                    // This is for Pan mode
                    if (nextTest != null && nextTest.AutoCalibrationGuid != Guid && ResultsFiles.Count == 2)
                    {
                        // Exactly two files with the next test owned by a different auto
                        // calibration means this calibration's runs are finished.
                        return true;
                    }

                    // Should return true if there are results files to transform and the test is not running anymore
                    return IsValidationTest(nextTest) && ResultsFiles.Count > 0;
                }
            }
        }

        // We have to override IsReadyToAnalyze and ContinueCalibration of Base class AutoCal
        /// <summary>
        /// Determines whether we want to continue the calibration.
        /// </summary>
        /// <param name="resultsFile">The results file.</param>
        /// <returns>Returns true if we want to continue running a test to get baselines. 
        /// Returns false between the 4 permutations
        /// when we are ready to Analyze the data</returns>
        public override bool ContinueCalibration(IResultsFile resultsFile)
        {
            // The base class decides first; this override only adds side effects when it returns
            // false.
            var cont = base.ContinueCalibration(resultsFile);
            // The only case we WANT is if we are in Baseline bare  
            // i.e. ContinueCalibration() == FALSE then we want to update the test status set by the base class
            if (!cont)
            {
                ITest nextTest = ExecutionService.PeekTest();
                if (nextTest == null)
                {
                    return false;
                }

                // Every queued test still tagged with this calibration's Guid is marked
                // Incomplete. Progress relies on setting the status moving PeekTest on to a
                // different test; if it kept returning the same test this would never end.
                while (nextTest.AutoCalibrationGuid == Guid)
                {
                    nextTest.Status = MercuryTestStatus.Incomplete;
                    NotificationService.LogDebugMessage("Test Status changed to Incomplete from ContinueCalibration method");
                    nextTest = ExecutionService.PeekTest();
                    if (nextTest == null)
                    {
                        break;
                    }
                }
            }

            // The base result is returned unchanged, so the status updates above never alter the
            // answer.
            return cont;
        }

        /// <summary>Does the calibration.</summary>
        public override void DoCalibration()
        {
            NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Alert, 10834, string.Format(Resources.AutoCalibration, string.Format(Resources.Analyzing, Resources.TransformationNameTZeroCalibration)));
            // Null when the app is not a document-view app, and it is dereferenced later without a
            // check.
            var docManager = ((Utils.MainApp.App as Utils.IDocViewApp)?.DocumentManager);

            // This object tells us what conditions are needed to be satisfied to proceed with autocal
            AutoCalResult autoCalResult = default(AutoCalResult);

            if (ResultsFiles.Count > 0)
            {
                string transKey;
                // Multi-sample cells need their own TZero transformation key; picking the wrong
                // one applies the wrong model.
                if (((DSCInstrument)Instrument).IsMultiSample)
                {
                    transKey = MercuryDscTransformationTypes.TZeroMultiSample;
                }
                else
                {
                    transKey = MercuryDscTransformationTypes.TZero;
                }

                var transform = AnalysisManager.Instance.GetTransformation(transKey) as IMercuryTransformationBase;
                if (transform == null)
                {
                    // A missing registration is a configuration error, so it is thrown instead of
                    // being reported as a failed calibration.
                    throw new Exception("No TZERO Transformation registered with plugin instrument");
                }

                // CanTransform fills autoCalResult with the conditions that were not met;
                // LastResult supplies the localized reason when it refuses.
                if (((IMercuryAutoCalSupportedTransformation)transform).CanTransform(ResultsFiles, out autoCalResult))
                {
                    List<object> data = new List<object>();
                    foreach (IResultsFile resultsFile in ResultsFiles)
                    {
                        data.Add(resultsFile);
                    }

                    // The "#CommitApply" suffix on the key requests the transform with
                    // commit-and-apply behaviour.
                    var transformsResults = docManager.Transform(data, transKey + "#CommitApply");
                    if (transformsResults.Count > 0)
                    {
                        CalibrationSuccess = true;
                        foreach (var result in transformsResults)
                        {
                            // Any calibration analysis that was not actually applied fails the
                            // whole run, even if the others succeeded.
                            if ((result as IResultsDoc).Results is ResultsFileMercuryCalAnalysis calAnalysis && !calAnalysis.CalIsApplied)
                            {
                                CalibrationSuccess = false;
                                break;
                            }
                        }

                        if (CalibrationSuccess)
                        {
                            NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Alert, 10834, string.Format(Resources.AutoCalibration, string.Format(Resources.Successfull, Resources.TransformationNameTZeroCalibration)));
                        }
                    }
                    else
                    {
                        NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10830, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)transform).LastResult)));
                    }
                }
                else
                {
                    NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10834, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)transform).LastResult)));
                }
            }
            else
            {
                // An empty results list only warns and leaves CalibrationSuccess untouched.
                NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10834, "Auto Cal:TZero calibration \"No results found!\"");
            }
        }
        /// <summary>
        /// Validation result files are performed for checking the Measures of Accuracy
        /// Does not fix anything, hence is not a Do Auto Calibration.
        /// </summary>
        /// <returns>Continue</returns>
        public override bool DoValidation()
        {
            // On a worker thread the call is re-run on the UI thread and its result is ignored;
            // either way the method returns true.
            if (Utils.MainApp.App.InvokeRequiredForUI)
            {
                Utils.MainApp.App.InvokeForUI<bool>(delegate { return DoValidation(); });
            }
            else
            {
                CalibrationSuccess = true;
                List<IResultsFile> baselineVerfUserFiles = new List<IResultsFile>();
                List<IResultsFile> baselineVerfManufacturingFiles = new List<IResultsFile>();
                BaselineVerificationUserTransformation baselineVerfUser = new BaselineVerificationUserTransformation();
                BaselineVerificationManufacturingTransformation baselineVerfManufacturing = new BaselineVerificationManufacturingTransformation();
                foreach (IResultsFile resultsFile in ValidationFiles)
                {
                    // Each file goes to the user verification first and only falls through to
                    // manufacturing if the user one rejects it; a file neither accepts is skipped.
                    if (baselineVerfUser.CanTransform(new List<IResultsFile> { resultsFile }))
                    {
                        baselineVerfUserFiles.Add(resultsFile);
                    }
                    else if (baselineVerfManufacturing.CanTransform(new List<IResultsFile> { resultsFile }))
                    {
                        baselineVerfManufacturingFiles.Add(resultsFile);
                    }
                }
                if (baselineVerfUserFiles.Count > 0)
                {
                    // The status outputs of both verification transforms are not examined, so
                    // validation never changes CalibrationSuccess from true.
                    baselineVerfUser.Transform(baselineVerfUserFiles, out var statusUser);
                }
                if (baselineVerfManufacturingFiles.Count > 0)
                {
                    baselineVerfManufacturing.Transform(baselineVerfManufacturingFiles, out var statusManufacture);
                }
            }
            return true;
        }

        /// <summary>
        /// Resuming is allowed only after a calibration that was both transformed and applied.
        /// </summary>
        public override bool CanResume() => CalibrationSuccess;
    }
}
