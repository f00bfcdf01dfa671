/*
 * Declares the numbered error and message codes for instrument notifications, and the interface
 * that raises them. Codes can go out either as a raw integer with a Tart severity, or as a typed
 * TartInstrError with a NotificationLevel and optional text.
 */
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// None is 999 while Unknown is 0, so a default-initialized TartInstrError reads as Unknown,
    /// not None.
    /// </summary>
    public enum TartInstrError
    {
        None = 999,
        Unknown = 0,
        Misc,
        ISEError,
        ScriptCompile,
        WaitTx,
        InfoMsg,
        InvalidGeom,
        TartError,
        CommAngleCal,
        CommAngleTimeOut,
        XducerCal,
        FilterCal,
        RunState,
        CommAngleError,
        RSAMotorTempCal,
        RSADeflectionCal,
        IncompatibleGeom,
        CodeSize,
        RSAMotorForce,
        AresMotorTorque,
        AresXducerComp,
        ADGainCal,
        ToolExpan,
        ForceOffline,
        ScalarFileLoad,
        SendGeometry,
        DMAClampCompl,
        DMAPowerAmpOffCal,
        DMAShaftMassCal,
        CalValidated,
        DMAThermoCoupleCal,
        DMALcdResistance,
        DMALevelingCal,
        DMATempOffsetCal,
        XducerNormCal,
        DMAPhaseCommit,
        DMAEOTUpdate,
        FTPServerDisabled,
        FileUpdateItem,
        DMAPhaseCalc,
        ForceOfflineError,
        DataRecordException,
        DataObjectException,
        DataProcessingException,
        DataDebugMsg,
        /// <summary>
        /// Implicit values run from Misc at 1 to DataDebugMsg at 44, so the explicit 45 continues
        /// the sequence without a gap.
        /// </summary>
        XducerCalRange = 45,
        /// <summary>
        /// Numbering restarts at 114 and counts up implicitly: MotorPower is 115, FileCopy 116, and
        /// so on to CalValidateFailed at 133, so SemaphoreException at 134 again follows with no
        /// gap.
        /// </summary>
        XducerPower = 114,
        MotorPower,
        FileCopy,
        InitFail,
        CodeUpdateFail,
        ArbyParse,
        TimeOutSet,
        TimeOutClear,
        CreepPIDFailed,
        OrcheMWDEx,
        AresTweakMenuEx,
        AresHandleCmdEx,
        AresGeomTweakMenuEx,
        AresGeomHandleCmdEx,
        CalUpdateFailed,
        GeomInstrMismatch,
        MagnetTempCal,
        ShearRateSignMismatch,
        CalPushFailed,
        CalValidateFailed,
        SemaphoreException = 134,
        CommonAciStatusUpdateResetRequired = 1000,
        DebugNotifyMsg = 1001,
        TartCodeConnection = 1002,
        TartCodeUpdateNeedsExit = 1003,
        TartEmbeddedUpdateForm_ON_DO_UPDATE_EXCEPTION = 1004,
        TartEmbeddedUpdateForm_ON_DO_UPDATE_FAILED = 1005,
        TartRevSynchCurrent = 1006,
        TDB_SET_FAIL = 1007,
        TDB_PLAIN_MSG = 1008,
        /// <summary>
        /// These three names share the values of the members they name, so a switch cannot have
        /// case labels for both an alias and its target.
        /// </summary>
        UnknownError = Unknown,
        ErrorTweakingMenu = AresTweakMenuEx,
        ErrorHandlingCmd = AresHandleCmdEx,
        // Names the G3 TartUI calibration tabs notify under: the A/D gain result, the
        // validated or failed save of a calibration, a spline that could not be pushed, and the
        // plain TDB save message (TartPanel sends the same text under TDB_PLAIN_MSG).
        ADGainSuccess = ADGainCal,
        Saved = CalValidated,
        ValidationFailed = CalValidateFailed,
        CalFailedToSaveInDatabase = CalPushFailed,
        N_CMD_RSP = TDB_PLAIN_MSG,
        // Spline phase values the instrument did not take; the number in the name gives the value.
        PhaseCalValueError_5312 = 5312,
    }

    /// <summary>
    /// Only the integer overload takes a modal switch; it defaults to false.
    /// </summary>
    public interface ITartInstrNotify
    {
        void Notify(int aresError, EvtSeverity sev, string msgStr, bool bForceModal = false);
        void Notify(NotificationLevel noteType, TartInstrError errorCode);
        void Notify(NotificationLevel noteType, TartInstrError errorCode, string str);
    }
}
