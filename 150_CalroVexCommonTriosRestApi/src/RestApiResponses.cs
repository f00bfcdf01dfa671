using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// Health status response model
    /// </summary>
    public class HealthStatus
    {
        public string Status { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; }
        public int ProcessId { get; set; }
        public string InstanceName { get; set; } = string.Empty;
        public int Port { get; set; }
    }

    /// <summary>
    /// Request model for setting UI enabled state
    /// </summary>
    public class SetUIEnabledRequest
    {
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// Request model for showing a message
    /// </summary>
    public class ShowMessageRequest
    {
        public string Title { get; set; } = "Message";
        public string Message { get; set; } = string.Empty;
        public string Buttons { get; set; } = "OK";
        public string Icon { get; set; } = "Information";
    }

    /// <summary>
    /// Request model for showing a notification
    /// </summary>
    public class ShowNotificationRequest
    {
        public string Level { get; set; } = "Information";
        public string Message { get; set; } = string.Empty;
        public ushort Code { get; set; }
        public bool? ShowDialog { get; set; }
    }

    /// <summary>
    /// Instrument information response model
    /// </summary>
    public class InstrumentInfoResponse
    {
        public string InstrumentType { get; set; } = string.Empty;
        public string InstrumentName { get; set; } = string.Empty;
        public string SerialNumber { get; set; } = string.Empty;
        public string FirmwareVersion { get; set; } = string.Empty;
        public bool IsReady { get; set; }
    }

    /// <summary>
    /// Instrument capabilities response model
    /// </summary>
    public class InstrumentCapabilitiesResponse
    {
        public string InstrumentType { get; set; } = string.Empty;
        public bool SupportsPause { get; set; }
        public bool SupportsPanSelection { get; set; }
        public bool SupportsModulated { get; set; }
        public bool IsRheology { get; set; }
        public bool IsThermal { get; set; }
        public bool? SupportsLidControl { get; set; }
        public bool? SupportsFurnaceControl { get; set; }
        public bool? SupportsGasControl { get; set; }
        public bool? SupportsPanTare { get; set; }
        public bool? SupportsGeometry { get; set; }
        public bool? SupportsGapControl { get; set; }
        public bool SupportsExperiments { get; set; }
        public bool? SupportsSequences { get; set; }
        public bool? SupportsQueue { get; set; }
        public List<string> QueueTypes { get; set; } = new List<string>();
        public bool SupportsExperimentModification { get; set; }
        public bool SupportsProcedureModification { get; set; }
    }

    /// <summary>
    /// Test execution status response model
    /// </summary>
    public class TestStatusResponse
    {
        public bool IsRunning { get; set; }
        public string Status { get; set; } = "Idle";
        public string InstrumentType { get; set; } = string.Empty;
        public bool CanStart { get; set; }
    }

    /// <summary>
    /// Instance info model (for InstanceDiscoveryService)
    /// </summary>
    public class InstanceInfo
    {
        public string InstanceName { get; set; } = string.Empty;
        public string InstrumentIp { get; set; } = string.Empty;
        public int Port { get; set; }
        public string BaseUrl { get; set; } = string.Empty;
        public int ProcessId { get; set; }
    }

    #region TMA Response Models

    /// <summary>
    /// Furnace status response
    /// </summary>
    public class TmaFurnaceStatusResponse
    {
        public bool Success { get; set; }
        public TmaFurnaceStatusData Data { get; set; }
        public object Error { get; set; }
    }

    /// <summary>
    /// Furnace motion status data
    /// </summary>
    public class TmaFurnaceStatusData
    {
        /// <summary>Motion state: "closed", "open", or "between_states"</summary>
        public string MotionState { get; set; } = "closed";
        /// <summary>Whether motion is currently in progress</summary>
        public bool IsMoving { get; set; }
        /// <summary>Whether furnace is fully open</summary>
        public bool IsOpen { get; set; }
    }

    /// <summary>
    /// Probe status response
    /// </summary>
    public class TmaProbeStatusResponse
    {
        public bool Success { get; set; }
        public TmaProbeStatusData Data { get; set; }
        public object Error { get; set; }
    }

    /// <summary>
    /// Probe status data
    /// </summary>
    public class TmaProbeStatusData
    {
        /// <summary>Probe position (e.g. "down")</summary>
        public string Position { get; set; } = "down";
        /// <summary>Position state enum string</summary>
        public string PositionState { get; set; } = "PROBE_POSITION_STATE_DOWN";
        /// <summary>Whether motion is currently in progress</summary>
        public bool IsMoving { get; set; }
    }

    /// <summary>
    /// Probe configuration response
    /// </summary>
    public class TmaProbeConfigurationResponse
    {
        public bool Success { get; set; }
        public TmaProbeConfigurationData Data { get; set; }
        public object Error { get; set; }
    }

    /// <summary>
    /// Probe configuration data
    /// </summary>
    public class TmaProbeConfigurationData
    {
        /// <summary>Probe type: "none", "flat_tip", "hemi_spherical_tip", "spherical_tip", "dipping_probe", "macro_expansion", "wideArea_expansion"</summary>
        public string ProbeType { get; set; } = "none";
    }

    /// <summary>
    /// Sample length status response
    /// </summary>
    public class TmaLengthStatusResponse
    {
        public bool Success { get; set; }
        public TmaLengthStatusData Data { get; set; }
        public object Error { get; set; }
    }

    /// <summary>
    /// Sample length status data
    /// </summary>
    public class TmaLengthStatusData
    {
        public double CurrentLength { get; set; }
        public string LengthUnits { get; set; } = "mm";
        public bool IsZeroed { get; set; }
        public bool IsMeasuring { get; set; }
        public bool IsZeroing { get; set; }
        public double? LastMeasurement { get; set; }
        public string LastMeasurementUnits { get; set; } = "mm";
    }

    /// <summary>
    /// Instrument status response
    /// </summary>
    public class TmaInstrumentStatusResponse
    {
        public bool Success { get; set; }
        public TmaInstrumentStatusData Data { get; set; }
        public object Error { get; set; }
    }

    /// <summary>
    /// Instrument status data (comprehensive)
    /// </summary>
    public class TmaInstrumentStatusData
    {
        public string InstrumentId { get; set; }
        public string InstrumentType { get; set; } = "TMA";
        public bool IsOnline { get; set; }
        public string CurrentOperation { get; set; } = "idle";
        /// <summary>Furnace/chamber temperature (°C).</summary>
        public double? CurrentTemperature { get; set; }
        [JsonProperty("instrumentIsBusy")]
        public bool IsInstrumentBusy { get; set; }
        public bool CanPerformMotionOperations { get; set; }
        /// <summary>
        /// True when a new TMA experiment or sequence may start (TRIOS <c>CheckAllowStart</c> succeeds and nothing is running).
        /// Authoritative readiness for POST /experiment and POST /sequence; independent of per-queue depth.
        /// </summary>
        public bool CanStart { get; set; } = false;
        public TmaFurnaceStatusData FurnaceStatus { get; set; }
        public TmaProbeStatusData ProbeStatus { get; set; }
        public TmaLengthStatusData LengthStatus { get; set; }
        public string ErrorState { get; set; }
    }

    /// <summary>
    /// Standard error response for TMA endpoints
    /// </summary>
    public class ErrorResponse
    {
        public bool Success { get; set; }
        public object Data { get; set; }
        public ErrorDetail Error { get; set; }
    }

    /// <summary>
    /// Error detail structure
    /// </summary>
    public class ErrorDetail
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public object Details { get; set; }
        /// <summary>
        /// True when the error response can accept <c>?force=true</c> and retry (e.g. pre-procedure
        /// warnings that require a user decision). Serialized as <c>error.canForce</c>.
        /// </summary>
        [JsonProperty("canForce")]
        public bool? CanForce { get; set; }
    }

    /// <summary>
    /// Non-blocking maintenance warning on a successful REST response (<c>warnings[]</c>).
    /// Matches instrument wire <c>[{ "code", "message" }]</c>.
    /// </summary>
    public class RestApiDialogWarningWire
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Success response for control commands (RG-2.0.21).  Merges <c>{ "success": true, "data": true }</c>
    /// with optional <c>warnings[]</c>.
    /// </summary>
    public class ControlCommandSuccessResponse
    {
        public bool Success { get; set; } = true;
        public bool Data { get; set; } = true;
        public object Error { get; set; }

        /// <summary>
        /// Defaults to an empty list so commands with no maintenance warnings still expose the
        /// RG-2.0.21 <c>warnings</c> field.
        /// </summary>
        public List<RestApiDialogWarningWire> Warnings { get; set; } = new List<RestApiDialogWarningWire>();
    }

    /// <summary>
    /// Success response for TMA operations
    /// </summary>
    public class TmaSuccessResponse
    {
        public bool Success { get; set; } = true;
        public object Data { get; set; }
        public object Error { get; set; }
    }

    /// <summary>
    /// Request body for <c>POST /experiments/movePosition</c> only. Optional <c>queueType</c>: thermal <c>iQueue</c>,
    /// <c>rQueue</c>, <c>tQueue</c>; rheology <c>vQueue</c>, <c>fQueue</c>. Omitted or null →
    /// <c>iQueue</c> for thermal, <c>fQueue</c> for rheology.
    /// </summary>
    public class TmaQueueMoveRequest
    {
        public int? NewPosition { get; set; } // 1-based position for the experiment to move to
        /// <summary>
        /// Which experiment queue to reorder (<c>iQueue</c>, <c>rQueue</c>, <c>tQueue</c>, <c>vQueue</c>,
        /// <c>fQueue</c>). Omitted/null/empty → default <c>iQueue</c> (thermal) or <c>fQueue</c> (rheology).
        /// </summary>
        public string QueueType { get; set; }
    }

    /// <summary>
    /// Request body for <c>POST /experiments/copyToQueue</c> only (not movePosition). Optional <c>queueType</c>:
    /// <c>iQueue</c>, <c>rQueue</c>, <c>tQueue</c>, <c>cQueue</c>, <c>bQueue</c>, <c>uQueue</c>. Omitted or null →
    /// instrument-dependent default (<c>iQueue</c> Thermal/ULTA, <c>cQueue</c> TwinCAT standalone TMA, <c>bQueue</c>
    /// TwinCAT DMA inside a Rheometer).
    /// </summary>
    public class ThermalQueueCopyRequest
    {
        public string ExperimentId { get; set; }
        public int? Position { get; set; } // 1-based: where to copy the experiment in this queue
        /// <summary>
        /// Which experiment queue to copy into: <c>iQueue</c>, <c>rQueue</c>, <c>tQueue</c>, <c>cQueue</c>,
        /// <c>bQueue</c>, <c>uQueue</c>. Omitted/null/empty → instrument-dependent default (see remarks on class).
        /// </summary>
        public string QueueType { get; set; }
    }

    #endregion
}
