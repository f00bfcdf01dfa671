/*
 * Holds temperature and area rows for a purity fit with three free parameters that a simplex
 * optimiser adjusts. setRow stores kelvin temperature, area, 1/T and area/T.
 * GenerateTheoreticalCurve writes each row's residual, Alpha·W + Beta/T + Gamma·area/T − area,
 * into column 4, and CalculateStandardError returns the square root of the sum of squared
 * residuals. W is fixed and stays outside the parameter vector.
 */
using System;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{    
    class purityBMatrix : TAMatrix, ISimplexClient
    {
        /// <summary>
        /// Positions of Alpha, Beta and Gamma in the vectors exchanged with the optimiser.
        /// </summary>
        private int iAlpha = 0;
        private int iBeta = 1;
        private int iGamma = 2;

        internal purityBMatrix(int numAreas)
            : base(numAreas, 5)
        {
            // Starting point for the search; W stays 1 as it is never optimised.
            W = 1;
            Alpha = 1;
            Beta = 1;
            Gamma = 410;
        }

        internal void setRow(int ind, double tempC, double area)
        {
            double xtempK = tempC - (-273.15);
            this[ind, 0] = xtempK;
            this[ind, 1] = area;
            this[ind, 2] = 1 / xtempK;
            this[ind, 3] = area / xtempK;
        }

        internal double Alpha
        {
            get;
            set;
        }

        internal double Beta
        {
            get;
            set;
        }

        internal double Gamma
        {
            get;
            set;
        }

        internal double W
        {
            get;
            set;
        }

        #region ISimplexClient Members

        public int Iterations { get; set; }

        public void GenerateTheoreticalCurve(TAVector modelConstants)
        {
            Alpha = modelConstants[iAlpha];
            Beta = modelConstants[iBeta];
            Gamma = modelConstants[iGamma];

            for (int i = 0; i < RowCount; ++i)
            {
                // With T 400 K and area 2, the stored columns are 0.0025 and 0.005, and the
                // starting values give 1 + 0.0025 + 2.05 − 2 = 1.0525.
                double diff =
                    Alpha * W +
                    Beta * this[i, 2] +
                    Gamma * this[i, 3] - this[i, 1];
                this[i, 4] = diff;
            }
        }

        public double CalculateStandardError()
        {
            // The sum is not divided by the row count, so the value grows with the number of rows.
            double sum = 0;
            for (int i = 0; i < RowCount; ++i)
                sum += this[i, 4] * this[i, 4];
            return Math.Sqrt(sum);
        }

        public void UpdateProgressIndicators(double value)
        {
            this.Iterations++;
        }

        public CalroVex.CommonComponents.Analysis.AnalysisStepTerminationReason TerminationReason
        {
            set { }
        }

        public bool Accepted
        {
            get { return false; }
        }

        public bool Aborted
        {
            get { return false; }
        }

        public int NonFixedParameterCount => 3;

        public void GenerateTheoreticalCurve() =>
            GenerateTheoreticalCurve(GetNonFixedParameters());

        /// <summary>
        /// Updates the parameters without recomputing residuals; the error changes only after
        /// GenerateTheoreticalCurve.
        /// </summary>
        public void SetNonFixedParameters(TAVector modelConstants)
        {
            Alpha = modelConstants[iAlpha];
            Beta = modelConstants[iBeta];
            Gamma = modelConstants[iGamma];
        }

        public TAVector GetNonFixedParameters()
        {
            TAVector v = new TAVector(3);
            v[iAlpha] = Alpha;
            v[iBeta] = Beta;
            v[iGamma] = Gamma;
            return v;

        }
        #endregion
    }
}
