/*
 * Models the TGA instrument REST API's request and response bodies for Newtonsoft.Json. These run
 * from instrument, furnace, autosampler and gas status, through pan tare and pre-weigh lists, to
 * queue status, validation and additions. Each response wraps its payload in a Success/Data/Error
 * envelope. The generic envelopes hold untyped Data, while the per-endpoint envelopes type Data
 * and leave Error as object. PanLocationsRequest is a request body listing pan locations, and
 * ThermalMotionAcceptedData carries a message plus an endpoint string for status polling.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CalroVex.Common.TriosRestApi
{
    // -----------------------------------------------------------------------
    // Generic envelope types
    // -----------------------------------------------------------------------

    public class TgaSuccessResponse
    {
        /// <summary>
        /// True by default, unlike the typed envelopes, whose Success defaults to false so that an
        /// omitted field reads as failure.
        /// </summary>
        public bool Success { get; set; } = true;
        public object Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaErrorResponse
    {
        public bool Success { get; set; }
        public object Data { get; set; }
        /// <summary>
        /// Typed error detail; the other envelopes keep Error as object, so a structured error
        /// there becomes a JSON.NET token instead of TgaErrorDetail.
        /// </summary>
        public TgaErrorDetail Error { get; set; }
    }

    public class TgaErrorDetail
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/instrument/status
    // -----------------------------------------------------------------------

    public class TgaInstrumentStatusResponse
    {
        public bool Success { get; set; }
        /// <summary>
        /// Data is null if the body carries no data field, so check Success and null before reading
        /// it.
        /// </summary>
        public TgaInstrumentStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaInstrumentStatusData
    {
        public string ProcedureState { get; set; } = "Idle";
        public string AutosamplerMotionState { get; set; } = "Idle";
        /// <summary>
        /// Nullable temperature and weight keep a missing reading apart from a real 0.
        /// </summary>
        public double? CurrentTemperature { get; set; }
        public double? CurrentWeight { get; set; }
        /// <summary>
        /// Explicit camelCase JSON names for the three motion and busy flags; unlike SdtStatusData,
        /// there is no sampleMode field.
        /// </summary>
        [JsonProperty("loaderInMotion")]
        public bool LoaderInMotion { get; set; }
        [JsonProperty("furnaceIsMoving")]
        public bool FurnaceIsMoving { get; set; }
        public bool IsCalibrationState { get; set; }
        [JsonProperty("instrumentIsBusy")]
        public bool InstrumentIsBusy { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/instrument/errors
    // -----------------------------------------------------------------------

    public class TgaInstrumentErrorsResponse
    {
        public bool Success { get; set; }
        public TgaInstrumentErrorsData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaInstrumentErrorsData
    {
        public bool HasErrors { get; set; }
        /// <summary>
        /// Starts empty and, under default Newtonsoft settings, stays empty when the body omits
        /// errors.
        /// </summary>
        public List<TgaInstrumentErrorItem> Errors { get; set; } = new List<TgaInstrumentErrorItem>();
    }

    public class TgaInstrumentErrorItem
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Severity { get; set; }
        public string Source { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/furnace/status
    // -----------------------------------------------------------------------

    public class TgaFurnaceStatusResponse
    {
        public bool Success { get; set; }
        public TgaFurnaceStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaFurnaceStatusData
    {
        /// <summary>
        /// Defaults to lowercase "closed" when absent, with IsOpen and IsMoving both defaulting to
        /// false.
        /// </summary>
        public string MotionState { get; set; } = "closed";
        public bool IsOpen { get; set; }
        public bool IsMoving { get; set; }
    }

    // -----------------------------------------------------------------------
    // Shared motion-accepted response
    // -----------------------------------------------------------------------

    public class ThermalMotionAcceptedData
    {
        /// <summary>
        /// A payload with a message and a StatusPollEndpoint string naming where progress can be
        /// polled; both are null when the body omits them.
        /// </summary>
        public string Message { get; set; }
        public string StatusPollEndpoint { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/autosampler/status
    // -----------------------------------------------------------------------

    public class TgaAutosamplerStatusResponse
    {
        public bool Success { get; set; }
        public TgaAutosamplerStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaAutosamplerStatusData
    {
        /// <summary>
        /// ArmPosition defaults to "Unknown"; this status has only the arm position and a motion
        /// flag, fewer fields than the SDT version.
        /// </summary>
        public string ArmPosition { get; set; } = "Unknown";
        public bool IsMoving { get; set; }
    }

    // -----------------------------------------------------------------------
    // Preweigh result
    // -----------------------------------------------------------------------

    public class TgaPreWeighResultResponse
    {
        public bool Success { get; set; }
        public TgaPreWeighResultData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaPreWeighResultData
    {
        /// <summary>
        /// IsReady defaults to false and MassMg is nullable, so a result that is not ready can come
        /// back without a mass.
        /// </summary>
        public bool IsReady { get; set; }
        public double? MassMg { get; set; }
    }

    // -----------------------------------------------------------------------
    // TGA Pan Weighing types
    // -----------------------------------------------------------------------

    public class PanLocationsRequest
    {
        /// <summary>
        /// Serialized as panLocations; starts as an empty list, so an unfilled request sends an
        /// empty array.
        /// </summary>
        [JsonProperty("panLocations")]
        public List<int> PanLocations { get; set; } = new List<int>();
    }

    public class TgaTaredPanItem
    {
        /// <summary>
        /// Tare entries carry only a location; TgaPreWeighPanItem adds MassMg, which as a
        /// non-nullable double reads 0 when absent.
        /// </summary>
        public int PanLocation { get; set; }
    }

    public class TgaTareListData
    {
        public List<TgaTaredPanItem> Pans { get; set; } = new List<TgaTaredPanItem>();
    }

    public class TgaTareListResponse
    {
        public bool Success { get; set; }
        /// <summary>
        /// The tare and pre-weigh lists share the envelope shape; Data is null when the body omits
        /// it, so check it before reading Pans.
        /// </summary>
        public TgaTareListData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaPreWeighPanItem
    {
        public int PanLocation { get; set; }
        public double MassMg { get; set; }
    }

    public class TgaPreWeighListData
    {
        public List<TgaPreWeighPanItem> Pans { get; set; } = new List<TgaPreWeighPanItem>();
    }

    public class TgaPreWeighListResponse
    {
        public bool Success { get; set; }
        public TgaPreWeighListData Data { get; set; }
        public object Error { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/gas/status
    // -----------------------------------------------------------------------

    public class TgaGasStatusResponse
    {
        public bool Success { get; set; }
        public TgaGasStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaGasStatusData
    {
        public string ActiveGas { get; set; }
        /// <summary>
        /// Nullable flow rate, so an unreported value stays null rather than 0.
        /// </summary>
        public double? FlowRateMlPerMin { get; set; }
        public string Gas1Type { get; set; }
        public string Gas2Type { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/queue/validation
    // -----------------------------------------------------------------------

    public class TgaQueueValidationResponse
    {
        public bool Success { get; set; }
        public TgaQueueValidationData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaQueueValidationData
    {
        public bool Valid { get; set; }
        /// <summary>
        /// Starts empty, so a body that omits the list deserializes to an empty list instead of
        /// null.
        /// </summary>
        public List<TgaQueuedExperimentValidationResult> InvalidExperiments { get; set; }
            = new List<TgaQueuedExperimentValidationResult>();
    }

    public class TgaQueuedExperimentValidationResult
    {
        public string ExperimentId { get; set; }
        public bool Valid { get; set; }
        /// <summary>
        /// Errors and Warnings are kept apart, both as TgaValidationErrorItem with Code, Message
        /// and Path.
        /// </summary>
        public List<TgaValidationErrorItem> Errors { get; set; } = new List<TgaValidationErrorItem>();
        public List<TgaValidationErrorItem> Warnings { get; set; } = new List<TgaValidationErrorItem>();
    }

    public class TgaValidationErrorItem
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Path { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/queue/running/experiments
    // -----------------------------------------------------------------------

    public class TgaRunningQueueResponse
    {
        public bool Success { get; set; }
        public TgaRunningQueueData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaRunningQueueData
    {
        public bool IsRunning { get; set; }
        /// <summary>
        /// Plain ints read 0 when absent; with an empty Experiments list, an index of 0 refers to
        /// no entry.
        /// </summary>
        public int CurrentExperimentIndex { get; set; }
        public int Count { get; set; }
        public List<TgaQueuedExperimentItem> Experiments { get; set; } = new List<TgaQueuedExperimentItem>();
    }

    public class TgaQueuedExperimentItem
    {
        public string ExperimentId { get; set; }
        public string Name { get; set; }
        public int Position { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// A single nullable pan number, where the SDT item has separate sample and reference pans;
        /// null when the body omits it.
        /// </summary>
        public int? PanNumber { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/queue/status
    // -----------------------------------------------------------------------

    public class TgaQueueStatusResponse
    {
        public bool Success { get; set; }
        public TgaQueueStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaQueueStatusData
    {
        public bool IsRunning { get; set; }
        public string CurrentExperimentId { get; set; }
        /// <summary>
        /// The index and Count are ints that fall back to 0, while CurrentExperimentId can be null.
        /// </summary>
        public int CurrentExperimentIndex { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// The time fields are nullable seconds, so null means no figure was reported rather than
        /// zero remaining.
        /// </summary>
        public double? RemainingTimeSeconds { get; set; }
        public double? RemainingSegmentTimeSeconds { get; set; }
        public double? MethodTimeSeconds { get; set; }
        public string CurrentSegment { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET / POST validation endpoints
    // -----------------------------------------------------------------------

    public class TgaExperimentValidationResponse
    {
        public bool Success { get; set; }
        public TgaExperimentValidationData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaExperimentValidationData
    {
        public bool Valid { get; set; }
        /// <summary>
        /// Same item type as the queue validation results, so one handler can read both.
        /// </summary>
        public List<TgaValidationErrorItem> Errors { get; set; } = new List<TgaValidationErrorItem>();
        public List<TgaValidationErrorItem> Warnings { get; set; } = new List<TgaValidationErrorItem>();
    }

    // -----------------------------------------------------------------------
    // POST /api/queue/running/experiments (single or bulk)
    // -----------------------------------------------------------------------

    public class TgaAddToRunningQueueResponse
    {
        public bool Success { get; set; }
        public TgaAddToRunningQueueData Data { get; set; }
        public object Error { get; set; }
    }

    public class TgaAddToRunningQueueData
    {
        /// <summary>
        /// Count and AddedExperimentIds arrive as separate fields; nothing here keeps them equal.
        /// </summary>
        public int Count { get; set; }
        public List<string> AddedExperimentIds { get; set; } = new List<string>();
    }

    // -----------------------------------------------------------------------
    // GET /api/experiments/{id}
    // -----------------------------------------------------------------------

    public class TgaExperimentDetailResponse
    {
        public bool Success { get; set; }
        /// <summary>
        /// Untyped Data, so Newtonsoft yields JSON.NET tokens for the experiment body, which the
        /// caller reads field by field.
        /// </summary>
        public object Data { get; set; }
        public object Error { get; set; }
    }

}
