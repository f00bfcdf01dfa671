/*
 * Runs the baseline step of an automatic calibration for the SDT instrument. DoCalibration posts
 * an "analyzing" notice and collects the document of each results file held by the base AutoCal
 * class. It then looks up the registered baseline transformation, checks with CanTransform that it
 * accepts those files, and asks the host's document manager to apply it. Each outcome ends in a
 * notice: success, a critical dialog built from the transformation's LastResult, or a "no results"
 * message. DoValidation has no analysis and reports success.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt;
using CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms;
using CalroVex.Mercury.General.Transformations;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosMercurySDT.AutoCalClasses
{
    /// <summary>
    /// Derives from the shared AutoCal base, which receives the instrument, execution service, Guid
    /// and optional logger through the constructor and exposes ResultsFiles to DoCalibration.
    /// </summary>
    public class BaselineAutoCal : CalroVex.Mercury.General.AutoCalClasses.AutoCal
    {
        public BaselineAutoCal(
               CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrument,
               CalroVex.MercuryCommonExecutionService.IExecutionService executionService,
               Guid guid,
               CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService logger = null)
              : base(instrument, executionService, guid, logger)
        {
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
                        CalroVex.ThermalResources.Properties.Resources.DTASignalSetup)));

            // Without a document-view host there is no document manager to run the transform, so
            // the step logs a debug note and returns without any user-facing failure.
            CalroVex.Utils.IDocViewApp app = CalroVex.Utils.MainApp.App as CalroVex.Utils.IDocViewApp;
            if (app == null)
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
                return;
            }
            CalroVex.Utils.IDocumentManager manager = app.DocumentManager;
            System.Collections.Generic.List<CalroVex.Utils.IAppDoc> appDocs = new System.Collections.Generic.List<CalroVex.Utils.IAppDoc>();
            // Each results file must carry a document that is an IAppDoc; any other Doc type makes
            // the cast throw InvalidCastException and aborts the step.
            foreach (IResultsFile results in ResultsFiles)
            {
                appDocs.Add((CalroVex.Utils.IAppDoc)results.Doc);
            }
            CalroVex.ThermalCommon.Calibration.AutoCalResult transformationResult = default(CalroVex.ThermalCommon.Calibration.AutoCalResult);
            // With no documents the transformation is never looked up, so an empty ResultsFiles
            // reaches the informational "no results" notice rather than the exception below.
            if (appDocs.Count > 0)
            {
                // The registry may return null, and casting a null reference does not fail, hence
                // the explicit check that throws to the caller when no baseline transformation is
                // registered.
                CalroVex.Mercury.General.Transformations.IMercuryTransformationBase baselineTransformation = (CalroVex.Mercury.General.Transformations.IMercuryTransformationBase)CalroVex.CommonComponents.Analysis.AnalysisManager.Instance.GetTransformation(MercurySdtTransformationTypes.Baseline);
                if (baselineTransformation == null)
                {
                    throw new Exception("No Baseline Transformation registered with plugin instrument");
                }
                // CanTransform judges the raw results files rather than the documents; its out
                // value is filled, but the failure dialogs below report LastResult instead.
                if (((IMercuryAutoCalSupportedTransformation)baselineTransformation).CanTransform(ResultsFiles, out transformationResult))
                {
                    // Analyze the selected experiment files
                    if (manager.Transform(appDocs, MercurySdtTransformationTypes.Baseline + "#CommitApply").Count > 0)
                    {
                        // Success here means the manager returned at least one item for the type
                        // name with the "#CommitApply" suffix; an empty result takes the else
                        // branch.
                        CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                                              CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information,
                                              10834,
                                              string.Format(
                                                  CalroVex.ThermalResources.Properties.Resources.AutoCalibration,
                                                  string.Format(
                                                      ThermalResources.Properties.Resources.Successfull,
                                                      CalroVex.ThermalResources.Properties.Resources.DTASignalSetup)));
                    }
                    else
                    {
                        // The transform ran but produced nothing, so the user sees a critical
                        // dialog with the localized text of LastResult.
                        CalroVex.Utils.MainAppNotify.NotifyDialog(
                                                CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                                                10830,
                                                string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalFailed, CalroVex.ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(((CalroVex.Mercury.General.Transformations.IMercuryAutoCalSupportedTransformation)baselineTransformation).LastResult)));
                    }
                }
                else
                {
                    // Reached when CanTransform rejects the files, so no transform is attempted.
                    CalroVex.Utils.MainAppNotify.NotifyDialog(
                        CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                        10834,
                        string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalFailed, CalroVex.ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(((CalroVex.Mercury.General.Transformations.IMercuryAutoCalSupportedTransformation)baselineTransformation).LastResult)));

                }
            }
            else
            {
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                    CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information,
                    10834,
                    "Auto Cal:Baseline calibration \"No results found!\"");
            }
        }


        public override bool DoValidation()
        {
            //Do nothing - no verification analysis for mercury baseline
            return true;
        }
    }
}
