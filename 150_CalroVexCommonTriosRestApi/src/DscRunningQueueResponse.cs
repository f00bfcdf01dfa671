using System.Collections.Generic;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DSC running queue status response
    /// </summary>
    public class DscRunningQueueResponse
    {
        public bool Success { get; set; }
        public DscRunningQueueData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// DSC running queue data
    /// </summary>
    public class DscRunningQueueData
    {
        /// <summary>
        /// Reported together with the experiment list, so a client can tell whether the queue is
        /// running.
        /// </summary>
        public bool IsRunning { get; set; }
        public int CurrentExperimentIndex { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// Starts as an empty list, so an empty queue serializes as [] rather than null.
        /// </summary>
        public List<DscQueuedExperimentItem> Experiments { get; set; } = new List<DscQueuedExperimentItem>();

        // Parameterless constructor for deserialization
        public DscRunningQueueData()
        {
        }
    }

    /// <summary>
    /// DSC queued experiment item
    /// </summary>
    public class DscQueuedExperimentItem
    {
        public string ExperimentId { get; set; }
        public string Name { get; set; }
        public int Position { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Null when the experiment has no reference pan tray position.
        /// </summary>
        public int? ReferencePanTrayPosition { get; set; }

        // Parameterless constructor for deserialization
        public DscQueuedExperimentItem()
        {
        }
    }
}
