/*
 * Defines the JSON shapes for the DSC instrument REST API. Each response is an envelope of
 * Success, Data and Error, with a typed Data class for each endpoint. Newtonsoft.Json maps bodies
 * onto these classes, and only two boolean flags carry explicit JsonProperty names. Initializers
 * supply the value kept when a field is absent, so state strings read "Idle" and lists start empty
 * rather than null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CalroVex.Common.TriosRestApi
{
    public class DscSuccessResponse
    {
        /// <summary>
        /// Starts true, so an envelope built in code reports success unless the caller clears it.
        /// The typed envelopes below default to false, so a body that lacks success reads as a
        /// failure.
        /// </summary>
        public bool Success { get; set; } = true;
        public object Data { get; set; }
        public object Error { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/instrument/status
    // -----------------------------------------------------------------------

    public class DscInstrumentStatusResponse
    {
        public bool Success { get; set; }
        public DscInstrumentStatusData Data { get; set; }
        public object Error { get; set; }
    }

    public class DscInstrumentStatusData
    {
        public string ProcedureState { get; set; } = "Idle";
        public string AutosamplerMotionState { get; set; } = "Idle";
        /// <summary>
        /// Nullable, so a missing or null reading stays null instead of becoming 0.0.
        /// </summary>
        public double? CurrentTemperature { get; set; }
        /// <summary>
        /// Pins the JSON name to autosamplerInMotion, as the attribute below does for
        /// instrumentIsBusy.
        /// </summary>
        [JsonProperty("autosamplerInMotion")]
        public bool AutosamplerInMotion { get; set; }
        public bool IsCalibrationState { get; set; }
        [JsonProperty("instrumentIsBusy")]
        public bool InstrumentIsBusy { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET /api/instrument/errors
    // -----------------------------------------------------------------------

    public class DscInstrumentErrorsResponse
    {
        public bool Success { get; set; }
        public DscInstrumentErrorsData Data { get; set; }
        public object Error { get; set; }
    }

    public class DscInstrumentErrorsData
    {
        public bool HasErrors { get; set; }
        /// <summary>
        /// Starts empty, so under default Newtonsoft settings a body that omits errors leaves an
        /// empty list; an explicit null replaces it.
        /// </summary>
        public List<DscInstrumentErrorItem> Errors { get; set; } = new List<DscInstrumentErrorItem>();
    }

    public class DscInstrumentErrorItem
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Severity { get; set; }
        public string Source { get; set; }
    }

    // -----------------------------------------------------------------------
    // GET / POST validation endpoints
    // -----------------------------------------------------------------------

    public class DscQueueValidationResponse
    {
        public bool Success { get; set; }
        public DscQueueValidationData Data { get; set; }
        public object Error { get; set; }
    }

    public class DscQueueValidationData
    {
        public bool Valid { get; set; }
        /// <summary>
        /// Starts empty, so a body without this field yields an empty list rather than null.
        /// </summary>
        public List<DscQueuedExperimentValidationResult> InvalidExperiments { get; set; }
            = new List<DscQueuedExperimentValidationResult>();
    }

    public class DscQueuedExperimentValidationResult
    {
        public string ExperimentId { get; set; }
        public bool Valid { get; set; }
        public List<DscValidationErrorItem> Errors { get; set; } = new List<DscValidationErrorItem>();
        public List<DscValidationErrorItem> Warnings { get; set; } = new List<DscValidationErrorItem>();
    }

    public class DscValidationErrorItem
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Path { get; set; }
    }
}
