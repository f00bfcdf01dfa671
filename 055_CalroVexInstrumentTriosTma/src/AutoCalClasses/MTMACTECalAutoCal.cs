/*
 * Runs the automatic MTMACTE calibration over the collected results files by passing their
 * documents to the transformation registered as "TmaMTMACTECalTransformation", then reports the
 * outcome through MainAppNotify. DoCalibration needs the main application to be an IDocViewApp,
 * checks the transformation with CanTransform, and only then commits it through the document
 * manager. IsReadyToAnalyze decides from the test returned by ExecutionService.PeekTest and the
 * number of results files whether analysis may start.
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
    public class MTMACTECalAutoCal : AutoCal
    {
        public MTMACTECalAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid, INotificationService logger = null)
            : base(instrument, executionService, guid, logger)
        {
        }

        public override bool CancelOnError
        {
            get { return false; }
        }

        public override void DoCalibration()
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Information, StringCodes.BaseMessageForSurNotificationServiceMessages, string.Format(ThermalResources.Properties.Resources.AutoCalibration, string.Format(ThermalResources.Properties.Resources.Analyzing, ThermalResources.Properties.Resources.MTMACTECalibration)));
            // With no IDocViewApp there is no document manager, so the step logs a debug message
            // and stops without a user-visible result.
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
                // Each Doc is cast to IAppDoc; a Doc of any other type makes the cast throw
                // InvalidCastException.
                list.Add((IAppDoc)resultsFile.Doc);
            }

            AutoCalResult result;

            if (list.Count > 0)
            {
                // The name used here and the "#CommitApply" name passed to docMgr.Transform must
                // stay in step. A missing registration is thrown as an Exception rather than shown
                // as a notification.
                var transformation = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation("TmaMTMACTECalTransformation");
                if (transformation == null)
                {
                    throw new Exception("No MTMACTE Transformation registered with plugin instrument");
                }
                // CanTransform checks the results files before anything is committed. On refusal
                // its LastResult is localized into the error dialog. The out result is not used
                // afterwards.
                if (((IMercuryAutoCalSupportedTransformation)transformation).CanTransform(ResultsFiles, out result))
                {
                    // An empty collection from Transform is treated as a failed commit and
                    // reported with LastResult.
                    if (docMgr.Transform(list, "TmaMTMACTECalTransformation#CommitApply").Count > 0)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Information, StringCodes.BaseMessageForSurNotificationServiceMessages, string.Format(ThermalResources.Properties.Resources.AutoCalibration, string.Format(ThermalResources.Properties.Resources.Successfull, ThermalResources.Properties.Resources.MTMACTECalibration)));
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
                // Reached with no results files; nothing is transformed and no dialog is shown.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Information, StringCodes.BaseMessageForSurNotificationServiceMessages, "Auto CTE calibration \"No results found!\"");
            }
        }

        public override bool DoValidation()
        {
            throw new NotImplementedException();
        }

        public override bool IsReadyToAnalyze
        {
            get
            {
                var runningtest = ExecutionService.PeekTest();
                // With no running test, exactly one results file is required, so zero or two files
                // give false here. With a running test that is not this calibration's own (its
                // AutoCalibrationGuid differs from Guid), any positive count is enough; three
                // files, for example, give true.
                if ((runningtest == null)
                    && (ResultsFiles.Count == 1))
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
