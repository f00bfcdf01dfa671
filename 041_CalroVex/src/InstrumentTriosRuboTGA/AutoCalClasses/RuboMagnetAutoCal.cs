/*
 * Performs the magnet temperature auto-calibration, which needs exactly two results files. The
 * documents of all collected files are gathered, and the registered TGAMagnetCalSetTransformation
 * checks the files. Its CommitApply form then runs through the document manager. Success is
 * logged, while a refusal or an empty result is shown with LastResult. Validation has nothing to
 * check, and CancelOnError is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.General.ResultValidations;
using CalroVex.Mercury.General.Transformations;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga;

namespace CalroVex.InstrumentTriosRuboTGA.AutoCalClasses;

public class RuboMagnetAutoCal : AutoCal
{
	public override bool CancelOnError => true;

	public RuboMagnetAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid, INotificationService logger = null)
		: base(instrument, executionService, guid, logger)
	{
	}

	public override void DoCalibration()
	{
		MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834, string.Format(Resources.AutoCalibration, string.Format(Resources.Analyzing, " Magnet Temperature Calibration")));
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
		// Any count other than two ends in the warning below, which reports the number found.
		if (list.Count == 2)
		{
			IMercuryTransformationBase mercuryTransformationBase = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation("TGAMagnetCalSetTransformation");
			if (mercuryTransformationBase == null)
			{
				throw new Exception("No Magnet Transformation registered with plugin instrument");
			}
			if (((IMercuryAutoCalSupportedTransformation)mercuryTransformationBase).CanTransform(ResultsFiles, out val))
			{
				// Success means the returned list holds at least one result, the same test the
				// other calibrations make with Any().
				if (documentManager.Transform(list, "TGAMagnetCalSetTransformation#CommitApply").Count > 0)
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
			MainAppNotify.NotifyDialog(NotificationLevel.Warning, 10834, "Magnet Temp Auto Calibration failed: Not enough result files found.  Expected 2: Found: " + list.Count);
		}
	}

	/// <summary>
	/// This calibration has no validation run, so there is nothing to check.
	/// </summary>
	public override bool DoValidation()
	{
		return true;
	}

	public override bool IsReadyToAnalyze
	{
		get
		{
			ITest test = base.ExecutionService.PeekTest();
			// With an empty queue, analysis waits until exactly two files exist. One or three
			// files return false.
			if (test == null && base.ResultsFiles.Count == 2)
			{
				return true;
			}
			// Unlike the DTA check, this compares the next test's guid with Guid.Empty rather than
			// with this run's guid. A queued test of the same run therefore qualifies too,
			// provided it is not ValidRubberCheck and exactly two files are present.
			if (test != null && test.AutoCalibrationGuid != Guid.Empty && test.TestType != MercuryProcedureType.ValidRubberCheck && base.ResultsFiles.Count == 2)
			{
				return true;
			}
			return false;
		}
	}
}
