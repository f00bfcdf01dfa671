// ReSharper disable InconsistentNaming
using System;
using System.Linq;
using CalroVex;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
namespace CalroVex.AresLink.TartDBWrapper
{
    #region TartDBX Constants and Enums

    /// <summary>
    /// Errors are negative, Ok is zero and TersTxInProgress is the only positive code. Sign alone
    /// therefore separates errors from Ok and TersTxInProgress.
    /// </summary>
    public enum TartDBResult
    {
        Ok = 0,
        BadParam = -1,
        BadID = -2,
        BadIx = -3,
        BadStruct = -4,
        MissingStructId = -5,
        TimeOut = -6,
        ReQueue = -10,
        BadConvert = -100,
        TersTxInProgress = 1,
    }

    /// <summary>
    /// Invalid is -1, so default(TartTxStatus) is Idle.
    /// </summary>
    public enum TartTxStatus
    {
        Invalid = -1,
        Idle = 0,
        XMitWait = 1,
        AckWait = 2
    }

    /// <summary>
    /// Unvalued members count up from 0: NONE is 0, FLOAT is 9 and STRING is 15. The explicit 16 on
    /// DOUBLEARRAY continues that run with no gap or overlap.
    /// </summary>
    public enum TartCast
    {
        NONE,
        INT8,
        UINT8,
        INT16,
        UINT16,
        INT32,
        UINT32,
        INT64,
        UINT64,
        FLOAT,
        DOUBLE,
        POINTER,
        STRUCT,
        FILE,
        MEMORY,
        STRING,
        DOUBLEARRAY = 16,
        Real = 17,
        IntegerArray = 18,
        TC_CONSTCHAR = 19,
        TC_BOOL32 = 20,
        t_unit = 21,
        t_error = 22,
        TCAST_INTARR = 23,
        TCAST_U08ARR = 24,

    }

    /// <summary>
    /// This enum agrees with TartDataRecordType only in part. Zone, Data and Event match codes 1 to
    /// 3, but EOT is 4 here and 0xE there, so casting between the two changes meaning.
    /// </summary>
    public enum TartDataRecType
    {
        Null = 0,
        Zone = 1,
        Data = 2,
        Event = 3,
        EOT = 4,
        Invalid = 5,
        PostPt = 6,
        StdPt = 7,
        EventPt = 8,
        JamPt = 9,
    }

    /// <summary>
    /// Record type codes as they stand in the low four bits of a record's first byte; the binary
    /// digits of each code end its name.
    /// </summary>
    public enum TartDataRecordType
    {
        Nothing_e0000 = 0x0,
        DataZone_e0001 = 0x1,
        MeasuremntData_e0010 = 0x2,
        LogEvent_e0011 = 0x3,
        EndOfTrans_e1110 = 0xE
    }

    /// <summary>
    /// Values are distinct powers of two, so categories combine as bits, for example Hwr | Temp =
    /// 10. Without [Flags], ToString of such a combination prints the number 10.
    /// </summary>
    public enum EvtCat
    {
        Sft = 1,
        Hwr = 2,
        Mot = 4,
        Temp = 8,
        Gap = 16,
        Ise = 32,
        SCRIPT = 64
    }

    /// <summary>
    /// INFO is an alias of Info with value 0, and Enum.ToString on 0 may return either name. The
    /// upper-case members 8 to 15 continue after ErrDebug at 7 without repeats.
    /// </summary>
    public enum EvtSeverity
    {
        Info = 0,
        Warn = 1,
        ErrOk = 2,
        ErrAbort = 3,
        ErrSys = 4,
        ErrEnv = 5,
        ErrCrit = 6,
        ErrDebug = 7,
        DEBUG = 8,
        ERROR = 9,
        FAIL = 10,
        FATAL = 11,
        INFO = Info,
        PASS = 12,
        RTF = 13,
        STATUS = 14,
        WARNING = 15,
    }

    
    #endregion TartDBX Constants and Enums

    #region UserIdStructTypedef

    /// <summary>
    /// Each non-zero member is a single bit, so one status can carry several at once, for example
    /// Running | Error = 0x06. Idle is the value with no bits set.
    /// </summary>
    internal enum actionCmdStatus : int
    {
        Idle = 0,
        RunCmd = 0x01,
        Running = 0x02,
        Error = 0x04,
        BadCmd = 0x10,
        CmdError = 0x20,
        Abort = 0x40,
        Stop = 0x0080
    }

    public enum ProcVarType
    {
        Unknown = 0,
        Variable = 1,
        BeginStep = 2,
        EndStep = 3
    }

    /// <summary>
    /// Ids are grouped in blocks with gaps between them. Manual flags run from 40 to 46 and manual
    /// oscillation values from 50 to 56. The DMA jam block is marked by dDMAJamStart at 60 and by
    /// iDMAJamStart 80 through iDMAJamEnd 99.
    /// </summary>
    public enum ScriptScalar
    {
        Invalid = 0,
        ForceOffset = 10,
        CorrFlag = 12,
        DisplOffset = 20,
        RecoveryZone = 30,
        iManOscEnable = 40,
        iManMeasFlag = 41,
        iManPreloadFlag = 42,
        iManOscMode = 43,
        iManIterStrs = 44,
        iManOscFlag = 45, // separate Osc from other flags.
        iManHoldPosn = 46, //Hold heights at a specific measure position
        // Man Osc START AT 50        Frequence  Amplitude Strain Force Stress Timeup/AmpInc
        dManFreq = 50,
        dManAmp = 51,
        dManStrain = 52,
        dManForce = 53,
        dManStress = 54,
        dManATRatio = 55,
        dManATForce = 56, // Asymmetrix Torsion Force
        // DMA Jam  START AT 60
        dDMAJamStart = 60,
        iDMAJamStart = 80,
        iDMAJamEnd = 99,
        CurrentProc = 100,
        FRICTION_FORCE_EST = 101,
        DISPLACEMENT_OFFSET_EST = 102,
    }
    /// <summary>
    /// Values 61 to 73 follow dDMAJamStart (60) in ScriptScalar, and ScriptIntScalar's 81 to 86
    /// fall between iDMAJamStart and iDMAJamEnd. None of these numbers is also a ScriptScalar
    /// member.
    /// </summary>
    public enum ScriptDblScalar
    {
        dDMAJamFreq = 61,
        dDMAJamDispl = 62,
        dDMAJamForce = 63,
        dDMAJamStrain = 64,
        dDMAJamStress = 65,
        dDMAJamEqTime = 66,
        dDMAJamMeasTime = 67,
        dDMAJamZeroTemp = 68,
        dDMAJamStepTime = 69,
        dDMAJamEndTemp = 70,
        dDMAJamEndTime = 71,
        TemperatureRampEndValue = 72,
        TemperatureEquilibrationTimeAtEnd = 73,
    }
    public enum ScriptIntScalar
    {
        iDMAJamEnabled = 81,
        iDMAJamZoneId = 82,
        iDMAJamBits = 83,
        iDMATestId = 84,
        ManOscTempZone = 85,
        ManOscState = 86,
    }
    public enum UpdateSyncStatus
    {

        Unknown = 0,

        Upload = 1,

        UploadDone = 2,

        Download = 3,

        ValidateOk = 4,

        ValidateFailed = 5,

        Exception = 6,

        Complete = 7,
        USS_INVALID = 8,
        USS_UPLOADING = 9,
        USS_UPLOAD_COMPLETE = 10,
        USS_VALID = 11,
        USS_VALIDATING = 12,
    }

    /// <summary>
    /// Codes count up from 0 with no repeats, so Exception (7) and FSS_ERR_EXCEPTION (8) are
    /// different values.
    /// </summary>
    public enum FileSynchStatus
    {

        Unknown = 0,

        Checking = 1,

        Valid = 2,

        SizeMismatch = 3,

        HashMismatch = 4,

        RenameFailed = 5,

        UploadFailed = 6,

        Exception = 7,
        FSS_ERR_EXCEPTION = 8,
        FSS_ERR_IO = 9,
        FSS_NONE = 10,
        FSS_OK = 11,
    }
    #endregion UserIdStructTypedef

}
