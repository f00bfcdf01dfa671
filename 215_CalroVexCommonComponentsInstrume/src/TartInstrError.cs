/*
 * Codes for instrument errors, warnings and status messages, passed to ITartInstrNotify.Notify
 * together with a notification level. Every member has an explicit value, in three ranges: 0 to
 * 39, 114 to 134 and 1000 to 1029, with None placed apart at 999. Since each number is pinned,
 * reordering members changes nothing, but changing a number changes what a compared code means.
 */
using System;


namespace CalroVex.CommonComponents.InstrumentAresG2
{


    /// <summary>
    /// Ares First Chance Exception prototypes
    /// 
    /// Project         : Ares
    /// 
    /// File            : ITartInstrError.cs
    /// </summary>

    public enum TartInstrError
    {

        /// <summary>
        /// None is 999, not 0; a default-initialised TartInstrError holds Unknown, so a test for
        /// None does not catch an unset value.
        /// </summary>
        None = 999,

        Unknown = 0,

        Misc = 1,

        ISEError = 2,

        ScriptCompile = 3,

        WaitTx = 4,

        InfoMsg = 5,

        InvalidGeom = 6,

        TartError = 7,

        CommAngleCal = 8,

        CommAngleTimeOut = 9,

        XducerCal = 10,

        FilterCal = 11,

        RunState = 12,

        CommAngleError = 13,

        RSAMotorTempCal = 14,

        RSADeflectionCal = 15,

        IncompatibleGeom = 16,

        CodeSize = 17,

        RSAMotorForce = 18,

        AresMotorTorque = 19,

        AresXducerComp = 20,

        ADGainCal = 21,     // which xducer to cal

        ToolExpan = 22,

        ForceOffline = 23,

        ScalarFileLoad = 24,

        SendGeometry = 25,

        DMAClampCompl = 26,

        DMAPowerAmpOffCal = 27,

        DMAShaftMassCal = 28,

        CalValidated = 29,

        DMAThermoCoupleCal = 30,

        DMALcdResistance = 31,

        DMALevelingCal = 32,

        DMATempOffsetCal = 33,

        XducerNormCal = 34,

        DMAPhaseCommit = 35,

        DMAEOTUpdate = 36,

        FTPServerDisabled = 37,

        FileUpdateItem = 38,

        /// <summary>
        /// 39 ends the first range; the next codes jump to 114, leaving 40 to 113 unassigned.
        /// </summary>
        DMAPhaseCalc = 39,

        // all three forthwith, no recovery to try

        XducerPower = 114,

        MotorPower = 115,

        FileCopy = 116,

        // init fail is cause for exit...

        InitFail = 117,

        // code check fail is cause for exit..

        CodeUpdateFail = 118,

        ArbyParse = 119,

        // warning: not an error

        TimeOutSet = 120,

        /// <summary>
        /// TimeOutSet and TimeOutClear sit at 120 and 121 under the warning note, so a handler that
        /// treats every code here as a failure would count them wrongly.
        /// </summary>
        TimeOutClear = 121,

        CreepPIDFailed = 122,

        OrcheMWDEx = 123,

        AresTweakMenuEx = 124,

		AresHandleCmdEx = 125,

        AresGeomTweakMenuEx = 126,

        AresGeomHandleCmdEx = 127,

        CalUpdateFailed = 128,

        // Warning: Trying to set a geometry on a wrong instrument

        GeomInstrMismatch = 129,

        MagnetTempCal = 130,

        ShearRateSignMismatch = 131,

        //cohort update failure

        CalPushFailed = 132,

        //cohort validation failure

        CalValidateFailed = 133,

        SemaphoreException = 134,
        /// <summary>
        /// A further block starts here at 1000 and counts up by one to 1029, clear of None at 999
        /// and of the 114 to 134 range.
        /// </summary>
        APPLYING_SETTING = 1000,
        Aff_Complete = 1001,
        BadInertiaPhaseCorrCoeffs = 1002,
        CalApplyErrors = 1003,
        CalApplyNoError = 1004,
        CalOkNoError = 1005,
        CommConfigurationError = 1006,
        CommFileSynchInfo = 1007,
        CommForceSyncNeeded = 1008,
        CommandSuccess = 1009,
        DBServer_Push_Error = 1010,
        DMAPhaseCalComplete = 1011,
        ErrBadSplineConditionCalc = 1012,
        ErrNonInvertableSpline = 1013,
        FactoryCalFileError = 1014,
        FilterCalUpdate = 1015,
        InvalidPhaseSettings = 1016,
        /// <summary>
        /// NoError, CalOkNoError and CalApplyNoError differ from None (999) and Unknown (0); code
        /// that checks for a no-error result must name the exact member it means.
        /// </summary>
        NoError = 1017,
        SimpleSplineCommitFailed = 1018,
        T_RHEOLOGY_ERROR_116 = 1019,
        T_RHEOLOGY_ERROR_118 = 1020,
        TartResourceId_DebugMessage = 1021,
        TartResourceId_GenericError = 1022,
        TartResourceId_GenericError1 = 1023,
        TartResourceId_TartInformation = 1024,
        Tart_Instr_Warn_new_cal_check_Msg = 1025,
        TcerrCalMotorConst = 1026,
        ToolExpansionCalibrationCommitted = 1027,
        eTartCalSuccess = 1028,
        TaAlertStartingPositionDriftStable = 1029,
    }


}
