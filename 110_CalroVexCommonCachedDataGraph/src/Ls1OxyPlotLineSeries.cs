/*
 * Overrides OxyPlot line-series tracker lookup so that the non-interpolated path shows X as a time
 * of day with milliseconds instead of a raw number. The interpolated path returns null for an
 * invisible or zero-width line, or when the series disallows interpolated tracking. Otherwise it
 * searches the smoothed points and formats X normally.
 */
using System;
using OxyPlot;
using OxyPlot.Series;

namespace CalroVex.Common.CachedDataGraph
{
    internal class Ls1OxyPlotLineSeries : LineSeries

    {
        public override TrackerHitResult GetNearestPoint ( ScreenPoint point, bool interpolate )
        {
            if (interpolate)
            {
                if (this.ActualColor.IsInvisible() || this.StrokeThickness.Equals(0.0))
                {
                    return (TrackerHitResult)null;
                }
                if (!this.CanTrackerInterpolatePoints)
                {
                    return (TrackerHitResult)null;
                }
            }
            // With no interpolation algorithm, an interpolated request falls through to the base
            // lookup below.
            if (interpolate && this.InterpolationAlgorithm != null)
            {
                TrackerHitResult smoothResult = this.GetNearestInterpolatedPointInternal(this.SmoothedPoints, point);
                if (smoothResult != null)
                {
                    smoothResult.Text = StringHelper.Format((IFormatProvider)this.ActualCulture, this.TrackerFormatString, smoothResult.Item, this.Title, this.XAxis.Title ?? "X",
                        this.XAxis.GetValue(smoothResult.DataPoint.X), this.YAxis.Title ?? "Y", this.YAxis.GetValue(smoothResult.DataPoint.Y));
                }
                return smoothResult;
            }
            TrackerHitResult result = base.GetNearestPoint(point, interpolate);
            if (result != null)
            {
                // The axis value is read as DateTime ticks, so a point at 14:05:09.250 on any day
                // is shown as "14:05:09.250" and the date is dropped.
                double longXValue = (double)this.XAxis.GetValue(result.DataPoint.X);
                DateTime xValueToDate = new DateTime((long)longXValue);
                string timeWithMilliSeconds = xValueToDate.ToString("HH:mm:ss.fff");
                result.Text = StringHelper.Format((IFormatProvider)this.ActualCulture, this.TrackerFormatString, result.Item, Title, this.XAxis.Title ?? "X",
                    timeWithMilliSeconds, this.YAxis.Title ?? "Y", this.YAxis.GetValue(result.DataPoint.Y));
            }
            return result;
        }
    }
}
