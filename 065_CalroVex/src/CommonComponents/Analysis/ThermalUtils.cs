/*
 * Static numeric helpers for thermal analysis. They provide polynomial fits for a thermoelectric
 * coefficient and for heat capacities, spline interpolation over a fixed aluminum table, averaging
 * over a result range, trace dumps of steps and variables, CSV export, and a search for a zone
 * usable for calibration. The only shared state is a spline cached on first use, and no method
 * needs another to be called first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using CalroVex.CommonComponents.ResultsHandler;

using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis
{
    public class ThermalUtils
    {
        /// <summary>
        /// Nine coefficients used in pairs by CalculateSdtHeatCapacity: index 0 is the constant,
        /// each odd index multiplies a power of kelvin temperature, and the even index after it
        /// divides by the same power.
        /// </summary>
        private static readonly List<double> _sdtHeatCapacityCoefficients = new List<double>
        {
            -4.93916896577730581e-001,
            1.9723685347315871e-003,
            9.4237732848330112e+002,
            -1.2765865524567720e-006,
            -379461.56787727151,
            4.6925645552908397e-010,
            6.4353231673832640e+007,
            -7.1158448775493434e-014,
            -4.2456517498871811e+009
        };
        #region POI GENERAL

        /// <summary>
        /// Divisor that turns the polynomial results from microvolts to volts.
        /// </summary>
        public const double MicroVoltsPerVolt = 1.0E+6;

        /// <summary>
        /// Evaluates an eighth-degree polynomial in dTemp from successive powers, then divides by
        /// 1e6; at dTemp 0 the result is 5.845486e-5.
        /// </summary>
        public static double SeebeckCoeff(double dTemp)
        {

            double dTemp2 = dTemp * dTemp;
            double dTemp3 = dTemp2 * dTemp;
            double dTemp4 = dTemp3 * dTemp;
            double dTemp5 = dTemp4 * dTemp;
            double dTemp6 = dTemp5 * dTemp;
            double dTemp7 = dTemp6 * dTemp;
            double dTemp8 = dTemp7 * dTemp;
            double dResult = 1.010589E-21 * dTemp8 - 1.950028E-18 * dTemp7 + 7.821921E-16 * dTemp6 + 6.842575E-13 * dTemp5 - 7.188989E-10 * dTemp4 + 3.204321E-07 * dTemp3 - 1.971599E-04 * dTemp2 + 1.084656E-01 * dTemp + 5.845486E+01;
            return dResult / MicroVoltsPerVolt;
        }

        /// <summary>
        /// Same eighth-degree form as SeebeckCoeff with coefficients carried to fewer digits,
        /// giving 5.8455e-5 at 0, so the results differ slightly.
        /// </summary>
        public static double SeebeckCoeffBob(double dTemp)
        {

            double dTemp2 = dTemp * dTemp;
            double dTemp3 = dTemp2 * dTemp;
            double dTemp4 = dTemp3 * dTemp;
            double dTemp5 = dTemp4 * dTemp;
            double dTemp6 = dTemp5 * dTemp;
            double dTemp7 = dTemp6 * dTemp;
            double dTemp8 = dTemp7 * dTemp;
            double dResult = 1.0106E-21 * dTemp8 - 1.950E-18 * dTemp7 + 7.8219E-16 * dTemp6 + 6.8426E-13 * dTemp5 - 7.189E-10 * dTemp4 + 3.2043E-07 * dTemp3 - 1.9716E-04 * dTemp2 + 1.0846E-01 * dTemp + 5.8455E+01;
            return dResult / MicroVoltsPerVolt;
        }

        /// <summary>
        /// Eighth-degree polynomial in T, returned without scaling; at T 0 it gives 717.4767.
        /// </summary>
        public static double SapphireCp(double T)
        {
            double T2 = T * T;
            double T3 = T2 * T;
            double T4 = T3 * T;
            double T5 = T4 * T;
            double T6 = T5 * T;
            double T7 = T6 * T;
            double T8 = T7 * T;
            double dResult = 4.763424E-20 * T8 - 1.617824E-16 * T7 + 2.151517E-13 * T6 - 1.369222E-10 * T5 + 3.569514E-08 * T4 + 4.862376E-06 * T3 - 6.53447E-03 * T2 + 2.491295E+00 * T + 7.174767E+02;
            return dResult;
        }

        /// <summary>
        /// Fourth-degree polynomial with a constant of 710.0, so at T 0 it gives 710, against
        /// 717.4767 from SapphireCp.
        /// </summary>
        public static double SapphireCpBob(double T)
        {
            double T2 = T * T;
            double T3 = T2 * T;
            double T4 = T3 * T;
            double dResult = -2.273e-09 * T4 + 5.546e-06 * T3 - 5.128e-03 * T2 + 2.3771e+00 * T + 710.0;
            return dResult;
        }


        /// <summary>
        /// Adds 273.15 to dfTemp to get kelvin T and returns c0 + c1·T + c2/T + c3·T² + c4/T²,
        /// continuing up to fourth powers; Ttmp carries T^k so that each coefficient pair reuses
        /// one power.
        /// </summary>
        public static double CalculateSdtHeatCapacity(double dfTemp)
        {
            double Ttmp = 1;
            double dfCp = _sdtHeatCapacityCoefficients[0];

            dfTemp += 273.15;
            Ttmp *= dfTemp;
            dfCp += _sdtHeatCapacityCoefficients[1] * Ttmp + _sdtHeatCapacityCoefficients[2] / Ttmp;

            Ttmp *= dfTemp;
            dfCp += _sdtHeatCapacityCoefficients[3] * Ttmp + _sdtHeatCapacityCoefficients[4] / Ttmp;

            Ttmp *= dfTemp;
            dfCp += _sdtHeatCapacityCoefficients[5] * Ttmp + _sdtHeatCapacityCoefficients[6] / Ttmp;

            Ttmp *= dfTemp;
            dfCp += _sdtHeatCapacityCoefficients[7] * Ttmp + _sdtHeatCapacityCoefficients[8] / Ttmp;
            return dfCp;
        }

        /// <summary>
        /// Reads count values of variable id starting at pointNumber and averages only the non-NaN
        /// ones, so 2, NaN, 4 gives 3. If every value is NaN, n stays 0 and 0/0 yields NaN.
        /// </summary>
        public static double AverageRange(ResultsMatrix rm, Guid id, int pointNumber, int count)
        {
            double[] arr = rm.GetDoubles(rm.GetVariableIndex(id), pointNumber, count, true);
            double avg = 0;
            int n = 0;
            for (int i = 0; i < count; i++)
            {
                if (!double.IsNaN(arr[i]))
                {
                    avg += arr[i];
                    n++;
                }
            }
            return avg / (double)n;
        }

        /// <summary>
        /// Paired tables with 21 entries each: AlCp[i] is the value at AlCpTemp[i], and the
        /// temperatures ascend.
        /// </summary>
        static readonly double[] AlCpTemp = new double[] { -193.0, -173.0, -123.0, -113.0, -103.0, -93.0, -73.0, -63.0, -53.0, -43.0, -33.0, -23.0, -13.0, 7.0, 17.0, 27.0, 127.0, 227.0, 327.0, 427.0, 527.0 };
        static readonly double[] AlCp = new double[] { 357.0, 481.0, 686.8, 715.5, 740.9, 763.3, 800.2, 814.5, 828.1, 840.5, 851.7, 862.1, 871.7, 888.6, 893.7, 904.0, 955.0, 1000.0, 1042.0, 1085.0, 1143.0 };
        /// <summary>
        /// Built on the first AluminumSpecificHeat call and reused on later calls.
        /// </summary>
        private static CubicSpline alCpSpline = null;
        public static double AluminumSpecificHeat(double Temp)
        {
            if (alCpSpline == null)
            {
                // Column 0 holds temperature and column 1 the value; the spline is built with
                // column 0 as x and column 1 as y.
                TAMatrix mm = new TAMatrix(AlCpTemp.Length, 2);
                for (int i = 0; i < AlCpTemp.Length; i++)
                {
                    mm[i, 0] = AlCpTemp[i];
                    mm[i, 1] = AlCp[i];
                }
                alCpSpline = new CubicSpline(mm, 0, 1);
            }

            return alCpSpline.Interpolate(Temp);
        }


        /// <summary>
        /// Writes each limit, input and output parameter's short name and scalar to the trace, plus
        /// each input data type; a null scalar prints as an empty string.
        /// </summary>
        public static void dumpStep(AnalysisStep step)
        {
            foreach (var p in step.LimitParameters)
                System.Diagnostics.Trace.WriteLine("LimitParameter: " + p.ShortName + " " + p.Scalar?.ToString());
            foreach (var p in step.InputParameters)
                System.Diagnostics.Trace.WriteLine("InputParameter: " + p.ShortName + " " + p.Scalar?.ToString());
            foreach (var p in step.InputData)
                System.Diagnostics.Trace.WriteLine("InputData: " + p.Type.ToString());
            foreach (var p in step.OutputParameters)
                System.Diagnostics.Trace.WriteLine("OutputParameter: " + p.ShortName + " " + p.Scalar?.ToString());
        }
        #endregion

        #region DUMP VARIABLE INFORMATION
        /// <summary>
        /// Lists every variable id in the zone's matrix with its type and name, and reports ids
        /// that VariablesManager cannot resolve.
        /// </summary>
        public static void DumpVariables(IResultsZone z)
        {
            ResultsMatrix m = z.Matrix;
            List<Guid> g = m.GetVariables();
            foreach (Guid g1 in g)
            {
                Variable v = VariablesManager.Instance.FindVariable(g1);
                if (v == null)
                    System.Diagnostics.Trace.WriteLine("Missing variable: " + g1.ToString());
                else
                    System.Diagnostics.Trace.WriteLine("Variable: <" + v.TypeId + "> name: <" + v.Name + ">");
            }
        }
        #endregion

        #region CSV WRITE
        /// <summary>
        /// Overwrites the file with one line per point, with columns in colInd order, followed by
        /// one blank line. Any exception, such as an unwritable path, makes it return false instead
        /// of throwing.
        /// </summary>
        public static bool WriteCSVFile(ResultsMatrix rm, string fileName, List<int> colInd)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    StringBuilder sb = new StringBuilder();
                    for (int j1 = 0; j1 < rm.PointCount; j1++)
                    {
                        for (int k1 = 0; k1 < colInd.Count; k1++)
                        {
                            double d = rm.GetDouble(colInd[k1], j1);
                            // Each row ends with a trailing ", " after the last column; the values
                            // use G8 in the invariant culture.
                            sb.Append(d.ToString("G8", CultureInfo.InvariantCulture) + ", ");
                        }
                        sw.WriteLine(sb.ToString());
                        // Clearing lets the next row reuse the builder from empty.
                        sb.Clear();
                    }
                    sw.WriteLine();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion
        #region FINDING CALIBRATION ZONE INFORMATION

        /// <summary>
        /// A zone needs more than this many rows after NaN removal, so at least 101.
        /// </summary>
        public const int MinCalibrationPoints = 100;

        /// <summary>
        /// Scans the zones in order and returns the index of the first one meeting all of these
        /// conditions on its time and temperature data after NaN rows are removed: more than 100
        /// rows, a time span over 100 and a temperature change over 10 in either direction. Returns
        /// -1 when no zone matches.
        /// </summary>
        public static int FindRampZoneIndex(IResultsFile rf)
        {
            // find best indexed ramp or mod ramp zone
            // return -1 if none found
            List<Guid> ramp_vars = new List<Guid>
                {
                    VariableConstants.ExperimentTimeSeconds,
                    VariableConstants.Temperature,
                };

            int maxCalStart = -1;
            for (int zi = 0; zi < rf.Count; zi++)
            {
                List<Guid> vg = rf[zi].Matrix.GetVariables();
                var y = vg.Any(y1 => y1 == VariableConstants.Temperature);
                // The scan stops at the first zone without a temperature variable, so later zones
                // are never examined; at that point maxCalStart is still -1.
                if (!y)
                    return maxCalStart;

                // Two columns in ramp_vars order: column 0 is experiment time, column 1 is
                // temperature.
                TAMatrix m = new TAMatrix(rf[zi].Matrix, ramp_vars, false);
                m.RemoveNaN();
                int np = m.RowCount;
                if (np > MinCalibrationPoints)
                {
                    double dt = m[np - 1, 0] - m[0, 0];
                    // The absolute value lets falling temperatures qualify too: time 0 to 600 with
                    // temperature 200 to 150 gives dt 600 and dT 50, which passes.
                    double dT = Math.Abs(m[np - 1, 1] - m[0, 1]);
                    if (dt > 100.0 && dT > 10.0)
                    {
                        maxCalStart = zi;
                        break;
                    }
                }
            }

            return maxCalStart;
        }
        #endregion
    }
}
