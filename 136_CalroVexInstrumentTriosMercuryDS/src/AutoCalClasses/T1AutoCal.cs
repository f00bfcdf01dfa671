/*
 * Runs the automatic T1 calibration. It collects the documents of the results files, fetches the
 * registered T1 transformation and checks that the transformation accepts the files. It then runs
 * a commit-apply transform through the document manager. Success is kept in a private flag rather
 * than in the base CalibrationSuccess. The flag is set whenever the transform returns any
 * documents, without checking whether the calibration was applied, and CanResume reports it.
 */
using System;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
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
    public class T1AutoCal : AutoCal
    {
        /// <summary>
        /// Set only when the transform returns at least one document and never reset, so once true
        /// CanResume keeps returning true for this object's lifetime.
        /// </summary>
        private bool _calibrationSuccess = false;
        public T1AutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid,
            Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService logger = null)
            : base(instrument, executionService, guid, logger)
        {

        }
        public override void DoCalibration()
        {
            TAUtils.NotifyNoDialog(
                NotificationLevel.Info,
                10834,
                string.Format(
                    Resources.AutoCalibration,
                    string.Format(Resources.Analyzing, Resources.TransformationNameT1Calibration)));

            // Without a document-view application there is no document manager to run the
            // transform, so the step returns and the flag stays false.
            IDocViewApp docViewApp = MainApp.App as IDocViewApp;

            if(docViewApp == null)
            {
                TAUtils.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
                return;
            }

            IDocumentManager docManager = docViewApp.DocumentManager;

            List<IAppDoc> listAppDoc = new List<IAppDoc>();

            // Each results file contributes its document, in collection order, to the list the
            // transform receives.
            foreach(InstrumentNodes.ResultsHandler.IResultsFile result in ResultsFiles)
                listAppDoc.Add(result.Doc);

            AutoCalResult analysisResults;
            if(listAppDoc.Count > 0)
            {
                // There is no single- or multi-sample choice here; the lookup always uses the T1
                // type.
                IMercuryTransformationBase transformation =
                    (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation(
                        MercuryDscTransformationTypes.T1);

                if(transformation == null)
                {
                    // A missing registration surfaces as an exception to the caller, not as a
                    // notification.
                    throw new Exception("No T1 Transformation registered with plugin instrument");
                }

                // The cast assumes IMercuryAutoCalSupportedTransformation; analysisResults is not
                // read, and failure messages use LastResult.
                if(((IMercuryAutoCalSupportedTransformation)transformation).CanTransform(
                    ResultsFiles,
                    out analysisResults))
                {
                    // Uses a literal type string rather than MercuryDscTransformationTypes.T1 with
                    // a suffix; any non-empty returned list counts as success.
                    if(docManager.Transform(listAppDoc, "T1CalibrationTransformation#CommitApply").Count > 0)
                    {
                        _calibrationSuccess = true;
                        TAUtils.NotifyNoDialog(
                            NotificationLevel.Info,
                            10834,
                            string.Format(
                                Resources.AutoCalibration,
                                string.Format(Resources.Successfull, Resources.TransformationNameT1Calibration)));
                    }
                    else
                    {
                        // Empty transform output is reported with code 10830, while rejected input
                        // below uses 10834; both show the localized LastResult.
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
                // With no results files, only an informational notification is sent and the flag
                // stays false.
                TAUtils.NotifyNoDialog(NotificationLevel.Info, 10834, "Auto Cal:T1 calibration \"No results found!\"");
            }
        }

        public override bool DoValidation()
        {
            // There is no verification pass for T1, so validation reports success unconditionally.
            return true;
        }

        public override bool CanResume()
        {
            // Resuming is allowed only after a transform has returned documents.
            return _calibrationSuccess;
        }
    }
}
