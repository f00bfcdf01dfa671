/*
 * Runs a DTA temperature auto-calibration by passing the single collected results document to the
 * analysis transformation registered as "TgaDtaCalTransformation" and committing it through the
 * application's document manager. IsReadyToAnalyze checks the execution queue and the results file
 * count to decide when DoCalibration may run. DoCalibration reports success or failure through
 * notifications instead of a return value. Validation always passes, and CancelOnError returns
 * true for every instance.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.General.Transformations;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryTGA.AutoCalClasses
{
    internal class DtaAutoCal : AutoCal
    {
        #region Constructor
        public DtaAutoCal(IMercuryInstrument instrument, MercuryCommonExecutionService.IExecutionService executionService, Guid guid, INotificationService logger = null)
            : base(instrument, executionService, guid, logger)
        { }
        #endregion

        #region Public Methods
        public override bool CancelOnError { get { return true; } }

        public override void DoCalibration()
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834, String.Format(Resources.AutoCalibration, String.Format(Resources.Analyzing, Resources.DTASignal)), null);

            // Documents can only be transformed through an IDocViewApp's document manager. Without
            // one, the calibration ends with only a debug message and produces no result.
            if (!(MainApp.App is IDocViewApp docViewApp))
            {
                MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
                return;
            }

            IDocumentManager dm = docViewApp.DocumentManager;
            List<IAppDoc> appDocs = new List<IAppDoc>();
            // Each results file's Doc is cast directly to IAppDoc, so a document of another type
            // throws InvalidCastException here.
            foreach (var resultsFile in ResultsFiles)
            {
                appDocs.Add((IAppDoc)resultsFile.Doc);
            }

            AutoCalResult result = new AutoCalResult();

            // Exactly one results document is accepted. Zero, or two or more, fall through to the
            // failure notification at the end of the method.
            if (appDocs.Count == 1)
            {
                IMercuryTransformationBase transformation = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation("TgaDtaCalTransformation");
                if (transformation == null)
                {
                    throw new Exception("No DTA Transformation registered with plugin instrument");
                }
                else
                {
                    // CanTransform checks the results files first. If it fails, the
                    // transformation's LastResult supplies the localized reason shown to the user.
                    if (transformation.CanTransform(ResultsFiles, out result))
                    {
                        // The "#CommitApply" suffix selects the committing mode of the same
                        // transformation. A non-empty returned list counts as success.
                        var successes = dm.Transform(appDocs, "TgaDtaCalTransformation#CommitApply");
                        if (successes.Count > 0)
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834, String.Format(Resources.AutoCalibration, String.Format(Resources.Successfull, Resources.DTASignal)), null);
                            return;
                        }
                        else
                        {
                            MainAppNotify.NotifyDialog(NotificationLevel.Critical, 10830, String.Format(Resources.AutoCalFailed, ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(transformation.LastResult)), null);
                            return;
                        }
                    }
                    else
                    {
                        MainAppNotify.NotifyDialog(NotificationLevel.Critical, 10834, String.Format(Resources.AutoCalFailed, ThermalCommon.Calibration.AutoCalStates.GetLocalizedAutoCalResult(transformation.LastResult)), null);
                        return;
                    }
                }
            }
            MainAppNotify.NotifyDialog(NotificationLevel.Critical, 10834, "Dta Temp Auto Calibration failed: Not enough result files found.  Expected 2: Found: " + appDocs.Count.ToString());
        }

        /// <summary>
        /// A DTA calibration has no validation run, so there is nothing to check.
        /// </summary>
        public override bool DoValidation()
        {
            return true;
        }
        #endregion

        #region Internal Properties
        public override bool IsReadyToAnalyze
        {
            get
            {   // We need to have the appropriate experiment check done to see if all have been run that need to be run.
                // PeekTest looks at the next queued test without removing it.
                var executingTest = ExecutionService.PeekTest();

                // When nothing is left to run, one collected results file is exactly what
                // DoCalibration needs.
                if (executingTest == null && ResultsFiles.Count == 1)
                {
                    return true;
                }
                // If the queue holds a test whose AutoCalibrationGuid differs from this
                // calibration's Guid, analysis proceeds with whatever files exist instead of
                // waiting.
                if (executingTest != null && executingTest.AutoCalibrationGuid != Guid && ResultsFiles.Count > 0)
                {   // Not the calibration test we were waiting for...don't continue
                    return true;
                }
                return false;
            }
        }
        #endregion
    }
}
