using System;
using CalroVex.Utils;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{

    /// <summary>
    /// Primary Instrument Control Interface of several Tart instrument control interfaces
    /// </summary>
    public interface ITartInstrument : IInstrument,
                                       IInstrumentSettings,
                                       IInstrumentNotifications,
                                       IImageProvider,
                                       IRheologyInstrumentActivity,
                                       IInstrumentActivity,
                                       ISimpleStepInstrument,
                                       IHasProcedureFactory,
                                       IInstrControlProxy,
                                       IInstrumentLocation
    {

        // expose tart

        ISuperTartDB SuperTart { get; }

        // expose ndv calculator as global through components for sharing

        IRealTimeResultFactory ResultsFactory { get; }

        /// <summary>
        /// User preferences of this instrument.
        /// </summary>
        IPreferences Prefs { get; }

        /// <summary>
        /// Settable so the UI can be wired after construction.
        /// </summary>
        ITartUI TartUI { get; set; }

        // defined values

        TartInstrType InstrType { get; }

        /// <summary>
        /// True for the RSA DMA setup.
        /// </summary>
        bool IsRSADMA { get; }

        // init flag engineering for performance

        bool InitFlag { get; }

        // get / push script sync state

        ScriptState InstrScriptState { get; set; }

        // live control access

        IStageControl StageControl { get; }

        /// <summary>
        /// Each control exposes live values and commands for one part of the instrument.
        /// </summary>
        ITransducerControl TransducerControl { get; }

        /// <summary>
        /// Motor control.
        /// </summary>
        IMotorControl MotorControl { get; }

        /// <summary>
        /// Temperature control.
        /// </summary>
        ITempControl TempControl { get; }

        /// <summary>
        /// General scalars, without their own control type.
        /// </summary>
        IInstrControlBase GeneralScalars { get; }

        /// <summary>
        /// Calibration scalars.
        /// </summary>
        IInstrControlBase CalScalars { get; }

        // short time lock synch force

        IJamVector JamVector { get; }

        /// <summary>
        /// Limits pool used to check data.
        /// </summary>
        ITartLimits DataLimits { get; }

        // used at host level for aggregation

        IVariablePreferences NativeVariables { get; }

        // data log support

        IRTDataLogSet DataLog { get; }

        /// <summary>
        /// Which kinds of calibration the user may run.
        /// </summary>
        bool CanUserCalibrate { get; }
        /// <summary>
        /// Calibration allowed at service level.
        /// </summary>
        bool CanServiceCalibrate { get; }

        /// <summary>
        /// Meant to be hooked to the Windows Forms idle event.
        /// </summary>
        void Application_Idle(object sender, EventArgs e);

        // count x-ducer updates

        int PointCount { get; }

        // count @analy(zone/ptz) upates - could also be tracked by consumer

        int ZoneCount { get; }

        // count end of test level updates - can also be track by consumer level

        int TestCount { get; }

        /// <summary>
        /// Elapsed time of the run.
        /// </summary>
        TimeSpan RunTime { get; }

        // for parallel, defers ogap ColPop to next level up

        bool SuppressData { get; set; }

        // commands

        bool Reset();

        /// <summary>
        /// Test flow commands; each returns false if it could not be done.
        /// </summary>
        bool PauseTest();

        /// <summary>
        /// Resumes a paused test.
        /// </summary>
        bool ResumeTest();

        /// <summary>
        /// Moves on to the next step.
        /// </summary>
        bool GoToNext();

        /// <summary>
        /// Applies an override to the current wait.
        /// </summary>
        bool Override();

    };


}
