/*
 * Handles the instrument's ribbon commands and their enabled and visible state, and supplies
 * calibration summaries, data-import settings, the form view and the test service. HandleCmd and
 * TweakMenuItem both let the base class try each command first, and act only on the command names
 * it leaves. The furnace button keeps the last motion direction in _lastMotionState between
 * presses, so a stopped furnace can be sent the other way. Calibration summaries are built three
 * ways: from the instrument's stored calibration, from a binary reader, or from an analysis file.
 * Each way maps calibration types onto the same four summary classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Mercury.General;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalCommon;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercurySDTTestService;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt;
using CalroVex.InstrumentMercurySdt;
using Prism.Regions;
using Prism.Unity;
using Unity;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ApplicationSupport;

namespace CalroVex.InstrumentTriosMercurySDT
{
	/// <summary>
	/// Implementation for SDT support in TRIOS
	/// </summary>
	public partial class TriosMercurySdtInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport, IDataSupportsIntelligentAnalysis
	{
		#region Abstract method implementations

		/// <summary>
		/// Handle menu command
		/// </summary>
		/// <param name="mi"></param>
		/// <returns></returns>
		public override bool HandleCmd(MenuItemWrapper mi)
		{
			// Stays false for commands not listed below, so the caller can route them elsewhere.
			bool handled = false;
			// When the base class handles the command, none of the cases below run.
			if (base.HandleCmd(mi))
				return true;

			string buttonPressText = "";
			switch (mi.MenuCmd)
			{
				case "ViewParameters":
					handled = true;
					(MainApp.App as IToolWindowHost).ToggleToolWindowViewState("MercuryRealTimePanel");
					break;
				case "StopAfterRun":
					TheExecutionService.StopAfterCurrent.Execute(null);
					handled = true;
					break;
				case "StopAndContinueNext":
					TheExecutionService.StopCurrentContinueNext.Execute(null);
					handled = true;
					break;
				case "FileCopyExperiment":
					if (MainApp.App is IDocViewApp)
					{
						List<IAppDoc> selectedDocument = (MainApp.App as IDocViewApp).GetSelectedDocuments();
						if (selectedDocument == null || selectedDocument.Count == 0)
						{
							mi.Enabled = false;
							handled = true;
							break;
						}
						if (selectedDocument.Count > 0)
						{
							// Clears the queue selection before any test is added; NotifyCurrent
							// then runs once, after the loop.
							TheTestService.UnselectAll();							
							foreach (IAppDoc result in selectedDocument)
							{
								if (result is IResults file)
								{
									ResultsFileMercurySDT resultsFileSDT = file.Results as ResultsFileMercurySDT;
									// InstrumentType does not change inside the loop. On any other
									// type, the first results document ends the method before
									// anything is queued, and NotifyCurrent and the switch to the
									// Experiments context are skipped.
									if (InstrumentType == InstrumentType.DTA650HT)
									{
										// A connected instrument queues the test as ReadyPrepInst;
										// otherwise it is queued as Ready.
										SendTestFromResultsFileToQueue(TheMercuryInstrument.IsConnected ? MercuryTestStatus.ReadyPrepInst : MercuryTestStatus.Ready, resultsFileSDT, true);
									}
									else
									{
										TheNotificationService.LogDebugMessage("Wrong instrument type, could not send test from result file to queue");
										handled = true;
										return handled;
									}
								}
							}
							TheTestService.NotifyCurrent();
							if (MainApp.App is IDocViewApp)
							{
								(MainApp.App as IDocViewApp).CurrentContext = "Experiments";
							}
						}
						handled = true;
					}
					break;
				case "TareButton":
					// With an autosampler, taring goes through the tare/preweigh view. Without
					// one, pans 1 and 2 are marked for tare first, and then the transducer starts
					// tare calibration directly.
					if (TheMercuryInstrument.AutoSampler.IsAvailable)
					{
						TheNotificationService.LogDebugButtonPressMessage("Tare button pressed from the ribbon");
						TheApplicationService.MakeTarePreweighVisible(TarePreweigh.Tare);
					}
					else
					{
						TheNotificationService.LogDebugButtonPressMessage("Tare button pressed from the ribbon");
						(TheMercuryInstrument.Transducer as ISDTTransducer).SetPansToTare(new List<int>() { 1, 2 });
						TheMercuryInstrument.Transducer.StartTareCalibration(null);
					}
					handled = true;
					break;
				case "FurnaceAction":
					handled = true;
					buttonPressText = "";
					// buttonPressText only feeds the log line at the end. The completion callbacks
					// passed to the PCU do nothing.
					ISDTPCU pcu = TheMercuryInstrument.PCU as ISDTPCU;
					if (pcu != null)
					{
						switch (pcu.FurnacePositionState)
						{
							case MercuryFurnacePositionState.Open:
								buttonPressText = Resources.Close;
								TheMercuryInstrument.PCU.CloseFurnace((b) =>
								{

								});
								break;
							case MercuryFurnacePositionState.Closed:
								buttonPressText = Resources.Open;
								TheMercuryInstrument.PCU.OpenFurnace((b) =>
								{

								});
								break;
							case MercuryFurnacePositionState.Unknown:
								// The position is unknown while the furnace is moving or stopped
								// part-way. A moving furnace is stopped, and its direction is
								// stored for the next press.
								switch (pcu.FurnaceMotionState)
								{
									case MercuryMotionState.Opening:                                        
                                        _lastMotionState = MercuryMotionState.Opening;
                                        buttonPressText = Resources.stop;
										TheMercuryInstrument.PCU.StopMotion(null);
										break;
									case MercuryMotionState.Closing:
										buttonPressText = Resources.stop;
										_lastMotionState = MercuryMotionState.Closing;
										TheMercuryInstrument.PCU.StopMotion(null);
										break;
									case MercuryMotionState.Stopped:
										// Example: a press while opening stops the furnace and
										// stores Opening; the next press, now Stopped, closes it.
										// If the stored direction is Closing, or none was ever
										// stored, the furnace opens.
										if (_lastMotionState == MercuryMotionState.Opening)
										{
											buttonPressText = Resources.Close;
											TheMercuryInstrument.PCU.CloseFurnace((b) =>
											{									
											});
										}
										else
										{
											buttonPressText = Resources.Open;
											TheMercuryInstrument.PCU.OpenFurnace((b) =>
											{
											});
										}
										break;
								}
								break;
						}
					}
					// Also logged when the PCU is not an ISDTPCU, with empty action text.
					TheNotificationService.LogDebugButtonPressMessage("Furnace toggled to: " + buttonPressText + " from the ribbon");
					break;
			}

			return handled;
		}

		/// <summary>
		/// Tweak menu item
		/// </summary>
		/// <param name="mi"></param>
		/// <returns></returns>
		public override bool TweakMenuItem(MenuItemWrapper mi)
		{
			bool handled = false;
			if (base.TweakMenuItem(mi))
				return true;

			// The selected documents are fetched once, before the switch, whatever the command.
			var docs = (MainApp.App as IDocViewApp).DocumentManager.GetSelectedDocuments();

			switch (mi.MenuCmd)
			{
				case "StopAfterRun":
					mi.Enabled = IsRunning;
					handled = true;
					break;
				case "StopAndContinueNext":
					mi.Enabled = IsRunning;
					handled = true;
					break;
				case "FileCopyExperiment":
					bool selectedFilesPresent = true;
					if (MainApp.App is IDocViewApp)
					{
						// An empty selection disables Copy Experiment.
						if (docs.Count == 0)
						{
							mi.Enabled = false;
							handled = true;
							break;
						}
						// Documents that are not results are skipped. One results document that is
						// not a ResultsFileMercurySDT, or that lacks an InstrumentLayerProcedure,
						// disables the item. Example: one SDT file with a procedure plus one
						// non-results document leaves it enabled.
						foreach (IAppDoc appdoc in docs)
						{
							IResults result = appdoc as IResults;
							if(result != null)
							{
								ResultsFileMercurySDT currFile = result.Results as ResultsFileMercurySDT;
								if (currFile == null || currFile.InstrumentLayerProcedure == null)
								{
									selectedFilesPresent = false;
									break;
								}
							}
						}
					}
					mi.Enabled = selectedFilesPresent;
					handled = true;
					break;
				case "TareChunk":
					mi.Visible = true;
					handled = true;
					break;
				case "TareButton":
					mi.Visible = true;
					if (TheMercuryInstrument.AutoSampler.IsAvailable)
					{
						mi.Enabled = true;
					}
					else
					{
						// Without an autosampler, the item follows the instrument's own CanTare
						// flag.
						mi.Enabled = TheMercuryInstrument.CanTare;
					}
					handled = true;
					break;
				case "PreWeighChunk":
					// The preweigh chunk shows only with an autosampler, while the button inside
					// it is always enabled.
					mi.Visible = TheMercuryInstrument.AutoSampler.IsAvailable;
					handled = true;
					break;
				case "PreweighButton":					
					mi.Enabled = true;
					handled = true;
					break;
				case "FurnaceAction":
					bool furnaceToggleAllowed = true;
					// While the instrument is busy, the furnace may be toggled only when the
					// high-temperature progress mode bit is set.
					if (TheMercuryInstrument.Cortex.InstrumentIsBusy && !TheMercuryInstrument.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.MPME_HighTemp))
					{
						furnaceToggleAllowed = false;
					}
					// Also needs the PCU online and a control temperature below 600. Example: busy
					// in high-temperature mode, online, at 550 gives enabled; at 600 it is
					// disabled.
					mi.Enabled = TheMercuryInstrument.PCU.IsOnline && furnaceToggleAllowed && TheMercuryInstrument.Cortex.CurrentControlTemperature < 600;
					handled = true;
					break;
			}
			return handled;
		}

		#endregion Abstract method implementations

		#region ITriosInstrument
		/// <summary>
		/// Execution service error
		/// </summary>
		public override void ExecutionServiceError(Exception e)
		{
			// Automated runs log the full exception text at debug level under code 11007, with
			// empty text for a null exception. Interactive runs show only the message in a dialog.
			if (MainApp.App is IAppAutomation appAutomation && appAutomation.IsAutomated)
				MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 11007, e != null ? e.ToString() : string.Empty);
			else
				TAMessageBox.Show(e.Message, "CalroVex TRIOS", MessageBoxIcon.Information);
		}
		#endregion

		#region Instrument Specific

		public List<Guid> AllowedVariablesForImport
		{
			get
			{
				// A new list is built on each read, so changes made by one caller don't carry over
				// to the next.
				List<Guid> toRet = new List<Guid>
				{
					VariableConstants.ExperimentTimeSeconds,
					VariableConstants.Temperature,
					VariableConstants.HeatFlow,
					ThermalVariableConstants.NormalizedHeatFlow,
					ThermalVariableConstants.DirectHeatCapacity,
					ThermalVariableConstants.NormalizedDirectHeatCapacity,
					ThermalVariableConstants.Weight,
					ThermalVariableConstants.WeightPercent,
				};
				return toRet;
			}
		}

		public IResultsFile CreateResultsFileForImport()
		{
			// Imported data is stored as a DTA-range, DTA650HT results file.
			return new ResultsFileDataImport(InstrumentRange.DTA, InstrumentType.DTA650HT, 13811);
		}


		public void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
		{
			// Every imported step gets the same cyclic-heat procedure type and ramp type, whatever
			// the variables passed.
			int rampType = 100;
			ProcedureType procedureType = ProcedureType.CyclicHeat;
			step.ProcedureType = procedureType;
			step.RampType = (int)rampType;
		}

		/// <summary>
		/// Reads the stored calibration from the Cortex node. It returns null when none exists,
		/// when the type is not mapped, or when building the summary throws, because the exception
		/// is caught.
		/// </summary>
		public override ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalibrationTypes type)
        {
			IMercuryCalibrationBinaryReadableWritable calibration = (TheMercuryInstrument.Cortex as IMercuryNode).GetCalibration(type);
			if (calibration == null)
				return null;
			try
			{
				switch (type)
				{
					case CalibrationTypes.KCell:
						// KCell and temperature summaries take this instrument wrapper; the others
						// take the underlying SDT instrument.
						return new SdtKCellCalData(this, calibration);
					case CalibrationTypes.CALIBRATION_TYPE_TEMPERATURE:
						return new SdtTempCalData(this, calibration);
					case CalibrationTypes.RevCp:
						return new SdtCpCalData(TheMercuryInstrument as ISDTInstrument, calibration);
					case CalibrationTypes.Weight:
					case CalibrationTypes.Baseline:
					case CalibrationTypes.HeatFlow:
					case CalibrationTypes.DualDeltaT:
					case CalibrationTypes.DualWeight:
						return new SdtCalData(TheMercuryInstrument as ISDTInstrument, calibration);
					default:
						break;
				}
			}
			catch (Exception ex)
			{

			}

			return null;
		}

        /// <summary>
        /// Uses the given test service, or creates one when none is passed.
        /// </summary>
        public override ICalibrationSummaryBase ReadDerivedCalSummary(CalibrationTypes type, BinaryReader reader, ITestService testService = null)
        {
			ITestService testSvc = testService != null ? testService : CreateInstrumentSpecificTestService();
			ICalibrationSummaryBase calibrationSummaryBase;
			bool success;
			// Every type, unknown ones included, gets a summary object. The five listed types and
			// the default case share SdtCalData.
			switch (type)
			{
				case CalibrationTypes.KCell:
					calibrationSummaryBase = new SdtKCellCalData(this.TheMercuryInstrument as ISDTInstrument, testSvc);
					success = calibrationSummaryBase.Read(reader, null, null);
					break;
				case CalibrationTypes.CALIBRATION_TYPE_TEMPERATURE:
					calibrationSummaryBase = new SdtTempCalData(this.TheMercuryInstrument as ISDTInstrument, testSvc);
					success = calibrationSummaryBase.Read(reader, null, null);
					break;
				case CalibrationTypes.RevCp:
					calibrationSummaryBase = new SdtCpCalData(this.TheMercuryInstrument as ISDTInstrument, testSvc);
					success = calibrationSummaryBase.Read(reader, null, null);
					break;
				case CalibrationTypes.Weight:
				case CalibrationTypes.Baseline:
				case CalibrationTypes.HeatFlow:
				case CalibrationTypes.DualDeltaT:
				case CalibrationTypes.DualWeight:
					calibrationSummaryBase = new SdtCalData(this.TheMercuryInstrument as ISDTInstrument, testSvc);
					success = calibrationSummaryBase.Read(reader, null, null);
					break;
				default:
					calibrationSummaryBase = new SdtCalData(this.TheMercuryInstrument as ISDTInstrument, testSvc);
					success = calibrationSummaryBase.Read(reader, null, null);
					break;
			}
			// A failed Read yields null rather than a partly read summary.
			return success ? calibrationSummaryBase : null;
		}

		protected override void LoadInInstrumentSpecificUserViews()
		{
			// Resolves the region manager from the Unity container and shows SdtFormView in
			// FormRegion.
			var regionManager = ((UnityBootstrapper)Bootstrapper).Container.TryResolve<IRegionManager>();
			regionManager.RequestNavigate("FormRegion", "SdtFormView");
		}

		/// <summary>
		/// This mapping keys on CellConstant, HeatCapacity and HeatFlowProfile, where the other two
		/// methods use KCell, RevCp and HeatFlow. Any other type returns null.
		/// </summary>
		public override ICalibrationSummaryBase CreateSpecificCalSummary(CalibrationTypes type, IResultsFile analysisFile)
        {
			switch (type)
			{
				case CalibrationTypes.CellConstant:
					return new SdtKCellCalData(TheMercuryInstrument as ISDTInstrument, TheTestService, analysisFile);
				case CalibrationTypes.CALIBRATION_TYPE_TEMPERATURE:
					return new SdtTempCalData(TheMercuryInstrument as ISDTInstrument, TheTestService, analysisFile);
				case CalibrationTypes.HeatCapacity:
					return new SdtCpCalData(TheMercuryInstrument as ISDTInstrument, TheTestService, analysisFile, type);
				case CalibrationTypes.Weight:
				case CalibrationTypes.Baseline:
				case CalibrationTypes.HeatFlowProfile:
				case CalibrationTypes.DualDeltaT:
				case CalibrationTypes.DualWeight:
					return new SdtCalData(TheMercuryInstrument as ISDTInstrument, TheTestService, analysisFile, type);
				default:
					break;
			}
			return null;
		}


		protected override ITestService CreateSpecificTestService()
		{
			// The test service is built from the services this instrument already holds.
			return new SdtTestService(TheUnitsService, TheMercuryInstrument, TheApplicationService, TheNotificationService, TheSignalsService);
		}


		#endregion Instrument Specific
	}
}
