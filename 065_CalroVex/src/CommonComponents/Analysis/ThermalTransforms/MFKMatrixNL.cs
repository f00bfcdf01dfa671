using System.Diagnostics;
using System;
using System.Collections.Generic;
// ReSharper disable InconsistentNaming

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// MFK calculations are based on algorithm described by Kissinger (Anal Chem, 1957 v29 p 1702)
    /// with a modification published after his death by Reich and Stivala (Macromol Sci-Chem, 1970 v4, p215)
    /// NOTE your choice of p (calcType) makes a big difference:
    /// Through empirical simulations using TGA data with the various closed form expressions for p(x) (Nonlin1) and P(X) (Noninear2)
    /// It was determined that all functions converged to a single residual value near the correct Ea value.
    /// It was also determined that the default p(x) function, yields a small residual that is two orders of magnitude
    /// smaller than all of the other function options.
    /// So the default p(x) is now set to Nonlin2.
    /// This is probably related to the propagation of round-off errors that get magnified by the function p(x).
    /// </summary>
    internal class MFKMatrixNL : ISimplexClient, IMFKCalcMatrix
    {
        private readonly MFKCalcType calcType;
        // columns of the matrix:
        public const int iTemp = 0;
        public const int iRTemp = 1; // Temperature (K) ^-2
        public const int iHeatRate = 2;
        public const int iRxnRate = 3;
        public const int iMFKParam = 4;

        public const int ColCnt = 5;

        private readonly double conversion;
        private readonly List<MFKZone> mfkZones;
        private readonly TAMatrix mfkMatrix;
        private double eaError;
        private double eaTrial = 1.0;
        /// <summary>
        /// Holds one row per zone for a single conversion level. The Simplex minimiser varies the
        /// trial Ea value to minimise CalcResidual.
        /// </summary>
        public MFKMatrixNL(List<MFKZone> mfkZones, double conversion, MFKCalcType calcType)
        {
            this.calcType = calcType;
            this.mfkZones = mfkZones;
            this.conversion = conversion;
            int rowCnt = 0;
            foreach (MFKZone mfkZone in mfkZones)
            {
                double t = mfkZone.ConversionTemperature(Conversion) + 273.15;
                if (!double.IsNaN(t) && (t != 0.0))
                    rowCnt++;
            }
            this.mfkMatrix = new TAMatrix(rowCnt, ColCnt);
            int i = 0;
            foreach (MFKZone mfkZone in mfkZones)
            {
                // Converts from Celsius to kelvin, because the Arrhenius terms below divide by the
                // absolute temperature.
                double temp = mfkZone.ConversionTemperature(Conversion) + 273.15;

                // conversion may lie outside data range 
                double rxnRate = mfkZone.ConvesionRxnRate(Conversion);

                // Rows with a NaN or zero temperature are skipped. The matrix is sized to the
                // usable zones only, so every row is filled and read by the residual and the Aa
                // average.
                if (!double.IsNaN(temp) && (temp != 0.0)) // not exactly sure why temp will be zero in some cases... it was in the original code base
                {
                    mfkMatrix[i, iTemp] = temp;
                    mfkMatrix[i, iHeatRate] = mfkZone.HeatingRate;
                    mfkMatrix[i, iRxnRate] = rxnRate;
                    mfkMatrix[i, iMFKParam] = 0;
                    i++;
                }

            }
        }

        public double Conversion { get { return conversion; } }
        public TAMatrix MFKMatrix { get { return mfkMatrix; } }
        public MFKCalcType CalcType { get { return calcType; } }
        /// <summary>
        /// returns Ea value... also returns the residual error as an out parameter
        /// </summary>
        public bool CalculateEa(out double Ea, out double EaErr)
        {
            // The minimiser reports back through GenerateTheoreticalCurve, which leaves the best
            // trial value in eaTrial and its residual in eaError.
            Simplex mfks = new Simplex(this);
            mfks.Minimize();
            Ea = eaTrial;
            EaErr = eaError;
            dump();
            return true;
        }

        /// <summary>
        /// Calculates the pre-exponential factor:
        /// 1.) Ignore NaNs
        /// 2.) Average the results
        /// </summary>
        public double CalculateAa(double Ea)
        {
            double aAlphaSum = 0;
            // The Ea argument is ignored; the value from the last minimisation is used instead.
            double Ea_original = eaTrial;
            int aAlphaCount = 0;


            for (int zone = 0; zone < mfkMatrix.RowCount; zone++)
            {
                double rxnRate = mfkMatrix[zone, iRxnRate];
                double temperature = mfkMatrix[zone, iTemp];
                if (!double.IsNaN(rxnRate) && !double.IsNaN(temperature))
                {
                    // Rearranges k = A·exp(-Ea/RT) to get A = rate / exp(-Ea/RT), with R = 8.31451
                    // J/(mol·K).
                    double aAlpha = (rxnRate) / (Math.Exp(-Ea_original / (8.31451 * (temperature))));

                    aAlphaSum += aAlpha;
                    Trace.WriteLine(" " + this.mfkZones[zone].HeatingRate.ToString() + " aAlpha: " + aAlpha.ToString());
                    aAlphaCount++;
                }
            }
            // With no usable rows the result is NaN, not zero.
            double AlphaAvg = aAlphaCount > 0 ? aAlphaSum / aAlphaCount : double.NaN;
            Trace.WriteLine(" alphaA Avg: " + AlphaAvg.ToString());
            return AlphaAvg;
        }
        /// <summary>
        /// Priv Pub: Calculates a scalar value associated with an Ea value
        /// </summary>
        /// <remarks>
        /// confusingly, each simplex iteration calls CalcResidual with guesses of the Ea values it is trying...
        /// the value Emfk passed as an argument is trial value for Ea (the activation Energy)
        /// it is set in calc()
        /// then this method determines how well these new Ea values describe the data
        /// </remarks>
        public double CalcResidual(double Ea)
        {
            // Must run before the loops, because it refills the p-function column for this trial
            // Ea.
            calc(Ea);
            double r = 0;
            for (int i = 0; i < mfkMatrix.RowCount; i++)
            {
                for (int j = 0; j < mfkMatrix.RowCount; j++)
                {
                    // This sums the ratios (p_i/β_i)/(p_j/β_j) over every ordered pair. Each ratio
                    // is 1 when p/β is equal across heating rates, so with n rows the ideal total
                    // is n(n-1). A zero p in a denominator makes the sum infinite, which the
                    // minimiser treats as a very poor guess.
                    if (i != j)
                    {
                        double numerator = mfkMatrix[i, iMFKParam] * mfkMatrix[j, iHeatRate];
                        double denominator = mfkMatrix[j, iMFKParam] * mfkMatrix[i, iHeatRate];
                        r += denominator != 0.0 ? numerator / denominator : double.PositiveInfinity;
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Priv: Method performs the calculations required depeding on which type of MFK calculations were requested
        /// </summary>
        private void calc(double Ea)
        {
            switch (CalcType)
            {
                case MFKCalcType.Nonlin1:
                    calc1(Ea);
                    break;
                case MFKCalcType.Nonlin2:
                    calc2(Ea);
                    break;
                default:
                    throw new NotImplementedException(string.Format(Properties.Resources.MFKMatrixNL_calc_MFKMatrixNL__Invalid_calculation_Method__0_, CalcType));
            }
        }


        /// <summary>
        /// Priv: Concrete MFK calculation method
        /// </summary>
        /// <remarks>
        /// this method relies on the row calculations performed during object construction.
        /// </remarks>
        private void calc1(double Ea)
        {
            for (int i = 0; i < mfkMatrix.RowCount; i++)
            {
                // z = Ea/(R·T), using the kelvin temperature from column 0.
                double z = Ea / (8.31451 * mfkMatrix[i, 0]);
                mfkMatrix[i, iMFKParam] = p1(z);
            }
        }

        private void calc2(double Ea)
        {
            for (int i = 0; i < mfkMatrix.RowCount; i++)
            {
                double z = Ea / (8.31451 * mfkMatrix[i, 0]);
                mfkMatrix[i, iMFKParam] = p2(z);
            }
        }

        private void dump()
        {
            Trace.WriteLine(" Conversion: " + this.Conversion.ToString());

            for (int row = 0; row < mfkMatrix.RowCount; row++)
            {
                for (int col = 0; col < mfkMatrix.ColumnCount; col++)
                    Trace.Write(mfkMatrix[row, col].ToString("G5") + " ");
                Trace.WriteLine(" ");
            }
        }

        #region P(x) = (x^2+10x+18)/((x^3)+(12*x^2)+(36*x)+24)
        /// <summary>
        /// This is the function p(x) 
        /// </summary>
        /// <remarks>
        /// Alltou 1976 (ref 1) used a numerical approached to express p(x)
        /// Chang 1981 (ref. 5) closed form approx, p(x)= ((exp(-x)/x^2)* ((x+2)/(x+4)) 
        /// Kissinger 1957 - 
        /// Reich and Stivala 1970 - Reich used p(x) instead of P(x)... confusingly, they called this value R in their paper...
        /// (ref. 7 - Thermochimica Acta, 197 (1992) 185-196 208 A New Equation for the Calculation of Activation Energy from Kissinger Equations
        /// describes equation i this class as P(x) = (x^2+10x+18)/((x^3)+(12*x^2)+(36*x)+24)
        /// </remarks>
        private double p1(double x)
        {

            // Returns infinity at x = 0 so the division never produces NaN.
            return x == 0.0 ? double.PositiveInfinity : Math.Exp(-x) / (x * x);
        }

        public static double p2(double x)
        {
            var x2 = x * x;
            var numerator = x2 + 10 * x + 18;
            var dn1 = x2 * x;
            double dn2 = 12 * x2;
            double dn3 = 36 * x;
            var denominator = dn1 + dn2 + dn3 + 24;

            // Returns infinity at x = 0 or at a zero denominator. For example, at x = 1 this gives
            // e^-1 · 29/73 ≈ 0.146.
            return x != 0.0 && denominator != 0.0 ? Math.Exp(-x) / x * numerator / denominator : double.PositiveInfinity;
        }
        #endregion


        #region ISimplexClient Members
        /// <summary>
        /// not really used in this version of the code
        /// </summary>
        public int Iterations { get; set; }
        /// <summary>
        /// Every simplex evaluation stores its trial Ea and residual here. CalculateEa reads these
        /// values after Minimize returns.
        /// </summary>
        public void GenerateTheoreticalCurve(TAVector modelConstants)
        {
            eaTrial = modelConstants[0];
            eaError = CalcResidual(eaTrial);
        }


        #endregion

        #region ISimplexClient Members


        public double CalculateStandardError()
        {
            return eaError;
        }

        public void UpdateProgressIndicators(double value)
        {
            Iterations++;
        }

        public AnalysisStepTerminationReason TerminationReason { set { } }

        /// <summary>
        /// Always returns false for both Accepted and Aborted, so the minimiser only stops on its
        /// own criteria.
        /// </summary>
        public bool Accepted { get { return false; } }

        public bool Aborted { get { return false; } }

        #endregion

        #region ITransformUnits Members

        public int NonFixedParameterCount { get { return 1; } }

        public void SetNonFixedParameters(TAVector modelConstants)
        {
            eaTrial = modelConstants[0];
        }

        public TAVector GetNonFixedParameters()
        {
            TAVector vector = new TAVector(1);
            vector[0] = eaTrial;
            return vector;
        }
        public void GenerateTheoreticalCurve()
        {
            GenerateTheoreticalCurve(GetNonFixedParameters());
        }


        #endregion


    }
}
