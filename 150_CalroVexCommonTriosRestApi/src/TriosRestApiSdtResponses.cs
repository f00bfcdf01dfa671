/*
 * Models the SDT instrument REST API's responses and request bodies for Newtonsoft.Json, covering
 * instrument and furnace status, errors, sample mode, autosampler, gas, pan weighing and the
 * experiment queue. Every response shares a Success/Data/Error envelope with Data typed per
 * endpoint. SdtErrorResponse types Error as a code and message, while the typed envelopes leave
 * Error as object. Initializers give the value kept when a field is absent, and nullable numbers
 * keep absent readings apart from zero.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CalroVex.Common.TriosRestApi
{
    public class SdtSuccessResponse
    {
        /// <summary>
        /// Defaults to true, so an envelope built in code reports success; the endpoint envelopes
        /// default to false.
        /// </summary>
        public bool Success { get; set; } = true;
        public object Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtErrorResponse
    {
        /// <summary>
        /// Left false by default, so a deserialized body without success still reads as failed;
        /// Error carries the structured detail.
        /// </summary>
        public bool Success { get; set; }
        public object Data { get; set; }
        public SdtErrorDetail Error { get; set; }
    }

    public class SdtErrorDetail
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/instrument/status
    // -----------------------------------------------------------------------

    public class SdtStatusResponse
    {
        /// <summary>
        /// Error stays object here, so a structured error deserializes to a JSON.NET token rather
        /// than SdtErrorDetail; reading it through SdtErrorResponse gives Code and Message.
        /// </summary>
        public bool Success { get; set; }
        public SdtStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtStatusData
    {
        public string ProcedureState { get; set; } = "Idle";
        public string AutosamplerMotionState { get; set; } = "Idle";
        /// <summary>
        /// CurrentTemperature and CurrentWeight are nullable, so an absent reading stays null
        /// rather than 0.
        /// </summary>
        public double? CurrentTemperature { get; set; }
        public double? CurrentWeight { get; set; }
        /// <summary>
        /// JsonProperty pins loaderInMotion, furnaceIsMoving and instrumentIsBusy to these
        /// camelCase names.
        /// </summary>
        [JsonProperty("loaderInMotion")]
        public bool LoaderInMotion { get; set; }
        [JsonProperty("furnaceIsMoving")]
        public bool FurnaceIsMoving { get; set; }
        public bool IsCalibrationState { get; set; }
        [JsonProperty("instrumentIsBusy")]
        public bool InstrumentIsBusy { get; set; }
        /// <summary>
        /// With NullValueHandling.Ignore, a null SampleMode is left out when this object is
        /// serialized instead of being written as null.
        /// </summary>
        [JsonProperty("sampleMode", NullValueHandling = NullValueHandling.Ignore)]
        public string SampleMode { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/sample-mode
    // PUT /api/sample-mode
    // -----------------------------------------------------------------------

    public class SdtSampleModeBodyData
    {
        /// <summary>
        /// Has the same JSON shape as SdtSampleModePutBody, a single sampleMode string; this one is
        /// the Data of the response, and the other is the PUT body.
        /// </summary>
        [JsonProperty("sampleMode")]
        public string SampleMode { get; set; }
    }

    public class SdtSampleModeResponse
    {
        /// <summary>
        /// Unlike the other typed envelopes here, Success starts true, so a body that omits it
        /// deserializes as successful.
        /// </summary>
        public bool Success { get; set; } = true;
        public SdtSampleModeBodyData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtSampleModePutBody
    {
        /// <summary>
        /// No NullValueHandling is set, so under default settings a null mode is serialized as an
        /// explicit null.
        /// </summary>
        [JsonProperty("sampleMode")]
        public string SampleMode { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/instrument/errors
    // -----------------------------------------------------------------------

    public class SdtInstrumentErrorsResponse
    {
        public bool Success { get; set; }
        public SdtInstrumentErrorsData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtInstrumentErrorsData
    {
        public bool HasErrors { get; set; }
        /// <summary>
        /// Starts empty, so a body that omits errors leaves an iterable empty list unless the JSON
        /// sends an explicit null.
        /// </summary>
        public List<SdtInstrumentErrorItem> Errors { get; set; } = new List<SdtInstrumentErrorItem>();
    }

    public class SdtInstrumentErrorItem
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Severity { get; set; }
        public string Source { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/furnace/status
    // -----------------------------------------------------------------------

    public class SdtFurnaceStatusResponse
    {
        public bool Success { get; set; }
        public SdtFurnaceStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtFurnaceStatusData
    {
        /// <summary>
        /// Defaults to lowercase "closed" when absent; IsOpen and IsMoving default to false,
        /// matching a closed, still furnace.
        /// </summary>
        public string MotionState { get; set; } = "closed";
        public bool IsOpen { get; set; }
        public bool IsMoving { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/autosampler/status
    // -----------------------------------------------------------------------

    public class SdtAutosamplerStatusResponse
    {
        public bool Success { get; set; }
        public SdtAutosamplerStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtAutosamplerStatusData
    {
        /// <summary>
        /// Defaults to "Unknown" when the body omits it; SampleReturnLocation is a plain int, so an
        /// absent value reads as 0.
        /// </summary>
        public string ArmPosition { get; set; } = "Unknown";
        public int SampleReturnLocation { get; set; }
        public bool IsMoving { get; set; }
        public bool IsOnline { get; set; }
        public bool IsEnabled { get; set; }
    }

    // -----------------------------------------------------------------------
    // SDT Pan Weighing types
    // -----------------------------------------------------------------------

    public class SdtTaredPanItem
    {
        /// <summary>
        /// A tare entry holds only a pan location; SdtPreWeighPanItem adds a mass in milligrams and
        /// a sensor location string.
        /// </summary>
        public int PanLocation { get; set; }
    }

    public class SdtTareListData
    {
        public List<SdtTaredPanItem> Pans { get; set; } = new List<SdtTaredPanItem>();
    }

    public class SdtTareListResponse
    {
        public bool Success { get; set; }
        public SdtTareListData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtPreWeighPanItem
    {
        public int PanLocation { get; set; }
        /// <summary>
        /// Non-nullable, so a pan whose body lacks a mass deserializes with 0.
        /// </summary>
        public double MassMg { get; set; }
        public string SensorLocation { get; set; }
    }

    public class SdtPreWeighListData
    {
        public List<SdtPreWeighPanItem> Pans { get; set; } = new List<SdtPreWeighPanItem>();
    }

    public class SdtPreWeighListResponse
    {
        public bool Success { get; set; }
        public SdtPreWeighListData Data { get; set; }
        public object Error { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/autosampler/settings
    // -----------------------------------------------------------------------

    public class SdtAutosamplerSettingsResponse
    {
        public bool Success { get; set; }
        public SdtAutosamplerSettingsData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtAutosamplerSettingsData
    {
        public bool Enabled { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/gas/status
    // -----------------------------------------------------------------------

    public class SdtGasStatusResponse
    {
        public bool Success { get; set; }
        public SdtGasStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtGasStatusData
    {
        public string ActiveGas { get; set; }
        /// <summary>
        /// Nullable, so an unreported flow rate stays null rather than 0 mL/min.
        /// </summary>
        public double? FlowRateMlPerMin { get; set; }
        public string Gas1Type { get; set; }
        public string Gas2Type { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/queue/validation
    // -----------------------------------------------------------------------

    public class SdtQueueValidationResponse
    {
        public bool Success { get; set; }
        public SdtQueueValidationData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtQueueValidationData
    {
        public bool Valid { get; set; }
        /// <summary>
        /// Starts empty, so a body without entries deserializes to an empty list; each entry
        /// repeats its own Valid flag.
        /// </summary>
        public List<SdtQueuedExperimentValidationResult> InvalidExperiments { get; set; }
            = new List<SdtQueuedExperimentValidationResult>();
    }

    public class SdtQueuedExperimentValidationResult
    {
        public string ExperimentId { get; set; }
        public bool Valid { get; set; }
        /// <summary>
        /// Errors and Warnings are separate lists of the same item type, each item with Code,
        /// Message and a Path string.
        /// </summary>
        public List<SdtValidationErrorItem> Errors { get; set; } = new List<SdtValidationErrorItem>();
        public List<SdtValidationErrorItem> Warnings { get; set; } = new List<SdtValidationErrorItem>();
    }

    public class SdtValidationErrorItem
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Path { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/queue/running/experiments
    // -----------------------------------------------------------------------

    public class SdtRunningQueueResponse
    {
        public bool Success { get; set; }
        public SdtRunningQueueData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtRunningQueueData
    {
        public bool IsRunning { get; set; }
        /// <summary>
        /// CurrentExperimentIndex and Count are plain ints, so both read 0 when absent; with an
        /// empty Experiments list, index 0 points at no entry.
        /// </summary>
        public int CurrentExperimentIndex { get; set; }
        public int Count { get; set; }
        public List<SdtQueuedExperimentItem> Experiments { get; set; } = new List<SdtQueuedExperimentItem>();
    }

    public class SdtQueuedExperimentItem
    {
        public string ExperimentId { get; set; }
        public string Name { get; set; }
        public string SampleName { get; set; }
        public string SampleBName { get; set; }
        public int Position { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// The nullable pan numbers stay null when the body omits them or sends null; SampleBName
        /// is a separate second sample name.
        /// </summary>
        public int? SamplePanNumber { get; set; }
        public int? ReferencePanNumber { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/queue/status
    // -----------------------------------------------------------------------

    public class SdtQueueStatusResponse
    {
        public bool Success { get; set; }
        public SdtQueueStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtQueueStatusData
    {
        public bool IsRunning { get; set; }
        /// <summary>
        /// CurrentExperimentId is a string that can be null, unlike the int index beside it, which
        /// falls back to 0.
        /// </summary>
        public string CurrentExperimentId { get; set; }
        public int CurrentExperimentIndex { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// The remaining and method times are nullable seconds, so null means no value was reported
        /// rather than zero seconds left.
        /// </summary>
        public double? RemainingTimeSeconds { get; set; }
        public double? RemainingSegmentTimeSeconds { get; set; }
        public double? MethodTimeSeconds { get; set; }
        public string CurrentSegment { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET / POST validation endpoints
    // -----------------------------------------------------------------------

    public class SdtExperimentValidationResponse
    {
        public bool Success { get; set; }
        public SdtExperimentValidationData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtExperimentValidationData
    {
        public bool Valid { get; set; }
        /// <summary>
        /// Reuses SdtValidationErrorItem, the same item type as the per-experiment queue validation
        /// results.
        /// </summary>
        public List<SdtValidationErrorItem> Errors { get; set; } = new List<SdtValidationErrorItem>();
        public List<SdtValidationErrorItem> Warnings { get; set; } = new List<SdtValidationErrorItem>();
    }

    // -----------------------------------------------------------------------
    // POST /api/queue/running/experiments
    // -----------------------------------------------------------------------

    public class SdtAddToRunningQueueResponse
    {
        public bool Success { get; set; }
        public SdtAddToRunningQueueData Data { get; set; }
        public object Error { get; set; }
    }

    public class SdtAddToRunningQueueData
    {
        public int Count { get; set; }
        /// <summary>
        /// Count is a plain int sent next to the ID list; nothing here ties it to
        /// AddedExperimentIds.Count.
        /// </summary>
        public List<string> AddedExperimentIds { get; set; } = new List<string>();
    }

    // -----------------------------------------------------------------------
    // GET /api/experiments/{id}
    // -----------------------------------------------------------------------

    public class SdtExperimentDetailResponse
    {
        public bool Success { get; set; }
        /// <summary>
        /// Data is untyped, so Newtonsoft deserializes the experiment body into JSON.NET tokens (a
        /// JObject for a JSON object), which the caller reads field by field.
        /// </summary>
        public object Data { get; set; }
        public object Error { get; set; }
    }
}
