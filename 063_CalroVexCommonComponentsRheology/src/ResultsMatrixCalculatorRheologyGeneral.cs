/*
 * Extends the generic results-matrix calculator with rheology-specific behaviour. It decides which
 * calculated variables to hide, and which variables the spreadsheet, graph and standard lists show
 * by default for each procedure and ramp type. It also computes derived values: strain constants,
 * Chebyshev harmonics, dielectric quantities, tribology quantities and the oscillatory
 * TextureGeneral (Osp) results. DoInitializeCalculations caches the file's rheology geometry,
 * which the rate-factor helpers, the recovery properties and most calculations then read, so it
 * has to run before them. PopulateVariableMaps declares which inputs each derived variable needs,
 * and CalcValue answers per-point requests by dispatching on the variable's Guid and caching the
 * chosen routine so later points skip the dispatch. Recovery scalars and the fluid-density flag
 * are read lazily from the zone's scalar pool and kept until ResetZoneScalarValues clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flee.PublicTypes;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.FTRheology;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.CommonComponents.RheologyGeneral
   {
   /// <summary>
   /// Rheology calculator over a ResultsMatrix. Subclasses can change its behaviour through the
   /// virtual members CalcOspDelta, GetStandardFundamentalDetaVariables and RecoveryScalarsPresent,
   /// besides the overrides of the base calculator.
   /// </summary>
   public class ResultsMatrixCalculatorRheologyGeneral : ResultsMatrixCalculator
      {
      /// <summary>
      /// The file's geometry cast to RheologyGeometry. It is null until DoInitializeCalculations
      /// runs and again after Dispose, and most calculations below dereference it without a null
      /// check.
      /// </summary>
      protected RheologyGeometry geometry;
      /// <summary>
      /// NaN marks "not yet read" for both recovery caches. A zone without the needed scalars
      /// leaves the value NaN, so the scalar-pool lookup is repeated on every access.
      /// </summary>
      private double _recoveryStrain = Double.NaN;
      private double _recoveryStress = Double.NaN;
      /// <summary>
      /// Filled lazily by the TribologyGeometry property. Once it holds a non-null cast it is kept,
      /// even if DoInitializeCalculations later assigns a different geometry.
      /// </summary>
      private TribologyGeometry _tribologyGeometry = null;
      /// <summary>
      /// Only forwards the matrix to the base; geometry and IsLinear stay unset until
      /// DoInitializeCalculations runs.
      /// </summary>
      public ResultsMatrixCalculatorRheologyGeneral(ResultsMatrix matrix)
         : base(matrix)
         {
         }
      /// <summary>
      /// Builds on the base list of hidden calculated variables by adding rheology ones. The choice
      /// is keyed on instrument range, procedure type, ramp type, geometry calculation type,
      /// recovery scalars and whether the FT rheology option is present. The returned list can hold
      /// the same Guid more than once, because HenckyStrain may be added by two separate checks.
      /// </summary>
      protected override List<Guid> UnsuitableCalculatedVariables
         {
         get
            {
            // The base list is extended in place and returned. Every rule below only adds to it,
            // so nothing the base hides is shown again here.
            List<Guid> unsuitableVariables = base.UnsuitableCalculatedVariables;
            // DMA files skip both Hencky checks, so their Hencky and extensional variables are not
            // hidden by this block.
            if (this.Matrix.File.InstrumentRange != InstrumentRange.DMA)
               {
               // Hencky strain is kept only for Step procedures whose ramp is RampRate, Creep,
               // RampConstantForceHeatingRate or RampConstantForce.
               if (this.ProcedureType != ProcedureType.Step || (this.RampType != (int)StepRampType.RampRate && this.RampType != (int)StepRampType.Creep && this.RampType != (int)StepRampType.RampConstantForceHeatingRate && this.RampType != (int)StepRampType.RampConstantForce))
                  {
                  unsuitableVariables.Add(VariableConstants.HenckyStrain);
                  }
               // All four variables are hidden when the run is not a RampRate or RampConstantForce
               // step and the geometry is missing or not linear. For example, a Step Creep run on
               // a non-linear geometry meets both clauses (Creep is neither ramp, and the geometry
               // is not linear), so all four are hidden. The same Creep run on a linear geometry
               // keeps them.
               if ((this.ProcedureType != ProcedureType.Step || (this.RampType != (int)StepRampType.RampRate && this.RampType != (int)StepRampType.RampConstantForce)) && (this.geometry == null || this.geometry.CalcType != GeometryCalcType.Linear))
                  {
                  unsuitableVariables.Add(VariableConstants.HenckyStrain);
                  unsuitableVariables.Add(VariableConstants.HenckyRate);
                  unsuitableVariables.Add(VariableConstants.ExtensionalViscosity);
                  unsuitableVariables.Add(VariableConstants.ExtensionalForce);
                  }
               }
            // Axial normal stress is shown only for Step procedures with a Creep,
            // RampConstantForceHeatingRate or RampConstantForce ramp.
            if (this.ProcedureType != ProcedureType.Step || (this.RampType != (int)StepRampType.Creep && this.RampType != (int)StepRampType.RampConstantForceHeatingRate && this.RampType != (int)StepRampType.RampConstantForce))
               {
               unsuitableVariables.Add(VariableConstants.AxialNormalStress);
               }
            // Rotation (creep and recovery ramps) hides the plain viscosity and every other
            // procedure hides the transient viscosity, so exactly one of the two is shown.
            unsuitableVariables.Add(this.ProcedureType == ProcedureType.Rotation ? VariableConstants.Viscosity : VariableConstants.TransientViscosity);
            // A run counts as creep or recovery only for Rotation procedures with a creep-like
            // ramp or RampConstantForce whose zone also holds a full set of recovery scalars.
            // Without those scalars the recoverable values have no inputs, so the flag stays
            // false.
            bool isCreepOrRecovery = false;
            if (ProcedureType == ProcedureType.Rotation && (IsCreepOrRecovery(RampType, ProcedureType.Rotation) || RampType == (int)StepRampType.RampConstantForce))
               {
               isCreepOrRecovery = RecoveryScalarsPresent;
               }
            // Exactly one family survives. When recovery data exist the recoverable compliance and
            // strain variables are kept; otherwise the plain compliance variables are kept.
            if (!isCreepOrRecovery)
               {
               unsuitableVariables.Add(VariableConstants.RecoverableCompliance);
               unsuitableVariables.Add(VariableConstants.RecoverableStrain);
               unsuitableVariables.Add(VariableConstants.RecoverableExtensionalCompliance);
               unsuitableVariables.Add(VariableConstants.RecoverableExtensionalStrain);
               }
            else
               {
               unsuitableVariables.Add(VariableConstants.Compliance);
               unsuitableVariables.Add(VariableConstants.ExtensionalCompliance);
               }
            // Without the FT rheology option, an oscillation run hides the per-harmonic phase
            // angles and moduli for harmonics 2 to 9, along with every derived Chebyshev
            // coefficient and intensity.
            if (this.ProcedureType == ProcedureType.Oscillation && !FTRheologyOption.Present)
               {
               unsuitableVariables.Add(RheologyVariableConstants.HarmonicPhaseAngle2);
               unsuitableVariables.Add(RheologyVariableConstants.HarmonicPhaseAngle3);
               unsuitableVariables.Add(RheologyVariableConstants.HarmonicPhaseAngle4);
               unsuitableVariables.Add(RheologyVariableConstants.HarmonicPhaseAngle5);
               unsuitableVariables.Add(RheologyVariableConstants.HarmonicPhaseAngle6);
               unsuitableVariables.Add(RheologyVariableConstants.HarmonicPhaseAngle7);
               unsuitableVariables.Add(RheologyVariableConstants.HarmonicPhaseAngle8);
               unsuitableVariables.Add(RheologyVariableConstants.HarmonicPhaseAngle9);
               unsuitableVariables.Add(RheologyVariableConstants.GPrime2);
               unsuitableVariables.Add(RheologyVariableConstants.GPrime3);
               unsuitableVariables.Add(RheologyVariableConstants.GPrime4);
               unsuitableVariables.Add(RheologyVariableConstants.GPrime5);
               unsuitableVariables.Add(RheologyVariableConstants.GPrime6);
               unsuitableVariables.Add(RheologyVariableConstants.GPrime7);
               unsuitableVariables.Add(RheologyVariableConstants.GPrime8);
               unsuitableVariables.Add(RheologyVariableConstants.GPrime9);
               unsuitableVariables.Add(RheologyVariableConstants.GDoublePrime2);
               unsuitableVariables.Add(RheologyVariableConstants.GDoublePrime3);
               unsuitableVariables.Add(RheologyVariableConstants.GDoublePrime4);
               unsuitableVariables.Add(RheologyVariableConstants.GDoublePrime5);
               unsuitableVariables.Add(RheologyVariableConstants.GDoublePrime6);
               unsuitableVariables.Add(RheologyVariableConstants.GDoublePrime7);
               unsuitableVariables.Add(RheologyVariableConstants.GDoublePrime8);
               unsuitableVariables.Add(RheologyVariableConstants.GDoublePrime9);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevE3);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevE5);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevE7);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevE9);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevV3);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevV5);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevV7);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevV9);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevE3Intensity);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevE5Intensity);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevE7Intensity);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevE9Intensity);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevV3Intensity);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevV5Intensity);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevV7Intensity);
               unsuitableVariables.Add(RheologyVariableConstants.ChebishevV9Intensity);
               unsuitableVariables.Add(RheologyVariableConstants.EPrime2);
               unsuitableVariables.Add(RheologyVariableConstants.EPrime3);
               unsuitableVariables.Add(RheologyVariableConstants.EPrime4);
               unsuitableVariables.Add(RheologyVariableConstants.EPrime5);
               unsuitableVariables.Add(RheologyVariableConstants.EPrime6);
               unsuitableVariables.Add(RheologyVariableConstants.EPrime7);
               unsuitableVariables.Add(RheologyVariableConstants.EPrime8);
               unsuitableVariables.Add(RheologyVariableConstants.EPrime9);
               unsuitableVariables.Add(RheologyVariableConstants.EDoublePrime2);
               unsuitableVariables.Add(RheologyVariableConstants.EDoublePrime3);
               unsuitableVariables.Add(RheologyVariableConstants.EDoublePrime4);
               unsuitableVariables.Add(RheologyVariableConstants.EDoublePrime5);
               unsuitableVariables.Add(RheologyVariableConstants.EDoublePrime6);
               unsuitableVariables.Add(RheologyVariableConstants.EDoublePrime7);
               unsuitableVariables.Add(RheologyVariableConstants.EDoublePrime8);
               unsuitableVariables.Add(RheologyVariableConstants.EDoublePrime9);
               }
            return unsuitableVariables;
            }
         }
      /// <summary>
      /// Recovery stress from the zone scalars. It is recovery torque times the geometry's
      /// StressConstant, or, when no torque is stored, recovery force times LinearStressConstant.
      /// For a torque of 0.002 and a StressConstant of 5000, the cached stress is 10.
      /// </summary>
      protected double RecoveryStress
         {
         get
            {
            // Only NaN triggers a lookup, so a genuine stored value of zero is cached like any
            // other value.
            if (Double.IsNaN(_recoveryStress))
               {
               // The torque scalar is checked first, so a zone holding both torque and force uses
               // the torque and ignores the force.
               if (this.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryTorque))
                  {
                  _recoveryStress = this.Matrix.Zone.ScalarPool[ScalarIds.RecoveryTorque].GetDouble() * geometry.StressConstant;
                  }
               else if (this.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryForce))
                  {
                  _recoveryStress = this.Matrix.Zone.ScalarPool[ScalarIds.RecoveryForce].GetDouble() * geometry.LinearStressConstant;
                  }
               }
            return _recoveryStress;
            }
         }
      /// <summary>
      /// Recovery strain from the zone scalars. It is recovery displacement times the rate factor
      /// at the recovery gap, or, failing that, linear displacement times the linear rate factor at
      /// that gap. The density factor produced by the rate-factor call is discarded.
      /// </summary>
      protected double RecoveryStrain
         {
         get
            {
            if (Double.IsNaN(_recoveryStrain))
               {
               double densityFactor;
               // The recovery gap is read directly in both branches, so the zone is expected to
               // hold it alongside either displacement scalar, the same pairing
               // RecoveryScalarsPresent checks.
               if (this.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryDisplacement))
                  {
                  _recoveryStrain = this.Matrix.Zone.ScalarPool[ScalarIds.RecoveryDisplacement].GetDouble() * GetRateFactor(this.Matrix.Zone.ScalarPool[ScalarIds.RecoveryGap].GetDouble(), out densityFactor);
                  }
               else if (this.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryLinearDisplacement))
                  {
                  _recoveryStrain = this.Matrix.Zone.ScalarPool[ScalarIds.RecoveryLinearDisplacement].GetDouble() * GetLinearRateFactor(this.Matrix.Zone.ScalarPool[ScalarIds.RecoveryGap].GetDouble(), out densityFactor);
                  }
               }
            return _recoveryStrain;
            }
         }
      /// <summary>
      /// The geometry as a TribologyGeometry, or null for any other geometry; in the null case the
      /// cast is retried on each access. The tribology calculations read it without a null check,
      /// and PopulateVariableMaps maps their inputs only when geometry is a TribologyGeometry.
      /// </summary>
      private TribologyGeometry TribologyGeometry
         {
         get
            {
            if (_tribologyGeometry == null)
               {
               _tribologyGeometry = geometry as TribologyGeometry;
               }
            return _tribologyGeometry;
            }
         }
      /// <summary>
      /// The second flag records whether the first has been read, because a bool has no spare
      /// sentinel value like the NaN used by the recovery caches.
      /// </summary>
      private bool _fluidDensityCorrectionApplied = false;
      private bool _fluidDensityCorrectionFlagCalculated = false;
      /// <summary>
      /// Read once from the zone's scalar pool and reused until ResetZoneScalarValues runs. The
      /// scalar is read without a Contains check, so the zone is expected to hold it.
      /// </summary>
      protected bool FluidDensityCorrectionApplied
         {
         get
            {
            if (!_fluidDensityCorrectionFlagCalculated)
               {
               _fluidDensityCorrectionApplied = this.Matrix.Zone.ScalarPool[RheologyScalarIds.FluidDensityCorrectionApplied].GetBool();
               _fluidDensityCorrectionFlagCalculated = true;
               }
            return _fluidDensityCorrectionApplied;
            }
         }
      /// <summary>
      /// Clears all three lazy zone caches so the next access re-reads the current zone's scalar
      /// pool. It does not touch geometry, IsLinear or the cached tribology cast.
      /// </summary>
      protected void ResetZoneScalarValues()
         {
         _recoveryStrain = Double.NaN;
         _recoveryStress = Double.NaN;
         _fluidDensityCorrectionFlagCalculated = false;
         }
      /// <summary>
      /// Set only by DoInitializeCalculations when a geometry exists. With no geometry it keeps its
      /// previous value, which is false at construction.
      /// </summary>
      private bool _isLinear = false;
      protected bool IsLinear
         {
         // IsLinear is read by the graph defaults and by PopulateVariableMaps.
         // UnsuitableCalculatedVariables checks the geometry's CalcType directly instead.
         get { return _isLinear; }
         }
      /// <summary>
      /// The order in which analysis models are offered. Peak and steady-state shear models come
      /// first and the generic curve and fitting models last. A new list is built on every access.
      /// </summary>
      protected override List<Guid> AnalysisModelPreferredOrder
         {
         get
            {
            return new List<Guid>
               {
               AnalysisModels.ShearPeakStress,
               AnalysisModels.PreshearSteadyStateStress,
               AnalysisModels.FlowEnergy,
               AnalysisModels.BestFitFlowStressVsRate,
               AnalysisModels.BestFitFlowViscosityVsRate,
               AnalysisModels.OscToContinuousRelaxationSpectrum,
               AnalysisModels.OscToDiscreteRelaxationSpectrum,
               AnalysisModels.GCrossover,
               AnalysisModels.NewtonianOscillation,
               AnalysisModels.PowerLawOscillation,
               AnalysisModels.WilliamsonOscillation,
               AnalysisModels.Spriggs,
               AnalysisModels.Oldroyd,
               AnalysisModels.Cross,
               AnalysisModels.Ellis,
               AnalysisModels.PowerLawFlowViscosity,
               AnalysisModels.Carreau,
               AnalysisModels.CarreauYasuda,
               AnalysisModels.Sisko,
               AnalysisModels.Williamson,
               AnalysisModels.HerschelBulkley,
               AnalysisModels.PowerLawFlow,
               AnalysisModels.NewtonianFlow,
               AnalysisModels.Bingham,
               AnalysisModels.Casson,
               AnalysisModels.ArrheniusFlow,
               AnalysisModels.Thixotropy,
               AnalysisModels.CreepToContinuousRetardationSpectrum,
               AnalysisModels.CreepToDiscreteRetardationSpectrum,
               AnalysisModels.CreepRecoveryToContinuousRetardationSpectrum,
               AnalysisModels.CreepRecoveryToDiscreteRetardationSpectrum,
               AnalysisModels.DriftSubtraction,
               AnalysisModels.StressRelaxationToContinuousRelaxationSpectrum,
               AnalysisModels.StressRelaxationToDiscreteRelaxationSpectrum,
               AnalysisModels.CreepRingingKelvinUnderdamped,
               AnalysisModels.CreepRingingKelvinOverdamped,
               AnalysisModels.CreepRingingKelvinRecoilUnderdamped,
               AnalysisModels.CreepRingingKelvinRecoilOverdamped,
               AnalysisModels.CreepRingingMaxwellUnderdamped,
               AnalysisModels.CreepRingingMaxwellOverdamped,
               AnalysisModels.CreepRingingJeffreysUnderdamped,
               AnalysisModels.CreepRingingJeffreysOverdamped,
               AnalysisModels.ArrheniusTTS,
               AnalysisModels.WLFTTS,
               AnalysisModels.Onset2,
               AnalysisModels.SignalMin,
               AnalysisModels.SignalMax,
               AnalysisModels.SignalChange,
               AnalysisModels.CurveYatX,
               AnalysisModels.CurveXatY,
               AnalysisModels.StraightLine,
               AnalysisModels.PowerLaw,
               AnalysisModels.Polynomial,
               AnalysisModels.AreaUnderCurve,
               AnalysisModels.Exponential,
               AnalysisModels.RunningIntegral
               };
            }
         }
      /// <summary>
      /// The literal 0 selects the int overload, so this is the rate factor at point 0. It uses
      /// that point's gap when factors vary and the matrix has a Gap variable.
      /// </summary>
      public override double GetFirstRateFactor()
         {
         return GetRateFactor(0);
         }
      /// <summary>
      /// The linear counterpart: the literal 0 selects the int overload, giving the linear rate
      /// factor at point 0.
      /// </summary>
      public override double GetFirstLinearRateFactor()
         {
         return GetLinearRateFactor(0);
         }
      /// <summary>
      /// Strain constant at a given gap, together with the matching fluid density factor. A NaN gap
      /// means no gap is known and falls back to the geometry's fixed constants, as does any
      /// geometry whose factors do not vary; otherwise the geometry supplies both values at the
      /// gap. For example, with FactorsVary false a gap of 0.5 is ignored and StrainConstant is
      /// returned.
      /// </summary>
      protected double GetRateFactor(double gap, out double densityFactor)
         {
         double result = double.NaN;
         if (geometry.FactorsVary)
            {
            // Every branch assigns densityFactor, as the out parameter requires, including the
            // fallback for a NaN gap.
            if (!Double.IsNaN(gap))
               result = geometry.GetFactor(RheologyScalarIds.StrainConstant, geometry.GapDimensionId, gap, RheologyScalarIds.FluidDensityFactor, out densityFactor);
            else
               {
               result = geometry.StrainConstant;
               densityFactor = geometry.FluidDensityFactor; 
            }
            }
         else
            {
            result = geometry.StrainConstant;
            densityFactor = geometry.FluidDensityFactor;
            }
         return result;
         }
      /// <summary>
      /// Same rule without the density factor: a real gap is used only when the geometry's factors
      /// vary, and a NaN gap gives the fixed StrainConstant.
      /// </summary>
      protected double GetRateFactor(double gap)
         {
         double result = double.NaN;
         if (geometry.FactorsVary)
            {
            if (!Double.IsNaN(gap))
               result = geometry.GetFactor(RheologyScalarIds.StrainConstant, geometry.GapDimensionId, gap);
            else
               result = geometry.StrainConstant;
            }
         else
            result = geometry.StrainConstant;
         return result;
         }
      /// <summary>
      /// Reads the gap at this point only when it can matter, that is, when factors vary and the
      /// matrix has a Gap variable. Otherwise NaN is passed on, which selects the fixed
      /// StrainConstant.
      /// </summary>
      protected double GetRateFactor(int pointNumber)
         {
         double result = double.NaN;
         // Without a Gap variable there is no gap to look the factor up at, so the fixed constant
         // is used even for a geometry whose factors vary.
         if (geometry.FactorsVary && this.Matrix.ContainsVariable(VariableConstants.Gap))
            {
            result = this.Matrix.GetDouble(VariableConstants.Gap, pointNumber);
            }
         return GetRateFactor(result);
         }
      /// <summary>
      /// Point-based variant that also returns the density factor, with the same NaN fallback when
      /// there is no usable gap.
      /// </summary>
      protected double GetRateFactor(int pointNumber, out double densityFactor)
         {
         double result = double.NaN;
         if (geometry.FactorsVary && this.Matrix.ContainsVariable(VariableConstants.Gap))
            {
            result = this.Matrix.GetDouble(VariableConstants.Gap, pointNumber);
            }
         return GetRateFactor(result, out densityFactor);
         }
      /// <summary>
      /// Linear counterpart of GetRateFactor. LinearStrainConstant and FluidDensityFactor come from
      /// the geometry at the gap when factors vary and the gap is known; otherwise the geometry's
      /// fixed values are used.
      /// </summary>
      protected double GetLinearRateFactor(double gap, out double densityFactor)
         {
         double result;
         if (geometry.FactorsVary)
            {
            if (!Double.IsNaN(gap))
               result = geometry.GetFactor(RheologyScalarIds.LinearStrainConstant, geometry.GapDimensionId, gap, RheologyScalarIds.FluidDensityFactor, out densityFactor);
            else
               {
               result = geometry.LinearStrainConstant;
               densityFactor = geometry.FluidDensityFactor;
               }
            }
         else
            {
            result = geometry.LinearStrainConstant;
            densityFactor = geometry.FluidDensityFactor;
            }
         return result;
         }
      /// <summary>
      /// Passing NaN always yields the fixed LinearStrainConstant, whether or not the geometry's
      /// factors vary.
      /// </summary>
      protected double GetLinearRateFactor()
         {
         double densityFactor;
         return GetLinearRateFactor(double.NaN, out densityFactor);
         }
      /// <summary>
      /// Discards the density factor. It is used by the Osp strain calculations and the linear
      /// strain constant.
      /// </summary>
      protected double GetLinearRateFactor(int pointNumber)
         {
         double densityFactor;
         return GetLinearRateFactor(pointNumber, out densityFactor);
         }
      /// <summary>
      /// Reads the gap at the point only when factors vary and the matrix has a Gap variable;
      /// otherwise NaN selects the fixed linear constants.
      /// </summary>
      protected double GetLinearRateFactor(int pointNumber, out double densityFactor)
         {
         double result = double.NaN;
         if (geometry.FactorsVary && this.Matrix.ContainsVariable(VariableConstants.Gap))
            {
            result = this.Matrix.GetDouble(VariableConstants.Gap, pointNumber);
            }
         return GetLinearRateFactor(result, out densityFactor);
         }
      /// <summary>
      /// Base initialization runs first, then the file geometry is cached for every later
      /// calculation.
      /// </summary>
      protected override void DoInitializeCalculations()
         {
         base.DoInitializeCalculations();

         // The direct cast gives null for a null geometry but throws InvalidCastException for a
         // geometry that is not a RheologyGeometry.
         geometry = (RheologyGeometry)this.Matrix.File.Geometry;

         if (geometry != null)
            {
            // IsLinear is refreshed only when a geometry exists, so a file without one keeps the
            // previous value.
            _isLinear = geometry.CalcType == GeometryCalcType.Linear;
            }
         }
      /// <summary>
      /// Default spreadsheet columns for Generic, Step (dielectric and tribology ramps) and
      /// TextureGeneral procedures. Any other procedure, or a Step ramp with no case here, falls
      /// back to the base defaults.
      /// </summary>
      protected override List<Guid> GetDefaultSpreadsheetVariables()
         {
         CheckProcedureAndRampTypeInitialized();
         List<Guid> guids = new List<Guid>();
         
         switch (ProcedureType)
            {
            // Generic
            case ProcedureType.Generic:
               guids.Add(VariableConstants.MolecularWeight);
               guids.Add(VariableConstants.W);
               break;

            case ProcedureType.Step:
               switch (RampType)
                  {
                  // Step temperature and frequency ramps list the dielectric columns (capacitance,
                  // loss tangent and both permittivity parts) with zone time and temperature.
                  case (int)StepRampType.RampTemperature:
                  case (int)StepRampType.RampFrequency:
                     guids.Add(VariableConstants.ZoneTimeSeconds);
                     guids.Add(VariableConstants.Capacitance);
                     guids.Add(VariableConstants.DELossTangent);
                     guids.Add(VariableConstants.EpsilonDoublePrime);
                     guids.Add(VariableConstants.EpsilonPrime);
                     guids.Add(VariableConstants.Temperature);
                     break;

                  // Tribology ramps list the derived tribology quantities, followed by the raw
                  // torque, velocity, displacement, gap and normal force they are computed from.
                  case (int)StepRampType.RampTribology:
                  case (int)StepRampType.RampTribologyVelocity:
                     guids.Add(VariableConstants.ZoneTimeSeconds);
                     guids.Add(VariableConstants.Temperature);
                     guids.Add(RheologyVariableConstants.TribologySlidingSpeed);
                     guids.Add(RheologyVariableConstants.TribologyLoadForce);
                     guids.Add(RheologyVariableConstants.TribologyFrictionCoeff);
                     guids.Add(RheologyVariableConstants.TribologyFrictionForce);
                     guids.Add(RheologyVariableConstants.TribologySlidingDistance);
                     guids.Add(RheologyVariableConstants.TribologyFrictionWork);
                     guids.Add(RheologyVariableConstants.TribologyGumbelNumber);
                     guids.Add(RheologyVariableConstants.TribologyFrictionStress);
                     guids.Add(RheologyVariableConstants.TribologyLoadStress);
                     guids.Add(VariableConstants.Torque);
                     guids.Add(VariableConstants.Velocity);
                     guids.Add(VariableConstants.Displacement);
                     guids.Add(VariableConstants.Gap);
                     guids.Add(VariableConstants.NormalForce);
                     break;
                  }
               break;

            case ProcedureType.TextureGeneral:
               switch (RampType)
                  {
                  // OspRampStrain lists only angular frequency and the raw displacement and force
                  // magnitudes. Every other TextureGeneral ramp gets the derived shear and 2D Osp
                  // results.
                  case (int)StepRampType.OspRampStrain:
                     guids.Add(VariableConstants.AngularFrequency);
                     guids.Add(RheologyVariableConstants.OspDynDispMagData);
                     guids.Add(RheologyVariableConstants.OspDynForceMagData);
                     guids.Add(RheologyVariableConstants.OspRawForceMagData);
                     break;
                  default:
                     guids.Add(VariableConstants.AngularFrequency);
                     guids.Add(VariableConstants.ZoneTimeSeconds);
                     guids.Add(VariableConstants.Temperature);
                     guids.Add(RheologyVariableConstants.OspOscillatoryStrain);
                     guids.Add(RheologyVariableConstants.OspOscillatoryStress);
                     guids.Add(RheologyVariableConstants.OspGPrime);
                     guids.Add(RheologyVariableConstants.OspGDoublePrime);
                     guids.Add(RheologyVariableConstants.OspOscillatoryStrain2D);
                     guids.Add(RheologyVariableConstants.OspOscillatoryStress2D);
                     guids.Add(RheologyVariableConstants.OspGPrime2D);
                     guids.Add(RheologyVariableConstants.OspGDoublePrime2D);
                     break;
                  }
               break;

            default:
               // Procedures without a case return the base defaults straight away rather than an
               // empty list.
               return base.GetDefaultSpreadsheetVariables();
            }
         // Only the Step branch can reach this line with an empty list, when its ramp type matches
         // none of the cases.
         return guids.Count > 0 ? guids : base.GetDefaultSpreadsheetVariables();
         }
      /// <summary>
      /// Default graph axes by procedure and ramp. Axis slot 0 must be active for these defaults to
      /// be used; when no case puts a variable there, the base defaults are returned, so every
      /// unhandled combination falls back automatically. Several variables may share slot 2 or 3,
      /// and the scale type is set per slot.
      /// </summary>
      protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
         {
         CheckProcedureAndRampTypeInitialized();
         GraphAxisDefaultsCollection axisDefaults = new GraphAxisDefaultsCollection();
         switch (ProcedureType)
            {
            // Oscillation
            case ProcedureType.Oscillation:
               // Custom oscillation axes apply only when the zone has no QValue scalar, the
               // geometry is linear and the ramp is a frequency sweep. Any other oscillation run
               // leaves slot 0 empty and gets the base defaults.
               if (!this.Matrix.Zone.ScalarPool.ContainsScalar(ScalarIds.QValue))
                  {
                  if (IsLinear)
                     {
                     switch (RampType)
                        {
                        case (int)OscillationRampType.Frequency:
                           axisDefaults.AddVariable(0, VariableConstants.Frequency);
                           axisDefaults.SetScaleType(0, AxisScaleTypes.Log);
                           axisDefaults.AddVariable(3, VariableConstants.TanDelta);
                           axisDefaults.SetScaleType(3, AxisScaleTypes.Log);
                           break;
                        }

                     // The moduli are added only when a ramp case filled slot 0, so a linear run
                     // that is not a frequency sweep still ends with slot 0 inactive.
                     if (axisDefaults[0].Active)
                        {
                        axisDefaults.AddVariable(2, VariableConstants.GPrime);
                        axisDefaults.SetScaleType(2, AxisScaleTypes.Log);
                        axisDefaults.AddVariable(2, VariableConstants.GDoublePrime);
                        axisDefaults.SetScaleType(2, AxisScaleTypes.Log);
                        }
                     }
                  }
               break;

            // Flow
            case ProcedureType.Rotation:
               switch (RampType)
                  {
                  // Stress relaxation plots against zone time. The non-linear and linear cases
                  // swap which of stress and strain goes on slot 2 and which on slot 3.
                  case (int)StepRampType.StressRelaxation:
                     axisDefaults.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                     if (!IsLinear)
                        {
                        axisDefaults.AddVariable(2, VariableConstants.ShearStress);
                        axisDefaults.AddVariable(3, VariableConstants.Strain);
                        }
                     else
                        {
                        axisDefaults.AddVariable(2, VariableConstants.Strain);
                        axisDefaults.AddVariable(3, VariableConstants.ShearStress);
                        }
                     break;

                  // Only linear geometries get custom creep axes; non-linear creep leaves slot 0
                  // empty and falls back to the base defaults.
                  case (int)StepRampType.Creep:
                     if (IsLinear)
                        {
                        axisDefaults.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                        axisDefaults.AddVariable(2, VariableConstants.Compliance);
                        axisDefaults.SetScaleType(2, AxisScaleTypes.Log);
                        axisDefaults.AddVariable(3, VariableConstants.Strain);
                        }
                     break;
                  }
               break;

            // Creep
            case ProcedureType.Step:
               switch (RampType)
                  {
                  // A Step RampTemperature run plots both permittivity parts on slot 2 against
                  // zone time, with temperature on slot 3.
                  case (int)StepRampType.RampTemperature:
                     axisDefaults.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                     axisDefaults.AddVariable(2, VariableConstants.EpsilonPrime);
                     axisDefaults.AddVariable(2, VariableConstants.EpsilonDoublePrime);
                     axisDefaults.AddVariable(3, VariableConstants.Temperature);
                     break;

                  case (int)StepRampType.RampFrequency:
                     axisDefaults.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                     axisDefaults.AddVariable(2, VariableConstants.EpsilonPrime);
                     axisDefaults.AddVariable(2, VariableConstants.EpsilonDoublePrime);
                     axisDefaults.AddVariable(3, VariableConstants.GStar);
                     break;

                  // Tribology ramps plot friction coefficient and load force against sliding
                  // speed.
                  case (int)StepRampType.RampTribology:
                  case (int)StepRampType.RampTribologyVelocity:
                     axisDefaults.AddVariable(0, RheologyVariableConstants.TribologySlidingSpeed);
                     axisDefaults.AddVariable(2, RheologyVariableConstants.TribologyFrictionCoeff);
                     axisDefaults.AddVariable(3, RheologyVariableConstants.TribologyLoadForce);
                     break;
                  }
               break;

            // OTS
            case ProcedureType.OffsetTimeSeries:
               // Offset time series plots oscillatory stress on a log scale against harmonic
               // number.
               axisDefaults.AddVariable(2, VariableConstants.OscillatoryStress);
               axisDefaults.SetScaleType(2, AxisScaleTypes.Log);
               axisDefaults.AddVariable(0, VariableConstants.Harmonic);
               break;

            // LAOS
            case ProcedureType.LAOS:
               // The LAOS moduli and parameters are set before the ramp switch. An unlisted ramp
               // type leaves slot 0 empty, so the whole set is discarded in favour of the base
               // defaults.
               axisDefaults.AddVariable(2, RheologyVariableConstants.LargeStrainModulus);
               axisDefaults.AddVariable(2, RheologyVariableConstants.MinimumStrainModulus);
               axisDefaults.SetScaleType(2, AxisScaleTypes.Log);
               axisDefaults.AddVariable(3, RheologyVariableConstants.ThickeningParameter);
               axisDefaults.AddVariable(3, RheologyVariableConstants.StiffeningParameter);

               switch (RampType)
                  {
                  case (int)OscillationRampType.Time:
                     axisDefaults.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                     break;
                  case (int)OscillationRampType.Frequency:
                     axisDefaults.AddVariable(0, VariableConstants.AngularFrequency);
                     axisDefaults.SetScaleType(0, AxisScaleTypes.Log);
                     break;
                  case (int)OscillationRampType.Amplitude:
                     axisDefaults.AddVariable(0, VariableConstants.OscillatoryStrain);
                     axisDefaults.SetScaleType(0, AxisScaleTypes.Log);
                     break;
                  }
               break;

            // Texture General
            case ProcedureType.TextureGeneral:
               switch (RampType)
                  {
                  case (int)StepRampType.OspSweepFreq:
                  case (int)StepRampType.OspDynamicFreq:
                     axisDefaults.AddVariable(0, VariableConstants.AngularFrequency);
                     axisDefaults.SetScaleType(0, AxisScaleTypes.Log);
                     break;

                  case (int)StepRampType.OspSweepStrain:
                  case (int)StepRampType.OspDynamicStrain:
                     axisDefaults.AddVariable(0, RheologyVariableConstants.OspOscillatoryStrain);
                     break;

                  case (int)StepRampType.OspSweepTemp:
                  case (int)StepRampType.OspSweepTempCross:
                  case (int)StepRampType.OspDynamicTemp:
                  case (int)StepRampType.OspConstantTemp:
                     axisDefaults.AddVariable(0, VariableConstants.Temperature);
                     break;

                  case (int)StepRampType.OspSweepTime:
                  case (int)StepRampType.OspSweepTimeCross:
                     axisDefaults.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                     break;

                  case (int)StepRampType.OspRampFreq:
                     axisDefaults.AddVariable(0, VariableConstants.AngularFrequency);
                     axisDefaults.AddVariable(2, RheologyVariableConstants.OspDelta);
                     axisDefaults.AddVariable(3, RheologyVariableConstants.OspDynForceMagData);
                     break;

                  case (int)StepRampType.OspRampStrain:
                     axisDefaults.AddVariable(0, VariableConstants.AngularFrequency);
                     axisDefaults.AddVariable(2, RheologyVariableConstants.OspDynDispMagData);
                     axisDefaults.AddVariable(3, RheologyVariableConstants.OspDynForceMagData);
                     axisDefaults.SetScaleType(0, AxisScaleTypes.Log);
                     axisDefaults.SetScaleType(3, AxisScaleTypes.Log);
                     break;
                  }

               // The ramp-strain and ramp-frequency cases set their own slot 2 and 3 variables
               // above, so only the sweep, dynamic, temperature and time ramps get the moduli
               // here. Each modulus uses its 2D variant when the matrix holds it, for example
               // OspGPrime2D over OspGPrime.
               if (axisDefaults[0].Active && (RampType != (int)StepRampType.OspRampStrain && RampType != (int)StepRampType.OspRampFreq))
                  {
                  axisDefaults.AddVariable(2, this.Matrix.ContainsVariable(RheologyVariableConstants.OspGPrime2D) ? RheologyVariableConstants.OspGPrime2D : RheologyVariableConstants.OspGPrime);
                  axisDefaults.AddVariable(2, this.Matrix.ContainsVariable(RheologyVariableConstants.OspGDoublePrime2D) ? RheologyVariableConstants.OspGDoublePrime2D : RheologyVariableConstants.OspGDoublePrime);
                  axisDefaults.AddVariable(3, this.Matrix.ContainsVariable(RheologyVariableConstants.OspTanDelta2D) ? RheologyVariableConstants.OspTanDelta2D : RheologyVariableConstants.OspTanDelta);
                  axisDefaults.SetScaleType(2, AxisScaleTypes.Log);
                  }
               break;
            default:
               return base.GetDefaultGraphVariables();
            }
         // Slot 0 decides whether any of this method's choices are kept, including the moduli
         // added just above.
         return axisDefaults[0].Active ? axisDefaults : base.GetDefaultGraphVariables();
         }


      /// <summary>
      /// Base standard variables come first, then procedure-specific ones, then the dielectric,
      /// electro-rheology and tribology display sets, which are added for every procedure. Shear
      /// quantities are then removed for tribology geometries, and one fixed Guid is appended last
      /// whatever the procedure.
      /// </summary>
      protected override void InitializeStandardVariables()
         {
         base.InitializeStandardVariables();

         switch (ProcedureType)
            {
            case ProcedureType.Step:
            // Scripted experiments share the step standard variables.
            case ProcedureType.Script:
               StandardVariables.Add(VariableConstants.Temperature);
               StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
               StandardVariables.Add(VariableConstants.ZoneTimeSeconds);
               StandardVariables.Add(VariableConstants.Gap);
               break;
            // Transient procedures get the same temperature, time and gap set as Step, but only
            // when the ramp is Creep.
            case ProcedureType.Transient:
               if (this.RampType == (int)StepRampType.Creep)
                  {
                  StandardVariables.Add(VariableConstants.Temperature);
                  StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
                  StandardVariables.Add(VariableConstants.ZoneTimeSeconds);
                  StandardVariables.Add(VariableConstants.Gap);
                  }
               break;
            // Texture General
            case ProcedureType.TextureGeneral:
               // TextureGeneral lists the raw magnitudes, the shear and extensional Osp results
               // and their 2D combinations for every ramp type.
               StandardVariables.Add(VariableConstants.Frequency);     
               StandardVariables.Add(VariableConstants.AngularFrequency);
               StandardVariables.Add(VariableConstants.ZoneTimeSeconds);
               StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
               StandardVariables.Add(VariableConstants.Temperature);   
               StandardVariables.Add(RheologyVariableConstants.OspDynDispMagData);
               StandardVariables.Add(RheologyVariableConstants.OspDynForceMagData);

               StandardVariables.Add(RheologyVariableConstants.OspOscillatoryStrain);
               StandardVariables.Add(RheologyVariableConstants.OspExtensionalOscillatoryStrain);
               StandardVariables.Add(RheologyVariableConstants.OspOscillatoryStress);
               StandardVariables.Add(RheologyVariableConstants.OspExtensionalOscillatoryStress);

               StandardVariables.Add(RheologyVariableConstants.OspDelta);
               StandardVariables.Add(RheologyVariableConstants.OspTanDelta);
               StandardVariables.Add(RheologyVariableConstants.OspGPrime);
               StandardVariables.Add(RheologyVariableConstants.OspGDoublePrime);   
               StandardVariables.Add(RheologyVariableConstants.OspGStar);          
               StandardVariables.Add(RheologyVariableConstants.OspEtaStar);        
               StandardVariables.Add(RheologyVariableConstants.OspEPrime);         
               StandardVariables.Add(RheologyVariableConstants.OspEDoublePrime);   
               StandardVariables.Add(RheologyVariableConstants.OspEStar);          
               StandardVariables.Add(RheologyVariableConstants.OspExtensionalEtaStar);

               StandardVariables.Add(RheologyVariableConstants.OspOrientationAngle);
               StandardVariables.Add(RheologyVariableConstants.OspOscillatoryStrain2D);
               StandardVariables.Add(RheologyVariableConstants.OspOscillatoryStress2D);
               StandardVariables.Add(RheologyVariableConstants.OspDelta2D);
               StandardVariables.Add(RheologyVariableConstants.OspTanDelta2D);
               StandardVariables.Add(RheologyVariableConstants.OspGPrime2D);     
               StandardVariables.Add(RheologyVariableConstants.OspGDoublePrime2D);   
               StandardVariables.Add(RheologyVariableConstants.OspGStar2D);
               StandardVariables.Add(RheologyVariableConstants.OspEtaStar2D);

               // Only the frequency, strain and temperature sweeps also list the plain shear
               // oscillation results, which the 2D Osp calculations combine with the Osp values.
               if (RampType == (int)StepRampType.OspSweepFreq || RampType == (int)StepRampType.OspSweepStrain || RampType == (int)StepRampType.OspSweepTemp)
                  {
                  StandardVariables.Add(VariableConstants.OscillatoryStrain);
                  StandardVariables.Add(VariableConstants.OscillatoryStress);
                  StandardVariables.Add(VariableConstants.Delta);
                  StandardVariables.Add(VariableConstants.TanDelta);
                  StandardVariables.Add(VariableConstants.GPrime);
                  StandardVariables.Add(VariableConstants.GDoublePrime);
                  StandardVariables.Add(VariableConstants.GStar);
                  StandardVariables.Add(VariableConstants.EtaStar);
                  StandardVariables.Add(VariableConstants.ShearRate);
                  }
               break;
            }

         // Add the d/eta variables to any generic procedure
         foreach (Guid g in StandardDisplayDetaVariables)
            {
            // Added for every procedure, after the procedure-specific variables.
            StandardVariables.Add(g);
            }
         // Add the electro-rheology variables
         foreach (Guid g in StandardDisplayElectroRheologyVariables)
            {
            // Electro-rheology variables are likewise added whatever the procedure.
            StandardVariables.Add(g);
            }
         // Add the tribology variables to any generic procedure

         StandardVariables.AddRange(StandardDisplayTribologyVariables);

         // Removal runs after all additions, so shear stress, rate, strain and normal stress added
         // by the base or by the TextureGeneral sweep branch are dropped too. Each Remove runs
         // only after Contains confirms the item is present.
         if (geometry is TribologyGeometry)
            {
            if (StandardVariables.Contains(VariableConstants.ShearStress))
               StandardVariables.Remove(VariableConstants.ShearStress);
            if (StandardVariables.Contains(VariableConstants.ShearRate))
               StandardVariables.Remove(VariableConstants.ShearRate);
            if (StandardVariables.Contains(VariableConstants.Strain))
               StandardVariables.Remove(VariableConstants.Strain);
            if (StandardVariables.Contains(VariableConstants.NormalStress))
               StandardVariables.Remove(VariableConstants.NormalStress);
            }

         // Appended unconditionally after the tribology removals, so it stays in the list for
         // every procedure and geometry.
         StandardVariables.Add(new Guid(" {942E0910-0599-4AB5-BC58-B5FA83DC8744}"));
         }
      /// <summary>
      /// Fundamental (stored) variables for Generic runs and Step temperature ramps, with their
      /// storage types collected in a parallel list. Every other case defers to the base, whose
      /// call also refills storageTypes.
      /// </summary>
      protected override List<Guid> GetStandardFundamentalVariables(out List<ValueStorageType> storageTypes)
         {
         CheckProcedureAndRampTypeInitialized();

         bool standard = true;
         List<Guid> variables = new List<Guid>();
         storageTypes = new List<ValueStorageType>();
         switch (ProcedureType)
            {
            case ProcedureType.Generic:
               AddVariableToList(variables, VariableConstants.MolecularWeight, storageTypes);
               AddVariableToList(variables, VariableConstants.W, storageTypes);
               AddVariableToList(variables, VariableConstants.MwwM, storageTypes);
               break;
            case ProcedureType.Step:
               switch (RampType)
                  {
                  case (int)StepRampType.RampTemperature:
                     AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
                     AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
                     // Temperature ramps also store the raw dielectric channels; AddVariables
                     // skips any Guid already listed.
                     var otherVariables = this.GetStandardFundamentalDetaVariables();
                     AddVariables(otherVariables, variables, storageTypes);
                     break;
                  default:
                     standard = false;
                     break;
                  }
               break;
            default:
               standard = false;
               break;
            }
         // The standard flag picks between the list built here and the base list.
         return standard ? variables : base.GetStandardFundamentalVariables(out storageTypes);
         }

      /// <summary>
      /// Appends each Guid not yet in variables through the base helper, passing storageTypes with
      /// it so the two lists stay aligned. Guids already present are skipped, so an existing entry
      /// is never listed twice.
      /// </summary>
      protected void AddVariables(List<Guid> variablesToAdd, List<Guid> variables, List<ValueStorageType> storageTypes)
         {

         foreach (var guid in variablesToAdd)
            {
            if (!variables.Contains(guid))
               {
               base.AddVariableToList(variables, guid, storageTypes);
               }
            }
         }

      /// <summary>
      /// Returns a copy of StandardDetaVariables, so callers can change the list without touching
      /// the shared static array. Subclasses may override it to store other dielectric channels.
      /// </summary>
      protected virtual List<Guid> GetStandardFundamentalDetaVariables()
         {
         return new List<Guid>(StandardDetaVariables);
         }


      /// <summary>
      /// Raw dielectric channels stored per point. The permittivities, phase angle and conductance
      /// are derived from these, so they appear only in the display set below.
      /// </summary>
      private static readonly Guid[] StandardDetaVariables = new[]
                                                                 {
                                                                 VariableConstants.Capacitance, 
                                                                 VariableConstants.DELossTangent, 
                                                                 VariableConstants.DEFrequency, 
                                                                 VariableConstants.DEVoltage, 
                                                                 RheologyVariableConstants.DetaSetupBits
                                                                 };

      /// <summary>
      /// Dielectric variables shown as standard, including the derived ones whose inputs
      /// PopulateVariableMaps declares.
      /// </summary>
      private static readonly Guid[] StandardDisplayDetaVariables = new[]
                                                                 {
                                                                 VariableConstants.Capacitance, 
                                                                 VariableConstants.DELossTangent,
                                                                 VariableConstants.EpsilonDoublePrime,
                                                                 VariableConstants.EpsilonPrime,
                                                                 VariableConstants.EpsilonStar,
                                                                 VariableConstants.DEFrequency, 
                                                                 VariableConstants.DEVoltage, 
                                                                 VariableConstants.DEPhaseAngle, 
                                                                 VariableConstants.Conductance
                                                                 };

      /// <summary>
      /// Electro-rheology variables added to the standard list for every procedure.
      /// </summary>
      private static readonly Guid[] StandardDisplayElectroRheologyVariables = new[]
                                                                 {
                                                                 VariableConstants.ERVoltage,
                                                                 VariableConstants.ERCurrent,
                                                                 VariableConstants.ERSetDCVoltage,
                                                                 VariableConstants.ERSetACVoltage,
                                                                 };

      /// <summary>
      /// Tribology results added to every procedure's standard list. They are given input maps only
      /// when the geometry is a TribologyGeometry.
      /// </summary>
      private static readonly Guid[] StandardDisplayTribologyVariables = new[]
                                                                 {
                                                                 RheologyVariableConstants.TribologyFrictionCoeff,
                                                                 RheologyVariableConstants.TribologyFrictionForce,
                                                                 RheologyVariableConstants.TribologyFrictionWork,
                                                                 RheologyVariableConstants.TribologyGumbelNumber,
                                                                 RheologyVariableConstants.TribologyLoadForce,
                                                                 RheologyVariableConstants.TribologySlidingDistance,
                                                                 RheologyVariableConstants.TribologySlidingSpeed,
                                                                 RheologyVariableConstants.TribologyFrictionStress,
                                                                 RheologyVariableConstants.TribologyLoadStress
                                                                 };

      /// <summary>
      /// Declares the inputs each derived variable needs, then lets the base add its own maps. Gap
      /// is an input to the strain constant only when the geometry's factors vary with gap. With no
      /// geometry, neither strain constant is mapped.
      /// </summary>
      protected override void PopulateVariableMaps()
         {
         if (this.geometry != null)
            {
            if (geometry.FactorsVary)
               {
               // The linear constant is mapped only for a linear geometry whose
               // LinearStrainConstant is a real non-zero number. For example, a linear geometry
               // with LinearStrainConstant 0 maps StrainConstant instead.
               if (_isLinear && !Double.IsNaN(geometry.LinearStrainConstant) && geometry.LinearStrainConstant != 0.0)
                  {
                  PopulateVariablesRequiredBy(RheologyVariableConstants.LinearStrainConstant, new[] { ResultsFileMonitorableObjects.Geometry, VariableConstants.Gap });
                  }
               else
                  {
                  PopulateVariablesRequiredBy(RheologyVariableConstants.StrainConstant, new[] { ResultsFileMonitorableObjects.Geometry, VariableConstants.Gap });
                  }
               }
            else
               {
               if (_isLinear && !Double.IsNaN(geometry.LinearStrainConstant) && geometry.LinearStrainConstant != 0.0)
                  {
                  PopulateVariablesRequiredBy(RheologyVariableConstants.LinearStrainConstant, new[] { ResultsFileMonitorableObjects.Geometry });
                  }
               else
                  {
                  PopulateVariablesRequiredBy(RheologyVariableConstants.StrainConstant, new[] { ResultsFileMonitorableObjects.Geometry });
                  }
               }
            }

         // Each Chebyshev elastic coefficient depends on one odd-harmonic storage modulus, and
         // each viscous one on that harmonic's loss modulus and the angular frequency, matching
         // CalcChebishevE3 to CalcChebishevV9.
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevE3, new[] { RheologyVariableConstants.GPrime3 });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevE5, new[] { RheologyVariableConstants.GPrime5 });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevE7, new[] { RheologyVariableConstants.GPrime7 });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevE9, new[] { RheologyVariableConstants.GPrime9 });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevV3, new[] { RheologyVariableConstants.GDoublePrime3, VariableConstants.AngularFrequency });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevV5, new[] { RheologyVariableConstants.GDoublePrime5, VariableConstants.AngularFrequency });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevV7, new[] { RheologyVariableConstants.GDoublePrime7, VariableConstants.AngularFrequency });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevV9, new[] { RheologyVariableConstants.GDoublePrime9, VariableConstants.AngularFrequency });
         // Elastic intensities divide by the fundamental G'. Viscous intensities use the harmonic
         // loss modulus over the fundamental G'', as the calculations below do.
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevE3Intensity, new[] { RheologyVariableConstants.ChebishevE3, VariableConstants.GPrime });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevE5Intensity, new[] { RheologyVariableConstants.ChebishevE5, VariableConstants.GPrime });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevE7Intensity, new[] { RheologyVariableConstants.ChebishevE7, VariableConstants.GPrime });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevE9Intensity, new[] { RheologyVariableConstants.ChebishevE9, VariableConstants.GPrime });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevV3Intensity, new[] { RheologyVariableConstants.GDoublePrime3, VariableConstants.GDoublePrime });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevV5Intensity, new[] { RheologyVariableConstants.GDoublePrime5, VariableConstants.GDoublePrime });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevV7Intensity, new[] { RheologyVariableConstants.GDoublePrime7, VariableConstants.GDoublePrime });
         PopulateVariablesRequiredBy(RheologyVariableConstants.ChebishevV9Intensity, new[] { RheologyVariableConstants.GDoublePrime9, VariableConstants.GDoublePrime });
         // The dielectric chain runs as follows: capacitance and gap give epsilon prime, epsilon
         // prime with the loss tangent gives epsilon double prime, and the two give epsilon star.
         // The geometry is an input to epsilon prime because its dielectric factor comes from the
         // geometry.
         PopulateVariablesRequiredBy(VariableConstants.EpsilonStar, new[] { VariableConstants.EpsilonPrime, VariableConstants.EpsilonDoublePrime });
         PopulateVariablesRequiredBy(VariableConstants.EpsilonPrime, new[] { VariableConstants.Capacitance, VariableConstants.Gap, ResultsFileMonitorableObjects.Geometry });
         PopulateVariablesRequiredBy(VariableConstants.EpsilonDoublePrime, new[] { VariableConstants.EpsilonPrime, VariableConstants.DELossTangent });

         // Conductance and the bridge-mode text both need DetaSetupBits, because its lowest bit
         // selects series or parallel mode.
         PopulateVariablesRequiredBy(VariableConstants.Conductance, new[] { VariableConstants.DELossTangent, VariableConstants.Capacitance, VariableConstants.DEFrequency, RheologyVariableConstants.DetaSetupBits });
         PopulateVariablesRequiredBy(RheologyVariableConstants.DEBridgeModeText, new[] {RheologyVariableConstants.DetaSetupBits});
         PopulateVariablesRequiredBy(VariableConstants.DEPhaseAngle, new[] { VariableConstants.DELossTangent });

         // Tribology maps exist only for tribology geometries.
         if (geometry is TribologyGeometry)
            {
            PopulateVariablesRequiredBy(RheologyVariableConstants.TribologyLoadForce, new[] { VariableConstants.NormalForce, ResultsFileMonitorableObjects.Geometry });
            PopulateVariablesRequiredBy(RheologyVariableConstants.TribologyFrictionForce, new[] { VariableConstants.Torque, ResultsFileMonitorableObjects.Geometry });
            PopulateVariablesRequiredBy(RheologyVariableConstants.TribologySlidingSpeed, new[] { VariableConstants.Velocity, ResultsFileMonitorableObjects.Geometry });
            PopulateVariablesRequiredBy(RheologyVariableConstants.TribologySlidingDistance, new[] { VariableConstants.Displacement, ResultsFileMonitorableObjects.Geometry });
            PopulateVariablesRequiredBy(RheologyVariableConstants.TribologyFrictionCoeff, new[] { VariableConstants.Torque, VariableConstants.NormalForce, ResultsFileMonitorableObjects.Geometry });
            // Friction work depends on two derived tribology variables rather than on raw
            // channels.
            PopulateVariablesRequiredBy(RheologyVariableConstants.TribologyFrictionWork, new[] { RheologyVariableConstants.TribologyFrictionForce, RheologyVariableConstants.TribologySlidingDistance });
            PopulateVariablesRequiredBy(RheologyVariableConstants.TribologyFrictionStress, new[] { VariableConstants.Torque, ResultsFileMonitorableObjects.Geometry });
            PopulateVariablesRequiredBy(RheologyVariableConstants.TribologyLoadStress, new[] { RheologyVariableConstants.TribologyLoadForce, ResultsFileMonitorableObjects.Geometry });
            // The as-cast cannot be null here, because the enclosing check already confirmed the
            // type; the Gumbel number is mapped only for the ring-on-plate fixture.
            if ((geometry as TribologyGeometry).Fixture == TribologyGeometry.FixtureType.RingOnPlate)
               {
               PopulateVariablesRequiredBy(RheologyVariableConstants.TribologyGumbelNumber, new[] { VariableConstants.Displacement, VariableConstants.NormalForce, ResultsFileMonitorableObjects.Geometry });
               }
            }
         // The base maps are added after the rheology ones.
         base.PopulateVariableMaps();
         }
      /// <summary>
      /// Bridge-mode text is stored as strings and setup bits as long integers; every other
      /// variable gets the base storage type.
      /// </summary>
      protected override ValueStorageType GetDefaultVariableStorageType(Guid variable)
         {
         if (variable == RheologyVariableConstants.DEBridgeModeText)
            {
            return ValueStorageType.String;
            }
         else if (variable == RheologyVariableConstants.DetaSetupBits)
            {
            return ValueStorageType.Long;
            }
         return base.GetDefaultVariableStorageType(variable);
         }
      /// <summary>
      /// Per-point dispatcher. A variable seen before is computed through its cached delegate in
      /// ForwardCalculations. Otherwise the if-chain finds its routine, computes this point and
      /// caches the routine so later points skip the chain. TryGetValue runs first, so each
      /// variable is added to the dictionary only once.
      /// </summary>
      protected override void CalcValue(int variableIndex, int pointNumber)
         {
         // The Guid of the column at this index; all dispatch below is by Guid.
         Guid variable = this.Matrix.GetVariable(variableIndex);

         ForwardCalculation forward;
         if (ForwardCalculations.TryGetValue(variable, out forward))
            {
            forward(variableIndex, pointNumber);
            }
         else if (variable == RheologyVariableConstants.StrainConstant)
            {
            CalcStrainConstant(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcStrainConstant);
            }
         else if (variable == RheologyVariableConstants.LinearStrainConstant)
            {
            CalcLinearStrainConstant(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcLinearStrainConstant);
            }
         else if (variable == RheologyVariableConstants.ChebishevE3)
            {
            CalcChebishevE3(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevE3);
            }
         else if (variable == RheologyVariableConstants.ChebishevE5)
            {
            CalcChebishevE5(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevE5);
            }
         else if (variable == RheologyVariableConstants.ChebishevE7)
            {
            CalcChebishevE7(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevE7);
            }
         else if (variable == RheologyVariableConstants.ChebishevE9)
            {
            CalcChebishevE9(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevE9);
            }
         else if (variable == RheologyVariableConstants.ChebishevV3)
            {
            CalcChebishevV3(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevV3);
            }
         else if (variable == RheologyVariableConstants.ChebishevV5)
            {
            CalcChebishevV5(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevV5);
            }
         else if (variable == RheologyVariableConstants.ChebishevV7)
            {
            CalcChebishevV7(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevV7);
            }
         else if (variable == RheologyVariableConstants.ChebishevV9)
            {
            CalcChebishevV9(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevV9);
            }
         else if (variable == RheologyVariableConstants.ChebishevE3Intensity)
            {
            CalcChebishevE3Intensity(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevE3Intensity);
            }
         else if (variable == RheologyVariableConstants.ChebishevE5Intensity)
            {
            CalcChebishevE5Intensity(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevE5Intensity);
            }
         else if (variable == RheologyVariableConstants.ChebishevE7Intensity)
            {
            CalcChebishevE7Intensity(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevE7Intensity);
            }
         else if (variable == RheologyVariableConstants.ChebishevE9Intensity)
            {
            CalcChebishevE9Intensity(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevE9Intensity);
            }
         else if (variable == RheologyVariableConstants.ChebishevV3Intensity)
            {
            CalcChebishevV3Intensity(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevV3Intensity);
            }
         else if (variable == RheologyVariableConstants.ChebishevV5Intensity)
            {
            CalcChebishevV5Intensity(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevV5Intensity);
            }
         else if (variable == RheologyVariableConstants.ChebishevV7Intensity)
            {
            CalcChebishevV7Intensity(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevV7Intensity);
            }
         else if (variable == RheologyVariableConstants.ChebishevV9Intensity)
            {
            CalcChebishevV9Intensity(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcChebishevV9Intensity);
            }
         else if (variable == VariableConstants.EpsilonStar)
            {
            CalcEpsilonStar(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcEpsilonStar);
            }
         else if (variable == VariableConstants.EpsilonPrime)
            {
            CalcEpsilonPrime(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcEpsilonPrime);
            }
         else if (variable == VariableConstants.EpsilonDoublePrime)
            {
            CalcEpsilonDoublePrime(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcEpsilonDoublePrime);
            }
         else if (variable == RheologyVariableConstants.DEBridgeModeText)
            {
            CalcDEBridgeModeText(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcDEBridgeModeText);
            }
         else if (variable == VariableConstants.Conductance)
            {
            CalcConductance(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcConductance);
            }
         else if (variable == VariableConstants.DEPhaseAngle)
            {
            CalcDEPhaseAngle(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcDEPhaseAngle);
            }
         else if (variable == RheologyVariableConstants.TribologyLoadForce)
            {
            CalcTribologyLoadForce(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcTribologyLoadForce);
            }
         else if (variable == RheologyVariableConstants.TribologyFrictionForce)
            {
            CalcTribologyFrictionForce(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcTribologyFrictionForce);
            }
         else if (variable == RheologyVariableConstants.TribologySlidingSpeed)
            {
            CalcTribologySlidingSpeed(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcTribologySlidingSpeed);
            }
         else if (variable == RheologyVariableConstants.TribologySlidingDistance)
            {
            CalcTribologySlidingDistance(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcTribologySlidingDistance);
            }
         else if (variable == RheologyVariableConstants.TribologyFrictionCoeff)
            {
            CalcTribologyFrictionCoefficient(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcTribologyFrictionCoefficient);
            }
         else if (variable == RheologyVariableConstants.TribologyFrictionWork)
            {
            CalcTribologyFrictionWork(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcTribologyFrictionWork);
            }
         else if (variable == RheologyVariableConstants.TribologyGumbelNumber)
            {
            CalcTribologyGumbelNumber(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcTribologyGumbelNumber);
            }
         else if (variable == RheologyVariableConstants.TribologyFrictionStress)
            {
            CalcTribologyFrictionStress(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcTribologyFrictionStress);
            }
         else if (variable == RheologyVariableConstants.TribologyLoadStress)
            {
            CalcTribologyLoadStress(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcTribologyLoadStress);
            }
    
         // Begin TextureGeneral Calcs
         else if (variable == RheologyVariableConstants.OspDelta)
            {
            CalcOspDelta(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspDelta);
            }
         else if (variable == RheologyVariableConstants.OspTanDelta)
            {
            CalcOspTanDelta(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspTanDelta);
            }
         else if (variable == RheologyVariableConstants.OspOscillatoryStrain)
            {
            CalcOspOscillatoryStrain(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspOscillatoryStrain);
            }
         else if (variable == RheologyVariableConstants.OspOscillatoryStress)
            {
            CalcOspOscillatoryStress(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspOscillatoryStress);
            }
         else if (variable == RheologyVariableConstants.OspEtaStar)
            {
            CalcOspEtaStar(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspEtaStar);
            }
         else if (variable == RheologyVariableConstants.OspExtensionalOscillatoryStrain)
            {
            // The extensional Osp strain and stress reuse the shear routines, so they hold the
            // same values as OspOscillatoryStrain and OspOscillatoryStress.
            CalcOspOscillatoryStrain(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspOscillatoryStrain);
            }
         else if (variable == RheologyVariableConstants.OspExtensionalOscillatoryStress)
            {
            CalcOspOscillatoryStress(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspOscillatoryStress);
            }
         else if (variable == RheologyVariableConstants.OspExtensionalEtaStar)
            {
            CalcOspExtensionalEtaStar(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspExtensionalEtaStar);
            }
         else if (variable == RheologyVariableConstants.OspOscillatoryStrain2D)
            {
            CalcOspOscillatoryStrain2D(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspOscillatoryStrain2D);
            }
         else if (variable == RheologyVariableConstants.OspOscillatoryStress2D)
            {
            CalcOspOscillatoryStress2D(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspOscillatoryStress2D);
            }
         else if (variable == RheologyVariableConstants.OspOrientationAngle)
            {
            CalcOspOrientationAngle(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspOrientationAngle);
            }
         else if (variable == RheologyVariableConstants.OspDelta2D)
            {
            CalcOspDelta2D(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspDelta2D);
            }
         else if (variable == RheologyVariableConstants.OspTanDelta2D)
            {
            CalcOspTanDelta2D(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspTanDelta2D);
            }
         else if (variable == RheologyVariableConstants.OspGStar2D)
            {
            CalcOspGStar2D(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspGStar2D);
            }
         else if (variable == RheologyVariableConstants.OspGPrime2D)
            {
            CalcOspGPrime2D(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspGPrime2D);
            }
         else if (variable == RheologyVariableConstants.OspGDoublePrime2D)
            {
            CalcOspGDoublePrime2D(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspGDoublePrime2D);
            }
         else if (variable == RheologyVariableConstants.OspEtaStar2D)
            {
            CalcOspEtaStar2D(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspEtaStar2D);
            }
         else if (variable == RheologyVariableConstants.OspStrain)
            {
            CalcOspStrain(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspStrain);
            }
         else if (variable == RheologyVariableConstants.OspStress)
            {
            CalcOspStress(variableIndex, pointNumber);
            ForwardCalculations.Add(variable, CalcOspStress);
            }
         else
            {
            // Variables not handled by this class go to the base calculator.
            base.CalcValue(variableIndex, pointNumber);
            }
         }

      /// <summary>
      /// Osp oscillatory strain is the dynamic displacement magnitude times the linear rate factor
      /// at this point, which follows the gap when the geometry's factors vary. For a magnitude of
      /// 0.02 and a factor of 50, the strain is 1.0.
      /// </summary>
      private void CalcOspOscillatoryStrain(int variableIndex, int pointNumber)
         {
         double dynDispMag = Matrix.GetDouble(RheologyVariableConstants.OspDynDispMagData, pointNumber);
         double linearRateFactor = GetLinearRateFactor(pointNumber);
         RegisterResult(variableIndex, pointNumber, dynDispMag * linearRateFactor);
         }
      /// <summary>
      /// Osp oscillatory stress is the dynamic force magnitude times the geometry's fixed
      /// LinearStressConstant, with no gap dependence. For a force of 2 and a constant of 1000, the
      /// stress is 2000.
      /// </summary>
      private void CalcOspOscillatoryStress(int variableIndex, int pointNumber)
         {
         double dynForceMag = Matrix.GetDouble(RheologyVariableConstants.OspDynForceMagData, pointNumber);
         double linearStressConstant = geometry.LinearStressConstant;
         RegisterResult(variableIndex, pointNumber, dynForceMag * linearStressConstant);
         }

      /// <summary>
      /// Phase lag of force behind displacement in radians, wrapped into the window from -π/2 up to
      /// but not including 1.5π. For a force phase of 5.0 and a displacement phase of 0.0, the
      /// difference 5.0 is at least 1.5π (about 4.712), so 2π is taken off, giving about -1.283,
      /// which lies inside the window. The method is virtual so subclasses can compute the phase
      /// differently.
      /// </summary>
      protected virtual void CalcOspDelta(int variableIndex, int pointNumber)
         {
         double dynForcePhase = Matrix.GetDouble(RheologyVariableConstants.OspDynForcePhaseData, pointNumber);
         double dynDispPhase = Matrix.GetDouble(RheologyVariableConstants.OspDynDispPhaseData, pointNumber);

         double result = dynForcePhase - dynDispPhase;
         // Each loop is guarded by the ±100 bounds, so a difference of 100 or more, or of -100 or
         // less, is stored as it is.
         if (result < 100)
            {
            // lower =  minus PI/2, upper = 1.5 * PI
            while (result >= (  1.5)  * Math.PI)
               {
               result -= 2 * Math.PI;
               }
            }
         if (result > -100)
            {
            // lower =  minus PI/2, upper = minus PI/2 + 2 * PI
            while (result < (-  0.5)  * Math.PI)
               {
               result += 2 * Math.PI;
               }
            }
         RegisterResult(variableIndex, pointNumber, result);
         }

      /// <summary>
      /// Tangent of the wrapped Osp phase in radians; a phase near ±π/2 gives a very large
      /// magnitude.
      /// </summary>
      private void CalcOspTanDelta(int variableIndex, int pointNumber)
         {
         double ospDelta = Matrix.GetDouble(RheologyVariableConstants.OspDelta, pointNumber);
         RegisterResult(variableIndex, pointNumber, Math.Tan(ospDelta));
         }
      /// <summary>
      /// Complex viscosity as OspGStar over angular frequency; 1000 at 10 rad/s gives 100. A zero
      /// frequency gives an infinite or NaN result under IEEE division.
      /// </summary>
      private void CalcOspEtaStar(int variableIndex, int pointNumber)
         {
         double gStar = Matrix.GetDouble(RheologyVariableConstants.OspGStar, pointNumber);
         double angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
         RegisterResult(variableIndex, pointNumber, gStar / angularFrequency);
         }
      /// <summary>
      /// Extensional counterpart, using OspEStar over the same angular frequency.
      /// </summary>
      private void CalcOspExtensionalEtaStar(int variableIndex, int pointNumber)
         {
         double estar = Matrix.GetDouble(RheologyVariableConstants.OspEStar, pointNumber);
         double angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
         RegisterResult(variableIndex, pointNumber, estar / angularFrequency);
         }
      /// <summary>
      /// Combines the Osp strain and the plain oscillatory strain as perpendicular components, so
      /// 0.03 and 0.04 give 0.05.
      /// </summary>
      private void CalcOspOscillatoryStrain2D(int variableIndex, int pointNumber)
         {
         double ospOscStrain = Matrix.GetDouble(RheologyVariableConstants.OspOscillatoryStrain, pointNumber);
         double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
         RegisterResult(variableIndex, pointNumber, Math.Sqrt(ospOscStrain * ospOscStrain + oscStrain * oscStrain));
         }
      /// <summary>
      /// The same root-sum-of-squares combination, applied to the Osp and plain oscillatory
      /// stresses.
      /// </summary>
      private void CalcOspOscillatoryStress2D(int variableIndex, int pointNumber)
         {
         double ospOscStress = Matrix.GetDouble(RheologyVariableConstants.OspOscillatoryStress, pointNumber);
         double oscStress = Matrix.GetDouble(VariableConstants.OscillatoryStress, pointNumber);
         RegisterResult(variableIndex, pointNumber, Math.Sqrt(ospOscStress * ospOscStress + oscStress * oscStress));
         }
      /// <summary>
      /// Angle of the combined strain, from the plain strain over the Osp strain through atan, so
      /// the result lies between -π/2 and π/2. A zero Osp strain gives ±π/2 from an infinite ratio,
      /// and both zero give NaN.
      /// </summary>
      private void CalcOspOrientationAngle(int variableIndex, int pointNumber)
         {
         double ospOscStrain = Matrix.GetDouble(RheologyVariableConstants.OspOscillatoryStrain, pointNumber);
         double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
         RegisterResult(variableIndex, pointNumber, Math.Atan(oscStrain / ospOscStrain));
         }
      /// <summary>
      /// The first local holds OspGPrime2D. G*2D is the root sum of squares of the 2D storage and
      /// loss moduli, so 3 and 4 give 5.
      /// </summary>
      private void CalcOspGStar2D(int variableIndex, int pointNumber)
         {
         double ospGStar2D = Matrix.GetDouble(RheologyVariableConstants.OspGPrime2D, pointNumber);
         double ospGDoublePrimeData2D = Matrix.GetDouble(RheologyVariableConstants.OspGDoublePrime2D, pointNumber);
         RegisterResult(variableIndex, pointNumber, Math.Sqrt(ospGStar2D * ospGStar2D + ospGDoublePrimeData2D * ospGDoublePrimeData2D));
         }
      /// <summary>
      /// 2D complex viscosity as G*2D over angular frequency.
      /// </summary>
      private void CalcOspEtaStar2D(int variableIndex, int pointNumber)
         {
         double gStar2D = Matrix.GetDouble(RheologyVariableConstants.OspGStar2D, pointNumber);
         double angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
         RegisterResult(variableIndex, pointNumber, gStar2D / angularFrequency);
         }
      /// <summary>
      /// Rebuilds the 2D storage modulus from stress-like components: each direction's modulus
      /// times its strain gives one component, and their combined magnitude is divided by the
      /// combined 2D strain. With G' of 100, strain 0.03, OspG' of 200 and Osp strain 0.04, the
      /// components are 3 and 8 with a magnitude of about 8.544. The 2D strain is 0.05, so the
      /// result is about 170.9.
      /// </summary>
      private void CalcOspGPrime2D(int variableIndex, int pointNumber) 
         { 
         double gPrime = Matrix.GetDouble(VariableConstants.GPrime, pointNumber);
         double oscillatoryStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber); 
         double ospGPrime = Matrix.GetDouble(RheologyVariableConstants.OspGPrime, pointNumber); 
         double ospOscStrain = Matrix.GetDouble(RheologyVariableConstants.OspOscillatoryStrain, pointNumber); 
         double ospOscStrain2D = Matrix.GetDouble(RheologyVariableConstants.OspOscillatoryStrain2D, pointNumber); 
      
         double xValue = gPrime * oscillatoryStrain;
         double yValue = ospGPrime * ospOscStrain;
         RegisterResult(variableIndex, pointNumber, Math.Sqrt(xValue*xValue + yValue*yValue) / ospOscStrain2D); 
         }
      /// <summary>
      /// Same construction for the loss modulus, from G'' with the plain strain and OspG'' with the
      /// Osp strain.
      /// </summary>
      private void CalcOspGDoublePrime2D(int variableIndex, int pointNumber)
         { 
         double gDoublePrime = Matrix.GetDouble(VariableConstants.GDoublePrime, pointNumber); 
         double oscillatoryStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber); 
         double ospGDoublePrime = Matrix.GetDouble(RheologyVariableConstants.OspGDoublePrime, pointNumber); 
         double ospOscStrain = Matrix.GetDouble(RheologyVariableConstants.OspOscillatoryStrain, pointNumber); 
         double ospOscStrain2D = Matrix.GetDouble(RheologyVariableConstants.OspOscillatoryStrain2D, pointNumber); 
      
         double xValue = gDoublePrime * oscillatoryStrain;
         double yValue = ospGDoublePrime * ospOscStrain;
         RegisterResult(variableIndex, pointNumber, Math.Sqrt(xValue*xValue + yValue*yValue) / ospOscStrain2D);
         }
      /// <summary>
      /// Phase angle from the 2D loss tangent through atan, then passed through the same wrapping
      /// window used by CalcOspDelta.
      /// </summary>
      private void CalcOspDelta2D(int variableIndex, int pointNumber)
         {
         double tanDelta = Matrix.GetDouble(RheologyVariableConstants.OspTanDelta2D, pointNumber);
         
         double result = Math.Atan(tanDelta);
         if (result < 100)
            {
            // lower =  minus PI/2, upper = 1.5 * PI
            while (result >= (  1.5)  * Math.PI)
               {
               result -= 2 * Math.PI;
               }
            }
         if (result > -100)
            {
            // lower =  minus PI/2, upper = minus PI/2 + 2 * PI
            while (result < (-  0.5)  * Math.PI)
               {
               result += 2 * Math.PI;
               }
            }
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// 2D loss tangent as G''2D over G'2D; a zero G'2D gives an infinite or NaN result.
      /// </summary>
      private void CalcOspTanDelta2D(int variableIndex, int pointNumber)
         {
         double gPrime2D = Matrix.GetDouble(RheologyVariableConstants.OspGPrime2D, pointNumber);
         double gDoublePrime2D = Matrix.GetDouble(RheologyVariableConstants.OspGDoublePrime2D, pointNumber);
   
         double result = gDoublePrime2D / gPrime2D;
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Osp steady strain is the translational displacement magnitude times the linear rate factor
      /// at the point.
      /// </summary>
      protected void CalcOspStrain(int variableIndex, int pointNumber)
         {
         double transDispMag = Matrix.GetDouble(RheologyVariableConstants.OspTransDispMagData, pointNumber);
         double linearRateFactor = GetLinearRateFactor(pointNumber);
         RegisterResult(variableIndex, pointNumber, transDispMag * linearRateFactor);
         }
      /// <summary>
      /// Osp steady stress is the steady normal force times the fixed LinearStressConstant.
      /// </summary>
      protected void CalcOspStress(int variableIndex, int pointNumber)
         {
         double steadyNormalForce = Matrix.GetDouble(VariableConstants.StdyNormalForce, pointNumber);
         double linearStressConstant = geometry.LinearStressConstant;
         RegisterResult(variableIndex, pointNumber, steadyNormalForce * linearStressConstant);
         }
      #region forward
      /// <summary>
      /// Registered per point, so when the geometry's factors vary the stored constant follows the
      /// gap variable; otherwise every point gets the same StrainConstant.
      /// </summary>
      private void CalcStrainConstant(int variableIndex, int pointNumber)
         {
         RegisterResult(variableIndex, pointNumber, GetRateFactor(pointNumber));
         }
      /// <summary>
      /// Linear counterpart, mapped in PopulateVariableMaps for linear geometries with a usable
      /// linear constant.
      /// </summary>
      private void CalcLinearStrainConstant(int variableIndex, int pointNumber)
         {
         RegisterResult(variableIndex, pointNumber, GetLinearRateFactor(pointNumber));
         }
      /// <summary>
      /// The sign factor is a power of -1 by the harmonic's position: E3 is the negated
      /// third-harmonic G', E5 keeps its sign, E7 is negated and E9 kept. For a GPrime3 of 2.0, E3
      /// is -2.0.
      /// </summary>
      private void CalcChebishevE3(int variableIndex, int pointNumber)
         {
         double e3Data = this.Matrix.GetDouble(RheologyVariableConstants.GPrime3, pointNumber);
         double result = e3Data * Math.Pow(-1, 1);
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Math.Pow(-1, 2) is 1, so E5 equals GPrime5.
      /// </summary>
      private void CalcChebishevE5(int variableIndex, int pointNumber)
         {
         double e5Data = this.Matrix.GetDouble(RheologyVariableConstants.GPrime5, pointNumber);
         double result = e5Data * Math.Pow(-1, 2);
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Math.Pow(-1, 3) is -1, so E7 is the negated GPrime7.
      /// </summary>
      private void CalcChebishevE7(int variableIndex, int pointNumber)
         {
         double e7Data = this.Matrix.GetDouble(RheologyVariableConstants.GPrime7, pointNumber);
         double result = e7Data * Math.Pow(-1, 3);
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Math.Pow(-1, 4) is 1, so E9 equals GPrime9.
      /// </summary>
      private void CalcChebishevE9(int variableIndex, int pointNumber)
         {
         double e9Data = this.Matrix.GetDouble(RheologyVariableConstants.GPrime9, pointNumber);
         double result = e9Data * Math.Pow(-1, 4);
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Viscous Chebyshev coefficient as the third-harmonic loss modulus over angular frequency,
      /// so 30 at 10 rad/s gives 3. The V5, V7 and V9 routines follow the same pattern with no sign
      /// factor.
      /// </summary>
      private void CalcChebishevV3(int variableIndex, int pointNumber)
         {
         double v3Data = this.Matrix.GetDouble(RheologyVariableConstants.GDoublePrime3, pointNumber);
         double angFreq = this.Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
         double result = v3Data / angFreq;
         RegisterResult(variableIndex, pointNumber, result);
         }
      private void CalcChebishevV5(int variableIndex, int pointNumber)
         {
         double v5Data = this.Matrix.GetDouble(RheologyVariableConstants.GDoublePrime5, pointNumber);
         double angFreq = this.Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
         double result = v5Data / angFreq;
         RegisterResult(variableIndex, pointNumber, result);
         }
      private void CalcChebishevV7(int variableIndex, int pointNumber)
         {
         double v7Data = this.Matrix.GetDouble(RheologyVariableConstants.GDoublePrime7, pointNumber);
         double angFreq = this.Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
         double result = v7Data / angFreq;
         RegisterResult(variableIndex, pointNumber, result);
         }
      private void CalcChebishevV9(int variableIndex, int pointNumber)
         {
         double v9Data = this.Matrix.GetDouble(RheologyVariableConstants.GDoublePrime9, pointNumber);
         double angFreq = this.Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
         double result = v9Data / angFreq;
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Elastic intensity is the signed Chebyshev coefficient over the fundamental G', so an E3 of
      /// -2 with G' of 100 gives -0.02.
      /// </summary>
      private void CalcChebishevE3Intensity(int variableIndex, int pointNumber)
         {
         double chebE3 = this.Matrix.GetDouble(RheologyVariableConstants.ChebishevE3, pointNumber);
         double gPrime = this.Matrix.GetDouble(VariableConstants.GPrime, pointNumber);
         double result = chebE3 / gPrime;
         RegisterResult(variableIndex, pointNumber, result);
         }
      private void CalcChebishevE5Intensity(int variableIndex, int pointNumber)
         {
         double chebE5 = this.Matrix.GetDouble(RheologyVariableConstants.ChebishevE5, pointNumber);
         double gPrime = this.Matrix.GetDouble(VariableConstants.GPrime, pointNumber);
         double result = chebE5 / gPrime;
         RegisterResult(variableIndex, pointNumber, result);
         }
      private void CalcChebishevE7Intensity(int variableIndex, int pointNumber)
         {
         double chebE7 = this.Matrix.GetDouble(RheologyVariableConstants.ChebishevE7, pointNumber);
         double gPrime = this.Matrix.GetDouble(VariableConstants.GPrime, pointNumber);
         double result = chebE7 / gPrime;
         RegisterResult(variableIndex, pointNumber, result);
         }
      private void CalcChebishevE9Intensity(int variableIndex, int pointNumber)
         {
         double chebE9 = this.Matrix.GetDouble(RheologyVariableConstants.ChebishevE9, pointNumber);
         double gPrime = this.Matrix.GetDouble(VariableConstants.GPrime, pointNumber);
         double result = chebE9 / gPrime;
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Viscous intensity is the third-harmonic loss modulus over the fundamental G'', so 30 over
      /// 600 gives 0.05. Its declared inputs in PopulateVariableMaps are the same two variables.
      /// </summary>
      private void CalcChebishevV3Intensity(int variableIndex, int pointNumber)
         {
         double chebV3 = this.Matrix.GetDouble(RheologyVariableConstants.GDoublePrime3, pointNumber);
         double chebGDoublePrime = this.Matrix.GetDouble(VariableConstants.GDoublePrime, pointNumber);
         double result = chebV3 / chebGDoublePrime;
         RegisterResult(variableIndex, pointNumber, result);
         }
      private void CalcChebishevV5Intensity(int variableIndex, int pointNumber)
         {
         double chebV5 = this.Matrix.GetDouble(RheologyVariableConstants.GDoublePrime5, pointNumber);
         double chebGDoublePrime = this.Matrix.GetDouble(VariableConstants.GDoublePrime, pointNumber);
         double result = chebV5 / chebGDoublePrime;
         RegisterResult(variableIndex, pointNumber, result);
         }
      private void CalcChebishevV7Intensity(int variableIndex, int pointNumber)
         {
         double chebV7 = this.Matrix.GetDouble(RheologyVariableConstants.GDoublePrime7, pointNumber);
         double chebGDoublePrime = this.Matrix.GetDouble(VariableConstants.GDoublePrime, pointNumber);
         double result = chebV7 / chebGDoublePrime;
         RegisterResult(variableIndex, pointNumber, result);
         }
      private void CalcChebishevV9Intensity(int variableIndex, int pointNumber)
         {
         double chebV9 = this.Matrix.GetDouble(RheologyVariableConstants.GDoublePrime9, pointNumber);
         double chebGDoublePrime = this.Matrix.GetDouble(VariableConstants.GDoublePrime, pointNumber);
         double result = chebV9 / chebGDoublePrime;
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Epsilon double prime is epsilon prime times the loss tangent, so 4 and 0.05 give 0.2.
      /// </summary>
      private void CalcEpsilonDoublePrime(int variableIndex, int pointNumber)
         {
         double epsilonPrime = this.Matrix.GetDouble(VariableConstants.EpsilonPrime, pointNumber);
         double deLossTangent = this.Matrix.GetDouble(VariableConstants.DELossTangent, pointNumber);

         double result = epsilonPrime * deLossTangent;
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Magnitude of the complex permittivity; with 4 and 0.2 this is about 4.005.
      /// </summary>
      private void CalcEpsilonStar(int variableIndex, int pointNumber)
         {
         double epsilonPrime = this.Matrix.GetDouble(VariableConstants.EpsilonPrime, pointNumber);
         double epsilonDoublePrime = this.Matrix.GetDouble(VariableConstants.EpsilonDoublePrime, pointNumber);

         double result = Math.Sqrt((epsilonPrime * epsilonPrime) + (epsilonDoublePrime * epsilonDoublePrime));
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Capacitance times the geometry's dielectric factor at this point's gap. Unlike the rate
      /// factors, the gap variable is read here whether or not the geometry's factors vary.
      /// </summary>
      private void CalcEpsilonPrime(int variableIndex, int pointNumber)
         {
         double capacitance = this.Matrix.GetDouble(VariableConstants.Capacitance, pointNumber);
         double factor = geometry.GetFactor(RheologyScalarIds.DielectricConstant, RheologyScalarIds.Gap, this.Matrix.GetDouble(VariableConstants.Gap, pointNumber));
         double result = capacitance * factor;
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Phase angle in radians from the loss tangent, passed through the base Reduce helper before
      /// it is stored.
      /// </summary>
      private void CalcDEPhaseAngle(int variableIndex, int pointNumber)
         {
         double lossTangent = this.Matrix.GetDouble(VariableConstants.DELossTangent, pointNumber);
         double result = Math.Atan(lossTangent); // radians
         result = Reduce(result);
         RegisterResult(variableIndex, pointNumber, result);
         }
      /// <summary>
      /// Bit 0 of the setup bits selects the bridge mode: clear gives the series text and set gives
      /// the parallel text, both taken from the project resources. For a bits value of 6 (binary
      /// 110), bit 0 is clear, so the result is series.
      /// </summary>
      private void CalcDEBridgeModeText(int variableIndex, int pointNumber)
         {
         int result = this.Matrix.GetInt(RheologyVariableConstants.DetaSetupBits, pointNumber);

         string testText;
         if ((result & 1) == 0)
            {
            testText = Properties.Resources.DEBridgeModeSeries;
            }
         else
            {
            testText = Properties.Resources.DEBridgeModeParallel;
            }
         RegisterResult(variableIndex, pointNumber, testText);
         }
      /// <summary>
      /// Conductance from capacitance C, loss tangent D and ω = 2π·f, using the same bridge bit:
      /// series mode gives C·ω/D and parallel mode C·D·ω. For C of 1e-9, f of 1000 Hz (ω about
      /// 6283) and D of 0.1, series gives about 6.28e-5 and parallel about 6.28e-7.
      /// </summary>
      private void CalcConductance(int variableIndex, int pointNumber)
         {
         double capacitance = this.Matrix.GetDouble(VariableConstants.Capacitance, pointNumber);
         double lossTangent = this.Matrix.GetDouble(VariableConstants.DELossTangent, pointNumber);
         double omega = 2 * Math.PI * this.Matrix.GetDouble(VariableConstants.DEFrequency, pointNumber);
         int result = this.Matrix.GetInt(RheologyVariableConstants.DetaSetupBits, pointNumber);
         // Same bit test as CalcDEBridgeModeText, so the displayed mode text and the formula
         // always agree. A zero loss tangent in series mode gives an infinite or NaN result.
         bool conductanceSeries = ((result & 1) == 0);

         RegisterResult(variableIndex, pointNumber, conductanceSeries ?
            capacitance * omega / lossTangent :
            capacitance * lossTangent * omega);
         }
      /// <summary>
      /// True for Rotation procedures whose ramp is one of the listed stress-controlled or recovery
      /// types. Any other procedure type returns false whatever the ramp.
      /// </summary>
      protected bool IsCreepOrRecovery(int rampType, ProcedureType procType = ProcedureType.Rotation)
         {
         if (procType == ProcedureType.Rotation)
            {
            switch ((StepRampType)rampType)
               {
               case StepRampType.RampStress:
               case StepRampType.Recovery:
               case StepRampType.Creep:
               case StepRampType.Recoil:
               case StepRampType.ConstantTorque:
               case StepRampType.ConstantTension:
               case StepRampType.CompressionCreep:
               case StepRampType.ConstantCompressiveTorque:
               case StepRampType.RampTension:
               case StepRampType.RampCompression:
                  return true;

               default:
                  // The raw value 0 also counts as creep or recovery when it matches none of the
                  // listed members.
                  if (rampType == 0)
                     return true;
                  break;
               }
            }
         return false;
         }
      /// <summary>
      /// True when the zone holds either complete recovery set: displacement, gap and torque for
      /// rotational data, or linear displacement, gap and force for linear data. These are the
      /// scalars RecoveryStrain and RecoveryStress read.
      /// </summary>
      protected virtual bool RecoveryScalarsPresent
         {
         get
            {
            bool status = false;
            if (this.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryDisplacement) && this.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryGap) && this.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryTorque))
               {
               status = true;
               }

            // Both checks run, so either complete set is enough; the recovery gap is required in
            // both.
            if (this.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryLinearDisplacement) && this.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryGap) && this.Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryForce))
               {
               status = true;
               }

            return status;
            }
         }

      /// <summary>
      /// Friction force is torque times the fixture's friction force constant.
      /// </summary>
      private void CalcTribologyFrictionForce(int variableIndex, int pointNumber)
         {
         double torqueData = Matrix.GetDouble(VariableConstants.Torque, pointNumber);
         double factor = TribologyGeometry.FrictionForceConstant;
         RegisterResult(variableIndex, pointNumber, torqueData * factor);
         }

      /// <summary>
      /// Load force is normal force times the fixture's load force constant.
      /// </summary>
      private void CalcTribologyLoadForce(int variableIndex, int pointNumber)
         {
         double loadData = Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
         double factor = TribologyGeometry.FrictionLoadForceConstant;
         RegisterResult(variableIndex, pointNumber, loadData * factor);
         }

      /// <summary>
      /// Sliding speed is velocity times the sliding speed constant.
      /// </summary>
      private void CalcTribologySlidingSpeed(int variableIndex, int pointNumber)
         {
         double velocityData = Matrix.GetDouble(VariableConstants.Velocity, pointNumber);
         double factor = TribologyGeometry.FrictionSlidingSpeedConstant;
         RegisterResult(variableIndex, pointNumber, velocityData * factor);
         }

      /// <summary>
      /// Sliding distance scales displacement by the same constant that turns velocity into sliding
      /// speed.
      /// </summary>
      private void CalcTribologySlidingDistance(int variableIndex, int pointNumber)
         {
         double displacementData = Matrix.GetDouble(VariableConstants.Displacement, pointNumber);
         double factor = TribologyGeometry.FrictionSlidingSpeedConstant; // yes this is indeed correct.
         RegisterResult(variableIndex, pointNumber, displacementData * factor);
         }

      /// <summary>
      /// Friction coefficient is torque over normal force, scaled by the fixture's coefficient
      /// factor; a zero normal force gives an infinite or NaN result. For a torque of 0.01, a force
      /// of 5 and a factor of 100, the coefficient is 0.2.
      /// </summary>
      private void CalcTribologyFrictionCoefficient(int variableIndex, int pointNumber)
         {
         double torqueData = Matrix.GetDouble(VariableConstants.Torque, pointNumber);
         double loadData = Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
         double factor = TribologyGeometry.FrictionCoefficientFactor;
         RegisterResult(variableIndex, pointNumber, (torqueData / loadData) * factor);
         }

      /// <summary>
      /// Friction work is friction force times sliding distance, both derived at the same point;
      /// PopulateVariableMaps declares them as its inputs.
      /// </summary>
      private void CalcTribologyFrictionWork(int variableIndex, int pointNumber)
         {
         double frictionData = Matrix.GetDouble(RheologyVariableConstants.TribologyFrictionForce, pointNumber);
         double slidingData = Matrix.GetDouble(RheologyVariableConstants.TribologySlidingDistance, pointNumber);
         RegisterResult(variableIndex, pointNumber, frictionData * slidingData);
         }

      /// <summary>
      /// Gumbel number is displacement over normal force times the fixture factor. It is mapped
      /// only for ring-on-plate fixtures.
      /// </summary>
      private void CalcTribologyGumbelNumber(int variableIndex, int pointNumber)
         {
         double displacementData = Matrix.GetDouble(VariableConstants.Displacement, pointNumber);
         double normalForceData = Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
         double factor = TribologyGeometry.FrictionGumbelFactor;
         RegisterResult(variableIndex, pointNumber, (displacementData / normalForceData) * factor);
         }

      /// <summary>
      /// Friction stress scales raw torque by the geometry's StressConstant.
      /// </summary>
      private void CalcTribologyFrictionStress(int variableIndex, int pointNumber)
         {
         double torqueData = Matrix.GetDouble(VariableConstants.Torque, pointNumber);
         double factor = TribologyGeometry.StressConstant;
         RegisterResult(variableIndex, pointNumber, torqueData * factor);
         }

      /// <summary>
      /// Load stress scales the derived load force, rather than the raw normal force, by
      /// LinearStressConstant.
      /// </summary>
      private void CalcTribologyLoadStress(int variableIndex, int pointNumber)
         {
         double loadData = Matrix.GetDouble(RheologyVariableConstants.TribologyLoadForce, pointNumber);
         double factor = TribologyGeometry.LinearStressConstant;
         RegisterResult(variableIndex, pointNumber, loadData * factor);
         }


      #endregion

      /// <summary>
      /// On explicit disposal the geometry reference is dropped before the base disposes its own
      /// resources.
      /// </summary>
      public override void Dispose(bool isDisposing)
         {
         if (isDisposing)
            {
            geometry = null;
            }
         base.Dispose(isDisposing);
         }
      }
   }
