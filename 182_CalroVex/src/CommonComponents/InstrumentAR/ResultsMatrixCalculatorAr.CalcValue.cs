/*
 * Works out one derived result value for one data point of the AR instrument's results matrix and
 * stores it with RegisterResult. CalcValue looks the variable's Guid up in ForwardCalculations
 * and, the first time a variable is seen, walks a long if-chain to pick its calculation, runs it
 * and caches that delegate so later points go straight to it. Variables not matched here go to the
 * rheology base calculator. The handlers defined below get powder flow-cell tip speed and helix
 * angle from backward differences of gap and zone time, and OSP moduli from force and displacement
 * magnitudes and phase.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public partial class ResultsMatrixCalculatorAr : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Calculates the results for a given variable and data point.
        /// </summary>
        /// <param name="variableIndex">Index of the variable.</param>
        /// <param name="pointNumber">The point number.</param>
        protected override void CalcValue(int variableIndex, int pointNumber)
        {
            // The matrix column index is turned into the variable's Guid because both the cache
            // and every branch below are keyed on the Guid, not on the column position.
            Guid variable = this.Matrix.GetVariable(variableIndex);

            // Cache of handlers keyed by variable Guid, filled lazily by the branches below; a hit
            // skips the whole if-chain, so the cost of the chain is paid roughly once per variable
            // rather than once per point.
            ForwardCalculation forwardCalc;
            if (ForwardCalculations.TryGetValue(variable, out forwardCalc))
            {
                // The cached delegate is called with the same column and point arguments as the
                // branch that first stored it, so it behaves the same as a fresh pass through the
                // chain would.
                forwardCalc(variableIndex, pointNumber);
            }
            else if (variable == VariableConstants.ShearStress)
            {
                // Each branch follows the same two steps: compute and register the value for this
                // point now, then store the same method in the cache so the next point for this
                // variable skips the chain.
                CalcShearStress(variableIndex, pointNumber);
                // The cache key is the variable alone, so the conditions tested in the chain (such
                // as IsLinear or _isInterfacial on the Delta and TanDelta branches) are evaluated
                // only on the first call; later points reuse whichever handler was cached then.
                ForwardCalculations.Add(variable, CalcShearStress);
            }
            else if (variable == VariableConstants.ShearRate)
            {
                CalcShearRate(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcShearRate);
            }
            else if (variable == VariableConstants.ShearStressZone)
            {
                CalcShearStressZone(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcShearStressZone);
            }
            else if (variable == VariableConstants.AxialNormalStress)
            {
                CalcAxialNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcAxialNormalStress);
            }
            else if (variable == VariableConstants.NormalStress)
            {
                CalcNormalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcNormalStress);
            }
            else if (variable == VariableConstants.Strain)
            {
                CalcStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcStrain);
            }
            else if (variable == VariableConstants.StrainZone)
            {
                CalcStrainZone(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcStrainZone);
            }
            else if (variable == VariableConstants.RecoverableCompliance)
            {
                CalcRecoverableCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcRecoverableCompliance);
            }
            else if (variable == VariableConstants.RecoverableStrain)
            {
                CalcRecoverableStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcRecoverableStrain);
            }
            else if (variable == VariableConstants.TimeSeconds)
            {
                CalcRunTime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcRunTime);
            }
            else if (variable == VariableConstants.ExperimentTimeSeconds)
            {
                CalcExperimentTime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcExperimentTime);
            }
            else if (variable == VariableConstants.GDoublePrime)
            {
                CalcGDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcGDoublePrime);
            }
            else if (variable == VariableConstants.GPrime)
            {
                CalcGPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcGPrime);
            }
            else if (variable == VariableConstants.OscillatoryStrain)
            {
                CalcOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscillatoryStrain);
            }
            else if (variable == VariableConstants.OscillatoryStress)
            {
                CalcOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscillatoryStress);
            }
            else if (variable == ARVariableConstants.OscillatoryTorqueSample)
            {
                CalcOscillatoryTorqueSample(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscillatoryTorqueSample);
            }
            else if (variable == VariableConstants.OscillatoryStrainCommanded)
            {
                CalcOscillatoryStrainCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscillatoryStrainCommanded);
            }
            else if (variable == VariableConstants.OscillatoryStressCommanded)
            {
                CalcOscillatoryStressCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscillatoryStressCommanded);
            }
            else if (variable == VariableConstants.HenckyRate)
            {
                CalcHenckyRate(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcHenckyRate);
            }
            else if (variable == VariableConstants.HenckyStrain)
            {
                CalcHenckyStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcHenckyStrain);
            }
            else if (variable == VariableConstants.ExtensionalStress)
            {
                CalcExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcExtensionalStress);
            }
            else if (variable == VariableConstants.ExtensionalViscosity)
            {
                CalcExtensionalViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcExtensionalViscosity);
            }
            else if (variable == VariableConstants.ExtensionalForce)
            {
                CalcExtensionalForce(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcExtensionalForce);
            }
            else if (variable == VariableConstants.ExtensionalStrain)
            {
                CalcExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcExtensionalStrain);
            }
            else if (variable == VariableConstants.ExtensionalStrainZone)
            {
                CalcExtensionalStrainZone(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcExtensionalStrainZone);
            }
            else if (variable == VariableConstants.CapacitanceInParallel)
            {
                CalcCapacitanceInParallel(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcCapacitanceInParallel);
            }
            else if (variable == VariableConstants.CapacitanceInSeries)
            {
                CalcCapacitanceInSeries(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcCapacitanceInSeries);
            }
            else if (variable == VariableConstants.Impedance)
            {
                CalcImpedance(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcImpedance);
            }
            else if (variable == VariableConstants.ReactanceInSeries)
            {
                // The ReactanceInSeries variable is served by CalcNegativeReactanceInSeries, and
                // that same method is what gets cached for it.
                this.CalcNegativeReactanceInSeries(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, this.CalcNegativeReactanceInSeries);
            }
            else if (variable == VariableConstants.ResistanceInParallel)
            {
                this.CalcResistanceInParallel(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, this.CalcResistanceInParallel);
            }
            else if (variable == VariableConstants.ResistanceInSeries)
            {
                this.CalcResistanceInSeries(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, this.CalcResistanceInSeries);
            }
            else if (variable == VariableConstants.Admittance)
            {
                this.CalcAdmittance(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, this.CalcAdmittance);
            }
            else if (variable == VariableConstants.Susceptance)
            {
                CalcSusceptance(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcSusceptance);
            }
            else if (variable == VariableConstants.ConductanceInParallel)
            {
                CalcConductanceInParallel(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcConductanceInParallel);
            }
            else if (variable == VariableConstants.Resistivity)
            {
                CalcResistivity(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcResistivity);
            }
            else if (variable == VariableConstants.Conductivity)
            {
                CalcConductivity(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcConductivity);
            }
            else if (variable == VariableConstants.ExtensionalOscillatoryStrain)
            {
                CalcExtensionalOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcExtensionalOscillatoryStrain);
            }
            else if (variable == VariableConstants.ExtensionalOscillatoryStress)
            {
                CalcExtensionalOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcExtensionalOscillatoryStress);
            }
            else if (variable == VariableConstants.EPrime)
            {
                CalcEPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcEPrime);
            }
            else if (variable == VariableConstants.EDoublePrime)
            {
                CalcEDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcEDoublePrime);
            }
            else if (variable == VariableConstants.Delta && IsLinear)
            {
                // Delta appears in three places: here when IsLinear, further down when
                // _isInterfacial, and otherwise in the base class. Because the chain is tested top
                // to bottom, a run that is both linear and interfacial takes CalcDeltaLinear.
                CalcDeltaLinear(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcDeltaLinear);
            }
            else if (variable == VariableConstants.DeltaLength)
            {
                CalcDeltaLength(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcDeltaLength);
            }
            else if (variable == ARVariableConstants.ArProcedureOscillatoryAxialStrain)
            {
                CalcAxialStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcAxialStrain);
            }
            else if (variable == ARVariableConstants.ArProcedureOscillatoryAxialStrainPercent)
            {
                CalcAxialStrainPercent(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcAxialStrainPercent);
            }
            else if (variable == RheologyVariableConstants.OscTorque2Ratio)
            {
                CalcOscTorque2Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscTorque2Ratio);
            }
            else if (variable == RheologyVariableConstants.OscTorque3Ratio)
            {
                CalcOscTorque3Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscTorque3Ratio);
            }
            else if (variable == RheologyVariableConstants.OscTorque4Ratio)
            {
                CalcOscTorque4Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscTorque4Ratio);
            }
            else if (variable == RheologyVariableConstants.OscTorque5Ratio)
            {
                CalcOscTorque5Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscTorque5Ratio);
            }
            else if (variable == RheologyVariableConstants.OscTorque6Ratio)
            {
                CalcOscTorque6Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscTorque6Ratio);
            }
            else if (variable == RheologyVariableConstants.OscTorque7Ratio)
            {
                CalcOscTorque7Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscTorque7Ratio);
            }
            else if (variable == RheologyVariableConstants.OscTorque8Ratio)
            {
                CalcOscTorque8Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscTorque8Ratio);
            }
            else if (variable == RheologyVariableConstants.OscTorque9Ratio)
            {
                CalcOscTorque9Ratio(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscTorque9Ratio);
            }
            else if (variable == RheologyVariableConstants.ShearStressInterfacial)
            {
                // Interfacial variables reuse the bulk handlers (shear stress, moduli, viscosity,
                // compliance). The handler receives the column index of the interfacial variable,
                // so it writes into that column, not the bulk one.
                CalcShearStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcShearStress);
            }
            else if (variable == RheologyVariableConstants.ShearStressZoneInterfacial)
            {
                CalcShearStressZone(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcShearStressZone);
            }
            else if (variable == RheologyVariableConstants.ModulusInterfacial)
            {
                CalcModulus(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcModulus);
            }
            else if (variable == RheologyVariableConstants.GDoublePrimeInterfacial)
            {
                CalcGDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcGDoublePrime);
            }
            else if (variable == RheologyVariableConstants.GPrimeInterfacial)
            {
                CalcGPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcGPrime);
            }
            else if (variable == RheologyVariableConstants.GStarInterfacial)
            {
                CalcGStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcGStar);
            }
            else if (variable == RheologyVariableConstants.JPrimeInterfacial)
            {
                CalcJPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcJPrime);
            }
            else if (variable == RheologyVariableConstants.JDoublePrimeInterfacial)
            {
                CalcJDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcJDoublePrime);
            }
            else if (variable == RheologyVariableConstants.JStarInterfacial)
            {
                CalcJStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcJStar);
            }
            else if (variable == RheologyVariableConstants.OscillatoryStressInterfacial)
            {
                CalcOscillatoryStress(variableIndex, pointNumber);
            }
            else if (variable == RheologyVariableConstants.OscillatoryStressCommandedInterfacial)
            {
                CalcOscillatoryStressCommanded(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOscillatoryStressCommanded);
            }
            else if (variable == RheologyVariableConstants.ViscosityInterfacial)
            {
                CalcViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcViscosity);
            }
            else if (variable == RheologyVariableConstants.TransientViscosityInterfacial)
            {
                // Transient interfacial viscosity and interfacial viscosity share CalcViscosity,
                // so both columns get the value that method produces for the given column and
                // point.
                CalcViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcViscosity);
            }
            else if (variable == RheologyVariableConstants.EtaPrimeInterfacial)
            {
                CalcEtaPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcEtaPrime);
            }
            else if (variable == RheologyVariableConstants.EtaDoublePrimeInterfacial)
            {
                CalcEtaDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcEtaDoublePrime);
            }
            else if (variable == RheologyVariableConstants.EtaStarInterfacial)
            {
                CalcEtaStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcEtaStar);
            }
            else if (variable == RheologyVariableConstants.ComplianceInterfacial)
            {
                CalcComplianceInterfacial(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcComplianceInterfacial);
            }
            else if (variable == RheologyVariableConstants.RecoverableComplianceInterfacial)
            {
                CalcRecoverableCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcRecoverableCompliance);
            }
            else if (variable == VariableConstants.TanDelta && _isInterfacial)
            {
                // TanDelta is only handled here on interfacial runs; on other runs it falls
                // through to the base class.
                CalcTanDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcTanDelta);
            }
            else if (variable == VariableConstants.Delta && _isInterfacial)
            {
                CalcDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcDelta);
            }
            else if (variable == ARVariableConstants.ArHspcCellPressure)
            {
                // Cell pressure is an AR-specific variable handled in this class rather than in
                // the rheology base.
                CalcCellPressure(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcCellPressure);
            }
            else if (variable == RheologyVariableConstants.OspGStar)
            {
                // OSP complex modulus handlers read the matching storage and loss columns for the
                // same point, so those values need to be present in the matrix before these run.
                CalcOspGStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOspGStar);
            }
            else if (variable == RheologyVariableConstants.OspGPrime)
            {
                CalcOspEPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOspEPrime);
            }
            else if (variable == RheologyVariableConstants.OspGDoublePrime)
            {
                CalcOspEDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOspEDoublePrime);
            }
            else if (variable == RheologyVariableConstants.OspEStar)
            {
                CalcOspEStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOspEStar);
            }
            else if (variable == RheologyVariableConstants.OspEPrime)
            {
                CalcOspEPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOspEPrime);
            }
            else if (variable == RheologyVariableConstants.OspEDoublePrime)
            {
                CalcOspEDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcOspEDoublePrime);
            }
            else if (variable == RheologyVariableConstants.PowderFlowabilityTipSpeed)
            {
                // Tip speed and helix angle are both derived from one shared calculation below;
                // each variable registers only its own output.
                this.CalcPowderFlowabilityTipSpeed(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcPowderFlowabilityTipSpeed);
            }
            else if (variable == RheologyVariableConstants.PowderFlowabilityHelixAngle)
            {
                this.CalcPowderFlowabilityHelixAngle(variableIndex, pointNumber);
                ForwardCalculations.Add(variable, CalcPowderFlowabilityHelixAngle);
            }
            else
            {
                // Any variable not matched above is delegated to the base calculator and is not
                // added to this cache here.
                base.CalcValue(variableIndex, pointNumber);
            }
        }

        /// <summary>
        /// Gives both outputs NaN unless a FlowCellPowder geometry is found and the point has a
        /// predecessor. Vertical speed is a backward difference between this point and the previous
        /// one, so each point needs the row before it.
        /// </summary>
        private void CalcPowderFlowabilityTipSpeedAndHelixAngle(int pointNumber, out double tipSpeed, out double helixAngle)
        {
            tipSpeed = Double.NaN;
            helixAngle = Double.NaN;
            // Point 0 has no earlier row to difference against, so both outputs stay NaN.
            if (pointNumber == 0) { return; }

            IResultsZone zone = this.Matrix.Zone;
            // The null-conditional chain and the as-cast mean a missing zone, a missing file, a
            // missing geometry or a geometry of any other type all give null, and the NaN defaults
            // are kept.
            FlowCellPowder geometry = (zone?.File?.Geometry) as FlowCellPowder;
            if (geometry != null)
            {
                // The radius used for the tip is half the flow-cell diameter; a diameter of 25
                // gives a radius of 12.5 in the same length unit.
                double zone1Radius = geometry.Diameter / 2;
                // Time step between this point and the previous one. If both rows hold the same
                // zone time this is zero, and the double division below gives infinity or NaN
                // rather than throwing.
                double dTime = this.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointNumber) - this.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointNumber - 1);
                // Change in gap over the same step; it is negative when the gap shrinks.
                double dPosition = this.Matrix.GetDouble(VariableConstants.Gap, pointNumber) - this.Matrix.GetDouble(VariableConstants.Gap, pointNumber - 1);
                // Example: gap 10 at point 0 and 9 at point 1, zone times 0 and 0.5, gives
                // dPosition = -1, dTime = 0.5, vertSpeed = -2 gap units per second.
                double vertSpeed = dPosition / dTime;
                // Rotation speed is read directly at this point, not differenced, while the
                // vertical speed above spans the interval ending at this point.
                double rotationSpeed = this.Matrix.GetDouble(VariableConstants.Velocity, pointNumber);
                // Combines the vertical and rotational speeds at the given radius into one tip
                // speed, and returns the helix angle through the out parameter.
                tipSpeed = Powder.PowderFlowabilityStepGenerator.ProjectedSpeedsToTipSpeed(vertSpeed, rotationSpeed, zone1Radius, out helixAngle);
            }
        }

        private void CalcPowderFlowabilityTipSpeed(int variableIndex, int pointNumber)
        {
            // Nothing is registered for point 0 here; that row is filled when point 1 is
            // calculated.
            if (pointNumber == 0) { return; }
            // Recomputes both outputs and keeps only the tip speed; the helix angle handler
            // repeats the same work for its own column.
            CalcPowderFlowabilityTipSpeedAndHelixAngle(pointNumber, out double tipSpeed, out double helixAngle);
            this.RegisterResult(variableIndex, pointNumber, tipSpeed);
            // When point 1 is calculated, its value is copied back into point 0, so the first row
            // holds the value of the first interval rather than being left empty.
            if (pointNumber == 1) { this.RegisterResult(variableIndex, 0, tipSpeed); }
        }

        private void CalcPowderFlowabilityHelixAngle(int variableIndex, int pointNumber)
        {
            if (pointNumber == 0) { return; }
            // The tip speed output is discarded; only the helix angle is registered.
            CalcPowderFlowabilityTipSpeedAndHelixAngle(pointNumber, out var tipSpeed, out double helixAngle);
            this.RegisterResult(variableIndex, pointNumber, helixAngle);
            // Same back-fill as for tip speed: point 0 takes the helix angle calculated for point
            // 1.
            if (pointNumber == 1) { this.RegisterResult(variableIndex, 0, helixAngle); }
        }

        private void CalcOspGStar(int variableIndex, int pointNumber)
        {
            // Complex modulus is the magnitude of storage and loss parts, read from the matrix for
            // the same point.
            double storageModulus = this.Matrix.GetDouble(RheologyVariableConstants.OspGPrime, pointNumber);
            double lossModulus = this.Matrix.GetDouble(RheologyVariableConstants.OspGDoublePrime, pointNumber);
            // Example: storage 3 and loss 4 give sqrt(9 + 16) = 5.
            this.RegisterResult(variableIndex, pointNumber, Math.Sqrt(storageModulus * storageModulus + lossModulus * lossModulus));
        }

        private void CalcOspEStar(int variableIndex, int pointNumber)
        {
            // Same magnitude calculation as CalcOspGStar, but from the E-prime and E-double-prime
            // columns.
            double storageModulus = this.Matrix.GetDouble(RheologyVariableConstants.OspEPrime, pointNumber);
            double lossModulus = this.Matrix.GetDouble(RheologyVariableConstants.OspEDoublePrime, pointNumber);
            this.RegisterResult(variableIndex, pointNumber, Math.Sqrt(storageModulus * storageModulus + lossModulus * lossModulus));
        }

        private void CalcOspEPrime(int variableIndex, int pointNumber)
        {
            // Converts a force-per-displacement ratio into a modulus by dividing the geometry's
            // linear stress constant by the rate factor for this point.
            double stressFactor = this.geometry.LinearStressConstant / this.GetLinearRateFactor(pointNumber);
            double dispMag = this.Matrix.GetDouble(RheologyVariableConstants.OspDynDispMagData, pointNumber);
            double forceMag = this.Matrix.GetDouble(RheologyVariableConstants.OspDynForceMagData, pointNumber);
            // The phase is passed straight to Math.Cos and Math.Sin, so it must already be in
            // radians.
            double forcePhase = this.Matrix.GetDouble(ARVariableConstants.RawPhaseOsp, pointNumber);
            // Correction factor c applied to the raw complex modulus below; with c = 0 the storage
            // modulus reduces to the raw real part times stressFactor.
            double factorForStorageModulus = this.OspLinearComplianceCorrection;

            // Raw complex modulus M = (forceMag / dispMag) multiplied by e^(i * phase), split into
            // real part a and imaginary part b.
            double modulusRawReal = forceMag * Math.Cos(forcePhase) / dispMag;
            double modulusRawImaginary = forceMag * Math.Sin(forcePhase) / dispMag;
            // Storage modulus is the real part of M / (1 - cM): (a(1 - ca) - c b^2) / ((1 - ca)^2
            // + (cb)^2), then scaled by stressFactor. Example: force 2, displacement 1, phase 0
            // give a = 2, b = 0; with c = 0.1 the result is 2 * 0.8 / 0.64 = 2.5 before scaling.
            double storageModulus = (modulusRawReal * (1 - factorForStorageModulus * modulusRawReal) - modulusRawImaginary * factorForStorageModulus * modulusRawImaginary) /
                                    ((1 - factorForStorageModulus * modulusRawReal) * (1 - factorForStorageModulus * modulusRawReal) + factorForStorageModulus * modulusRawImaginary * (factorForStorageModulus * modulusRawImaginary))
                                    * stressFactor;
            // Only the storage part is registered here; this same method also serves the OspGPrime
            // variable in the dispatch chain.
            this.RegisterResult(variableIndex, pointNumber, storageModulus);
        }
    }
}
