/*
 * Works out, for an ARES-G3 results matrix, which calculated variables are unsuitable and which
 * raw variables form the fundamental set, based on the procedure type, ramp type, geometry and
 * instrument. DoInitializeCalculations runs the base initialization, reads the file's options and
 * sample, derives the extensional density ratio and direction factor, sets the geometry and
 * instrument flags, and finally calls PopulateVariableMaps. The UnsuitableCalculatedVariables
 * getter reads isRSAOrDMA and isAxial, so it reflects the most recent initialization.
 * GetStandardFundamentalVariables returns a fixed id list for the procedure types it handles and
 * defers to the base class for any other type.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
	public partial class ResultsMatrixCalculatorAresG3 : ResultsMatrixCalculatorRheologyGeneral
	{
		/// <summary>
		/// Set by casting the file's Options in DoInitializeCalculations, so that object must be an
		/// OptionsAresG3.
		/// </summary>
		private OptionsAresG3 options;
		/// <summary>
		/// Set by casting the file's Sample to SampleAresG2 during initialization.
		/// </summary>
		private SampleAresG2 sample;
		/// <summary>
		/// Defaults to 1.0 and changes only for axial ramp type 2 when a step stores a melt
		/// density and a solid density.
		/// </summary>
		private double extensionalDensityRatio;
		/// <summary>
		/// Reset to 1.0 on each initialization. For axial ramp 2 with an AresG3ExtensionalFixture
		/// it takes the fixture's DirectionFactor, and a zero factor becomes -1.0 for EVF fixtures
		/// or 1.0 otherwise, so it is never zero after initialization.
		/// </summary>
		private double extensionalDirectionFactor;
		/// <summary>
		/// Only ever set to true here, for a ShearSandwich geometry or a DMA clamp whose GeomType
		/// is ShearSandwich.
		/// </summary>
		private bool isShearSandwich = false;
		/// <summary>
		/// Recomputed on each initialization: true only for the Axial procedure with ramp type 1,
		/// 7, 8 or 10.
		/// </summary>
		private bool isAxial = false;
		/// <summary>
		/// True for RSAG2 or DMA instrument files, or for other files whose RheologyGeometry has
		/// CalcTypeStrict RsaDma.
		/// </summary>
		private bool isRSAOrDMA = false;
		/// <summary>
		/// Assigned only when the instrument is RSAG2 or DMA; for any other instrument it keeps its
		/// previous value.
		/// </summary>
		private bool isDMA;
		private bool isInterfacial = false;
		/// <summary>
		/// True only when the geometry is an AresG3Couette flagged as a pressure cell.
		/// </summary>
		private bool isPressureCell = false;

		/// <summary>
		/// Starts from the base list and adjusts it. List.Add does not check for existing entries,
		/// so an id the base already lists can appear twice.
		/// </summary>
		protected override List<Guid> UnsuitableCalculatedVariables
		{
			get
			{
				List<Guid> list = base.UnsuitableCalculatedVariables;
				if (IsCreepOrRecovery(RampType, ProcedureType))
				{
					// The Contains guards leave lists without these ids untouched. Compliance can
					// still be added back further down for certain creep ramps.
					if (list.Contains(VariableConstants.Compliance))
						list.Remove(VariableConstants.Compliance);
					if (list.Contains(VariableConstants.ExtensionalCompliance))
						list.Remove(VariableConstants.ExtensionalCompliance);
				}
				if (isRSAOrDMA)
				{
					list.Add(TartVariableConstants.AresG2TorqueTransducerText);
					list.Add(VariableConstants.OscillatoryNormalStress);
				}
				if (isAxial)
				{
					list.Add(VariableConstants.Modulus);
					list.Add(VariableConstants.Compliance);
					list.Add(VariableConstants.ShearRate);
					list.Add(VariableConstants.ShearStress);
					list.Add(VariableConstants.Strain);
					list.Add(VariableConstants.Viscosity);
					list.Add(VariableConstants.StrainZone);
					list.Add(VariableConstants.ShearStressZone);
					list.Add(VariableConstants.NormalStressCoefficient);
				}
				// Averaging stays available only for SteadyState with ramp 3; every other
				// procedure and ramp combination marks it unsuitable.
				if (ProcedureType != ProcedureType.SteadyState || RampType != 3)
				{
					list.Add(TartVariableConstants.AresG2StdyAverging);
				}
				// Fatigue cycles stay available only for DynamicTime with ramp 14, 23 or 37.
				if (ProcedureType != ProcedureType.DynamicTime || (RampType != 14 && RampType != 23 && RampType != 37))
				{
					list.Add(TartVariableConstants.FatigueCycles);
				}
				// Exactly one of the two interfacial viscosities is always excluded: the steady
				// one under Creep, the transient one otherwise.
				if (ProcedureType == ProcedureType.Creep)
				{
					list.Add(RheologyVariableConstants.ViscosityInterfacial);
				}
				else
				{
					list.Add(RheologyVariableConstants.TransientViscosityInterfacial);
				}
				// Becomes true only for creep or recovery when the zone's main scalar bucket holds
				// a complete recovery set: displacement, gap and torque, or linear displacement,
				// gap and force. For example, gap and torque without any displacement leave it
				// false.
				bool flag = false;
				if (IsCreepOrRecovery(RampType, ProcedureType))
				{
					if (base.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryDisplacement) && base.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryGap) && base.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryTorque))
					{
						flag = true;
					}
					if (base.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryLinearDisplacement) && base.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryGap) && base.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryForce))
					{
						flag = true;
					}
				}
				// One interfacial compliance is always excluded: the recoverable one when no
				// complete recovery set exists, otherwise the plain one.
				if (!flag)
				{
					list.Add(RheologyVariableConstants.RecoverableComplianceInterfacial);
				}
				else
				{
					list.Add(RheologyVariableConstants.ComplianceInterfacial);
				}
				// For these creep ramps, compliance and modulus in both shear and extensional form
				// are marked unsuitable, even if the creep/recovery step above removed them.
				if (ProcedureType == ProcedureType.Creep && (RampType == 7 || RampType == 8 || RampType == 4 || RampType == 20 || RampType == 30))
				{
					list.Add(VariableConstants.Compliance);
					list.Add(VariableConstants.Modulus);
					list.Add(VariableConstants.ExtensionalCompliance);
					list.Add(VariableConstants.ExtensionalModulus);
				}
				// The recovery strain calculation is excluded whenever the list already excludes
				// recoverable extensional strain. No step above adds that id, so this follows the
				// base list.
				if (list.Contains(VariableConstants.RecoverableExtensionalStrain))
				{
					list.Add(TartVariableConstants.StdyRecvStrainCalc);
				}
				return list;
			}
		}

		public ResultsMatrixCalculatorAresG3(ResultsMatrix matrix)
			: base(matrix)
		{
		}

		/// <summary>
		/// The base initialization runs first because geometry, ProcedureType and RampType are read
		/// below. PopulateVariableMaps runs last, after every field has been set.
		/// </summary>
		protected override void DoInitializeCalculations()
		{
			base.DoInitializeCalculations();
			options = (OptionsAresG3)base.Matrix.File.Options;
			sample = (SampleAresG2)base.Matrix.File.Sample;
			// Resetting both values on every call keeps axial results from an earlier
			// initialization from carrying over.
			extensionalDensityRatio = 1.0;
			extensionalDirectionFactor = 1.0;
			if (geometry is InterfacialGeometry)
			{
				isInterfacial = true;
			}
			AresG3Couette aresG3Couette = geometry as AresG3Couette;
			isPressureCell = (aresG3Couette != null && aresG3Couette.IsPressureCell);
			// Only axial ramp 2 derives a density ratio and a direction factor.
			if (ProcedureType == ProcedureType.Axial && RampType == 2)
			{
				IProcedure procedure = base.Matrix.File.Procedure;
				int stepCount = procedure.StepCount;
				bool flag = false;
				// The loop stops at the first step that has both a melt and a solid density, so a
				// later step never overrides it.
				for (int i = 0; i < stepCount && !flag; i++)
				{
					IProcedure step = base.Matrix.File.Procedure.GetStep(i);
					// A step with only one of the two densities is skipped, and the search moves
					// on to the next step.
					if (step.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureMeltDensity))
					{
						if (step.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureSolidDensity))
						{
							// Both densities are present in this step.
							double solidDensity = step.ScalarPool[RheologyScalarIds.ProcedureSolidDensity].GetDouble();
							double meltDensity = step.ScalarPool[RheologyScalarIds.ProcedureMeltDensity].GetDouble();
							// Ratio is solid over melt, for example solid 1.2 and melt 0.8 give
							// 1.5. A melt density of 0.0 gives 1.0 instead of a division by zero.
							extensionalDensityRatio = ((meltDensity != 0.0) ? (solidDensity / meltDensity) : 1.0);
							flag = true;
						}
					}
				}
				AresG3ExtensionalFixture aresG3ExtensionalFixture = geometry as AresG3ExtensionalFixture;
				if (aresG3ExtensionalFixture != null)
				{
					extensionalDirectionFactor = aresG3ExtensionalFixture.DirectionFactor;
					// A zero DirectionFactor is replaced by the fixture-type default.
					if (extensionalDirectionFactor == 0.0)
						extensionalDirectionFactor = (aresG3ExtensionalFixture.IsEVF ? (-1.0) : 1.0);
				}
			}
			if (geometry is ShearSandwich || (geometry is CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.IDmaClamp && (geometry as CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.IDmaClamp).GeomType == CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType.ShearSandwich))
			{
				isShearSandwich = true;
			}
			isAxial = false;
			if (ProcedureType == ProcedureType.Axial && (RampType == 1 || RampType == 7 || RampType == 8 || RampType == 10))
			{
				isAxial = true;
			}
			isRSAOrDMA = false;
			// The instrument type decides first. The geometry's calculation type is consulted only
			// for other instruments.
			if (base.Matrix.File != null)
			{
				if (base.Matrix.File.InstrumentType == InstrumentGeneral.InstrumentType.RSAG2 || base.Matrix.File.InstrumentType == InstrumentGeneral.InstrumentType.DMA)
				{
					isRSAOrDMA = true;
					// isDMA separates DMA from RSAG2 within the combined RSA/DMA case.
					isDMA = (base.Matrix.File.InstrumentType == InstrumentGeneral.InstrumentType.DMA);
				}
				else if (base.Matrix.File.Geometry is RheologyGeometry)
				{
					isRSAOrDMA = ((base.Matrix.File.Geometry as RheologyGeometry).CalcTypeStrict == GeometryCalcType.RsaDma);
				}
			}
			PopulateVariableMaps();
		}

		/// <summary>
		/// Each id is passed to AddVariableToList together with storageTypes, so the two lists are
		/// built in parallel.
		/// </summary>
		protected override List<Guid> GetStandardFundamentalVariables(out List<ValueStorageType> storageTypes)
		{
			// Runs before the switch reads ProcedureType and RampType.
			CheckProcedureAndRampTypeInitialized();
			// Every case assigns the flag. Only the default case sets it to false, which hands the
			// work to the base class.
			bool flag = true;
			List<Guid> list = new List<Guid>();
			storageTypes = new List<ValueStorageType>();
			switch (ProcedureType)
			{
				case ProcedureType.SteadyState:
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.Time), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.Temperature), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.SteadyVelocityCommanded), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.SteadyTorqueCommanded), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.SteadyVelocity), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.SteadyTorque), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.StaticTensionZ), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.SampleGap), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.ComputedAlpha), storageTypes);
					flag = true;
					break;
				case ProcedureType.Creep:
					// Ramp 35 and linear creep use the oscillatory set plus force and displacement
					// magnitudes and the drive displacement. Other creep ramps use the seven
					// transient ids.
					if (RampType == 35 || IsLinear)
					{
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.Time), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.Temperature), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynamicRate), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynamicTorqueCommanded), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynamicDisplacementCommanded), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.StaticTensionZ), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynForceMag), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynDispMag), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.SampleGap), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.ComputedAlpha), storageTypes);
						AddVariableToList(list, TartVariableConstants.OscDisplDrive, storageTypes);
					}
					else
					{
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.Time), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.Temperature), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.TransientTorque), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.TransientVelocity), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.TransientDisplacement), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.StaticTensionZ), storageTypes);
						AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.SampleGap), storageTypes);
					}
					flag = true;
					break;
				// Axial uses the transient set plus the steady normal force.
				case ProcedureType.Axial:
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.Time), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.Temperature), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.TransientTorque), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.TransientVelocity), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.TransientDisplacement), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.StaticTensionZ), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.SampleGap), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.StdyNormalForce), storageTypes);
					flag = true;
					break;
				// Both oscillation procedure types share the same thirteen ids.
				case ProcedureType.DynamicTime:
				case ProcedureType.ConstantStrainOscillation:
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.Time), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.Temperature), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynamicRate), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynamicTorqueCommanded), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynamicDisplacementCommanded), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.StaticTensionZ), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynamicTorqueMagnitude), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynamicTorquePhaseAngle), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynamicDisplacementMagnitude), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.DynamicDisplacementPhaseAngle), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.SampleGap), storageTypes);
					AddVariableToList(list, AresG3Variables.GetVariable(AresG3VariableIndex.ComputedAlpha), storageTypes);
					AddVariableToList(list, TartVariableConstants.OscDisplDrive, storageTypes);
					flag = true;
					break;
				// Harmonic analysis takes its ids directly from the general constants rather than
				// from AresG3Variables, and includes neither time nor temperature.
				case ProcedureType.HarmonicAnalysis:
					AddVariableToList(list, VariableConstants.Harmonic, storageTypes);
					AddVariableToList(list, VariableConstants.OscillatoryStress, storageTypes);
					AddVariableToList(list, RheologyVariableConstants.RawPhaseTorque, storageTypes);
					AddVariableToList(list, VariableConstants.HarmonicIntensity, storageTypes);
					AddVariableToList(list, RheologyVariableConstants.HarmonicPhase, storageTypes);
					AddVariableToList(list, VariableConstants.OscillatoryStrain, storageTypes);
					AddVariableToList(list, RheologyVariableConstants.RawPhaseDisplacement, storageTypes);
					flag = true;
					break;
				default:
					flag = false;
					break;
			}
			// On the fallback path the base call assigns storageTypes again, replacing the empty
			// list created above.
			return flag ? list : base.GetStandardFundamentalVariables(out storageTypes);
		}
	}
}
