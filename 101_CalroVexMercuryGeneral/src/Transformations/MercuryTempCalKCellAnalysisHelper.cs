/*
 * Works out a temperature window for a temperature or K-cell calibration run, then measures the
 * transition's onset, enthalpy and endset inside that window. CreateFileAnalysisObject builds the
 * summary for one file and sets LeftTemp and RightTemp from the standard's temperature, the pan
 * type, the instrument and the procedure's first equilibrate and ramp segments. GetTempOnset and
 * GetEnthalpyAndTempOnset read those fields as they stand, so the window must be set first.
 * GetEndsetTemp and GetTgaMeltOnsetTemp recompute the fields from the curve through
 * CalculateEndpoints and overwrite any earlier window. Every measurement uses the file's last zone
 * and turns an exception into NaN.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Utils;
using SortOrder = System.Windows.Forms.SortOrder;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.MercuryCommonTestService.Model;

namespace CalroVex.Mercury.General.Transformations
{
    public partial class MercuryTempCalKCellAnalysisHelper
    {
        /// <summary>
        /// Offsets in degrees from the standard's temperature for the default window. The window
        /// starts 14 below, or 10 below on the coin-cell DSC model, and ends 16 above, or 36 above
        /// on SDT.
        /// </summary>
        protected const double TempOnsetLeftDef = 14;
        protected const double TempOnsetLeftDefCoinCell = 10;
        protected const double TempOnsetRightDef = 16;
        protected const double TempOnsetRightDefSdt = 36;
        /// <summary>
        /// The value is 180 seconds; multiplied by the ramp rate in degrees per second, it gives
        /// the temperature the ramp reaches after that time.
        /// </summary>
        protected const double MinTimeBeforeLowerOffset = 3 * 60;
        /// <summary>
        /// In degrees per second, which is 3 per minute; only ramps this slow or slower let the
        /// ramp-start limit raise LeftTemp.
        /// </summary>
        protected const double MaxHeatingRateMinTime = 0.05;
        protected const int MinCalibrationPoints = 100;

        /// <summary>
        /// Window shared by all methods of the class, and each call that sets it replaces the
        /// previous one. RightTemp2 is set only by CalculateEndpoints and read only by
        /// GetEndsetTemp.
        /// </summary>
        public double LeftTemp;
        public double RightTemp;
        public double RightTemp2;
        public TempCalKCellAnalysis CreateFileAnalysisObject(ResultsFileMercury rf)
        {
            TempCalKCellAnalysis summary = new TempCalKCellAnalysis();
            MercuryCommonTestService.ITest testObject = rf.TestObject;
            if (testObject ==null)
            {
                // Without a test object the summary comes back with no standard, and LeftTemp and
                // RightTemp keep their previous values. A standard that is not a K-cell standard
                // returns null instead.
                return summary;
            }
            summary.Standard = testObject.Standard as MercuryTemperatureKCellStandard;
            if (summary.Standard == null)
            {
                return null;
            }
            summary.ResultFileProcedureGuid = new Guid(rf.Metadata["procedureGUID"]);
            summary.ApplyTempOffset = true;
            // The temperature offset applies except for a K-cell calibration on SDT; the K-cell
            // correction applies only to the K-cell calibration type.
            if (testObject.TestType == MercuryProcedureType.TemperatureCalKCellType)
            {
                summary.ApplyKCell = true;
                if (testObject.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.MercurySdt)
                {
                    summary.ApplyTempOffset = false;
                }
            }

            // rampRate is in degrees per second. Example: starting at 150 with a ramp of 3 °C/min
            // gives 0.05 °C/s, so the limit is 150 + 0.05 × 180 = 159.
            double rampRate = GetRampRate(rf);
            //Whenever we are ramping from ambient below 180 seconds
            double rampStartTimeLimit = GetStartTemp(rf) + (rampRate * MinTimeBeforeLowerOffset);
            MercuryPanTypesEnum panType = default(MercuryPanTypesEnum);
            // When parsing fails or the sample is not thermal, panType keeps the enum's default
            // value, so the check below takes the non-coin-cell branch.
            if (rf.Sample is SampleThermal)
            {
                Enum.TryParse(((SampleThermal)rf.Sample).PanTypeId, out panType);
            }
            // Coin-cell pans use the ramp from that limit up to the ramp's final temperature.
            if (panType == MercuryPanTypesEnum.CoinCell)
            {
                LeftTemp = rampStartTimeLimit;
                RightTemp = GetRampStopTemp(rf);
            }
            else
            {
                LeftTemp = summary.Standard.UserTemperature - (testObject.InstrumentService.Cortex.Model == MercuryInstrumentModels.COINCELLDSC ? TempOnsetLeftDefCoinCell : TempOnsetLeftDef);
                // Example: a standard at 160 gives LeftTemp 146. A limit of 159 at 0.05 °C/s is
                // higher, so LeftTemp moves up to 159.
                if (rampStartTimeLimit > LeftTemp && rampRate <= MaxHeatingRateMinTime)
                {
                    LeftTemp = rampStartTimeLimit;
                }

                if (testObject.InstrumentService.Cortex.Model == MercuryInstrumentModels.Cygnus_1000_Coin_Cell)
                {
                    RightTemp = CoinCellTemperatureCalLimits.GetAnalysisRightLimitC(summary.Standard.UserTemperature, rampRate, panType);
                }
                else
                {
                    // Example: a standard at 160 gives RightTemp 176, or 196 on SDT.
                    RightTemp = summary.Standard.UserTemperature + (testObject.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.MercurySdt ? TempOnsetRightDefSdt : TempOnsetRightDef);
                }
            }
            MainAppNotify.NotifyDialogDebug("Auto Analysis Left Temp = " + LeftTemp, null);
            MainAppNotify.NotifyDialogDebug("Auto Analysis Right Temp = " + RightTemp, null);

            if (rf.Sample is SampleThermal)
            {
                summary.SampleSize = (float)(((SampleThermal)rf.Sample).SampleSize*1000000);
            }
            return summary;
        }

        public static double GetRampRate(ResultsFileMercury rf)
        {
            var test = rf.TestObject;
            if (test == null)
            {
                return 0;
            }
            // First throws when the procedure has no ramp segment. The rate is the first ramp's
            // DegreesPerMinute divided by 60, so 10 °C/min gives about 0.167.
            var ramp = test.Procedure.Segments.First(x => x.Type == MercuryCommonTestService.Enums.SegmentType.Ramp) as RampSegment;
            return (((ramp).InstrumentItemSegment as MercuryRampSegment).DegreesPerMinute) / 60;
        }

        /// <summary>
        /// The first equilibrate segment's temperature, the temperature the ramp starts from. The
        /// same null and exception rules apply as in GetRampRate.
        /// </summary>
        public static double GetStartTemp(ResultsFileMercury rf)
        {
            var test = rf.TestObject;
            if (test == null)
            {
                return 0;
            }
            var equilibrate = test.Procedure.Segments.First(x => x.Type == MercuryCommonTestService.Enums.SegmentType.Equilibrate);
            return ((equilibrate.InstrumentItemSegment as MercuryEquilibrateSegment).EquilibrateTemperature);
        }

        public static double GetRampStopTemp(ResultsFileMercury rf)
        {
            var test = rf.TestObject;
            if (test == null)
            {
                return 0;
            }
            var ramp = test.Procedure.Segments.First(x => x.Type == MercuryCommonTestService.Enums.SegmentType.Ramp) as RampSegment;
            return (((ramp).InstrumentItemSegment as MercuryRampSegment).FinalTemperature);
        }

        public float GetTempOnset(IResultsFile rf,
            Guid yVariable, Guid xVariable, bool usePeakMin = false)
        {
            try
            {
                // Uses the file's last zone and the current LeftTemp and RightTemp.
                return (float)AnalysisUtils.CalculateSdtMeltPtTemperature(rf[rf.Count - 1], yVariable, xVariable, LeftTemp, RightTemp, usePeakMin);
            }
            catch (Exception)
            {
                return float.NaN;
            }
        }

        public TempKcellAnalysisResult GetEnthalpyAndTempOnset(IResultsFile rf, Guid yVariable, Guid xVariable)
        {
            float enthalpy;
            float onsetX;
            float slope;

            try
            {
                // CalculateEnthalpy writes its results into the last zone's scalar pool, and the
                // three values are read back from there. The enthalpy is taken as an absolute
                // value, and each value passes through a string in the current culture before
                // becoming a float.
                AnalysisUtils.CalculateEnthalpy(rf[rf.Count - 1], yVariable, xVariable, LeftTemp, RightTemp);
                enthalpy = float.Parse(Math.Abs(rf[rf.Count - 1].ScalarPool[ScalarIds.EnthalpyNormalized].GetNumericValue()).ToString(CultureInfo.CurrentCulture));
                onsetX = float.Parse(rf[rf.Count - 1].ScalarPool[AnalysisScalarIds.OnsetX].GetNumericValue().ToString(CultureInfo.CurrentCulture));
                slope = float.Parse(rf[rf.Count - 1].ScalarPool[ScalarIds.OnsetCalSlope].GetNumericValue().ToString(CultureInfo.CurrentCulture));
            }
            catch (Exception)
            {
                // If any step throws, all three values become NaN together, even ones already
                // read.
                onsetX = float.NaN;
                enthalpy = float.NaN;
                slope = float.NaN;
            }
            // Dividing by 1000 turns 25000 into 25; NaN stays NaN.
            return new TempKcellAnalysisResult(onsetX, enthalpy / 1000, slope);
        }


        public double GetEndsetTemp(IResultsFile rf, Guid yVariable, Guid xVariable, float standardTemp, bool invertDerivative = true)
        {
            try
            {
                CalculateEndpoints(yVariable, xVariable, standardTemp, rf[rf.Count - 1], invertDerivative);
                return AnalysisUtils.CalculateCuriePtTemperature(rf[rf.Count - 1], yVariable, xVariable, LeftTemp, RightTemp, RightTemp2);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        public double GetTgaMeltOnsetTemp(IResultsFile rf, Guid yVariable, Guid xVariable, float standardTemp)
        {
            try
            {
                // CalculateEndpointsOnset sets LeftTemp/RightTemp for the TGA melt calculation.
                CalculateEndpointsOnset(yVariable, xVariable, standardTemp, rf[rf.Count - 1]);
                return AnalysisUtils.CalculateTgaMeltPtTemperature(rf[rf.Count - 1], yVariable, xVariable, LeftTemp, RightTemp);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// The onset window of the TGA melt: the window CalculateEndpoints finds with the derivative
        /// inverted, as ValidateCurie's onset end points take it.
        /// </summary>
        private void CalculateEndpointsOnset(Guid yVariable, Guid xVariable, float standardTemp, IResultsZone rz)
        {
            CalculateEndpoints(yVariable, xVariable, standardTemp, rz, true);
        }

        private void CalculateEndpoints(Guid yVariable, Guid xVariable, float standardTemp, IResultsZone rz, bool invertDerivative = true)
        {
            double temp = (double)standardTemp;
            // Time, the x variable, the y variable and two empty entries go to CuriePtMatrix in
            // this order.
            List<Guid> variables = new List<Guid>();
            variables.Add(VariableConstants.ExperimentTimeSeconds);
            variables.Add(xVariable);
            variables.Add(yVariable);
            variables.Add(Guid.Empty);
            variables.Add(Guid.Empty);

            CuriePtMatrix matrix = new CuriePtMatrix(rz.Matrix, variables, temp, invertDerivative);
            double endOffsetTemp;
            double slopeLimit;
            // If the matrix finds no slope limit with 0.012, the window ends fall back to fixed
            // steps above the standard: a standard of 358 gives RightTemp 368 and RightTemp2 378.
            if (!matrix.GetTempLimitSlopeLimit(out slopeLimit, out endOffsetTemp, 0.012))
            {
                slopeLimit = temp + TempOnsetLeftDefCoinCell;
                endOffsetTemp = slopeLimit + TempOnsetLeftDefCoinCell;
            }
            // LeftTemp comes from the matrix whether or not the fallback was used.
            LeftTemp = matrix.GetTempStart();
            RightTemp = slopeLimit;
            RightTemp2 = endOffsetTemp;
        }
    }
}
