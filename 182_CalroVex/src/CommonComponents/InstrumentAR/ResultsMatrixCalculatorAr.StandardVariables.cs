/*
 * Builds the lists of variable identifiers used for a rheology instrument run: a suggested
 * spreadsheet column ordering, the set of standard variables, and a per-user filter that hides
 * some engineering variables. GetDefaultSpreadsheetVariables picks columns from ProcedureType and
 * then RampType, hands most of the work to helper methods that append to a shared list, and falls
 * back to the base class when nothing was added. InitializeStandardVariables either builds a fresh
 * list for post-analysis runs or extends the base class list with procedure-, ramp- and
 * accessory-specific variables. RampType is compared as an int against several enum families, so
 * what a given value means depends on ProcedureType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

// ReSharper disable once CheckNamespace
namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Results Matrix calculator class for Rheology Instruments
    /// </summary>
    public partial class ResultsMatrixCalculatorAr : ResultsMatrixCalculatorRheologyGeneral
    {
        #region Methods

        /// <summary>
        /// Returns a suggested ordering of SpreadhseetVariables based on the 
        /// ProcedureType
        /// </summary>
        /// <returns></returns>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            // Called before ProcedureType or RampType is read by the switches below.
            CheckProcedureAndRampTypeInitialized();
            // Every branch and helper appends to this one list in place, and the order of
            // appending is the suggested column order.
            var result = new List<Guid>();
                   
            // Procedures with no case here, such as PostAnalysis or FlowOscillation, leave the
            // list empty, so the base class ordering is returned at the end.
            switch (this.ProcedureType)
            {
                case ProcedureType.Flow:
                    GetFlowSpreadsheetVariables(result);
                    break;
                case ProcedureType.Step:
                    GetStepSpreadsheetVariables(result);
                    // Here RampType is read as a StepRampType; only the two OSP ramp types add
                    // anything beyond the six step columns.
                    if ((int)this.RampType == (int)InstrumentGeneral.StepRampType.OspTime ||
                        (int)this.RampType == (int)InstrumentGeneral.StepRampType.OspCycles)
                    {
                        // Appended after the six columns from GetStepSpreadsheetVariables, so OSP
                        // strain becomes the seventh column and OSP stress the eighth.
                        result.Add(RheologyVariableConstants.OspStrain);
                        result.Add(RheologyVariableConstants.OspStress);
                    }
                    break;
                case ProcedureType.Oscillation:
                    result.Add(VariableConstants.GPrime);
                    result.Add(VariableConstants.GDoublePrime);
                    result.Add(VariableConstants.TanDelta);
                    result.Add(VariableConstants.AngularFrequency);
                    // The force column has three outcomes: linear geometry with old data uses the
                    // extensional oscillatory force, linear geometry with newer data uses
                    // OscForce, and rotational geometry uses oscillatory torque. The displacement
                    // column below makes the same three-way choice, so force and displacement
                    // always come from the same family.
                    result.Add(this.IsLinear ? 
                        (HasOldLinearOscillationVariables ? VariableConstants.ExtensionalOscillatoryForce : RheologyVariableConstants.OscForce) : 
                        VariableConstants.OscillatoryTorque);
                    result.Add(VariableConstants.ZoneTimeSeconds);
                    result.Add(VariableConstants.Temperature);
                    result.Add(VariableConstants.RawPhase);
                    result.Add(this.IsLinear ?
                        (HasOldLinearOscillationVariables ? VariableConstants.ExtensionalOscillatoryAmplitude : RheologyVariableConstants.OscAxialDisp) : 
                        VariableConstants.OscillatoryDisplacement);
                    break;
                case ProcedureType.Transient:
                    // Here RampType is read as a TransientRampType; a transient ramp type not
                    // named below adds nothing and leads to the base class fallback.
                    switch ((int)this.RampType)
                    {
                    case (int)InstrumentGeneral.TransientRampType.StressGrowth:
                        GetAxialSpreadsheetVariables(result);
                        break;
                    case (int)InstrumentGeneral.TransientRampType.TemperatureRampIsostrain:
                    case (int)InstrumentGeneral.TransientRampType.TemperatureRampIsostress:
                        GetTemperatureRampIsoSpreadsheetVariables(result);
                        break;
                    case (int)InstrumentGeneral.TransientRampType.ExtensionalStressGrowth:
                        GetExtensionalSpreadsheetVariables(result);
                        break;
                    case (int)InstrumentGeneral.TransientRampType.ArbitraryWave:
                        GetArbitraryWaveSpreadsheetVariables(result);
                        break;
                    }
                    break;
                case ProcedureType.ExtensionalStressRelaxation:
                    // Here RampType is read as a ToolpathRampType; any other ramp type leaves the
                    // list empty.
                    switch ((int)this.RampType)
                    {
                    case (int)InstrumentGeneral.ToolpathRampType.AutoLinear:
                        GetAxialSpreadsheetVariables(result);
                        break;
                    case (int)InstrumentGeneral.ToolpathRampType.ExtenStrRelax:
                        // Same five variables, in the same order, as the ExtenStrRelax branch in
                        // InitializeStandardVariables.
                        result.Add(VariableConstants.ZoneTimeSeconds);
                        result.Add(VariableConstants.Temperature);
                        result.Add(VariableConstants.NormalForce);
                        result.Add(VariableConstants.Gap);
                        result.Add(VariableConstants.NormalStress);
                        break;
                    }
                    break;
                case ProcedureType.PowderRheology:
                    // Axial columns come first for every powder ramp type; the flowability or
                    // shear columns are appended after them, and ramp types not listed get only
                    // the axial columns.
                    GetAxialSpreadsheetVariables(result);
                    switch ((int)this.RampType)
                    {
                        case (int)InstrumentGeneral.ToolpathRampType.AutoLinear:
                        case (int)InstrumentGeneral.ToolpathRampType.OscillatorySawtooth:
                            GetPowderFlowabilitySpreadsheedVariables(result);
                            break;
                        case (int)InstrumentGeneral.ToolpathRampType.OscillatorySinusoidal:
                        case (int)InstrumentGeneral.ToolpathRampType.Rotator:
                            GetPowderShearSpreadsheedVariables(result);
                            break;
                    }
                    break;
            }
            
            // An empty list means no case matched, for example Transient with an unlisted ramp
            // type; returning the base class ordering avoids an empty column set.
            return result.Count > 0 ? result : base.GetDefaultSpreadsheetVariables();
        }

        /// <summary>
        /// Adds the variables to the step output spreadsheet
        /// </summary>
        /// <param name="variables">variables to add</param>
        private static void GetStepSpreadsheetVariables(List<Guid> variables)
        {
            // Column order is torque, displacement, zone time, temperature, normal force, gap. The
            // caller's list is appended to, not cleared.
            variables.Add(VariableConstants.Torque);
            variables.Add(VariableConstants.Displacement);
            variables.Add(VariableConstants.ZoneTimeSeconds);
            variables.Add(VariableConstants.Temperature);
            variables.Add(VariableConstants.NormalForce);
            variables.Add(VariableConstants.Gap);
        }

        /// <summary>
        /// Fills StandardVariables in one of two ways. For PostAnalysis the list is replaced by a
        /// new empty list and filled only from the analysis ramp type, so nothing from the base
        /// class survives. For every other procedure the base class list is built first and then
        /// extended step by step below.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            if (this.ProcedureType == ProcedureType.PostAnalysis)
            {
                StandardVariables = new List<Guid>();
                // RampType is cast to AnalysisRampType here; an analysis ramp type not handled
                // below leaves StandardVariables empty.
                var analysisRampType = (AnalysisRampType)RampType;
                switch (analysisRampType)
                {
                case AnalysisRampType.RheologyARPowderAnalysisCompressibility:
                    this.AddStandardVariable(VariableConstants.ZoneTimeSeconds);
                    this.AddStandardVariable(VariableConstants.ExperimentTimeSeconds);
                    this.AddStandardVariable(VariableConstants.Temperature);
                    this.AddStandardVariable(VariableConstants.NormalForce);
                    this.AddStandardVariable(VariableConstants.Gap);
                    this.AddStandardVariable(VariableConstants.NormalStress);
                    this.AddStandardVariable(AnalysisVariableConstants.PowderCompressibility);
                    break;
                case AnalysisRampType.RheologyARPowderAnalysisFlowability:
                    this.AddStandardVariable(VariableConstants.ZoneTimeSeconds);
                    this.AddStandardVariable(VariableConstants.ExperimentTimeSeconds);
                    this.AddStandardVariable(VariableConstants.Temperature);
                    this.AddStandardVariable(AnalysisVariableConstants.PowderAnalysisTotalFlowEnergy);
                    this.AddStandardVariable(AnalysisVariableConstants.PowderAnalysisTotalForceEnergy);
                    this.AddStandardVariable(AnalysisVariableConstants.PowderAnalysisTotalTorqueEnergy);
                    this.AddStandardVariable(RheologyVariableConstants.PowderFlowabilityTipSpeed);
                    this.AddStandardVariable(AnalysisVariableConstants.StepIndex);
                    break;
                case AnalysisRampType.RheologyARPowderAnalysisYielding:
                case AnalysisRampType.RheologyARPowderAnalysisShear:
                case AnalysisRampType.RheologyArPowderAnalysisWallYielding:
                    this.AddStandardVariable(VariableConstants.Temperature);
                    this.AddStandardVariable(VariableConstants.ShearStress);
                    this.AddStandardVariable(VariableConstants.NormalStress);
                    break;
                }
            }
            else
            {
                base.InitializeStandardVariables();
                // Replaces the steady normal force identifier with the plain normal force
                // identifier via ReplaceStandardVariable.
                this.ReplaceStandardVariable(VariableConstants.StdyNormalForce, VariableConstants.NormalForce);
                // Interfacial geometry adds the interfacial counterparts of the stress, modulus,
                // viscosity and compliance variables.
                if (this._isInterfacial)
                {
                    this.AddStandardVariable(
                        RheologyVariableConstants.ShearStressInterfacial);
                    this.AddStandardVariable(
                        RheologyVariableConstants.OscillatoryStressInterfacial);
                    this.AddStandardVariable(
                        RheologyVariableConstants.GPrimeInterfacial);
                    this.AddStandardVariable(
                        RheologyVariableConstants.GDoublePrimeInterfacial);
                    this.AddStandardVariable(
                        RheologyVariableConstants.GStarInterfacial);
                    this.AddStandardVariable(
                        RheologyVariableConstants.ModulusInterfacial);
                    this.AddStandardVariable(
                        RheologyVariableConstants.TransientViscosityInterfacial);
                    this.AddStandardVariable(
                        RheologyVariableConstants.ViscosityInterfacial);
                    this.AddStandardVariable(
                        RheologyVariableConstants.EtaStarInterfacial);
                    this.AddStandardVariable(
                        RheologyVariableConstants.ComplianceInterfacial);
                    this.AddStandardVariable(
                        RheologyVariableConstants.RecoverableComplianceInterfacial);
                }

                // When _isHighSensitivityPressureCell is set, the ArHspcCellPressure variable is
                // added as well.
                if (this._isHighSensitivityPressureCell)
                {
                    this.AddStandardVariable(ARVariableConstants.ArHspcCellPressure);
                }

                // Because && binds tighter than ||, this reads as (Transient with StressGrowth or
                // either isostrain/isostress temperature ramp) or (ExtensionalStressRelaxation
                // with AutoLinear). For example, Transient with ExtensionalStressGrowth does not
                // match.
                if (this.ProcedureType == ProcedureType.Transient && 
                    ((int)this.RampType == (int)InstrumentGeneral.TransientRampType.StressGrowth ||
                     (int)this.RampType == (int)InstrumentGeneral.TransientRampType.TemperatureRampIsostrain ||
                     (int)this.RampType == (int)InstrumentGeneral.TransientRampType.TemperatureRampIsostress) || 
                     (this.ProcedureType == ProcedureType.ExtensionalStressRelaxation && 
                      (int)this.RampType == (int)InstrumentGeneral.ToolpathRampType.AutoLinear))
                {
                    this.AddStandardVariable(VariableConstants.NormalForce);
                }
                
                // The ExtenStrRelax ramp adds the same five variables that
                // GetDefaultSpreadsheetVariables lists for it.
                if (this.ProcedureType == ProcedureType.ExtensionalStressRelaxation && (int)this.RampType == (int)InstrumentGeneral.ToolpathRampType.ExtenStrRelax)
                {
                    this.AddStandardVariable(VariableConstants.ZoneTimeSeconds);
                    this.AddStandardVariable(VariableConstants.Temperature);
                    this.AddStandardVariable(VariableConstants.NormalForce);
                    this.AddStandardVariable(VariableConstants.Gap);
                    this.AddStandardVariable(VariableConstants.NormalStress);
                }

                // Oscillation adds the axial displacement and force identifiers whether or not the
                // geometry is linear. These lines call StandardVariables.Add directly rather than
                // AddStandardVariable.
                if (this.ProcedureType == ProcedureType.Oscillation)
                {
                    StandardVariables.Add(RheologyVariableConstants.OscAxialDisp);
                    StandardVariables.Add(RheologyVariableConstants.OscForce);
                }
                // Only the three oscillation flow ramp types of FlowOscillation add velocity and
                // torque.
                if (this.ProcedureType == ProcedureType.FlowOscillation 
                    && ((int)this.RampType == (int)InstrumentGeneral.FlowRampType.OscillationNormalForce 
                        || (int)this.RampType == (int)InstrumentGeneral.FlowRampType.OscillationStrain 
                        || (int)this.RampType == (int)InstrumentGeneral.FlowRampType.OscillationTime))
                {
                    StandardVariables.Add(VariableConstants.Velocity);
                    StandardVariables.Add(VariableConstants.Torque);
                }
                // Every Step procedure gets OSP stress and strain here, whereas the spreadsheet
                // defaults add them only for the OspTime and OspCycles ramp types.
                if (this.ProcedureType == ProcedureType.Step)
                {
                    StandardVariables.Add(RheologyVariableConstants.OspStress);
                    StandardVariables.Add(RheologyVariableConstants.OspStrain);
                }
                // Every powder ramp type adds normal force. Auto linear and oscillatory sawtooth
                // then add helix angle and tip speed, oscillatory sinusoidal and rotator add shear
                // and normal stress, and auto shear and auto compression add only normal stress.
                if (this.ProcedureType == ProcedureType.PowderRheology)
                {
                    this.AddStandardVariable(VariableConstants.NormalForce);
                    if ((int)this.RampType == (int)InstrumentGeneral.ToolpathRampType.AutoLinear
                        || (int)this.RampType == (int)InstrumentGeneral.ToolpathRampType.OscillatorySawtooth)
                    {
                        this.AddStandardVariable(RheologyVariableConstants.PowderFlowabilityHelixAngle);
                        this.AddStandardVariable(RheologyVariableConstants.PowderFlowabilityTipSpeed);
                    }
                    else if ((int)this.RampType == (int)InstrumentGeneral.ToolpathRampType.OscillatorySinusoidal
                             || (int)this.RampType == (int)InstrumentGeneral.ToolpathRampType.Rotator)
                    {
                        this.AddStandardVariable(VariableConstants.ShearStress);
                        this.AddStandardVariable(VariableConstants.NormalStress);
                    }
                    else if ((int)this.RampType == (int)InstrumentGeneral.ToolpathRampType.AutoShear
                             || (int)this.RampType == (int)InstrumentGeneral.ToolpathRampType.AutoCompression)
                    {
                        this.AddStandardVariable(VariableConstants.NormalStress);
                    }
                }
                // Appended last for every procedure other than PostAnalysis: the RheoIsVariables
                // collection, then the magneto-rheology flux density.
                StandardVariables.AddRange(RheoIsVariables);
                StandardVariables.Add(ARVariableConstants.MagnetoRheologyFluxDensity);
            }
        }

        /// <summary>
        /// Returns true if the specified engineering variable should be hidden from the current user.
        /// </summary>
        /// <param name="variable">variable of interest</param>
        /// <returns>true if the specified engineering variable should be hidden from the current user.</returns>
        public override bool IsSuppressedEngineeringVariable(Guid variable)
        {
            // Users at Advanced level or below, by the ordering of UserLevels, see every
            // variable, so nothing is suppressed for them.
            if (App.UserLevel <= CalroVex.Utils.UserLevels.Advanced)
            {
                return false;
            }

            // Heat sink and circulator temperatures are hidden for any user level above Advanced,
            // whatever the instrument type.
            if (variable == ARVariableConstants.UppHeatSinkTemperature ||
                          variable == ARVariableConstants.LppHeatSinkTemperature ||
                          variable == ARVariableConstants.CirculatorSetTemperature ||
                          variable == ARVariableConstants.CirculatorTemperature)
            {
                return true;
            }

            // based on the type of instrument, determine if the variable should be displayed or not
            if (_instrumentType == InstrumentGeneral.InstrumentType.DhrStd &&
                (variable == VariableConstants.NormalForce ||
                 variable == VariableConstants.NormalStress ||
                 variable == VariableConstants.NormalStressCoefficient))
            {
                return true;
            }

            // Any other variable stays visible.
            return false;
        }

        #endregion Methods
    }
}
