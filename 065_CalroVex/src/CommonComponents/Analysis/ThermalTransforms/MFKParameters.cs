/*
 * Holds the settings for an MFK kinetics run: the conversion window, the interval count, which
 * zone kinds to create, and the heating-rate and temperature ranges found in the source data.
 * InitFromFiles fills the ranges by fitting a straight line of temperature against reaction time
 * in one ramp zone per file. Its slopes become SourceRates, the smallest and largest become
 * RateMin and RateMax, and the temperature extremes become TempMin and TempMax. IsInit turns true
 * only once at least one file supplies a matching zone.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public class MFKParameters
    {
        public MFKParameters()
        {
            LowerConversion = 0.1;
            UpperConversion = 0.9;
            NumIntervals = 20;

            CreateTempZones = false;
            CreateSourceZones = true;
            CreateRateZones = false;

            TempIncrement = 10.0;
            RateIncrement = 5.0;
            RateIncrementMin = 1.0;
            // This overwrites the 5.0 set above, so RateIncrement starts as RateIncrementMin /
            // 60.0, about 0.0167.
            RateIncrement = RateIncrementMin / 60.0;
            IsInit = false;
            SourceRates = new List<double>();
        }

        public bool InitFromFiles(List<IResultsFile> results, AnalysisThermalRampType sourceType)
        {
            bool initOk = false;
            // MaxValue and MinValue act as sentinels that the first real slope and temperature
            // replace, so after a call with no matching zone they are left at these extremes.
            this.RateMin = double.MaxValue;
            this.RateMax = double.MinValue;
            this.TempMin = double.MaxValue;
            this.TempMax = double.MinValue;

            this.RampType = sourceType;

            // SourceRates gets one slope for each file that has a matching zone, in file order, so
            // files without one leave no gap.
            SourceRates.Clear();

            foreach (IResultsFile rf in results)
            {
                IResultsZone rz = analysisHelper.FindProcRamp(rf, InstrumentGeneral.ProcedureType.Analysis, (int)RampType, true);
                if (rz != null)
                {
                    initOk = true;
                    TAMatrix analyzerMatrix = new TAMatrix(rz.Matrix, AnalysisThermalVariableConstants.ReactionTime, VariableConstants.Temperature);
                    // Columns 0 and 1 are reaction time and temperature, in the order chosen on
                    // the line above, so the slope is the heating rate in temperature per time
                    // unit.
                    Statistics statTemp = new Statistics(analyzerMatrix, 0, 1);
                    double slope = statTemp.Slope;
                    SourceRates.Add(slope);
                    if (slope < RateMin) RateMin = slope;
                    if (slope > RateMax) RateMax = slope;
                    double temp = analyzerMatrix[1].Min;
                    if (temp < TempMin) TempMin = temp;
                    double temp2 = analyzerMatrix[1].Max;
                    if (temp2 > TempMax) TempMax = temp2;
                }
            }

            if (initOk)
            {
                // Dividing by 1/60 multiplies by 60, and the result is rounded to tenths: a slope
                // of 0.0833 gives 4.998, which rounds to 5.0.
                RateMinutesMin = Math.Round(this.RateMin / (1.0 / 60.0) * 10.0) / 10.0;
                RateMinutesMax = Math.Round(this.RateMax / (1.0 / 60.0) * 10.0) / 10.0;

                TempRangeString = string.Format(Properties.Resources.KineticsConversionTransformFormTempRangeString, analysisHelper.BuildTemperatureLabel(TempMin), analysisHelper.BuildTemperatureLabel(TempMax));
                RateRangeString = string.Format(Properties.Resources.KineticsConversionTransformFormTempRangeString, analysisHelper.BuildHeatingRateLabel(this.RateMin), analysisHelper.BuildHeatingRateLabel(this.RateMax));
                IsInit = true;
                return true;
            }
            else
                return false;
        }

        public bool IsInit { get; set; }

        public string TempRangeString { get; set; }
        public string RateRangeString { get; set; }

        public bool CreateTempZones { get; set; }
        public bool CreateRateZones { get; set; }
        public bool CreateSourceZones { get; set; }

        public double LowerConversion { get; set; }
        public double UpperConversion { get; set; }
        public int NumIntervals { get; set; }

        public double TempMax { get; set; }
        public double TempMin { get; set; }

        public double RateMax { get; set; }
        public double RateMin { get; set; }

        public double RateMinutesMax { get; set; }
        public double RateMinutesMin { get; set; }

        public double TempIncrement { get; set; }
        public double RateIncrement { get; set; }
        public double RateIncrementMin { get; set; }

        public List<double> SourceRates { get; set; }

        public AnalysisThermalRampType RampType { get; set; }
    }

}
