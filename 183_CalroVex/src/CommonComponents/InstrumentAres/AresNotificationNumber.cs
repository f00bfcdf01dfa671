namespace CalroVex.CommonComponents.InstrumentAres
{
    /// <summary>
    /// Notification codes unique to the ARES instruments.
    /// </summary>
    public class AresNotificationNumber
    {
        #region Public Constants

        /// <summary>
        /// RunStateError sits apart from the 29210 block. New codes must not reuse a value already
        /// declared here, because callers compare on the numeric code alone.
        /// </summary>
        public const ushort RunStateError = 29003;
        /// <summary>
        /// Bad procedure.
        /// </summary>
        public const ushort BadProcedure = 29210;
        /// <summary>
        /// The start test failed 
        /// </summary>
        public const ushort StartTestFailed = 29211;
        /// <summary>
        /// The bad instrument events file.
        /// </summary>
        public const ushort BadInstrumentEventsFile = 29212;
        /// <summary>
        /// The bad firmware directory
        /// </summary>
        public const ushort BadFirmwareFolder = 29213;
        /// <summary>
        /// Firmware update failure.
        /// </summary>
        public const ushort FirmwareUpdateFailed = 29214;
        /// <summary>
        /// DMA manual test state, begin command issued
        /// </summary>
        public const ushort DMAManualBegin = 29280;
        /// <summary>
        /// DMA manual test state update event.
        /// </summary>
        public const ushort DMAManualUpdate = 29281;
        /// <summary>
        /// dma manual test state, transition event.
        /// </summary>
        public const ushort DMAManualTransition = 29282;
        /// <summary>
        /// DMA manual test state kill event.
        /// </summary>
        public const ushort DMAManualKill = 29283;
        /// <summary>
        /// DMA manual test state next event.
        /// </summary>
        public const ushort DMAManualNext = 29284;
        /// <summary>
        /// DMA test check failure event.
        /// </summary>
        public const ushort DMATestCheckFail = 29285;
        /// <summary>
        /// DMA equilibrium event.
        /// </summary>
        public const ushort DMAEquilibriumAbort = 29286;
        /// <summary>
        /// DMA modify temp ramp parameter event.
        /// </summary>
        public const ushort DMAModifyTempRamp = 29287;
        /// <summary>
        /// DMA modify temp ramp parameter accepted event.
        /// </summary>
        public const ushort DMAModifyTempRamp2 = 29288;
        /// <summary>
        /// DMA modify temp ramp parameter failed event.
        /// </summary>
        public const ushort DMAModifyTempRampStatus = 29289;
        /// <summary>
        /// A hardware fault or software fault has been detected that can damage the instrument, the test is stopped.
        /// </summary>
        public const ushort GuardianStopTest = 29290;
        /// <summary>
        /// DMA modify temp ramp parameter succeeded event.
        /// </summary>
        public const ushort DMAModifyTempRampSuccess = 29291;
        /// <summary>
        /// DMA modify temp ramp parameter failed event.
        /// </summary>
        public const ushort DMAModifyTempRampFailed = 29292;
        /// <summary>
        /// DMA modify temp ramp parameter invalid event.
        /// </summary>
        public const ushort DMAModifyTempRampInvalid = 29293;
        /// <summary>
        /// Ares Raw Data start
        /// </summary>
        public const ushort TransferData = 29294;
        /// <summary>
        /// New page procedure failed.
        /// </summary>                                         
        public const ushort NewPageProcedureFailed = 29295;
        /// <summary>
        /// New page procedure - invalid page request
        /// </summary>
        public const ushort InvalidNewPageRequest = 29296;
        /// <summary>
        /// Unprocessed data in the the pipline is saved in the raw file before a new data file is started.
        /// </summary>
        public const ushort UnprocessedData = 29297;
        /// <summary>
        /// Processing data in the the pipline is saved in a processing file before a new data file is started.
        /// </summary>
        public const ushort ProcessingData = 29298;
        /// <summary>
        /// Data send from the instrument for operator feedback.
        /// </summary>
        public const ushort FromTart = 29299;
        /// <summary>
        /// These notification are used to relay hardwave STEPTERM events from the instrument to Thermal Advantage.
        /// </summary>
        public const ushort StepTermEvent = 29300;
        /// <summary>
        /// These notification are used to relay hardwave STEPTERM events from the instrument to Thermal Advantage
        /// </summary>
        public const ushort StepTermSupressed = 29301;
        /// <summary>
        /// Calibration procedure failed.
        /// </summary>
        public const ushort CalibrationFailed = 29302;
        /// <summary>
        /// Notification that the logarchive came back from the instrument.
        /// </summary>
        public const ushort LogArchiveDownloaded = 29303;
        /// <summary>
        /// Debug information from the analysis code.
        /// </summary>
        public const ushort AnalysisDebug = 29400;
        /// <summary>
        /// Notification of analysis exceptions.
        /// </summary>
        public const ushort AnalysisException = 29401;
        /// <summary>
        /// Notfication that the data file has been split.
        /// </summary>
        public const ushort DataSplit = 29499;
        /// <summary>
        /// Notification that the Orche Proxy was loaded and initialized.
        /// </summary>
        public const ushort OrcheProxyLoad = 29500;
        /// <summary>
        /// Notification that a command was sent from the proxy to the remote Orche.
        /// </summary>
        public const ushort OrcheProxySendCmd = 29501;
        /// <summary>
        /// Notification of an exceeding of the max data rate threshold, i.e. the instrument is trying to send data faster than the protocol can support.
        /// </summary>
        public const ushort MaxDataRateError = 29503;
        /// <summary>
        /// Motor dance failure.
        /// </summary>
        public const ushort MotorDanceFailed = 29504;
        #endregion Public Constants
    }
}
