/*
 * Fits partial-area data for a purity calculation while searching for one area-correction factor,
 * usable directly or as a one-parameter client of a simplex optimiser. setRow fills each row with
 * absolute temperature, area and the ratio of total to partial area. testAreaCorr adds a fraction
 * of the total area to every area and refits a Polynomial to the matrix, keeping the fit and its
 * error for Slope, Intercept and CalculateStandardError. calcStartPoint scans the allowed range on
 * a grid to pick a starting correction.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    class purityAMatrix : TAMatrix, ISimplexClient
    {
        private double _totalArea;
        private double _areaCorrMin;
        private double _areaCorrMax;
        private double areaCorr;

        private Polynomial lastFit;
        private double lastError = double.NaN;

        /// <summary>
        /// With infinite bounds the correction starts at 0; otherwise at the midpoint, so bounds 0
        /// and 0.2 give 0.1.
        /// </summary>
        internal purityAMatrix(int numAreas, double totalArea, double areaCorrMin, double areaCorrMax)
            : base(numAreas, 4)
        {
            _areaCorrMin = areaCorrMin;
            _areaCorrMax = areaCorrMax;
            if(double.IsInfinity(_areaCorrMin) || double.IsInfinity(_areaCorrMax))
                areaCorr = 0;
            else
                areaCorr = (areaCorrMax + areaCorrMin) / 2;
            _totalArea = totalArea;
        }

        internal double calcStartPoint(int nSteps)
        {
            double min  = _areaCorrMin;
            // Tests nSteps points from the minimum up to one step short of the maximum; min 0, max
            // 1 and 10 steps try 0, 0.1 … 0.9.
            double step = (_areaCorrMax - _areaCorrMin)/nSteps;

            int minI = -1;
            double minVal = double.MaxValue;
            for( int i=0; i<nSteps; i++ )
            {
                double val = min + (i*step);
                double err = testAreaCorr( val );
                if (err < minVal)
                {
                    minVal = err;
                    minI = i;
                }
            }
            double start = min + (minI * step);
            return start;
        }

        internal void setRow(int ind, double tempC, double area)
        {
            // Converts Celsius to kelvin.
            this[ind, 0] = tempC - (-273.15);
            this[ind, 1] = area;
            this[ind, 2] = _totalArea/area;
            // Column 3 keeps the uncorrected ratio, while column 2 is rewritten on each call to
            // testAreaCorr.
            this[ind, 3] = this[ind, 2];            
        }

        internal double Slope
        {
            get
            {
                return lastFit != null ? lastFit.Coefficients[1] : 0;
            }
        }

        internal double Intercept
        {
            get
            {
                return lastFit != null ? lastFit.Coefficients[0] : 0;
            }
        }

        private double testAreaCorr(double c)
        {
            // Out-of-range values score positive infinity so the optimiser moves away; lastFit
            // keeps the previous fit.
            if (c > _areaCorrMax || c < _areaCorrMin)
                return lastError = double.PositiveInfinity;

            double areaTerm = _totalArea * c;
            double newArea = _totalArea + areaTerm;            
            // Total 10 and c 0.1 give areaTerm 1 and newArea 11, so a row with area 5 gets 11/6 ≈
            // 1.833.
            for (int i = 0; i < this.RowCount; i++)
                this[i, 2] = newArea/(this[i, 1] + areaTerm);
            lastFit = new Polynomial(this, 2, 0, 2);
            lastError = lastFit.Error;
            return lastError;
        }

        #region ISimplexClient Members

        public int Iterations { get; set; }

        public void GenerateTheoreticalCurve(TAVector modelConstants)
        {
            areaCorr = modelConstants[0];
            testAreaCorr(areaCorr);            
        }

        /// <summary>
        /// Reports the error of the most recent testAreaCorr, so it follows a
        /// GenerateTheoreticalCurve call.
        /// </summary>
        public double CalculateStandardError()
        {
            return lastError;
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

        public int NonFixedParameterCount => 1;

        public void SetNonFixedParameters(TAVector modelConstants)
        {
            areaCorr = modelConstants[0];
        }

        public TAVector GetNonFixedParameters()
        {
            TAVector v = new TAVector(1);
            v[0] = areaCorr;
            return v;
        }

        public void GenerateTheoreticalCurve()
        {
            GenerateTheoreticalCurve(GetNonFixedParameters());
        }

        #endregion
    }
}
