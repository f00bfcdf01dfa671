/*
 * Runs the Curie-point temperature auto-calibration and its validation. DoCalibration gathers the
 * document of every collected results file and lets the registered transformation check those
 * files. If it accepts them, it commits the transformation through the document manager.
 * DoValidation runs the Curie verifier and keeps the outcome in _lastVerificationResult. CanResume
 * and ContinueCalibration use that outcome, or the file's last procedure status, to drop the
 * remaining queued UserDef7 tests of the run through CleanUpQueue. IsReadyToAnalyze looks at the
 * next queued test to decide when collection is over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.General.ResultValidations;
using CalroVex.Mercury.General.Transformations;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga;

namespace CalroVex.InstrumentTriosRuboTGA.AutoCalClasses;

public class RuboCurieAutoCal : AutoCal
{
	/// <summary>
	/// Outcome of the latest DoValidation. It is Cancelled after a verifier exception, and
	/// CanResume purges the queue only when it equals PassResult.
	/// </summary>
	private AutoCalResult _lastVerificationResult;

	/// <summary>
	/// Unlike the DTA and magnet calibrations, this returns false.
	/// </summary>
	public override bool CancelOnError => false;

	public RuboCurieAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid, INotificationService logger = null)
		: base(instrument, executionService, guid, logger)
	{
	}

	public override void DoCalibration()
	{
		MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834, string.Format(Resources.AutoCalibration, string.Format(Resources.Analyzing, Resources.CalExperimentListTitleCurie)));
		// Without an IDocViewApp there is no document manager to apply the transformation, so the
		// calibration ends after a debug note instead of throwing.
		if (!(MainApp.App is IDocViewApp iDocViewApp))
		{
			MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
			return;
		}
		IDocumentManager documentManager = iDocViewApp.DocumentManager;
		List<IAppDoc> list = new List<IAppDoc>();
		foreach (IResultsFile resultsFile in ResultsFiles)
		{
			list.Add(((IResultsFileMain)resultsFile).Doc);
		}
		AutoCalResult val = default;
		// Any count above zero goes ahead; the transformation's CanTransform decides whether the
		// set is usable.
		if (list.Count > 0)
		{
			IMercuryTransformationBase mercuryTransformationBase = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation("RuboTempCalSetTransformationTga");
			if (mercuryTransformationBase == null)
			{
				throw new Exception("No TZERO Transformation registered with plugin instrument");
			}
			// CanTransform inspects the raw results files, while Transform below receives their
			// documents. On refusal, LastResult supplies the localized reason shown to the user.
			if (((IMercuryAutoCalSupportedTransformation)mercuryTransformationBase).CanTransform(ResultsFiles, out val))
			{
				// An empty sequence from Transform counts as failure and is reported with the
				// transformation's LastResult.
				if (documentManager.Transform(list, "RuboTempCalSetTransformationTga#CommitApply").Any())
				{
					MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834, string.Format(Resources.AutoCalibration, string.Format(Resources.Successfull, Resources.TemperatureCalibrationTransform)));
				}
				else
				{
					MainAppNotify.NotifyDialog(NotificationLevel.Warning, 10830, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)mercuryTransformationBase).LastResult)));
				}
			}
			else
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, 10834, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)mercuryTransformationBase).LastResult)));
			}
		}
		else
		{
			MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834, "Auto Cal:Curie calibration \"No results found!\"");
		}
	}

	public override bool DoValidation()
	{
		base.NotificationService.LogDebugMessage("About to start verification analysis on Curie Cal");
		try
		{
			_lastVerificationResult = ((CalValidator)new MercuryCalValidator()).VerifyCurieCalibration(base.ValidationFiles);
			// Only PassResult counts as success. PassReasonable still returns false but skips the
			// error dialog, so the user sees a dialog only for the other outcomes.
			if (_lastVerificationResult != AutoCalResult.PassResult)
			{
				if (_lastVerificationResult != AutoCalResult.PassReasonable)
				{
					MainAppNotify.NotifyDialog(NotificationLevel.Error, 4009, Resources.FailedCurieVerification);
				}
				base.NotificationService.LogDebugMessage("Curie cal verification analysis failed result = " + _lastVerificationResult);
				return false;
			}
			base.NotificationService.LogDebugMessage("Curie cal verification success");
		}
		catch (Exception ex)
		{
			// Any verifier exception is logged and recorded as Cancelled, which also keeps
			// CanResume from purging the queue.
			base.NotificationService.LogDebugMessage("AutoCal verification failed: " + ex.InnerException);
			_lastVerificationResult = AutoCalResult.Cancelled;
			return false;
		}
		return true;
	}

	/// <summary>
	/// Always returns true. During validation it also removes the remaining validation tests, but
	/// only when the check passed fully.
	/// </summary>
	public override bool CanResume()
	{
		if (base.IsValidation)
		{
			if (_lastVerificationResult != AutoCalResult.PassResult)
			{
				return true;
			}
			CleanUpQueue();
			return true;
		}
		return true;
	}

	public override bool ContinueCalibration(IResultsFile resultsFile)
	{
		bool result = base.ContinueCalibration(resultsFile);
		if (!(resultsFile is ResultsFileMercury resultsFileMercury))
		{
			return result;
		}
		MercuryProcedureStatus lastStatusInFile = resultsFileMercury.LastStatusInFile;
		// When a validation file has no final status or ended in error, the rest of this run's
		// queued validation tests are dropped.
		if (lastStatusInFile == null || lastStatusInFile.ErrorEndStatus)
		{
			if (base.IsValidation)
			{
				CleanUpQueue();
			}
		}
		return result;
	}

	/// <summary>
	/// Removes tests from the head of the queue while each one is UserDef7 and shares the current
	/// test's auto-calibration guid. It stops at the first other test or at an empty queue, so
	/// anything behind that test stays queued.
	/// </summary>
	private void CleanUpQueue()
	{
		bool flag = true;
		while (flag)
		{
			ITest test = base.ExecutionService.PeekTest();
			if (test == null)
			{
				flag = false;
			}
			else if (test.TestType == MercuryProcedureType.UserDef7 && test.AutoCalibrationGuid == base.ExecutionService.CurrentTest.AutoCalibrationGuid)
			{
				base.ExecutionService.RemoveTest(test);
			}
			else
			{
				flag = false;
			}
		}
	}

	public override bool IsReadyToAnalyze
	{
		get
		{
			// Ready only when at least one results file exists and one of these holds: the queue
			// is empty, the next test belongs to another auto-cal guid, the next test differs in
			// type from the current test, or the next test is a validation test.
			ITest iTest = base.ExecutionService.PeekTest();
			if (iTest == null)
			{
				return base.ResultsFiles.Count > 0;
			}
			if (iTest != null && iTest.AutoCalibrationGuid != base.Guid && base.ResultsFiles.Count > 0)
			{
				return true;
			}
			if (iTest != null && iTest.TestType != base.CurrentTest.TestType && base.ResultsFiles.Count > 0)
			{
				return true;
			}
			// Example: two files have been collected, and the next test has the same guid and type
			// but is a validation test, so this returns true.
			return base.IsValidationTest(iTest) && base.ResultsFiles.Count > 0;
		}
	}
}
