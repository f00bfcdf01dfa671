/*
 * Runs the DTA-signal auto-calibration from a single results file. DoCalibration collects the
 * document of each results file and requires exactly one. It then asks the registered
 * TgaDtaCalTransformation whether it can transform the files, commits it through the document
 * manager, and logs success or shows the transformation's LastResult. There is no validation run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Mercury.General.AutoCalClasses;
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

internal class RuboDtaAutoCal : AutoCal
{
	/// <summary>
	/// Unlike the Curie calibration, this returns true for CancelOnError.
	/// </summary>
	public override bool CancelOnError => true;

	public RuboDtaAutoCal(IMercuryInstrument instrument, IExecutionService executionService, Guid guid, INotificationService logger = null)
		: base(instrument, executionService, guid, logger)
	{
	}

	public override void DoCalibration()
	{
		MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834, string.Format(Resources.AutoCalibration, string.Format(Resources.Analyzing, Resources.DTASignal)));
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
		// Exactly one file is required. With zero or two files, the dialog below names the count
		// that was found.
		if (list.Count == 1)
		{
			IMercuryTransformationBase mercuryTransformationBase = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation("TgaDtaCalTransformation");
			if (mercuryTransformationBase == null)
			{
				throw new Exception("No DTA Transformation registered with plugin instrument");
			}
			if (((IMercuryAutoCalSupportedTransformation)mercuryTransformationBase).CanTransform(ResultsFiles, out val))
			{
				if (documentManager.Transform(list, "TgaDtaCalTransformation#CommitApply").Any())
				{
					MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10834, string.Format(Resources.AutoCalibration, string.Format(Resources.Successfull, Resources.DTASignal)));
					// Returning here on success means the warning below is reached only when
					// Transform produced nothing.
					return;
				}
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, 10830, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)mercuryTransformationBase).LastResult)));
			}
			else
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, 10834, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)mercuryTransformationBase).LastResult)));
			}
		}
		else
		{
			MainAppNotify.NotifyDialog(NotificationLevel.Warning, 10834, "Dta Temp Auto Calibration failed: Not enough result files found.  Expected 1: Found: " + list.Count);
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
			// With an empty queue, analysis starts only once exactly one file exists. Two files
			// with an empty queue fall through to false.
			if (test == null && base.ResultsFiles.Count == 1)
			{
				return true;
			}
			// A queued test from another auto-cal guid ends this run, so any nonzero file count is
			// accepted here. DoCalibration still rejects any count other than one with a warning.
			if (test != null && test.AutoCalibrationGuid != base.Guid && base.ResultsFiles.Count > 0)
			{
				return true;
			}
			return false;
		}
	}
}
