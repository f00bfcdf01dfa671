/*
 * Derives per-point results for an electro-force instrument's results matrix from raw force and
 * displacement channels and from factors supplied by a geometry object. PopulateVariableMaps
 * registers a dependency chain for each calculated variable. When the geometry's calc type is
 * Linear it registers the extensional chain (E', E''); otherwise it registers the shear-style
 * chain (G', G''). CalcValue sends each variable to its calculator on first use and caches a
 * delegate, so later points skip the long if-chain. Each geometry constant is read straight after
 * UpdateFactors is called with that point's Offset value, and OnGeometryChanged ignores change
 * events raised while that update is in progress. The class also supplies standard variables,
 * default graph axes, spreadsheet columns and excluded variables for oscillation procedures.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// Extends the generic results-matrix calculator with electro-force variables. Any variable
    /// this class does not recognise is handed back to the base class in CalcValue.
    /// </summary>
    public class ElectroForceMatrixCalculator : ResultsMatrixCalculator
    {
        /// <summary>
        /// Shared by every calculator below. The four constant calculators call UpdateFactors on it
        /// just before reading a factor property. The extensional stress and strain calculators
        /// read Area and Length directly, without that call.
        /// </summary>
        private readonly Geometry.IElectroForceGeometry geom;

        /// <summary>
        /// Stores the geometry without checking it. A null g only fails later, when a calculation
        /// or GeometryIsLinear dereferences it.
        /// </summary>
        public ElectroForceMatrixCalculator(ResultsMatrix rm, Geometry.IElectroForceGeometry g) : base(rm)
        {
            this.geom = g;
        }

        /// <summary>
        /// Runs the base initialisation first and then registers this module's dependency maps, so
        /// the electro-force entries are added after the base set-up.
        /// </summary>
        protected override void DoInitializeCalculations()
        {
            base.DoInitializeCalculations();
            PopulateVariableMaps();
        }

        /// <summary>
        /// Make sure any calculated variables have their dependencies filled in that are pertitent to this module
        /// </summary>
        protected override void PopulateVariableMaps()
        {
            // Each geometry constant lists only this id as its dependency, which ties the constant
            // to the geometry object rather than to any matrix column.
            Guid geomId = ResultsFileMonitorableObjects.Geometry;

            // The branch is chosen once, when this method runs. If the geometry's calc type
            // changes afterwards, these maps stay as they are, while the graph and spreadsheet
            // defaults read GeometryIsLinear afresh.
            if (GeometryIsLinear)
            {
                // The linear branch needs only the two linear constants. Every derived entry below
                // names one of them as an input, alongside a raw channel such as OscAxialDisp or
                // OscForce.
                base.PopulateVariablesRequiredBy(RheologyVariableConstants.LinearStrainConstant, geomId);
                base.PopulateVariablesRequiredBy(RheologyVariableConstants.LinearStressConstant, geomId);
                // The dependency chains nest. For example, E' needs ExtensionalOscillatoryStress,
                // which needs OscForce and LinearStressConstant, which in turn needs the geometry
                // id.
                base.PopulateVariablesRequiredBy(VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.OscAxialDisp, RheologyVariableConstants.LinearStrainConstant);
                base.PopulateVariablesRequiredBy(VariableConstants.ExtensionalOscillatoryStress, RheologyVariableConstants.OscForce, RheologyVariableConstants.LinearStressConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.MeanExtensionalStrain, ElectroForceVariableConstants.StaticDisp, RheologyVariableConstants.LinearStrainConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.MeanExtensionalStress, ElectroForceVariableConstants.MeanForce, RheologyVariableConstants.LinearStressConstant);
                // The desired (set-point) variables reuse the same constants as the measured ones,
                // pairing DesiredMeanForce with the stress constant and DesiredMeanDeflection with
                // the strain constant.
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.DesiredMeanExtensionalStress, ElectroForceVariableConstants.DesiredMeanForce, RheologyVariableConstants.LinearStressConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.DesiredMeanExtensionalStrain, ElectroForceVariableConstants.DesiredMeanDeflection, RheologyVariableConstants.LinearStrainConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.DesiredOscillationExtensionalStress, ElectroForceVariableConstants.DesiredOscillationForce, RheologyVariableConstants.LinearStressConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.DesiredOscillationExtensionalStrain, ElectroForceVariableConstants.DesiredOscillationDisplacement, RheologyVariableConstants.LinearStrainConstant);
                // The storage and loss entries share the same three inputs. Their calculators
                // differ only in taking the cosine or the sine of Delta.
                base.PopulateVariablesRequiredBy(VariableConstants.EPrime, VariableConstants.ExtensionalOscillatoryStress, VariableConstants.ExtensionalOscillatoryStrain, VariableConstants.Delta);
                base.PopulateVariablesRequiredBy(VariableConstants.EDoublePrime, VariableConstants.ExtensionalOscillatoryStress, VariableConstants.ExtensionalOscillatoryStrain, VariableConstants.Delta);
                // These two list the geometry directly rather than a constant variable, because
                // their calculators divide by geom.Area and geom.Length instead of reading a
                // constant column.
                base.PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress, ElectroForceVariableConstants.LoadChannel, ResultsFileMonitorableObjects.Geometry);
                base.PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrain, ElectroForceVariableConstants.DispChannel, ResultsFileMonitorableObjects.Geometry);
            }
            else
            {
                // Both the linear and the general constants are registered in this branch, but the
                // derived entries below use only StrainConstant and StressConstant.
                base.PopulateVariablesRequiredBy(RheologyVariableConstants.LinearStrainConstant, geomId);
                base.PopulateVariablesRequiredBy(RheologyVariableConstants.LinearStressConstant, geomId);
                base.PopulateVariablesRequiredBy(RheologyVariableConstants.StrainConstant, geomId);
                base.PopulateVariablesRequiredBy(RheologyVariableConstants.StressConstant, geomId);
                // Mirrors the linear branch entry for entry, with the general constants in place
                // of the linear ones and shear-style variable ids for the results.
                base.PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrain, RheologyVariableConstants.OscAxialDisp, RheologyVariableConstants.StrainConstant);
                base.PopulateVariablesRequiredBy(VariableConstants.OscillatoryStress, RheologyVariableConstants.OscForce, RheologyVariableConstants.StressConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.MeanStrain, ElectroForceVariableConstants.StaticDisp, RheologyVariableConstants.StrainConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.MeanStress, ElectroForceVariableConstants.MeanForce, RheologyVariableConstants.StressConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.DesiredMeanStress, ElectroForceVariableConstants.DesiredMeanForce, RheologyVariableConstants.StressConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.DesiredMeanStrain, ElectroForceVariableConstants.DesiredMeanDeflection, RheologyVariableConstants.StrainConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.DesiredOscillationStress, ElectroForceVariableConstants.DesiredOscillationForce, RheologyVariableConstants.StressConstant);
                base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.DesiredOscillationStrain, ElectroForceVariableConstants.DesiredOscillationDisplacement, RheologyVariableConstants.StrainConstant);
                // G' and G'' take the same inputs as E' and E'', but in their non-extensional
                // form.
                base.PopulateVariablesRequiredBy(VariableConstants.GPrime, VariableConstants.OscillatoryStress, VariableConstants.OscillatoryStrain, VariableConstants.Delta);
                base.PopulateVariablesRequiredBy(VariableConstants.GDoublePrime, VariableConstants.OscillatoryStress, VariableConstants.OscillatoryStrain, VariableConstants.Delta);
            }

            // These two entries are registered whatever the geometry type, because they use only
            // raw force, displacement and phase and no geometry constant.
            base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.PretensionRatio, ElectroForceVariableConstants.MeanForce, RheologyVariableConstants.OscForce);
            base.PopulateVariablesRequiredBy(ElectroForceVariableConstants.Hysteresis, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscAxialDisp, VariableConstants.Delta);

            // Call base implementation also, to assign any additional calculators
            base.PopulateVariableMaps();
        }

        /// <summary>
        /// Computes one cell, given by column and point. A cached delegate is used if one exists.
        /// Otherwise the matching calculator runs once and its delegate is cached. For example, the
        /// first point of E' walks the chain to CalcEPrime, and every later point of E' is served
        /// by the TryGetValue lookup.
        /// </summary>
        protected override void CalcValue(int variableIndex, int pointNumber)
        {
            // variableIndex is a column position in the matrix; this maps it to the variable id
            // that the comparisons below test.
            Guid var = base.Matrix.GetVariable(variableIndex);

            ForwardCalculation calc;
            // Fast path: once a variable has been seen, its delegate is called directly and the
            // if-chain is skipped.
            if (ForwardCalculations.TryGetValue(var, out calc))
            {
                calc(variableIndex, pointNumber);
                return;
            }

            // In every branch the value is computed for the current point before the delegate is
            // cached, so the first call still produces a result. A new variable needs a branch
            // here, a calculator method, and usually a PopulateVariableMaps entry.
            if (var == RheologyVariableConstants.LinearStrainConstant)
            {
                this.CalcLinearStrainConstant(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcLinearStrainConstant));
            }
            else if (var == RheologyVariableConstants.LinearStressConstant)
            {
                this.CalcLinearStressConstant(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcLinearStressConstant));
            }
            else if (var == RheologyVariableConstants.StrainConstant)
            {
                this.CalcStrainConstant(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcStrainConstant));
            }
            else if (var == RheologyVariableConstants.StressConstant)
            {
                this.CalcStressConstant(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcStressConstant));
            }
            else if (var == VariableConstants.ExtensionalOscillatoryStrain)
            {
                this.CalcExtensionalOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcExtensionalOscillatoryStrain));
            }
            else if (var == VariableConstants.OscillatoryStrain)
            {
                this.CalcOscillatoryStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcOscillatoryStrain));
            }
            else if (var == VariableConstants.ExtensionalOscillatoryStress)
            {
                this.CalcExtensionalOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcExtensionalOscillatoryStress));
            }
            else if (var == VariableConstants.OscillatoryStress)
            {
                this.CalcOscillatoryStress(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcOscillatoryStress));
            }
            else if (var == ElectroForceVariableConstants.MeanExtensionalStrain)
            {
                this.CalcMeanExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcMeanExtensionalStrain));
            }
            else if (var == ElectroForceVariableConstants.MeanStrain)
            {
                this.CalcMeanStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcMeanStrain));
            }
            else if (var == ElectroForceVariableConstants.MeanExtensionalStress)
            {
                this.CalcMeanExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcMeanExtensionalStress));
            }
            else if (var == ElectroForceVariableConstants.MeanStress)
            {
                this.CalcMeanStress(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcMeanStress));
            }
            else if (var == ElectroForceVariableConstants.Hysteresis)
            {
                this.CalcHysteresis(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcHysteresis));
            }
            else if (var == ElectroForceVariableConstants.PretensionRatio)
            {
                this.CalcPretensionRatio(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcPretensionRatio));
            }
            else if (var == ElectroForceVariableConstants.DesiredMeanExtensionalStress)
            {
                this.CalcDesiredMeanExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcDesiredMeanExtensionalStress));
            }
            else if (var == ElectroForceVariableConstants.DesiredMeanStress)
            {
                this.CalcDesiredMeanStress(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcDesiredMeanStress));
            }
            else if (var == ElectroForceVariableConstants.DesiredMeanExtensionalStrain)
            {
                this.CalcDesiredMeanExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcDesiredMeanExtensionalStrain));
            }
            else if (var == ElectroForceVariableConstants.DesiredMeanStrain)
            {
                this.CalcDesiredMeanStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcDesiredMeanStrain));
            }
            else if (var == ElectroForceVariableConstants.DesiredOscillationExtensionalStress)
            {
                this.CalcDesiredOscillationExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcDesiredOscillationExtensionalStress));
            }
            else if (var == ElectroForceVariableConstants.DesiredOscillationStress)
            {
                this.CalcDesiredOscillationStress(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcDesiredOscillationStress));
            }
            else if (var == ElectroForceVariableConstants.DesiredOscillationExtensionalStrain)
            {
                this.CalcDesiredOscillationExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcDesiredOscillationExtensionalStrain));
            }
            else if (var == ElectroForceVariableConstants.DesiredOscillationStrain)
            {
                this.CalcDesiredOscillationStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcDesiredOscillationStrain));
            }
            else if (var == VariableConstants.EPrime)
            {
                this.CalcEPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcEPrime));
            }
            else if (var == VariableConstants.EDoublePrime)
            {
                this.CalcEDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcEDoublePrime));
            }
            else if (var == VariableConstants.GPrime)
            {
                this.CalcGPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcGPrime));
            }
            else if (var == VariableConstants.GDoublePrime)
            {
                this.CalcGDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcGDoublePrime));
            }
            else if (var == VariableConstants.ExtensionalStress)
            {
                this.CalcExtensionalStress(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcExtensionalStress));
            }
            else if (var == VariableConstants.ExtensionalStrain)
            {
                this.CalcExtensionalStrain(variableIndex, pointNumber);
                ForwardCalculations.Add(var, new ForwardCalculation(CalcExtensionalStrain));
            }
            else // defer to base class
                base.CalcValue(variableIndex, pointNumber);
        }

        /// <summary>
        /// The Offset value at this point is passed to UpdateFactors, and LinearStrainConstant is
        /// read straight afterwards. The constant is stored per point, so it can differ between
        /// points if Offset does.
        /// </summary>
        private void CalcLinearStrainConstant(int variableIndex, int pointNumber)
        {
            double guardArea = base.Matrix.GetDouble(ElectroForceVariableConstants.Offset, pointNumber);
            this.geom.UpdateFactors(guardArea);
            double result = geom.LinearStrainConstant;

            base.RegisterResult(variableIndex, pointNumber, result);
        }

        /// <summary>
        /// Same sequence as the linear strain constant: update the geometry factors with this
        /// point's Offset, then read and store LinearStressConstant.
        /// </summary>
        private void CalcLinearStressConstant(int variableIndex, int pointNumber)
        {
            double guardArea = base.Matrix.GetDouble(ElectroForceVariableConstants.Offset, pointNumber);
            this.geom.UpdateFactors(guardArea);
            double result = geom.LinearStressConstant;

            base.RegisterResult(variableIndex, pointNumber, result);
        }

        /// <summary>
        /// Same update-then-read sequence, storing the general StrainConstant. This is used by the
        /// non-linear branch.
        /// </summary>
        private void CalcStrainConstant(int variableIndex, int pointNumber)
        {
            double guardArea = base.Matrix.GetDouble(ElectroForceVariableConstants.Offset, pointNumber);
            this.geom.UpdateFactors(guardArea);
            double result = geom.StrainConstant;

            base.RegisterResult(variableIndex, pointNumber, result);
        }

        /// <summary>
        /// Same update-then-read sequence, storing the general StressConstant for the non-linear
        /// branch.
        /// </summary>
        private void CalcStressConstant(int variableIndex, int pointNumber)
        {
            double guardArea = base.Matrix.GetDouble(ElectroForceVariableConstants.Offset, pointNumber);
            this.geom.UpdateFactors(guardArea);
            double result = geom.StressConstant;

            base.RegisterResult(variableIndex, pointNumber, result);
        }

        /// <summary>
        /// Strain is the linear strain constant times the oscillation axial displacement. For
        /// example, 0.05 × 0.2 gives 0.01. The constant comes from its own matrix column, which the
        /// dependency map above makes sure is filled.
        /// </summary>
        private void CalcExtensionalOscillatoryStrain(int variableIndex, int pointNumber)
        {
            double linearStrainConstant = base.Matrix.GetDouble(RheologyVariableConstants.LinearStrainConstant, pointNumber);
            double oscillationAxialDisplacement = base.Matrix.GetDouble(RheologyVariableConstants.OscAxialDisp, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, linearStrainConstant * oscillationAxialDisplacement);
        }

        /// <summary>
        /// Same product as the extensional version, but using the general StrainConstant.
        /// </summary>
        private void CalcOscillatoryStrain(int variableIndex, int pointNumber)
        {
            double strainConstant = base.Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            double oscillationAxialDisplacement = base.Matrix.GetDouble(RheologyVariableConstants.OscAxialDisp, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, strainConstant * oscillationAxialDisplacement);
        }

        /// <summary>
        /// Stress is the linear stress constant times the oscillation force. For example, 2000 ×
        /// 0.5 gives 1000.
        /// </summary>
        private void CalcExtensionalOscillatoryStress(int variableIndex, int pointNumber)
        {
            double linearStressConstant = base.Matrix.GetDouble(RheologyVariableConstants.LinearStressConstant, pointNumber);
            double oscillationForce = base.Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, linearStressConstant * oscillationForce);
        }

        /// <summary>
        /// Same product using the general StressConstant; this is the input to G' and G''.
        /// </summary>
        private void CalcOscillatoryStress(int variableIndex, int pointNumber)
        {
            double stressConstant = base.Matrix.GetDouble(RheologyVariableConstants.StressConstant, pointNumber);
            double oscillationForce = base.Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, stressConstant * oscillationForce);
        }

        /// <summary>
        /// Mean strain is the strain constant times the static displacement rather than the
        /// oscillation displacement.
        /// </summary>
        private void CalcMeanExtensionalStrain(int variableIndex, int pointNumber)
        {
            double linearStrainConstant = base.Matrix.GetDouble(RheologyVariableConstants.LinearStrainConstant, pointNumber);
            double staticDisplacement = base.Matrix.GetDouble(ElectroForceVariableConstants.StaticDisp, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, linearStrainConstant * staticDisplacement);
        }

        /// <summary>
        /// General-geometry counterpart of the mean extensional strain, scaled by StrainConstant.
        /// </summary>
        private void CalcMeanStrain(int variableIndex, int pointNumber)
        {
            double strainConstant = base.Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            double staticDisplacement = base.Matrix.GetDouble(ElectroForceVariableConstants.StaticDisp, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, strainConstant * staticDisplacement);
        }

        /// <summary>
        /// Mean stress is the linear stress constant times the mean force.
        /// </summary>
        private void CalcMeanExtensionalStress(int variableIndex, int pointNumber)
        {
            double linearStressConstant = base.Matrix.GetDouble(RheologyVariableConstants.LinearStressConstant, pointNumber);
            double meanForce = base.Matrix.GetDouble(ElectroForceVariableConstants.MeanForce, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, linearStressConstant * meanForce);
        }

        /// <summary>
        /// General-geometry counterpart of the mean extensional stress, scaled by StressConstant.
        /// </summary>
        private void CalcMeanStress(int variableIndex, int pointNumber)
        {
            double stressConstant = base.Matrix.GetDouble(RheologyVariableConstants.StressConstant, pointNumber);
            double meanForce = base.Matrix.GetDouble(ElectroForceVariableConstants.MeanForce, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, stressConstant * meanForce);
        }

        /// <summary>
        /// Computes π × oscillation force × oscillation displacement × sin(Delta). Math.Sin takes
        /// radians, so Delta must be stored in radians. For example, 10 × 0.002 with Delta = π/6
        /// gives π × 10 × 0.002 × 0.5 ≈ 0.0314. When Delta is 0 the result is 0.
        /// </summary>
        private void CalcHysteresis(int variableIndex, int pointNumber)
        {
            double oscForce = base.Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double oscAxialDisp = base.Matrix.GetDouble(RheologyVariableConstants.OscAxialDisp, pointNumber);
            double delta = base.Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, (Math.PI) * oscForce * oscAxialDisp * Math.Sin(delta));
        }

        /// <summary>
        /// Mean force divided by oscillation force; for example, 20 / 10 gives 2. A zero OscForce
        /// does not throw: double division yields infinity, or NaN when both values are zero.
        /// </summary>
        private void CalcPretensionRatio(int variableIndex, int pointNumber)
        {
            double oscForce = base.Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
            double meanForce = base.Matrix.GetDouble(ElectroForceVariableConstants.MeanForce, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, meanForce / oscForce);
        }

        /// <summary>
        /// Applies the linear stress constant to the desired mean force, so the set-point is
        /// reported in the same stress units as the measured mean stress.
        /// </summary>
        private void CalcDesiredMeanExtensionalStress(int variableIndex, int pointNumber)
        {
            double linearStressConstant = base.Matrix.GetDouble(RheologyVariableConstants.LinearStressConstant, pointNumber);
            double desiredMeanForce = base.Matrix.GetDouble(ElectroForceVariableConstants.DesiredMeanForce, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, linearStressConstant * desiredMeanForce);
        }

        /// <summary>
        /// General-geometry version, scaled by StressConstant.
        /// </summary>
        private void CalcDesiredMeanStress(int variableIndex, int pointNumber)
        {
            double stressConstant = base.Matrix.GetDouble(RheologyVariableConstants.StressConstant, pointNumber);
            double desiredMeanForce = base.Matrix.GetDouble(ElectroForceVariableConstants.DesiredMeanForce, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, stressConstant * desiredMeanForce);
        }

        /// <summary>
        /// Applies the linear strain constant to the desired mean deflection.
        /// </summary>
        private void CalcDesiredMeanExtensionalStrain(int variableIndex, int pointNumber)
        {
            double linearStrainConstant = base.Matrix.GetDouble(RheologyVariableConstants.LinearStrainConstant, pointNumber);
            double desiredMeanDeflection = base.Matrix.GetDouble(ElectroForceVariableConstants.DesiredMeanDeflection, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, linearStrainConstant * desiredMeanDeflection);
        }

        /// <summary>
        /// General-geometry version, scaled by StrainConstant.
        /// </summary>
        private void CalcDesiredMeanStrain(int variableIndex, int pointNumber)
        {
            double strainConstant = base.Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            double desiredMeanDeflection = base.Matrix.GetDouble(ElectroForceVariableConstants.DesiredMeanDeflection, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, strainConstant * desiredMeanDeflection);
        }

        /// <summary>
        /// Applies the linear stress constant to the desired oscillation force.
        /// </summary>
        private void CalcDesiredOscillationExtensionalStress(int variableIndex, int pointNumber)
        {
            double linearStressConstant = base.Matrix.GetDouble(RheologyVariableConstants.LinearStressConstant, pointNumber);
            double desiredOscillationForce = base.Matrix.GetDouble(ElectroForceVariableConstants.DesiredOscillationForce, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, linearStressConstant * desiredOscillationForce);
        }

        /// <summary>
        /// General-geometry version, scaled by StressConstant.
        /// </summary>
        private void CalcDesiredOscillationStress(int variableIndex, int pointNumber)
        {
            double stressConstant = base.Matrix.GetDouble(RheologyVariableConstants.StressConstant, pointNumber);
            double desiredOscillationForce = base.Matrix.GetDouble(ElectroForceVariableConstants.DesiredOscillationForce, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, stressConstant * desiredOscillationForce);
        }

        /// <summary>
        /// Applies the linear strain constant to the desired oscillation displacement.
        /// </summary>
        private void CalcDesiredOscillationExtensionalStrain(int variableIndex, int pointNumber)
        {
            double linearStrainConstant = base.Matrix.GetDouble(RheologyVariableConstants.LinearStrainConstant, pointNumber);
            double desiredOscillationDisplacement = base.Matrix.GetDouble(ElectroForceVariableConstants.DesiredOscillationDisplacement, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, linearStrainConstant * desiredOscillationDisplacement);
        }

        /// <summary>
        /// General-geometry version, scaled by StrainConstant.
        /// </summary>
        private void CalcDesiredOscillationStrain(int variableIndex, int pointNumber)
        {
            double strainConstant = base.Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            double desiredOscillationDisplacement = base.Matrix.GetDouble(ElectroForceVariableConstants.DesiredOscillationDisplacement, pointNumber);
            base.RegisterResult(variableIndex, pointNumber, strainConstant * desiredOscillationDisplacement);
        }

        /// <summary>
        /// Storage modulus: the stress-to-strain amplitude ratio times cos(Delta). For example,
        /// 1000 / 0.01 with Delta = 0 gives 100000. A zero strain gives infinity or NaN rather than
        /// an exception.
        /// </summary>
        private void CalcEPrime(int variableIndex, int pointNumber)
        {
            double delta = base.Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            double extensionalOscillatoryStrain = base.Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double extensionalOscillatoryStress = base.Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStress, pointNumber);

            base.RegisterResult(variableIndex, pointNumber, (extensionalOscillatoryStress / extensionalOscillatoryStrain) * Math.Cos(delta));
        }

        /// <summary>
        /// Loss modulus: the same amplitude ratio times sin(Delta). For example, 1000 / 0.01 with
        /// Delta = π/2 gives about 100000, and with Delta = 0 it gives 0.
        /// </summary>
        private void CalcEDoublePrime(int variableIndex, int pointNumber)
        {
            double delta = base.Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            double extensionalOscillatoryStrain = base.Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double extensionalOscillatoryStress = base.Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStress, pointNumber);

            base.RegisterResult(variableIndex, pointNumber, (extensionalOscillatoryStress / extensionalOscillatoryStrain) * Math.Sin(delta));
        }

        /// <summary>
        /// Shear-style storage modulus, computed like E' but from the general oscillatory stress
        /// and strain.
        /// </summary>
        private void CalcGPrime(int variableIndex, int pointNumber)
        {
            double delta = base.Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            double oscillationStrain = base.Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double oscillationStress = base.Matrix.GetDouble(VariableConstants.OscillatoryStress, pointNumber);

            base.RegisterResult(variableIndex, pointNumber, (oscillationStress / oscillationStrain) * Math.Cos(delta));
        }

        /// <summary>
        /// Shear-style loss modulus, using the sine of Delta as E'' does.
        /// </summary>
        private void CalcGDoublePrime(int variableIndex, int pointNumber)
        {
            double delta = base.Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            double oscillationStrain = base.Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double oscillationStress = base.Matrix.GetDouble(VariableConstants.OscillatoryStress, pointNumber);

            base.RegisterResult(variableIndex, pointNumber, (oscillationStress / oscillationStrain) * Math.Sin(delta));
        }

        private void CalcExtensionalStress(int variableIndex, int pointNumber)
        {
            // Take the specific force
            double area = this.geom.Area;
            // Raw load divided by the geometry's current Area. For example, 50 / 0.0001 gives
            // 500000. UpdateFactors is not called first, so Area is whatever the geometry holds at
            // this moment. An area of zero gives infinity.
            double result = base.Matrix.GetDouble(ElectroForceVariableConstants.LoadChannel, pointNumber) / area;
            base.RegisterResult(variableIndex, pointNumber, result);
        }

        private void CalcExtensionalStrain(int variableIndex, int pointNumber)
        {
            // Take the specific displacement
            double length = this.geom.Length;
            // Raw displacement divided by the geometry's current Length. For example, 0.002 / 0.02
            // gives 0.1. As with stress, no factor update is made first.
            double result = base.Matrix.GetDouble(ElectroForceVariableConstants.DispChannel, pointNumber) / length;
            base.RegisterResult(variableIndex, pointNumber, result);
        }

        /// <summary>
        /// The procedure type is set before the base runs, so the base initialisation already sees
        /// Oscillation. The base list is then edited after it has been built.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            this.ProcedureType = ProcedureType.Oscillation;
            base.InitializeStandardVariables();

            // Remove base freq but add local class's variables that may contain only scalar values
            base.StandardVariables.Remove(VariableConstants.AngularFrequency);

            // The four raw oscillation channels are added so they are treated as standard
            // variables alongside the base set.
            base.StandardVariables.Add(ElectroForceVariableConstants.StaticDisp);
            base.StandardVariables.Add(RheologyVariableConstants.OscAxialDisp);
            base.StandardVariables.Add(ElectroForceVariableConstants.MeanForce);
            base.StandardVariables.Add(RheologyVariableConstants.OscForce);

            // These are included because their values are often scalar.
            base.StandardVariables.Add(ElectroForceVariableConstants.DispMean);
            // Both the extensional and the general mean variants are added whatever
            // GeometryIsLinear returns. Only the variants registered in PopulateVariableMaps have
            // a dependency entry from this class.
            base.StandardVariables.Add(ElectroForceVariableConstants.MeanExtensionalStress);
            base.StandardVariables.Add(ElectroForceVariableConstants.MeanStress);
            base.StandardVariables.Add(ElectroForceVariableConstants.MeanExtensionalStrain);
            base.StandardVariables.Add(ElectroForceVariableConstants.MeanStrain);
            base.StandardVariables.Add(ElectroForceVariableConstants.Hysteresis);
        }

        /// <summary>
        /// Builds the default axes by ramp type. Axis 0 gets the swept quantity, axis 2 gets
        /// storage and loss moduli on a log scale, and axis 3 gets tan delta. For procedures other
        /// than Oscillation an empty collection is returned.
        /// </summary>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // Must come first, because the branches below read ProcedureType and RampType.
            base.CheckProcedureAndRampTypeInitialized();

            GraphAxisDefaultsCollection g = new GraphAxisDefaultsCollection();
            if (ProcedureType == ProcedureType.Oscillation)
            {
                if (this.RampType == MixedRampTypes.RampFrequency.rtRampFrequency)
                {
                    // Frequency ramp first axis
                    g.AddVariable(0, VariableConstants.Frequency);
                    // Frequency sweeps usually span decades, so axis 0 is switched to a log scale
                    // only for this ramp.
                    g.SetScaleType(0, AxisScaleTypes.Log);
                }
                else if (this.RampType == MixedRampTypes.TemperatureRamp.rtTemperatureRamp)
                {
                    // Temperature ramp first axis
                    g.AddVariable(0, VariableConstants.Temperature);
                }
                else if (RampType == MixedRampTypes.OscillationStrainRamp.rtOscillationStrainRamp)
                {
                    g.AddVariable(0, VariableConstants.ExtensionalOscillatoryStrain);
                }
                else if (RampType == MixedRampTypes.DeflectionRamp.rtDeflectionRamp)
                {
                    // Deflection ramps plot against the desired mean deflection.
                    g.AddVariable(0, ElectroForceVariableConstants.DesiredMeanDeflection);
                }
                else
                {
                    // Time first axis
                    g.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                }

                // E' on axis 2
                g.AddVariable(2, GeometryIsLinear ? VariableConstants.EPrime : VariableConstants.GPrime);
                // Which modulus appears depends on GeometryIsLinear at the time of the call. For
                // example, a linear geometry plots E', and any other calc type plots G'.
                g.SetScaleType(2, AxisScaleTypes.Log);

                // E'' also on axis 2
                g.AddVariable(2, GeometryIsLinear ? VariableConstants.EDoublePrime : VariableConstants.GDoublePrime);
                g.SetScaleType(2, AxisScaleTypes.Log);

                // tanD on axis 3
                g.AddVariable(3, VariableConstants.TanDelta);
            }

            // Axis 1 is never assigned here.
            return g;
        }

        /// <summary>
        /// Returns the default spreadsheet columns. For an oscillation procedure with a linear
        /// geometry they are time, temperature, frequency, E', E'' and tan delta; any other
        /// procedure gets only time and temperature.
        /// </summary>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            // Checked first for the same reason as in the graph defaults: ProcedureType is read
            // straight afterwards.
            base.CheckProcedureAndRampTypeInitialized();

            List<Guid> g = new List<Guid>();
            if (ProcedureType == ProcedureType.Oscillation)
            {
                g.Add(VariableConstants.ExperimentTimeSeconds);
                g.Add(VariableConstants.Temperature);
                g.Add(VariableConstants.Frequency);
                g.Add(GeometryIsLinear ? VariableConstants.EPrime : VariableConstants.GPrime);
                g.Add(GeometryIsLinear ? VariableConstants.EDoublePrime : VariableConstants.GDoublePrime);
                g.Add(VariableConstants.TanDelta);
            }
            else
            {
                g.Add(VariableConstants.ExperimentTimeSeconds);
                g.Add(VariableConstants.Temperature);
            }

            return g;
        }

        public override List<Guid> AvailableGraphLegendIds
        {
            get
            {
                // A new list is built on each get, so callers that change it do not affect later
                // reads.
                return new List<Guid>() { ScalarIds.GraphLegendFileName };
            }
        }

        protected override List<Guid> UnsuitableCalculatedVariables
        {
            get
            {
                // Starts from the base class's list and appends seven ids that this instrument
                // excludes from calculation.
                List<Guid> g = base.UnsuitableCalculatedVariables;

                // Variables that do not apply to this instrument
                g.Add(VariableConstants.OneOverK);
                g.Add(VariableConstants.EtaPrime);
                g.Add(VariableConstants.EtaDoublePrime);
                g.Add(VariableConstants.EtaStar);
                g.Add(VariableConstants.GStarSinDelta);
                g.Add(VariableConstants.GStarOverSinDelta);
                g.Add(VariableConstants.OscillatoryStrainRate);
                return g;
            }
        }
		
		/// <summary>
        /// make sure we don't call into our base class when we are updating the 
        /// factors in the middle of doing geometry calculations 
        /// in CalcLinearStrainConstant.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnGeometryChanged(object sender, CalroVex.CommonComponents.General.SingleEventArgs e)
        {
            // While the geometry is inside UpdateFactors, its change events are dropped rather
            // than forwarded, so the per-point factor updates in all four constant calculators do
            // not trigger base change handling partway through a calculation. Events raised during
            // that window are not replayed afterwards.
            if (!geom.UpdatingFactors)
            {
                base.OnGeometryChanged(sender, e);
            }
        }

        /// <summary>
        /// Evaluated on every access, with no caching. It decides the branch in
        /// PopulateVariableMaps and whether E or G moduli are used for the default graph and
        /// spreadsheet variables.
        /// </summary>
        private bool GeometryIsLinear
        {
            get
            {
                return geom.CalcType == GeometryCalcType.Linear;                
            }
        }
    }
}
