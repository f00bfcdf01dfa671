using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    /// <summary>
    /// This class builds and manipulates the phase spline set
    /// </summary>
    internal class PhaseSplineSet
    {
        /// <summary>
        /// Create a phase spline set from existing results for direct execution
        /// </summary>
        public PhaseSplineSet(ResultsHandler.ResultsMatrix rm, List<Guid> varList, ITartInstrument instrument)
        {
            outVarList = varList;
            sourceMatrix = new TAMatrix(rm, outVarList, false);
            // Only the G2 model gets the shift, and it must come before any spline is built from
            // sourceMatrix.
            if (instrument.InstrumentType == InstrumentType.AresG2)
                offsetMinPhaseToZero(sourceMatrix);
            tartInstr = instrument;
            LastSplineMatrix = new TAMatrix();
        }

        /// <summary>
        /// Create a phase spline set from an existing instrument for slave browse.
        /// </summary>
        public PhaseSplineSet(ITartInstrument instrument, List<Guid> varList)
        {
            tartInstr = instrument;
            outVarList = varList;
            ISuperTartDB stb = tartInstr.SuperTart;
            LastSplineMatrix = new TAMatrix();

            if (instrument.IsOnline)
            {
                // pick up spline matrix from instrument
                uint mode = (uint)stb.PullUIntObject(TocDef.CAL_0004_K2_INSTMENT_MODE);     // this triggers the pull
                // Spline arrays are read back only when the instrument is in STEELCAL mode;
                // otherwise LastSplineMatrix stays empty and ValidSplineMatrix is false.
                if (mode == (uint)KonduitInstrumentMode.STEELCAL)
                {
                    int splLentgh = stb.PullIntObject(TocDef.CAL_1A11_SPLINE_POINTS_COUNT);
                    LastSplineMatrix = buildInstrumentSplineVectors(splLentgh);
                }
            }
        }

        /// <summary>
        /// spline matrix in which the individual 1D arrays are all the same length
        /// the columns are 0: frequency, 1: phase, 2: modulus, 3: phase derivative, 4: modulus derivative
        /// </summary>
        public TAMatrix LastSplineMatrix { get; private set; }

        /// <summary>
        /// Test for valid spline matrix
        /// </summary>
        public bool ValidSplineMatrix
        {
            get
            {
                return (LastSplineMatrix.ColumnCount == 5 && LastSplineMatrix.RowCount > 3 && LastSplineMatrix.RowCount <= splineArraySize);
            }
        }

        /// <summary>
        ///The minimum phase offset int sample independent data set
        /// </summary>
        public double MinPhaseOffset { get { return minPhaseOffset; } }



        /// <summary>
        /// A new frequency limit was received and a new spine curve is required.  Calculate and
        /// place into the TAMatrix.
        /// </summary>
        /// <param name="npts">spline count</param>
        /// <param name="calcType">linear, log, table, or use pathlegth freq calc</param>
        public TAMatrix BuildSourceSplineVectors(int npts, FreqCalcType calcType)
        {
            /* create a frequency array of desired size */
            TAMatrix splMatrix = new TAMatrix(npts, tdSpline.Length);
            if (calcType == FreqCalcType.PathLength)
            {
                List<double> lst = calculateDiscreteSplineFrequecies(sourceMatrix, npts);
                // Path-length spacing decides its own count, so npts is replaced here and every
                // later loop must use this value.
                npts = lst.Count;
                splMatrix = new TAMatrix(npts, tdSpline.Length);
                for (int i = 0; i < npts; i++)
                    splMatrix[i, 0] = lst[i];
            }
            else if (calcType == FreqCalcType.DMATable)
            {
                /* recalc the spline over a new number of points. When I built the standard frequencies tables, I
                 * did it in a way where I left extra "buffer" points at the beginning and end of the vector to insure
                 * that measured TTS frequencies were within the bounds of the spline.  We cannot do that for RPA 
                 * curves, since we do not have the curves in PC memory and we don't transfer the curves into the
                 * instrument.  For RPA we will simply take the source frequency distribution and use that as the 
                 * spline distribution.
                 * 
                 */
                TAVector freq = sourceMatrix.GetColumn(0);
                // Table spacing reuses the source frequencies one for one, so the caller must ask
                // for exactly the source point count.
                if (freq.Count != npts)
                    throw new TriosGeneralException("Spline matrix point mismatch", TTSErrorIds.dmaFreqCalculation);
                splMatrix = new TAMatrix(npts, tdSpline.Length);
                for (int i = 0; i < npts; i++)
                    splMatrix[i, 0] = freq[i];

            }
            else
            {
                /* linear or log calculation of points */
                splMatrix = new TAMatrix(npts, tdSpline.Length);
                double querya, queryb;
                sourceMatrix.GetRange(0, out querya, out queryb);
                if (calcType == FreqCalcType.Log)
                {
                    querya = Math.Log10(querya);
                    queryb = Math.Log10(queryb);
                    // Equal steps in log10; for example 1 to 100 over 3 points gives 1, 10 and
                    // 100. A non-positive lower frequency makes Log10 return NaN or negative
                    // infinity, and npts of 1 divides by zero.
                    double incr = (queryb - querya) / (npts - 1);
                    for (int i = 0; i < npts; i++)
                        splMatrix[i, 0] = Math.Pow(10.0, querya + (i * incr));
                }
                else
                {
                    // Example: 0 to 10 over 3 points gives 0, 5 and 10; npts of 1 divides by zero.
                    double incr = (queryb - querya) / (npts - 1);
                    for (int i = 0; i < npts; i++)
                        splMatrix[i, 0] = querya + (i * incr);
                }
            }

            /* 1. calculate the spline curve and derivatives of phase and modulus over this new frequency range */
            CubicSpline spl1 = new CubicSpline(sourceMatrix, 0, 1);
            CubicSpline spl2 = new CubicSpline(sourceMatrix, 0, 2);
            for (int i = 0; i < npts; i++)
            {
                double ff = splMatrix[i, 0];
                splMatrix[i, 1] = spl1.Interpolate(ff);
                splMatrix[i, 2] = spl2.Interpolate(ff);
            }
            /* 2. cubic spline derivaties of the spline */
            spl1 = new CubicSpline(splMatrix, 0, 1);
            spl2 = new CubicSpline(splMatrix, 0, 2);
            for (int i = 0; i < npts; i++)
            {
                splMatrix[i, 3] = spl1.Derivatives[i];
                splMatrix[i, 4] = spl2.Derivatives[i];
            }

            // 3. We are done
            LastSplineMatrix = splMatrix;

            return splMatrix;
        }


        /// <summary>
        /// Update the instrument information as a result of the spline calculation in this source object
        /// The basic pattern is:  transmit each spline array and wait for the results,
        /// then set the instrument mode and spline point count,
        /// accept those results as valid
        /// and log the calibration time stamp
        /// </summary>
        public bool CommitSplineMatrix(ICalValidate calValidate)
        {
            // Commits whatever was last built or pulled; callers should check ValidSplineMatrix
            // first.
            TAMatrix splMatrix = LastSplineMatrix;

            int splLen = splMatrix.RowCount;
            bool success = true;

            for (int i = 0; i < tdSpline.Length; i++)
            {
                // Stops at the first failed array, so the instrument may be left holding a mix of
                // new and old arrays; mode and count are then not written.
                if (!commitSpline(tdSpline[i], splMatrix, i, calValidate))
                {
                    success = false;
                    break;
                }
            }
            if (success)
            {
                ISuperTartDB stb = tartInstr.SuperTart;
                // Mode and count are written only after all five arrays are sent, so the
                // instrument never reports STEELCAL with a count for arrays that were not sent.
                stb.SetObject(TocDef.CAL_0004_K2_INSTMENT_MODE, (uint)KonduitInstrumentMode.STEELCAL);
                stb.PushObjectToServer(TocDef.CAL_0004_K2_INSTMENT_MODE);
                bool valid = stb.WaitTx(TocDef.CAL_0004_K2_INSTMENT_MODE);
                stb.SetObject(TocDef.CAL_1A11_SPLINE_POINTS_COUNT, splLen);
                stb.PushObjectToServer(TocDef.CAL_1A11_SPLINE_POINTS_COUNT);
                valid = valid & stb.WaitTx(TocDef.CAL_1A11_SPLINE_POINTS_COUNT);
                if (valid)
                {
                    calValidate.AddValidate(TocDef.CAL_0004_K2_INSTMENT_MODE, 2u);
                    calValidate.AddValidate(TocDef.CAL_1A11_SPLINE_POINTS_COUNT, splLen);

                    // The timestamp is stored as a Windows FILETIME of local time, and its
                    // transfer result is not checked.
                    stb.SetObject(TocDef.USER_1A14_CALIBRATION_TIMESTAMP, (ulong)DateTime.Now.ToFileTime());
                    stb.PushObjectToServer(TocDef.USER_1A14_CALIBRATION_TIMESTAMP);
                    stb.WaitTx(TocDef.USER_1A14_CALIBRATION_TIMESTAMP);
                    // Log calibration event 
                    AresTartScalars ats = tartInstr.GeneralScalars as AresTartScalars;
                    if (ats != null)
                        ats.LogCalType(TocDef.USER_1A14_CALIBRATION_TIMESTAMP);
                }
                else
                    success = valid;
            }
            return success;
        }

        /// <summary>
        /// commit one 1d spline array to RMEM and Eeprom
        /// </summary>
        private bool commitSpline(TocDef td, TAMatrix splMat, int colIndex, ICalValidate calValidate)
        {
            ISuperTartDB stb = tartInstr.SuperTart;
            /* commit the slected spline to eprom and rmem  - returns 
             * false if the messaging fails. */
            float[] data = new float[splineArraySize];
            // Rows past RowCount stay 0; the full 32-slot array is always sent, so a shorter
            // spline leaves zeros in the tail that the point count tells the instrument to ignore.
            for (int i = 0; i < splMat.RowCount; i++)
                data[i] = (float)splMat[i, colIndex];
            for (int i = 0; i < splineArraySize; i++)
                stb.SetObject(td, i, data[i]);
            stb.PushObjectToServer(td, 0, splineArraySize - 1);
            bool valid = stb.WaitTx(td, 0, splineArraySize - 1);

            if (valid)
            {
                calValidate.AddValidate(td, data);
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Pull the spline arrays from vmem
        /// </summary>
        private double[] pullSplineArray(TocDef td, int arrayLength)
        {
            ISuperTartDB stb = tartInstr.SuperTart;

            double[] result = new double[arrayLength];
            // The pull is sent first and waited on before the object is read, so the read sees the
            // fresh values; arrayLength beyond the pulled array length throws.
            stb.PullObjectFromServer(td, 0, arrayLength);            // trigger the pull
            stb.WaitTx(td);                                    // wait for pull to complete
            float[] floatArray = (float[])stb.GetObject(td);
            for (int i = 0; i < arrayLength; i++)
                result[i] = floatArray[i];

            return result;
        }

        /// <summary>
        /// Correct impedance match for geometry causes min phase to flicker through +180 and -180 degrees.  This causes the spline formulation to fail.
        /// This operation follows the prepration of the source matrix, so we simply shift the phase down to zero so the fitting algorithm
        /// does not become unstable.
        /// </summary>
        private void offsetMinPhaseToZero(TAMatrix m)
        {
            double min = double.PositiveInfinity;
            for (int i = 0; i < m.RowCount; i++)
            {
                if (m[i, 1] < min)
                    min = m[i, 1];
            }
            // Phase is shifted only when every value is positive; the minimum is still recorded
            // either way, and stays +infinity for an empty matrix.
            if (min > 0.0)
            {
                for (int i = 0; i < m.RowCount; i++)
                    m[i, 1] = m[i, 1] - min;
            }
            minPhaseOffset = min;
        }        

        /// <summary>
        /// Build the spline vector set from the instrument arrays.
        /// </summary>
        private TAMatrix buildInstrumentSplineVectors(int splLength)
        {
            TAMatrix splMatrix = new TAMatrix(splLength, tdSpline.Length);
            for (int j = 0; j < tdSpline.Length; j++)
            {
                double[] spl = pullSplineArray(tdSpline[j], splLength);
                for (int i = 0; i < spl.Length; i++)
                    splMatrix[i, j] = spl[i];
            }
            return splMatrix;
        }


        /// <summary>
        /// Fill the output matrix with the calculated spline results
        /// </summary>
        public bool FillOutputMatrix(ResultsHandler.ResultsMatrix rmOut, ResultsHandler.ResultsMatrix rmIn, TAMatrix splineMatrix)
        {
            using (Transaction rmtInput = Transaction.On(rmIn))
            using (Transaction rmtOut = Transaction.On(rmOut))
            {
                rmOut.RemoveAllPoints();
                rmOut.PointCount = rmIn.PointCount;

                List<double> freq = new List<double>();
                for (int i = 0; i < splineMatrix.RowCount; i++)
                    freq.Add(splineMatrix[i, 0]);

                for (int i = 0; i < rmIn.PointCount; i++)
                {
                    /* Make sure the output frequencies cover exactly the same range 
                     * as the input frequencies. */
                    double freqQuery = rmIn.GetDouble(0, i);
                    // BinarySearch needs the spline frequencies in ascending order; a miss returns
                    // the bitwise complement of the next larger index.
                    int foundLocation = freq.BinarySearch(freqQuery);

                    /* Caller gets exactly the same frequency. */
                    rmOut.SetValue(0, i, freqQuery, FromExperiment.Yes);

                    if (foundLocation >= 0)
                    {
                        rmOut.SetValue(1, i, splineMatrix[foundLocation, 1], FromExperiment.Yes);
                        rmOut.SetValue(2, i, splineMatrix[foundLocation, 2], FromExperiment.Yes);
                        continue;
                    }
                    else
                    {
                        int nextGreater = ~foundLocation;
                        // Queries below the first or above the last spline frequency have no
                        // bracketing pair and get NaN below.
                        if (nextGreater > 0 && nextGreater < splineMatrix.RowCount)
                        {
                            /* All factors for Hermit spline */
                            double freqBracket1 = splineMatrix[nextGreater - 1, 0];
                            double freqBracket2 = splineMatrix[nextGreater, 0];
                            // Maps the query into 0..1 within its bracket; for example 15 between
                            // 10 and 20 gives 0.5.
                            double xInterpolate = (freqQuery - freqBracket1) / (freqBracket2 - freqBracket1);
                            double yValue1 = splineMatrix[nextGreater - 1, 1];
                            double yValue2 = splineMatrix[nextGreater, 1];
                            // These derivatives are taken with respect to frequency and are scaled
                            // by the bracket width, so the Hermite tangents are in the 0..1 units
                            // of xInterpolate.
                            double bracketWidth = freqBracket2 - freqBracket1;
                            double yDeriv1 = splineMatrix[nextGreater - 1, 3] * bracketWidth;
                            double yDeriv2 = splineMatrix[nextGreater, 3] * bracketWidth;
                            /* Phase Angle */
                            double yInterpolate = HermiteSpline(xInterpolate, yValue1, yValue2, yDeriv1, yDeriv2);
                            rmOut.SetValue(1, i, yInterpolate, FromExperiment.Yes);
                            /* Magnitude */
                            yValue1 = splineMatrix[nextGreater - 1, 2];
                            yValue2 = splineMatrix[nextGreater, 2];
                            yDeriv1 = splineMatrix[nextGreater - 1, 4] * bracketWidth;
                            yDeriv2 = splineMatrix[nextGreater, 4] * bracketWidth;
                            yInterpolate = HermiteSpline(xInterpolate, yValue1, yValue2, yDeriv1, yDeriv2);
                            rmOut.SetValue(2, i, yInterpolate, FromExperiment.Yes);
                        }
                        else
                        {
                            /* Outside the spline range: put missing value in. */
                            for (int j = 1; j <= 2; j++)
                                rmOut.SetValue(j, i, double.NaN, FromExperiment.Yes);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Calculate correlation coefficients between an input and calculated result matrix.
        /// </summary>
        public bool CalculateCorrelationCoefficients(ResultsHandler.ResultsMatrix rmSource, ResultsHandler.ResultsMatrix rmCalc, out double rSqrPhase, out double rSqrMag)
        {
            double maxDiff, chiSqr;
            return CalculateCorrelationCoefficients(rmSource, rmCalc, out rSqrPhase, out rSqrMag, out chiSqr, out maxDiff);
        }

        /// <summary>
        /// Calculate correlation coefficients, the phase residual and the maximum phase difference
        /// between an input and calculated result matrix.
        /// </summary>
        public bool CalculateCorrelationCoefficients(ResultsHandler.ResultsMatrix rmSource, ResultsHandler.ResultsMatrix rmCalc, out double rSqrPhase, out double rSqrMag, out double chiSqr, out double diffMax)
        {
            if (rmSource.PointCount == 0 || rmCalc.PointCount == 0)
            {
                diffMax = 0.0;
                chiSqr = 0.0;
                rSqrMag = 0.0;
                rSqrPhase = 0.0;
                return false;
            }
            /* phase components */
            TAVector freq = new TAVector(rmSource.GetDoubles(outVarList[0], 0, rmSource.PointCount, true));
            TAVector phase = new TAVector(rmSource.GetDoubles(outVarList[1], 0, rmSource.PointCount, true));
            TAVector phaseCalc = new TAVector(rmCalc.GetDoubles(outVarList[1], 0, rmCalc.PointCount, true));
            rSqrPhase = analysisHelper.CalculateRSqr(phase, phaseCalc);
            /* for phase angle, we also add a residual figure-of-merit.  Since we're fitting the
             * median phase, we calculate the max phase angle difference from the spline
             * centerline.  The result is in terms of degrees. */
            diffMax = Double.NegativeInfinity;
            chiSqr = 0.0;
            for (int i = 0; i < rmSource.PointCount; i++)
            {
                // Phase is held in radians, so this gives degrees; for example 0.01 rad is about
                // 0.573 degrees.
                double d = 180.0 / Math.PI * (phase[i] - phaseCalc[i]);
                d = Math.Abs(d);
                if (d > diffMax)
                    diffMax = d;
                chiSqr += (d*d);
            }
            // This is the square root of the summed squares divided by N, not the usual RMS, which
            // divides by sqrt(N); 4 points each 1 degree off give 0.5.
            chiSqr = Math.Sqrt(chiSqr) / rmSource.PointCount;
            /* magnitude components */
            TAVector mag = new TAVector(rmSource.GetDoubles(outVarList[2], 0, rmSource.PointCount, true));
            TAVector magCalc = new TAVector(rmCalc.GetDoubles(outVarList[2], 0, rmCalc.PointCount, true));
            rSqrMag = analysisHelper.CalculateRSqr(mag, magCalc);
            /* Return the R squared values for both channels */
            return true;
        }

        /// <summary>
        /// For a 4-point Hermitian spline with endpoint derivatives
        /// </summary>
        /// <param name="x">The point in (4-point) interval at which interpolation is sought.</param>
        private double HermiteSpline(double x, double y0, double y1, double t0, double t1)
        {
            double xx = x * x;
            double xxx = xx * x;
            double xx2 = xxx + xxx;
            double xx3 = 3.0 * xx;
            // Cubic Hermite basis on 0..1: the value is y0 at x = 0 and y1 at x = 1, with slopes
            // t0 and t1 there.
            double y = (xx2 - xx3 + 1) * y0 + (xxx -(xx+xx) + x) * t0 + (xx3 - xx2) * y1 + (xxx - xx) * t1;
            return y;
        }

        /// <summary>
        /// Spline frequency distribution based on the arc length of a normalized
        /// polynomial fit of the phase curve.
        /// </summary>
        private List<double> calculateSplineFrequecies(TAMatrix srcMatrix, int npts)
        {
            // find extents of source data
            double maxFreq = double.NegativeInfinity;
            double minFreq = double.PositiveInfinity;
            double maxPhase = double.NegativeInfinity;
            double minPhase = double.PositiveInfinity;
            int ptCount = srcMatrix.RowCount;
            for (int i = 0; i < ptCount; i++)
            {
                double ff = srcMatrix[i, 0];
                double pp = srcMatrix[i, 1];
                if (ff > maxFreq) maxFreq = ff;
                if (ff < minFreq) minFreq = ff;
                if (pp < minPhase) minPhase = pp;
                if (pp > maxPhase) maxPhase = pp;
            }
            double phaseRange = maxPhase - minPhase;
            double freqRange = maxFreq - minFreq;

            TAMatrix m = new TAMatrix(ptCount, 2);
            for (int i = 0; i < m.RowCount; i++)
            {
                m[i, 0] = (srcMatrix[i, 0] - minFreq) / freqRange;
                m[i, 1] = (srcMatrix[i, 1] - minPhase) / phaseRange;
            }

            Polynomial pl = new Polynomial(m, 0, 1, 3);

            double b = pl.Coefficients[2];
            double a = pl.Coefficients[1];
            // The fitted coefficients go in as b and a but fxInt names its parameters a and b, so
            // Coefficients[2] becomes fxInt's a (the quadratic term) and Coefficients[1] its b.
            double lenTot = fxInt(1.0, b, a) - fxInt(0.0, b, a);
            // Each bucket holds an equal share of arc length; npts of 1 divides by zero.
            double lenInt = lenTot / (npts - 1);

            int numint = 100000;
            double delta = 1.0 / numint;

            List<double> ptList = new List<double>(npts);
            ptList.Add(0.0);
            double qu = fxInt(0.0, b, a);
            double next = 0.0;
            double tot = 0.0;
            // The normalized range 0..1 is stepped in 100000 increments and a break is emitted
            // each time the accumulated length passes one bucket, so the break points fall no
            // finer than 1e-5 apart.
            for (int i = 1; i < numint; i++)
            {
                double u = delta * i;
                double qu1 = fxInt(u, b, a);
                next += (qu1 - qu); 
                tot += (qu1 - qu); 
                if (next > lenInt)
                {
                    ptList.Add(u);
                    next = 0.0;

                }
                qu = qu1;

            }
            // The end points 0 and 1 are always added, so the list may hold one more or one fewer
            // than npts depending on rounding in the bucket test.
            ptList.Add(1.0);
            // Map back from normalized to real frequency; for example 0.5 with a range of 1 to 101
            // gives 51.
            for (int i = 0; i < ptList.Count; i++)
                ptList[i] = (freqRange * ptList[i]) + minFreq;

            return ptList;
        }

        private double fxInt( double x, double a, double b)
        {
            // With u = 2ax + b, this is a closed form built from asinh(u) = ln(u + sqrt(u*u + 1)),
            // the form of an arc length integral for a quadratic curve; a equal to zero divides by
            // zero.
            double uu=2.0*a*x+b;
            double x1=Math.Log(uu+ Math.Sqrt(uu*uu+1.0));
            double x3=Math.Sqrt(uu*uu+1.0)*uu+x1/(4.0*a);
            return(x3);
        }

        /// <summary>
        /// spline resolution algorithm
        /// we attempt to preserve spline points.  this is done by measuring the 
        /// length of the spline path by summing the sides of triangles formed by 
        /// the points along the spline.  the number of desired points determines
        /// the length of each "bucket".  after the length of the line is determined, 
        /// then the desired frequencies are found corresponding to the discovered
        /// break points.
        /// note:  the last point, in particular that value of the frequency is exactly
        /// the max value of the freqency in the normalized frequency distribution.  
        /// </summary>
        private List<double> calculateDiscreteSplineFrequecies(TAMatrix srcMatrix, int npts)
        {
            // normalize the spline m_matrix for locating clusters, etc
            TAMatrix m = new TAMatrix(srcMatrix);
            double minFreq, maxFreq, maxPhase, minPhase;
            m.GetRange(0, out minFreq, out maxFreq);
            double freqRange = maxFreq - minFreq;
            m.GetRange(1, out minPhase, out maxPhase);
            double phaseRange = maxPhase - minPhase;
            int ptCount = m.RowCount;
            for (int i = 0; i < ptCount; i++)
            {
                // Normalizing both axes to 0..1 makes frequency and phase weigh equally in the
                // path length; a constant frequency or phase column gives a zero range and NaN
                // here.
                m[i, 0] = (m[i, 0] - minFreq) / freqRange;
                m[i, 1] = (m[i, 1] - minPhase) / phaseRange;
            }

            /* calculate the total spline path length */
            double totLength = 0.0;
            double lastx = m[0, 0];
            double lasty = m[0, 1];
            for (int i = 1; i < ptCount; i++)
            {
                double xx = m[i, 0];
                double yy = m[i, 1];
                double diffx = xx - lastx;
                double diffy = yy - lasty;
                double dist = Math.Sqrt(diffx * diffx + diffy * diffy);
                totLength += dist;
                lastx = xx;
                lasty = yy;
            }

            // determine the spline distance increment segment 
            double incrLength = totLength / (npts - 1);
            List<double> ptList = new List<double>();
            ptList.Add(srcMatrix[0, 0]);        // we'll add the true value back in the m_matrix later
            lastx = m[0, 0];
            lasty = m[0, 1];
            totLength = 0.0;
            double breakLength = incrLength;
            // The first and last rows are left out of the loop because they are added explicitly,
            // so the result always starts and ends on the source extremes.
            for (int i = 1; i < ptCount - 1; i++)
            {
                double xx = m[i, 0];
                double yy = m[i, 1];
                double diffx = xx - lastx;
                double diffy = yy - lasty;
                double dist = Math.Sqrt(diffx * diffx + diffy * diffy);
                totLength += dist;

                if (totLength > breakLength)
                {
                    // Only measured source frequencies are chosen, and only one per source row, so
                    // a sharp bend crossing several buckets at once yields one point and the count
                    // can fall below npts.
                    ptList.Add(srcMatrix[i, 0]);
                    // breakLength moves forward by a single bucket even if the step crossed
                    // several, so later breaks catch up over the following rows.
                    breakLength += incrLength;
                }

                lastx = xx;
                lasty = yy;
            }
            ptList.Add(srcMatrix[ptCount - 1, 0]);

            return ptList;
        }

        #region Private Constants
        private const int phaseCalSteel = 0;
        private const int phaseCalFluid = 1;
        private const int phaseCalSpline = 2;
        #endregion

        #region Private Private variables
        private TAMatrix sourceMatrix = null;
        private ITartInstrument tartInstr = null;
        private List<Guid> outVarList = null;
        private double minPhaseOffset = 0.0;
        
        /*STEELCAL definitions in the TOC using ARC1 era semantics, in reality we're using our own cal values
         * stored at these locations, not the ISL era steelcal.
         * */
        private const int iFreq = 0;
        private const int iPhase = 1;
        private const int iStiff = 2;
        private const int iPhaseDer = 3;
        private const int iStiffDer = 4;
        private const int splineArraySize = 32;
        private readonly TocDef[] tdSpline = new TocDef[] {TocDef.CAL_145B_SPLINE_FREQUENCYS_CURVE,
                                                           TocDef.CAL_145D_SPLINE_PHASE_CURVE,
                                                           TocDef.CAL_145C_SPLINE_STIFFNESS_CURVE, 
                                                           TocDef.CAL_145F_SPLINE_PHASE_DERIVATIVE,
                                                           TocDef.CAL_145E_SPLINE_STIFFNESS_DERIVATIVE};

        private const int iFreqInd = 0;
        private const int iPhaseInd = 1;
        #endregion

    }
}
