namespace CalroVex.Common.PublicInterfaces.RestApi
{
    /// <summary>
    /// Request center Request strings, error identifiers and Request.Info.Ex keys for HR REST; the
    /// string values form the wire contract, so renaming a constant is harmless but changing its
    /// value is not.
    /// </summary>
    public static class HrRestRequestCenterConstants
    {
        /// <summary>
        /// Facility name that tags HR REST errors; together with the error identifiers below it
        /// forms the code a REST client sees.
        /// </summary>
        public const string FacilityHrRest = "HR_REST";
        public const string ErrorInstrumentOffline = "INSTRUMENT_OFFLINE";
        public const string ErrorCommunication = "COMMUNICATION_ERROR";
        public const string ErrorFeatureNotSupported = "FEATURE_NOT_SUPPORTED";
        public const string ErrorWrongInstrument = "INVALID_INSTRUMENT_TYPE";
        public const string ErrorNotImplemented = "NOT_IMPLEMENTED";
        /// <summary>
        /// Raised when a command needs a rheology mode other than the active one.
        /// </summary>
        public const string ErrorWrongRheologyMode = "WRONG_RHEOLOGY_MODE";
        public const string ErrorInvalidParameter = "INVALID_PARAMETER";
        public const string ErrorOutOfRange = "OUT_OF_RANGE";
        public const string ErrorUiUnavailable = "UI_UNAVAILABLE";
        public const string ErrorTimeout = "TIMEOUT";
        public const string ErrorInternal = "INTERNAL_ERROR";
        /// <summary>
        /// Raised when a command needs a mounted geometry, for example a calibration on the active
        /// geometry.
        /// </summary>
        public const string ErrorGeometryNotMounted = "GEOMETRY_NOT_MOUNTED";
        public const string ErrorNoExperiment = "NO_EXPERIMENT";
        public const string ErrorNoProcedure = "NO_PROCEDURE";
        public const string ErrorFileNotFound = "FILE_NOT_FOUND";
        public const string ErrorNotFound = "NOT_FOUND";
        public const string ErrorStateTransitionNotAllowed = "STATE_TRANSITION_NOT_ALLOWED";
        /// <summary>
        /// Busy-state errors, kept apart from STATE_TRANSITION_NOT_ALLOWED so a client can tell a
        /// retryable wait from a refused transition.
        /// </summary>
        public const string ErrorInstrumentBusy = "INSTRUMENT_BUSY";

        /// <summary>
        /// Raised when a write is refused because a procedure is executing.
        /// </summary>
        public const string ErrorProcedureRunning = "PROCEDURE_RUNNING";
        /// <summary>
        /// Raised when a documented precondition of a command does not hold, such as a mounted
        /// geometry during a transducer bench calibration.
        /// </summary>
        public const string ErrorPreconditionFailed = "PRECONDITION_FAILED";

        /// <summary>
        /// Request.Info.Ex keys: the first marks a request as handled; the second carries the JSON
        /// success payload, with a distinct value from the DMA key so the two families never read
        /// each other's payload.
        /// </summary>
        public const string InfoExHandled = "Handled";
        public const string InfoExJsonResult = "HR_REST_JSON_RESULT";

        /// <summary>
        /// Request.Info.Ex flag telling the request center to force the modal view (and the
        /// experiment test-id confirmation) aside when <c>RequestCenter.RequestThreadSafe</c>
        /// observes a view-open rejection. Set on data-entry endpoints (geometry/sample/procedure
        /// PUT and PATCH) when no <c>forceOnModalOpen</c> query parameter is supplied, so a REST
        /// write that hits an already-open modal view displaces the modal and proceeds instead of
        /// stalling.
        /// </summary>
        public const string InfoExForceModalOverride = "HR_REST_FORCE_MODAL";

        /// <summary>
        /// Request.Info.Ex set on a modal-view-rejected response to tell the REST handler the
        /// rejection came from an already-open modal view and is therefore safe to re-issue
        /// with <see cref="InfoExForceModalOverride"/>. Read by both the REST request spin-wait
        /// loop (so the HTTP response carries a force-overridable error code) and elevated
        /// actions that can force the modal aside (<c>InvokeModalSecondaryActionThreadSafe</c>),
        /// which exchange this flag for <see cref="InfoExForceModalOverride"/> when the caller
        /// supplied <c>forceOnModalOpen=true</c>.
        /// </summary>
        public const string InfoExModalRejectionCanForce = "HR_REST_MODAL_REJECTION_CAN_FORCE";

        /// <summary>
        /// Request.Info.Ex carrying dialog warnings raised during the action (the experiment
        /// test-id confirmation a create raises, and any validation/overlap warnings a write
        /// raises). Surfaced in the JSON response <c>warnings</c> array. Named apart from
        /// <c>CalroVex.UserDialogManager.InfoDialogWarnings</c> (raised internally by the
        /// instrument) to avoid confusing the two through a broad (instrument-wide) using.
        /// </summary>
        public const string InfoExDialogWarnings = "HR_REST_DIALOG_WARNINGS";

        /// <summary>
        /// Gap commands; axial motor status is read through GET_AXIAL_STATUS rather than these.
        /// </summary>
        public const string CmdGetGapStatus = "GET_GAP_STATUS";
        public const string CmdPostGapGoToGap = "POST_GAP_GO_TO_GAP";
        public const string CmdPostGapZero = "POST_GAP_ZERO";
        public const string CmdPostGapGoToGeometryGap = "POST_GAP_GO_TO_GEOMETRY_GAP";
        public const string CmdPostGapGoToTrimGap = "POST_GAP_GO_TO_TRIM_GAP";
        public const string CmdPostGapRaiseHead = "POST_GAP_RAISE_HEAD";
        public const string CmdPostGapStop = "POST_GAP_STOP";

        /// <summary>CoR normal-force transducer REST commands.</summary>
        public const string CmdGetNormalForce = "GET_NORMAL_FORCE";
        /// <summary>
        /// Normal-force commands. The mode and tare commands below are separate from configuration
        /// and setpoint, so a client can change the mode without resending the setpoint.
        /// </summary>
        public const string CmdPostNormalForceStart = "POST_NORMAL_FORCE_START";
        public const string CmdPostNormalForceStop = "POST_NORMAL_FORCE_STOP";
        public const string CmdPutNormalForceConfiguration = "PUT_NORMAL_FORCE_CONFIGURATION";
        public const string CmdPutNormalForceSetpoint = "PUT_NORMAL_FORCE_SETPOINT";
        public const string CmdPostNormalForceCommand = "POST_NORMAL_FORCE_COMMAND";

        /// <summary>
        /// Normal-force mode read and write, tare, and a status snapshot.
        /// </summary>
        public const string CmdGetNormalForceMode = "GET_NORMAL_FORCE_MODE";
        public const string CmdPutNormalForceMode = "PUT_NORMAL_FORCE_MODE";
        public const string CmdPostNormalForceTare = "POST_NORMAL_FORCE_TARE";
        public const string CmdGetNormalForceStatus = "GET_NORMAL_FORCE_STATUS";

        /// <summary>Axial motor status (gap queries use <see cref="CmdGetGapStatus"/>).</summary>
        public const string CmdGetAxialStatus = "GET_AXIAL_STATUS";

        /// <summary>Rotation subsystem status, motor mode/lock, and motions.</summary>
        public const string CmdGetRotationStatus = "GET_ROTATION_STATUS";

        /// <summary>
        /// Rotation motor mode and lock read/write plus fixed motions; the motion commands with
        /// targets are listed separately below.
        /// </summary>
        public const string CmdGetRotationMotorMode = "GET_ROTATION_MOTOR_MODE";
        public const string CmdPutRotationMotorMode = "PUT_ROTATION_MOTOR_MODE";
        public const string CmdPostRotationStop = "POST_ROTATION_STOP";
        public const string CmdGetRotationMotorLock = "GET_ROTATION_MOTOR_LOCK";
        public const string CmdPutRotationMotorLock = "PUT_ROTATION_MOTOR_LOCK";
        public const string CmdPostRotationZeroDisplacement = "POST_ROTATION_ZERO_DISPLACEMENT";
        public const string CmdPostRotationGoHome = "POST_ROTATION_GO_HOME";
        public const string CmdPostRotationGoToAlignment = "POST_ROTATION_GO_TO_ALIGNMENT";

        /// <summary>Run rotational displacement motion (<c>position</c> / <c>speed</c>, degrees / deg/s).</summary>
        public const string CmdGetRotationDisplacement = "GET_ROTATION_DISPLACEMENT";

        /// <summary>
        /// Starts the displacement motion; the GET above reads its position and speed.
        /// </summary>
        public const string CmdPostRotationDisplacement = "POST_ROTATION_DISPLACEMENT";

        /// <summary>Run rotational velocity motion (RPM / torque limit).</summary>
        public const string CmdPostRotationVelocity = "POST_ROTATION_VELOCITY";

        /// <summary>Run rotational torque motion (uN·m target / rad/s speed limit).</summary>
        public const string CmdPostRotationTorque = "POST_ROTATION_TORQUE";

        /// <summary>Alignment slot position (motor steps) and limits.</summary>
        public const string CmdGetRotationSlot = "GET_ROTATION_SLOT";

        /// <summary>
        /// Moves to the alignment slot read by GET_ROTATION_SLOT.
        /// </summary>
        public const string CmdPostRotationGoToSlot = "POST_ROTATION_GO_TO_SLOT";

        /// <summary>Experiment-scoped rotational/oscillatory execution status.</summary>
        public const string CmdGetRotationalStatus = "GET_ROTATIONAL_STATUS";

        /// <summary>Manual rheology setpoints (Live Data toolbar panel).</summary>
        public const string CmdPutRheologyStrain = "PUT_RHEOLOGY_STRAIN";

        /// <summary>
        /// Shear rate and stress-mode setpoints for the same manual rheology panel as the strain
        /// setpoint.
        /// </summary>
        public const string CmdPutRheologyShearRate = "PUT_RHEOLOGY_SHEAR_RATE";
        public const string CmdPutRheologyStressMode = "PUT_RHEOLOGY_STRESS_MODE";

        /// <summary>
        /// Bearing mode write and status read.
        /// </summary>
        public const string CmdPutBearingMode = "PUT_BEARING_MODE";
        public const string CmdGetBearingStatus = "GET_BEARING_STATUS";

        /// <summary>Current temperature sensor reading from the instrument (Celsius).</summary>
        public const string CmdGetTemperature = "GET_TEMPERATURE";

        /// <summary>Write the active temperature setpoint (toolbar "Set" path: <c>OvenTemperatureUserInterface.OnSetButtonClicked</c>
        /// → <c>HrInstrument.AddSetRangesTemperatureAndTurnStateOn</c>). The request is response-bearing — the request center waits for completion (or hard rejection) and the REST handler returns 200/409 with the instrument's validation outcome.</summary>
        public const string CmdPutTemperatureSetpoint = "PUT_TEMPERATURE_SETPOINT";

        /// <summary>Toggle the temperature subsystem state (<c>"On"</c> / <c>"Off"</c>). Response-bearing; same round trip as the setpoint command.</summary>
        public const string CmdPutTemperatureState = "PUT_TEMPERATURE_STATE";

        /// <summary>Snapshot of temperature subsystem status flags.</summary>
        public const string CmdGetTemperatureStatus = "GET_TEMPERATURE_STATUS";

        /// <summary>Fluid bath fill / drain action state machine.</summary>
        public const string CmdPostFluidBathFill = "POST_FLUID_BATH_FILL";

        /// <summary>
        /// Drain is part of the same fill/drain state machine; the status command reads its current
        /// state.
        /// </summary>
        public const string CmdPostFluidBathDrain = "POST_FLUID_BATH_DRAIN";
        public const string CmdGetFluidBathStatus = "GET_FLUID_BATH_STATUS";

        /// <summary>Current humidity sensor reading from the instrument (%RH).</summary>
        public const string CmdGetHumidity = "GET_HUMIDITY";

        /// <summary>Write the active humidity setpoint (same Plus and Control path as the setpoint command). Response-bearing.</summary>
        public const string CmdPutHumiditySetpoint = "PUT_HUMIDITY_SETPOINT";

        /// <summary>Snapshot of humidity control status flags.</summary>
        public const string CmdGetHumidityStatus = "GET_HUMIDITY_STATUS";

        /// <summary>Toggle the purge gas subsystem within safe limits.</summary>
        public const string CmdPutPurgeGasState = "PUT_PURGE_GAS_STATE";

        /// <summary>Current read-back of the purge gas-present Boolean (<c>IsGasPresent</c> next to <c>CmdPutPurgeGasState</c>).</summary>
        public const string CmdGetPurgeGasStatus = "GET_PURGE_GAS_STATUS";

        /// <summary>Snapshot of the test environment frame (<c>{Temperature, Humidity, Purge}</c>) — same object the experiment TestEnvironment GET returns under <c>$.Data.Environment</c> in <c>instruments/hr/api/test-environment/GET.md</c>.</summary>
        public const string CmdGetEnvironmentStatus = "GET_ENVIRONMENT_STATUS";

        /// <summary>Toggle trimmer motion after the trim gap is established.</summary>
        public const string CmdPutTrimmerMotion = "PUT_TRIMMER_MOTION";

        /// <summary>Move axis to an absolute <c>TrimGap</c> (µm). Response-bearing; same round trip as the motion toggle.</summary>
        public const string CmdPostTrimmerGoToGap = "POST_TRIMMER_GO_TO_GAP";

        /// <summary>Snapshot of IsTrimming and LastTrimPosition.</summary>
        public const string CmdGetTrimmerStatus = "GET_TRIMMER_STATUS";

        /// <summary>Interfacial pump toggle for route start.</summary>
        public const string CmdPutInterfacialPumpState = "PUT_INTERFACIAL_PUMP_STATE";

        /// <summary>Current read-back of the interfacial pump on/off flag.</summary>
        public const string CmdGetInterfacialPump = "GET_INTERFACIAL_PUMP";

        /// <summary>
        /// Status snapshot of the interfacial pump, separate from the plain on/off read-back above.
        /// </summary>
        public const string CmdGetInterfacialPumpStatus = "GET_INTERFACIAL_PUMP_STATUS";

        /// <summary>Consolidated snapshot of accessory status (temperature, humidity, purge, bath, pump).</summary>
        public const string CmdGetAccessoriesStatus = "GET_ACCESSORIES_STATUS";

        // ---- geometry: active and library -----------------------------------------------
        /// <summary>Instrument geometry library (all inserts + IFT holders), mirrors library.xml.</summary>
        public const string CmdGetGeometry = "GET_GEOMETRY";

        /// <summary>Mountable geometry availability: platforms, holders, smart-swap presence.</summary>
        public const string CmdGetGeometryAvailable = "GET_GEOMETRY_AVAILABLE";

        /// <summary>Active-geometry lifecycle snapshot (status, slot, mounted token, HR-Plus present).</summary>
        public const string CmdGetGeometryActiveStatus = "GET_GEOMETRY_ACTIVE_STATUS";

        /// <summary>Alias for <c>CmdGetGeometryActiveStatus</c>.</summary>
        public const string CmdGetGeometryStatus = "GET_GEOMETRY_STATUS";

        /// <summary>Active geometry resource: library index, label, dimensions, trim cap / z gap.</summary>
        public const string CmdGetGeometryActive = "GET_GEOMETRY_ACTIVE";

        /// <summary>PUT switches the active geometry library index.</summary>
        public const string CmdPutGeometryActive = "PUT_GEOMETRY_ACTIVE";

        /// <summary>Dimensions for a geometry: PUT applies with size-change offset, GET snapshots.</summary>
        public const string CmdGetGeometryActiveDimensions = "GET_GEOMETRY_ACTIVE_DIMENSIONS";

        /// <summary>
        /// PUT applies the dimensions together with the size-change offset; see
        /// DimensionChangeOffsetEnum for the offset strategies.
        /// </summary>
        public const string CmdPutGeometryActiveDimensions = "PUT_GEOMETRY_ACTIVE_DIMENSIONS";

        /// <summary>Calibration settings for a geometry: PUT applies, GET snapshots.</summary>
        public const string CmdGetGeometryActiveCalibration = "GET_GEOMETRY_ACTIVE_CALIBRATION";

        /// <summary>
        /// PUT applies the calibration settings read by the GET above.
        /// </summary>
        public const string CmdPutGeometryActiveCalibration = "PUT_GEOMETRY_ACTIVE_CALIBRATION";

        /// <summary>Run inertia calibration on the active geometry (response-bearing; 409s if one is already running).</summary>
        public const string CmdPostGeometryActiveCalInertia = "POST_GEOMETRY_ACTIVE_CAL_INERTIA";

        /// <summary>Run axial mass calibration on the active geometry (response-bearing; 409s if one is already running).</summary>
        public const string CmdPostGeometryActiveCalMass = "POST_GEOMETRY_ACTIVE_CAL_MASS";

        /// <summary>Run gap zero calibration on the active geometry (response-bearing; 409s if one is already running).</summary>
        public const string CmdPostGeometryActiveCalGapZero = "POST_GEOMETRY_ACTIVE_CAL_GAP_ZERO";

        /// <summary>Start smart-swap read of geometry data from the tool.</summary>
        public const string CmdPostGeometrySmartSwapRead = "POST_GEOMETRY_SMART_SWAP_READ";

        /// <summary>Start smart-swap write of geometry data to the tool.</summary>
        public const string CmdPostGeometrySmartSwapWrite = "POST_GEOMETRY_SMART_SWAP_WRITE";

        /// <summary>Create (or update) a geometry definition: insert into library root, optionally activate and apply dimensions / calibration.</summary>
        public const string CmdPostGeometryCreate = "POST_GEOMETRY_CREATE";

        /// <summary>Delete a geometry definition from library root (only geometries without saved data).</summary>
        public const string CmdPostGeometryDelete = "POST_GEOMETRY_DELETE";

        // ---- experiment: active experiment + only PUT/POST ----------------------------
        /// <summary>Active experiment metadata: guid, type, paths, used flag.</summary>
        public const string CmdGetExperiment = "GET_EXPERIMENT";

        /// <summary>Create a fresh experiment (persist the active dataset).</summary>
        public const string CmdPostExperimentCreate = "POST_EXPERIMENT_CREATE";

        /// <summary>Active sample: no-sample flag, storage select name, notes, dimensions.</summary>
        public const string CmdGetSampleInfo = "GET_SAMPLE_INFO";

        /// <summary>
        /// Sample info and sample dimensions writes are data-entry endpoints, so they get the
        /// force-modal flag when no forceOnModalOpen query parameter is supplied.
        /// </summary>
        public const string CmdPutSampleInfo = "PUT_SAMPLE_INFO";
        /// <summary>
        /// Sample dimensions read and write, kept apart from sample info so dimensions can be
        /// changed alone.
        /// </summary>
        public const string CmdGetSampleDimensions = "GET_SAMPLE_DIMENSIONS";
        public const string CmdPutSampleDimensions = "PUT_SAMPLE_DIMENSIONS";

        /// <summary>Active procedure: root name/path plus the full step list (+ pluggable step selection).</summary>
        public const string CmdGetProcedure = "GET_PROCEDURE";

        /// <summary>Set procedure step durations and/or executed-procedure overrides for <c>ContextPath</c> (body needs at least <c>samplename</c> so save can locate the procedure file).</summary>
        public const string CmdPatchProcedureOverride = "PATCH_PROCEDURE_OVERRIDE";

        /// <summary>
        /// Full procedure write; a data-entry endpoint, so the force-modal override applies when no
        /// forceOnModalOpen query parameter is supplied.
        /// </summary>
        public const string CmdPutProcedure = "PUT_PROCEDURE";

        /// <summary>Stable GUID of the instrument-wide (singleton) experiment — unchanged by procedure/sample edits, unlike <see cref="CmdGetExperiment"/> whose fields are all mutable.</summary>
        public const string CmdGetExperimentStatus = "GET_EXPERIMENT_STATUS";

        // ---- hr instrument: hardware identity/health/events/errors -------------
        /// <summary>Capabilities: rheology modes, supported plugins.</summary>
        public const string CmdGetCapabilities = "GET_CAPABILITIES";

        /// <summary>Detail capabilities status (millisecond availability per action).</summary>
        public const string CmdGetCapabilitiesStatus = "GET_CAPABILITIES_STATUS";

        /// <summary>Hardware identity: CoR serials and FPGA firmware version.</summary>
        public const string CmdGetInstrumentInfo = "GET_HR_INSTRUMENT_INFO";

        /// <summary>Calibration summary: zero calibration, inertia/alignment staleness, CoR level.</summary>
        public const string CmdGetCalibration = "GET_CALIBRATION";

        /// <summary>Detail calibration status.</summary>
        public const string CmdGetCalibrationStatus = "GET_CALIBRATION_STATUS";

        /// <summary>Write the three temperature gain coefficients. Synchronous: returns the validation outcome.</summary>
        public const string CmdPutCalibrationTempSpanOffset = "PUT_CALIBRATION_TEMP_SPAN_OFFSET";

        /// <summary>Calibrate the head bearing as a friction source against a known axial load (blocking, long-running). Settings live in query params rather than a body because Live Data ↔ Manual mode is a hardware toggle persisted to flash without firing any IDL event — REST manages the hardware transition internally and restores the mode the user started in.</summary>
        public const string CmdPostCalibrationRotationBearingFriction = "POST_CALIBRATION_ROTATION_BEARING_FRICTION";

        /// <summary>Zero the head bearing friction coefficient (no flash commit, blocking).</summary>
        public const string CmdPostCalibrationRotationBearingCompliance = "POST_CALIBRATION_ROTATION_BEARING_COMPLIANCE";

        /// <summary>Run a bench calibration of the internal force and/or torque transducers (blocking; requires no geometry mounted and motor not busy).</summary>
        public const string CmdPostCalibrationTransducerZero = "POST_CALIBRATION_TRANSDUCER_ZERO";

        /// <summary>High-level instrument state snapshot: power, motor, mutating busy-flag set.</summary>
        public const string CmdGetStatus = "GET_HR_INSTRUMENT_STATUS";

        /// <summary>Polling-class sidecar of <see cref="CmdGetStatus"/> with the heavy Execution freetext / ActiveErrors body stripped — see the lightweight-status builder spec for rationale.</summary>
        public const string CmdGetLightweightStatus = "GET_HR_LIGHTWEIGHT_STATUS";

        /// <summary>Power, standby, or motor-service control.</summary>
        public const string CmdPutState = "PUT_HR_INSTRUMENT_STATE";

        /// <summary>Add an instrument event-log entry.</summary>
        public const string CmdPostEvents = "POST_EVENTS";

        /// <summary>Status of the instrument error queue.</summary>
        public const string CmdGetErrorsStatus = "GET_ERRORS_STATUS";

        /// <summary>Instrument error queue.</summary>
        public const string CmdGetErrors = "GET_HR_ERRORS";

        /// <summary>Acknowledge/remove selected errors (or all when none specified).</summary>
        public const string CmdPostErrorAcknowledge = "POST_ERROR_ACKNOWLEDGE";
    }
}
