/*
 * Models TMA REST API bodies for JSON mapping: a request to load a queue sequence, plus response
 * envelopes for queue listings, queue status, instrument errors and validation results. Each
 * response uses the Success/Data/Error envelope with typed Data and with Error left as object.
 * Unlike the other instruments, queue data names a QueueType, and status reports separate
 * scheduled and design queue counts instead of one Count.
 */
using System.Collections.Generic;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>POST /api/queue/sequence/load TMA-specific request.</summary>
    public class TmaQueueSequenceLoadRequest
    {
        /// <summary>
        /// No JsonProperty attributes are used here, so every name follows the serializer's
        /// settings; Position is nullable and can stay null when no position is given.
        /// </summary>
        public string QueueType { get; set; }
        public int? Position { get; set; }
    }

    public class TmaQueueExperimentsResponse
    {
        public bool Success { get; set; }
        public TmaQueueExperimentsData Data { get; set; }
        public object Error { get; set; }
    }

    public class TmaQueueExperimentsData
    {
        /// <summary>
        /// QueueType is a string of the same name as the load request's field;
        /// CurrentExperimentIndex and Count read 0 when absent.
        /// </summary>
        public string QueueType { get; set; }
        public bool IsRunning { get; set; }
        public int CurrentExperimentIndex { get; set; }
        public int Count { get; set; }
        public List<TmaQueueExperimentItem> Experiments { get; set; } = new List<TmaQueueExperimentItem>();
    }

    public class TmaQueueExperimentItem
    {
        public string ExperimentId { get; set; }
        /// <summary>
        /// Uses ExperimentName where the TGA and SDT queue items use Name, so the JSON key differs
        /// as well.
        /// </summary>
        public string ExperimentName { get; set; }
        public int Position { get; set; }
        public string Status { get; set; }
    }

    public class TmaQueueStatusResponse
    {
        public bool Success { get; set; }
        public TmaQueueStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class TmaQueueStatusData
    {
        public bool IsRunning { get; set; }
        public string CurrentExperimentId { get; set; }
        /// <summary>
        /// Two separate counts replace the single Count of the TGA and SDT status; the times are
        /// nullable seconds.
        /// </summary>
        public int ScheduledQueueCount { get; set; }
        public int DesignQueueCount { get; set; }
        public double? RemainingTimeSeconds { get; set; }
        public double? RemainingSegmentTimeSeconds { get; set; }
        public double? MethodTimeSeconds { get; set; }
        public string CurrentSegment { get; set; }
    }

    public class TmaInstrumentErrorsResponse
    {
        public bool Success { get; set; }
        public TmaInstrumentErrorsData Data { get; set; }
        public object Error { get; set; }
    }

    public class TmaInstrumentErrorsData
    {
        public bool HasErrors { get; set; }
        /// <summary>
        /// Starts empty, so an omitted errors field leaves an empty list.
        /// </summary>
        public List<TmaInstrumentErrorItem> Errors { get; set; } = new List<TmaInstrumentErrorItem>();
    }

    public class TmaInstrumentErrorItem
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Severity { get; set; }
        public string Source { get; set; }
    }

    public class TmaQueueValidationResponse
    {
        public bool Success { get; set; }
        public TmaQueueValidationData Data { get; set; }
        public object Error { get; set; }
    }

    public class TmaQueueValidationData
    {
        public bool Valid { get; set; }
        /// <summary>
        /// Starts empty, and each entry keeps its Errors and Warnings apart.
        /// </summary>
        public List<TmaQueuedExperimentValidationResult> InvalidExperiments { get; set; }
            = new List<TmaQueuedExperimentValidationResult>();
    }

    public class TmaQueuedExperimentValidationResult
    {
        public string ExperimentId { get; set; }
        public bool Valid { get; set; }
        public List<TmaValidationErrorItem> Errors { get; set; } = new List<TmaValidationErrorItem>();
        public List<TmaValidationErrorItem> Warnings { get; set; } = new List<TmaValidationErrorItem>();
    }

    public class TmaValidationErrorItem
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Path { get; set; }
    }

    public class TmaExperimentValidationResponse
    {
        public bool Success { get; set; }
        public TmaExperimentValidationData Data { get; set; }
        public object Error { get; set; }
    }

    public class TmaExperimentValidationData
    {
        public bool Valid { get; set; }
        public List<TmaValidationErrorItem> Errors { get; set; } = new List<TmaValidationErrorItem>();
        public List<TmaValidationErrorItem> Warnings { get; set; } = new List<TmaValidationErrorItem>();
    }
}
