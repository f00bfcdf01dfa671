/*
 * Fills the AR termination, equilibrium and repeat-scalar list variables for each test type. For a
 * procedure and ramp type, a scratch results file and zone are built with a copy of the geometry,
 * filled with standard, extended and calculated variables, and filtered to numeric columns that
 * are not time or ignored ids. In each list, user-defined variables follow the built-in ones and
 * accessory variables come last. Repeat lists come from fixed tables chosen by procedure type,
 * ramp type and whether the geometry is linear. A list is written only to a target that exists, is
 * a variable list and implements IVariableDefine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Interfaces;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAR
{
	internal static class ArStepTermination
	{
		#region "Public Methods and Properties"

		public static void UpdateArVariables(IGeometry geometry, ArInstrument instrument)
		{
			UpdateTerminationVariables(ProcedureType.Oscillation, 1,
				ARScalarIds.ARProcedureOscTerminationVariables, ARScalarIds.ARProcedureOscEquilibriumVariables,
				geometry, instrument);
			// Oscillation repeat lists for ramp types 5, 1, 4 and 2: ramp 5 keeps temperature,
			// frequency and amplitude variables; ramp 1 drops frequency; ramp 4 drops amplitude;
			// ramp 2 drops temperature.
			UpdateRepeatVariables(ProcedureType.Oscillation, 5,
				ARScalarIds.ARProcedureOscRepeatScalars, geometry);
			UpdateRepeatVariables(ProcedureType.Oscillation, 1,
				ARScalarIds.ARProcedureOscRepeatScalarsNoFrequency, geometry);
			UpdateRepeatVariables(ProcedureType.Oscillation, 4,
				ARScalarIds.ARProcedureOscRepeatScalarsAmplitudeSweep, geometry);
			UpdateRepeatVariables(ProcedureType.Oscillation, 2,
				ARScalarIds.ARProcedureOscRepeatScalarsNoTemperature, geometry);

			UpdateTerminationVariables(ProcedureType.OscStressControl,2,
				ARScalarIds.ARProcedureOSP2DTerminationVariables, ARScalarIds.ARProcedureOSP2DEquilibriumVariables,
				geometry, instrument);
			UpdateTerminationVariables(ProcedureType.OscStressControl, 5,
				ARScalarIds.ARProcedureOSPFlowTerminationVariables, ARScalarIds.ARProcedureOSPFlowEquilibriumVariables,
				geometry, instrument);

			UpdateTerminationVariables(ProcedureType.FlowSweep, 1,
				ARScalarIds.ARProcedureFlowTerminationVariables, ARScalarIds.ARProcedureFlowEquilibriumVariables,
				geometry, instrument);

			UpdateTerminationVariables(ProcedureType.Step, 1,
				ARScalarIds.ARProcedureStepTerminationVariables, ARScalarIds.ARProcedureStepEquilibriumVariables,
				geometry, instrument);
			UpdateRepeatVariables(ProcedureType.Step, 1,
				ARScalarIds.ARProcedureCreepRepeatScalars, geometry);
			UpdateRepeatVariables(ProcedureType.Step, 2,
				ARScalarIds.ARProcedureStressRelaxationRepeatScalars, geometry);
			UpdateRepeatVariables(ProcedureType.Step, 3,
				ARScalarIds.ARProcedureStressGrowthRepeatScalars, geometry);
			
			// Peak hold writes to the same step termination and equilibrium lists as the Steps
			// call above, so both test types are combined into them.
			UpdateTerminationVariables(new[] { (ProcedureType.Step, 1), (ProcedureType.PeakHold, 2) },
				ARScalarIds.ARProcedureStepTerminationVariables, ARScalarIds.ARProcedureStepEquilibriumVariables,
				geometry, instrument);
			UpdateTerminationVariables(ProcedureType.Other, 1,
				ARScalarIds.ARProcedureAxialTerminationVariables, ARScalarIds.ARProcedureAxialEquilibriumVariables,
				geometry, instrument);
			UpdateRepeatVariables(ProcedureType.Other, 1,
				ARScalarIds.ARProcedureAxialRepeatScalars, geometry);

			UpdateTerminationVariables(ProcedureType.Other, 2,
				ARScalarIds.ARProcedureExtensionalTerminationVariables, ARScalarIds.ARProcedureExtensionalEquilibriumVariables,
				geometry, instrument);
			UpdateRepeatVariables(ProcedureType.Other, 2,
				ARScalarIds.ARProcedureExtensionalRepeatScalars, geometry);

			UpdateTerminationVariables(ProcedureType.Other, 6,
				ARScalarIds.ARProcedureDielectricTerminationVariables, ARScalarIds.ARProcedureDielectricEquilibriumVariables,
				geometry, instrument);
			UpdateRepeatVariables(ProcedureType.Other, 6,
				ARScalarIds.ARProcedureDielectricRepeatScalars, geometry);

			UpdateTerminationVariables(ProcedureType.Other, 9,
				ARScalarIds.ARProcedureDielectricDmaTerminationVariables, ARScalarIds.ARProcedureDielectricDmaEquilibriumVariables,
				geometry, instrument);
			UpdateRepeatVariables(ProcedureType.Other, 9,
				ARScalarIds.ARProcedureDielectricDmaRepeatScalars, geometry);

			UpdateTerminationVariables(ProcedureType.Other, 8,
				ARScalarIds.ARProcedureTempRampIsoStrainTerminationVariables, ARScalarIds.ARProcedureTempRampIsoStrainEquilibriumVariables,
				geometry, instrument);
			UpdateRepeatVariables(ProcedureType.Other, 8,
				ARScalarIds.ARProcedureTempRampIsoStrainRepeatScalars, geometry);

			UpdateTerminationVariables(ProcedureType.Other, 3,
				ARScalarIds.ARProcedureArbyWaveTerminationVariables, ARScalarIds.ARProcedureArbyWaveEquilibriumVariables,
				geometry, instrument);
			UpdateRepeatVariables(ProcedureType.Other, 3,
				ARScalarIds.ARProcedureArbyWaveRepeatScalars, geometry);

			// Built from the same FlowSweep ramp 1 inputs as the flow lists above, so the same
			// variables are written here under the dielectric flow ids.
			UpdateTerminationVariables(ProcedureType.FlowSweep, 1,
				ARScalarIds.ARProcedureDielectricFlowTerminationVariables, ARScalarIds.ARProcedureDielectricFlowEquilibriumVariables,
				geometry, instrument);
		}
		#endregion

		#region "Private Methods and Properties"
		/// <summary>
		/// The termination id and the equilibrium id are given the same list instance.
		/// </summary>
		private static void UpdateTerminationVariables(ProcedureType procedureType, int rampType,
			Guid terminationVariablesId, Guid equilibriumVariablesId,
			IGeometry geometry, ArInstrument instrument)
		{
			List<Guid> allVariables = GetVariablesForProcedureType(procedureType, rampType, geometry, instrument);
			UpdateArVariable(terminationVariablesId, allVariables);
			UpdateArVariable(equilibriumVariablesId, allVariables);
		}

		private static void UpdateTerminationVariables(IEnumerable<(ProcedureType, int)> testTypes,
			Guid terminationVariablesId, Guid equilibriumVariablesId,
			IGeometry geometry, ArInstrument instrument)
		{
			// Each test type's list is unioned into a sequence that starts empty. Union keeps
			// first-seen order and drops duplicates, so NoneVariable appears once: for example,
			// [None, A, B] and [None, B, C] give [None, A, B, C].
			var allVariables = testTypes.Select(x => GetVariablesForProcedureType(x.Item1, x.Item2, geometry, instrument)).Aggregate(
				new List<Guid>() as IEnumerable<Guid>, (result, list) => result.Union(list)).ToList();

			UpdateArVariable(terminationVariablesId, allVariables);
			UpdateArVariable(equilibriumVariablesId, allVariables);
		}

		private static void UpdateRepeatVariables(ProcedureType procedureType, int rampType, Guid repeatScalarsId,
			IGeometry geometry)
		{
			List<Guid> allVariables = GetStepRepeatScalarsForProcedureType(procedureType, rampType, geometry);

			UpdateArVariable(repeatScalarsId, allVariables);
		}

		/// <summary>
		/// Does nothing if the id is unknown, is not a variable list, or does not implement
		/// IVariableDefine.
		/// </summary>
		private static void UpdateArVariable(Guid variableIdToUpdate, List<Guid> variableIds)
		{
			IVariableDisplay variableToUpdate = ApplicationHelper.VariablesHandler.GetVariable(variableIdToUpdate);
			if (variableToUpdate != null)
			{
				if (variableToUpdate.IsVariableList)
				{
					IVariableDefine variableDefine = variableToUpdate as IVariableDefine;
					if (variableDefine != null)
					{
						variableDefine.SetVariableIds(variableIds);
					}
				}
			}
		}

		private static List<Guid> GetVariablesForProcedureType(ProcedureType procedureType, int rampType, 
			IGeometry geometry, ArInstrument instrument)
		{
			// NoneVariable always comes first, so every list has at least one entry even when no
			// variable qualifies.
			List<Guid> allVariables = new List<Guid> { RheologyVariableConstants.NoneVariable };
			// The results file serves only as a scratch model for finding which columns a zone of
			// this type would have, and it is disposed when this block ends.
			using (ResultsFileAr file = new ResultsFileAr())
			{
				IResultsZone zone = file.AddZone(procedureType, ResultsFile.AddDefaultVariables.No);

				// The scratch file gets a clone rather than the caller's geometry; a geometry that
				// is not ICloneable leaves the file without one.
				ICloneable cloneableGeometry = geometry as ICloneable;
				if (cloneableGeometry != null)
				{
					file.SetGeometry(cloneableGeometry.Clone() as IGeometry);
				}

				zone.RampType = rampType;
				zone.Matrix.AddStandardFundamentalVariables();
				zone.Matrix.AddExtendedFundamentalVariables();
				zone.Matrix.AddAvailableCalculatedVariables();

				// User-defined variables are collected separately so they end up after all
				// built-in ones. AppendVariables skips ids already in its target list, so the
				// extended pass adds only variables the standard pass did not.
				List<Guid> userVariables = new List<Guid>();
				AppendVariables(ResultsMatrix.GetVariablesFlags.IncludeStandardVariables, zone, allVariables, userVariables);
				AppendVariables(ResultsMatrix.GetVariablesFlags.IncludeExtendedVariables, zone, allVariables, userVariables);
				// add user variables to the end of the allVariables list
				allVariables.AddRange(userVariables);
			}

			// Accessory variables are added after the user variables, without checking for ids
			// already present.
			if (instrument.Accessories != null)
			{
				var accessoryVarList = instrument.Accessories.GetStepTerminationVariables();
				if (accessoryVarList.Count > 0)
				{
					allVariables.AddRange(accessoryVarList);
				}
			}
			return allVariables;
		}

		/// <summary>
		/// Time columns are never offered as termination or equilibrium variables.
		/// </summary>
		static readonly Guid[] TimeVariableIds =
				{ VariableConstants.TimeSeconds, VariableConstants.ZoneTimeSeconds, VariableConstants.ExperimentTimeSeconds };

		/// <summary>
		/// Ids left out of the termination lists even when their column is numeric.
		/// </summary>
		static readonly Guid[] IgnoreVariableIds =
				{ ARScalarIds.StepTermination, RheologyVariableConstants.DetaSetupBits, RheologyVariableConstants.StrainConstant };

		static readonly Guid[] OscFrequencyRepeatVars = { RheologyVariableConstants.ProcedureFrequency, RheologyVariableConstants.ProcedureAngularFrequency };
		
		static readonly Guid[] OscRepeatVars =
				{ RheologyVariableConstants.ProcedureOscillatoryDisplacement, RheologyVariableConstants.ProcedureOscillatoryStrain, RheologyVariableConstants.ProcedureOscillatoryStrainPercent, RheologyVariableConstants.ProcedureOscillatoryTorque, RheologyVariableConstants.ProcedureOscillatoryStress };
		
		static readonly Guid[] OscLinearRepeatVars =
				{ ARVariableConstants.ArProcedureOscillatoryAxialDisplacement, ARVariableConstants.ArProcedureOscillatoryAxialStrain, ARVariableConstants.ArProcedureOscillatoryAxialStrainPercent };
		
		static readonly Guid[] CreepRepeatVars = { RheologyVariableConstants.ProcedureTorque, RheologyVariableConstants.ProcedureStress };
		
		static readonly Guid[] StressRelaxationRepeatVars =
				{ RheologyVariableConstants.ProcedureDisplacement, RheologyVariableConstants.ProcedureStrain, RheologyVariableConstants.ProcedureStrainPercent };
		
		static readonly Guid[] StressGrowthRepeatVars = { RheologyVariableConstants.ProcedureAngularVelocity, RheologyVariableConstants.ProcedureShearRate };
		
		/// <summary>
		/// The gap and extensional tables are empty, so their repeat lists hold only
		/// ProcedureTemperature.
		/// </summary>
		static readonly Guid[] GapRepeatVars = { };
		
		static readonly Guid[] ExtensionalRepeatVars = { };

		/// <summary>
		/// These are the oscillation ramp types tested below. Any other value, such as 5, matches
		/// none of them, so it keeps temperature and gets both the frequency and the amplitude
		/// variables.
		/// </summary>
		const int OscFrequencySweepRampType = 1;
		const int OscTemperatureRampRampType = 2;
		const int OscTemperatureSweepRampType = 3;
		const int OscAmplitudeSweepRampType = 4;

		/// <summary>
		/// The list starts from ProcedureTemperature, and a linear geometry swaps the oscillation
		/// amplitude variables for the axial set. A Step or Other ramp type with no matching case,
		/// and any procedure type other than the three handled, keeps only temperature.
		/// </summary>
		static List<Guid> GetStepRepeatScalarsForProcedureType(ProcedureType procedureType, int rampType, IGeometry geometry)
		{
			bool isLinear = false;
			var rheologyGeometry = geometry as IRheologyGeometry;
			if (rheologyGeometry != null)
			{
				isLinear = rheologyGeometry.CalcType == GeometryCalcType.Linear;
			}

			var allVariables = new List<Guid> { RheologyVariableConstants.ProcedureTemperature };
			switch (procedureType)
			{
				case ProcedureType.Oscillation:
					// Ramp 2 or 3 removes temperature, ramp 1 omits the frequency pair and ramp 4
					// omits the amplitude set. For example, ramp 2 on a non-linear geometry yields
					// the two frequency ids followed by the five oscillatory ids.
					if (rampType == OscTemperatureRampRampType
						|| rampType == OscTemperatureSweepRampType)
					{
						allVariables.Clear();
					}
					if (rampType != OscFrequencySweepRampType)
					{
						allVariables.AddRange(OscFrequencyRepeatVars);
					}
					if (rampType != OscAmplitudeSweepRampType)
					{
						allVariables.AddRange(isLinear ? OscLinearRepeatVars : OscRepeatVars);
					}
					break;
				case ProcedureType.Step:
					switch ((StepRampType)rampType)
					{
						case StepRampType.Creep:
							allVariables.AddRange(CreepRepeatVars);
							break;
						case StepRampType.StressRelaxation:
							allVariables.AddRange(StressRelaxationRepeatVars);
							break;
						case StepRampType.StressGrowth:
							allVariables.AddRange(StressGrowthRepeatVars);
							break;
					}
					break;
				case ProcedureType.Other:
					switch ((OtherRampType)rampType)
					{
						case OtherRampType.Gap:
							allVariables.AddRange(GapRepeatVars);
							break;
						case OtherRampType.Extensional:
							allVariables.AddRange(ExtensionalRepeatVars);
							break;
					}
					break;
			}
			return allVariables;
		}

		/// <summary>
		/// The flags ask the zone's matrix for the standard or extended set together with
		/// calculated, user and straight-through variables, without errors. Ids the variables
		/// manager cannot find are dropped. Each required variable goes to the user list if it is
		/// user-defined and to the full list otherwise, and never appears twice in the same list.
		/// </summary>
		static void AppendVariables(ResultsMatrix.GetVariablesFlags flags, IResultsZone zone, ICollection<Guid> fullList, ICollection<Guid> userVariablesList)
		{
			List<Guid> variables = zone.Matrix.GetVariables((int)flags | (int)(ResultsMatrix.GetVariablesFlags.IncludeCalculatedVariables
				| ResultsMatrix.GetVariablesFlags.IncludeUserVariables
				| ResultsMatrix.GetVariablesFlags.IncludeStraightThroughVariables | ResultsMatrix.GetVariablesFlags.NoErrors), false);
			foreach (Guid varId in variables)
			{
				IVariable variable = VariablesManager.Instance.FindVariable(varId);
				if (variable != null)
				{
					IVariableDisplay variableDisplay = variable as IVariableDisplay;
					if (IsVariableRequiredForTermination(varId, variableDisplay, zone))
					{
						if (variable.Type == VariableType.UserDefined)
						{
							if (!userVariablesList.Contains(varId))
							{
								userVariablesList.Add(varId);
							}
						}
						else if (!fullList.Contains(varId))
						{
							fullList.Add(varId);
						}
					}
				}
			}
		}

		/// <summary>
		/// A variable is excluded if its column is non-numeric, it is switch text, it is a time
		/// variable or it is an ignored id; anything else is required. Because of short-circuiting,
		/// IsSwitchText is read only for numeric columns.
		/// </summary>
		private static bool IsVariableRequiredForTermination(Guid variableId, IVariableDisplay variable, IResultsZone zone)
		{
			bool isRequired = true;
			if (!zone.Matrix.IsColumnNumeric(variableId) || variable.IsSwitchText)
			{
				isRequired = false;
			}
			else if (TimeVariableIds.Contains(variableId))
			{
				isRequired = false;
			}
			else if (IgnoreVariableIds.Contains(variableId))
			{
				isRequired = false;
			}

			return isRequired;
		}
		#endregion		
	}
}
