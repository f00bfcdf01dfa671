using System.Collections.Generic;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DSC add to running queue response
    /// </summary>
    public class DscAddToRunningQueueResponse
    {
        public bool Success { get; set; }
        public DscAddToRunningQueueData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// DSC add to running queue data
    /// </summary>
    public class DscAddToRunningQueueData
    {
        /// <summary>
        /// Count is separate from AddedExperimentIds. The list starts empty, so a request that adds
        /// nothing returns [].
        /// </summary>
        public int Count { get; set; }
        public List<string> AddedExperimentIds { get; set; } = new List<string>();

        // Parameterless constructor for deserialization
        public DscAddToRunningQueueData()
        {
        }
    }
}
