/*
 * Exposes the instrument's state and settings as properties, many of which return a default when
 * the variant, geometry, control object or comms is absent. Several helpers are created lazily on
 * first read, such as the real-time parameters, document manager, procedure factory and mapping
 * state handlers. The option properties all read from one experiment options object, and every
 * setter copies into it and then saves it. HandleRequest routes string-keyed requests to the
 * control panel signals, experiment option files or the abort flag. The procedure methods walk
 * step trees depth first, handling each child before its parent, and mostly forward to the
 * procedure scalar handler.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RequestCenter;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.General;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.ArTransientExtended;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public partial class ArInstrument : ArInstrumentBase, IInstrumentPointData, ICmdConsumer, IToolWindowProvider, IArInstrumentGeometry,
        IInstrumentGeometry, IInstrumentDataSupport, IInstrumentProcedureScalars, IInstrumentScalars, IInstrumentProcedureAr,
        IInstrumentProcedure, IInstrumentProcedureCheck, IInstrumentAr, IInstrument, IOnlineKeysProvider, IRealTimeProviderExtended,
        IRealTimeProvider, ICalibrationProvider, IArImageProvider, IImageProviderExtended, IImageProvider, IInstrumentInitialization,
        IRheologyInstrumentActivity, IInstrumentActivity, IInstrumentRunExtended, IInstrumentDocumentSupport, IInstrumentGap,
        IDisposable, IInstrumentXmlExport, IArOptions, IInstrumentProcedureLimitsSupport, IArInstrumentControllers,
        IDeviceChangeHandler, IInstrumentAutomation, ITransactionable, IArInstrumentAccessories, IArInstrumentSettings,
        INavigationProvider, IInstrumentDataImportSupport, IInstrumentArRun, IFileTokens, IHasProcedureFactory, IInstrControlProxy,
        IInstrumentLocation, IRequestHandler, IUIHandlerProvider, ISupportEndOfResultFileAction, IXAMLFormLoader,
        ISupportUnitPrefOverrides, IHasAutoPilotEnvironmentSettings, IOverriddenApplicationPropertyProvider,
        IRheoGuideGeneralSettingsProvider
    {
        /// <summary>
        /// Creating the parameters also creates the temperature display bound to their Scalars; the
        /// display is built only when this getter does the creation, so a prior read of
        /// RealTimeParametersInternal skips it.
        /// </summary>
        public IRealTimeParameters RealTimeParameters
        {
            get
            {
                if (this._realTimeParameters == null)
                {
                    this._realTimeParameters = new ArRealTimeParameters(this);
                    // Must follow the line above because the display reads Scalars from the newly
                    // created parameters.
                    this._realTimeTemperature = new RealTimeTemperatureDisplay(this._realTimeParameters.Scalars, ARScalarIds.ARTemperature, null);
                }

                return this._realTimeParameters;
            }
        }

        /// <summary>
        /// Lazily creates the same backing field as RealTimeParameters but without building the
        /// temperature display.
        /// </summary>
        internal ArRealTimeParameters RealTimeParametersInternal
        {
            get { return this._realTimeParameters ?? (this._realTimeParameters = new ArRealTimeParameters(this)); }
        }

        /// <summary>
        /// Proxies the current geometry: reads 0.0 when there is no geometry, and a write with no
        /// geometry is discarded.
        /// </summary>
        public double GeometryInertia
        {
            get { return this.CurrentGeometry != null ? this.CurrentGeometry.Inertia : 0.0; }
            set
            {
                if (this.CurrentGeometry != null)
                    this.CurrentGeometry.Inertia = value;
            }
        }

        public bool IsRotationalMappingDone
        {
            // RotationalMappingStateHandler creates its handler on first use, so this never
            // dereferences a null field.
            get { return this.RotationalMappingStateHandler.MappingDone; }
        }

        public double GeometryCompliance
        {
            get { return this.CurrentGeometry != null ? this.CurrentGeometry.Compliance : 0.0; }
            set
            {
                if (this.CurrentGeometry != null)
                    this.CurrentGeometry.Compliance = value;
            }
        }

        public string InstrumentPath
        {
            // For an unknown instrument type the name is empty, and Path.Combine with an empty
            // second part returns the user app-data path itself.
            get { return Path.Combine(Preferences.GetApplicationDataPath(ApplicationDataScope.User), InstrumentTypeName); }
        }

        public bool IsPressureCell
        {
            get { return GeometryArHelper.IsPressureCell(CurrentGeometry); }
        }

        public bool IsElectroRheologyGeometry
        {
            get { return GeometryArHelper.IsElectroRheologyGeometry(CurrentGeometry); }
        }

        public bool IsSubmersionClamps
        {
            get { return GeometryArHelper.IsSubmersionClamps(CurrentGeometry); }
        }

        public bool IsExtensional
        {
            get { return GeometryArHelper.IsExtensional(CurrentGeometry); }
        }


        /// <summary>
        /// True if the current geometry is any one of pressure cell, electro-rheology or
        /// extensional; for example, a pressure cell alone makes this true.
        /// </summary>
        public bool GeometryOnlyRequiresMapDuringRun
        {
            get { return IsPressureCell || IsElectroRheologyGeometry || IsExtensional; }
        }

        public ExperimentOptions ExperimentOptionsInternal
        {
            get
            {
                // Relies on CreateExperimentOptions to set _experimentOptions before it is
                // returned; every option property below goes through this getter.
                CreateExperimentOptions();
                return this._experimentOptions;
            }
        }

        public IArExperimentOptions ExperimentOptions
        {
            get { return ExperimentOptionsInternal; }
        }

        public double MinBearingFriction
        {
            // Both friction limits read 0.0 when no variant is set, giving a zero-width range.
            get { return this._variant != null ? this._variant.MinBearingFriction : 0.0; }
        }

        public double MaxBearingFriction
        {
            get { return this._variant != null ? this._variant.MaxBearingFriction : 0.0; }
        }

        public ArProcedureScalarHandler ProcedureScalarHandler
        {
            get { return this._procedureScalarHandler; }
        }

        public IProcedureStep CurrentStep
        {
            // Precedence: an active test runner's step wins; otherwise a manual oscillation step
            // is used only when the activity matches and the handler field exists; otherwise null.
            get
            {
                if (this._testRunner != null)
                    return this._testRunner.CurrentStep;
                if (Activity == RheologyInstrumentActivity.ManualOscillation && _manualOscillationHandler != null)
                    return ManualOscillationHandlerInternal.Step;
                return default(IProcedureStep);
            }
        }

        public InstrumentDocumentManager DocumentManager
        {
            get { return this._documentManager ?? (this._documentManager = new InstrumentDocumentManager(this)); }
        }

        public bool InitializationComplete { get; set; }

        public IActivityHandler ActiveHandler { get; private set; }

        public bool IsRemoteRun { get; private set; }

        public bool IsFullInstrument
        {
            // Determined solely by whether control scalars were set up.
            get
            {
                return ((this._controlScalars != null));
            }
        }

        public bool AllowControlNormalForce
        {
            get
            {
                // Copies the field into a local so the null check and the read see the same
                // object; with no geometry manager normal force control is allowed.
                var geometryManager = this._geometryManager;
                if (geometryManager != null)
                    return geometryManager.AllowControlNormalForce;
                return true;
            }
        }

        public bool IsDhrInstrument
        {
            get { return this._variant != null && this._variant.IsDhrInstrument; }
        }

        public bool IsDhrXInstrument
        {
            get
            {
                // Only the HR10, HR20 and HR30 types count; HR-1, HR-2 and HR-3 return false here
                // even though they may be DHR instruments.
                return this._variant != null &&
                    (this._variant.InstrumentType == InstrumentType.DiscoveryHR10 ||
                     this._variant.InstrumentType == InstrumentType.DiscoveryHR20 ||
                     this._variant.InstrumentType == InstrumentType.DiscoveryHR30);
            }
        }

        /// <summary>
        /// Without a variant the range is (0, 0).
        /// </summary>
        public (double min, double max) TorqueCalibrationValidationRange => this._variant != null ? this._variant.TorqueCalibrationValidationRange : (0, 0);

        public bool IsDcrInstrument => this.InstrumentType == InstrumentType.DiscoveryCore;

        public bool HasTouchscreen => this._variant.Supports(InstrumentCapability.Touchscreen);

        public bool SupportsInstrumentState
        {
            get
            {
                if (this._variant != null)
                    return this._variant.Supports(InstrumentCapability.InstrumentState);
                return false;
            }
        }

        public int CheckRunMinimumValuePercent
        {
            // Returns -1 without a variant, a value no real percentage takes.
            get { return this._variant != null ? this._variant.CheckRunMinimumValuePercent : -1; }
        }

        public bool DisableWaveformDownload { get; set; }

        public bool DoUnlockKeyboardAtEndOfRun { get; set; }

        public ActualCommsError LastRunFailReason { get; private set; }

        public bool UserAborted
        {
            get
            {
                // Reads comms into a local once; the comms flag takes priority when comms exists.
                var comms = this.Comms;
                if (comms != null)
                    return comms.UserAborted;
                // With no comms, polls the event with a zero timeout so the read never blocks and
                // reports the last signalled state.
                return _userAbortEvent.WaitOne(0, false);
            }
            set
            {
                // The setter acts only when comms exists, keeping the event in step with the comms
                // flag; with no comms a write is dropped.
                var comms = this.Comms;
                if (comms != null)
                {
                    comms.UserAborted = value;
                    if (value)
                        this._userAbortEvent.Set();
                    else
                        this._userAbortEvent.Reset();
                }
            }
        }

        public IGeometryFactory GeometryFactory
        {
            get
            {
                // The factory is created once, but its key is refreshed on every read while a
                // geometry manager exists, so it follows that manager's current key.
                if (this._geometryFactory == null)
                    this._geometryFactory = new GeometryArFactory(this, true);

                if (this._geometryManager != null)
                    (this._geometryFactory as GeometryArFactory).GeometryFactoryKey = this._geometryManager.LocalGeometryManagerKey;
                return this._geometryFactory;
            }
        }

        public IGeometryManager GeometryManager
        {
            get { return this._geometryManager; }
        }

        public ISmartSwap SmartSwapHandler
        {
            get { return this._variant != null ? this._variant.SmartSwapHandler : null; }
        }

        public IRotationalMappingState RotationalMappingState
        {
            get { return RotationalMappingStateHandler; }
        }

        public IArAccessories Accessories
        {
            get { return this._accessories; }
        }

        public ArAccessories AccessoriesInternal
        {
            get { return this._accessories; }
        }

        public bool InFirmwareUpdate { get; set; }

        public bool DoDisableOptionalBackgroundRefresh { get; private set; }

        public TransactedEventsManager Events
        {
            get { return this._events; }
        }

        /// <summary>
        /// Reads and writes lock on _key, which the setter replaces with the new manager's Key, so
        /// later calls lock on the new manager's key.
        /// </summary>
        public ITransactionManager TransactionManager
        {
            get
            {
                lock (this._key)
                {
                    return this._transactionManager;
                }
            }
            set
            {
                lock (this._key)
                {
                    // Swaps when the value differs or no manager is held; a null value is replaced
                    // by a new TransactionManager, so the field is never left null after a set.
                    if ((this._transactionManager != value || this._transactionManager == null))
                    {
                        if (this._transactionManager != null)
                        {
                            // Handlers are removed from the old manager before the swap so it can
                            // no longer call back into this instrument.
                            this._transactionManager.OnStartTransaction -= this.OnStartTransaction;
                            this._transactionManager.OnEndTransaction -= this.OnEndTransaction;
                        }
                        this._transactionManager = value ?? new TransactionManager();
                        this._key = this._transactionManager.Key;

                        // Brings the events manager's transaction state in line with the new
                        // manager, starting or ending its transaction if they disagree.
                        if (this._transactionManager.TransactionActive && !this._events.TransactionActive)
                            this._events.StartTransaction();
                        else if (!this._transactionManager.TransactionActive && this._events.TransactionActive)
                            this._events.EndTransaction();

                        this._transactionManager.OnStartTransaction += this.OnStartTransaction;
                        this._transactionManager.OnEndTransaction += this.OnEndTransaction;
                    }
                    // Runs on every set, including when the same manager is passed again and no
                    // swap happens.
                    this.SetTransactionManagerSubObjects(this._transactionManager);
                }
            }
        }

        /// <summary>
        /// Each option setter copies the value into the existing object with Set and then saves;
        /// edits made through the object the getter returns are not saved by these properties.
        /// </summary>
        public IArOscillationOptions OscillationOptions
        {
            get
            {
                return this.ExperimentOptionsInternal.OscillationOptions;
            }
            set
            {
                this.ExperimentOptionsInternal.OscillationOptions.Set(value);
                this.SaveExperimentOptions(null);
            }
        }

        public IArFlowOptions FlowOptions
        {
            get
            {
                return this.ExperimentOptionsInternal.FlowOptions;
            }
            set
            {
                this.ExperimentOptionsInternal.FlowOptions.Set(value);
                this.SaveExperimentOptions(null);
            }
        }

        public IArExperimentAllStepsOptions AllStepsOptions
        {
            get
            {
                return ExperimentOptionsInternal.AllStepsOptions;
            }
            set
            {
                ExperimentOptionsInternal.AllStepsOptions.Set(value);
                SaveExperimentOptions(null);
            }
        }

        public IArSampleOptions SampleOptions
        {
            get
            {
                return this.ExperimentOptionsInternal.SampleOptions;
            }
            set
            {
                this.ExperimentOptionsInternal.SampleOptions.Set(value);
                this.SaveExperimentOptions(null);
            }
        }

        public IArConditioningOptions ConditioningOptions
        {
            get
            {
                return this.ExperimentOptionsInternal.ConditioningOptions;
            }
            set
            {
                this.ExperimentOptionsInternal.ConditioningOptions.Set(value);
                this.SaveExperimentOptions(null);
            }
        }

        /// <summary>
        /// The Internal option properties return the concrete types of the same objects the
        /// interface properties expose.
        /// </summary>
        public FlowOptions InternalFlowOptions
        {
            get { return this.ExperimentOptionsInternal.FlowOptions; }
        }

        public OscillationOptions InternalOscillationOptions
        {
            get { return this.ExperimentOptionsInternal.OscillationOptions; }
        }

        public ExperimentAllStepsOptions InternalAllStepsOptions
        {
            get
            {
                return ExperimentOptionsInternal.AllStepsOptions;
            }
        }

        public SampleOptions InternalSampleOptions
        {
            get { return this.ExperimentOptionsInternal.SampleOptions; }
        }

        public ConditioningOptions InternalConditioningOptions
        {
            get { return ExperimentOptionsInternal.ConditioningOptions; }
        }

        internal SmartSwapHandlerBase FullSmartSwapHandler
        {
            get { return (this._variant != null ? this._variant.SmartSwapHandler : null); }
        }

        internal bool CanDownloadWaveform
        {
            get
            {
                // Waveform download is allowed only when it is not disabled here and the user
                // setting "AR"/"Waveform" reads 0; any other value blocks it.
                return ((
                    !this.DisableWaveformDownload &&
                    (int) MainApp.App.Prefs.GetUserSetting("AR", "Waveform", 0) == 0));
            }
        }

        internal string FirmwareVersion
        {
            get
            {
                // The version string is read only when present in the main bucket; otherwise an
                // empty string is returned rather than throwing.
                Guid rolandVersion = ARScalarIds.ARInstrumentVersionString;
                if (this._scalars.MainBucket.Contains(rolandVersion))
                    return this._scalars[rolandVersion].GetString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Both firmware version limits read 0 without a variant.
        /// </summary>
        internal int MinimumFirmwareVersion => this._variant != null ? this._variant.MinumumFirmwareVersion : 0;

        internal int DesiredFirmwareVersion => this._variant != null ? this._variant.DesiredFirmwareVersion : 0;

        public Version MinimumTouchscreenVersion
        {
            // A variant that is null or has no touchscreen yields an empty Version (0.0).
            get { return (this._variant as ITouchscreenArVariant)?.MinimumTouchscreenVersion ?? new Version(); }
        }

        public Version DesiredTouchscreenVersion
        {
            get { return (this._variant as ITouchscreenArVariant)?.DesiredTouchscreenVersion ?? new Version(); }
        }

        /// <summary>
        /// Reads 0 when there is no variant.
        /// </summary>
        internal int MaxHarmonic => this._variant != null ? this._variant.MaxHarmonic : 0;

        internal FirmwareVersionState FirmwareVersionState
        {
            get { return this._firmwareVersionState; }
        }

        internal ConfigurationState ConfigurationState
        {
            get { return this._configurationState; }
        }

        public RotationalMappingStateHandler RotationalMappingStateHandler
        {
            // Both mapping state handlers are created on first read, so these getters never return
            // null.
            get { return this._rotationalMappingStateHandler ?? (this._rotationalMappingStateHandler = new RotationalMappingStateHandler()); }
        }

        public AxialMappingStateHandler AxialMappingStateHandler
        {
            get { return this._axialMappingStateHandler ?? (this._axialMappingStateHandler = new AxialMappingStateHandler()); }
        }

        internal ArInstrumentSettings Settings
        {
            get { return this._instrumentSettings; }
        }

        private StatusControlDisplayItems WhatToDisplay
        {
            // The status scalar holds the display items as an integer, cast here to the enum.
            get { return (StatusControlDisplayItems)this.StatusScalarPool[ScalarIds.StatusWhatToDisplay].GetInt(); }
        }

        // Data point information
        private ArPointDataDefinitions PointDataDefinition
        {
            // Created on first read, so callers never see null.
            get { return this._pointDataDefinition ?? (this._pointDataDefinition = new ArPointDataDefinitions()); }
        }

        private bool AutoResultsDocTested { get; set; }

        public IUIHandler UIHandler { get; set; }

        public bool InstrumentIsInRheoGuideMode => IsInRheoGuideMode;

        /// <summary>
        /// The control panel branch is the only one that tolerates a null request; the other
        /// branches read Facility directly.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            if ((request != null) && string.Equals(request.Facility, "CONTROL_PANEL_SIGNALS", StringComparison.Ordinal)
                && string.Equals(request.Command, "GET_SIGNALS", StringComparison.Ordinal))
            {
                // The dictionary is created before the UI-thread work so Populate has somewhere to
                // write its results.
                if (request.InfoEx == null)
                    request.InfoEx = new Dictionary<string, object>();
                // Population runs through InvokeForUI, and the method returns true for this
                // request without using any result of it.
                MainApp.App.InvokeForUI(new Action(() =>
                {
                    IVariablePreferences v = null;
                    // Any exception reading the variable preferences is swallowed, and Populate
                    // then receives null.
                    try
                    {
                        v = RealTimeScalarSignals.VariablePreferences;
                    }
                    catch { }
                    ControlPanelSignalsRequestCenter.Populate(request, this, v);
                }));

                return true;
            }
            else if (TryHandleHrRestRequest(request))
            {
                return true;
            }

            bool requestHandled = false;
            // Experiment option file requests are acted on only while online; offline they fall
            // through and return false.
            if ((request.Facility == "ExperimentOptions") && (IsOnline))
            {
                switch (request.Command)
                {
                    case "LOAD_EXPERIMENT_OPTIONS":
                        // PERSIST must be exactly "true" in lower case; "True" or a missing match
                        // is treated as false.
                        LoadExperimentOptionsEx(request.Info["FILEPATH"], true, request.Info["PERSIST"] == "true");
                        requestHandled = true;
                        break;

                    case "SAVE_EXPERIMENT_OPTIONS":
                        SaveExperimentOptionsEx(request.Info["FILEPATH"]);
                        requestHandled = true;
                        break;
                }
            }
            else if (request.Facility == "ScriptDisplay" && request.Command == "SCRIPT_STATUS" && request.Info != null && request.Info.ContainsKey("STATUS_STRING")) // called by Python script
            {
                if (request.Info["STATUS_STRING"] == "ABORTING")
                {
                    this.UserAborted = true;
                    requestHandled = true;
                }
                else if (request.Info["STATUS_STRING"] == "IDLE")
                {
                    this.UserAborted = false;
                    requestHandled = true;
                }
            }

            // False for unknown facilities, unknown commands and unmatched statuses.
            return requestHandled;
        }

        public IResultsFile Results => this._results;

        public event EventHandler<NewResultsEventArgs> NewResults;

        public bool CanCreateExperiments => true;

        public IResultsFile CreateExperiment()
        {
            // A fresh results file gets default objects from this instrument and its procedure is
            // switched into procedure mode before it is returned.
            IResultsFile resultsDoc = new ResultsFileAr(true, "");
            resultsDoc.CreateDefaultObjects(this);
            ((IHasProcedure)resultsDoc).Procedure.SetProcedureMode(true);
            return resultsDoc;
        }
        public IAppViewFactory AppViewFactory => this.UserInterfaceHandler.AppViewFactory;

        /// <summary>
        /// Shows the localized offline text when no IP address is known.
        /// </summary>
        public string ConnectionPoint => (this._ipAddress == null) ? Resources.Offline : this._ipAddress.ToString();

        public string Name
        {
            get
            {
                // Falls back to the type name when no required control exists; a name written
                // without one is discarded.
                if (this._requiredControl != null)
                    return this._requiredControl.InstrumentName;
                else
                    return this.InstrumentTypeName;
            }
            set
            {
                if (this._requiredControl != null)
                    this._requiredControl.InstrumentName = value;
            }
        }

        public string Location
        {
            // Location reads an empty string without a control, whereas SerialNumber reads null.
            get { return (this._requiredControl != null) ?   this._requiredControl.InstrumentLocation : string.Empty; }
            set
            {
                if (this._requiredControl != null)
                    this._requiredControl.InstrumentLocation = value;
            }
        }

        public string SerialNumber
        {
            get { return (this._requiredControl != null) ? this._requiredControl.InstrumentSerialNumber : null; }
            set
            {
                if (this._requiredControl != null)
                    this._requiredControl.InstrumentSerialNumber = value;
            }
        }

        /// <summary>
        /// Unknown when no variant is set.
        /// </summary>
        public override InstrumentType InstrumentType => this._variant?.InstrumentType ?? InstrumentType.Unknown;

        [Localizable(false)]
        public string InstrumentTypeName
        {
            get
            {
                // AR500 maps to "ARG2"; any type not listed, including Unknown, yields an empty
                // string.
                if (InstrumentType == InstrumentType.AR1500EX)
                    return "AR1500EX";
                if (InstrumentType == InstrumentType.AR2000EX)
                    return "AR2000EX";
                if (InstrumentType == InstrumentType.AR500)
                    return "ARG2";
                if (InstrumentType == InstrumentType.DiscoveryHR1)
                    return "Discovery HR-1";
                if (InstrumentType == InstrumentType.DiscoveryHR2)
                    return "Discovery HR-2";
                if (InstrumentType == InstrumentType.DiscoveryHR3)
                    return "Discovery HR-3";
                if (InstrumentType == InstrumentType.DiscoveryHR10)
                    return "Discovery HR10";
                if (InstrumentType == InstrumentType.DiscoveryHR20)
                    return "Discovery HR20";
                if (InstrumentType == InstrumentType.DiscoveryHR30)
                    return "Discovery HR30";
                if (InstrumentType == InstrumentType.DiscoveryCore)
                    return "Discovery Core";
                return string.Empty;
            }
        }

        /// <summary>
        /// False when no required control exists.
        /// </summary>
        public bool UvConnected => this._requiredControl != null ? this._requiredControl.UvConnected : false;

        public void CloseConnection()
        {
            // Set first so running threads see the abort before anything is torn down; it takes
            // effect only while comms exists.
            this.UserAborted = true; // Signal all running threads to stop
            if (this._backgroundComms != null)
            { // End Background Thread (if required)
                this._backgroundComms.EndBackgroundThread();
            }
            if (this._accessories != null)
            { // End Background Threads in accessories (if required)
                this._accessories.EndBackgroundThreads();
            }
            if (this._gapControl != null)
            {
                this._gapControl.StopRefresh();
            }
            // Spins with Sleep(0), yielding the time slice, until nothing is running or busy;
            // there is no timeout, so a stuck run keeps this waiting.
            while (IsRunning || IsBusy)
            {
                Thread.Sleep(0);
            }
            // Accessories are disposed only after their threads were ended and the wait finished,
            // so no thread still uses them.
            if (this._accessories != null)
            {
                this._accessories.Dispose();
                this._accessories = null;
            }
            if (this.UserInterfaceHandler != null)
            {
                this.UserInterfaceHandler.Disconnect();
            }
            // Comms is disposed last because the steps above read UserAborted and IsRunning
            // through it.
            if (this.Comms != null)
            {
                this.Comms.Dispose();
            }
        }

        private string InstrumentSettingsFileName
        {
            get
            {
                // Reading this property creates the per-type Instruments folder if it does not
                // exist.
                string pathName = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.User,
                    new string[] {this.InstrumentTypeName, "Instruments"});

                if (!Directory.Exists(pathName))
                {
                    Directory.CreateDirectory(pathName);
                }

                // A null serial number concatenates as empty, giving a file named just ".tari".
                string fileName = Path.Combine(pathName, this.SerialNumber + ".tari");

                return fileName;
            }
        }

        public bool SingleInstanceOnly => false;

        public bool IncludeAllSteps
        {
            get { return this._includeAllSteps; }
            set
            {
                // The UI is notified only on an actual change; setting the same value again does
                // nothing.
                if (this._includeAllSteps != value)
                {
                    this._includeAllSteps = value;
                    this.SignalOptionChangeInUIThread();
                }
            }
        }

        private void OnValidProcedureChangedMethod()
        {
            this.ProcedureFactory.SignalOptionChange(this);
        }

        public delegate void OnValidProcedureChangedDelegate();

        public void SignalOptionChangeInUIThread()
        {
            // Marshals the factory notification onto the UI thread when called from another
            // thread, otherwise calls it directly.
            if (MainApp.App.InvokeRequiredForUI)
                MainApp.App.InvokeForUI(new OnValidProcedureChangedDelegate(this.OnValidProcedureChangedMethod));
            else
                OnValidProcedureChangedMethod();
        }

        // Implementation of IInstrumentProcedure
        public IProcedureFactory ProcedureFactory
        {
            // Created on first read with this instrument and its preferences.
            get { return this._procedureFactory ?? (this._procedureFactory = new ArProcedureFactory(this, this._preferences)); }
        }

        public void ProcedureGeometryChanged(IProcedure procedure)
        {
            // Geometry changes are forwarded only when a current geometry exists.
            if (this.CurrentGeometry != null)
                this._procedureScalarHandler.ProcedureGeometryChanged(procedure);
        }

        public void ProcedureCreated(IProcedure procedure)
        {
            // A null procedure is ignored.
            if (procedure != null)
            {
                this._procedureScalarHandler.ProcedureCreated(procedure);
                // The UV settings flag is written as 1 or 0 only when the procedure's bucket
                // already holds that scalar.
                if (procedure.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureEventShowUVSettings))
                    procedure.ScalarPool.MainBucket[ARScalarIds.ARProcedureEventShowUVSettings].SetNumericValue(this.UvConnected ? 1 : 0);
            }
        }
        public void ProcedureAccessoryChanged(IProcedure procedure)
        {
            // Forwards to the scalar handler, which reacts to the accessory change.
            this._procedureScalarHandler.AccessoriesDeviceChanged(procedure);
        }

        public void ResetProcedureDefaults(IProcedure procedure)
        {
            this._procedureScalarHandler.ResetProcedureDefaults(procedure);
        }

        /// <summary>
        /// A null procedure is ignored; the check runs with no geometry.
        /// </summary>
        public void CheckProcedure(IProcedure procedure)
        {
            if (procedure != null)
            {
                this.CheckContent(procedure);
            }
        }

        /// <summary>
        /// Recurses post-order: for a root with two children each holding one grandchild, the order
        /// is grandchild 1, child 1, grandchild 2, child 2, root; the same geometry is passed to
        /// every level.
        /// </summary>
        private void CheckContent(IProcedure step, IGeometry geometry = null)
        {
            for (int index = 0; index < step.StepCount; index++)
            {
                IProcedure child = step.GetStep(index);
                this.CheckContent(child, geometry);
            }

            ArProcedureFactory.CheckStepContents(step, this, geometry);
        }

        public void ResetToPreRun(IProcedure procedure)
        {
            if (procedure != null)
            {
                this.ResetStepToPreRun(procedure);
            }
        }

        /// <summary>
        /// Post-order like CheckContent, clearing the has-been-run flag on every step in the tree,
        /// children before parent.
        /// </summary>
        private void ResetStepToPreRun(IProcedure step)
        {
            for (int index = 0; index < step.StepCount; index++)
            {
                IProcedure child = step.GetStep(index);
                this.ResetStepToPreRun(child);
            }

            step.ScalarPool[ARScalarIds.ArStepHasBeenRun].SetValue(false);
        }

        /// <summary>
        /// Unlike CheckProcedure, checks against the loaded document's geometry; a null document or
        /// procedure is ignored.
        /// </summary>
        public void OnFileLoadedProcedureCheck(IResultsDoc document)
        {
            if (document != null)
            {
                var newProc = document.Procedure;
                if (newProc != null)
                {
                    this.CheckContent(newProc, document.Geometry);
                }
            }
        }

        public ILimitsPool Limits { get { return this._limits; } }

        public void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // Forwards directly to the procedure scalar handler with the bucket, id and index
            // unchanged.
            this._procedureScalarHandler.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);
        }
    }
}
