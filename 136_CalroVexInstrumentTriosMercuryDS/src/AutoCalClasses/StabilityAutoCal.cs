/*
 * Runs a stability verification over the collected results files. When the outcome is Fail or
 * TooFewRuns, it requeues the first results file's test at the top of the execution queue.
 * CalibrationSuccess is set true at the start and is never cleared in this class, so CanResume
 * returns true after any DoCalibration call. Status is reported only through non-dialog
 * notifications.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Utils;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms;
using CalroVex.MercuryCommonExecutionService;
using Common = CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.InstrumentTriosMercuryDSC.AutoCalClasses
{
    public class StabilityAutoCal : AutoCal
    {
        public StabilityAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid)
            : base(instrument, executionService, guid)
        {
        }

        public override void DoCalibration()
        {
            // Set before any checks, so a missing document manager, empty input or rejected input
            // still leaves it true.
            CalibrationSuccess = true;

            // Null when the application is not a document-view application; the whole check is
            // then skipped without any notification.
            IDocumentManager docManager = MainApp.App is IDocViewApp ?
                (MainApp.App as IDocViewApp).DocumentManager : null;

            if (docManager != null  && ResultsFiles.Count > 0)
            {

                List<IAppDoc> listAppDoc = new List<IAppDoc>();

                foreach (IResultsFile result in ResultsFiles)
                    listAppDoc.Add(result.Doc);

                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Info,
                    10834,
                   string.Format("Auto calibration: performing stability check on {0} files", listAppDoc.Count));

                // A fresh instance supplies CanTransform and Type, but the outcome is read
                // afterwards from the static Result property rather than from this instance.
                StabilityVerificationManufacturingTransformation stabilityVer =
                    new StabilityVerificationManufacturingTransformation();

                if (stabilityVer.CanTransform(ResultsFiles))
                {
                    // The returned documents are ignored; the verdict comes only from the static
                    // Result read next.
                    docManager.Transform(listAppDoc, stabilityVer.Type);

                    StabilityVerificationManufacturingTransformation.StabilityVerificationResult result
                        = StabilityVerificationManufacturingTransformation.Result;

                    // Both Fail and TooFewRuns count as failure; any other result ends the step
                    // after the status notification.
                    var isFailure = result ==
                        StabilityVerificationManufacturingTransformation.StabilityVerificationResult.Fail
                        || result ==
                        StabilityVerificationManufacturingTransformation.StabilityVerificationResult.TooFewRuns;

                    MainAppNotify.NotifyNoDialog(
                        NotificationLevel.Info,
                        10831,
                       string.Format("Auto calibration: stability check result: {0}", result));

                    if (isFailure)
                    {
                        // Requires the first results file to be a ResultsFileMercuryDSC; only its
                        // test is requeued, whatever the number of files.
                        ITest scaling = (ResultsFiles[0] as ResultsFileMercuryDSC).TestObject;
                        if (scaling != null)
                        {
                            // Requeues that same test with PushToTop status so the stability run
                            // is repeated.
                            ExecutionService.PushTest(scaling, MercuryTestStatus.PushToTop);
                        }
                    }
                }
                else
                {
                    MainAppNotify.NotifyNoDialog(
                        NotificationLevel.Info,
                        10830,
                       string.Format("Auto calibration: input not valid for stability verification."));
                }
            }
        }

        public override bool DoValidation()
        {
            return true;
        }

        public override bool CanResume()
        {
            // Because DoCalibration sets CalibrationSuccess to true unconditionally, this returns
            // true after every calibration pass.
            return CalibrationSuccess;
        }
    }
}
