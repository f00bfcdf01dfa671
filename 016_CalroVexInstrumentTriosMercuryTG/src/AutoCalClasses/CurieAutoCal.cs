/*
 * Runs the Curie-point temperature calibration step of an automatic calibration sequence, then
 * checks its verification runs. DoCalibration turns the collected results into documents and
 * applies the registered temperature-calibration transformation to them through the document
 * manager. DoValidation sends the validation files to a calibration validator and keeps the
 * outcome in _lastVerificationResult for CanResume to read. CanResume and ContinueCalibration both
 * call CleanUpQueue to drop the remaining queued Curie tests of this calibration. IsReadyToAnalyze
 * looks at the head of the execution queue to decide whether analysis can start.
 */
namespace CalroVex.InstrumentTriosMercuryTGA.AutoCalClasses {
	using System;
	using System.Collections.Generic;
	using CalroVex.CommonComponents.Analysis;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.Mercury.General;
	using CalroVex.Mercury.General.AutoCalClasses;
	using CalroVex.Mercury.General.CalibrationSummary;
	using CalroVex.Mercury.General.ResultValidations;
	using CalroVex.Mercury.General.Transformations;
	using CalroVex.MercuryCommonExecutionService;
	using CalroVex.MercuryCommonTestService;
	using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
	using CalroVex.ThermalCommon.Analysis;
	using CalroVex.ThermalCommon.Calibration;
	using CalroVex.ThermalResources.Properties;
	using CalroVex.Utils;
	using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
	using CalroVex.Thermal.Mercury.InstrumentSupport;
	using CalroVex.Common.PublicInterfaces.Utils.Enums;

	public class CurieAutoCal : AutoCal {
		/// <summary>
		/// Outcome of the latest DoValidation. It is set to Cancelled when validation throws, and
		/// CanResume reads it.
		/// </summary>
		AutoCalResult _lastVerificationResult;

		/// <summary>
		/// Initializes a new instance of the CurieAutoCal
		/// </summary>
		/// <param name="instrument">Instrument interface of the owning EC</param>
		/// <param name="executionService">Execution service of the owning EC</param>
		public CurieAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid, INotificationService logger = null) : base( instrument, executionService, guid, logger) {

		}

		#region IAutoCal Members

		/// <summary>
		/// Fixed at false, whereas the magnet calibration returns true.
		/// </summary>
		public override bool CancelOnError {
			get { return false; }
		}

		public override void DoCalibration() {
			MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (ushort)WarningTraceDefs.Message, string.Format(Resources.AutoCalibration, string.Format(Resources.Analyzing, Resources.CalExperimentListTitleCurie)));
			IDocViewApp docViewApp = MainApp.App as IDocViewApp;
			if(docViewApp == null) {
				MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
				return;
			}
			//get Document Manager
			IDocumentManager docMgr = docViewApp.DocumentManager;
			// Each collected result must be an IResultsFileMain whose Doc is an IAppDoc, or the
			// casts here throw.
			List<IAppDoc> resultFiles = new List<IAppDoc>();
			foreach(IResultsFile result in this.ResultsFiles) {
				resultFiles.Add((IAppDoc)((IResultsFileMain)result).Doc);
			}

			AutoCalResult autoCalResult = default(AutoCalResult);
			// One or more result files are accepted. With none, only a debug message is written.
			if (resultFiles.Count > 0) {
				IMercuryTransformationBase mercAutoCalSupportedTransform = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation("TGATempCalSetTransformation");
				if(mercAutoCalSupportedTransform == null) {
					throw new Exception("No TZERO Transformation registered with plugin instrument");
				}
				//Check if applicable
                if (((IMercuryAutoCalSupportedTransformation)mercAutoCalSupportedTransform).CanTransform(ResultsFiles, out autoCalResult)) {
					// A non-empty list returned by Transform counts as success. An empty one
					// reports the transformation's LastResult as the reason.
					if(docMgr.Transform(resultFiles, "TGATempCalSetTransformation#CommitApply").Count > 0) {
						MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (ushort)WarningTraceDefs.Message, string.Format(Resources.AutoCalibration, string.Format(Resources.Successfull, Resources.TemperatureCalibrationTransform)));
					} else {
						MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)WarningTraceDefs.AutoCalibration, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)mercAutoCalSupportedTransform).LastResult)));
					}
				} else {
					// Reached when CanTransform rejects the results. The same LastResult text is
					// reported, but under the Message trace code rather than AutoCalibration.
					MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)WarningTraceDefs.Message, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)mercAutoCalSupportedTransform).LastResult)));
				}
			} else {
				//no results found
				MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (ushort)WarningTraceDefs.Message, "Auto Cal:Curie calibration \"No results found!\"");
			}
		}

		public override bool DoValidation() {
			NotificationService.LogDebugMessage("About to start verification analysis on Curie Cal");
			try {
				MercuryCalValidator calValidator = new MercuryCalValidator();
				_lastVerificationResult = calValidator.VerifyCurieCalibration(ValidationFiles);
				// A Cancelled result returns false without the warning dialog, while any other
				// non-Success result shows it.
				if(_lastVerificationResult != CalroVex.ThermalCommon.Calibration.AutoCalResult.Success) {
					if(_lastVerificationResult != CalroVex.ThermalCommon.Calibration.AutoCalResult.Cancelled) {
						MainAppNotify.NotifyDialog(NotificationLevel.Warning, (ushort)WarningTraceDefs.CurieVerificationFailed, Resources.FailedCurieVerification);
					}
					NotificationService.LogDebugMessage("Curie cal verification analysis failed result = " + _lastVerificationResult.ToString());
					return false;
				}
				NotificationService.LogDebugMessage("Curie cal verification success");
			}
			catch(Exception e) {
				NotificationService.LogDebugMessage("AutoCal verification failed: " + e.InnerException?.ToString());
				_lastVerificationResult = CalroVex.ThermalCommon.Calibration.AutoCalResult.Cancelled;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true in every branch. Its only effect is that after a successful validation, the
		/// remaining queued Curie tests of this calibration are removed.
		/// </summary>
		public override bool CanResume() {
			if(IsValidation) {
				if(_lastVerificationResult != AutoCalResult.Success)
					return true;
				else {
					//cleanup, need to remove the rest of the queued tests
					CleanUpQueue();
					return true;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the base result unchanged. During validation, a run whose last status is missing
		/// or ended in error also clears the remaining queued Curie tests of this calibration.
		/// </summary>
		public override bool ContinueCalibration(IResultsFile resultsFile)
		{
			bool result = base.ContinueCalibration(resultsFile);
			ResultsFileMercury mercuryResultsFile = resultsFile as ResultsFileMercury;
			if(mercuryResultsFile == null) {
				return result;
			}

			MercuryProcedureStatus lastStatus = mercuryResultsFile.LastStatusInFile as MercuryProcedureStatus;
			if(lastStatus == null || lastStatus.ErrorEndStatus) {
				if(IsValidation) {
					CleanUpQueue();
				}
			}
			return result;
		}

		#endregion IAutoCal Members

		/// <summary>
		/// Removes tests from the head of the queue while each one is a Curie test carrying the
		/// current test's AutoCalibrationGuid. It stops at the first other test or at an empty
		/// queue. The loop relies on RemoveTest taking the peeked test off the queue, or it would
		/// not end.
		/// </summary>
		private void CleanUpQueue() {
			bool cleaning = true;
			while(cleaning) {
				ITest test = ExecutionService.PeekTest();
				if(test == null) {
					cleaning = false;
				}
                else if (test.TestType == (MercuryProcedureType)CalroVex.Thermal.Mercury.InstrumentSupport.ExperimentTypeCommon.Curie && test.AutoCalibrationGuid == ExecutionService.CurrentTest.AutoCalibrationGuid) {
					ExecutionService.RemoveTest(test); //remove the test
				} else {
					cleaning = false;
				}
			}
		}

		/// <summary>
		/// Checks the next queued test in order. With an empty queue, it is ready once any result
		/// exists. With results present, it is ready if that test has another calibration Guid or a
		/// different type from CurrentTest; otherwise only if it is a validation test. For example,
		/// results plus a queued non-validation Curie test of this calibration give false.
		/// </summary>
		public override bool IsReadyToAnalyze {
			get {
				ITest currentValTest = ExecutionService.PeekTest();
				if(currentValTest == null) {
					return (ResultsFiles.Count > 0);
				} else if(currentValTest != null && currentValTest.AutoCalibrationGuid != Guid && ResultsFiles.Count > 0) {
					return true;
				} else if(currentValTest != null && currentValTest.TestType != CurrentTest.TestType && ResultsFiles.Count > 0) {
					return true;
				}
				return IsValidationTest(currentValTest) && ResultsFiles.Count > 0;
			}
		}
	}
}
