/*
 * Runs the automatic heat capacity calibration step for a DSC instrument. It gathers the documents
 * of the collected results files and looks up the single- or multi-sample heat capacity
 * transformation. It checks that the transformation accepts those files, then runs it through the
 * application's document manager. CalibrationSuccess ends true only when the transform returns
 * documents and no calibration-analysis result among them reports the calibration as not applied.
 * Every outcome is reported through notifications, and the sample mode is fixed once at
 * construction.
 */
using System;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Utils;
using ThermalCommon = CalroVex.ThermalCommon.Analysis;
using TAUtils = CalroVex.Utils.MainAppNotify;
using Common = CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using InstrumentNodes = CalroVex.CommonComponents;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Mercury.General.Transformations;
using CalroVex.Mercury.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalCommon;
using System.Collections.Generic;

namespace CalroVex.InstrumentTriosMercuryDSC.AutoCalClasses
{
    public class HeatCapacityAutoCal : AutoCal
    {
        /// <summary>
        /// Read once from the instrument in the constructor; it selects the multi-sample or
        /// single-sample heat capacity transformation type in DoCalibration.
        /// </summary>
        private bool isMultiSample;

        public HeatCapacityAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid,
            Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService logger = null)
            : base(instrument, executionService, guid, logger)
        {
            // The cast requires the instrument to be a DSCInstrument; any other IMercuryInstrument
            // throws InvalidCastException here.
            isMultiSample = ((DSCInstrument)instrument).IsMultiSample;
        }

        public override void DoCalibration()
        {
            TAUtils.NotifyNoDialog(
                NotificationLevel.Info,
                10834,
                string.Format(
                    Resources.AutoCalibration,
                    string.Format(Resources.Analyzing, Resources.TransformationNameCpCal)));

            // Transformations run through the application's document manager, so without a
            // document-view application the step stops early and leaves CalibrationSuccess
            // untouched.
            IDocViewApp docViewApp = MainApp.App as IDocViewApp;

            if(docViewApp == null)
            {
                TAUtils.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
                return;
            }

            IDocumentManager docManager = docViewApp.DocumentManager;

            List<IAppDoc> listAppDoc = new List<IAppDoc>();

            // Each results file contributes its document in collection order; this list is the
            // input to the transform.
            foreach(InstrumentNodes.ResultsHandler.IResultsFile result in ResultsFiles)
                listAppDoc.Add(result.Doc);

            AutoCalResult analysisResults;
            if(listAppDoc.Count > 0)
            {
                string heatCapTransformationType = isMultiSample ? MercuryDscTransformationTypes.HeatCapMultiSample : MercuryDscTransformationTypes.HeatCap;

                IMercuryTransformationBase transformation =
                    (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation(heatCapTransformationType);

                // A missing registration throws instead of notifying, so the caller receives an
                // exception rather than a failure message.
                if(transformation == null)
                {
                    throw new Exception("No HeatCap Transformation registered with plugin instrument");
                }

                // The cast assumes the transformation also implements
                // IMercuryAutoCalSupportedTransformation; analysisResults is not read afterwards,
                // and failure messages use LastResult instead.
                if(((IMercuryAutoCalSupportedTransformation)transformation).CanTransform(
                    ResultsFiles,
                    out analysisResults))
                {
                    // The type is passed with a "#CommitApply" suffix; an empty returned list is
                    // treated as a failed transform.
                    List<IAppDoc> transformResultList =
                        docManager.Transform(listAppDoc, heatCapTransformationType + "#CommitApply");
                    if(transformResultList.Count > 0)
                    {
                        // Starts true and is cleared by the first ResultsFileMercuryCalAnalysis
                        // whose CalIsApplied is false. Results of other types do not affect it.
                        // For example, with two returned documents where only the second is not
                        // applied, it ends false. In that case no notification is raised here.
                        CalibrationSuccess = true;
                        // The foreach casts each returned IAppDoc to IResultsDoc, so an element of
                        // another type throws InvalidCastException.
                        foreach( IResultsDoc resultDoc in transformResultList)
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
                                    string.Format(Resources.Successfull, Resources.TransformationNameCpCal)));
                        }
                    }
                    else
                    {
                        // An empty transform output is shown as an error dialog carrying the
                        // transformation's localized LastResult.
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
                TAUtils.NotifyNoDialog(NotificationLevel.Info, 10834, "Auto Cal:Heat Capacity calibration \"No results found!\"");
            }
        }

        /// <summary>
        /// Heat capacity has no verification pass, so validation always succeeds.
        /// </summary>
        public override bool DoValidation()
        {
            return true;
        }

        public override bool IsReadyToAnalyze
        {
            get
            {
                // Ready only with exactly one results file; zero, two or more files keep it
                // waiting.
                return ResultsFiles.Count == 1;
            }
        }
    }
}
