/*
 * Checks that the Time format shows a number of seconds as hours, minutes and seconds, and that
 * TryParse reads such text back, using the invariant culture throughout.
 */
using System.Globalization;
using CalroVex.CommonComponents.General;
using Xunit;
using DoubleFormat = CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat;

namespace CalroVex.Tests.General
{
    public class DoubleFormatterTimeTests
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        [Fact]
        public void SecondsShowAsHoursMinutesSecondsWithoutTrailingZeros()
        {
            // 3725.5 s is 1 h, 2 min and 5.5 s. 60 s shows as 00:01:00 with no fractional part,
            // and NaN shows as an empty string.
            Assert.Equal("01:02:05.5", DoubleFormatter.Format(3725.5, DoubleFormat.Time, 0, 0, Invariant));
            Assert.Equal("00:01:00", DoubleFormatter.Format(60.0, DoubleFormat.Time, 0, 0, Invariant));
            Assert.Equal(string.Empty, DoubleFormatter.Format(double.NaN, DoubleFormat.Time, 0, 0, Invariant));
        }

        [Fact]
        public void TimeEntryTakesMinutesAndSecondsAndRejectsOutOfRangeFields()
        {
            // 1:30.5 is 1 min 30.5 s, or 90.5 s, and 100 hours reads as 360000 s, so the hours
            // field has no upper limit. 75 seconds and a fractional minutes field are refused.
            Assert.True(DoubleFormatter.TryParse("1:30.5", DoubleFormat.Time, Invariant, out double value));
            Assert.Equal(90.5, value);
            Assert.True(DoubleFormatter.TryParse("100:00:00", DoubleFormat.Time, Invariant, out value));
            Assert.Equal(360000.0, value);
            Assert.False(DoubleFormatter.TryParse("1:75", DoubleFormat.Time, Invariant, out _));
            Assert.False(DoubleFormatter.TryParse("1.5:30", DoubleFormat.Time, Invariant, out _));
        }
    }
}
