/*
 * Builds the per-run signal table for the T-Zero calibration. BuildMatrix picks the matrix of one
 * procedure segment and hands it to the base matrix together with five measured signals and six
 * empty slots. CalcSignals then writes columns 5 to 10 in a fixed order, because each derived
 * column feeds the next: ΔT in degrees, spline derivatives of temperature and ΔT, the reference
 * temperature, and its derivative. GetRampRate and Dump read the finished table by temperature.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General;
using CalroVex.ThermalCommon;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero
{
    public class TZCalMatrix : TAMatrix
    {
        #region Column indices
        /// <summary>
        /// Column positions: the first five follow the order of RequiredSignals, and ColNames lists
        /// all eleven names in index order.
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
        #endregion

        internal static List<Guid> RequiredSignals = new List<Guid>
                                                             {
                                                                 VariableConstants.ExperimentTimeSeconds,
                                                                 ThermalVariableConstants.SampleTCUnc,
                                                                 ThermalVariableConstants.DeltaTUncUVFilt,
                                                                 ThermalVariableConstants.DeltaT0UncUVFilt,
                                                                 ThermalVariableConstants.T0UncorrectedCFilt
                                                             };

        [System.ComponentModel.Localizable(false)]
        public static List<string> ColNames = new List<string>
                                                       {
                                                           "iTime",
                                                           "iTemp",
                                                           "iDeltaT",
                                                           "iDeltaTZ",
                                                           "iTZTemp",
                                                           "iDeltaTDeg",
                                                           "iDeltaTZDeg",
                                                           "iDTdt",
                                                           "iDDtdt",
                                                           "iTref",
                                                           "iDTrefdt"
                                                       };
        /// <summary>
        /// Scans every zone and keeps the matrix of the last one whose procedure segment id is
        /// 0x30006; if none match, a null matrix goes to the constructor.
        /// </summary>
        public static TZCalMatrix BuildMatrix(IResultsFile resultsSource, int pts, CalResultsType calResultsType)
        {
            ResultsMatrix rmZero = null;
            for (int iZone = 0; iZone < (resultsSource).Count; ++iZone)
            {
                IResultsZone zone = (resultsSource)[iZone];
                if (zone != null)
                {
                    // The cast requires resultsSource to be a ResultsFileMercury.
                    var seg = ((ResultsFileMercury)resultsSource).GetProcedureSegment(zone);
                    if (seg != null && seg.Id == 0x30006)
                    {
                        rmZero = zone.Matrix;
                    }
                }
            }
            var sSource = rmZero;
            var type = calResultsType;
            var signalList = new System.Collections.Generic.List<Guid>(RequiredSignals);
            // Six Guid.Empty entries pad the list to eleven, one per column index, for the columns
            // CalcSignals writes.
            for (int k = 0; k < 6; ++k)
            {
                signalList.Add(Guid.Empty);
            }

            return new TZCalMatrix(sSource, signalList, pts, type);
        }
        public TZCalMatrix() { }

        public CalResultsType ResultsType { get; set; }

        public TZCalMatrix(ResultsMatrix rm, System.Collections.Generic.List<Guid> signalList, int pts, CalResultsType type)
            : base(rm, signalList, pts)
        {
            ResultsType = type;
        }
        /// <summary>
        /// Traces rows whose column-1 temperature lies strictly between T1 and T2, writing columns
        /// iTime through iDDtdt (0 to 8), each in G5 format.
        /// </summary>
        public void Dump(double T1, double T2)
        {
            for (int i = 0; i < RowCount; i++)
            {
                if (this[i, 1] > T1 && this[i, 1] < T2)
                {
                    for (int j = 0; j <= iDDtdt; j++)
                    {
                        Trace.Write(this[i, j].ToString("G5") + ' ');
                    }
                    Trace.WriteLine("");
                }
            }
        }

        public void CalcSignals()
        {
            CubicSpline derivative;

            //  For the Sapphire tau and Cp calcs we need deltaT/SeebeckCoeff instead of DeltaT for both the standard and the ref material.
            //  this is iFDifSig/iFSig (iDeltaT/iDeltaT0)
            for (int i = 0; i < RowCount; i++)
            {
                // The Seebeck coefficient at each row's temperature divides both ΔT signals; e.g.
                // a ΔT of 20 with a coefficient of 40 gives 0.5.
                double seeb = (double)ThermalUtils.SeebeckCoeff(this[i, iTemp]);
                this[i, iDeltaTDeg] = this[i, iDeltaT] / seeb;
                this[i, iDeltaTZDeg] = this[i, iDeltaTZ] / seeb;
            }


            // calculate d(iTemp)/dt
            derivative = new CubicSpline(this, iTime, iTemp);
            // The spline derivative against time gives the heating rate dT/dt for each row.
            CopyColumnFrom(iDTdt, derivative.Derivatives);

            // d(iDeltaTDeg)/dt
            derivative = new CubicSpline(this, iTime, iDeltaTDeg);
            // Needs iDeltaTDeg from the first loop, so this spline must come after it.
            CopyColumnFrom(iDDtdt, derivative.Derivatives);

            // calculate iTref = iTemp - iDeltaTDeg
            for (int i = 0; i < RowCount; i++)
            {
                // Example: iTemp 100.0 and iDeltaTDeg 0.5 give iTref 99.5.
                this[i, iTref] = this[i, iTemp] - this[i, iDeltaTDeg];
            }


            // calculate dTref/dt
            derivative = new CubicSpline(this, iTime, iTref);
            // Needs iTref from the loop above, so this spline comes last.
            CopyColumnFrom(iDTrefdt, derivative.Derivatives);
        }

        /// <summary>
        /// Takes the first row above tempMin, scanning from the start, and the last row below
        /// tempMax, scanning from the end, then interpolates the time at those two temperatures.
        /// Example: 50 at 300 s and 150 at 900 s give 100/600 ≈ 0.167 per second. Returns NaN when
        /// either row is missing or the time span is near zero.
        /// </summary>
        public double GetRampRate(double tempMin, double tempMax)
        {
            double tStart = double.NaN;
            double tEnd = double.NaN;
            for (int i = 0; i < RowCount; i++)
            {
                if (this[i, 1] > tempMin)
                {
                    tStart = this[i, 1];
                    break;
                }
            }
            for (int i = RowCount - 1; i >= 0; i--)
            {
                if (this[i, 1] < tempMax)
                {
                    tEnd = this[i, 1];
                    break;
                }
            }

            if (!double.IsNaN(tStart) && !double.IsNaN(tEnd))
            {
                double dtime = LinearInterpolate(1, 0, tEnd, false) - LinearInterpolate(1, 0, tStart, false);
                return dtime.NotZeroish() ? (tEnd - tStart) / dtime : double.NaN;
            }
            return double.NaN;
        }
    }
}
