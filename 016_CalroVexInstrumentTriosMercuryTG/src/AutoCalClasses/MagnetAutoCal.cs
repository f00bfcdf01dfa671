/*
 * Runs the magnet temperature calibration step of an automatic calibration sequence. DoCalibration
 * needs exactly two collected results, turns them into documents and applies the registered
 * magnet-calibration transformation through the document manager. It then reports success or the
 * transformation's LastResult. IsReadyToAnalyze holds analysis back until those two results exist
 * and no magnet test waits at the head of the queue. DoValidation always passes.
 */
namespace CalroVex.InstrumentTriosMercuryTGA.AutoCalClasses {
	using System;
	using System.Collections.Generic;
	using CalroVex.CommonComponents.Analysis;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.Mercury.General;
	using CalroVex.Mercury.General.AutoCalClasses;
	using CalroVex.Mercury.General.CalibrationSummary;
	using CalroVex.Mercury.General.Transformations;
	using CalroVex.MercuryCommonExecutionService;
	using CalroVex.MercuryCommonTestService;
	using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
	using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
	using CalroVex.ThermalCommon.Calibration;
	using CalroVex.ThermalResources.Properties;
	using CalroVex.Utils;
	using CalroVex.Thermal.Mercury.InstrumentSupport;
	using CalroVex.Common.PublicInterfaces.Utils.Enums;

	public class MagnetAutoCal : AutoCal {
		public MagnetAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid, INotificationService logger = null) : base( instrument, executionService, guid, logger) {

		}

		#region IAutoCal Members

		public override bool CancelOnError {
			// Fixed at true, unlike the Curie calibration, which returns false.
			get { return true; }
		}

		public override void DoCalibration() {
			MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (ushort)WarningTraceDefs.Message, string.Format(Resources.AutoCalibration, string.Format(Resources.Analyzing, " Magnet Temperature Calibration")));

			IDocViewApp docViewApp = MainApp.App as IDocViewApp;
			if(docViewApp == null) {
				MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
				return;
			}
			//get Document Manager
			IDocumentManager docMgr = docViewApp.DocumentManager;
			List<IAppDoc> resultFiles = new List<IAppDoc>();
			// Each result must be an IResultsFileMain whose Doc is an IAppDoc, or the casts throw.
			foreach(IResultsFile result in this.ResultsFiles) {
				resultFiles.Add((IAppDoc)((IResultsFileMain)result).Doc);
			}

			AutoCalResult autoCalResult = default(AutoCalResult);
			// Exactly two result files are needed. One or three both lead to the error dialog
			// below, which shows the count found.
			if(resultFiles.Count == 2) {
				IMercuryTransformationBase mercAutoCalSupportedTransform = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation("TGAMagnetCalSetTransformation");
				if(mercAutoCalSupportedTransform == null) {
					throw new Exception("No Magnet Transformation registered with plugin instrument");
				}
                if (((IMercuryAutoCalSupportedTransformation)mercAutoCalSupportedTransform).CanTransform(ResultsFiles, out autoCalResult))
				{
					// A non-empty list from Transform counts as success. An empty one reports the
					// transformation's LastResult.
					if(docMgr.Transform(resultFiles, "TGAMagnetCalSetTransformation#CommitApply").Count > 0) {
						MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (ushort)WarningTraceDefs.Message, string.Format(Resources.AutoCalibration, string.Format(Resources.Successfull, Resources.TemperatureCalibrationTransform)));
					} else {
						MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)WarningTraceDefs.AutoCalibration, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)mercAutoCalSupportedTransform).LastResult)));
					}
				} else {
					// Reached when CanTransform rejects the two results. The same LastResult text
					// is reported under the Message trace code.
					MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)WarningTraceDefs.Message, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)mercAutoCalSupportedTransform).LastResult)));
				}
			} else {
				MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)WarningTraceDefs.Message, "Magnet Temp Auto Calibration failed: Not enough result files found.  Expected 2: Found: " + resultFiles.Count.ToString());
			}
		}

		/// <summary>
		/// A magnet calibration has no validation run, so there is nothing to check.
		/// </summary>
		public override bool DoValidation() {
			return true;
		}

		#endregion IAutoCal Members

		/// <summary>
		/// Ready only with exactly two results and either an empty queue or a next test that is not
		/// a magnet test. For example, two results with another magnet run still queued give false.
		/// Three results give false whatever is queued.
		/// </summary>
		public override bool IsReadyToAnalyze {
			get {
				ITest currentValTest = ExecutionService.PeekTest();
                if (currentValTest == null && ResultsFiles.Count == 2) {
					return true;
				} else if(currentValTest != null && currentValTest.TestType != (MercuryProcedureType)CalroVex.Thermal.Mercury.InstrumentSupport.ExperimentTypeCommon.Magnet && ResultsFiles.Count == 2) {
					return true;
				}
				return false;
			}
		}
	}
}
