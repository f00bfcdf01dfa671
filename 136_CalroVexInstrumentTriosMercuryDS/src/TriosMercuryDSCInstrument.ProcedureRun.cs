using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using IMercuryInstrument = CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument;

namespace CalroVex.InstrumentTriosMercuryDSC
{
	/// <summary>
	/// Serves as central point for TriosDSC instrument communications.
	/// </summary>
	public partial class TriosMercuryDSCInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport,
		CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.IHasAutoPilotEnvironmentSettings,
		Common.ResultsHandler.InstrumentGeneral.IInstrumentSupportsConnectedBalance, IDataSupportsIntelligentAnalysis
	{
		#region overrides

		/// <summary>
		/// Parses data records.
		/// </summary>
		/// <param name="r">Instrument record from CORTEX.</param>
		/// <param name="resultsFile">The results file.</param>
		/// <param name="backupPoint">Backup point arg passed from MCE.</param>
		protected override void ProcessRecord(IMercuryRecord r, IResultsFile resultsFile = null, bool backupPoint = true)
		{
			base.ProcessRecord(r, resultsFile, backupPoint);
			switch (r.Tag)
			{
				case "GET ":
					MercuryGetRecord rGet = r as MercuryGetRecord;
					switch ((MercuryDataGetObjectIdentifier)rGet.Substatus)
					{
						case MercuryDataGetObjectIdentifier.PROCEDURE:
							var resultsFileMercury = Results as ResultsFileMercury;
							var procedure3 = new DSCCmdSetProcedureAction(false);
							Exception error;
							// Skips the first 4 bytes of the record data and decodes the rest. A
							// record shorter than 4 bytes makes GetRange throw before any decoding
							// happens.
							InstrumentItemBase.FromBinary(procedure3, 
								rGet.Data.GetRange(4, rGet.Data.Count - 4),
								resultsFileMercury.InstrumentProtocolVersion, out error);
							TheNotificationService.LogDebugMessage("Results File Procedure GUID: " + _procedure?.ProcedureGuid);
							TheNotificationService.LogDebugMessage("Results File Procedure.dat get record GUID: " + procedure3.ProcedureGuid);
							// When no procedure was stored yet, the decoded one is taken as it is,
							// including its own template type.
							if (_procedure != null)
							{
								//these ids should always match but we've see the guid in procedure.dat and the guid placed into the results.dat dont match!
								if (procedure3.ProcedureGuid != _procedure.ProcedureGuid)
									TheNotificationService.LogErrorMessage((ushort)9999,
										"Assert sent since procedure ID mismatch procedure id in procedure in data file",
										true);
								//this will trip us up if procedure guids are not matched so reputting in the one we want
								if (_procedure.SignalSection.Count != procedure3.SignalSection.Count)
									TheNotificationService.LogDebugMessage("MISMATCHED SIGNAL LIST IN TRIOS PROCEDURE DURING TEST IN PROCESSRECORD!!!!!");
								if (_procedure.SignalSection[0] != procedure3.SignalSection[0])
									TheNotificationService.LogDebugMessage("MISMATCHED SIGNAL LIST IN TRIOS PROCEDURE DURING TEST IN PROCESSRECORD!!!!!");
								// The decoded procedure replaces the stored one. The template type
								// is carried over from the earlier procedure so that
								// InitializeZone still sees the same type.
								procedure3.TemplateType = _procedure.TemplateType;
							}
							// The decoded procedure always becomes the current one. A GUID or
							// signal-list mismatch is only logged; it does not stop the
							// replacement.
							_procedure = procedure3;
							break;
						case MercuryDataGetObjectIdentifier.KCELL:
							var resultsFileMercuryDsc = Results as ResultsFileMercuryDSC;
							// The response layout depends on the model. The high-temperature
							// instrument is decoded as TriosQuantumHighTemp, and every other type
							// as VariableHeatPower.
							var cmd = new DSCCmdGetCellConstantCalibrationResponse(resultsFileMercuryDsc.InstrumentType == InstrumentType.TriosMercuryDSCHighTemp
								? MercuryInstrumentModels.TriosQuantumHighTemp
								: MercuryInstrumentModels.VariableHeatPower);
							Exception errorMsg;
							InstrumentItemBase.FromBinary(cmd, rGet.Data.GetRange(4, rGet.Data.Count - 4),
								resultsFileMercuryDsc.InstrumentProtocolVersion, out errorMsg);
							// Picks the onset slope that matches the cell's heat-flow layout.
							// Symmetric and SymmetricMulti use T4P, Dual uses T4, and NoT4 uses
							// T1. Any other heat-flow type leaves the KCellOnsetSlope1 scalar
							// unchanged.
							switch (((IDSCInstrument)TheMercuryInstrument).DscCortex.HeatFlowType)
							{
								case MercuryHeatFlowType.HeatFlowT4P:
								case MercuryHeatFlowType.SymmetricMulti:
									_resultsFile.ScalarPool[ScalarIds.KCellOnsetSlope1].SetValue(
										cmd.KcellEntry.OnsetSlopeT4P);
									// Returning here ends ProcessRecord. Nothing follows the
									// switch, so this has the same effect as break.
									return;
								case MercuryHeatFlowType.HeatFlowT4:
									_resultsFile.ScalarPool[ScalarIds.KCellOnsetSlope1].SetValue(cmd.KcellEntry.OnsetSlopeT4);
									return;
								case MercuryHeatFlowType.HeatFlowT1:
									_resultsFile.ScalarPool[ScalarIds.KCellOnsetSlope1].SetValue(
										cmd.KcellEntry.OnsetSlopeT1);
									break;
							}
							break;
					} break;
			}
		}
		/// <summary>
		/// Implement this property to return a concrete results file sub-class of type ResultsFileMercury.
		/// This factory method must be overridden by instrument sub-classes so the proper ResultsFile
		/// object can be returned from the high-level query methods.
		/// </summary>
		/// <returns>ResultsFileMercury</returns>
		public override ResultsFileMercury CreateNewResultsFile()
		{
			List<Guid> variablesToHide = new List<Guid>();
			// Hides the two filtered heat-flow signals that do not belong to the cell's layout.
			// A T4P cell keeps T4P, a T4 cell keeps T4, and a T1 cell keeps T1. Any other heat-flow type,
			// SymmetricMulti included, leaves the list empty, so nothing is hidden.
			switch (((DSCCortexNode)TheMercuryInstrument.Cortex).HeatFlowType)
			{
				case MercuryHeatFlowType.HeatFlowT4P:
					variablesToHide.Add(ThermalVariableConstants.HeatFlowT4Filt);
					variablesToHide.Add(ThermalVariableConstants.HeatFlowT1Filt);
					break;
				case MercuryHeatFlowType.HeatFlowT4:
					variablesToHide.Add(ThermalVariableConstants.HeatFlowT4PFilt);
					variablesToHide.Add(ThermalVariableConstants.HeatFlowT1Filt);
					break;
				case MercuryHeatFlowType.HeatFlowT1:
					variablesToHide.Add(ThermalVariableConstants.HeatFlowT4PFilt);
					variablesToHide.Add(ThermalVariableConstants.HeatFlowT4Filt);
					break;
			}

			// Set before the results file is built, so the hidden list always matches the
			// heat-flow type read at creation time.
			VariablesToHideFromUser = variablesToHide;
			return new ResultsFileMercuryDSC
			{
				InstrumentProtocolVersion = TheMercuryInstrument.InstrumentProtocolVersion,
				InstrumentCommonIDDVersion = TheMercuryInstrument.Cortex.CommonIDDVersion
			};
		}

		/// <summary>
		/// Procedure start specific.
		/// </summary>
		/// <param name="procedure">The procedure.</param>
		/// <param name="test">The test.</param>
		/// <param name="resume">if set to <c>true</c> [resume].</param>
		public override void ProcedureStartSpecific(IMercuryProcedure procedure, MercuryCommonTestService.ITest test, bool resume)
		{
			// The base start logic runs first. The calibration and pan-mass checks only add
			// warnings and never cancel the start.
			base.ProcedureStartSpecific(procedure, test, resume);
			var dscInst = TheMercuryInstrument as DSCInstrument;
			if (dscInst != null)
			{
				// A T1 cell needs a T1 calibration, and every other layout needs a T0
				// calibration. When the required one is missing, a non-blocking warning is raised
				// (2525 or 2524) and the procedure still starts.
				if (((IDSCInstrument)dscInst).DscCortex.HeatFlowType == MercuryHeatFlowType.HeatFlowT1)
				{
					if (dscInst.Cortex.Calibrations.ContainsKey(CalibrationTypes.T1))
					{
						// Tests found in the advanced superuser test list never get the
						// calibration warnings. Only the remaining test types are checked.
						if (GetTestList(MercuryTestMode.None, ApplicationUserLevel.SUPERUSER).All((x) => x.Key != test.TestType))
						{
							var t1Info = dscInst.Cortex.GetCalibration(CalibrationTypes.T1) as DSCCmdGetT1CalibrationResponse;
							if (t1Info != null)
							{
								var lowT = test.Procedure.GetLowestTempValue();
								var highT = test.Procedure.GetHighestTempValue();
							}
						}
					}
					else
					{
						if (GetTestList(MercuryTestMode.None, ApplicationUserLevel.SUPERUSER).All((x) => x.Key != test.TestType))
							MainAppNotify.NotifyNoDialog(NotificationLevel.WARNING, 2525, ThermalResources.Properties.Resources.NoT1Applied);
					}
				}
				else
				{
					if (dscInst.Cortex.Calibrations.ContainsKey(CalibrationTypes.T0))
					{
						if (GetTestList(MercuryTestMode.None, ApplicationUserLevel.SUPERUSER).All((x) => x.Key != test.TestType))
						{
							var t0Info = dscInst.Cortex.GetCalibration(CalibrationTypes.T0) as DSCCmdGetTZeroCalibrationResponse;
							if (t0Info != null)
							{
								var lowT = test.Procedure.GetLowestTempValue();
								var highT = test.Procedure.GetHighestTempValue();
							}
						}
					}
					else
					{
						if (GetTestList(MercuryTestMode.None, ApplicationUserLevel.SUPERUSER).All((x) => x.Key != test.TestType))
							MainAppNotify.NotifyNoDialog(NotificationLevel.WARNING, 2524, ThermalResources.Properties.Resources.NoTZeroApplied);
					}
				}
			}
			//link all applicable tests to panmass, checks between 0.75 and 1.25 of the pan ratio sample/reference.
			switch (((DSCInstrument)TheMercuryInstrument).IsMultiSample)
			{
				case false:
					// Compares the enum by its integer value, so this depends on HeatFlowT4P and
					// every layout meant to be checked having values at or above it. A zero sample
					// or reference mass skips the check, which also avoids dividing by zero.
					if ((int)((IDSCInstrument)TheMercuryInstrument).DscCortex.HeatFlowType >= (int)MercuryHeatFlowType.HeatFlowT4P
						&& test.SamplePan.PanMass.DoubleValue != 0 && ((IDscTest)test).ReferencePan.PanMass.DoubleValue != 0)
					{
						// Sample over reference pan mass. For example, 25.0 / 22.0 = 1.136 gives
						// no warning, while 28.0 / 22.0 = 1.273 is above 1.25 and warns. The
						// bounds 0.75 and 1.25 themselves do not warn.
						var panRatio = test.SamplePan.PanMass.DoubleValue / ((IDscTest)test).ReferencePan.PanMass.DoubleValue;
						if (panRatio < 0.75 || panRatio > 1.25)
						{
							MainAppNotify.NotifyNoDialog(NotificationLevel.WARNING, 2528, ThermalResources.Properties.Resources.PanMassRatio);
						}
					}
					break;
				default:
					// A multi-sample cell: samples A, B
					// and C are each compared against the one shared reference pan.
					var dscMultiSample = test as IDscMultiSampleSupport;
					var dscProcedureMulti = test.Procedure as IDscProcedure;
					var referenceMass = dscMultiSample.ReferencePan.PanMass.DoubleValue;
					// A sample is checked only when the procedure enables it and both masses are
					// non-zero. Each out-of-range sample raises its own warning, all with code
					// 2528.
					if (dscProcedureMulti.UseSampleA && test.SamplePan.PanMass.DoubleValue != 0
														 && referenceMass != 0)
					{
						var panRatio = test.SamplePan.PanMass.DoubleValue / referenceMass;
						if (panRatio < 0.75 || panRatio > 1.25)
						{
							MainAppNotify.NotifyNoDialog(NotificationLevel.WARNING, 2528, string.Format(ThermalResources.Properties.Resources.PanMassRatioMulti, ThermalResources.Properties.Resources.SampleA));
						}
					}
					if (dscProcedureMulti.UseSampleB && dscMultiSample.SampleBPan.PanMass.DoubleValue != 0
														  && referenceMass != 0)
					{
						var panRatio = dscMultiSample.SampleBPan.PanMass.DoubleValue / referenceMass;
						if (panRatio < 0.75 || panRatio > 1.25)
						{
							MainAppNotify.NotifyNoDialog(NotificationLevel.WARNING, 2528, string.Format(ThermalResources.Properties.Resources.PanMassRatioMulti, ThermalResources.Properties.Resources.SampleB));
						}
					}
					if (dscProcedureMulti.UseSampleC && dscMultiSample.SampleCPan.PanMass.DoubleValue != 0
														  && referenceMass != 0)
					{
						var panRatio = dscMultiSample.SampleCPan.PanMass.DoubleValue / referenceMass;
						if (panRatio < 0.75 || panRatio > 1.25)
						{
							MainAppNotify.NotifyNoDialog(NotificationLevel.WARNING, 2528, string.Format(ThermalResources.Properties.Resources.PanMassRatioMulti, ThermalResources.Properties.Resources.SampleC));
						}
					}
					break;
			}
		}

		/// <summary>
		/// Populate results header data from current mercury procedure
		/// This function assumes that the CPLD's test object has valid data for the
		/// current test. Do not call this until after calling BeginProcedure().
		/// </summary>
		/// <param name="resultsFile">IResultsFile object that is being populated.</param>
		/// <param name="procedure">Procedure that is being used to populate the results file.</param>
		protected override void PopulateResultsHeader(IResultsFile resultsFile, IInstrumentItem procedure)
		{
			// With a null procedure the header is left untouched, and the base header population
			// is skipped as well.
			if (procedure != null)
			{
				base.PopulateResultsHeader(resultsFile, procedure);
				var resultsFileMercury = resultsFile as ResultsFileMercury;
				// Masses come from the execution service's current test, not from the procedure
				// argument. That current test must belong to this run.
				var theSample = ((ResultsFile)resultsFile as ResultsFileMercury).Sample as SampleThermal;
				// Pan and sample masses are scaled by 1e-6 before they are stored. For example, a
				// pan mass of 25000 is stored as 0.025.
				theSample.ReferencePanMass = ((IDscTest)TheExecutionService.CurrentTest).ReferencePan.PanMass.DoubleValue * .000001;
				theSample.ReferenceSize = ((IDscTest)TheExecutionService.CurrentTest).ReferencePan.SampleMass.DoubleValue * .000001;
				theSample.ReferencePanNumber = ((IDscTest)TheExecutionService.CurrentTest).ReferencePanNumber;
				theSample.SamplePanMass = TheExecutionService.CurrentTest.SamplePan.PanMass.DoubleValue * .000001;
				theSample.SampleSize = TheExecutionService.CurrentTest.SamplePan.SampleMass.DoubleValue * .000001;
				theSample.SamplePanNumber = TheExecutionService.CurrentTest.SamplePanNumber;
				// Stores an empty string when the test has no standard, so the scalar is always
				// set.
				resultsFileMercury.ScalarPool.MainBucket[ThermalScalarIds.Standard].SetValue(TheExecutionService.CurrentTest.Standard == null ? "" : TheExecutionService.CurrentTest.Standard.Standard.ToString());
			}
		}

		/// <summary>
		/// Initialize Zone (section) of results file, using the given procedure.
		/// </summary>
		/// <param name="procedure">Mercury Procedure that is being used.</param>
		/// <param name="resultsFile">IResultsFile object that is being created.</param>
		/// <returns>IResultsZone.</returns>
		protected override CalroVex.CommonComponents.ResultsHandler.IResultsZone InitializeZone(IMercuryProcedure procedure, IResultsFile resultsFile)
		{
			// determine which type of ramp this is
			var procType = procedure.TemplateType;

			var calibrations = new List<MercuryProcedureType>()
			{
				MercuryProcedureType.CalibrationT1,
				MercuryProcedureType.CalibrationTzero,
				MercuryProcedureType.CalibrationTemperature,
				MercuryProcedureType.CalibrationCellConstant,
				MercuryProcedureType.CalibrationStdHeatCapacity,
				MercuryProcedureType.CalibrationRevHeatCapacity,
				MercuryProcedureType.CalibrationIsothermalKCell
			};
			IResultsZone theZone = null;
			// LIMIT the number of variables shown during a calibration
			if (procedure.IsCalibration || calibrations.Contains(procedure.TemplateType))
			{
				theZone = resultsFile.AddZone(ProcedureType.CALIBRATIONSEGMENT, ResultsFile.AddDefaultVariables.CALIBRATION, FromExperiment.COPY_FROM_EXPERIMENT, false, false, false, false);
				switch (procType)
				{
					// T1 and isothermal K-cell calibrations use the same ramp type whether or not the
					// instrument is multi-sample.
					case MercuryProcedureType.CalibrationT1:
						theZone.RampType = 10;
						break;

					case MercuryProcedureType.CalibrationTzero:
						// Multi-sample instruments get their own ramp-type number for each
						// calibration kind. For example, T-zero is 19 for multi-sample and 4
						// for single-sample.
						if (((DSCInstrument)TheMercuryInstrument).IsMultiSample)
							theZone.RampType = 19;
						else
							theZone.RampType = 4;
						break;

					case MercuryProcedureType.CalibrationTemperature:
						if (((DSCInstrument)TheMercuryInstrument).IsMultiSample)
							theZone.RampType = 20;
						else
							theZone.RampType = 7;
						break;

					case MercuryProcedureType.CalibrationCellConstant:
						if (((DSCInstrument)TheMercuryInstrument).IsMultiSample)
							theZone.RampType = 21;
						else
							theZone.RampType = 8;
						break;

					case MercuryProcedureType.CalibrationStdHeatCapacity:
						if (((DSCInstrument)TheMercuryInstrument).IsMultiSample)
							theZone.RampType = 25;
						else
							theZone.RampType = 5;
						break;

					case MercuryProcedureType.CalibrationRevHeatCapacity:
						if (((DSCInstrument)TheMercuryInstrument).IsMultiSample)
							theZone.RampType = 27;
						else
							theZone.RampType = 6;
						break;

					case MercuryProcedureType.CalibrationIsothermalKCell:
						theZone.RampType = 28;
						break;

					default:
						throw new ArgumentException("UNEXPECTED MERCURYPROCEDURETYPE ENCOUNTERED IN INITIALIZEZONE.");
				}
			}
			else
			{
				switch (procType)
				{
					//TempRamp
					case MercuryProcedureType.StandardRamp:
					// ModulatedTempRamp
					case MercuryProcedureType.Test_ModulatedRamp:
					// Two indexed scans
					case MercuryProcedureType.Test_IndexedScans:
					// 	IsothermalTest
					case MercuryProcedureType.StandardIsothermal:
					// TempRampIsothermal
					case MercuryProcedureType.Test_StandardRampIsothermal:
					// RampScan
					case MercuryProcedureType.Test_RampScan:
					// ModulatedRampScan
					case MercuryProcedureType.Test_ModulatedRampScan:
					// ModulatedRampIsothermal
					case MercuryProcedureType.Test_ModulatedRampIsothermal:
					// mercuryScan
					case MercuryProcedureType.Test_MercuryScan:
					case MercuryProcedureType.Test_CoolingRamp:
					case MercuryProcedureType.Test_Screening:
					case MercuryProcedureType.TemperatureControl_CT_Hold:
					case MercuryProcedureType.TemperatureControl_CT_Hold_BT0:
					case MercuryProcedureType.TemperatureControl_CT_Hold_BT1:
					case MercuryProcedureType.StandardCustom:
					case MercuryProcedureType.StandardCellConditioning:
					case MercuryProcedureType.StandardCyclic:
					case MercuryProcedureType.StandardHeatCoolHeat:
					case MercuryProcedureType.StandardVerifyTemperature:
					case MercuryProcedureType.StandardVerifyCellConstant:
					case MercuryProcedureType.StandardVerifyHeatFlow:
					case MercuryProcedureType.ModulatedCustom:
					case MercuryProcedureType.ModulatedConventional:
					case MercuryProcedureType.ModulatedHeatOnly:
					case MercuryProcedureType.ModulatedQuasiIsothermal:
					case MercuryProcedureType.MfgBaselineCycle:
					case MercuryProcedureType.MfgStabilization:
					case MercuryProcedureType.DSC_Standard_TzeroSampleVerification:
					case MercuryProcedureType.TemperatureRamp:
					case MercuryProcedureType.IsothermalToRamp:
					case MercuryProcedureType.IsothermalCoinCell:
						// All of these test and temperature-control types share one zone kind and
						// ramp type 100. A new test type must be added to one of these case
						// groups, or InitializeZone throws.
						theZone = resultsFile.AddZone(ProcedureType.DEFAULT_WITHOUT_MODIFIED_INDEX, ResultsFile.AddDefaultVariables.CALIBRATION, FromExperiment.COPY_FROM_EXPERIMENT, false, false, false, false);
						theZone.RampType = 100;
						break;
					case MercuryProcedureType.Test_TOPEM:
					case MercuryProcedureType.Test_TOPCEL:
					case MercuryProcedureType.Test_GenericClipperTest:
						// TOPEM, TOPCEL and the generic clipper test use the thermo-master zone
						// with ramp type 100. Oscillate uses the same zone kind but ramp type 2.
						theZone = resultsFile.AddZone(ProcedureType.DSC_THERMO_MASTER, ResultsFile.AddDefaultVariables.CALIBRATION, FromExperiment.COPY_FROM_EXPERIMENT, false, false, false, false);
						theZone.RampType = 100;
						break;

					case MercuryProcedureType.Test_Oscillate:
						theZone = resultsFile.AddZone(ProcedureType.DSC_THERMO_MASTER, ResultsFile.AddDefaultVariables.CALIBRATION, FromExperiment.COPY_FROM_EXPERIMENT, false, false, false, false);
						theZone.RampType = 2;
						break;

					// Any procedure type not listed throws, so no results zone is created for it.
					default:
						throw new ArgumentException("UNEXPECTED MERCURYPROCEDURETYPE ENCOUNTERED IN INITIALIZEZONE.");
				}
			}
			// Every path that reaches this return has assigned a zone, so the result is never the
			// initial null.
			return theZone;
		}
		/// <summary>
		/// Gets or sets the variables that are in results file, but shouldn't be shown to user in UI. 
		/// </summary>
		/// <value>All variables.</value>
		protected override List<Guid> VariablesToHideFromUser
		{
			get
			{
				return _variablesToHideFromUser;
			}
			set
			{
				_variablesToHideFromUser = value;
			}
		}

		#endregion overrides
	}
}
