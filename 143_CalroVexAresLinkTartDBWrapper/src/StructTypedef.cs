// ReSharper disable InconsistentNaming
using System;
using System.Linq;
using CalroVex;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
namespace CalroVex.AresLink.TartDBWrapper
{
    #region TartDBX Constants and Enums

    /// <summary>
    /// Negative values are errors; ReQueue means the request should be sent again.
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
        BadConvert = -100
    }

    public enum TartTxStatus
    {
        Invalid = -1,
        Idle = 0,
        XMitWait = 1,
        AckWait = 2
    }

    /// <summary>
    /// The order sets the numeric values, so NONE is 0 and STRING is 15; new members go at the end.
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

    }

    public enum TartDataRecType
    {
        Null = 0,
        Zone = 1,
        Data = 2,
        Event = 3,
        EOT = 4,
        Invalid = 5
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
    /// Values are powers of two, so categories can be combined as flags.
    /// </summary>
    public enum EvtCat
    {
        Sft = 1,
        Hwr = 2,
        Mot = 4,
        Temp = 8,
        Gap = 16,
        Ise = 32
    }

    public enum EvtSeverity
    {
        Info = 0,
        Warn = 1,
        ErrOk = 2,
        ErrAbort = 3,
        ErrSys = 4,
        ErrEnv = 5,
        ErrCrit = 6,
        ErrDebug = 7
    }

    
    #endregion TartDBX Constants and Enums

    #region UserIdStructTypedef

    /// <summary>
    /// Bit flags; Idle is 0, meaning no bit is set.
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
    /// Scalar ids are grouped in ranges: flags in the 40s, manual oscillation doubles from 50 and
    /// DMA jam values from 60 to 99.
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
        /// <summary>
        /// Ids 81 to 84 are the int values listed in ScriptIntScalar.
        /// </summary>
        iDMAJamStart = 80,
        iDMAJamEnd = 99
    }
    /// <summary>
    /// Ids inside the 60 to 79 double range for DMA jam.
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
    }
    /// <summary>
    /// Ids inside the 80 to 99 int range for DMA jam.
    /// </summary>
    public enum ScriptIntScalar
    {
        iDMAJamEnabled = 81,
        iDMAJamZoneId = 82,
        iDMAJamBits = 83,
        iDMATestId = 84,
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

        Complete = 7
    }

    public enum FileSynchStatus
    {

        Unknown = 0,

        Checking = 1,

        Valid = 2,

        SizeMismatch = 3,

        HashMismatch = 4,

        RenameFailed = 5,

        UploadFailed = 6,

        Exception = 7
    }
    #endregion UserIdStructTypedef

}
