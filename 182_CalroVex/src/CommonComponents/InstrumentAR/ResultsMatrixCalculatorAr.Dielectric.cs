/*
 * Supplies the dielectric quantities for each point of the results matrix. Each method reads
 * frequency, loss tangent, capacitance, gap or setup bits for one point, derives the value, and
 * stores it with RegisterResult under the given variable index. It therefore relies on those input
 * values already being readable for that point. Conductivity and resistivity are also scaled by a
 * geometry factor looked up at the point's gap.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// This class is used to supply AR specific variable calculations to the WrhMatrix.
    /// </summary>
    public partial class ResultsMatrixCalculatorAr : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Calculate Resistance in Paralell (Ohms)
        /// </summary>
        private void CalcResistanceInParallel(int variableIndex, int pointNumber)
        {
            var matrix = Matrix;
            // Angular frequency is ω = 2πf; for f = 1000 Hz, ω ≈ 6283.2 rad/s.
            var w = matrix.GetDouble(VariableConstants.DEFrequency, pointNumber) * 2 * Math.PI;
            var tandel = matrix.GetDouble(VariableConstants.DELossTangent, pointNumber);
            var Cp = matrix.GetDouble(VariableConstants.CapacitanceInParallel, pointNumber);

            // Rp = 1/(ωCp·tanδ). With ω ≈ 6283.2, Cp = 1e-9 F and tanδ = 0.1, the denominator is
            // about 6.28e-7, giving Rp ≈ 1.59e6 Ω. A zero in any factor gives infinity rather than
            // an exception.
            var Rp = 1.0 / (w * Cp * tandel);

            RegisterResult(variableIndex, pointNumber, Rp);
        }

        /// <summary>
        /// Calculate Resistance in Series (Ohms)
        /// </summary>
        private void CalcResistanceInSeries(int variableIndex, int pointNumber)
        {
            var matrix = Matrix;
            var w = matrix.GetDouble(VariableConstants.DEFrequency, pointNumber) * 2 * Math.PI;
            var tandel = matrix.GetDouble(VariableConstants.DELossTangent, pointNumber);
            var Cs = matrix.GetDouble(VariableConstants.CapacitanceInSeries, pointNumber);

            // Rs = tanδ/(ωCs); with the same numbers and Cs = 1e-9 F, Rs ≈ 0.1/6.28e-6 ≈ 15,900 Ω.
            var Rs = tandel / (w * Cs);
            RegisterResult(variableIndex, pointNumber, Rs);
        }

        /// <summary>
        /// Calculate Admittance (Siemens)
        /// </summary>
        private void CalcAdmittance(int variableIndex, int pointNumber)
        {
            var matrix = Matrix;
            var w = matrix.GetDouble(VariableConstants.DEFrequency, pointNumber) * 2 * Math.PI;
            var tandel = matrix.GetDouble(VariableConstants.DELossTangent, pointNumber);
            var Cp = matrix.GetDouble(VariableConstants.CapacitanceInParallel, pointNumber);

            // |Y| = ωCp·√(1 + tan²δ), which combines the conductance ωCp·tanδ and the susceptance
            // ωCp. The example values give about 6.31e-6 S.
            var Y = w * Math.Sqrt((1 + tandel * tandel)) * Cp;

            RegisterResult(variableIndex, pointNumber, Y);
        }

        /// <summary>
        /// Calculate Capacitive Susceptance (Siemens)
        /// </summary>
        private void CalcSusceptance(int variableIndex, int pointNumber)
        {
            var matrix = Matrix;
            var w = matrix.GetDouble(VariableConstants.DEFrequency, pointNumber) * 2 * Math.PI;
            var Cp = matrix.GetDouble(VariableConstants.CapacitanceInParallel, pointNumber);

            // B = ωCp, the imaginary part of the admittance above.
            var B = w * Cp;

            RegisterResult(variableIndex, pointNumber, B);
        }

        /// <summary>
        /// Calculate Conductance in Parallel (Siemens)
        /// </summary>
        private void CalcConductanceInParallel(int variableIndex, int pointNumber)
        {
            var matrix = Matrix;
            var w = matrix.GetDouble(VariableConstants.DEFrequency, pointNumber) * 2 * Math.PI;
            var tandel = matrix.GetDouble(VariableConstants.DELossTangent, pointNumber);
            var Cp = matrix.GetDouble(VariableConstants.CapacitanceInParallel, pointNumber);

            // Gp = ωCp·tanδ, the reciprocal of the Rp formula above, so Gp·Rp = 1 for the same
            // point.
            var Gp = w * Cp * tandel;

            RegisterResult(variableIndex, pointNumber, Gp);
        }
        /// <summary>
        /// Ids of the dielectric variables, together with time, zone time and the setup bits.
        /// </summary>
        private static readonly Guid[] RheoIsVariables = {
            VariableConstants.CapacitanceInParallel, VariableConstants.CapacitanceInSeries, VariableConstants.ResistanceInParallel,
            VariableConstants.ResistanceInSeries, VariableConstants.Impedance, VariableConstants.ReactanceInSeries,
            VariableConstants.Admittance, VariableConstants.Susceptance, VariableConstants.ConductanceInParallel,
            VariableConstants.Conductivity, VariableConstants.Resistivity, VariableConstants.TimeSeconds,
            VariableConstants.ZoneTimeSeconds, RheologyVariableConstants.DetaSetupBits};

        /// <summary>
        /// The geometry's dielectric-constant factor depends on the gap, so it is looked up at this
        /// point's measured gap rather than taken as a fixed value.
        /// </summary>
        private void CalcConductivity(int variableIndex, int pointNumber)
        {
            // get the dielectric factor
            double factor = this.geometry.GetFactor(
                                RheologyScalarIds.DielectricConstant,
                                RheologyScalarIds.Gap,
                                this.Matrix.GetDouble(VariableConstants.Gap, pointNumber));

            this.RegisterResult(
                variableIndex,
                pointNumber,
                this.Matrix.GetDouble(VariableConstants.Conductance, pointNumber) * factor);
        }

        private void CalcResistivity(int variableIndex, int pointNumber)
        {
            double factor = this.geometry.GetFactor(
                                RheologyScalarIds.DielectricConstant,
                                RheologyScalarIds.Gap,
                                this.Matrix.GetDouble(VariableConstants.Gap, pointNumber));

            var matrix = this.Matrix;
            var setupBits = matrix.GetInt(RheologyVariableConstants.DetaSetupBits, pointNumber);
            // Bit 0 of the setup bits picks the circuit model: clear uses the series resistance,
            // set uses the parallel one, so for bits = 3 the parallel value is used. Either
            // resistance is divided by the same gap-based factor that conductivity multiplies by.
            if ((setupBits & 0x01) == 0)
            {
                this.RegisterResult(variableIndex, pointNumber, matrix.GetDouble(VariableConstants.ResistanceInSeries, pointNumber) / factor);
            }
            else
            {
                this.RegisterResult(
                    variableIndex,
                    pointNumber,
                    matrix.GetDouble(VariableConstants.ResistanceInParallel, pointNumber) / factor);
            }
        }
    }
}
