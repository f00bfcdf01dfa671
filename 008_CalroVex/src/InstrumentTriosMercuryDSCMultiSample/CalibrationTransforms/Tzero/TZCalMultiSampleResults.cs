/*
 * Turns a baseline run and a sapphire run, each a TZCalMultiSampleMatrix, into a 9-column table of
 * heat capacity and thermal resistance for each sample against temperature. It reads the Deg and
 * rate columns that CalcSignals fills, so CalcSignals must have run on both inputs. The
 * constructor limits temperatures to the range both runs cover and steps through it at equal
 * intervals. For each row it interpolates both runs to derive capacity and resistance for the
 * enabled samples, puts fixed defaults in for disabled ones, and always computes the reference. It
 * also averages the two runs' ramp rates into RampRate, which ExtrapolateAwayHook depends on.
 */
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms.Tzero 
{
    public class TZCalMultiSampleResults : TAMatrix
    {
        /// <summary>
        /// Column layout: temperature, reference resistance, three sample resistances, reference
        /// capacity, then the capacities of samples A, B and C, with C's stored in iGarvaNex.
        /// </summary>
        public const int iTemp = 0;
        public const int iRrR = 1;
        public const int iRsA = 2;
        public const int iRsB = 3;
        public const int iRsC = 4;

        public const int iCrR = 5;
        public const int iCsA = 6;
        public const int iCsB = 7;
        public const int iGarvaNex = 8;
        private readonly double _sapphireSampleMass;
        private readonly double _sapphireReferenceMass;


        private readonly TZCalMultiSampleMatrix _baselineMatrix;
        private readonly TZCalMultiSampleMatrix _sapphireMatrix;

        /// <summary>
        /// The masses of A, B, C and the reference are passed separately. Which samples are
        /// computed follows the static UseSample flags of TZCalMultiSampleMatrix, not these
        /// arguments.
        /// </summary>
        public TZCalMultiSampleResults(int tempPts, double sapphireSampMass, double sapphireBSampMass, double sapphireCSampMass, double sapphireRefMass, TZCalMultiSampleMatrix baseMat, TZCalMultiSampleMatrix saphMat)
            : base(tempPts, NumberOfCols)
        {
            _sapphireSampleMass = sapphireSampMass;
            _sapphireReferenceMass = sapphireRefMass;
            _baselineMatrix = baseMat;
            _sapphireMatrix = saphMat;

            getTempRange(baseMat, saphMat);

            // Rows step by (Tmax - Tmin) / tempPts from Tmin. With a range of 0 to 100 and 100
            // rows, the temperatures run from 0 to 99, one step short of Tmax.
            double deltaTemp = (Tmax - Tmin) / tempPts;

            for (int ix = 0; ix < this.RowCount; ++ix)
            {
                double tempVal = Tmin + deltaTemp * ix;
                this[ix, iTemp] = tempVal;

                #region sample A
                if(TZCalMultiSampleMatrix.UseSampleA)
                {
                    PopulateRowCsRs(ix, sapphireSampMass, tempVal, TZCalMultiSampleMatrix.iDeltaTZDegA, TZCalMultiSampleMatrix.iDTdtA, iCsA, iRsA);
                }
                else
                {
                    PopulateRowCsRsDefault(ix, iCsA, iRsA);
                } 
                #endregion

                #region sample B
                if (TZCalMultiSampleMatrix.UseSampleB)
                {
                    PopulateRowCsRs(ix, sapphireBSampMass, tempVal, TZCalMultiSampleMatrix.iDeltaTZDegB, TZCalMultiSampleMatrix.iDTdtB, iCsB, iRsB);
                }
                else
                {
                    PopulateRowCsRsDefault(ix, iCsB, iRsB);
                } 
                #endregion

                #region sample C
                if (TZCalMultiSampleMatrix.UseSampleC)
                {
                    PopulateRowCsRs(ix, sapphireCSampMass, tempVal, TZCalMultiSampleMatrix.iDeltaTZDegC, TZCalMultiSampleMatrix.iDTdtC, iGarvaNex, iRsC);
                }
                else
                {
                    PopulateRowCsRsDefault(ix, iGarvaNex, iRsC);
                } 
                #endregion

                #region sample R
                // The reference is always computed, using the reference mass.
                PopulateRowCsRs(ix, _sapphireReferenceMass, tempVal, TZCalMultiSampleMatrix.iDeltaTZDegR, TZCalMultiSampleMatrix.iDTdtR, iCrR, iRrR); 
                #endregion
            }

            // Calculate ramp rate
            double baselineUpper = saphMat.GetRampRate(Tmin, Tmax);
            // Both rates are measured over the same Tmin to Tmax window; if either one is NaN,
            // RampRate is NaN.
            double baselineLower = baseMat.GetRampRate(Tmin, Tmax);
            this.RampRate = !double.IsNaN(baselineUpper) && !double.IsNaN(baselineLower) ? 0.5 * (baselineUpper + baselineLower) : double.NaN;
        }

        /// <summary>
        /// A disabled sample gets constant placeholders in every row: 0.05 for capacity and 100 for
        /// resistance.
        /// </summary>
        private void PopulateRowCsRsDefault(int index, int iCsB, int iRsB)
        {
            this[index, iCsB] = 0.05;
            this[index, iRsB] = 100.0;
        }

        /// <summary>
        /// Rb is the baseline delta divided by the baseline T0 rate at this temperature. Then Cs =
        /// mass × sapphire Cp / (sapphire delta / (sapphire rate × Rb) − 1) and Rs = Rb / Cs.
        /// Example: 0.2 / 0.1667 gives Rb 1.2, and 0.5 / (0.1667 × 1.2) = 2.5. With a mass of 20
        /// and a Cp of 0.8, Cs = 16 / 1.5 ≈ 10.67 and Rs ≈ 0.1125.
        /// </summary>
        private void PopulateRowCsRs(int index,
            double _sapphireMass,
            double temperature,
            int deltaTZDegIndex,
            int iDTdtIndex,
            int CsIndex,
            int RsIndex)
        {
                                  
            double deltaTZ = interpolate(_baselineMatrix, TZCalMultiSampleMatrix.iTZTemp, deltaTZDegIndex, temperature);
            double baseTZSlope = interpolate(_baselineMatrix, TZCalMultiSampleMatrix.iTZTemp, iDTdtIndex, temperature);
            double Rb = deltaTZ / baseTZSlope;

            double sapphireCp = ThermalUtils.SapphireCp(temperature);
            double sapphireSlope = interpolate(_sapphireMatrix, TZCalMultiSampleMatrix.iTZTemp, deltaTZDegIndex, temperature);
            double SapphireSSlope = interpolate(_sapphireMatrix, TZCalMultiSampleMatrix.iTZTemp, iDTdtIndex, temperature);
            // A zero rate or a zero denominator yields infinity or NaN under double arithmetic
            // rather than throwing an exception.
            double Cs = _sapphireMass * sapphireCp / (sapphireSlope / (SapphireSSlope * Rb) - 1.0);
            double Rs = Rb / Cs;

            this[index, CsIndex] = Cs; // DataCol.sampleHeatCapacity
            this[index, RsIndex] = Rs; // DataCol.sampleThermalResistance
        }

        public double RampRate { get; set; }

        /// <summary>
        /// The starting infinities are replaced by the GetRange outputs; the range kept is the
        /// overlap of the two runs' T0 ranges.
        /// </summary>
        private void getTempRange(TZCalMultiSampleMatrix baseMat, TZCalMultiSampleMatrix saphMat)
        {
            this.Tmax = double.NegativeInfinity;
            this.Tmin = double.PositiveInfinity;

            baseMat.GetRange(TZCalMultiSampleMatrix.iTZTemp, out Tmin, out Tmax);

            double tmin2;
            double tmax2;
            saphMat.GetRange(TZCalMultiSampleMatrix.iTZTemp, out tmin2, out tmax2);

            // Example: a baseline range of 25 to 400 and a sapphire range of 30 to 390 give 30 to
            // 390.
            if (tmin2 > Tmin) { Tmin = tmin2; }
            if (tmax2 < Tmax) { Tmax = tmax2; }

            double startTime = baseMat[0, TZCalMultiSampleMatrix.iTime];

            // Tmin is then raised to the baseline temperature at the first row whose time is later
            // than row 0, if that is higher. The overlap limit set above is kept.
            for (int row=1; row<baseMat.RowCount; row++)
            {
                if (baseMat[row, TZCalMultiSampleMatrix.iTime] - startTime > 0)
                {
                    Tmin = System.Math.Max(Tmin, baseMat[row, TZCalMultiSampleMatrix.iTZTemp]);
                    break;
                }
            }
        }

        private double Tmax;
        private double Tmin;

        public const int NumberOfCols = 9;
        private const double timeOffset = 0.0;


        private double interpolate(TAMatrix _matrix_, int xInd, int yInd, double x)
        {
            return _matrix_.LinearInterpolate(xInd, yInd, x, true);
        }

        /// <summary>
        /// TZCalMultiSampleMatrix.iTZTemp is 1, which in this matrix is the iRrR column, so the
        /// second call smooths the reference resistance. The iTemp column itself is not smoothed.
        /// </summary>
        public void SmoothColumns(double smoothingWindowOut)
        {
            this.FFTSmooth(iCrR, smoothingWindowOut);

            this.FFTSmooth(TZCalMultiSampleMatrix.iTZTemp, smoothingWindowOut);

            this.FFTSmooth(iRsA, smoothingWindowOut);
            this.FFTSmooth(iRsB, smoothingWindowOut);
            this.FFTSmooth(iRsC, smoothingWindowOut);

            this.FFTSmooth(iCsA, smoothingWindowOut);
            this.FFTSmooth(iCsB, smoothingWindowOut);
            this.FFTSmooth(iGarvaNex, smoothingWindowOut);
        }

        /// <summary>
        /// Covers the same column set as SmoothColumns, including column 1 (iRrR) reached through
        /// TZCalMultiSampleMatrix.iTZTemp.
        /// </summary>
        public void ExtrapolateAwayHook(double timeOff, double timeWidth)
        {
            this.ExtrapolateAwayHook(timeOff, timeWidth, iCrR);
            this.ExtrapolateAwayHook(timeOff, timeWidth, TZCalMultiSampleMatrix.iTZTemp);
            
            this.ExtrapolateAwayHook(timeOff, timeWidth, iRsA);
            this.ExtrapolateAwayHook(timeOff, timeWidth, iRsB);
            this.ExtrapolateAwayHook(timeOff, timeWidth, iRsC);
            
            this.ExtrapolateAwayHook(timeOff, timeWidth, iCsA);
            this.ExtrapolateAwayHook(timeOff, timeWidth, iCsB);
            this.ExtrapolateAwayHook(timeOff, timeWidth, iGarvaNex);
        }

        /// <summary>
        /// Does nothing unless both arguments are positive. Converts the time offset and width into
        /// temperatures using RampRate, counted from the first row's temperature. It fits a
        /// Polynomial over the rows between them and replaces every row before that span with
        /// intercept + slope × temperature. Example: a first temperature of 30, RampRate 0.1667,
        /// timeOff 60 and timeWidth 120 give tStart 40 and tEnd 60.
        /// </summary>
        private void ExtrapolateAwayHook(double timeOff, double timeWidth, int iCol)
        {
            if (timeOff > 0 && timeWidth > 0)
            {
                double tStart = this[0, iTemp] + this.RampRate * timeOff;
                double tEnd = tStart + this.RampRate * timeWidth;

                int iStart = this.FindNearestIndex(iTemp, tStart, -1, -1);
                int nPts = this.FindNearestIndex(iTemp, tEnd, -1, -1) - iStart;

                Polynomial poly = new Polynomial(this, iTemp, iCol, 2, iStart, nPts);
                // Only the first two coefficients are used, so the replaced rows always lie on a
                // straight line.
                double intercept = poly.Coefficients[0];
                double slope = poly.Coefficients[1];

                for (int i = 0; i < iStart; ++i)
                {
                    this[i, iCol] = slope * this[i, iTemp] + intercept;
                }
            }
        }
    }
}
