/*
 * Describes the status of a DSC queue as a response envelope whose Data holds the running flag,
 * the current experiment, the item count and optional time figures.
 */
namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DSC queue status response
    /// </summary>
    public class DscQueueStatusResponse
    {
        public bool Success { get; set; }
        public DscQueueStatusData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// DSC queue status data
    /// </summary>
    public class DscQueueStatusData
    {
        public bool IsRunning { get; set; }
        public string? CurrentExperimentId { get; set; }
        public int CurrentExperimentIndex { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// These three time values are nullable, so a missing value stays null instead of reading
        /// as zero seconds.
        /// </summary>
        public double? RemainingTimeSeconds { get; set; }
        public double? RemainingSegmentTimeSeconds { get; set; }
        public double? MethodTimeSeconds { get; set; }
        public string? CurrentSegment { get; set; }

        // Parameterless constructor for deserialization
        public DscQueueStatusData()
        {
        }
    }
}
