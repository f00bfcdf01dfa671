namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Shared layer for the instrument status open api 
    /// </summary>
    public static class MercuryTestStatusOpenApiMapper
    {
        /// <summary>
        /// Converts a <see cref="MercuryTestStatus"/> to a status string for the Thermal Queue.
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string ToThermalQueueApiString(
            MercuryTestStatus status)
        {
            // Several test states share one queue label, so a label cannot be mapped back to a
            // single status.
            switch ( status )
            {
                case MercuryTestStatus.Running:
                    return "Running";
                // Design and Scheduled both correspond to the "Queued" status label. 
                case MercuryTestStatus.Design:
                case MercuryTestStatus.Scheduled:
                    return "Queued";
                case MercuryTestStatus.Completed:
                    return "Completed";
                case MercuryTestStatus.Incomplete:
                    // Incomplete tests are reported to the queue as errors.
                    return "Error";
                // Intentional fall through : History and None basically return the same label "Cancelled"
                case MercuryTestStatus.History:
                case MercuryTestStatus.None:
                    return "Cancelled";
                default:
                    // Any status without a case, including values added later, is reported as
                    // Queued.
                    return "Queued";
            }
        }
    }
}
