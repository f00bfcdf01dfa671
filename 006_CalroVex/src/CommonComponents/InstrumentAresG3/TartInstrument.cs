/*
 * Declares the instrument type numbering, the sequence semaphore steps, script state modifiers and
 * wait types, and the ITartInstrument interface. ITartInstrument combines many general instrument
 * contracts with Tart access. Through it callers reach the SuperTart database, the real-time
 * result factory, preferences and UI, and the stage, transducer, motor and temperature controls.
 * It also gives access to the jam vector, native variables and the data log, and lets callers
 * pause, resume, skip, override or reset a test.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.Rheology.ARES.InstrumentAresG3.DataPump;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Implicit values run from AresG2 at 0 to AresRDAServer at 14. RSA3 is set to 16, so no member
    /// has 15, and RSA3Offline to DMA3Offline take 17 to 19.
    /// </summary>
    public enum TartInstrType
    {
        AresG2 = 0,
        AresG2Offline,
        RSAG2,
        RSAG2Offline,
        NGDMA,
        NGDMAOffline,
        AresG3,
        AresG3Offline,
        AresRDA,
        AresRDAOffline,
        AresG2Server,
        RSAG2Server,
        NGDMAServer,
        AresG3Server,
        AresRDAServer,
        RSA3 = 16,
        RSA3Offline,
        DMA3,
        DMA3Offline,
    }

    /// <summary>
    /// No member has 4 to 9 or 12. ToolExpanT1 and ToolExpanT2 are fixed at 10 and 11, and
    /// DataLogOn at 13 restarts the implicit count. IRTDataLogSet.Trigger and
    /// ITartUI.HandleUISemaphore both use this type.
    /// </summary>
    public enum Seq1Semaphore
    {
        Idle = 0,
        WaitStart,
        WaitClear,
        CreepPreTest,
        ToolExpanT1 = 10,
        ToolExpanT2 = 11,
        DataLogOn = 13,
        DataLogOff,
        DataLogPause,
        DataLogOnTq,
        DataLogOnVel,
        RSAMagTemp1,
        RSAMagTemp2,
        RSACompCal1,
        RSACompCal2,
        RSACompCal3,
        CalDateTime,
        ScriptState,
        ImpairCalDT,
        MotorMapCalDT,
        OspInertiaCal,
        OspForcePos,
        OspFilterCal,
        DMAFPosCalStepStart,
        DMAFPosCalStepDone,
        DMAFPosCalDone,
        DMAInertiaMassDone,
        DMAInertiaPhaseDone,
        DMABearingRampDone,
        DMATempPrompt,
        DMAUpdateLength,
        DMAUpdateMeasLength,
        DMAMeasureOscStart,
        AresLoadingLoad,
        AresLoadingTrim,
        AresLoadingClean,
        StretchTypeDefDoExtend,
        StretchTypeDefDoRetract,
        StretchTypeDefLoadRefJetAir,
        StretchTypeDefLoadRefJetNitro,
        StretchTypeDefRestoreNormalFixture,
        StretchTypeDefReplaceNormalFixture,
        StretchTypeDefRefHasBeenLoaded,
        StretchTypeDefStretchIsComplete,
        StretchTypeDefAbortFixtureRemoved,
        StretchTypeDefAllCompleted,
        SspmDoRaiseFixture,
        SspmDoLowerFixture,
        SspmRaiseFixtureComplete,
        SspmLowerFixtureComplete,
        /// <summary>
        /// The trailing members alias earlier values. Calling ToString on such a value may return
        /// either name, so code should compare values, not names.
        /// </summary>
        OspForceCalCompleted = OspForcePos,
        OspFilterCalCompleted = OspFilterCal,
        OspInertiaCalCompleted = OspInertiaCal,
        LoadingLoad = AresLoadingLoad,
        LoadingTrim = AresLoadingTrim,
        LoadingClean = AresLoadingClean,
    }

    /// <summary>
    /// Values run from 0 to 7 in declaration order. Each Can state sits beside an In state of
    /// similar name, but their numbers are not paired.
    /// </summary>
    public enum ScriptStateModifier
    {
        Normal = 0,
        CanSkip,
        CanAcqAbort,
        InScriptWait,
        InSkip,
        InAcqAbort,
        CanDelaySkip,
        CanHold
    }

    public enum ScriptWaitType
    {
        None = 0,
        GapLoadDone,
        OscPt
    }

    /// <summary>
    /// Each option pairs whether points are processed with whether to warn now and whether to warn
    /// again.
    /// </summary>
    internal enum PointWarningOptions
    {
        ProcessPointsWarnMessageAndWarnAgain = 0,
        ProcessPointsWarnMessageAndNoWarnAgain,
        ProcessPointsNoWarnMessageAndNoWarnAgain,
        ProcessNoPoints
    }

    #region TartInstrument Interface

    /// <summary>
    /// Base class for Tart Instruments
    /// </summary>
    public interface ITartInstrument : IInstrument,
        IInstrumentSettings,
        IInstrumentNotifications,
        IImageProvider,
        IRheologyInstrumentActivity,
        IHasProcedureFactory,
        CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy,
        IInstrumentLocation,
        IInstrumentProcedureCheck
    {

        // r/o Public Properties
        CalroVex.Rheology.ARES.TartDBWrapperG3.ISuperTartDB SuperTart { get; }
        
        /// <summary>
        /// Results are read through this factory, and SetResults supplies the file it works with.
        /// </summary>
        IRealTimeResultFactory ResultsFactory { get; }
        void SetResults(IResultsFile resultsFile);

        IPreferences Prefs { get; }
        ITartUI TartUI { get; }
        /// <summary>
        /// This returns TartInstrType, unlike ITartInstrControlBase.InstrType, which returns
        /// InstrumentType, so the two are not interchangeable.
        /// </summary>
        TartInstrType InstrType { get; }

        /// <summary>
        /// Return true if the instrument is an RSA or Dma instrument.
        /// </summary>
        bool IsRSADMA { get; }

        /// <summary>
        /// Return true if the instrument is ARES or ARES-RDA (Not RSA or DMA)
        /// </summary>
        bool IsAresInstrument { get; }

        /// <summary>
        /// This flag is separate from the script state returned by InstrScriptState, which can also
        /// be set.
        /// </summary>
        bool InitFlag { get; }
        ScriptState InstrScriptState { get; set; }

        // Device Control
        IStageControl StageControl { get; }    // current stage temperature
        /// <summary>
        /// Each device control below derives from IInstrControlBase, as do GeneralScalars and
        /// CalScalars.
        /// </summary>
        ITransducerControl TransducerControl { get; }
        IMotorControl MotorControl { get; }
        ITempControl TempControl { get; }
        IInstrControlBase GeneralScalars { get; }
        IInstrControlBase CalScalars { get; }

        // Jam Vector Methods
        IJamVector JamVector { get; }

        // NativeVariables
        IVariablePreferences NativeVariables { get; }

        /// <summary>
        /// Get the IRTDataLogSet.
        /// </summary>
        IRTDataLogSet DataLog { get; }


        // Calibration can only occur from specific states
        bool CanUserCalibrate { get; } // ScriptState initialized && Idle
        bool CanServiceCalibrate { get; } // ScriptState initialized or comm error


        // methods
        void Application_Idle(object sender, System.EventArgs e);

        /// <summary>
        /// This is a DataMonitor for points, separate from the data log and the result factory.
        /// </summary>
        DataMonitor PointMonitor { get; }

        System.TimeSpan RunTime { get; }

        bool SuppressData { get; set; }

        /// <summary>
        /// Each run-control action reports its outcome as a bool, so callers must check the return
        /// value.
        /// </summary>
        bool Reset();
        bool PauseTest();
        bool ResumeTest();
        bool GoToNext();
        bool Override();


    }
    #endregion TartInstrument Interface
}
