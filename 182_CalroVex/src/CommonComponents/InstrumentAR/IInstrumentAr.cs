using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using System.Collections.ObjectModel;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Provides comms with the instrument.
    /// </summary>
    public interface IInstrumentAr : IInstrument, CalroVex.Common.RenmeDor.IOnlineKeysProvider
    {
        /// <summary>
        /// Gets the current step.
        /// </summary>
        /// <value>The current step.</value>
        IProcedureStep CurrentStep { get; }

        /// <summary>
        ///  Get whether we are using a DHR instrument or not. For the moment this also includes
        ///  the DHRX, but this will be changed.
        /// </summary>
        bool IsDhrInstrument { get; }
        
        /// <summary>
        ///  Get whether we are using a DHR X instrument or not
        /// </summary>
        bool IsDhrXInstrument { get; }

        /// <summary>
        ///  Get whether we are using a DCR instrument or not
        /// </summary>
        bool IsDcrInstrument { get; }

        /// <summary>
        /// Determines whether the user has aborted a command.
        /// </summary>
        bool UserAborted { get; set; }

        /// <summary>
        /// Gets or sets the value of the period to send a background request every.  
        /// Note: subsequent requests will only be sent when the previous response has been received.
        /// </summary>
        /// <value>The time between refreshes.</value>
        int BackgroundTimeBetweenRefreshes { get; set; }

        /// <summary>
        /// The smart swap handler is exposed here; IArGeometryManager reports whether smart swap is
        /// supported.
        /// </summary>
        ISmartSwap SmartSwapHandler { get; }
        
        /// <summary>
        /// Read this together with the bool from RunTest to report why a run did not complete.
        /// </summary>
        ActualCommsError LastRunFailReason { get; }

        IRotationalMappingState RotationalMappingState { get; }

        /// <summary>
        /// Returns true if the instrument supports the specified command.
        /// </summary>
        /// <param name="commandName">The command name.</param>
        bool CanPerformCommand(String commandName);
        /// <summary>
        /// Gets or creates the handler for the specified command.
        /// </summary>
        /// <param name="commandName">The command name.</param>
        /// <returns>The handler.</returns>
        IActivityHandler GetHandler(String commandName);

        /// <summary>
        /// Gets or creates the handler for the specified command.
        /// </summary>
        /// <param name="commandName">The command name.</param>
        /// <returns>The handler.</returns>
        IActivityHandler GetHandler(String commandName, RheologyGeometry geometry);

        /// <summary>
        /// Gets or creates the handler for firmware update.
        /// </summary>
        /// <returns>The handler</returns>
        IFirmwareUpdateHandler GetFirmwareUpdateHandler();

        /// <summary>
        /// Returns true if the instrument is currently performing a firmware update
        /// </summary>
        bool InFirmwareUpdate { get; }

        /// <summary>
        /// Set instrument calibration state, when called this restarts the calibration 
        /// watchdog timer or starts it up if this is the first call to SetCalibrationState()
        /// </summary>
        /// <param name="isCalibrating">true if calibration is running</param>
        /// <param name="handler">the calibration handler that is running</param>
        void SetCalibrationState(bool isCalibrating, ICalibrationBase handler);

        /// <summary>
        /// Asks the instrument background request object to stop sending background requests.
        /// Such requests are interrupted when the background request is being performed. The 
        /// command is asynchronous.
        /// </summary>
        void DisableOptionalBackgroundRefresh();

        /// <summary>
        /// Returns true if the instrument supports the specified capability.
        /// </summary>
        /// <param name="capability">The capability.</param>
        bool Supports(InstrumentCapability capability);
        
        /// <summary>
        /// Gets a value whether this instrument supports the oscillatory rotational mapping procedure
        /// </summary>
        bool SupportsOscillatoryMapping { get; }

        IRealTimeParameters RealTimeParameters { get; }

        /// <summary>
        /// This collection is read-only, unlike IProcedureStep.GetRunningVisiblePanels, which
        /// returns a mutable List.
        /// </summary>
        ReadOnlyCollection<string> GetRunningVisiblePanels();

        IArOscillatoryMapHandler OscillatoryMapHandler { get; }

        /// <summary>
        /// The oscillatory mapper comes back as a calibration handler; check
        /// SupportsOscillatoryMapping before asking for it.
        /// </summary>
        ICalibrationBase GetOscillatoryMapper();

        ScalarPool StatusScalarPool { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
        bool IsDisposed { get; }

        IInstrumentArUserInterface UserInterfaceHandler { get; }
        IArManualOscillationHandler ManualOscillationHandler { get; }

        /// <summary>
        /// These are two separate settings: how experiment images are stored, and in which file
        /// format.
        /// </summary>
        ExperimentImageStoreFormat ImageStoreFormat { get; set; }
        ExperimentImageFileFormat ExperimentImageFileFormat { get; set; }

        /// <summary>
        /// DmaBendingEnabled is meaningful only where SupportsDmaBending is true.
        /// </summary>
        bool SupportsDmaBending { get; }
        bool DmaBendingEnabled { get; }
        /// <summary>
        /// DeviceChanged carries plain EventArgs; OvenStateChanged carries OvenStateEventArgs, and
        /// OvenState gives the current value.
        /// </summary>
        event EventHandler<EventArgs> DeviceChanged;
        event EventHandler<OvenStateEventArgs> OvenStateChanged;
        
        /// <summary>
        /// Gets a value that describes the state of the oven.
        /// </summary>
        OvenState OvenState { get; }
        bool ContinuousOscillationEnabled { get; }
        bool AxialTestEnabled { get; }

        /// <summary>
        /// Check this before using the touchscreen members of the firmware handler or the user
        /// interface.
        /// </summary>
        bool HasTouchscreen { get; }
        
        /// <summary>
        /// Each of these flags is read-only here and has a matching Set method below, so changes go
        /// through those calls.
        /// </summary>
        bool GeometryChangedFlag { get; }

        /// <summary>
        /// This boolean is set to false when the LoadGeometry call is made and TRUE when any of the 
        /// geometry calibration mechanisms has been run. THis is to prevent calibrations being saved 
        /// with geometries that aren't linked to their geometry information.
        /// </summary>
        bool GeometryInertiaCalibrationPerformedFlag { get; }

        /// <summary>
        /// This is tracked separately from the inertia flag above.
        /// </summary>
        bool GeometryRotationalMappingCalibrationPerformedFlag { get; }

        bool GeometryFrictionCalibrationPerformedFlag { get; }

        /// <summary>
        /// For the inertia flag, the setter follows the rule stated above: false on LoadGeometry,
        /// true after a geometry calibration.
        /// </summary>
        void SetGeometryChangedFlag(bool newValue);

        void SetGeometryInertiaCalibrationPerformedFlag(bool newValue);
        
        void SetGeometryRotationalMappingCalibrationPerformedFlag(bool newValue);
        
        void SetGeometryFrictionCalibrationPerformedFlag(bool newValue);
        
        /// <summary>
        /// Sets the instrument option boolean which tells us if the camera is connected.  This is used to stop
        /// certain calibrations from running that require the camera, such as gap temperature compensation.
        /// </summary>
        bool CheckIfCameraIsConnected();

        /// <summary>
        /// Gets the current geometry
        /// </summary>
        /// <returns>the current geometry</returns>
        IGeometry GetCurrentGeometry();

        ArRealTimeStatus RealTimeStatusOnDisplay { get; }

        /// <summary>
        /// rampType is an int, matching IProcedureStep.RampType, so pass a step's ProcedureType and
        /// RampType together.
        /// </summary>
        bool CheckIfSupportsTestType(ProcedureType procedureType, int rampType);
        bool CheckIfSupportsTestType(ProcedureType procedureType);
        bool CheckIfSupportsTemperatureSystem(TemperatureSystem temperatureSystem);
        /// <summary>
        /// Check RheoGuideCompatible before setting IsInRheoGuideMode to true.
        /// </summary>
        bool RheoGuideCompatible { get; }
        CalroVex.CommonComponents.InstrumentAR.Interfaces.IArGapControl GapControl { get; }
        bool IsInRheoGuideMode { get; set; }

        /// <summary>
        /// The callback signals the point from which the experiment can be stopped; the bool
        /// reports the outcome of the run.
        /// </summary>
        bool RunTest(global::CalroVex.Utils.IAppDoc runDoc, Action notifyExperimentAbleToBeStopped);
        ScalarPool GetSharedRotationalMappingCalibrationScalarPool();
        /// <summary>
        /// The parameter is the instrument-specific data object taken from run state event args,
        /// passed as object.
        /// </summary>
        CalroVex.InstrumentARComms.ArCommsErrorCode GetLastErrorCodeFromRunStateEventArgsInstrumentSpecificData(object runStateEventArgsInstrumentSpecificData);
        (double min, double max) TorqueCalibrationValidationRange { get; }
        /// <summary>
        /// Disconnect and Reconnect are a pair; IsDisposed tells whether the instance is still
        /// usable.
        /// </summary>
        void Disconnect();
        void Reconnect();
        /// <summary>
        /// waitComplete defaults to false, so by default the call does not wait. Pair each call
        /// with ResumeBackground.
        /// </summary>
        void SuspendBackground(bool waitComplete = false);
        void ResumeBackground();
    }


    /// <summary>
    /// Provides comms with the instrument for activities during an experiment run
    /// </summary>
    public interface IInstrumentArRun : IInstrument
    {
        /// <summary>
        /// When set to true prevents waveforms from being downloaded else waveforms are downloaded
        /// when the ProcedureStep.IsMultipointMethod is false.  
        /// </summary>
        /// <remarks>Use this setting it to true for manual oscillation where we can get multiple 
        /// iterations of the test step.
        /// </remarks>
        bool DisableWaveformDownload { get; set; }

        /// <summary>
        /// Enable or disable the unlock keyboard command to be sent to the instrument at the end of the run
        /// </summary>
        bool DoUnlockKeyboardAtEndOfRun { get; set; }

        /// <summary>
        /// Performs a instrument locking step using the flags passed. If the step 
        /// returns an error result, the action is cancelled and a call to UserAborted is not made.
        /// </summary>
        /// <param name="flags">The possible flags are CheckRealTimeResponse and CheckErrorCode.</param>
        /// <remarks>As an additional check the TouchScreenIsIdle method is called first.</remarks>
        ActualCommsError InstrumentLock(CommsRequestFlags flags);

        /// <summary>
        /// Performs a instruemnt unlocking step using the flags passed. If the step 
        /// returns an error result, the action is cancelled and a call to UserAborted is not made.
        /// </summary>
        /// <param name="flags">The request flags.</param>
        ActualCommsError InstrumentUnlock(CommsRequestFlags flags);
    }
}
