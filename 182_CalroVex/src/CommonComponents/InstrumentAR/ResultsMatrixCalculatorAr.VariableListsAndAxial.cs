/*
 * Builds the AR results-matrix calculator's lookup data and point calculations: dependency lists
 * that tie each derived interfacial or torque-ratio variable to its inputs, lists of variable IDs
 * for each test type, and per-point axial and dielectric formulas. The dependency and list
 * builders only append to collections and do no arithmetic. The Calc methods read input columns
 * from Matrix for one point and pass the answer to RegisterResult under the caller's variable
 * index. The CalcFrom methods work the other way, turning an entered InputValue back into a Gap
 * value for that point. Dispose drops the options and sample references before handing on to the
 * base class.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using FileMonObjects = CalroVex.CommonComponents.ResultsHandler.ResultsFileMonitorableObjects;  
using ValueType = CalroVex.CommonComponents.General.ValueStorageType;

namespace CalroVex.CommonComponents.InstrumentAR
{
partial class ResultsMatrixCalculatorAr
{   
    /// <summary>
    /// Populates the variables required by interfacial variables.
    /// The keys should be variables that we would like to calculate,
    /// the values should be a list of variables needed to do so.
    /// </summary>
    void PopulateInterfacialVariables()
    {
	    // Each call names one target variable followed by its inputs. Inputs may themselves be
	    // derived interfacial variables, so lookups chain: EtaStarInterfacial needs
	    // EtaPrimeInterfacial, which needs GDoublePrimeInterfacial, which needs displacement,
	    // torque, raw phase, angular frequency, gap and geometry.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.ShearStressInterfacial,
		    VariableConstants.Torque, FileMonObjects.Geometry);

	    // The zone variant needs everything the plain shear stress does plus the ZoneScalars
	    // object.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.ShearStressZoneInterfacial,
		    VariableConstants.Torque, FileMonObjects.Geometry, FileMonObjects.ZoneScalars);

	    // Geometry and ZoneScalars are results-file objects rather than variable IDs, so one
	    // dependency list may mix both kinds of key.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.OscillatoryStressInterfacial,
			RheologyVariableConstants.GStarInterfacial,
			VariableConstants.OscillatoryStrainCommanded);
	    // Sample oscillatory torque is derived from the interfacial oscillatory stress and the
	    // geometry, not from a raw torque column.
	    PopulateVariablesRequiredBy(ARVariableConstants.OscillatoryTorqueSample,
			RheologyVariableConstants.OscillatoryStressInterfacial,
			FileMonObjects.Geometry);
	    PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrain,
			RheologyVariableConstants.OscillatoryStressInterfacial,
			RheologyVariableConstants.GStarInterfacial);
	    // The commanded stress comes from the measured oscillatory torque, not from the commanded
	    // strain used for the plain oscillatory stress.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.OscillatoryStressCommandedInterfacial,
	        VariableConstants.OscillatoryTorque, FileMonObjects.Geometry);
	    // GDoublePrimeInterfacial and GPrimeInterfacial have identical input lists and differ only
	    // in the key.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrimeInterfacial,
			VariableConstants.OscillatoryDisplacement,
			VariableConstants.OscillatoryTorque,
			VariableConstants.RawPhase,
			VariableConstants.AngularFrequency,
			VariableConstants.Gap,
			FileMonObjects.Geometry);
	    PopulateVariablesRequiredBy(RheologyVariableConstants.GPrimeInterfacial,
			VariableConstants.OscillatoryDisplacement,
			VariableConstants.OscillatoryTorque,
			VariableConstants.RawPhase,
			VariableConstants.AngularFrequency,
			VariableConstants.Gap,
			FileMonObjects.Geometry);
	    // GStarInterfacial rests entirely on the two derived moduli rather than on raw columns.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.GStarInterfacial,
			RheologyVariableConstants.GPrimeInterfacial,
			RheologyVariableConstants.GDoublePrimeInterfacial);
	    // Modulus pairs the interfacial shear stress with the general Strain variable.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.ModulusInterfacial,
			RheologyVariableConstants.ShearStressInterfacial,
			VariableConstants.Strain);
	    PopulateVariablesRequiredBy(RheologyVariableConstants.JStarInterfacial,
			RheologyVariableConstants.GStarInterfacial);
	    // JPrime and JDoublePrime need Delta, which is itself mapped below to the interfacial
	    // moduli, so they reach back to GPrime and GDoublePrime through two routes.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.JPrimeInterfacial,
			RheologyVariableConstants.JStarInterfacial,
			VariableConstants.Delta);
	    PopulateVariablesRequiredBy(RheologyVariableConstants.JDoublePrimeInterfacial,
			RheologyVariableConstants.JStarInterfacial,
			VariableConstants.Delta);
	    // The pairing crosses over: EtaPrime takes the loss modulus GDoublePrime, and
	    // EtaDoublePrime takes the storage modulus GPrime, each with angular frequency.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.EtaPrimeInterfacial,
			RheologyVariableConstants.GDoublePrimeInterfacial,
			VariableConstants.AngularFrequency);
	    PopulateVariablesRequiredBy(RheologyVariableConstants.EtaDoublePrimeInterfacial,
			RheologyVariableConstants.GPrimeInterfacial,
			VariableConstants.AngularFrequency);
	    PopulateVariablesRequiredBy(RheologyVariableConstants.EtaStarInterfacial,
			RheologyVariableConstants.EtaPrimeInterfacial,
			RheologyVariableConstants.EtaDoublePrimeInterfacial);
	    // Steady and transient viscosity have the same inputs: shear rate and interfacial shear
	    // stress.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.ViscosityInterfacial,
		    VariableConstants.ShearRate,
		    RheologyVariableConstants.ShearStressInterfacial);
	    PopulateVariablesRequiredBy(RheologyVariableConstants.TransientViscosityInterfacial,
		    VariableConstants.ShearRate,
		    RheologyVariableConstants.ShearStressInterfacial);
	    PopulateVariablesRequiredBy(RheologyVariableConstants.ComplianceInterfacial,
		    VariableConstants.Strain,
		    RheologyVariableConstants.ShearStressInterfacial);
	    // Recoverable compliance uses RecoverableStrain and the zone scalars, with no stress
	    // variable in its list.
	    PopulateVariablesRequiredBy(RheologyVariableConstants.RecoverableComplianceInterfacial,
		    VariableConstants.RecoverableStrain,
		    FileMonObjects.ZoneScalars);
	    // TanDelta and Delta are general variable keys, yet here they are mapped to the
	    // interfacial moduli.
	    PopulateVariablesRequiredBy(VariableConstants.TanDelta,
			RheologyVariableConstants.GPrimeInterfacial,
			RheologyVariableConstants.GDoublePrimeInterfacial);
	    PopulateVariablesRequiredBy(VariableConstants.Delta,
			RheologyVariableConstants.GPrimeInterfacial,
			RheologyVariableConstants.GDoublePrimeInterfacial);
    }
	
    /// <summary>
    /// Registers inputs for the harmonic ratios 2 to 9. Each ratio n depends on the fundamental
    /// plus the nth harmonic, for example OscTorque5Ratio on the first term and the fifth. IsLinear
    /// chooses which family supplies those terms.
    /// </summary>
    private void PopulateTorqueRatioVariables()
    {
        // Linear mode uses force harmonics. The keys are the same in both branches, so only one
        // input set is registered per call.
        if (IsLinear)
        {
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque2Ratio,
			    RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce2);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque3Ratio,
			    RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce3);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque4Ratio,
			    RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce4);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque5Ratio,
			    RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce5);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque6Ratio,
			    RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce6);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque7Ratio,
			    RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce7);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque8Ratio,
			    RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce8);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque9Ratio,
			    RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce9);
        }
        else
        {
            // Otherwise the ratios come from oscillatory torque harmonics, with
            // VariableConstants.OscillatoryTorque as the fundamental.
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque2Ratio,
			    VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque2);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque3Ratio,
			    VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque3);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque4Ratio,
			    VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque4);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque5Ratio,
			    VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque5);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque6Ratio,
			    VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque6);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque7Ratio,
			    VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque7);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque8Ratio,
			    VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque8);
            PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque9Ratio,
			    VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque9);
        }
    }
    
    
    #region IDisposable implementation

        /// <summary>
        /// Should always call base class Dispose
        /// </summary>
        /// <param name="isDisposing"></param>
        public override void Dispose(bool isDisposing)
        {
            // The references are cleared only when called with isDisposing true.
            if (isDisposing)
            {
                this._options = null;
                this._sample = null;
            }
            // The base call runs whatever the flag is.
            base.Dispose(isDisposing);
        }
        #endregion


    /// <summary>
    /// The Get*SpreadsheetVariables methods append IDs with List.Add in a fixed order and do no
    /// duplicate check, so a list already holding ZoneTimeSeconds gains a second copy.
    /// </summary>
    private static void GetExtensionalSpreadsheetVariables(List<Guid> variables)
    {
        // Extensional lists start with time and temperature, then Hencky strain and rate, stress
        // and viscosity, and end with the raw torque, velocity and displacement.
        variables.Add(VariableConstants.ZoneTimeSeconds);
        variables.Add(VariableConstants.Temperature);

        variables.Add(VariableConstants.HenckyStrain);
        variables.Add(VariableConstants.HenckyRate);
            
        variables.Add(VariableConstants.ExtensionalStress);
        variables.Add(VariableConstants.ExtensionalViscosity);

        variables.Add(VariableConstants.Torque);
        variables.Add(VariableConstants.Velocity);
        variables.Add(VariableConstants.Displacement);
    }

    /// <summary>
    /// This is the only list builder here whose output depends on instance state: the RampType
    /// field.
    /// </summary>
    private void GetFlowSpreadsheetVariables(List<Guid> variables)
    {
        // Any ramp type except PowderFlowability gets the six stress, rate, viscosity, time,
        // temperature and normal stress IDs.
        if (RampType != (int)CommonStep.ArRampType.PowderFlowability)
        {
            variables.Add(VariableConstants.ShearStress);
            variables.Add(VariableConstants.ShearRate);
            variables.Add(VariableConstants.Viscosity);
            variables.Add(VariableConstants.ZoneTimeSeconds);
            variables.Add(VariableConstants.Temperature);
            variables.Add(VariableConstants.NormalStress);
        }
        else
        {
            // A powder flowability ramp gets only the raw displacement and torque.
            variables.Add(VariableConstants.Displacement);
            variables.Add(VariableConstants.Torque);
        }
    }

    /// <summary>
    /// Axial lists hold time, temperature, normal stress, normal force and gap.
    /// </summary>
    private static void GetAxialSpreadsheetVariables(List<Guid> variables)
    {
        variables.Add(VariableConstants.ZoneTimeSeconds);
        variables.Add(VariableConstants.Temperature);

        variables.Add(VariableConstants.NormalStress);
        variables.Add(VariableConstants.NormalForce);

        variables.Add(VariableConstants.Gap);
    }

    /// <summary>
    /// Adds the helix angle and tip speed IDs, with no time or temperature column.
    /// </summary>
    private static void GetPowderFlowabilitySpreadsheedVariables(List<Guid> variables)
    {
        variables.Add(RheologyVariableConstants.PowderFlowabilityHelixAngle);
        variables.Add(RheologyVariableConstants.PowderFlowabilityTipSpeed);
    }
    
    /// <summary>
    /// Powder shear adds the single shear stress ID.
    /// </summary>
    private static void GetPowderShearSpreadsheedVariables(List<Guid> variables)
    {
        variables.Add(VariableConstants.ShearStress);
    }

    /// <summary>
    /// Arbitrary-wave spreadsheets hold the raw torque and displacement with time, temperature and
    /// gap.
    /// </summary>
    private static void GetArbitraryWaveSpreadsheetVariables(List<Guid> variables)
    {
        variables.Add(VariableConstants.ZoneTimeSeconds);
        variables.Add(VariableConstants.Temperature);
        variables.Add(VariableConstants.Torque);
        variables.Add(VariableConstants.Displacement);
        variables.Add(VariableConstants.Gap);
    }
    
    /// <summary>
    /// Adds time, temperature, normal force and gap, then the three extensional strain, stress and
    /// modulus IDs.
    /// </summary>
    private static void GetTemperatureRampIsoSpreadsheetVariables(List<Guid> variables)
    {
        variables.Add(VariableConstants.ZoneTimeSeconds);
        variables.Add(VariableConstants.Temperature);
        variables.Add(VariableConstants.NormalForce);
        variables.Add(VariableConstants.Gap);
        variables.Add(VariableConstants.ExtensionalStrain);
        variables.Add(VariableConstants.ExtensionalStress);
        variables.Add(VariableConstants.ExtensionalModulus);
    }
    
    /// <summary>
    /// Each Add* method routes every ID through AddVariableToList with the same storageTypes list.
    /// Callers leave includePointTermination at its default of true unless point termination must
    /// be left out.
    /// </summary>
    private void AddFlowVariables(List<ValueType> storageTypes, List<Guid> variables, bool includePointTermination = true)
    {
        AddVariableToList(variables, VariableConstants.Torque, storageTypes);
        AddVariableToList(variables, VariableConstants.Velocity, storageTypes);
        AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
        AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
        AddVariableToList(variables, VariableConstants.NormalForce, storageTypes);
        AddVariableToList(variables, VariableConstants.Gap, storageTypes);
        AddVariableToList(variables, VariableConstants.Displacement, storageTypes);
        if(includePointTermination)
        {
            AddVariableToList(variables, ARVariableConstants.PointTermination, storageTypes);
        }
    }
    
    /// <summary>
    /// The eleven IDs before the branch are added in every case, including the four OSP dynamic
    /// magnitude and phase arrays and RawPhaseOsp.
    /// </summary>
    private void AddOspVariables(List<ValueType> storageTypes, List<Guid> variables, bool is2D)
    {
        AddVariableToList(variables, VariableConstants.AngularFrequency, storageTypes);
        AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
        AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
        AddVariableToList(variables, VariableConstants.NormalForce, storageTypes);
        AddVariableToList(variables, VariableConstants.Gap, storageTypes);
        AddVariableToList(variables, VariableConstants.RawPhase, storageTypes);
        AddVariableToList(variables, RheologyVariableConstants.OspDynDispMagData, storageTypes);
        AddVariableToList(variables, RheologyVariableConstants.OspDynForceMagData, storageTypes);
        AddVariableToList(variables, RheologyVariableConstants.OspDynDispPhaseData, storageTypes);
        AddVariableToList(variables, RheologyVariableConstants.OspDynForcePhaseData, storageTypes);
        AddVariableToList(variables, ARVariableConstants.RawPhaseOsp, storageTypes);
        // Torque is added in both branches. The 2D case adds oscillatory torque and displacement;
        // the other case adds axial oscillatory displacement and velocity.
        if (is2D)
        {
            AddVariableToList(variables, VariableConstants.Torque, storageTypes);
            AddVariableToList(variables, VariableConstants.OscillatoryTorque, storageTypes);
            AddVariableToList(variables, VariableConstants.OscillatoryDisplacement, storageTypes);
        }
        else
        {
            AddVariableToList(variables, ARVariableConstants.ArProcedureOscillatoryAxialDisplacement, storageTypes);
            AddVariableToList(variables, VariableConstants.Velocity, storageTypes);
            AddVariableToList(variables, VariableConstants.Torque, storageTypes);
        }
    }

    /// <summary>
    /// Appends the ordinary step variables through AddStepVariables first, then the transient
    /// displacement magnitude array and steady normal force.
    /// </summary>
    private void AddOspTransientVariables(List<ValueType> storageTypes, List<Guid> variables)
    {
        AddStepVariables(storageTypes, variables);
        AddVariableToList(variables, RheologyVariableConstants.OspTransDispMagData, storageTypes);
        AddVariableToList(variables, VariableConstants.StdyNormalForce, storageTypes);
    }
        
    /// <summary>
    /// Adds only time, temperature, normal force and gap.
    /// </summary>
    private void AddOtherTemperatureRampVariables(List<ValueType> storageTypes, List<Guid> variables)
    {
        AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
        AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
        AddVariableToList(variables, VariableConstants.NormalForce, storageTypes);
        AddVariableToList(variables, VariableConstants.Gap, storageTypes);
    }

    /// <summary>
    /// Holds the flow set without velocity and point termination.
    /// </summary>
    private void AddArbitraryWaveVariables(List<ValueType> storageTypes, List<Guid> variables)
    {
        AddVariableToList(variables, VariableConstants.Torque, storageTypes);
        AddVariableToList(variables, VariableConstants.ZoneTimeSeconds, storageTypes);
        AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
        AddVariableToList(variables, VariableConstants.NormalForce, storageTypes);
        AddVariableToList(variables, VariableConstants.Gap, storageTypes);
        AddVariableToList(variables, VariableConstants.Displacement, storageTypes);
    }
    
    #region Axial
    /// <summary>
    /// Calculates Delta-Length
    /// </summary>
    private void CalcDeltaLength(int variableIndex, int pointNumber)
    {
        // The result stays NaN unless the zone records a gap-at-start scalar, and a result is
        // registered for the point either way.
        var result = double.NaN;
        // The check is on the zone's scalar pool, yet the start value itself is read from the
        // matrix's GapAtTestStart column for this point.
        if (((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.GapAtStart))
        {
            var gapAtStart = this.Matrix.GetDouble(VariableConstants.GapAtTestStart, pointNumber);
            var gap = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
            // A point with gap 1.2 and gap at start 1.0 gives 0.2. A closing gap gives a negative
            // change.
            result = gap - gapAtStart;
        }
        this.RegisterResult(variableIndex, pointNumber, result);
    }

    private void CalcFromDeltaLength(int pointNumber)
    {
        // Without the gap-at-start scalar nothing is written, so the point's gap keeps its
        // existing value.
        if (((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.GapAtStart))
        {
            // InputValue holds the value being entered for this point.
            var deltaLength = InputValue.GetDouble();
            var gapAtStart = this.Matrix.GetDouble(VariableConstants.GapAtTestStart, pointNumber);
            // The new gap is start gap plus the entered change. For example, 1.0 + 0.2 = 1.2.
            // ActivateColumn.No writes the value without activating the column.
            Matrix.SetValue(VariableConstants.Gap, pointNumber, deltaLength + gapAtStart, ActivateColumn.No, FromExperiment);
        }
    }

    /// <summary>
    /// Calculates Axial Strain
    /// </summary>
    private void CalcAxialStrain(int variableIndex, int pointNumber)
    {
        // Strain is the axial oscillatory displacement scaled by GetLinearRateFactor for this
        // point. With displacement 0.5 and a factor of 0.1 the strain is 0.05.
        var displacement = Matrix.GetDouble(ARVariableConstants.ArProcedureOscillatoryAxialDisplacement, pointNumber);
        var rate = GetLinearRateFactor(pointNumber);
        var result = displacement * rate;
        this.RegisterResult(variableIndex, pointNumber, result);
    }

    private void CalcFromAxialStrain(int pointNumber)
    {
        var strain = InputValue.GetDouble();
        var rate = GetLinearRateFactor(pointNumber);
        // A zero-ish factor would make the division blow up, so in that case nothing is written
        // and Gap stays as it was.
        if (!rate.IsZeroish())
        {
            // The reverse step divides by the same factor and writes the result to the Gap column:
            // strain 0.05 with factor 0.1 gives 0.5.
            Matrix.SetValue(VariableConstants.Gap, pointNumber, strain / rate, ActivateColumn.No, FromExperiment);
        }
    }

    /// <summary>
    /// Calculates axial strain in percent.
    /// </summary>
    private void CalcAxialStrainPercent(int variableIndex, int pointNumber)
    {
        var displacement = Matrix.GetDouble(ARVariableConstants.ArProcedureOscillatoryAxialDisplacement, pointNumber);
        var rate = GetLinearRateFactor(pointNumber);
        // This is the same product as CalcAxialStrain times 100, so 0.5 times 0.1 gives 5 percent.
        var result = displacement * rate * 100;
        this.RegisterResult(variableIndex, pointNumber, result);
    }

    private void CalcFromAxialStrainPercent(int pointNumber)
    {
        var strainPercent = InputValue.GetDouble();
        var rate = GetLinearRateFactor(pointNumber);
        if (!rate.IsZeroish())
        {
            // The division undoes both the factor and the percent scaling: 5 percent with factor
            // 0.1 gives 5 / 10 = 0.5.
            Matrix.SetValue(
                VariableConstants.Gap, pointNumber, strainPercent / (rate * 100), ActivateColumn.No, FromExperiment);
        }
    }

    /// <summary>
    /// Capacitance (aka "C")
    /// </summary>
    private void CalcCapacitanceInParallel(int variableIndex, int pointNumber)
    {
        var thisMatrix = Matrix;

        // Bit 0 of the dielectric setup bits says which form the stored Capacitance is already in.
        // When the bit is clear, the code treats the value as the series form.
        var bits = thisMatrix.GetInt(RheologyVariableConstants.DetaSetupBits, pointNumber);
        var capacitance = thisMatrix.GetDouble(VariableConstants.Capacitance, pointNumber);
        var taIsInParallel = ((bits & 1) == 0x0);
        if (taIsInParallel)
        {
            var lossTangent = thisMatrix.GetDouble(VariableConstants.DELossTangent, pointNumber);
            // Converting with the loss tangent D: C / (1 + D²). With C = 100 and D = 0.5 this
            // gives 100 / 1.25 = 80.
            RegisterResult(variableIndex, pointNumber, capacitance / (1 + lossTangent * lossTangent));
        }
        else
        {
            // When the bit is set the stored value is returned unchanged.
            RegisterResult(variableIndex, pointNumber, capacitance);
        }
    }

    /// <summary>
    /// Capacitance (aka "C")
    /// </summary>
    private void CalcCapacitanceInSeries(int variableIndex, int pointNumber)
    {
        var thisMatrix = Matrix;

        var bits = thisMatrix.GetInt(RheologyVariableConstants.DetaSetupBits, pointNumber);
        var capacitance = thisMatrix.GetDouble(VariableConstants.Capacitance, pointNumber);
        // Same bit test as the parallel calculation, with the branches reversed, so exactly one of
        // the two methods converts for any point.
        var taIsInParallel = ((bits & 1) == 0x0);
        if (taIsInParallel)
        {
            RegisterResult(variableIndex, pointNumber, capacitance);
        }
        else
        {
            var lossTangent = thisMatrix.GetDouble(VariableConstants.DELossTangent, pointNumber);
            // Converting the other way: C × (1 + D²). With C = 100 and D = 0.5 this gives 125,
            // undoing the parallel conversion.
            RegisterResult(variableIndex, pointNumber, capacitance * (1 + lossTangent * lossTangent));
        }
    }

    /// <summary>
    /// Impedance (aka "|Z|")
    /// </summary>
    private void CalcImpedance(int variableIndex, int pointNumber)
    {
        var thisMatrix = Matrix;

        var frequency = thisMatrix.GetDouble(VariableConstants.DEFrequency, pointNumber);
        // Frequency is turned into angular frequency ω = 2πf.
        var radians = frequency * 2 * Math.PI;

        var lossTangent = thisMatrix.GetDouble(VariableConstants.DELossTangent, pointNumber);
        // This reads the series capacitance column produced by CalcCapacitanceInSeries, not the
        // raw Capacitance.
        var capInSeries = thisMatrix.GetDouble(VariableConstants.CapacitanceInSeries, pointNumber);

        // |Z| = √(1 + D²) / (ω·Cs). With ω = 1, Cs = 0.5 and D = 0.75 this gives 1.25 / 0.5 = 2.5.
        // There is no guard here, so a zero frequency or capacitance yields infinity or NaN
        // through double arithmetic.
        var result = Math.Sqrt(1.0 + lossTangent * lossTangent) / (radians * capInSeries);
        RegisterResult(variableIndex, pointNumber, result);
    }

    /// <summary>
    /// Reactance in series (aka "Xs")
    /// </summary>
    private void CalcNegativeReactanceInSeries(int variableIndex, int pointNumber)
    {
        var thisMatrix = Matrix;

        var frequency = thisMatrix.GetDouble(VariableConstants.DEFrequency, pointNumber);
        var radians = frequency * 2 * Math.PI;

        var capInSeries = thisMatrix.GetDouble(VariableConstants.CapacitanceInSeries, pointNumber);

        // The result is 1 / (ω·Cs), which is positive for positive inputs. It equals the impedance
        // divided by √(1 + D²), so ω = 1 and Cs = 0.5 give 2.
        var result = 1.0 / (radians * capInSeries);
        RegisterResult(variableIndex, pointNumber, result);
    }
    #endregion
}
}
