/*
 * Connects this rheometer instrument class to the application's interfaces for geometry selection,
 * point and waveform data, automation commands, transactions, tool windows, stored calibration
 * settings, capability queries and the connection checks. Selecting a geometry runs one path: the
 * geometry manager's event reaches SelectedGeometryChanged, which points the limits at the new
 * geometry, tells the motor and gap controls and the sample options when connected, refreshes the
 * AR variables and signals the procedure factory. On connection, CheckAccessAllowed reads and
 * grades the firmware version first and queries the configuration only if that result allows it.
 * Most members hand work to _variant, _instrumentSettings, _transactionManager or the user
 * interface handler, and return a neutral default when that object is null.
 */
using CalroVex.ThermalGeneral;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
namespace CalroVex.CommonComponents.InstrumentAR
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Windows.Forms;
    using Common.General;
    using General;
    using InstrumentAR;
    using InstrumentARComms;
    using Properties;
    using RequestCenter;
    using ResultsHandler;
    using ResultsHandler.InstrumentGeneral;
    using Rheology.AR;
    using CheckParameter = CalroVex.CommonComponents.General.CheckParameter;
    using Common.ResultsHandler.InstrumentGeneral;
    using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
    using CalroVex.Utils;
    using Utils;
    using Variables;
    using CalroVex.Rheology.AR.ArTransientExtended;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.Common.RenmeDor;
    using RheologyGeneral.Geometries;
    using static InstrumentARComms.ActualCommsError;
    using RheologyVariableConstants = RheologyGeneral.RheologyVariableConstants;
    using static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType;

    public partial class ArInstrument : ArInstrumentBase, IInstrumentPointData, ICmdConsumer, IToolWindowProvider
    {
        #region IInstrumentDataSupport

        public void SetInstrumentVariablePreferences(IVariablePreferences localPreferences)
        {
            // The argument is checked for null before any preference is written; the three unit
            // entries and the style entry are plain overwrites, so calling again gives the same
            // result.
            CheckParameter.ForNull(localPreferences, null);

            localPreferences["Gap"] = "micro m";
            localPreferences["GeometryDimension"] = "millimetres";
            localPreferences["Angle"] = "degreesminutesseconds";

            localPreferences["style"] = "textandsymbol";
        }

        public void OnFileLoaded(IResultsDoc document)
        {
            // A null document is ignored. Only a document that is not running receives the
            // instrument's internal sample and geometry options, so loading a file from a run
            // keeps its recorded settings.
            if (document != null)
            {
                // only update the sample and geometry from a procedure file not a run file.
                if (document.RunningState == ResultsHandler.RunningState.NotRunning)
                {
                    InternalSampleOptions.CopyToSample(document.Sample);
                    InternalSampleOptions.CopyToGeometry(document.Geometry);
                }
            }
        }

        public void ProcedureScalarListChanged(ScalarBucket scalarBucket, Guid scalarId)
        {
            // Scalar list changes from the procedure are passed straight to the procedure scalar
            // handler, which keeps any state they need.
            _procedureScalarHandler.ProcedureScalarListChanged(scalarBucket, scalarId);
        }

        public void SendGeometry(IGeometry geometry)
        {
        }

        public void InitializeGeometrySupport()
        {
            // Runs at most once: after the manager exists this block is skipped, and nothing
            // happens until a variant is present, because the manager is built from the variant's
            // smart swap handler.
            if (_geometryManager == null && _variant != null)
            {
                _geometryManager = new ArGeometryManager(_variant.SmartSwapHandler, this);

                // The event is wired before the first sync, so every later selection change takes
                // the same SelectedGeometryChanged path as the initial one.
                _geometryManager.SelectedGeometryChanged += GeometryManagerSelectedGeometryChanged;

                _geometryManager.TransactionManager = TransactionManager;

                // Syncs limits, controls and variables with whatever the new manager holds as
                // selected, as if the selection had just changed.
                SelectedGeometryChanged();

                // Clears the geometry-changed flag after that sync, so setup ends with the flag
                // false whatever the sync did.
                SetGeometryChangedFlag(false);

                if (Comms != null && Comms.IsConnected)
                {
                    // The refresh is initialised before it is started, and smart swap is
                    // initialised only while the comms link is up.
                    RequiredControlInternal.InitializeRefresh();
                    RequiredControl.StartRefresh();

                    _variant.SmartSwapHandler.Initialize();
                }

                // Passes false here, while a selection change passes true; both run after the
                // geometry has been connected to the limits.
                UpdateArVariables(false);
            }
        }

        private void GeometryManagerSelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            SelectedGeometryChanged();
        }

        private void SelectedGeometryChanged()
        {
            // Runs before anything else so the limits already refer to the new geometry when the
            // motor, gap and sample option handlers react.
            ConnectGeometryToInstrument();


            // can't update geometry unless connected
            if (Comms != null && Comms.IsConnected)
            {
                // Each control may not exist yet; a missing control is skipped rather than waited
                // for.
                if (_motorControl != null)
                {
                    _motorControl.OnSelectedGeometryChanged();
                }

                if (_gapControl != null)
                {
                    _gapControl.OnSelectedGeometryChanged();
                }

                // Switch to the correct geometry parameters
                // for the geometry i.e. might need to switch
                // to deformation_mode = 0 or 2

                InternalSampleOptions.SelectedGeometryChanged();

            }

            // Any additional Scalars relating to the selected geometry
            // (as opposed to the geometry print relating to the sample)
            UpdateArVariables(true);

            // Lets the procedure factory re-evaluate options that depend on the geometry; this
            // runs whether or not the instrument is connected.
            ProcedureFactory.SignalOptionChange(this);
        }

        private void ConnectGeometryToInstrument()
        {
            // With no manager or no selection the limits keep their previous geometry.
            if (_geometryManager != null && _geometryManager.SelectedGeometry != null)
            {
                // The CurrentGeometry of the limits follows the GeometryManager.SelectedGeometry.
                if (Limits is IGeneralLimits limits)
                {
                    limits.CurrentGeometry = _geometryManager.SelectedGeometry;
                }
            }
        }

        #endregion IInstrumentDataSupport

        #region IInstrumentPointData Members

        public PointDataDefinition GetPointDataDefinition(Guid pointDataType, ResultsMatrix resultsMatrix)
        {
            // Point data definitions and the last graph type and waveform matrix below are held by
            // PointDataDefinition, not by this instance.
            return PointDataDefinition.GetPointDataDefinition(pointDataType, resultsMatrix);
        }

        public Guid LastPointGraphType
        {
            get { return PointDataDefinition.LastPointGraphType; }
            set
            {
                PointDataDefinition.LastPointGraphType = value;
            }
        }

        public ResultsMatrix LastWaveformMatrix
        {
            get { return PointDataDefinition.LastWaveformMatrix; }
            set
            {
                // The matrix is stored first; listeners then receive that stored value together
                // with the current last graph type.
                PointDataDefinition.LastWaveformMatrix = value;

                if (OnWaveformChange != null)
                {
                    OnWaveformChange(PointDataDefinition.LastWaveformMatrix, LastPointGraphType);
                }
            }
        }

        public event GeneralInstrument.WaveformMatrixChange OnWaveformChange;

        public void SetLastWaveformMatrix(ResultsMatrix rm, Guid dataPointDef)
        {
            // Unlike the LastWaveformMatrix setter, this call raises no OnWaveformChange event.
            PointDataDefinition.SetLastWaveformMatrix(rm, dataPointDef);
        }

        public bool DefaultToLiveDisplay => false;

        public bool LastRunSucceeded
        {
            // A run counts as successful only when the recorded fail reason is the no-error value.
            get { return LastRunFailReason.IsNoError; }
        }

        #endregion IInstrumentPointData Members

        #region ICmdConsumer Members

        public string HandleAutomation(AutomationCommand commandToProcess, IAppDoc activeDoc, out bool resetAutomationSuspended)
        {
            string errorMessage = string.Empty;
            // The flag is set to true on every call, whatever the handler returns.
            resetAutomationSuspended = true;
            // A new handler is built for each command around the current geometry manager, which
            // may be null before geometry support is initialised.
            AutomationHandler handler = new AutomationHandler(_geometryManager);
            errorMessage = handler.HandleAutomation(commandToProcess, activeDoc);
            return errorMessage;
        }

        public bool ValidateAutomation(AutomationCommand commandToValidate, IAppDoc activeDoc, out string errorMessage)
        {
            bool found = false;
            errorMessage = string.Empty;
            AutomationValidator validator = new AutomationValidator(_geometryManager);
            // The validator's result is returned as is; only the error message is adjusted.
            found = validator.ValidateAutomation(commandToValidate, activeDoc);
            //small addition to handle IResultsDoc calls to non IResultsDoc files.
            if (validator.InvalidResultsDoc && !AutoResultsDocTested)
            {
                errorMessage = string.Format(Resources.CommandLineActiveDocumentNotResults,
                    commandToValidate.CommandName);
                AutoResultsDocTested = true;
            }
            else
            {
                errorMessage = validator.ErrorMessage;
            }
            return found;
        }


        #endregion

        #region ITransactionable Members

        public int StartTransaction()
        {
            // 0 is returned when there is no transaction manager, so a caller gets a value without
            // a transaction being opened.
            if (_transactionManager != null)
            {
                return _transactionManager.StartTransaction();
            }
            return 0;
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            if (_transactionManager != null)
            {
                // The timeout arguments are passed through unchanged; with no manager 0 is
                // returned without waiting.
                return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
            }
            return 0;
        }

        public int EndTransaction()
        {
            // Like the start methods, 0 is returned when there is no transaction manager.
            if (_transactionManager != null)
            {
                return _transactionManager.EndTransaction();
            }
            return 0;
        }

        #endregion

        #region IInstrumentProcedureScalars

        public bool IsInstrumentInertiaCalibrated
        {
            get
            {
                if (_instrumentSettings != null)
                {
                    // With no settings object the instrument reports itself as not calibrated.
                    return _instrumentSettings.InstrumentInertiaCalibrated;
                }
                return false;
            }
        }

        public ScalarPool InstrumentSettingsScalars
        {
            get
            {
                if (_instrumentSettings != null)
                {
                    // Returns null when the settings are not loaded, so callers must check before
                    // using the pool.
                    return _instrumentSettings.Scalars;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the amount of Instrument Inertia, default is zero.
        /// </summary>
        public double InstrumentInertia
        {
            get
            {
                if (_instrumentSettings != null)
                {
                    return _instrumentSettings.InstrumentInertia;
                }
                return 0.0;
            }
            set
            {
                if (_instrumentSettings != null)
                {
                    try
                    {
                        // The flag stays true while the inertia, calibrated state and date are
                        // written, and the finally block clears it even if saving or logging
                        // throws.
                        _ignoreInstrumentSettingsChanged = true;

                        _instrumentSettings.InstrumentInertia = value;
                        // Any value set here marks the instrument as calibrated and stamps the
                        // local time as the calibration date.
                        _instrumentSettings.InstrumentInertiaCalibrated = true;
                        _instrumentSettings.InstrumentInertiaCalibrationDate = DateTime.Now;

                        // Settings are saved only when a scalar really changed.
                        if (_instrumentSettings.AnyScalarsChanged)
                        {
                            SaveInstrumentSettings();
                        }

                        // The entry is logged even when nothing was saved, using the date just
                        // stored.
                        LogValueCalibrated(value, 1.0, _instrumentSettings.InstrumentInertiaCalibrationDate,
                            Resources.InstrumentInertiaCalibrated, 32004,
                            Resources.InstrumentInertiaCalibratedLog, RheologyVariableConstants.Inertia);
                    }
                    finally
                    {
                        _ignoreInstrumentSettingsChanged = false;
                    }
                }
            }
        }

        public DateTime InstrumentInertiaCalibrationDate
        {
            get
            {
                if (_instrumentSettings != null)
                {
                    return _instrumentSettings.InstrumentInertiaCalibrationDate;
                }
                // DateTime.MinValue stands for no date when settings are not loaded.
                return DateTime.MinValue;
            }
        }

        public DateTime UhpZeroHeatFlowCalibrationDate
        {
            get
            {
                if (_instrumentSettings != null)
                {
                    return _instrumentSettings.UhpZeroheatFlowCalibrationDate;
                }
                return DateTime.MinValue;
            }
            set
            {
                if (_instrumentSettings != null)
                {
                    _instrumentSettings.UhpZeroheatFlowCalibrationDate = value;
                }
            }
        }

        public double UhpZeroHeatFlowGradientSpan
        {
            get
            {
                if (_instrumentSettings != null)
                {
                    return _instrumentSettings.UhpZeroheatFlowGradientSpan;
                }
                // NaN is returned when no settings exist, so a missing span is never read as a
                // real 0.0.
                return double.NaN;
            }
            set
            {
                // With no settings object the value is dropped without an error; this holds for
                // each of these setters.
                if (_instrumentSettings != null)
                {
                    _instrumentSettings.UhpZeroheatFlowGradientSpan = value;
                }
            }
        }

        public double UhpZeroHeatFlowGradientOffset
        {
            get
            {
                if (_instrumentSettings != null)
                {
                    return _instrumentSettings.UhpZeroheatFlowGradientOffset;
                }
                // NaN here as for the span: the offset has no meaningful default.
                return double.NaN;
            }
            set
            {
                if (_instrumentSettings != null)
                {
                    _instrumentSettings.UhpZeroheatFlowGradientOffset = value;
                }
            }
        }

        public DateTime AutoAsphaltCalibrationDate
        {
            get
            {
                if (_instrumentSettings != null)
                {
                    return _instrumentSettings.AutoAsphaltCalibrationDate;
                }
                return DateTime.MinValue;
            }
            set
            {
                if (_instrumentSettings != null)
                {
                    _instrumentSettings.AutoAsphaltCalibrationDate = value;
                }
            }
        }

        #endregion IInstrumentProcedureScalars

        #region IToolWindowProvider Members

        public IDockCntrl CreateToolWindow(string toolWindowKey)
        {
            // A tool window is created only when a comms object exists, except for the history
            // table properties window, which can open without one.
            if (Comms != null || toolWindowKey == "HistoryTableProperties")
            {
                var userInterfaceHandler = UserInterfaceHandler;
                if (userInterfaceHandler != null)
                {
                    try
                    {
                        // A null control falls through to the final return, same as a failure.
                        IDockCntrl control = userInterfaceHandler.CreateToolWindow(toolWindowKey);

                        if (control != null)
                        {
                            return control;
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failure is traced and reported as an error notification without a
                        // dialog, and null is returned instead of the exception reaching the
                        // caller.
                        Trace.WriteLine("Failed to create the tool window " + toolWindowKey + " " + exception.Message);

                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            10481,
                            string.Format
                                (CultureInfo.CurrentCulture, Resources.NotifyFailedCreateToolWindow, toolWindowKey),
                            exception, false);
                    }
                }
            }

            return null;
        }

        public bool HandlesToolWindow(string toolWindowKey)
        {
            // Without a user interface handler no tool window is claimed.
            bool handles = false;

            var userInterfaceHandler = UserInterfaceHandler;
            if (userInterfaceHandler != null)
            {
                handles = userInterfaceHandler.HandlesToolWindow(toolWindowKey);
            }

            return handles;
        }

        public bool CanCloseToolWindow(IDockCntrl control)
        {
            // Without a user interface handler a window is reported as not closable.
            bool canClose = false;

            var userInterfaceHandler = UserInterfaceHandler;
            if (userInterfaceHandler != null)
            {
                canClose = userInterfaceHandler.CanCloseToolWindow(control);
            }

            return canClose;
        }

        public bool ShouldRestoreToolWindow(string toolWindowKey)
        {
            // Without a user interface handler no window is restored.
            bool shouldRestore = false;

            var userInterfaceHandler = UserInterfaceHandler;
            if (userInterfaceHandler != null)
            {
                shouldRestore = userInterfaceHandler.ShouldRestoreToolWindow(toolWindowKey);
            }

            return shouldRestore;
        }

        public object GetUIRequest()
        {
            object request = null;

            // After disposal no request is taken from the handler and null is returned.
            if (!_alreadyDisposed)
            {
                var userInterfaceHandler = UserInterfaceHandler;
                if (userInterfaceHandler != null)
                {
                    request = userInterfaceHandler.GetUiRequest();
                }
            }

            return request;
        }

        #endregion IToolWindowProvider Members

        #region IInstrumentAr

        /// <summary>
        /// Gets a bool indicating whether the instrument supports geometry smart swap
        /// </summary>
        public bool SupportsGeometrySmartSwap
        {
            get
            {
                // Each link of the chain is null-checked first, so a missing variant or handler
                // gives false instead of an exception.
                return (_variant != null) && (_variant.SmartSwapHandler != null) && _variant.SmartSwapHandler.SupportsSmartSwap;
            }
        }

        /// <summary>
        /// Gets a bool indicating whether the instrument supports program automatic geometry configuration
        /// </summary>
        public bool SupportsProgramGeometrySmartSwap
        {
            // Program smart swap needs smart swap and an instrument type ordered before DHR1
            // in the enumeration.
            get { return SupportsGeometrySmartSwap && InstrumentType < InstrumentType.DHR1; }
        }

        public RheologyGeometry CurrentGeometry
        {
            get
            {
                // The geometry the limits hold comes first; the manager's selection is used only
                // when the limits' geometry is null or not a RheologyGeometry.
                RheologyGeometry geometry = _limits.CurrentGeometry as RheologyGeometry;

                if (geometry == null)
                {
                    if (_geometryManager != null)
                    {
                        // Null if there is no manager, nothing is selected, or the selection is
                        // not a RheologyGeometry.
                        geometry = _geometryManager.SelectedGeometry as RheologyGeometry;
                    }
                }

                return geometry;
            }
        }

        public IGeometry GetCurrentGeometry()
        {
            return CurrentGeometry;
        }

        public RheologyGeometry SelectedGeometry
        {
            get
            {
                // Reads the manager directly and ignores the limits, so it can differ from
                // CurrentGeometry while the limits hold another geometry.
                RheologyGeometry geometry = null;

                if (_geometryManager != null)
                {
                    geometry = _geometryManager.SelectedGeometry as RheologyGeometry;
                }

                return geometry;
            }
        }

        public string SmartSwapStatus => SmartSwapHandler.Status;

        public void ViewCurrentGeometry(string sectionToOpen)
        {
            // Does nothing before geometry support has created the manager.
            if (_geometryManager != null)
            {
                _geometryManager.ViewCurrentGeometry(sectionToOpen);
            }
        }

        public bool IsGeometrySupported(IGeometry geometry)
        {
            // An instrument with no variant supports no geometry.
            return _variant != null && _variant.IsGeometrySupported(geometry);
        }

        public bool IsGeometryTypeSupported(GeometryType type, bool checkTemperatureSystem)
        {
            if (_variant == null)
            {
                return false;
            }
            bool supported = _variant.IsGeometryTypeSupported(type);

            // The temperature system is consulted only when the variant supports the type, the
            // instrument is online and the caller asked for it; offline, the variant's answer
            // alone is returned.
            if (supported && IsOnline && checkTemperatureSystem)
            {
                if (_temperatureControl != null)
                {
                    // If there is no temperature control, the variant's answer stands.
                    supported = _temperatureControl.TemperatureSystemWrapper.IsGeometryTypeSupported(type);
                }
            }
            return supported;
        }

        public bool DoPromptRotationalMapping
        {
            get => RotationalMappingStateHandler.DoPromptMapping;
            set => _rotationalMappingStateHandler.DoPromptMapping = value;
        }

        /// <summary>
        /// CurrentGeometry can be null here; the helper receives it as is.
        /// </summary>
        public bool IsLinearGeometry => GeometryArHelper.GetIsLinearGeometry(CurrentGeometry);

        /// <summary>
        /// False when there is no current geometry; otherwise true only for the oscillatory shear
        /// pot instrument type.
        /// </summary>
        public bool IsOspGeometry => (CurrentGeometry != null && CurrentGeometry.Type == GeometryType.ArOscillatoryShearPotInstrument);

        #endregion

        #region IOnlineKeysProvider

        public void StoreKeysOnline(List<TAKey> keys)
        {
            ((IOnlineKeysProvider)UserInterfaceHandler).StoreKeysOnline(keys);
        }

        public List<TAKey> GetOnlineKeys()
        {
            // Each key member passes the call to the user interface handler, used as an
            // IOnlineKeysProvider.
            return ((IOnlineKeysProvider)UserInterfaceHandler).GetOnlineKeys();
        }

        public void DeleteAllKeysOnline()
        {
            ((IOnlineKeysProvider)UserInterfaceHandler).DeleteAllKeysOnline();
        }

        public void DeleteKeyOnline(TAKey keyedToDelete)
        {
            ((IOnlineKeysProvider)UserInterfaceHandler).DeleteKeyOnline(keyedToDelete);
        }

        public bool CheckOptionsAllowedToStoreOnline(long options)
        {
            return ((IOnlineKeysProvider)UserInterfaceHandler).CheckOptionsAllowedToStoreOnline(options);
        }

        #endregion IOnlineKeysProvider

        #region IInstrumentActivity

        public bool Supports(InstrumentCapability capability)
        {
            // A capability counts if the variant supports it outright, or if the variant marks it
            // as keyed and the matching option can run; no variant means nothing is supported.
            return _variant != null &&
                    (_variant.Supports(capability) ||
                     (_variant.SupportsByKey(capability) && SupportsKeyedInstrumentCapability(capability)));
        }

        private bool SupportsKeyedInstrumentCapability(InstrumentCapability capability)
        {
            // Only these four capabilities map to an option value passed to CanRunOption; any
            // other keyed capability falls to the final false.
            switch (capability)
            {
                case InstrumentCapability.FastOscillation:
                    return CanRunOption(134217728L);

                case InstrumentCapability.TransientDataAcquisition:
                    return CanRunOption(268435456L);

                case InstrumentCapability.ContinuousOscillation:
                    return CanRunOption(4194304L);

                case InstrumentCapability.Owch:
                    return CanRunOption(67108864L);
            }

            return false;
        }

        #endregion

        #region ArInstrumentBase Members

        public override void ClearErrorState()
        {
            // Both strings are emptied together, the way SetErrorState fills them together.
            _scalars[ARScalarIds.ARInstrumentErrorStateString].SetValue(string.Empty);
            _scalars[ARScalarIds.ARTemperatureStateString].SetValue(string.Empty);
        }

        public override void SetErrorState(CommsError commsError)
        {
            // Errors that are not instrument error states leave both strings and the error record
            // as they are.
            if (IsInstrumentErrorState(commsError))
            {
                _scalars[ARScalarIds.ARInstrumentErrorStateString].SetValue(commsError.ErrorString);

                // The temperature string shows the error only for temperature system codes and is
                // cleared otherwise, so a later non-temperature error replaces an older
                // temperature message.
                if (IsTemperatureSystemError(commsError))
                {
                    _scalars[ARScalarIds.ARTemperatureStateString].SetValue(commsError.ErrorString);
                }
                else
                {
                    _scalars[ARScalarIds.ARTemperatureStateString].SetValue(string.Empty);
                }

                // The error is recorded after both strings are updated.
                HrRestRecordInstrumentError(commsError);
            }
        }

        public override void UpdateInstrumentState()
        {
            // nothing to do
        }

        internal static bool IsTemperatureSystemError(CommsError commsError)
        {
            // Null gives false; otherwise true only for the seven listed not-responding, warning
            // and error codes.
            return commsError != null &&
                (commsError.ErrorCode == ArCommsErrorCode.ErrorPetTemperatureSystemNotResponding ||
                 commsError.ErrorCode == ArCommsErrorCode.WarningPetAuxiliarySensorAccessChanged ||
                 commsError.ErrorCode == ArCommsErrorCode.WarningPetTemperatureSystemOverheated ||
                 commsError.ErrorCode == ArCommsErrorCode.WarningPetTemperatureSystemOvercurrent ||
                 commsError.ErrorCode == ArCommsErrorCode.WarningPetTemperatureSystemOverpowered ||
                 commsError.ErrorCode == ArCommsErrorCode.WarningPetTemperatureSystemSensorFault ||
                 commsError.ErrorCode == ArCommsErrorCode.WarningTemperatureSystemError);
        }

        public static bool GetIsLinearGeometry(IGeometry geometry = null)
        {
            // A geometry that is not a RheologyGeometry, or the null default, reaches the helper
            // as null.
            return GeometryArHelper.GetIsLinearGeometry(geometry as RheologyGeometry);
        }

        public override ActualCommsError CheckAccessAllowed(ConnectionTypes connectionType)
        {
            // State is reset first so a failure part way through never leaves an older result.
            _configurationState = ConfigurationState.Unknown;

            var error = CheckFirmwareVersion();
            // Configuration is queried only when the firmware result is acceptable during
            // connection and the version was not graded Invalid; a failed read leaves the state
            // Failed, not Invalid, so it can still go on if its error is acceptable.
            if (IsErrorOkDuringConnection(error))
            {
                if (_firmwareVersionState != FirmwareVersionState.Invalid)
                {
                    error = CheckConfiguration(connectionType);
                }
            }

            return error;
        }

        internal ActualCommsError CheckConfiguration(ConnectionTypes connectionType)
        {
            // Starts as RequestFailed, so that value stays if the query returns an error.
            _configurationState = ConfigurationState.RequestFailed;

            CommsRequest configurationQuery =
                new CommsRequest("CFRID", CommsRequestFlags.ArbitratePrintRequests | CommsRequestFlags.Implicit, Comms);

            ActualCommsError configurationQueryError = configurationQuery.Request();

            if (configurationQueryError.IsNoError)
            {
                // A successful request with no reply lines is treated as an invalid reply with an
                // empty reply text.
                if (configurationQuery.ReplyCount > 0)
                {
                    string[] args = configurationQuery.SplitReply(0);
                    // The reply must split into exactly three fields: electronics id, instrument
                    // id and a numeric mode.
                    if (args.Length == 3)
                    {
                        // Set before parsing, so a mode that does not parse leaves InvalidReply
                        // and leads to the warning below.
                        _configurationState = ConfigurationState.InvalidReply;
                        int mode;
                        if (CommsRequest.TryParse(args[2], out mode))
                        {
                            _configurationState = CheckConfiguration(args[0], args[1], mode, connectionType);
                        }

                        // CheckConfiguration(string, string, int, ConnectionTypes) never returns
                        // InvalidReply, so this warning comes only from a mode that fails to
                        // parse.
                        if (_configurationState == ConfigurationState.InvalidReply)
                        {
                            string msg = string.Format(CultureInfo.CurrentCulture, Resources.InvalidCommsReply,
                                configurationQuery.Command, configurationQuery.GetReply(0));
                            configurationQueryError = new ActualCommsError(ArCommsErrorCode.WarningInstrumentReply,
                                msg,
                                configurationQuery.Command);
                        }
                    }
                    else
                    {
                        _configurationState = ConfigurationState.InvalidReply;
                        string msg = string.Format(CultureInfo.CurrentCulture, Resources.InvalidCommsReply,
                            configurationQuery.Command, configurationQuery.GetReply(0));
                        configurationQueryError = new ActualCommsError(ArCommsErrorCode.WarningInstrumentReply, msg,
                            configurationQuery.Command);
                    }
                }
                else
                {
                    _configurationState = ConfigurationState.InvalidReply;
                    string msg = string.Format(CultureInfo.CurrentCulture, Resources.InvalidCommsReply,
                        configurationQuery.Command, string.Empty);
                    configurationQueryError = new ActualCommsError(ArCommsErrorCode.WarningInstrumentReply, msg,
                        configurationQuery.Command);
                }
            }

            return configurationQueryError;
        }

        internal ConfigurationState CheckConfiguration(string electronicsId, string instrumentId, int mode,
            ConnectionTypes connectionType)
        {
            ConfigurationState configState;
            // Only mode 1 counts as 21 CFR; for example 0 or 2 both count as not.
            bool instrIs21Cfr = (mode == 1);
            // When the instrument's mode and this instance's Is21Cfr setting differ, the ids are
            // not checked at all: the result depends only on which side has it set.
            if (instrIs21Cfr != Is21Cfr)
            {
                // Something is wrong so apply rules: regardless, assume its a 21 CFR, are we 21 CFR compliant studio?
                if (Is21Cfr)
                {
                    configState = ConfigurationState.CannotUse21Cfr;
                }
                else
                {
                    configState = ConfigurationState.Not21Cfr;
                }
            }
            else
            {
                // With no variant there is no way to read a serial number, so the state stays
                // Unknown.
                if (_variant != null)
                {
                    if (InstrumentIDsMatch(electronicsId, instrumentId, connectionType))
                    {
                        if (IsValidInstrumentId(instrumentId))
                        {
                            // SerialNumber is set only on the Ok path; any other outcome leaves
                            // the earlier value.
                            SerialNumber = _variant.GetSerialNumberFromInstrumentId(instrumentId);
                            configState = ConfigurationState.Ok;
                        }
                        else
                        {
                            configState = ConfigurationState.ConfigurationProblem;
                        }
                    }
                    else
                    {
                        configState = ConfigurationState.ConfigurationProblem;
                    }
                }
                else
                {
                    configState = ConfigurationState.Unknown;
                }
            }

            return configState;
        }

        internal ActualCommsError CheckFirmwareVersion()
        {
            // Starts as Failed, so any read or parse error keeps that state.
            _firmwareVersionState = FirmwareVersionState.Failed;

            double instrumentVersion;
            ActualCommsError firwareVersionError = GetFirmwareVersion(out instrumentVersion);
            if (firwareVersionError.IsNoError)
            {
                // The version is scaled by 100 to compare with whole numbers, rounded to four
                // places before Ceiling so binary noise such as 7.000000000000001 does not become
                // 8; for example 4.5 gives 450 and 4.501 gives 450.1, which rounds up to 451.
                int instrVersion = (int)Math.Ceiling(Math.Round(instrumentVersion * 100.0, 4));
                if (instrVersion >= MinimumFirmwareVersion)
                {
                    // At or above the desired version it is Current; between minimum and desired
                    // it is Recommended; below the minimum it is Invalid.
                    _firmwareVersionState = instrVersion >= DesiredFirmwareVersion
                        ? FirmwareVersionState.Current
                        : FirmwareVersionState.Recommended;
                }
                else
                {
                    _firmwareVersionState = FirmwareVersionState.Invalid;
                }
            }
            return firwareVersionError;
        }

        internal ActualCommsError GetFirmwareVersion(out double instrumentVersion)
        {
            // Set to 0.0 first so the out value is defined on every error path.
            instrumentVersion = 0.0;

            ActualCommsError firmwareVersionError = ReadFirmwareVersion();
            if (firmwareVersionError.IsNoError)
            {
                string instrVersion = FirmwareVersion;

                // Only the first space-separated field is parsed; for example a reply of "4.5
                // build" gives 4.5.
                var args = instrVersion.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                bool versionValid = false;
                if (args.Length > 0)
                {
                    versionValid =
                        CommsRequest.TryParse(args[0], out instrumentVersion);
                }

                // An empty or unparseable reply becomes a reply warning quoting the whole version
                // string.
                if (!versionValid)
                {
                    string msg = string.Format(CultureInfo.CurrentCulture, Resources.InvalidCommsReply, "VER",
                        instrVersion);

                    firmwareVersionError = new ActualCommsError(ArCommsErrorCode.WarningInstrumentReply, msg, "VER");
                }
            }

            return firmwareVersionError;
        }

        internal ActualCommsError ReadFirmwareVersion()
        {
            // The reply goes into the instrument version scalar of the main bucket, which
            // GetFirmwareVersion then reads through FirmwareVersion.
            var request = new ScalarCommsRequest("VER", CommsRequestFlags.ArbitratePrintRequests | CommsRequestFlags.Implicit, this,
                ARScalarIds.ARInstrumentVersionString, _scalars.MainBucket, 1.0);

            return request.Request();
        }

        #region IGlobalSettings

        public bool SupportsParameter(ParameterConstant parameter)
        {
            // Each global settings query answers false when there is no variant.
            return _variant != null && _variant.SupportsParameter(parameter);
        }


        public bool SupportsConfigurationParameter(ConfigurationParameterConstant parameter)
        {
            return _variant != null && _variant.SupportsConfigurationParameter(parameter);
        }

        public bool CheckIfSupportsTemperatureSystem(TemperatureSystem temperatureSystem)
        {
            return _variant != null && _variant.SupportsTemperatureSystem(temperatureSystem);
        }

        #endregion IGlobalSettings

        public override bool MatchingInstrumentType(string type)
        {
            // Hyphens are removed and case is ignored, so "dhr-1" matches an instrument type of
            // DHR1.
            string typeA = type.Replace("-", string.Empty);
            string typeB = InstrumentType.ToString();

            return string.Equals(typeA, typeB, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion ArInstrumentBase Members

        /// <summary>
        /// Post any Notifications that were blocked while the instrument was being constructed
        /// </summary>
        public override void PostDeferredNotifications()
        {
            // Post the connection notifications
            base.PostDeferredNotifications();

            // Post the missing Accessory notifications
            _accessories?.AddConnectionNotifications();
        }

        public void StopTest(ActualCommsError failReason)
        {
            // With no test runner the fail reason is dropped; otherwise it is passed to the runner
            // as a comms error.
            if (_testRunner != null)
            {
                _testRunner.InjectCommsError(failReason);
            }
        }
    }
}
