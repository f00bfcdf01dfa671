/*
 * Runs the weight calibration step of an automatic calibration. DoCalibration applies the
 * registered weight transformation to the documents of the collected results files through the
 * host's document manager. It sets CalibrationSuccess to true only when the transform returns
 * items, and CanResume reports that flag. When the base ContinueCalibration reports failure,
 * ContinueCalibration marks the queued tests sharing this calibration's Guid as Incomplete.
 * DoValidation has no analysis and always passes.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt;
using CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Mercury.General.Transformations;


namespace CalroVex.InstrumentTriosMercurySDT.AutoCalClasses
{
    public class WeightAutoCal : Mercury.General.AutoCalClasses.AutoCal
    {
        public WeightAutoCal(
            CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrument,
            CalroVex.MercuryCommonExecutionService.IExecutionService executionService,
            Guid guid,
            CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService logger = null)
            : base(instrument, executionService, guid, logger)
        {
        }

        /// <summary>
        /// Passes the base result back unchanged; only a false result triggers the marking.
        /// Example: if PeekTest yields A and B with this Guid and then C with another, A and B
        /// become Incomplete and the loop ends at C.
        /// </summary>
        public override bool ContinueCalibration(IResultsFile resultsFile)
        {
            bool result = base.ContinueCalibration(resultsFile);

            if (result == false)
            {
                // If ContinueCalibration returns false, the weight calibration failed for some reason.

                // Set test status = incomplete for all tests requiring Weight Cal
                ITest currentTest = ExecutionService.PeekTest();
                // With nothing queued, there is nothing to mark, and false is returned directly.
                if (currentTest == null)
                {
                    return false;
                }
                while (currentTest.AutoCalibrationGuid == Guid)
                {
                    currentTest.Status = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Incomplete;
                    NotificationService.LogDebugMessage("Test Status changed to Incomplete from ContinueCalibration method");
                    // Progress relies on PeekTest yielding the next test on each call; the loop
                    // ends at a null or at the first test with a different Guid.
                    currentTest = ExecutionService.PeekTest();
                    if (currentTest == null)
                    {
                        break;
                    }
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
                        CalroVex.ThermalResources.Properties.Resources.TransformationNameWeightCalibration)));

            // Unlike the baseline step, a host that is not IDocViewApp leaves manager null. The
            // step then returns quietly without running the transform.
            IDocumentManager manager = MainApp.App is IDocViewApp ? ((IDocViewApp)MainApp.App).DocumentManager : null;
            if (manager == null)
            {
                return;
            }
            List<IAppDoc> appDocs = new List<IAppDoc>();
            foreach (IResultsFile results in ResultsFiles)
            {
                // Each Doc must be an IAppDoc, or the cast throws and the step is aborted.
                appDocs.Add((IAppDoc)results.Doc);
            }
            AutoCalResult transformationResult = default(AutoCalResult);
            // No documents means a warning notice only; CalibrationSuccess keeps its earlier
            // value, so CanResume may still return false.
            if (appDocs.Count > 0)
            {
                IMercuryTransformationBase weightTransformation = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation(MercurySdtTransformationTypes.Weight);
                if (weightTransformation == null)
                {
                    // An unregistered weight transformation is thrown to the caller rather than
                    // reported as a notice.
                    throw new Exception("No Weight Transformation registered with plugin instrument");
                }
                // CanTransform judges the raw results files; a rejection shows a critical dialog
                // with LastResult, and no transform is run.
                if (((IMercuryAutoCalSupportedTransformation)weightTransformation).CanTransform(ResultsFiles, out transformationResult))
                {
                    // Analyze the selected weight calibration experiment file

                    if (manager.Transform(appDocs, MercurySdtTransformationTypes.Weight + "#CommitApply").Count > 0)
                    {
                        // This is the only place the step sets the flag true; neither failure
                        // branch sets it false.
                        CalibrationSuccess = true;
                        CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                                               CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information,
                                               10834,
                                               string.Format(
                                                   CalroVex.ThermalResources.Properties.Resources.AutoCalibration,
                                                   string.Format(
                                                       ThermalResources.Properties.Resources.Successfull,
                                                       CalroVex.ThermalResources.Properties.Resources.TransformationNameWeightCalibration)));
                    }
                    else
                    {
                        // The transform ran but returned nothing; LastResult supplies the
                        // localized reason in the dialog.
                        CalroVex.Utils.MainAppNotify.NotifyDialog(
                                                CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                                                10830,
                                                string.Format(
                                                    CalroVex.ThermalResources.Properties.Resources.AutoCalFailed,
                                                     CalroVex.ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(((CalroVex.Mercury.General.Transformations.IMercuryAutoCalSupportedTransformation)weightTransformation).LastResult)));
                    }

                }

                else
                {
                    CalroVex.Utils.MainAppNotify.NotifyDialog(
                        CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                        10834,
                        string.Format(
                            CalroVex.ThermalResources.Properties.Resources.AutoCalFailed,
                            CalroVex.ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(((CalroVex.Mercury.General.Transformations.IMercuryAutoCalSupportedTransformation)weightTransformation).LastResult)));

                }
            }
            else
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                    CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                    10834,
                    "Auto Cal:Weight calibration \"No results found!\"");
            }
        }


        /// <summary>
        /// Reflects only the DoCalibration outcome; no other member of this class changes
        /// CalibrationSuccess.
        /// </summary>
        public override bool CanResume()
        {
            return CalibrationSuccess;
        }

        public override bool DoValidation()
        {
            // No verification analysis for the mercury weight calibration.
            return true;
        }

    }
}
