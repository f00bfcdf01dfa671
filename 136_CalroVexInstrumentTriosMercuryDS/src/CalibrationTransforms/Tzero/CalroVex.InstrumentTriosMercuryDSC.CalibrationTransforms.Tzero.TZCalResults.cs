using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.Analysis;
using CalroVex.ThermalCommon;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero
{
    //  NOTE: These names are an abuse of notation, because in the other versions of this calc tZeroRef is really the sample side cell and tZero is referece L123 -- Now they
    //  are really what they say they are.

    public class TZCalResults : TAMatrix
    {
        /// <summary>
        /// Output columns: temperature, the two thermal resistances, then the two capacitances.
        /// </summary>
        public const int iTemp = 0;
        public const int iRr = 1;
        public const int iRs = 2;
        public const int iCr = 3;
        public const int iCs = 4;
        public const int NumberOfCols = 5;
        private const double timeOffset = 0;
        private double Tmax;
        private double Tmin;

        public double RampRate { get; set; }
        [Localizable(false)]
        public static List<string> ColNames = new List<string> { "iTemp", "iRr", "iRs", "iCr", "iCs" };

        /// <summary>
        /// Single-mass calibration: the baseline run gives tau ratios, and the sapphire run scales
        /// them by the sapphire heat capacity to get capacitances and resistances.
        /// </summary>
        public TZCalResults(int tempPts, double sapphireSampMass, double sapphireRefMass,
          TZCalMatrix baseMat, TZCalMatrix saphMat) : base(tempPts, NumberOfCols)
        {
            getTempRange(baseMat, saphMat);
            // Dividing by tempPts rather than tempPts - 1 means the last row stops one step below
            // Tmax.
            var TempInc = (Tmax - Tmin) / tempPts;
            for (int ip = 0; ip < RowCount; ip++)
            {
                double t = Tmin + TempInc * ip;
                double tauZeroRef, tauZero;

                #region interpolation calcs
                double div = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDTdt, t);
                double did = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTDeg, t);
                double dz = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTZDeg, t);
                double dd = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDDtdt, t);
                // A zero heating rate in the baseline makes these ratios infinite or NaN, which
                // then carry into every column of the row.
                double tauZeroRef_i = dz / div;
                double ratio_i = (dz + did) / (div - dd);
                #endregion

                double cpSapphire = ThermalUtils.SapphireCp(t);
                double div_r = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDTdt, t);
                double did_r = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTDeg, t);
                double dz_r = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTZDeg, t);
                double dd_r = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDDtdt, t);

                // Sample-side capacitance; the denominator is zero when the sapphire ratio equals
                // the baseline tau, giving an infinite value.
                double calccp = sapphireSampMass * cpSapphire / ((dz_r / (div_r * tauZeroRef_i)) - 1);

                double deltaTZ_r = (dz_r + did_r) / ((div_r - dd_r) * ratio_i) - 1;
                double Cr = sapphireRefMass * cpSapphire / deltaTZ_r;

                tauZero = tauZeroRef_i / calccp;
                tauZeroRef = ratio_i / Cr;

                // Columns are written by number, so 4 is iCs, 2 is iRs, 3 is iCr and 1 is iRr.
                base[ip, 0] = t;
                base[ip, 4] = calccp;
                base[ip, 2] = tauZero;
                base[ip, 3] = Cr;
                base[ip, 1] = tauZeroRef;
            }
            var rSamp = saphMat.GetRampRate(Tmin, Tmax);
            var rBase = baseMat.GetRampRate(Tmin, Tmax);
            // Averages the two runs' rates; NaN from either run makes RampRate NaN.
            RampRate = !double.IsNaN(rSamp) && !double.IsNaN(rBase) ? 0.5 * (rSamp + rBase) : double.NaN;
        }
        /// <summary>
        /// Variant that also uses pan masses with aluminium specific heat, so the pan contribution
        /// is removed from both runs.
        /// </summary>
        public TZCalResults(int tempPts, double sapphireSampMass, double sapphireRefMass,
          double msp1,         // Crucible Mass for sample S1, inlucding lid (if any), A/D or E sample pans when used.
          double mrp1,         // Crucible Mass for reference R1, inlucding lid (if any), A/D or E sample pans when used.  Same as above except for R1.
          double msp2,         // M1 in K-Cel docs.  Basically the sapphire specific heat calcs use the same algorithm, except using mass measurements to calculate the Kcell factor as well.  
          double mrp2, TZCalMatrix baseMat, TZCalMatrix saphMat) : base(tempPts, NumberOfCols)
        {
            getTempRange(baseMat, saphMat);
            var TempInc = (Tmax - Tmin) / tempPts;
            for (int ip = 0; ip < RowCount; ip++)
            {
                double t = Tmin + TempInc * ip;
                double T1, T2;

                double div = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDTdt, t);
                double did = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTDeg, t);
                double dz = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTZDeg, t);
                double dt = interpolate(baseMat, TZCalMatrix.iTemp, TZCalMatrix.iDTrefdt, t);

                double cpSapphire = ThermalUtils.SapphireCp(t);
                double div_r2 = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDTdt, t);
                double did_r2 = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTDeg, t);
                double dz_r2 = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDeltaTZDeg, t);
                double dt_r2 = interpolate(saphMat, TZCalMatrix.iTemp, TZCalMatrix.iDTrefdt, t);

                double cp_aluminum = ThermalUtils.AluminumSpecificHeat(t);
                // these are M1 * cp * ratio where M1 is the crucible mass + mass of side sample pan, if any.
                double msp1_cp_ratios = msp1 * cp_aluminum * div;
                double mrp1_cp_ratios = mrp1 * cp_aluminum * dt;
                // these are M2 * cp.
                double msp2_cp = msp2 * cp_aluminum * div_r2 + (sapphireSampMass * cpSapphire * div_r2);
                double mrp2_cp = mrp2 * cp_aluminum * dt_r2 + (sapphireRefMass * cpSapphire * dt_r2);
                // these are the tauzeroref_i and tauzero_i factors needed.
                double r_i = (dz_r2 - dz) / (msp2_cp - msp1_cp_ratios);
                double ratio_i = (dz_r2 + did_r2 - dz - did) / (mrp2_cp - mrp1_cp_ratios);

                // T1 and T2 solve the two-run system for each side, and their denominators vanish
                // when both runs have the same signal ratio.
                T1 = (dz * msp2_cp - dz_r2 * msp1_cp_ratios) / (dz_r2 * div - dz * div_r2);
                T2 = ((dz + did) * mrp2_cp - (dz_r2 + did_r2) * mrp1_cp_ratios) / ((dz_r2 + did_r2) * dt - (dz + did) * dt_r2);
                //  NOTE: These are still named incorrectly but are correct.
                base[ip, 0] = t;
                base[ip, 4] = T1;
                base[ip, 2] = r_i;
                base[ip, 3] = T2;
                base[ip, 1] = ratio_i;
            }
            var rSamp = saphMat.GetRampRate(Tmin, Tmax);
            var rBase = baseMat.GetRampRate(Tmin, Tmax);
            RampRate = !double.IsNaN(rSamp) && !double.IsNaN(rBase) ? 0.5 * (rSamp + rBase) : double.NaN;
        }

        /// <summary>
        /// Sets Tmin and Tmax to the overlap of the two runs' temperature ranges, then may raise
        /// Tmin past leading rows with a repeated start time.
        /// </summary>
        private void getTempRange(TZCalMatrix baseMat, TZCalMatrix saphMat)
        {
            Tmax = double.NegativeInfinity;
            Tmin = double.PositiveInfinity;
            // These out parameters overwrite the infinity defaults set just above.
            baseMat.GetRange(TZCalMatrix.iTemp, out Tmin, out Tmax);
            double tmin, tmax;
            // make sure the range is the intersection of the two temp ranges.
            saphMat.GetRange(TZCalMatrix.iTemp, out tmin, out tmax);
            if (tmin > Tmin)
            {
                Tmin = tmin;
            }
            if (tmax < Tmax)
            {
                Tmax = tmax;
            }

            var firstTime = baseMat[0, 0];

            //  Remove the 0-order hold that sometimes comes through to the file as all 0 for some initial registers
            //  Simple method:  Remove the initial section of the run based on the run time until we get the first non-zero
            //  time element.
            //    
            for (int i = 1; i < baseMat.RowCount; i++)
            {
                if ((baseMat[i, 0] - firstTime) > 0.0)
                {
                    // This raises the intersected Tmin only, so it stays within the sapphire
                    // run's lower limit.
                    Tmin = System.Math.Max(Tmin, baseMat[i, TZCalMatrix.iTemp]);
                    break;
                }
            }
        }
        private double interpolate(TAMatrix src, int xInd, int yInd, double x)
        {
            // The true flag is passed to the base interpolator with no further handling here.
            return src.LinearInterpolate(xInd, yInd, x, true);
        }

        /// <summary>
        /// Replaces column iCol below the fit window with a straight line fitted to that window,
        /// which starts timeOff and spans timeWidth worth of ramp from the first temperature.
        /// </summary>
        public void ExtrapolateAwayHook(double timeOff, double timeWidth, int iCol)
        {
            if (timeOff > timeOffset && timeWidth > timeOffset)
            {
                var t1 = base[0, 0] + (RampRate * timeOff);
                var t2 = t1 + (RampRate * timeWidth);
                int istart = base.FindNearestIndex(0, t1, -1, -1);
                int istop = base.FindNearestIndex(0, t2, -1, -1);
                int npts = istop - istart;
                // Only the constant and linear terms of the quadratic fit are used for the
                // replacement.
                var poly = new Polynomial(this, iTemp, iCol, 2, istart, npts);
                var beta0 = poly.Coefficients[0];
                var beta1 = poly.Coefficients[1];
                for (int i = 0; i < istart; i++)
                {
                    base[i, iCol] = beta1 * base[i, 0] + beta0;
                }
            }
        }
    }
}
