namespace CalroVex.InstrumentARComms
{
    /// <summary>
    /// Contains error codes used for an Instrument AR Communication error
    /// </summary>
    public enum ArCommsErrorCode
    {
        /// <summary>
        /// No Error has been experienced
        /// </summary>
        None = 0,

        /// <summary>
        /// Error is currently overridden and should be ignored if not displayed
        /// </summary>
        Overridden = 1,

        /// <summary>
        /// High level error were the instrument performed an unknown operation
        /// </summary>
        InstrumentErrorStart = 30002,

        /// <summary>
        /// Unknown error
        /// </summary>
        UnknownError = 30000,

        /// <summary>
        /// Command error encountered
        /// </summary>
        CommandError = 30001,

        /// <summary>
        /// Error in instrument setup
        /// </summary>
        SetupError = InstrumentErrorStart,

        /// <summary>
        /// Error to indicate that the instrument experienced a speed that was too high
        /// </summary>
        OverspeedError,

        /// <summary>
        /// Error in torsion data returned from the instrument
        /// </summary>
        TorsionError,

        /// <summary>
        /// Error in the normal force returned from the instrument
        /// </summary>
        NormalForceError,

        /// <summary>
        /// Operator has shutdown the instrument
        /// </summary>
        OperatorShutdownError,

        /// <summary>
        /// The bearing pressure is too low for this operation
        /// </summary>
        BearingPressureLowError,

        /// <summary>
        /// An error when performing auto-gapping operations at the instrument
        /// </summary>
        AutoGapError,

        /// <summary>
        /// A transducer error
        /// </summary>
        TransducerError,

        /// <summary>
        /// A Peltier (cooling/heating) error was experienced
        /// </summary>
        PeltierError,

        /// <summary>
        /// Implicit values continue one above the previous member, so PtaError is 30011; inserting
        /// a member here shifts every later number.
        /// </summary>
        PtaError,

        PtbError,

        PtcError,

        PtdError,

        /// <summary>
        /// A cable error was experienced
        /// </summary>
        CableError,

        /// <summary>
        /// A safety interlock was not closed - user needs to make sure all interlocks are closed
        /// </summary>
        SafetyInterlockError,

        /// <summary>
        /// An overheat error was experienced
        /// </summary>
        OverheatError,

        /// <summary>
        /// General error in obtaining the temperature
        /// </summary>
        GeneralTemperatureError,

        /// <summary>
        /// Error obtaining temperature from environmental chamber
        /// </summary>
        Pt100Error,

        /// <summary>
        /// Access was denied to an instruments resources
        /// </summary>
        AccessRequest,

        /// <summary>
        /// Error in EP Initialization
        /// </summary>
        EpInitErr,

        /// <summary>
        /// Generic EP error
        /// </summary>
        EpErr,

        /// <summary>
        /// Numbering continues implicitly through MotorTp at 30042, matching NotificationNumber;
        /// any change must be made in both places.
        /// </summary>
        PpInitErr,

        PpErr,

        IpInitErr,

        IpErr,

        PwrCabErr,

        SigCabErr,

        OtErr,

        SensorErr,

        ElementErr,

        EnvironErr,

        PreInitErr,

        CjcErr,

        NfPtErr,

        CrErr,

        EnclinErr,

        PfErr,

        SystemErr,

        MagbErr,

        PostErr,

        /// <summary>
        /// The motor could not compensate.
        /// </summary>
        MotorTp,

        /// <summary>
        /// A high level indicating the end of a valid instrument error range
        /// </summary>
        InstrumentErrorEnd = 30999,

        /// <summary>
        /// An invalid ip address was passed to the communications object
        /// </summary>
        InvalidIpAddress = 31000,

        /// <summary>
        /// Unable to file handle of the socket
        /// </summary>
        SocketConnectionFailed,

        /// <summary>
        /// WaitTimeout (no data) received responding to a command
        /// </summary>
        WaitTimeout,

        /// <summary>
        /// No reply from the instrument when waiting for a callback to handle the reply
        /// </summary>
        ReplyTimeout,

        /// <summary>
        /// Error in sending data
        /// </summary>
        FailedToSend,

        /// <summary>
        /// The instrument did not acknowledge the recipt of the command
        /// </summary>
        FailedGetAcknowledgement,

        /// <summary>
        /// An invalid reply was received rather than the expected data
        /// </summary>
        InvalidReply,

        /// <summary>
        /// The reply was the instrument sending the command back - indicative of an unknown command
        /// </summary>
        ReflectedCommand,

        /// <summary>
        /// The user aborted the operation by pressing the abort button
        /// </summary>
        UserAborted,

        /// <summary>
        /// The commscenter is busy and unable to handle this message
        /// </summary>
        CommsBusy,

        /// <summary>
        /// The command has already been queued and waiting to be sent
        /// </summary>
        AlreadyWaiting,

        /// <summary>
        /// In your read the socket failed to return a response
        /// </summary>
        SocketReadFailed,

        /// <summary>
        /// Not connected to the instrument, unable to perform required operations
        /// </summary>
        SocketNotConnected,

        /// <summary>
        /// The socket was disconnected due to an unkown reason
        /// </summary>
        SocketDisconnected,

        /// <summary>
        /// A generic, unknown error
        /// </summary>
        OtherError = 31500,

        /// <summary>
        /// Failed to connect to the instrument by modbus 
        /// </summary>
        ConnectionFailed = 31014,

        /// <summary>
        /// ConnectionFailed and this member jump back into the communications block by explicit
        /// value; 31015 has no enum member.
        /// </summary>
        InstrumentFailedToRespondWhenConnecting = 31016,

        /// <summary>
        /// The comms timeout settings file could not be loaded
        /// </summary>
        FailedLoadTimeout = 31017,

        /// <summary>
        /// Debug trace of the comms settings
        /// </summary>
        DebugError = 31018,
        ArCommsFailedToPerform = 31501,
        ArgumentIsNull = 31502,
        CannotDoExtensionalStep = 31503,
        ChecksumFailed = 31504,
        CommsExceptionError = 31505,
        CommsReplyInvalid = 31506,
        CouldNotParseString = 31507,
        CreatingOutputFileFailed = 31508,
        Debug = 31509,
        ErrorPetTemperatureSystemNotResponding = 31510,
        ExplicitDataReadFailed = 31511,
        FailedParameterChange = 31512,
        FormatError = 31513,
        IllegalReply = 31514,
        InstrumentInUse = 31515,
        InvalidCommsReply = 31516,
        InvalidDataMessage = 31517,
        NotForeground = 31518,
        ResponseError = 31519,
        SendGeometryValueRejectedByLogic = 31520,
        StoreEventLogError = 31521,
        StoringEventLogFailed = 31522,
        SubmersionClampsGapNotZeroed = 31523,
        SubmersionClampsInvalidGap = 31524,
        TransientCollectorStartFailed = 31525,
        TransientDataCollectionFailed = 31526,
        TransientDataCollectionInformation = 31527,
        TransientDataFileFailed = 31528,
        TransientDataMarkerInvalid = 31529,
        TransientDataNoMarker = 31530,
        UHPGradientOffsetTooLarge = 31531,
        UHPZeroHeatFlowCalibrated = 31532,
        UhpGradientOffsetValueOutOfRange = 31533,
        UhpGradientSpanAndOffsetValueOutOfRange = 31534,
        UhpGradientSpanValueOutOfRange = 31535,
        UnExpectedException = 31536,
        ValueOutOfRange = 31537,
        WarningInstrumentReply = 31538,
        WarningPetAuxiliarySensorAccessChanged = 31539,
        WarningPetTemperatureSystemOvercurrent = 31540,
        WarningPetTemperatureSystemOverheated = 31541,
        WarningPetTemperatureSystemOverpowered = 31542,
        WarningPetTemperatureSystemSensorFault = 31543,
        WarningTemperatureSystemError = 31544,
        WriteGeneralFailure = 31545,
        Success = None,
        TestAbortedByUser = UserAborted,
        StorCalcResultsFailedRpcError = 31546,
        CheckAbortForPowerOutageRpcFailedError = 31547,
    }
}
