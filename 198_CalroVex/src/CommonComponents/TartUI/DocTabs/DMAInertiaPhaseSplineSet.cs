/*
 * Models phase against angular frequency for the DMA inertia-phase correction. The matrix
 * constructor shifts the measured phase down by π. BuildDMASplineVectors then samples a cubic
 * spline of that data at 24 fixed frequency knots and stores the phase and slope at each knot in
 * LastSplineMatrix. FillOutputMatrix evaluates that knot table at every measured frequency and
 * adds π back. pathLengthSpace picks frequencies spaced by equal total change in phase.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.TartUI.DocTabs {
    class DMAInertiaPhaseSplineSet : OspPhaseSplineSet {
        /// <summary>
        /// Number of sample points that pathLengthSpace uses across its frequency span, in both
        /// passes.
        /// </summary>
        private const int pathPts = 1000000;
        /// <summary>
        /// Column 1 of every source row is reduced by π in place before any spline is built.
        /// FillOutputMatrix adds π back, so the two steps must stay paired.
        /// </summary>
        public DMAInertiaPhaseSplineSet(ResultsMatrix rm, List<Guid> varList, ITartInstrument instrument) : base(rm, varList, instrument) {
            //we need to fix the results matrix first
            //we need to do this to account for the inertia phase correction already applied
            for (int row = 0; row < sourceMatrix.RowCount; row++)
                sourceMatrix[row, 1] = sourceMatrix[row, 1] - Math.PI;

            TdInfoDate = TocDef.DMATanDatePosMoment;
        }


        public DMAInertiaPhaseSplineSet(ITartInstrument instrument, List<Guid> varList) : base(instrument, varList) { }


        /// <summary>
        /// The result has three columns: frequency in rad/s, interpolated phase and phase slope.
        /// Rows 0 to 23 are always written, so npts must be at least 24.
        /// </summary>
        public TAMatrix BuildDMASplineVectors(int npts) {

            int splineCols = 3;
            int SplineArrayLength = 24;
            TAMatrix splineMatrix = new TAMatrix(npts, splineCols);

            #region Freq Spline Points Vector

            int kCount = 0;
            //Setting the first two frequency points to the low end extrapolation frequency (1Hz) and 10^0.5 times that frequency
            //Thus, the minimum acceptable frequency asked for is 1Hz. We can extrapolate outside this only at our own peril.
            splineMatrix[kCount++, 0] = 2 * Math.PI;
            splineMatrix[kCount++, 0] = 2 * Math.PI * Math.Pow(10, 0.5);
            //The rest are evenly spaced (logarithmically) between 10Hz and 200Hz over 16 points/decade.
            double nthPerDecade = 16.0;
            // Each knot is 10^(1/16), about 1.155, times the one before it.
            double splineMultiplier = Math.Pow(10, 1.0 / nthPerDecade);
            double nextfreq = 10.0 * 2 * Math.PI;
            // endLoop is 24 − 2 − 1 = 21, so rows 2 to 22 run from 10 Hz up to 10·10^(20/16),
            // about 177.8 Hz. Row 23 is then set to exactly 200 Hz.
            int endLoop = SplineArrayLength - kCount - 1;
            for (int i = 0; i < endLoop; i++) {
                splineMatrix[i + kCount, 0] = nextfreq;
                nextfreq *= splineMultiplier;
            }
            splineMatrix[SplineArrayLength - 1, 0] = 200 * 2 * Math.PI;

            Trace.WriteLine("Freq Vector");
            for (int j = 0; j < splineMatrix.RowCount; j++) {
                Trace.WriteLine(splineMatrix[j, 0]);
            }
            #endregion
            CubicSpline spl = new CubicSpline(sourceMatrix, 0, 1);
            #region Main Spline Vectors
            for (int i = 0; i < npts; i++) {
                nextfreq = splineMatrix[i, 0];
                splineMatrix[i, 1] = spl.Interpolate(nextfreq);
            }
            #endregion
            #region Derivative Vector

            // A second spline is fitted through the knot table itself. Its derivative at each knot
            // becomes column 2, the slope that FillOutputMatrix uses for Hermite interpolation.
            spl = new CubicSpline(splineMatrix, 0, 1);
            for (int i = 0; i < npts; i++) {
                splineMatrix[i, 2] = spl.Derivatives[i];
            }
            #endregion
            LastSplineMatrix = splineMatrix;
            return splineMatrix;
        }
        /// <summary>
        /// Existing points are removed first, then the output gets one row per source row. The
        /// binary search relies on the knot frequencies ascending, which holds for the table built
        /// above.
        /// </summary>
        public bool FillOutputMatrix(ResultsMatrix rmOut, TAMatrix splineMatrix) {
            using (Transaction tr = Transaction.On(rmOut)) {
                rmOut.RemoveAllPoints();
                rmOut.PointCount = sourceMatrix.RowCount;
                List<double> splineFreqs = new List<double>();
                for (int i = 0; i < splineMatrix.RowCount; i++)
                    splineFreqs.Add(splineMatrix[i, 0]);
                for (int i = 0; i < sourceMatrix.RowCount; i++) {
                    double freq = sourceMatrix[i, 0];
                    int ndx = splineFreqs.BinarySearch(freq);
                    rmOut.SetValue(0, i, freq, FromExperiment.Yes);
                    if (ndx >= 0) {
                        double phase = splineMatrix[ndx, 1] + Math.PI;
                        rmOut.SetValue(1, i, phase, FromExperiment.Yes);
                    }
                    else {
                        // ~ndx is the insertion point, meaning the first knot above freq. Clamping
                        // it to 1..RowCount−1 makes frequencies outside the knots extrapolate from
                        // the end segment. Example: at 0.5 Hz (π rad/s), jx becomes 1, so t = (π −
                        // 2π)/(2π·√10 − 2π), about −0.23.
                        int jx = ~ndx;
                        if (jx >= splineMatrix.RowCount)
                            jx = splineMatrix.RowCount - 1;
                        else if (jx <= 0)
                            jx = 1;
                        //jx should now be inside the spline matrix. Use a two point hermitian interpolation
                        double x1 = splineMatrix[jx - 1, 0];
                        double x2 = splineMatrix[jx, 0];
                        // Example: freq halfway between two knots gives t = 0.5. The derivatives
                        // are per unit frequency, so they are scaled by (x2-x1) before they reach
                        // HermiteSpline.
                        double t = (freq - x1) / (x2 - x1);
                        double v1 = splineMatrix[jx - 1, 1];
                        double v2 = splineMatrix[jx, 1];
                        double vp1 = splineMatrix[jx - 1, 2] * (x2 - x1);
                        double vp2 = splineMatrix[jx, 2] * (x2 - x1);

                        double phase = this.HermiteSpline(t, v1, v2, vp1, vp2) + Math.PI;
                        rmOut.SetValue(1, i, phase, FromExperiment.Yes);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies source rows from istart up to, but not including, iEnd. It then measures phase
        /// change along a cubic spline over that span as the sum of |Δphase| across pathPts even
        /// steps; the change in frequency does not enter the sum.
        /// </summary>
        private List<double> pathLengthSpace(int istart, int iEnd, int nFreqs) {
            int nPoints = iEnd - istart;
            TAMatrix mtrx = new TAMatrix(nPoints, sourceMatrix.ColumnCount);
            for (int i = 0; i < mtrx.RowCount; i++) {
                for (int j = 0; j < mtrx.ColumnCount; j++)
                    mtrx[i, j] = sourceMatrix[i + istart, j];
            }
            CubicSpline spl = new CubicSpline(mtrx, 0, 1);
            double dtotal = 0;
            double x1 = mtrx[0, 0];
            double y1 = mtrx[0, 1];
            double dt = mtrx[nPoints - 1, 0] - mtrx[0, 0];
            double delT = dt / (pathPts - 1);
            double deltaT2 = delT * delT;
            //get path length approximately
            for (int i = 1; i < pathPts; i++) {
                double x2 = x1 + i * delT;
                double y2 = spl.Interpolate(x2);
                double d = y2 - y1;
                dtotal += Math.Abs(d);
                y1 = y2;
            }
            //divide path length into nFreqs equal parts (approximately)
            double partialD = dtotal / nFreqs;
            // A second pass over the same steps records a frequency each time the running sum
            // passes dtotal/nFreqs, then resets the sum to zero. It stops at nFreqs−1 entries and
            // appends the end frequency, so the list holds at most nFreqs values; for example,
            // nFreqs = 4 gives the start, two interior points and the end.
            List<double> indices = new List<double>();
            //get equal piece indices.
            indices.Add(mtrx[0, 0]);
            y1 = mtrx[0, 1];
            double d2 = 0;
            for (int i = 1; i < pathPts; i++) {
                double x2 = x1 + i * delT;
                double y2 = spl.Interpolate(x2);
                double d = y2 - y1;
                d2 += Math.Abs(d);
                if (d2 > partialD) {
                    indices.Add(x2);
                    d2 = 0;
                    if (indices.Count == nFreqs - 1) {
                        break; //the last point is added below
                    }
                }
                y1 = y2;
            }
            indices.Add(mtrx[mtrx.RowCount - 1, 0]);
            return indices;
        }
    }



}
