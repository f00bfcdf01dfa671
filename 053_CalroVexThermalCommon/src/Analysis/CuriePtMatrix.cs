/*
 * Builds a results matrix for locating a Curie transition from a weight signal. On construction it
 * smooths the weight column and estimates the heating rate in degrees per minute. It then inverts
 * a cubic-spline derivative of weight so that the loss rate is positive, and finds the row of
 * largest change inside a temperature window around the transition. Between that row and the
 * window's end it stores a derivative scaled to 0..1 and that column's own time derivative. The
 * resulting indices drive the temperature-limit queries, and WrapMatrix stores the five columns in
 * a results zone.
 */
using System;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using System.Collections.Generic;
using CalroVex.Utils;

namespace CalroVex.ThermalCommon.Analysis
{
    public class CuriePtMatrix : TAMatrix
    {
        // These three are assignment of input columns.
        public const int iTime = 0;

        public const int iTemp = 1;
        public const int iWt = 2;

        /// <summary>
        /// Column 3 holds the derivative scaled to 0..1, and column 4 holds its time derivative.
        /// Both are NaN outside the rows strictly between iWtChngMax and iTempMax.
        /// </summary>
        public const int iDWtDt = 3;

        public const int iDDDt = 4;
        /// <summary>
        /// Smoothing width as a fraction of the row count. For example, 500 rows give a width of
        /// 20.
        /// </summary>
        private const double smoothFactor = 0.04;

        /// <summary>
        /// Default threshold for the scaled derivative in column 3, used by the slope-limit walks.
        /// </summary>
        private const double dWtdTRange = 0.012;
        /// <summary>
        /// The search window reaches two ramp-rate units, two minutes of heating, on each side of
        /// the reference temperature.
        /// </summary>
        private const double lowTempFactor = 2.0;
        private const double upTempFactor = 2.0;

        readonly static Guid WeightDerivativeTime = new Guid(" {DFA25AA2-994F-55da-3f60-7bfa2cd99280}");
        /// <summary>
        /// Column IDs in the same order as the column index constants, passed to WrapMatrix.
        /// </summary>
        private static readonly List<Guid> colIds = new List<Guid>
        {
            VariableConstants.ExperimentTimeSeconds,
            VariableConstants.Temperature,
            ThermalVariableConstants.Weight,
            WeightDerivativeTime, //using literal guid, hack to ensure grid displays nicely / takes the bare number column.
            ThermalVariableConstants.SampleTemperatureUncorrected
        };

        private double tempMelt;
        private readonly double rampRate;

        private readonly int iWtChngMax; // index to point with maximum weight change, noted as onset temp (basically the derivative 0 normally)
        private readonly int iWtChngMin; // index to point with minimum weight change, noted as Tpoint (derivative of max/min - 1)
        private readonly int iTempMax; // index to point with maximum    temp (melting point)

        /// <summary>
        /// Uses the given melting temperature as the window centre. Weight is differentiated
        /// against temperature rather than time. invertDerivative = false keeps the raw sign, so
        /// the maximum search then finds the largest weight gain.
        /// </summary>
        public CuriePtMatrix(ResultsMatrix rm, List<Guid> signalList, double tempMelt, bool invertDerivative = true) : base(rm, signalList)
        {
            this.tempMelt = tempMelt;

            // Smooth the matrix to remove noise.
            var smoothWidth = RowCount * smoothFactor;
            FFTSmooth(iWt, smoothWidth);

            // For example, a heating rate of 10 C/min and tempMelt 358 give a search window of
            // (338, 378), with both ends excluded.
            rampRate = getRampRate();

            var tempLowLimit = tempMelt - lowTempFactor * rampRate;
            var tempHighLimit = tempMelt + upTempFactor * rampRate;

            var derivativeSpline = new CubicSpline(this, iTemp, iWt);

            var derivative = derivativeSpline.Derivatives;

            if (invertDerivative)
            {
                for (var i = 0; i < derivative.Count; i++)
                {
                    derivative[i] *= -1.0;
                }
            }

            iWtChngMax = -1;
            iTempMax = -1;

            // iWtChngMax is the row of the largest derivative inside the window. iTempMax is the
            // last row in row order whose temperature is inside the window. If no row qualifies,
            // both stay -1.
            var yMax = double.MinValue;
            for (var index = 0; index < RowCount; index++)
            {
                var temp = this[index, iTemp];
                if (temp > tempLowLimit && temp < tempHighLimit)
                {
                    var thisDerivative = derivative[index];
                    if (thisDerivative > yMax)
                    {
                        yMax = thisDerivative;
                        iWtChngMax = index;
                    }
                    iTempMax = index;
                }
            }

            // The minimum and maximum taken from iWtChngMax up to iTempMax, excluding iTempMax,
            // scale column 3. For example, a minimum of -0.2 and a maximum of 0.8 map a derivative
            // of 0.3 to 0.5.
            var yMin = double.MaxValue;
            yMax = double.MinValue;

            for (var index = iWtChngMax; index < iTempMax; index++)
            {
                var thisDerivative = derivative[index];
                if (thisDerivative < yMin) yMin = thisDerivative;
                if (thisDerivative > yMax) yMax = thisDerivative;
            }

            var yOff = yMin;
            var yScale = yMax - yMin;

            // initialize array entry in case it remains index 0 after search loop
            iWtChngMin = -1;
            yMin = double.MaxValue;
            // Only rows strictly between the two indices get a scaled value. iWtChngMin becomes
            // the row of the smallest scaled value among them, or stays -1 if there are none.
            for (int index = 0; index < RowCount; index++)
            {
                if (index > iWtChngMax && index < iTempMax)
                {
                    var thisDerivative = (derivative[index] - yOff) / yScale;
                    this[index, 3] = thisDerivative;
                    if (thisDerivative < yMin)
                    {
                        yMin = thisDerivative;
                        iWtChngMin = index;
                    }
                }
                else
                {
                    this[index, 3] = double.NaN;
                }
            }

            // count is the number of rows strictly between iWtChngMax and iTempMax. More than 10
            // are needed before a spline of column 3 against time is fitted there.
            var count = iTempMax - iWtChngMax-1;
            if (iTempMax != -1 && iWtChngMax != -1 && count > 10)
            {
                int bufStart = iWtChngMax + 1;
                var bufSpMat = new TAMatrix(count, 2);

                for (int i = 0; i < count; i++)
                {
                    var lindex = bufStart + i;
                    bufSpMat[i, 0] = this[lindex, iTime];
                    bufSpMat[i, 1] = this[lindex, 3];
                }
                var spl = new CubicSpline(bufSpMat, 0, 1);
                var tdwdt = spl.Derivatives;

                // The fill loop walks the same rows in the same order as bufSpMat, so spline
                // derivative k lands on row iWtChngMax + 1 + k.
                int bufDwDt = 0;
                for (int i = 0; i < RowCount; i++)
                {
                    if (i > iWtChngMax && i < iTempMax)
                    {
                        this[i, iDDDt] = tdwdt[bufDwDt++];
                    }
                    else
                    {
                        this[i, 4] = double.NaN;
                    }
                }
            }
            else
            {
                for (int i = 0; i < RowCount; i++)
                {
                    this[i, 4] = double.NaN;
                }
            }
        }

        /// <summary>
        /// No reference temperature is given: the window runs from the first row's temperature plus
        /// two ramp units to the last row's minus two, and the weight derivative is taken against
        /// time. tempMelt is then set to the temperature at the largest loss rate, and GetTempStart
        /// and GetTempEnd use it.
        /// </summary>
        public CuriePtMatrix(ResultsMatrix rm, List<Guid> signalList) : base(rm, signalList)
        {
            // Smooth the matrix to remove noise.
            var smoothWidth = RowCount * smoothFactor;
            FFTSmooth(iWt, smoothWidth);

            rampRate = getRampRate();

            MainAppNotify.NotifyNoDialogDebug(string.Format("Curie Matrix heating rate is at {0} C/min", rampRate), null);

            // For example, a run from 30 to 800 C at 10 C/min gives a window of (50, 780), and the
            // largest derivative anywhere in it becomes the transition.
            var bufMaxTemp = this[RowCount - 1, iTemp];

            var tempLowLimit = this[0, iTemp] + lowTempFactor * rampRate;
            var tempHighLimit = bufMaxTemp - upTempFactor * rampRate;

            MainAppNotify.NotifyNoDialogDebug(string.Format("Curie Matrix temperature range is min: {0} C, max: {1} C", tempLowLimit, tempHighLimit), null);

            var derivativeSpline = new CubicSpline(this, iTime, iWt);

            var derivative = derivativeSpline.Derivatives;

            for (var i = 0; i < derivative.Count; i++)
            {
                derivative[i] *= -1.0;
            }

            iWtChngMax = -1;
            iTempMax = -1;

            var yMax = double.MinValue;
            for (var index = 0; index < RowCount; index++)
            {
                var temp = this[index, iTemp];
                if (temp > tempLowLimit && temp < tempHighLimit)
                {
                    var thisDerivative = derivative[index];
                    if (thisDerivative > yMax)
                    {
                        yMax = thisDerivative;
                        iWtChngMax = index;
                    }
                    iTempMax = index;
                }
            }
            tempMelt = this[iWtChngMax, iTemp];

            var yMin = double.MaxValue;
            yMax = double.MinValue;

            for (var index = iWtChngMax; index < iTempMax; index++)
            {
                var thisDerivative = derivative[index];
                if (thisDerivative < yMin) yMin = thisDerivative;
                if (thisDerivative > yMax) yMax = thisDerivative;
            }

            var yOff = yMin;
            var yScale = yMax - yMin;

            // initialize array entry in case it remains index 0 after search loop
            
            iWtChngMin = -1;
            yMin = double.MaxValue;
            for (int index = 0; index < RowCount; index++)
            {
                if (index > iWtChngMax && index < iTempMax)
                {
                    var thisDerivative = (derivative[index] - yOff) / yScale;
                    this[index, iDWtDt] = thisDerivative;
                    if (thisDerivative < yMin)
                    {
                        yMin = thisDerivative;
                        iWtChngMin = index;
                    }
                }
                else
                {
                    this[index, iDWtDt] = double.NaN;
                }
            }

            // If the smallest scaled derivative is the last row before iTempMax, the curve never
            // levelled off inside the window. This only logs a debug warning.
            if (iWtChngMin + 1 == iTempMax)
            {
                MainAppNotify.NotifyNoDialogDebug("WARNING: Derivative Minimum in Curie Matrix is equal to last point in our analysis range.  Derivative never stabilized", null);
            }

            // Any exception while building this debug message, for instance from an index still at
            // -1, is swallowed so that logging can't stop construction.
            try
            {
                MainAppNotify.NotifyNoDialogDebug(string.Format("Curie Matrix max derivative is at {0} C, Min derivative is at {1}C", this[iWtChngMax, iTemp], this[iWtChngMin, iTemp]), null);
            }
            catch (Exception)
            {
                // do nothing
            }
            var count = iTempMax - iWtChngMax-1;
            if (iTempMax != -1 && iWtChngMax != -1 && count > 10)
            {
                int bufStart = iWtChngMax + 1;
                var bufSpMat = new TAMatrix(count, 2);

                for (int i = 0; i < count; i++)
                {
                    var lindex = bufStart + i;
                    bufSpMat[i, 0] = this[lindex, iTime];
                    bufSpMat[i, 1] = this[lindex, iDWtDt];
                }
                var spl = new CubicSpline(bufSpMat, 0, 1);
                var tdwdt = spl.Derivatives;

                int bufDwDt = 0;
                for (int i = 0; i < RowCount; i++)
                {
                    if (i > iWtChngMax && i < iTempMax)
                    {
                        this[i, iDDDt] = tdwdt[bufDwDt++];
                    }
                    else
                    {
                        this[i, 4] = double.NaN;
                    }
                }
            }
            else
            {
                for (int i = 0; i < RowCount; i++)
                {
                    this[i, 4] = double.NaN;
                }
            }
        }

        /// <summary>
        /// Rate from the first and last rows with a non-NaN temperature, converted from per second
        /// to per minute. For example, 25 C at 0 s and 125 C at 600 s give 100 / 600 * 60 = 10
        /// C/min. If both rows have the same time, the rate is 0 and the window collapses.
        /// </summary>
        private double getRampRate()
        {
            var index = 0;

            for (var row = 0; row < RowCount; row++)
            {
                index = row;
                if (!double.IsNaN(this[row, iTemp]))
                {
                    break;
                }
            }

            var startTemp = this[index, iTemp];
            var startTime = this[index, iTime];

            index = 0;
            for (var row = RowCount - 1; row > -1; row--)
            {
                index = row;
                if (!double.IsNaN(this[row, iTemp]))
                {
                    break;
                }
            }

            var endTemp = this[index, iTemp];
            var endTime = this[index, iTime];

            if (endTime.EqualishTo(startTime))
            {
                return 0.0;
            }
            var slope = (endTemp - startTemp) / (endTime - startTime) * 60.0;
            return slope;
        }

        /// <summary>
        /// Gives a band of ±tempOffset around the temperature at iWtChngMin. Returns false with NaN
        /// limits when no minimum was found.
        /// </summary>
        public bool GetTempLimitOffset(double tempOffset, out double tempMin, out double tempMax)
        {
            if (iWtChngMin != -1)
            {
                tempMin = this[iWtChngMin, iTemp] - tempOffset;
                tempMax = this[iWtChngMin, iTemp] + tempOffset;
                return true;
            }
            tempMin = tempMax = double.NaN;
            return false;
        }

        /// <summary>
        /// Starts from ±5 C around the minimum row. It walks backward from that row to the first
        /// row whose scaled derivative exceeds slopeLimit for tempMin, and forward up to iTempMax,
        /// excluding it, for tempMax. NaN rows never satisfy the test, so when no row qualifies the
        /// ±5 limits stay.
        /// </summary>
        public bool GetTempLimitSlopeLimit(out double tempMin, out double tempMax, double slopeLimit = dWtdTRange)
        {
            // look for min and max temps with derivatives of >0.012
            if (!GetTempLimitOffset(5.0, out tempMin, out tempMax))
            {
                return false;
            }

            // we start from our weight change minimum and walk backwards till our derivative exceeds our limit
            for (var index = iWtChngMin; index >= 0; index--)
            {
                if (this[index, 3] > slopeLimit)
                {
                    tempMin = this[index, 1];
                    break;
                }
            }

            // we start from our weight change minimum and walk forwards till our derivative exceeds our limit
            for (var index = iWtChngMin; index < iTempMax; index++)
            {
                if (this[index, 3] > slopeLimit)
                {
                    tempMax = this[index, 1];
                    break;
                }
            }

            MainAppNotify.NotifyNoDialogDebug(string.Format("Get Temp Limit Slope Offset after walking: min {0} C, Max {1} C", tempMin, tempMax), null);

            return true;
        }

        /// <summary>
        /// Same walks and fallback limits as GetTempLimitSlopeLimit, without the debug log.
        /// </summary>
        public bool GetTempLimitSlopeStraddle(out double tempMin, out double tempMax, double slopeLimit = dWtdTRange)
        {
            // look for min and max temps with derivatives of >0.012
            if (!GetTempLimitOffset(5.0, out tempMin, out tempMax))
            {
                return false;
            }

            // we start from our weight change minimum and walk backwards till our derivative exceeds our limit
            for (var index = iWtChngMin; index >= 0; index--)
            {
                if (this[index, 3] > slopeLimit)
                {
                    tempMin = this[index, 1];
                    break;
                }
            }

            // we start from our weight change minimum and walk forwards till our derivative exceeds our limit
            for (var index = iWtChngMin; index < iTempMax; index++)
            {
                if (this[index, 3] > slopeLimit)
                {
                    tempMax = this[index, 1];
                    break;
                }
            }

            return true;
        }
        /// <summary>
        /// Window start, two ramp units below the current tempMelt. SetTempMeltPoint moves both
        /// this and GetTempEnd.
        /// </summary>
        public double GetTempStart()
        {
            return tempMelt - lowTempFactor * rampRate;
        }

        public double GetTempEnd()
        {
            return tempMelt + upTempFactor * rampRate;
        }

        public double GetTempAtWghtChgMaxIndex()
        {
            return this[iWtChngMax, iTemp];
        }

        public void SetTempMeltPoint(double melt)
        {
            tempMelt = melt;
        }

        /// <summary>
        /// The matrix is copied into a zone named zoneName under colIds. The zone is then marked as
        /// a TGA Curie procedure with ramp type 1.
        /// </summary>
        public void WrapMatrix(IResultsFile rf, string zoneName)
        {
            IResultsZone rz = analysisHelper.WrapMatrixToZone(rf, zoneName, this, colIds);

            // Stamp zone with curie flag.
            ((IResultsZoneMain)rz).ProcedureType = ProcedureType.TGACurie;

            ((IResultsZoneMain)rz).RampType = 1;
        }
    }
}
