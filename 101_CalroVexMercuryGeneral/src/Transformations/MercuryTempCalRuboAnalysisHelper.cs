using System;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Utils;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonTestService.Enums;

namespace CalroVex.Mercury.General.Transformations
{
    /// <summary>
    /// Helper for Mercury Temperature Calibration file analysis to get the
    /// temperature calibration summary.
    /// Was converted from ExtractTempCalRuboAnalysis
    /// </summary>
    public partial class MercuryTempCalRuboAnalysisHelper
    {
        #region Constants

        /// <summary>
        /// Temperature to add to the set point to get the left temperature
        /// </summary>
        protected const double TempOnsetLeftDef = 14;

        /// <summary>
        /// Temperature to add to the set point to get the right temperature
        /// </summary>
        protected const double TempOnsetRightDef = 16;

        /// <summary>
        /// Temperature to add to the set point to get the right temperature for the SDT
        /// </summary>
        protected const double TempOnsetRightDefSdt = 36;

        /// <summary>
        /// Temerature to add to the start temperature of the run to get the minimum left temperature
        /// </summary>
        protected const double MinTimeBeforeLowerOffset = 3 * 60;

        /// <summary>
        /// Rissing Heating Method
        /// </summary>
        protected const double MaxHeatingRateMinTime = 0.05;

        /// <summary>
        /// Minimum number of points required for calibration
        /// </summary>
        protected const int MinCalibrationPoints = 100;

        #endregion Constants

        #region IExtractionMethod Members

        /// <summary>
        /// Start temperature cache.
        /// </summary>
        protected double StartTemp;
        /// <summary>
        /// Left temperature.
        /// </summary>
        public double LeftTemp;
        /// <summary>
        /// Right temperature.
        /// </summary>
        public double RightTemp;
        /// <summary>
        /// Second right temperature.
        /// </summary>
        public double RightTemp2;

        /// <summary>
        /// Ramp Rate cache.
        /// </summary>
        protected double RampRate;

        /// <summary>
        /// Factory method for creating the data file analysis object.
        /// The function returns an object of type IStaticResiduals that abstracts 
        /// the object used to check the raw calibration data.
        /// </summary>
        /// <param name="rf">ResultFileStatic object that has just been opened</param>
        /// <returns>Interface to main analysis object</returns>
        public TempCalRuboAnalysis CreateFileAnalysisObject(ResultsFileMercury rf)
        {
            TempCalRuboAnalysis analyzedData = new TempCalRuboAnalysis();

            ITest test = rf.TestObject;
            // Without a test, an empty analysis is returned rather than null, with no limits
            // computed.
            if (test == null)
                return analyzedData;

            //Try to resolve Standard from Test
            if (test.Standard != null && test.Standard is MercuryRuboTemperatureStandard)
                analyzedData.Standard = test.Standard as MercuryRuboTemperatureStandard;
            else
                analyzedData.Standard = MercuryRuboTemperatureStandard.DefaultRuboTempCal.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.In);

            // Null is returned only when no indium default standard exists; callers must handle
            // both outcomes.
            if (analyzedData.Standard == null)
                return null;

            // The metadata must hold a valid GUID string under procedureGUID, otherwise the Guid
            // constructor throws.
            analyzedData.ResultFileProcedureGuid = new Guid(rf.Metadata["procedureGUID"]);
            analyzedData.ApplyCurieOffset = true;//Changed for 683...always 

            StartTemp = GetStartTemp(rf);
            RampRate = GetRampRate(rf);

            // The earliest usable left limit is three minutes of ramp after the start, e.g. 25 +
            // 0.05 K/s × 180 s = 34.
            double leftLimitToAdj = StartTemp + RampRate * MinTimeBeforeLowerOffset;   //set left limit

            // The cast assumes every Rubo standard is a KCell standard; any other type throws
            // here.
            LeftTemp = ((MercuryTemperatureKCellStandard)analyzedData.Standard).UserTemperature - TempOnsetLeftDef;
            if (leftLimitToAdj > LeftTemp)
            {
                // The left limit is moved later only at slow ramp rates, 0.05 K/s or below.
                if (RampRate <= MaxHeatingRateMinTime)
                    LeftTemp = leftLimitToAdj;   //Use the left limit
            }

            // SDT instruments get a wider right window, 36 above the user temperature instead of
            // 16.
            RightTemp = (((MercuryTemperatureKCellStandard)analyzedData.Standard).UserTemperature +
                        (((IMercuryInstrumentBase)test.InstrumentService).GetInstrumentType == MercuryInstrumentTypes.Sdt ?
                        TempOnsetRightDefSdt : TempOnsetRightDef));   //"analyzedData.UserTemperature + 16" to get TempOnsetRight
            if (rf.Sample is SampleThermal)
                analyzedData.SampleSize = (float)((rf.Sample as SampleThermal).SampleSize * 1000000.0);
            return analyzedData;
        }

        /// <summary>
        /// Determines the rise rate of the procedure.
        /// </summary>
        /// <param name="rf">The Mercuyr results file.</param>
        /// <returns>The rate at which the heater rises (in K/s).</returns>
        public static double GetRampRate(ResultsFileMercury rf)
        {
            ITest test = rf.TestObject;
            if (test == null)
                return 0;

            //Find the first ramp segment
            var riseSerment = test.Procedure.Segments.First(x => x.Type == SegmentType.Ramp) as RampSegment;
            var mercuryRampSegment = riseSerment.InstrumentItemSegment as MercuryRampSegment;

            // The ramp rate is divided by 60 to turn per-minute into per-second; e.g. 10 per
            // minute gives about 0.167 per second.
            return mercuryRampSegment.DegreesPerMinute / 60.0; //to change minute into second, /60
        }

        /// <summary>
        /// Determines the final temperature of the first ramp of the procedure.
        /// </summary>
        /// <param name="rf">The Mercuyr results file.</param>
        /// <returns>The stop Temp.</returns>
        public static double GetRampStopTemp(ResultsFileMercury rf)
        {
            ITest test = rf.TestObject;
            if (test == null)
                return 0;

            //Find the first ramp segment
            var riseSerment = test.Procedure.Segments.First(x => x.Type == SegmentType.Ramp) as RampSegment;
            var mercuryRampSegment = riseSerment.InstrumentItemSegment as MercuryRampSegment;

            return mercuryRampSegment.FinalTemperature;
        }

        /// <summary>
        /// Determines the temperature the procedure starts its ramp from: the temperature of its
        /// first equilibrate segment.
        /// </summary>
        /// <param name="rf">The Mercury results file.</param>
        /// <returns>The start Temp.</returns>
        public static double GetStartTemp(ResultsFileMercury rf)
        {
            ITest test = rf.TestObject;
            if (test == null)
                return 0;

            //Find the first equilibrate segment
            var equilibrate = test.Procedure.Segments.First(x => x.Type == SegmentType.Equilibrate);
            var mercuryEquilibrateSegment = equilibrate.InstrumentItemSegment as MercuryEquilibrateSegment;

            return mercuryEquilibrateSegment.EquilibrateTemperature;
        }

        /// <summary>
        /// Gets the endset temp for the zone.
        /// </summary>
        /// <param name="rf">The results file.</param>
        /// <param name="zone">The zone.</param>
        /// <param name="yVariable">The Guid for the Y variable.</param>
        /// <param name="xVariable">The Guid for the X variable.</param>
        /// <param name="standardTemp">The standard temp.</param>
        /// <returns>
        /// Returns the endset Temp.
        /// </returns>
        public double GetEndsetTempForZone(IResultsFile rf, int zone, Guid yVariable, Guid xVariable, float standardTemp)
        {
            double curieTemp;
            //Calculate initial endpoints.
            try
            {
                // The limits are found in two passes: rough limits from the ends of the run, then
                // limits placed around the first Curie estimate.
                CalculateInitialEndpoints(VariableConstants.TemperatureRawSignal,
                                          VariableConstants.ExperimentTimeSeconds, rf[zone]);
                MainAppNotify.NotifyNoDialogDebug("Initial endset performing");
                //Use initail endpoints to find endset
                curieTemp = AnalysisUtils.CalculateCuriePtTemperature(rf[zone], yVariable, xVariable, LeftTemp, RightTemp, RightTemp2);
                MainAppNotify.NotifyNoDialogDebug("Endset found as " + curieTemp.ToString());
                //Determine second set of endpoints using the curie temperature
                CalculateEndpoints(VariableConstants.TemperatureRawSignal, VariableConstants.ExperimentTimeSeconds, (float)curieTemp, rf[zone], 180);
                MainAppNotify.NotifyNoDialogDebug("Final endset performing");
                //Use the endpoints to find final curie temperature
                curieTemp = AnalysisUtils.CalculateCuriePtTemperature(rf[zone], yVariable, xVariable, LeftTemp, RightTemp, RightTemp2);
                MainAppNotify.NotifyNoDialogDebug("Endset found as " + curieTemp.ToString());
                // Any earlier Curie comment is removed first, so the zone keeps only one record of
                // the final limits.
                if (rf[zone].GetComments().Any(x => x.Contains("Curie")))
                    rf[zone].RemoveComment(rf[zone].GetComments().IndexOf(rf[zone].GetComments().FirstOrDefault(x => x.Contains("Curie"))));
                // Invariant culture keeps the decimal point fixed, so the comma-separated comment
                // can be read back in any locale.
                rf[zone].AddComment(String.Format("{0},{1},{2},{3}", "Curie", LeftTemp.ToString(CultureInfo.InvariantCulture), RightTemp.ToString(CultureInfo.InvariantCulture), RightTemp2.ToString(CultureInfo.InvariantCulture)));
            }
            catch (Exception)
            {
                // Any failure along the way returns NaN instead of an exception, so callers must
                // check for NaN.
                curieTemp = Double.NaN;
            }
            return curieTemp;
        }

        /// <summary>
        /// Calculates the correct endpoints for the Mercury front end clean algorithm.
        /// </summary>
        /// <param name="yVariable">The target y-variable.</param>
        /// <param name="xVariable">The target x-variable.</param>
        /// <param name="rangeMidPointTemperature">The range mid point temperature.</param>
        /// <param name="rz">The results zone holding the data.</param>
        /// <param name="secondWindowAroundTemp">The temperature to use to start the initial analysis search.</param>
        private void CalculateEndpoints(Guid yVariable, Guid xVariable, float rangeMidPointTemperature, IResultsZone rz, int secondWindowAroundTemp)
        {
            TAMatrix transitionMatrix = new TAMatrix(rz.Matrix, xVariable, yVariable);  //TAUnit matrix used for getting the interpolated temperatures.
            //Find the temperature index.
            double curieIndex = transitionMatrix.LinearInterpolate(1, 0, rangeMidPointTemperature, true);

            //Figure out the end points.
            TAMatrix fullResMatrix = new TAMatrix(rz.Matrix, xVariable, yVariable);  //TAUnit matrix used for getting the interpolated temperatures.
            double firstValue = 0.0;
            double lastValue = 0.0;
            double lastTime;

            //Move through the curve until we find a value.
            for (int i = 0; i < rz.Matrix.PointCount; i++)
            {
                double val = rz.Matrix.GetDouble(yVariable, i);
                if (!Double.IsNaN(val) && !Double.IsInfinity(val))
                {
                    firstValue = val;
                    break;
                }
            }

            //Move through the curve backwards until we find a value.
            lastTime = 0;
            for (int i = rz.Matrix.PointCount - 1; i >= 0; i--)
            {
                double val = rz.Matrix.GetDouble(yVariable, i);
                if (!Double.IsNaN(val) && !Double.IsInfinity(val))
                {
                    lastValue = val;
                    lastTime = rz.Matrix.GetDouble(xVariable, i);
                    break;
                }
            }

            // The left limit is the temperature a full window before the Curie time.
            double findTemp1 = fullResMatrix.LinearInterpolate(0, 1, curieIndex - secondWindowAroundTemp, true);

            // When interpolation falls outside the data, the first valid temperature is used
            // instead.
            if (Double.IsNaN(findTemp1) || (Double.IsInfinity(findTemp1)))
            {
                findTemp1 = firstValue;
            }

            // LeftTemp is updated even when an early return below keeps the old right limits.
            LeftTemp = findTemp1;

            // The right limit sits 30 seconds short of a full window after the Curie time, e.g.
            // 180 − 30 = 150 s.
            double findTemp2 = fullResMatrix.LinearInterpolate(0, 1, curieIndex + (secondWindowAroundTemp - 30), true);

            // When the new right limit lies past the current one, both right limits stay as they
            // were.
            if (findTemp2 > RightTemp)
            {
                return;
            }

            if (Double.IsNaN(findTemp2) || (Double.IsInfinity(findTemp2)) || (findTemp2 == lastValue))
            {
                // This falls back to 60 seconds before the last valid point, the same offset
                // CalculateInitialEndpoints uses for RightTemp.
                findTemp2 = transitionMatrix.LinearInterpolate(0, 1, lastTime - 60, true);
            }

            double findTemp3 = fullResMatrix.LinearInterpolate(0, 1, curieIndex + secondWindowAroundTemp, true);

            if (findTemp3 > RightTemp2)
            {
                return;
            }

            if (Double.IsNaN(findTemp3) || (Double.IsInfinity(findTemp3)))
            {
                findTemp3 = transitionMatrix.LinearInterpolate(0, 1, lastTime - 50, true);
            }

            // Both right limits are assigned together, only once both candidates have passed their
            // checks.
            RightTemp = findTemp2;
            RightTemp2 = findTemp3;
        }

        /// <summary>
        /// Calculates the initial endpoints.
        /// </summary>
        /// <param name="yVariable">The target y-variable.</param>
        /// <param name="xVariable">The target x-variable.</param>
        /// <param name="rz">The results zone holding the data.</param>
        private void CalculateInitialEndpoints(Guid yVariable, Guid xVariable, IResultsZone rz)
        {
            TAMatrix fullMatrix = new TAMatrix(rz.Matrix, xVariable, yVariable);  //TAUnit matrix used for getting the interpolated temperatures.

            // The rough left limit is the temperature 30 seconds after the first time point.
            double findTemp1 = fullMatrix.LinearInterpolate(0, 1, rz.Matrix.GetDouble(xVariable, 0) + 30, true);

            fullMatrix.LinearInterpolate(0, 1, rz.Matrix.GetDouble(xVariable, rz.Matrix.PointCount - 1), true);

            double yValue = 0.0;

            //Move through the curve until we find value.
            for (int i = 0; i < rz.Matrix.PointCount; i++)
            {
                double val = rz.Matrix.GetDouble(yVariable, i);
                if (!Double.IsNaN(val) && !Double.IsInfinity(val))
                {
                    yValue = val;
                    break;
                }
            }

            double lastTime = 0.0;

            //Move through the curve backwards until we find value.
            for (int i = rz.Matrix.PointCount - 1; i >= 0; i--)
            {
                double val = rz.Matrix.GetDouble(yVariable, i);
                if (!Double.IsNaN(val) && !Double.IsInfinity(val))
                {
                    lastTime = rz.Matrix.GetDouble(xVariable, i);
                    break;
                }
            }

            //The left limit must not lie before the first valid value.
            if (findTemp1 < yValue)
            {
                findTemp1 = yValue;
            }

            // The second right limit is 50 seconds before the last valid point and the first is 60
            // seconds before, so RightTemp ends up at or below RightTemp2 on a rising ramp.
            double findTemp2 = fullMatrix.LinearInterpolate(0, 1, lastTime - 50, true);
            double findTemp3 = fullMatrix.LinearInterpolate(0, 1, lastTime - 60, true);

            RightTemp2 = findTemp2;
            RightTemp = findTemp3;
            LeftTemp = findTemp1;
        }
        #endregion IExtractionMethod Members
    }
}
