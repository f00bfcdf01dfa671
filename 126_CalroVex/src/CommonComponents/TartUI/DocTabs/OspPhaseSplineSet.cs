/*
 * Builds and stores a three-column table of frequency, phase and phase slope, then uses it to
 * interpolate phase, score the fit and write the table to an instrument. The table comes from a
 * results matrix in BuildSourceSplineVectors (first constructor) or is read back from the
 * instrument when it is online (second constructor). FillOutputMatrix evaluates phase at each
 * input frequency from the table, and CalculateCorrelationCoefficients compares measured with
 * calculated phase. LastSplineMatrix is the shared state: one of the two sources must fill it
 * before CommitSplineMatrix pushes its columns, then the point count and a calibration timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    using CalroVex.CommonComponents.Analysis;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Rheology.ARES;
    using TartDBWrapperG3 = CalroVex.Rheology.ARES.TartDBWrapperG3;
    using TocDef = CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;
    using ISuperTartDB = CalroVex.Rheology.ARES.TartDBWrapperG3.ISuperTartDB;
    using ICalValidate = CalroVex.Rheology.ARES.TartDBWrapperG3.ICalValidate;

    public class OspPhaseSplineSet
    {
        /// <summary>
        /// Set only by the first constructor, so BuildSourceSplineVectors needs that constructor to
        /// have been used.
        /// </summary>
        protected TAMatrix sourceMatrix;

        private InstrumentAresG3.ITartInstrument tartInstr;
        /// <summary>
        /// CalculateCorrelationCoefficients reads the entry at iPhase, so the list needs at least
        /// two Guids.
        /// </summary>
        private List<Guid> outVarList;

        /// <summary>
        /// Column indices into the spline table, in the same order as tdSpline; FillOutputMatrix
        /// also uses them as variable indices in the output matrix.
        /// </summary>
        protected const int iFreq = 0;
        protected const int iPhase = 1;
        protected const int iPhaseDer = 2;
        /// <summary>
        /// Fixed length of each instrument spline array: commitSpline always writes this many
        /// values, and ValidSplineMatrix caps the row count at it.
        /// </summary>
        private const int splineArraySize = 24;

        /// <summary>
        /// Entry j is the database item for column j, so a loop over this array maps columns to
        /// items one to one.
        /// </summary>
        protected readonly TartDBWrapperG3.TocDef[] tdSpline =
        {
            TocDef.SP_SPL_NRM_FREQ,
            TocDef.SP_SPL_NRM_PHASE,
            TocDef.SP_SPL_NRM_PHASE_DERIV
        };

        public OspPhaseSplineSet(ResultsHandler.ResultsMatrix rm, List<Guid> varList, InstrumentAresG3.ITartInstrument instrument)
        {
            outVarList = varList;
            sourceMatrix = new TAMatrix(rm, outVarList, false);
            tartInstr = instrument;
            LastSplineMatrix = new TAMatrix();
            TdInfoDate = TocDef.ti_CalOsc_d1_CalSplinesDt1;
            DtCurrentCalibration = DateTime.MinValue;
        }

        /// <summary>
        /// constructor that doesn't assume a results handler with the source matrix.
        /// for use in scenarios outside of UI.
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="varList"></param>
        public OspPhaseSplineSet(InstrumentAresG3.ITartInstrument instrument, List<Guid> varList)
        {
            tartInstr = instrument;
            outVarList = varList;
            TdInfoDate = TocDef.ti_CalOsc_d1_CalSplinesDt1;
            ISuperTartDB sTart = tartInstr.SuperTart;
            // Offline, LastSplineMatrix stays null, which ValidSplineMatrix reports as invalid.
            if (tartInstr.IsOnline)
            {
                // The length written by CommitSplineMatrix is read back here to size each pulled
                // array.
                int splineMatrixPointCount = sTart.PullIntObject(TocDef.SP_SPLINE_NORM_TBL_LEN);
                LastSplineMatrix = buildInstrumentSplineVectors(splineMatrixPointCount);
            }
            // MinValue tells CommitSplineMatrix to stamp with the current time instead.
            DtCurrentCalibration = DateTime.MinValue;
        }

        public TAMatrix LastSplineMatrix { get; protected set; }

        /// <summary>
        /// legacy-version information on whether to write with
        /// TdInfoDate or TdInfoDateOld from the TartDBWrapper.
        /// </summary>
        public TartDBWrapperG3.TocDef TdInfoDate { get; protected set; }


        /// <summary>
        /// True for 4 to 24 rows inclusive: 3 rows gives false, 24 gives true, 25 gives false.
        /// </summary>
        public bool ValidSplineMatrix
        {
            get
            {
                return (LastSplineMatrix != null) && (LastSplineMatrix.RowCount > 3) && (!(LastSplineMatrix.RowCount > splineArraySize));
            }
        }

        public DateTime DtCurrentCalibration { get; set; }

        /// <summary>
        /// Spaces npts frequencies evenly across the range sourceMatrix reports for column 0,
        /// either linearly or in log10. With a range of 1 to 100, npts 3 and logFlag set, the log
        /// range 0 to 2 gives delta 1 and frequencies 1, 10, 100. npts must be at least 2, and log
        /// spacing needs a positive range.
        /// </summary>
        public TAMatrix BuildSourceSplineVectors(int npts, bool logFlag)
        {
            TAMatrix splineMatrix = new TAMatrix(npts, tdSpline.Length);
            double start, end;
            sourceMatrix.GetRange(0, out start, out end);
            if (logFlag)
            {
                start = Math.Log10(start);
                end = Math.Log10(end);
                double delta = (end - start) / (npts - 1);
                for (int n = 0; n < npts; n++)
                {
                    splineMatrix[n, iFreq] = Math.Pow(10, start + n * delta);
                }
            }
            else
            {
                double delta = (end - start) / (npts - 1);
                for (int n = 0; n < npts; n++)
                {
                    splineMatrix[n, iFreq] = start + n * delta;
                }
            }

            // Phase at each new frequency is read off a cubic spline through the source frequency
            // and phase columns.
            CubicSpline cSpl = new CubicSpline(sourceMatrix, iFreq, iPhase);
            for (int n = 0; n < npts; n++)
            {
                double freqVal = splineMatrix[n, 0];
                splineMatrix[n, 1] = cSpl.Interpolate(freqVal);
            }

            // A second spline through the resampled points gives one derivative per row, and these
            // slopes become the tangents FillOutputMatrix uses.
            cSpl = new CubicSpline(splineMatrix, iFreq, iPhase);
            for (int j = 0; j < npts; j++)
            {
                splineMatrix[j, iPhaseDer] = cSpl.Derivatives[j];
            }

            // Kept so CommitSplineMatrix writes this table.
            LastSplineMatrix = splineMatrix;
            return splineMatrix;
        }

        /// <summary>
        /// Fills one column per tdSpline item, each with splLength values pulled from the
        /// instrument.
        /// </summary>
        private TAMatrix buildInstrumentSplineVectors(int splLength)
        {
            TAMatrix splineMatrix = new TAMatrix(splLength, tdSpline.Length);

            for (int j = 0; j < tdSpline.Length; j++)
            {
                double[] splineArray = pullSplineArray(tdSpline[j], splLength);
                for (int n = 0; n < splineArray.Length; n++)
                {
                    splineMatrix[n, j] = splineArray[n];
                }
            }

            return splineMatrix;
        }

        /// <summary>
        /// Fills in the values of a results matrix by interpolating a spline set over
        /// a source results matrix.
        /// </summary>
        /// <param name="rmOut">Matrix to be filled in.  Dependent variables must exist in this variable.  Can be equal to rmIn</param>
        /// <param name="rmIn">Source frequency sweep, meaning independent variables must be filled in from a completed sweep.</param>
        /// <param name="splineMatrix">matrix in OSP format - the first column is the x-variable coming from the instrument spline sweep and the data columns are interpolating from the source results matrix.  An example of this code is with frequency and phase data.</param>
        /// <returns>Whether or not the operation is successful.</returns>
        public bool FillOutputMatrix(ResultsHandler.ResultsMatrix rmOut, ResultsHandler.ResultsMatrix rmIn, TAMatrix splineMatrix)
        {
            using (General.Transaction txSource = General.Transaction.On(rmIn))
            using (General.Transaction txDest = General.Transaction.On(rmOut))
            {
                //---------------------------
                // Fill in the Intersect Frequencies.  All frequencies that the instrument spline routines have determined can sit in the calibration sweeps.
                // This resets all of the phase-angle measurements
                
                rmOut.RemoveAllPoints();
                rmOut.PointCount = rmIn.PointCount;
                // BinarySearch needs column 0 ascending, which the resampling gives when the range
                // runs upward.
                List<double> splineFreqs = new List<double>();
                for (int j = 0; j < splineMatrix.RowCount; j++) 
                    splineFreqs.Add(splineMatrix[j, 0]);
                //-----------------------------
                // Interpolate the phase values at each intersect frequency.
                for (int i = 0; i < rmIn.PointCount; i++)
                {
                    double rmInFreqVal = rmIn.GetDouble(VariableConstants.AngularFrequency, i);
                    // An exact hit returns its index; otherwise it returns the bitwise complement
                    // of the index of the next larger frequency.
                    int i_match = splineFreqs.BinarySearch(rmInFreqVal);
                    rmOut.SetValue(iFreq, i, rmInFreqVal, ResultsHandler.FromExperiment.Yes);

                    if (i_match >= 0)
                        rmOut.SetValue(iPhase, i, splineMatrix[i_match, iPhase], ResultsHandler.FromExperiment.Yes);
                    else
                    {
                        // Clamping picks the first or last interval for frequencies outside the
                        // table, so these are extrapolated. With table frequencies 1, 10, 100,
                        // frequency 5 gives ~1 = -2, so index 1, interval 1 to 10 and lerp 4/9.
                        // Frequency 200 gives index 3, clamped to 2, interval 10 to 100 and lerp
                        // 190/90, which is past 1.
                        int arr_index = ~i_match;
                        if (arr_index >= splineMatrix.RowCount)
                            arr_index = splineMatrix.RowCount - 1;
                        else if (arr_index <= 0)
                            arr_index = 1;
                        double valLeft = splineMatrix[arr_index - 1, 0];
                        double valRight = splineMatrix[arr_index, 0];
                        double lerp = (rmInFreqVal - valLeft) / (valRight - valLeft);
                        double phase_lft = splineMatrix[arr_index - 1, iPhase];
                        double phase_rht = splineMatrix[arr_index, iPhase];
                        // Slopes per unit frequency are scaled by the interval width because
                        // HermiteSpline works on the unit parameter lerp.
                        double phaseD_lft = splineMatrix[arr_index - 1, iPhaseDer] * (valRight - valLeft);
                        double phaseD_rht = splineMatrix[arr_index, iPhaseDer] * (valRight - valLeft);
                        double rm_phase = HermiteSpline(lerp, phase_lft, phase_rht, phaseD_lft, phaseD_rht);
                        rmOut.SetValue(iPhase, i, rm_phase, ResultsHandler.FromExperiment.Yes);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same fit, with the maximum deviation and the chi value discarded.
        /// </summary>
        public bool CalculateCorrelationCoefficients(ResultsHandler.ResultsMatrix rmSource, ResultsHandler.ResultsMatrix rmCalc,
            out double rSqrPhase)
        {
            double max_dev;
            double chi_sq;
            return CalculateCorrelationCoefficients
                (rmSource, rmCalc, out rSqrPhase, out max_dev, out chi_sq);
        }

        /// <summary>
        /// Calculates statistical fit - calculates the variables required for the presentational output-spline section in the DockArea.
        /// </summary>
        /// <param name="rmSource"></param>
        /// <param name="rmCalc"></param>
        /// <param name="rSqrPhase"></param>
        /// <param name="max_dev"></param>
        /// <param name="chi_sq"></param>
        /// <returns></returns>
        public bool CalculateCorrelationCoefficients(ResultsHandler.ResultsMatrix rmSource, ResultsHandler.ResultsMatrix rmCalc,
            out double rSqrPhase, out double max_dev, out double chi_sq)
        {
            // An empty input yields zeros for all outputs and false.
            if (rmSource.PointCount == 0 || rmCalc.PointCount == 0)
            {
                chi_sq = max_dev = rSqrPhase = 0;
                return false;
            }
            TAVector vecS, vecC;
            // The loop runs over the source count and indexes the calculated vector too, so rmCalc
            // needs at least as many points as rmSource.
            vecS = new TAVector(rmSource.GetDoubles(outVarList[iPhase], 0, rmSource.PointCount, true));
            vecC = new TAVector(rmCalc.GetDoubles(outVarList[iPhase], 0, rmCalc.PointCount, true));
            rSqrPhase = analysisHelper.CalculateRSqr(vecS, vecC);
            max_dev = double.NegativeInfinity;
            chi_sq = 0;
            for (int i = 0; i < vecS.Count; i++)
            {
                // The factor 180/π turns each absolute phase difference from radians into degrees.
                double dg = 180.0 / Math.PI * Math.Abs(vecS[i] - vecC[i]);
                if (dg > max_dev) max_dev = dg;
                chi_sq += dg * dg;
            }
            // Root of the summed squares over the source point count: differences of 3 and 4
            // degrees over 2 points give sqrt(25)/2 = 2.5.
            chi_sq = Math.Sqrt(chi_sq) / rmSource.PointCount;
            return true;
        }

        public bool CommitSplineMatrix(ICalValidate calValidate)
        {
            TAMatrix splineMatrix = LastSplineMatrix;
            // Three columns, the same count as tdSpline.
            int colNumber = 3;  // we're hoping there's no spline column for data.
            int nPoints = splineMatrix.RowCount;
            bool status = true;
            // Stops at the first column the instrument does not confirm, leaving the point count
            // and timestamp unwritten.
            for (int j = 0; j < colNumber; j++)
            {
                if (!commitSpline(tdSpline[j], splineMatrix, j, calValidate))
                {
                    status = false;
                    break;
                }
            }

            // this writes the number of points in the resampled spline matrix onto the instrument itself, to be fetched later
            // for purpose of storage.
            if (status)
            {
                ISuperTartDB sTart = tartInstr.SuperTart;
                // The count is pushed only after every column has been confirmed, and a failed
                // wait on it returns false.
                sTart.SetObject(TocDef.SP_SPLINE_NORM_TBL_LEN, nPoints);
                sTart.PushObjectToServer(TocDef.SP_SPLINE_NORM_TBL_LEN);
                if (sTart.WaitTx(TocDef.SP_SPLINE_NORM_TBL_LEN))
                {
                    calValidate.AddValidate(TocDef.SP_SPLINE_NORM_TBL_LEN, nPoints);
                    // Uses DtCurrentCalibration if it was set, otherwise the local time now, as a
                    // Windows file time (100 ns ticks since 1601 UTC).
                    ulong now = (ulong)(DtCurrentCalibration == DateTime.MinValue ? DateTime.Now : DtCurrentCalibration).ToFileTime();
                    sTart.SetObject(TdInfoDate, now);
                    sTart.PushObjectToServer(TdInfoDate);
                    // The result of this wait does not affect status.
                    sTart.WaitTx(TdInfoDate);
                    // The calibration type is logged only when the scalars object is an
                    // AresTartScalars.
                    if (tartInstr.GeneralScalars is InstrumentAresG3.AresTartScalars)
                        (tartInstr.GeneralScalars as InstrumentAresG3.AresTartScalars).LogCalType(TdInfoDate);
                }
                else
                {
                    status = false;
                }
            }

            return status;
        }


        private bool commitSpline(TartDBWrapperG3.TocDef td, TAMatrix splMat, int colIndex, ICalValidate calValidate)
        {
            ISuperTartDB sTart = tartInstr.SuperTart;

            // Rows beyond RowCount stay zero, and all 24 values are pushed regardless. RowCount
            // must not exceed 24, which ValidSplineMatrix checks.
            float[] source_data = new float[splineArraySize];  // we only support 24-point splines at this point.
            for (int n = 0; n < splMat.RowCount; n++)
            {
                source_data[n] = (float)splMat[n, colIndex];
            }

            for (int j = 0; j < splineArraySize; j++)
            {
                sTart.SetObject(td, j, source_data[j]);
            }
            sTart.PushObjectToServer(td, 0, splineArraySize - 1);
            if (sTart.WaitTx(td, 0, splineArraySize - 1))
            {
                // Records exactly the floats that were pushed, padding included.
                calValidate.AddValidate(td, source_data);
                return true;
            }

            return false;
        }


        private double[] pullSplineArray(TartDBWrapperG3.TocDef td, int arrayLength)
        {
            ISuperTartDB sTart = tartInstr.SuperTart;
            double[] resultArray = new double[arrayLength];

            // Blocks on the async pull (with 3000 passed as its timeout) and widens each float to
            // double. The returned object must be a float array.
            float[] splArray = (float[])sTart.PullAndGetObjectIgnoringTimeoutsAsync(td, 0, arrayLength, 3000).Result;
            for (int n = 0; n < arrayLength; n++)
            {
                resultArray[n] = splArray[n];
            }

            return resultArray;
        }

        /// <summary>
        /// Cubic Hermite on x in [0,1], with weights 2x³−3x²+1, x³−2x²+x, 3x²−2x³ and x³−x². It
        /// returns y0 at x=0 and y1 at x=1. At x=0.5 the weights are 0.5, 0.125, 0.5 and −0.125.
        /// </summary>
        protected double HermiteSpline(double x, double y0, double y1, double t0, double t1)
        {
            double x2 = x * x;
            double x3 = x2 * x;
            double c3 = x3 + x3;
            double c2 = 3 * x2;
            double c4 = (c3 - c2 + 1) * y0 + (x3 - (x2 + x2) + x) * t0 + (c2 - c3) * y1 + (x3 - x2) * t1;
            return c4;
        }
    }
}
