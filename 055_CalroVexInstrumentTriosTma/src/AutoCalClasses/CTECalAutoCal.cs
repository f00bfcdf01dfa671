/*
 * Runs the automatic CTE calibration over the collected results files by passing their documents
 * to the transformation registered as "CTECalSetTransformation" and reporting the outcome through
 * MainAppNotify. IsReadyToAnalyze uses the test returned by ExecutionService.PeekTest and the
 * number of results files to decide whether analysis may start. DoCalibration needs the main
 * application to be an IDocViewApp, checks the transformation with CanTransform, and only then
 * commits it through the document manager.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Common;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.InstrumentTriosTma.AutoCalClasses
{
    public class CTECalAutoCal : AutoCal
    {
        public CTECalAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid, INotificationService logger= null)
            : base(instrument, executionService, guid, logger)
        {
        }

        public override bool CancelOnError
        {
            get { return false; }
        }

        public override void DoCalibration()
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Information, StringCodes.BaseMessageForSurNotificationServiceMessages, string.Format(ThermalResources.Properties.Resources.AutoCalibration, string.Format(ThermalResources.Properties.Resources.Analyzing, ThermalResources.Properties.Resources.CTECalibration)));
            // Without an IDocViewApp there is no document manager to run the transformation, so
            // the step only writes a debug message and returns without telling the user anything.
            var app = MainApp.App as IDocViewApp;
            if (app == null)
            {
                MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
                return;
            }

            var docMgr = app.DocumentManager;
            var list = new List<IAppDoc>();
            
            foreach (var resultsFile in ResultsFiles)
            {
                list.Add((IAppDoc)resultsFile.Doc);
            }

            AutoCalResult result;

            if (list.Count>0)
            {
                // The lookup uses the registered name, and docMgr.Transform below runs that same
                // name with "#CommitApply" appended, so the two strings must change together.
                var transformation = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation("CTECalSetTransformation");
                if (transformation == null)
                {
                    throw new Exception("No CTE Transformation registered with plugin instrument");
                }
                // CanTransform is given the results files themselves, not the document list. When
                // it refuses, nothing is transformed and its LastResult supplies the error text.
                // The out result is not read here.
                if (((IMercuryAutoCalSupportedTransformation)transformation).CanTransform(ResultsFiles, out result))
                {
                    // A non-empty collection from Transform counts as success. An empty one is
                    // reported as a failure, using the transformation's LastResult.
                    if (docMgr.Transform(list, "CTECalSetTransformation#CommitApply").Count > 0)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Information, StringCodes.BaseMessageForSurNotificationServiceMessages, string.Format(ThermalResources.Properties.Resources.AutoCalibration, string.Format(ThermalResources.Properties.Resources.Successfull, ThermalResources.Properties.Resources.CTECalibration)));
                    }
                    else
                    {
                        MainAppNotify.NotifyDialog(NotificationLevel.Error, StringCodes.BaseMessageForSurNotificationServiceMessages, string.Format(ThermalResources.Properties.Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)transformation).LastResult)));
                    }
                }
                else
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.Error, StringCodes.BaseMessageForSurNotificationServiceMessages, string.Format(ThermalResources.Properties.Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)transformation).LastResult)));
                }
            }
            else
            {
                // Reached only when ResultsFiles is empty, so no transformation is looked up and
                // no dialog appears.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Information, StringCodes.BaseMessageForSurNotificationServiceMessages, "Auto CTE calibration \"No results found!\"");
            }
        }

        public override bool DoValidation()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Ready means at least one results file and either no running test, or a running test
        /// whose AutoCalibrationGuid differs from this instance's Guid. For example, with two
        /// results files and this calibration's own test still running, the answer is false until
        /// that test finishes.
        /// </summary>
        public override bool IsReadyToAnalyze
        {
            get
            {
                var runningtest = ExecutionService.PeekTest();
                if ((runningtest == null)
                    && (ResultsFiles.Count > 0 ))
                {
                    return true;
                }

                if ((runningtest != null)
                    && (runningtest.AutoCalibrationGuid != Guid) //it's not a autocal test
                    && (ResultsFiles.Count > 0))
                {
                    return true;
                }

                return false;
            }
        }
    }
}
