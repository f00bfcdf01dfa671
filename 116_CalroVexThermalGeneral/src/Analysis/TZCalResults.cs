/*
 * Two matrix types for a heat-flow zero calibration. TZCalMatrix holds one run's time, temperature
 * and delta-T signals, taken from the results file's second zone. Its CalcSignals fills the
 * derived columns: delta-T in degrees via the Seebeck coefficient, spline time derivatives, and a
 * reference temperature with its derivative. TZCalResults takes a baseline and a sapphire
 * TZCalMatrix, both after CalcSignals. Over their shared temperature range it fills the columns
 * iRr, iRs, iCr and iCs per temperature, either from the sapphire run alone or with pan masses and
 * aluminum specific heat. It also records the mean ramp rate of the two runs.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalCommon;

namespace CalroVex.ThermalGeneral.Analysis
{
    public class TZCalMatrix:TAMatrix
    {
        /// <summary>
        /// Columns 0 to 4 are read from the source signals. Columns iDeltaTDeg through iDTrefdt
        /// start empty and are filled only by CalcSignals.
        /// </summary>
        internal const int iTime = 0;
        internal const int iTemp = 1;
        internal const int iDeltaT = 2;
        internal const int iDeltaTZ = 3;
        internal const int iTZTemp = 4; 
        internal const int iDeltaTDeg = 5;
        internal const int iDeltaTZDeg = 6;
        internal const int iDTdt = 7;
        internal const int iDDtdt = 8;
        internal const int iTref = 9;
        internal const int iDTrefdt = 10; 
        /// <summary>
        /// Names are listed in column-index order.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        static public List<string> ColNames = new List<string>() { "iTime","iTemp","iDeltaT",
                  "iDeltaTZ", "iTZTemp", "iDeltaTDeg","iDeltaTZDeg","iDTdt", "iDDtdt","iTref","iDTrefdt"};


        public static TZCalMatrix BuildMatrix(IResultsFile resultsSource, int pts, CalResultsType calResultsType)
        {
            // Both builders read zone index 1, the second zone.
            ResultsMatrix rm = resultsSource[1].Matrix;
            CalResultsType cr = calResultsType;
            List<Guid> requiredZeroSignals2 = new List<Guid>(TZeroCalResultsFactory.RequiredSignals);
            // Appends iDTrefdt minus iTZTemp, that is six, empty Guids so the matrix gets
            // placeholder columns 5 to 10 for CalcSignals.
            for (int i = 0; i < iDTrefdt - iTZTemp; i++)
            {
                requiredZeroSignals2.Add(Guid.Empty);
            }
            return new TZCalMatrix(rm, requiredZeroSignals2, pts, cr);
        }



        public static TZCalMatrix BuildMatrix(IResultsFile resultsSource, int pts)
        {
            ResultsMatrix rm = resultsSource[1].Matrix;
            // Unlike the overload above, the calibration type is derived from the results file
            // itself.
            CalResultsType cr = TZeroCalResultsFactory.ResultsType(resultsSource);

            List<Guid> requiredZeroSignals2 = new List<Guid>(TZeroCalResultsFactory.RequiredSignals);
            for (int i = 0; i < iDTrefdt - iTZTemp; i++)
            {
                requiredZeroSignals2.Add(Guid.Empty);
            }
            return new TZCalMatrix(rm, requiredZeroSignals2, pts, cr);
        }


        public TZCalMatrix()
        {
        }

        public TZCalMatrix(ResultsMatrix rm, List<System.Guid> signalList, int pts, CalResultsType type)
            : base(rm, signalList, pts)
        {
            ResultsType = type;
        }

        public CalResultsType ResultsType
        { get; set; }


        /// <summary>
        /// Writes columns 0 to 8 to trace output for rows whose temperature lies strictly between
        /// T1 and T2.
        /// </summary>
        public void Dump(double T1, double T2)
        {
            for (int i = 0; i < RowCount; i++)
            {
                double temp = this[i, 1];
                if (temp > T1 && temp < T2)
                {
                    for (int k = 0; k <= 8; k++)
                        System.Diagnostics.Trace.Write(this[i, k].ToString("G5") + " ");
                    System.Diagnostics.Trace.WriteLine("");
                }
            }
        }

        public void CalcSignals()
        {

            for (int i = 0; i < RowCount; i++)
            {
                // The coefficient is evaluated at each row's temperature. Dividing converts
                // iDeltaT and iDeltaTZ into degree units.
                double seebeck = ThermalUtils.SeebeckCoeff(this[i, 1]);
                this[i, iDeltaTDeg] = this[i, iDeltaT] / seebeck;
                this[i, iDeltaTZDeg] = this[i, iDeltaTZ] / seebeck;
            }
            // Order matters: iDDtdt and iTref both need iDeltaTDeg from the loop above, and
            // iDTrefdt needs iTref.
            CubicSpline sp = new CalroVex.CommonComponents.Analysis.CubicSpline(this, iTime, iTemp);
            this.CopyColumnFrom(iDTdt, sp.Derivatives);
            sp = new CalroVex.CommonComponents.Analysis.CubicSpline(this, iTime, iDeltaTDeg);
            this.CopyColumnFrom(iDDtdt, sp.Derivatives);


            // per ISO 11357-7 
            for (int i = 0; i < RowCount; i++)
                this[i, iTref] = this[i, iTemp] - this[i, iDeltaTDeg];

            // The time derivative of the reference temperature goes into iDTrefdt, which the
            // pan-mass TZCalResults constructor reads.
            sp = new CalroVex.CommonComponents.Analysis.CubicSpline(this, iTime, iTref);
            this.CopyColumnFrom(iDTrefdt, sp.Derivatives);
        }
        /// <summary>
        /// Scans forward for the first temperature above tempMin and backward for the last below
        /// tempMax, converts both to times by linear interpolation, and returns the slope. For
        /// example, 50 at 300 s and 550 at 3300 s give 0.1667. It returns NaN if either point is
        /// missing or the times coincide.
        /// </summary>
        public double GetRampRate(double tempMin, double tempMax)
        {
            double tMin = double.NaN;
            double tMax = double.NaN;
            for (int i = 0; i < RowCount; i++)
            {
                if (this[i, iTemp] > tempMin)
                {
                    tMin = this[i, iTemp];
                    break;
                }
            }
            for (int i = RowCount - 1; i >= 0; i--)
            {
                if (this[i, iTemp] < tempMax)
                {
                    tMax = this[i, iTemp];
                    break;
                }
            }

            if (!double.IsNaN(tMin) && !double.IsNaN(tMax))
            {
                double t1 = LinearInterpolate(iTemp, iTime, tMin, false);
                double t2 = LinearInterpolate(iTemp, iTime, tMax, false);
                double dt = t2 - t1;
                return (dt.NotZeroish()) ? (tMax - tMin) / dt : double.NaN;
            }
            else return double.NaN; 
        }

    }


    public class TZCalResults : TAMatrix
    {
        // These indices are also declared in SDTCalSignalsPlot, other plots
        // that need to plot the results of wtcal in a generic manner.
        // Do NOT CHANGE any values or sense
        public const int iTemp = 0;
        /// <summary>
        /// Column meanings are fixed: column 1 holds the reference ratio, 2 the sample ratio, 3 the
        /// reference term and 4 the sample term, as assigned in both constructors.
        /// </summary>
        public const int iRr = 1;
        public const int iRs = 2;
        public const int iCr = 3;
        public const int iCs = 4;
        public const int NumberOfCols = 5; 

        /// <summary>
        /// Set by getTempRange to the range common to both runs; both constructors rely on it
        /// before filling rows.
        /// </summary>
        private double Tmax;
        private double Tmin;

        const double timeOffset = 0.0; 

        [System.ComponentModel.Localizable(false)]
        static public List<string> ColNames = new List<string>() { "iTemp", "iRr", "iRs", "iCr", "iCs" };



        /// <summary>
        /// Both matrices must already have run CalcSignals, because the derivative and degree
        /// columns are read here.
        /// </summary>
        public TZCalResults(int tempPts, double sapphireSampMass, double sapphireRefMass, TZCalMatrix baseMat, TZCalMatrix saphMat) :
            base(tempPts, 5)
        {
 
            getTempRange(baseMat, saphMat);
            // Rows lie at Tmin plus interval times i for i below tempPts, so the last row is one
            // interval short of Tmax. For example, 50 to 550 with 500 points gives rows 50 to 549.
            double interval = (Tmax - Tmin) / tempPts;
            // Calculate temperature dependent heat capacity
            for (int i = 0; i < RowCount; i++)
            {
                double xTemp = Tmin + interval * i;
                //X at the current temperature
                double xBaseHf = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTDeg, xTemp);
                double xBaseHr = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTZDeg, xTemp);
                double xBaseStemp = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDTdt, xTemp);
                double xBaseRtemp = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDDtdt, xTemp);

                //Y at the current temperature: from the sapphire
                double yBaseHf = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTDeg, xTemp);
                double yBaseHr = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTZDeg, xTemp);
                double yBaseStemp = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDTdt, xTemp);
                double yBaseRtemp = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDDtdt, xTemp);

                // Rs uses only the iDeltaTZDeg signal against the temperature rate. Rr uses the
                // summed delta-T signals against the temperature rate minus the iDDtdt rate.
                double Rs = xBaseHr / xBaseStemp;
                double Rr = (xBaseHr + xBaseHf) / (xBaseStemp - xBaseRtemp);

                //Calculate the Specific heat of Sapphire at the current temperature
                double sapphireSpecificHeat = ThermalUtils.SapphireCp(xTemp);

                // The sapphire mass times its specific heat is divided by the amount the sapphire
                // signal ratio exceeds 1 after scaling by the baseline Rs. A ratio equal to 1
                // makes this divide by zero.
                double sCp = sapphireSampMass * sapphireSpecificHeat / (yBaseHr / (yBaseStemp * Rs) - 1);

                double rCp = sapphireRefMass * sapphireSpecificHeat / ((yBaseHr + yBaseHf) / ((yBaseStemp - yBaseRtemp) * Rr) - 1);
                double sHc = Rs / sCp;

                double rHc = Rr / rCp;
                // Writes sCp to column 4, sHc to 2, rCp to 3 and rHc to 1, matching the iCs, iRs,
                // iCr and iRr constants.
                this[i, 0] = xTemp;
                this[i, 4] = sCp;
                this[i, 2] = sHc;
                this[i, 3] = rCp;
                this[i, 1] = rHc;

            }

            // Mean of the sapphire and baseline ramp rates over the common range; NaN if either
            // run gives NaN.
            double r1 = saphMat.GetRampRate(Tmin, Tmax);
            double r2 = baseMat.GetRampRate(Tmin, Tmax);
            RampRate = (!double.IsNaN(r1) && !double.IsNaN(r2)) ? 0.5 * (r1 + r2) : double.NaN;          
        }


        /// <summary>
        /// Pan-mass variant: the pan masses of the baseline (msp1, mrp1) and sapphire (msp2, mrp2)
        /// runs enter with aluminum specific heat. The reference side uses iDTrefdt instead of
        /// iDDtdt.
        /// </summary>
        public TZCalResults(int tempPts, double sapphireSampMass, double sapphireRefMass, 
                             double msp1, double mrp1, double msp2, double mrp2,
                             TZCalMatrix baseMat, TZCalMatrix saphMat)
            : base(tempPts, 5)
        {

            getTempRange(baseMat, saphMat);
            double interval = (Tmax - Tmin) / tempPts;
            // Calculate temperature dependent heat capacity
            for (int i = 0; i < RowCount; i++)
            {
                double xTemp = Tmin + interval * i;

                //X at the current temperature
                double xBaseHf = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTDeg, xTemp);
                double xBaseHr = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTZDeg, xTemp);
                double xBaseStemp = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDTdt, xTemp);
                double xBaseTref = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDTrefdt, xTemp);


                //Calculate the Specific heat of Sapphire at the current temperature
                double sapphireSpecificHeat = ThermalUtils.SapphireCp(xTemp);
                //Y at the current temperature: from the sapphire
                double yBaseHf = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTDeg, xTemp);
                double yBaseHr = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTZDeg, xTemp);
                double yBaseStemp = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDTdt, xTemp);
                double yBaseTref = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDTrefdt, xTemp);

                double aluSpecificHeat = ThermalUtils.AluminumSpecificHeat(xTemp);
  
                // Each term is mass times specific heat times a rate. a and b are the baseline
                // sample and reference pans; c and d add the sapphire itself to the sapphire-run
                // pans.
                double a = msp1 * aluSpecificHeat * xBaseStemp;
                double b = mrp1 * aluSpecificHeat * xBaseTref;
                double c = msp2 * aluSpecificHeat * yBaseStemp + sapphireSampMass * sapphireSpecificHeat * yBaseStemp;
                double d = mrp2 * aluSpecificHeat * yBaseTref + sapphireRefMass * sapphireSpecificHeat * yBaseTref;
                // The sample ratio is the change in the iDeltaTZDeg signal between runs divided by
                // the change in the sample heat term. The reference ratio does the same with
                // summed signals.
                double sRatio = (yBaseHr - xBaseHr) / (c - a);
                double rRatio = (yBaseHf + yBaseHr - xBaseHf - xBaseHr) / (d - b);
                // sp is the p at which xBaseHr divided by (a + p·xBaseStemp) equals yBaseHr
                // divided by (c + p·yBaseStemp); rp solves the same balance for the reference
                // side.
                double sp = (xBaseHr * c - yBaseHr * a) / (yBaseHr * xBaseStemp - xBaseHr * yBaseStemp);
                double rp = ((xBaseHf + xBaseHr) * d - (yBaseHf + yBaseHr) * b) / ((yBaseHf + yBaseHr) * xBaseTref - (xBaseHf + xBaseHr) * yBaseTref);

                this[i, 0] = xTemp;
                this[i, 4] = sp;
                this[i, 2] = sRatio;
                this[i, 3] = rp;
                this[i, 1] = rRatio;

            }
            // Same averaging as the first constructor.
            double r1 = saphMat.GetRampRate(Tmin, Tmax);
            double r2 = baseMat.GetRampRate(Tmin, Tmax);
            RampRate = (!double.IsNaN(r1) && !double.IsNaN(r2)) ? 0.5 * (r1 + r2) : double.NaN;

        }


        public double RampRate
        { get; set; }

        /// <summary>
        /// After the common range is intersected, Tmin is raised to the baseline temperature at
        /// its first row whose time is later than row 0, if that temperature is higher.
        /// </summary>
        private void getTempRange(TZCalMatrix baseMat, TZCalMatrix saphMat)
        {
            // The infinities are overwritten at once by GetRange; the sapphire range then narrows
            // the window from both ends.
            Tmax = double.NegativeInfinity;
            Tmin = double.PositiveInfinity;
            baseMat.GetRange(TZCalMatrix.iTemp, out Tmin, out Tmax);
            double tmax;
            double tmin;
            saphMat.GetRange(TZCalMatrix.iTemp, out tmin, out tmax);
            if (tmin > Tmin) Tmin = tmin;
            if (tmax < Tmax) Tmax = tmax;

            // start at the first point where time has advanced
            double time0 = baseMat[0, TZCalMatrix.iTime];
            // Only the baseline is scanned. If no later row has a time after row 0, Tmin keeps the
            // intersected value.
            for (int i = 1; i < baseMat.RowCount; i++)
            {
                double time = baseMat[i, TZCalMatrix.iTime] - time0;
                if (time > 0)
                {
                    Tmin = Math.Max(Tmin, baseMat[i, TZCalMatrix.iTemp]);
                    break;
                }

            }
        }

        /// <summary>
        /// Linear interpolation of column yInd against column xInd at x; the results constructors
        /// pass temperature as the x column.
        /// </summary>
        private double interpolate(TAMatrix src, int xInd, int yInd, double x)
        {
            //x should be temperature Temperature
            //y should be DeltaT, etc. 
            return src.LinearInterpolate(xInd, yInd, x, true);
        }

        /// <summary>
        /// Does nothing unless both timeOff and timeWidth are positive.
        /// </summary>
        public void ExtrapolateAwayHook(double timeOff, double timeWidth, int iCol)
        {

            if (timeOff > 0.0 && timeWidth > 0.0)
            {
                double startTime = this[0, TZCalMatrix.iTime];

                // Offsets are scaled by RampRate from the row-0 value of column TZCalMatrix.iTime.
                // For example, start 0, rate 0.5, timeOff 10 and width 20 give an end of 5 and a
                // start of 15.
                double hookEndTime = (startTime + (RampRate * timeOff));
                double hookStartTime = (hookEndTime + (RampRate * timeWidth));

                int hookEndInd = this.FindNearestIndex(TZCalMatrix.iTime, hookEndTime);
                int hookStartInd = this.FindNearestIndex(TZCalMatrix.iTime, hookStartTime);

                // The fit uses the rows between the two nearest indices.
                int ptsToFit = hookStartInd - hookEndInd;

                // A second-order fit is made, but only its constant and linear coefficients are
                // applied to every row before hookEndInd.
                Polynomial fit = new Polynomial(this, TZCalMatrix.iTime, iCol, 2, hookEndInd, ptsToFit);
                // replace each point with the linear fit
                double A = fit.Coefficients[0];
                double B = fit.Coefficients[1];
                for (int i = 0; i < hookEndInd; i++)
                {
                    this[i, iCol] = (B * this[i, TZCalMatrix.iTime] + A);
                }

            }
        }


    }//end class
}//end namespace
