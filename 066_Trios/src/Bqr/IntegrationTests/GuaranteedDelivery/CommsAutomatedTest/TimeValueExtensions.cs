namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    /// <summary>
    /// Helpers for the millisecond values of the automated comms test.
    /// </summary>
    internal static class TimeValueExtensions
    {
        /// <summary>
        /// Returns the magnitude of the value, so a negative difference reads as positive.
        /// </summary>
        public static long AlwaysPositive(this long value)
        {
            return value < 0 ? -value : value;
        }
    }
}
