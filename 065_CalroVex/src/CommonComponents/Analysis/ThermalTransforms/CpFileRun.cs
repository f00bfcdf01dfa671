/*
 * Classifies one results file for a heat-capacity calculation and pulls from it the data that
 * calculation needs. The constructor runs processFile. It finds the first heating or cooling ramp
 * zone that directly follows an isothermal zone, records that zone's temperature span and heating
 * rate, and sets Status. When Status is Valid, it also sets RunType: baseline if the sample mass
 * is zero, sapphire if the file name matches, sample otherwise. BuildSplineMatrix later fits heat
 * flow and smoothed heating rate against temperature for the chosen zone. The static helpers check
 * that a set holds one run of each type and derive the shared temperature window and mean heating
 * rate.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.Variables;

#endregion

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    class CpFileRun
    {
        #region enums
        /// <summary>
        /// Outcome of processFile. Once a file is given, ZoneFormat is the default and stays set if
        /// no isothermal-then-ramp pair is found.
        /// </summary>
        internal enum CpStatusCode
        {
            None = 0,
            Valid,
            Null,               // no file, at startup or when clicking no file
            ZoneFormat,         // wrong number of zones
            MissingVariables    // zone oe has missing type(s) 
        }

        /// <summary>
        /// Per-zone class used while scanning. A zone whose data cannot be fitted is None, which
        /// breaks an isothermal-then-ramp sequence.
        /// </summary>
        enum zoneType
        {
            None = 0,
            Iso,
            Ramp
        }
        #endregion

        #region constants
        /// <summary>
        /// Column positions in a TAMatrix built from cpVarIds, which follow that list's order.
        /// heatRateInd is the extra column that BuildSplineMatrix appends.
        /// </summary>
        const int timeInd = 0, tempInd = 1, heatInd = 2, heatRateInd = 3;
        /// <summary>
        /// The rate is in degrees per second, so 0.5 / 60 = 0.008333. Fitted slopes at or above
        /// this in magnitude count as a ramp.
        /// </summary>
        const double minHeatingRate = 0.00833333333333333333;   // 0.5 deg/min
        const double smoothingWindow = 20;                      // seconds
        /// <summary>
        /// A fraction of the mean rate. GetHeatingRate needs (max - min) / |mean| below 0.02.
        /// </summary>
        const double maxRange = 0.02;                           // 2% tollerance in heating rate
        #endregion

        #region members
        /// <summary>
        /// The order of these ids fixes timeInd, tempInd and heatInd.
        /// </summary>
        List<Guid> cpVarIds = new List<Guid>()
            { VariableConstants.ExperimentTimeSeconds, VariableConstants.Temperature, VariableConstants.HeatFlow };
        #endregion

        #region contructors

        internal CpFileRun(IResultsFile rf)
        {
            // Set before processFile, which only overwrites it when a valid ramp zone is found. -1
            // therefore marks "no usable zone" for BuildSplineMatrix.
            RampZoneInd = -1;
            processFile(rf);

            System.Diagnostics.Trace.WriteLine("  Procssed:" + this?.ToString());
        }
        #endregion

        #region public properties
        internal IResultsFile Results { get; private set; }
        internal CpRunType RunType { get; private set; }
        internal CpStatusCode Status { get; private set; }

        internal double HeatingRate { get; private set; }
        internal double MaxTemp { get; private set; }
        internal double MinTemp { get; private set; }
        internal double SampleMass { get; private set; }


        internal string FileName { get; private set; }
        internal string SampleName { get; private set; }

        internal int RampZoneInd { get; private set; }


        /// <summary>
        /// Rounds MinTemp and MaxTemp to whole degrees and formats them and HeatingRate in the
        /// user's current display units.
        /// </summary>
        public string ToolTipStr
        {
            get
            {
                IVariablePreferences varPrefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

                Variable tempVar = VariablesManager.Instance.FindVariable(VariableConstants.Temperature);
                string minStr = tempVar.Format(Math.Round(MinTemp), varPrefs, null, true);
                string maxStr = tempVar.Format(Math.Round(MaxTemp), varPrefs, null, true);
                string tUnits = tempVar.GetCurrentUnits(varPrefs, null);

                Variable rampVar = VariablesManager.Instance.FindVariable(VariableConstants.HeatingRate);
                string hrStr = rampVar.Format(HeatingRate, varPrefs, null, false);
                string hrUnits = rampVar.GetCurrentUnits(varPrefs, null);

                string ttip = String.Format("{0} - {1} {2}, {3} {4}", minStr, maxStr, tUnits, hrStr, hrUnits);
                return ttip;
            }
        }
        #endregion

        #region operations
        /// <summary>
        /// Returns false when there is no valid ramp zone or when the time-temperature spline
        /// fails. Otherwise it returns both splines keyed on temperature.
        /// </summary>
        public bool BuildSplineMatrix(out CubicSpline csHeatFlow, out CubicSpline csRampRate)
        {
            csHeatFlow = null;
            csRampRate = null;

            if (RampZoneInd != -1 && Status == CpStatusCode.Valid)
            {
                ResultsMatrix rm = (Results[RampZoneInd] as IResultsZoneMain).Matrix;
                TAMatrix mat = new TAMatrix(rm, cpVarIds, true);

                // Appends an empty column at heatRateInd to hold the per-row temperature
                // derivative.
                mat.ColumnCount = mat.ColumnCount + 1;      // rate
                // Temperature is forced monotonic before splining it against time, so the
                // derivative, which is the actual ramp rate at each row, is well behaved.
                analysisHelper.MakeMonotonic(mat, tempInd);
                CubicSpline csTimeTemp = new CubicSpline(mat, timeInd, tempInd);

                if (csTimeTemp.Succeeded)
                {
                    TAVector derivs = csTimeTemp.Derivatives;
                    for (int ind=0; ind < mat.RowCount; ind++)
                        mat[ind, heatRateInd] = derivs[ind];
                    // If the time-temperature spline fails, no output splines are built.
                    mat.FFTSmooth(heatRateInd, smoothingWindow);
                }
                else
                    return false;

                // Sorts a copy by temperature so both splines can be indexed by temperature; mat
                // itself keeps its time order.
                TAMatrix matTempSortable = new TAMatrix(mat);
                matTempSortable.Sort(tempInd);
                csRampRate = new CubicSpline(matTempSortable, tempInd, heatRateInd);
                csHeatFlow = new CubicSpline(matTempSortable, tempInd, heatInd);
            }

            bool ret = (csHeatFlow != null && csRampRate != null);
            return ret;
        }

        #endregion

        #region methods
        /// <summary>
        /// Order matters: Results must be assigned before sampleMass reads it. Status starts as
        /// ZoneFormat and only changes inside the zone loop.
        /// </summary>
        void processFile(IResultsFile rf)
        {
            if (rf == null)
                Status = CpStatusCode.Null;
            else
            {
                Status = CpStatusCode.ZoneFormat;

                Results = rf;
                FileName = rf.FullFileName;
                SampleName = Path.GetFileNameWithoutExtension(FileName);
                SampleMass = sampleMass();

                zoneType last = zoneType.None;
                RunType = CpRunType.None;
                // At least two zones are needed, because a ramp must follow an isothermal zone.
                if (rf.Count > 1)
                {
                    // step through the zones
                    int ind = 0;
                    foreach (IResultsZone zone in rf)
                    {
                        double maxTemp, minTemp, heatingRate;
                        zoneType f;
                        if (findTempRange((zone as IResultsZoneMain).Matrix, out maxTemp, out minTemp, out heatingRate))
                        {
                            // The absolute value lets cooling ramps qualify too. For example,
                            // 0.0167 °/s (1 °/min) is a Ramp, while 0.005 °/s is Iso.
                            if (Math.Abs(heatingRate) >= minHeatingRate)
                            {
                                f = zoneType.Ramp;
                                // The first ramp directly after an isothermal zone ends the search
                                // through the break, whether or not it has the needed variables.
                                if (last == zoneType.Iso)
                                {
                                    if ((zone as IResultsZoneMain).Matrix.ContainsVariables(cpVarIds))
                                    {
                                        RampZoneInd = ind;

                                        MaxTemp = maxTemp;
                                        MinTemp = minTemp;
                                        HeatingRate = heatingRate;
                                        Status = CpStatusCode.Valid;
                                    }
                                    else
                                        Status = CpStatusCode.MissingVariables;
                                    break;
                                }
                            }
                            else
                                f = zoneType.Iso;
                        }
                        else
                            f = zoneType.None;
                        ind++;
                        last = f;
                    }
                }

                if (Status == CpStatusCode.Valid)
                {
                    // A NaN mass (no sample or no size scalar) falls through to Sample. A mass of
                    // 0 gives Baseline. A nonzero mass with a matching name gives Sapphire.
                    if (!double.IsNaN(SampleMass) && SampleMass == 0)
                        RunType = CpRunType.Baseline;
                    else if (!double.IsNaN(SampleMass) && SampleMass != 0 && IsSapphireName(Results))
                        RunType = CpRunType.Sapphire;
                    else
                        RunType = CpRunType.Sample;
                }
            }
        }

        /// <summary>
        /// Returns false with NaN outputs when the zone lacks the time, temperature and heat flow
        /// variables or has no points. Otherwise it drops NaN rows, scans for the temperature
        /// extremes, and takes the polynomial's coefficient at index 1 as the ramp rate.
        /// </summary>
        bool findTempRange(ResultsMatrix rm, out double maxTemp, out double minTemp, out double rampRate)
        {
            if (rm.ContainsVariables(cpVarIds) && rm.PointCount > 0)
            {
                TAMatrix mat = new TAMatrix(rm, cpVarIds, false);
                mat.RemoveNaN();
                Polynomial poly = new Polynomial(mat, timeInd, tempInd, heatInd);

                // If every row was NaN and removed, these seed values come back unchanged as +∞
                // and -∞.
                minTemp = double.PositiveInfinity;
                maxTemp = double.NegativeInfinity;
                for (int ind = 0; ind < mat.RowCount; ind++)
                {
                    double temp = mat[ind, 1];
                    if (temp < minTemp) minTemp = temp;
                    if (temp > maxTemp) maxTemp = temp;
                }
                rampRate = poly.Coefficients[1];

                System.Diagnostics.Trace.WriteLine("  TempRange: " + minTemp + " - " + maxTemp + " rate: " + rampRate + " deg/min: " + (60 * rampRate));

                return true;
            }
            else
            {
                minTemp = maxTemp = rampRate = Double.NaN;
                return false;
            }
        }

        /// <summary>
        /// Reads the sample size scalar and returns NaN when the sample or the scalar is absent.
        /// </summary>
        double sampleMass()
        {
            if (Results.Sample != null && Results.Sample.ScalarPool.ContainsScalar(ScalarIds.ThermalSampleSize))
                return Results.Sample.ScalarPool[ScalarIds.ThermalSampleSize].GetDouble();
            else
                return double.NaN;
        }

        /// <summary>
        /// Matches the file name case-insensitively against the literal "sapphire" and the
        /// localized resource word.
        /// </summary>
        bool IsSapphireName(IResultsFile rf)
        {
            string name = Path.GetFileName(rf.FullFileName).ToLower();
            return (name.Contains("sapphire") || name.Contains(Resources.sapphire.ToLower()));
        }
        #endregion

        #region static methods
        /// <summary>
        /// True only for exactly one sample, one sapphire and one baseline run. Runs of type None
        /// are not counted, so they do not fail the check.
        /// </summary>
        public static bool ValidRunSet(List<CpFileRun> cpRunSet)
        {
            int samples = 0, sapphire = 0, baselines = 0;
            foreach (var run in cpRunSet)
            {
                switch (run.RunType)
                {
                    case CpRunType.Sample:
                        samples++;
                        break;
                    case CpRunType.Baseline:
                        baselines++;
                        break;
                    case CpRunType.Sapphire:
                        sapphire++;
                        break;
                }
            }
            return (samples == 1 && sapphire == 1 && baselines == 1);
        }

        /// <summary>
        /// Takes the overlap of all runs: the largest minimum and the smallest maximum. For
        /// example, 20–300, 25–310 and 18–290 give 25–290. Returns false when the runs do not
        /// overlap.
        /// </summary>
        public static bool GetTempRange(List<CpFileRun> runs, out double minTemp, out double maxTemp)
        {
            if (!ValidRunSet(runs))
            {
                minTemp = maxTemp = Double.NaN;
                return false;
            }
            else
            {
                minTemp = Double.NegativeInfinity;
                maxTemp = Double.PositiveInfinity;

                foreach (var run in runs)
                {
                    if (run.MinTemp > minTemp) minTemp = run.MinTemp;
                    if (run.MaxTemp < maxTemp) maxTemp = run.MaxTemp;
                }
                if (minTemp > maxTemp)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Every run's rate is averaged. For example, 0.1667, 0.1670 and 0.1665 give a mean of
        /// about 0.16673 and a spread of 0.0005 / 0.16673 ≈ 0.003, which is below 0.02, so the
        /// result is true.
        /// </summary>
        public static bool GetHeatingRate(List<CpFileRun> runs, out double heatingRate)
        {
            if (!ValidRunSet(runs))
            {
                heatingRate = Double.NaN;
                return false;
            }
            else
            {
                List<double> rates = new List<double>();
                foreach (var run in runs)
                    rates.Add(run.HeatingRate);

                heatingRate = rates.Average();
                double range = (rates.Max() - rates.Min()) / Math.Abs(heatingRate);
                return (range < maxRange);
            }
        }

        public override string ToString()
        {
            // The heating rate is scaled by 60 to show per-minute units.
            return FileName + " Type: " + RunType.ToString() + " ( " + MinTemp.ToString() + " - " + MaxTemp.ToString() + " ) " + (HeatingRate * 60.0).ToString() + "[°C/min] " + (SampleMass*1000.0).ToString() + " [g]";
        }
        #endregion
    }
}
