#region Using directives
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.General;
#endregion

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    internal class PhaseSplineSet
    {
        TAMatrix sourceMatrix;              //Source points
        ITartInstrument tartInstr;          //Instrument refererence
        List<Guid> outVarList;              //Variables to collect (in order)
        //Indexes to for the collect variables (must be in the same order they were collected in)
        const int phaseCalSteel = 0;
        const int phaseCalFluid = 1;
        const int phaseCalSpline = 2;
        const int iFreq = 0;        //Frequency
        const int iPhase = 1;       //Phase
        const int iStiff = 2;       //Magnitude
        const int iPhaseDer = 3;    //Phase derivative
        const int iStiffDer = 4;    //Magnitude derivative
        const int splineArraySize = 32;
        //Indexes for source data
        const int iFreqInd = 0;
        const int iPhaseInd = 1;
        //Temas with descriptors for reading the cal spline data
        readonly TocDef[] tdSpline = new TocDef[]{TocDef.SP_SPLINE_FREQ, TocDef.SP_SPLINE_PHASE,
                                                TocDef.SP_SPLINE_MAG, TocDef.SP_SPLINE_PHASE_DERIV,
                                                TocDef.SP_SPLINE_MAG_DERIV};
        double minPhaseOffset = 0;

        public PhaseSplineSet(ResultsMatrix rm, List<Guid> varList, ITartInstrument instrument)
        {
            //Setup source matrix
            outVarList = varList;
            sourceMatrix = new TAMatrix(rm, outVarList, false);
            // Only for AresG2, phase values are shifted so the minimum becomes zero before any
            // splines are built. The shift is kept in MinPhaseOffset.
            if (instrument.InstrumentType == InstrumentType.AresG2)
                offsetMinPhaseToZero(sourceMatrix);

            //Save off important variables
            tartInstr = instrument;

            LastSplineMatrix = new TAMatrix();

        }

        public PhaseSplineSet(ITartInstrument instrument, List<Guid> varList)
        {
            tartInstr = instrument;
            outVarList = varList;
            ISuperTartDB td = tartInstr.SuperTart;

            LastSplineMatrix = new TAMatrix();  //Empty matrix for starters
            if (instrument.IsOnline)
            {
                // Spline tables are loaded only when the instrument reports calibration type 2.
                // Otherwise, or when it is offline, LastSplineMatrix stays empty and
                // ValidSplineMatrix is false.
                int calType = (int)td.PullUIntObject(TocDef.SP_PHASECORRSELECT);
                if (calType == 2)
                {
                    int splLength = td.PullIntObject(TocDef.SP_SPLINE_TBL_LEN);
                    LastSplineMatrix = buildInstrumentSplineVectors(splLength);
                }
            }
        }

        public TAMatrix LastSplineMatrix { get; private set; }

        public bool ValidSplineMatrix
        {
            get
            {
                // The row count must be 4 to 32. The upper bound is the fixed size of the
                // instrument spline arrays in commitSpline.
                return (LastSplineMatrix.ColumnCount == 5 &&                //Always constant
                        LastSplineMatrix.RowCount > 3 &&                    //We need more than one data point for a spline
                        LastSplineMatrix.RowCount <= splineArraySize);      //If we hit this, we have a programming error
            }
        }
        public double MinPhaseOffset { get => minPhaseOffset; }

        public TAMatrix BuildSourceSplineVectors(int npts, FreqCalcType calcType)
        {
            TAMatrix OutputMatrix = new TAMatrix(npts, tdSpline.Length);
            //Calculate frequency points for spline matrix based upon calculation type
            if (calcType == FreqCalcType.PathLength)
            {
                List<double> freqList = calculateDiscreteSplineFrequecies(sourceMatrix, npts);
                // Path-length spacing can return more or fewer points than requested, so npts and
                // the output matrix follow the list.
                npts = freqList.Count;  //Number may have changed
                OutputMatrix = new TAMatrix(npts, tdSpline.Length);
                for (int i = 0; i < npts; i++)
                    OutputMatrix[i, iFreq] = freqList[i];
            }
            else if (calcType == FreqCalcType.DMATable)
            {
                //Already have the frequency points people like
                TAVector tv = sourceMatrix.GetColumn(iFreqInd);
                // DMA table mode uses the source frequencies one to one, so the requested count
                // must equal the number of source rows.
                if (tv.Count != npts)
                    throw new TriosGeneralException("Spline matrix point mismatch", (ushort)ResultsRC.CANT_CALC_SPLINE_POINTS);
                OutputMatrix = new TAMatrix(npts, tdSpline.Length);
                for (int i = 0; i < npts; i++)
                    OutputMatrix[i, iFreq] = tv[i];
            }
            else
            {
                OutputMatrix = new TAMatrix(npts, tdSpline.Length);
                //Evenly spaced points using frequency, use current source matrix high low limits
                double lowLimit, highLimit;
                sourceMatrix.GetRange(iFreq, out lowLimit, out highLimit);
                if (calcType == FreqCalcType.Log)
                {
                    // Log frequency - use log of frequency limits
                    lowLimit = Math.Log10(lowLimit);
                    highLimit = Math.Log10(highLimit);
                    // npts must be at least 2, otherwise step divides by zero. Log mode also needs
                    // both frequency limits to be positive. For example, limits 1 and 100 with
                    // npts 3 give 1, 10 and 100.
                    double step = (highLimit - lowLimit) / (npts - 1);
                    for (int i = 0; i < npts; i++)
                        OutputMatrix[i, iFreq] = Math.Pow(10.0, lowLimit + i * step);
                }
                else
                {
                    // All other frequency values - use linear
                    double step = (highLimit - lowLimit) / (npts - 1);
                    for (int i = 0; i < npts; i++)
                        OutputMatrix[i, iFreq] = lowLimit + i * step;
                }
            }
            CubicSpline splPh = new CubicSpline(sourceMatrix, iFreqInd, iPhaseInd);
            // iStiff (2) is used as the source column index here, so the source matrix's third
            // column must hold stiffness.
            CubicSpline splSt = new CubicSpline(sourceMatrix, iFreqInd, iStiff);
            //Build source spline data set
            for (int i = 0; i < npts; i++)
            {
                double newFreq = OutputMatrix[i, iFreq];
                OutputMatrix[i, iPhase] = splPh.Interpolate(newFreq);			//spline value at next interval
                OutputMatrix[i, iStiff] = splSt.Interpolate(newFreq);			//spline value at next interval
            }
            //Calculate deriviatives for spline
            CubicSpline splPhFit = new CubicSpline(OutputMatrix, iFreqInd, iPhase);       //column 0=angular frequency, 1 = phase being fitted,
            CubicSpline splStFit = new CubicSpline(OutputMatrix, iFreqInd, iStiff);       //column 0=angular frequency, 1 = stiffness being fitted,
            for (int i = 0; i < npts; i++)
            {
                OutputMatrix[i, iPhaseDer] = splPhFit.Derivatives[i];
                OutputMatrix[i, iStiffDer] = splStFit.Derivatives[i];
            }
            // This becomes the matrix that CommitSplineMatrix writes. Calling it again replaces
            // what would be committed.
            LastSplineMatrix = OutputMatrix;
            return OutputMatrix;
        }

        TAMatrix buildInstrumentSplineVectors(int splLength)
        {
            TAMatrix OutputMatrix = new TAMatrix(splLength, tdSpline.Length);
            for (int i = 0; i < tdSpline.Length; i++)
            {
                double[] newCol = pullSplineArray(tdSpline[i], splLength);
                for (int j = 0; j < newCol.Length; j++)
                    OutputMatrix[j, i] = newCol[j];
            }
            return OutputMatrix;
        }

        public bool FillOutputMatrix(ResultsMatrix rmOut, ResultsMatrix rmIn, TAMatrix splineMatrix)
        {
            using (Transaction tr1 = Transaction.On(rmIn))
            using (Transaction tr2 = Transaction.On(rmOut))
            {
                rmOut.RemoveAllPoints();
                // The output gets one row per input point. Phase and stiffness are filled by exact
                // match on a spline knot or by Hermite interpolation.
                rmOut.PointCount = rmIn.PointCount;
                List<double> freqArray = new List<double>();
                for (int i = 0; i < splineMatrix.RowCount; i++)
                    freqArray.Add(splineMatrix[i, iFreqInd]);
                for (int i = 0; i < rmIn.PointCount; i++)
                {
                    double srcFreq = rmIn.GetDouble(iFreq, i);
                    int index = freqArray.BinarySearch(srcFreq);
                    //Copy original frequency data into new table
                    rmOut.SetValue(iFreq, i, srcFreq, FromExperiment.True);
                    if (index >= 0)
                    {
                        rmOut.SetValue(iPhase, i, splineMatrix[index, iPhase], FromExperiment.True);
                        rmOut.SetValue(iStiff, i, splineMatrix[index, iStiff], FromExperiment.True);
                    }
                    else
                    {
                        //Simple biinarysearch failed, need to do cubic hermite spline calcs
                        int gtIndex = ~index;   //Get bitwise complement - this give correct result
                        // Frequencies below the first spline row (gtIndex 0) or above the last one
                        // (gtIndex == RowCount) have no bracketing interval and are written as NaN
                        // instead of being extrapolated.
                        if ((gtIndex > 0) && (gtIndex < splineMatrix.RowCount))
                        {
                            double x0 = splineMatrix[gtIndex - 1, iFreqInd];
                            double x1 = splineMatrix[gtIndex, iFreqInd];
                            // Normalizes the frequency to the interval, so x runs from 0 to 1. For
                            // example, x0 = 10, x1 = 20 and srcFreq = 12.5 give x = 0.25.
                            double x = (srcFreq - x0) / (x1 - x0);
                            //Phase calcs
                            double y0 = splineMatrix[gtIndex - 1, iPhase];
                            double y1 = splineMatrix[gtIndex, iPhase];
                            // The derivatives are per unit frequency, so they are scaled by (x1 - x0)
                            // to be per unit of the normalized x.
                            double t0 = splineMatrix[gtIndex - 1, iPhaseDer] * (x1 - x0);
                            double t1 = splineMatrix[gtIndex, iPhaseDer] * (x1 - x0);
                            double newPh = HermiteSpline(x, y0, y1, t0, t1);
                            rmOut.SetValue(iPhase, i, newPh, FromExperiment.True);
                            //Stiffness calcs
                            double s0 = splineMatrix[gtIndex - 1, iStiff];
                            double s1 = splineMatrix[gtIndex, iStiff];
                            double st0 = splineMatrix[gtIndex - 1, iStiffDer] * (x1 - x0);
                            double st1 = splineMatrix[gtIndex, iStiffDer] * (x1 - x0);
                            double newSt = HermiteSpline(x, s0, s1, st0, st1);
                            rmOut.SetValue(iStiff, i, newSt, FromExperiment.True);
                        }
                        else
                        {
                            //Not what we are looking for
                            rmOut.SetValue(iPhase, i, double.NaN, FromExperiment.True);
                            rmOut.SetValue(iStiff, i, double.NaN, FromExperiment.True);
                        }
                    }
                }
            }
            return true;
        }

        public bool CalculateCorrelationCoefficients(ResultsMatrix rmSource, ResultsMatrix rmCalc, out double rSqrPhase, out double rSqrMag)
        {
            double chiSqr, diffMax;
            return CalculateCorrelationCoefficients(rmSource, rmCalc, out rSqrPhase, out rSqrMag, out chiSqr, out diffMax);
        }

        public bool CalculateCorrelationCoefficients(ResultsMatrix rmSource, ResultsMatrix rmCalc, out double rSqrPhase,out double rSqrMag, out double chiSqr, out double diffMax)
        {
            //Confirm we have something to work on
            if ((rmSource.PointCount == 0) || (rmCalc.PointCount == 0))
            {
                // With no points in either matrix, all statistics are zeroed and false is returned
                // so callers can tell there was no result.
                diffMax = chiSqr = rSqrMag = rSqrPhase = 0;
                return false;
            }
            // Extract Phase
            TAVector phSrc = new TAVector(rmSource.GetDoubles(outVarList[phaseCalSteel], 0, rmSource.PointCount, true));
            TAVector phBuild = new TAVector(rmSource.GetDoubles(outVarList[phaseCalFluid], 0, rmSource.PointCount, true));
            TAVector phFluid = new TAVector(rmCalc.GetDoubles(outVarList[phaseCalFluid], 0, rmCalc.PointCount, true));
            //Calculate R^2 from vectors, Source =actual phase, fluid = calculated phase
            rSqrPhase = analysisHelper.CalculateRSqr(phBuild, phFluid);
            // Get diff max and chi squared for phase values
            diffMax = double.NegativeInfinity;
            chiSqr = 0;
            for (int i = 0; i < rmSource.PointCount; i++)
            {
                // Differences are converted from radians to degrees, so diffMax and chiSqr are in
                // degrees. The loop assumes rmCalc has at least as many points as rmSource.
                double val = CalroVex.CommonComponents.General.Constants.RadiansToDegrees * (phBuild[i] - phFluid[i]);
                val = Math.Abs(val);
                if (val > diffMax)
                    diffMax = val;
                chiSqr += val * val;
            }
            // This is sqrt(sum of squares)/n, not RMS. For example, differences 3 and 4 over 2
            // points give 5/2 = 2.5.
            chiSqr = Math.Sqrt(chiSqr) / rmSource.PointCount;
            // Extract magnitude
            TAVector stiffSrc = new TAVector(rmSource.GetDoubles(outVarList[phaseCalSpline], 0, rmSource.PointCount, true));
            TAVector stiffCalc = new TAVector(rmCalc.GetDoubles(outVarList[phaseCalSpline], 0, rmCalc.PointCount, true));
            rSqrMag = analysisHelper.CalculateRSqr(stiffSrc, stiffCalc);
            return true;
        }

        public bool CommitSplineMatrix(ICalValidate calValidate)
        {
            //First things first, grab the matrix we need to commit
            TAMatrix lastMatrix = LastSplineMatrix;
            //Commit the matrix to instrument
            int nCols = 5;
            int nRows = lastMatrix.RowCount;
            bool result = true;
            for (int i = 0; i < nCols; i++)
            {
                if (!commitSpline(tdSpline[i], lastMatrix, i, calValidate))
                {
                    result = false;
                    // It stops at the first column that fails. Earlier columns have already been
                    // written to the instrument, and calibration type and length are then left
                    // unchanged.
                    break;
                }
            }

            //Everything commited OK, set TOCs and validate
            if (result)
            {
                ISuperTartDB spr = tartInstr.SuperTart;
                spr.SetObject(TocDef.SP_PHASECORRSELECT, 2u);
                spr.PushObjectToServer(TocDef.SP_PHASECORRSELECT);
                bool r1 = spr.WaitTx(TocDef.SP_PHASECORRSELECT);
                spr.SetObject(TocDef.SP_SPLINE_TBL_LEN, nRows);
                spr.PushObjectToServer(TocDef.SP_SPLINE_TBL_LEN);
                bool r2 = spr.WaitTx(TocDef.SP_SPLINE_TBL_LEN);
                if (r1 && r2)
                {
                    //Save cal type and cal date
                    calValidate.AddValidate(TocDef.SP_PHASECORRSELECT, 2u);
                    calValidate.AddValidate(TocDef.SP_SPLINE_TBL_LEN, nRows);
                    spr.SetObject(TocDef.TOCD_CALIBRATE_FILETIME, (ulong)DateTime.Now.ToFileTime());
                    spr.PushObjectToServer(TocDef.TOCD_CALIBRATE_FILETIME);
                    spr.WaitTx(TocDef.TOCD_CALIBRATE_FILETIME);
                    if (tartInstr.GeneralScalars is AresTartScalars)
                        (tartInstr.GeneralScalars as AresTartScalars).LogCalType(TocDef.TOCD_CALIBRATE_FILETIME);
                }
                else
                    result = false;
            }
            return result;
        }

        bool commitSpline(TocDef td, TAMatrix splMat, int colIndex, ICalValidate calValidate)
        {
            ISuperTartDB spr = tartInstr.SuperTart;
            // The buffer always has the fixed instrument size of 32. Rows beyond splMat.RowCount
            // stay 0, and more than 32 rows would throw IndexOutOfRangeException.
            float[] floatSpline = new float[splineArraySize];
            //First convert to float and copy the data to the array we are sending to the instrument
            for (int i = 0; i < splMat.RowCount; i++)
                floatSpline[i] = (float)splMat[i, colIndex];
            //Second, set values in local TartDB
            for (int i = 0; i < splineArraySize; i++)
                spr.SetObject(td, i, floatSpline[i]);
            //Third, push it to instrument and wait for return
            spr.PushObjectToServer(td, 0, 31);
            if (spr.WaitTx(td, 0, 31))
            {
                //Commit worked, save last valid data to validate on cancel
                calValidate.AddValidate(td, floatSpline);
                return true;
            }
            else
                return false;
        }

        double[] pullSplineArray(TocDef td, int arrayLength)
        {
            ISuperTartDB spr = tartInstr.SuperTart;
            double[] outArray = new double[arrayLength];
            // This blocks synchronously on the async pull. GetObject is assumed to return a float
            // array at least arrayLength long; otherwise the cast or the indexing throws.
            spr.PullObjectFromServerAndWaitForInstrumentResponseAsync(td, 0, arrayLength).Wait();
            float[] fspline = (float[])spr.GetObject(td);
            for (int i = 0; i < arrayLength; i++)
                outArray[i] = fspline[i];
            return outArray;
        }

        void offsetMinPhaseToZero(TAMatrix m)
        {
            //Get minimum val
            double minvalue = double.PositiveInfinity;
            for (int i = 0; i < m.RowCount; i++)
            {
                if (m[i, 1] < minvalue)
                    minvalue = m[i, 1];
            }
            // Phase is shifted only when the minimum is positive. A minimum of zero or below
            // leaves the data unchanged, yet it is still stored as MinPhaseOffset. For an empty
            // matrix it stays +Infinity.
            if (minvalue > 0)
            {
                for (int i = 0; i < m.RowCount; i++)
                    m[i, 1] = m[i, 1] - minvalue;
            }
            minPhaseOffset = minvalue;
        }

        /// <summary>
        /// Cubic Hermite basis on x in [0,1]: h00 = 2x^3-3x^2+1, h10 = x^3-2x^2+x, h01 =
        /// -2x^3+3x^2, h11 = x^3-x^2. At x = 0 it returns y0 and at x = 1 it returns y1. At x = 0.5
        /// it returns 0.5*y0 + 0.125*t0 + 0.5*y1 - 0.125*t1.
        /// </summary>
        double HermiteSpline(double x, double y0, double y1, double t0, double t1)
        {
            double x2 = x * x;
            double x3 = x2 * x;
            double x3_2 = x3 + x3;
            double x2_3 = 3 * x2;
            double yout = (x3_2 - x2_3 + 1) * y0 +
                            (x3 - (x2 + x2) + x) * t0 +
                            (x2_3 - x3_2) * y1 +
                            (x3 - x2) * t1;
            return yout;
        }

        /// <summary>
        /// Returns an evenly divided set of spline points along the curve
        /// </summary>
        /// <param name="srcMatrix">Source matrix of phase data</param>
        /// <param name="npts">Number of points</param>
        /// <returns>Point array</returns>
        List<double> calculateSplineFrequecies(TAMatrix srcMatrix, int npts)
        {
            //Normalize  matrix values between [0,1], make a copy of the values so we do not damage the true cal data
            double maxx = double.NegativeInfinity;
            double minx = double.PositiveInfinity;
            double maxy = double.NegativeInfinity;
            double miny = double.PositiveInfinity;

            int nrows = srcMatrix.RowCount;
            for (int i = 0; i < nrows; i++)
            {
                double x = srcMatrix[i, 0];
                double y = srcMatrix[i, 1];
                if (x > maxx)
                    maxx = x;
                if (x < minx)
                    minx = x;
                if (y < miny)
                    miny = y;
                if (y > maxy)
                    maxy = y;
            }
            double deltay = maxy - miny;
            double deltax = maxx - minx;
            //Copy data andprocess it to clean up range issues
            TAMatrix normMatrix = new TAMatrix(nrows, 2);
            for (int i = 0; i < normMatrix.RowCount; i++)
            {
                normMatrix[i, 0] = (srcMatrix[i, 0] - minx) / deltax;
                normMatrix[i, 1] = (srcMatrix[i, 1] - miny) / deltay;
            }

            //Do polynomial fit to get our curve for eval,
            Polynomial phFit = new Polynomial(normMatrix, 0, 1, 3);
            double a3 = phFit.Coefficients[2];
            double b3 = phFit.Coefficients[1];
            double arcStepSize = fxInt(1, a3, b3) -
                                fxInt(0, a3, b3);
            // The total arc length is split into npts-1 equal parts. npts must be above 1.
            double arcDesiredLength = arcStepSize / (npts - 1);

            int arrayResolution = 100000;
            double discreteStepSize = 1.0 / arrayResolution;
            //Calculate physical array length between last point
            List<double> resultList = new List<double>(npts);
            resultList.Add(0);      //Initial point
            double prevArcLength = fxInt(0, a3, b3);
            double currArcLength = 0;
            double totalArcLength = 0;
            for (int i = 1; i < arrayResolution; i++)
            {
                double arcVal = discreteStepSize * i;
                double newArcLength = fxInt(arcVal, a3, b3);        //Arc length ending at this point
                currArcLength += newArcLength - prevArcLength;
                totalArcLength += newArcLength - prevArcLength;
                // A point is emitted once the accumulated arc length passes the target at a
                // resolution of 1e-5. The final 1 is always appended, so the last interval can be
                // shorter than the others.
                if (currArcLength > arcDesiredLength)
                {
                    //Arc length so far is longer than our desired arc length, add this as a point and reset length
                    resultList.Add(arcVal);
                    currArcLength = 0;
                }
                prevArcLength = newArcLength;
            }
            resultList.Add(1);
            //Data will be calculated with normalized values, we have to map them back to we originally started with (linear algebra)
            //Y=mX + B - Remap all points in list
            for (int i = 0; i < resultList.Count; i++)
                resultList[i] = (deltax * resultList[i]) + minx;
            return resultList;
        }

        //5.85.  Integration of arc length of parabola from 0 to x
        //http://mathworld.wolfram.com/ArcLength.html
        double fxInt(double x, double a, double b)
        {
            double u = 2 * a * x + b;
            double ln = Math.Log(u + Math.Sqrt(u * u + 1));
            // a must be nonzero because it is a divisor. The differences are used only between two
            // x values, so constant terms cancel.
            double result = Math.Sqrt(u * u + 1) * u + ln / (4 * a);
            return result; 
        }

        List<double> calculateDiscreteSplineFrequecies(TAMatrix srcMatrix, int npts)
        {
            //Create a local matrix so we don't damange user's cal data
            TAMatrix tempMatrix = new TAMatrix(srcMatrix);
            //Normalize x,y data for phase calculations
            double lowX, highX;
            tempMatrix.GetRange(0, out lowX, out highX);
            double rangeX = highX - lowX;
            double lowY, highY;
            tempMatrix.GetRange(1, out lowY, out highY);
            // A zero range in either axis makes the normalized values NaN or Infinity and breaks
            // the length sums.
            double rangeY = highY - lowY;
            int nrows = tempMatrix.RowCount;
            for (int i = 0; i < nrows; i++)
            {
                tempMatrix[i, 0] = (tempMatrix[i, 0] - lowX) / rangeX;
                tempMatrix[i, 1] = (tempMatrix[i, 1] - lowY) / rangeY;
            }
            //Calculate total discrete phase length
            double totalLength = 0;
            double x0 = tempMatrix[0, 0];
            double y0 = tempMatrix[0, 1];
            for (int i = 1; i < nrows; i++)
            {
                double x1 = tempMatrix[i, 0];
                double y1 = tempMatrix[i, 1];
                double deltax = x1 - x0;
                double deltay = y1 - y0;
                double currLength = Math.Sqrt(deltax * deltax + deltay * deltay);
                totalLength += currLength;
                x0 = x1;
                y0 = y1;
            }
            double desiredLength = totalLength / (npts - 1);
            //Build the array based upon our discrete phase data
            List<double> resultList = new List<double>();
            resultList.Add(srcMatrix[0, 0]);
            x0 = tempMatrix[0, 0];
            y0 = tempMatrix[0, 1];
            totalLength = 0;
            double currDesiredLength = desiredLength;
            // The first and last source rows are always kept, and interior rows are chosen when
            // the cumulative polyline length passes each multiple of desiredLength. For example, a
            // total of 4 with npts 5 gives thresholds 1, 2 and 3. At most one point is taken per
            // source row, so the count can be below npts.
            for (int i = 1; i < nrows - 1; i++)
            {
                double x1 = tempMatrix[i, 0];
                double y1 = tempMatrix[i, 1];
                double deltax = x1 - x0;
                double deltay = y1 - y0;
                double segmentLength = Math.Sqrt(deltax * deltax + deltay * deltay);
                totalLength += segmentLength;
                if (totalLength > currDesiredLength)
                {
                    //We finally got enough data to create a good point, add it to our list
                    resultList.Add(srcMatrix[i, 0]);
                    currDesiredLength += desiredLength;
                }
                x0 = x1;
                y0 = y1;
            }
            resultList.Add(srcMatrix[nrows - 1, 0]);
            return resultList;
        }
    }
}
