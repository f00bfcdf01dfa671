/*
 * Builds and extends a working matrix for a multi-sample Tzero calibration run. BuildMatrix picks
 * the zone of the calibration segment from a results file and copies the procedure's sample A, B
 * and C flags into static properties. It lays out 22 columns: time, T0 and the delta signals,
 * followed by empty columns. CalcSignals then fills those empty columns for each enabled sample,
 * and always for the reference: the delta in degrees, the T0 rate, the reference temperature and
 * its rate. GetRampRate estimates the heating rate over a temperature span. The static flags are
 * shared by every instance, so the last BuildMatrix call decides which samples CalcSignals and
 * TZCalMultiSampleResults use.
 */
using System;
using CalroVex.Thermal.Mercury.Dsc.Container;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDSCTestService;
using CalroVex.ThermalCommon;
using CalroVex.Mercury.General;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero;

using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms.Tzero
{
    public class TZCalMultiSampleMatrix : TAMatrix
    {
        private enum SampleLocation { A, B, C, R }

        /// <summary>
        /// Only zones whose procedure segment has this Id are taken as calibration data.
        /// </summary>
        private const uint CalSegmentId = 196614;

        /// <summary>
        /// Column indices into the matrix that BuildMatrix lays out. Columns 0 to 5 are source
        /// signals and 6 to 21 are filled by CalcSignals, with A, B, C and R in that order within
        /// each group.
        /// </summary>
        internal const int iTime = 0;
        internal const int iTZTemp = 1;
        internal const int iDeltaTZA = 2;
        internal const int iDeltaTZB = 3;
        internal const int iDeltaTZC = 4;
        internal const int iDeltaTZR = 5;
        internal const int iDeltaTZDegA = 6;
        internal const int iDeltaTZDegB = 7;
        internal const int iDeltaTZDegC = 8;
        internal const int iDeltaTZDegR = 9;
        internal const int iDTdtA = 10;
        internal const int iDTdtB = 11;
        internal const int iDTdtC = 12;
        internal const int iDTdtR = 13;

        internal const int iTrefA = 14;
        internal const int iTrefB = 15;
        internal const int iTrefC = 16;
        internal const int iTrefR = 17;
        internal const int iDTrefdtA = 18;
        internal const int iDTrefdtB = 19;
        internal const int iDTrefdtC = 20;
        internal const int iDTrefdtR = 21;

        /// <summary>
        /// The six source signals, in the order BuildMatrix places them when all three samples are
        /// enabled.
        /// </summary>
        internal static List<Guid> RequiredSignals = new List<Guid>()
        {
            VariableConstants.ExperimentTimeSeconds,
            ThermalVariableConstants.T0UncorrectedCFilt,
            MultiSampleVariableConstants.IdDeltaT0AuVUnc,
            MultiSampleVariableConstants.IdDeltaT0BuVUnc,
            MultiSampleVariableConstants.IdDeltaT0CuVUnc,
            MultiSampleVariableConstants.IdDeltaT0RuVUnc
        };

        /// <summary>
        /// These are static, so every instance shares them and each BuildMatrix call overwrites
        /// them; TZCalMultiSampleResults reads them as well.
        /// </summary>
        public static bool UseSampleA { get; set; }
        public static bool UseSampleB { get; set; }
        public static bool UseSampleC { get; set; }
        public CalResultsType ResultsType { get; set; }
        public TZCalMultiSampleMatrix()
        {
        }

        public TZCalMultiSampleMatrix(ResultsMatrix rm, 
            List<Guid> signalList, 
            int pts,
            CalResultsType type) : 
            base(rm, signalList, pts)
        {
             

            ResultsType = type;
        }

        public static TZCalMultiSampleMatrix BuildMatrix(IResultsFile resultsSource, int pts, CalResultsType calResultsType)
        {
            ResultsMatrix calResultMatrix = null;
            // Every zone is scanned and a later match overwrites an earlier one, so the last zone
            // on the calibration segment is used. If no zone matches, null is passed on as the
            // matrix.
            for (int calIndex = 0; calIndex < resultsSource.Count; ++calIndex)
            {
                IResultsZone calZone = resultsSource[calIndex];
                if (calZone == null)
                    continue;

                // The cast needs resultsSource to be a ResultsFileMercury and throws an
                // InvalidCastException otherwise.
                CalroVex.Thermal.Mercury.InstrumentSupport.IMercurySegment segment = ((ResultsFileMercury)resultsSource).GetProcedureSegment(calZone);
                if (segment == null || segment.Id != CalSegmentId)
                    continue;

                calResultMatrix = calZone.Matrix;
            }

            var procedure = ((IDscProcedure)((resultsSource as ResultsFileMercury).TestObject.Procedure));
            UseSampleA = procedure.UseSampleA;
            UseSampleB = procedure.UseSampleB;
            UseSampleC = procedure.UseSampleC;

            ResultsMatrix resMatrix = calResultMatrix;
            CalResultsType resultsType = calResultsType;
            List<Guid> signalList = new List<Guid>();

            signalList.Add(VariableConstants.ExperimentTimeSeconds);
            signalList.Add(ThermalVariableConstants.T0UncorrectedCFilt);

            // A disabled sample gets Guid.Empty, so the later columns keep their fixed indices.
            if (UseSampleA) { signalList.Add(MultiSampleVariableConstants.IdDeltaT0AuVUnc); } else { signalList.Add(System.Guid.Empty); }
            if (UseSampleB) { signalList.Add(MultiSampleVariableConstants.IdDeltaT0BuVUnc); } else { signalList.Add(System.Guid.Empty); }
            if (UseSampleC) { signalList.Add(MultiSampleVariableConstants.IdDeltaT0CuVUnc); } else { signalList.Add(System.Guid.Empty); }

            signalList.Add(MultiSampleVariableConstants.IdDeltaT0RuVUnc);

            // new items

            for (int i = 0; i < TZCalMultiSampleMatrix.iTrefC; i++)
            {
                // The loop adds iTrefC (16) empty slots, which brings the list to 22 entries, one
                // for each index constant from 0 to 21.
                signalList.Add(Guid.Empty);
            }

            return new TZCalMultiSampleMatrix(resMatrix, signalList, pts, resultsType);
        }

        /// <summary>
        /// Samples A to C are computed only when their flag is set; the reference location is
        /// always computed.
        /// </summary>
        public void CalcSignals()
        {
            if (UseSampleA)
            {
                CalcSignals(SampleLocation.A);
            }
            if (UseSampleB)
            {
                CalcSignals(SampleLocation.B);
            }
            if (UseSampleC)
            {
                CalcSignals(SampleLocation.C);
            }

            CalcSignals(SampleLocation.R);
        }

        /// <summary>
        /// Takes the first row above tempMin and the last row below tempMax, maps both temperatures
        /// back to time by interpolation, and divides the temperature change by the time change.
        /// Example: 50.1 at time 300 and 299.9 at time 1798 give 249.8 / 1498 ≈ 0.167. Returns NaN
        /// if no row qualifies at either end, or if the time span is zeroish.
        /// </summary>
        public double GetRampRate(double tempMin, double tempMax)
        {
            double minT = Double.NaN;
            double maxT = Double.NaN;

            for (int i = 0; i < this.RowCount; i++) 
            {
                if (this[i, iTZTemp] > tempMin)
                {
                    minT = this[i, iTZTemp];
                    break;
                }
            }

            for (int i = RowCount - 1; i >= 0; i--)
            {
                if (this[i, iTZTemp] < tempMax)
                {
                    maxT = this[i, iTZTemp];
                    break;
                }
            }

            if (!Double.IsNaN(minT) && !Double.IsNaN(maxT))
            {
                double t0 = this.LinearInterpolate(iTZTemp, iTime, minT, false);
                double t1 = this.LinearInterpolate(iTZTemp, iTime, maxT, false) - t0;
                if (!t1.NotZeroish()) { return Double.NaN; }

                return (maxT - minT) / t1;
            }
            return Double.NaN;
        }


        /// <summary>
        /// The steps must run in this order: the degree column feeds Tref, and Tref feeds its
        /// derivative.
        /// </summary>
        private void CalcSignals(SampleLocation location)
        {
            int iDeltaTZDeg = 0;
            int iDeltaTZ = 0;
            int iT0Signal = iTZTemp;

            int iDTdt = 0;
            int iTref = 0;
            int iDTrefdt = 0;

            switch (location)
            {
                case SampleLocation.A:
                    iDeltaTZDeg = iDeltaTZDegA;
                    iDeltaTZ = iDeltaTZA;
                    iDTdt = iDTdtA;
                    iTref = iTrefA;
                    iDTrefdt = iDTrefdtA;
                    break;
                case SampleLocation.B:
                    iDeltaTZDeg = iDeltaTZDegB;
                    iDeltaTZ = iDeltaTZB;
                    iDTdt = iDTdtB;
                    iTref = iTrefB;
                    iDTrefdt = iDTrefdtB;
                    break;
                case SampleLocation.C:
                    iDeltaTZDeg = iDeltaTZDegC;
                    iDeltaTZ = iDeltaTZC;
                    iDTdt = iDTdtC;
                    iTref = iTrefC;
                    iDTrefdt = iDTrefdtC;
                    break;
                case SampleLocation.R:
                    iDeltaTZDeg = iDeltaTZDegR;
                    iDeltaTZ = iDeltaTZR;
                    iDTdt = iDTdtR;
                    iTref = iTrefR;
                    iDTrefdt = iDTrefdtR;
                    break;
            }

            for (int row = 0; row < this.RowCount; ++row)
            {
                double seebeckCoeff = ThermalUtils.SeebeckCoeff(this[row, iT0Signal]);
                // Scales the delta signal by 1e-6 and divides it by the Seebeck coefficient at
                // that row's T0 value, then stores the result in the location's Deg column.
                this[row, iDeltaTZDeg] = 1e-6 * this[row, iDeltaTZ] / seebeckCoeff;
            }

            // The spline is fitted to T0 against time for every location, so each iDTdt column
            // receives the same T0 rate.
            CubicSpline TZCSpline = new CubicSpline(this, iTime, iT0Signal);
            this.CopyColumnFrom(iDTdt, TZCSpline.Derivatives);

            for (int row = 0; row < this.RowCount; ++row)
            {
                // The reference temperature is T0 minus the converted delta; a T0 of 100.0 and a
                // delta of 0.3 give 99.7.
                this[row, iTref] = this[row, iT0Signal] - this[row, iDeltaTZDeg];
            }

            // calc deriv of this to put into _matrix_
            TZCSpline = new CubicSpline(this, iTime, iTref);
            // The spline is refitted to Tref against time, and its derivatives fill the Tref rate
            // column.
            this.CopyColumnFrom(iDTrefdt, TZCSpline.Derivatives);
        }
    }
}
