/*
 * Tracks the smart swap serial number an instrument reports for its fitted geometry and turns each
 * new reading into status text, warning dialogs or a geometry selection. Readings arrive from the
 * required control's change event, from scalar bucket changes and from the connection-time read.
 * All of them are marshalled to the UI thread and funnelled into SmartSwapSerialNumberChanged,
 * which stores the value in _serialNumber and either warns, prompts about an adapter, or finds,
 * selects or creates a matching geometry through ArGeometryManager. The enabled flag is persisted
 * in user preferences; toggling it starts a SmartSwapEnabledHandler activity, and its completion
 * clears and re-applies the stored number. The prompt form lets the user keep, pick or create a
 * geometry after an adapter reading.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Keeps two serial number slots: _connectionSerialNumber holds the value read when the
    /// connection is set up until CheckStoredSmartSwapSerialNumber consumes it, and _serialNumber
    /// is the last processed reading that the status properties and geometry handling compare
    /// against.
    /// </summary>
    internal class Arg2SmartSwapHandler : SmartSwapHandlerBase, IActivityStatus
    {
        private const string SmartSwapReadCommand = "SMARTIINO";
        private const string ForceSmartSwapReadCommand = "SMARTIIRD";
        private const string SmartSwapWriteCommand = "SMARTIIWR";

        private const string SmartSwapEnabledSubKey = "SmartSwapEnabled";
        private const string GeometrySettingsGroup = "ArGeometryManager";

        private const int SmartSwapValueEnabled = 0;
        private const int SmartSwapValueDisabled = 1;

        /// <summary>
        /// Positive serial numbers up to and including this value are special codes shown by name
        /// in SerialNumberText; larger ones are printed as plain numbers.
        /// </summary>
        private const long SmartSwapSerialNumberRange = 1000;
        /// <summary>
        /// Upper bound of a valid serial number; IsInvalidSerialNumber rejects anything above it,
        /// and such readings raise the BarcodeUniqueEnd warning.
        /// </summary>
        private const long BarcodeRangeUniqueEnd = 999999999999;

        private long _connectionSerialNumber;
        private long _serialNumber;
        /// <summary>
        /// Set while a reading is being handled so that readings arriving while a dialog from that
        /// handling is open are dropped rather than processed in a nested call.
        /// </summary>
        private bool _processingSerialNumber;

        /// <summary>
        /// True only while SmartSwapCannotCreateForm is open, so a nested call shows a message box
        /// instead of a second copy of the form.
        /// </summary>
        private bool _cannotCreateFormShown;

        public Arg2SmartSwapHandler(ArInstrument instrument) :
            base(instrument)
        {
            // The preference stores 1 for enabled and 0 for disabled, the same values the
            // SmartSwapEnabled setter writes, so a missing setting (default 0) starts with smart
            // swap disabled.
            CheckParameter.ForNull(instrument, null);
            LocalSmartSwapEnabled = (int)App.Prefs.GetUserSetting(GeometrySettingsGroup,
                SmartSwapEnabledSubKey, 0) == 1;
        }

        public event EventHandler<ActivityCompletedEventArgs> Completed;

        public override bool SmartSwapEnabled
        {
            get
            {
                return LocalSmartSwapEnabled;
            }
            set
            {
                // Change handling and the preference write only happen on a real change, so
                // assigning the current value again shows no prompt and starts no activity.
                bool changed = (LocalSmartSwapEnabled != value);
                LocalSmartSwapEnabled = value;
                if (changed)
                {
                    // Runs before the preference is saved; on an online instrument this can show a
                    // Yes/No prompt and start the enable/disable activity.
                    OnSmartSwapEnabledChanged();
                    App.Prefs.SetUserSetting(GeometrySettingsGroup,
                        SmartSwapEnabledSubKey, (LocalSmartSwapEnabled ? 1 : 0));
                }
            }
        }
        
        /// <summary>
        /// The instrument configuration uses the opposite coding from the user preference: enabled
        /// is sent as 0 and disabled as 1.
        /// </summary>
        public int SmartSwapEnabledValue
        {
            get
            {
                return (SmartSwapEnabled ? SmartSwapValueEnabled : SmartSwapValueDisabled);
            }
        }

        public override bool SupportsSmartSwap
        {
            get
            {
                return true;
            }
        }

        public override string Status
        {
            get
            {
                string m;
                if (SmartSwapEnabled)
                {
                    // Any positive number counts as a fitted, read geometry; zero and negative
                    // values are status codes cast to the SmartSwapSerialNumber enum, and a code
                    // with no message gives an empty string.
                    if (_serialNumber > 0)
                    {
                        m = Resources.SmartSwapOK;
                    }
                    else
                    {
                        m = GetSmartSwapMessage((ArSmartSwapHelper.SmartSwapSerialNumber)_serialNumber);
                    }
                }
                else
                {
                    m = Resources.SmartSwapDisabled;
                }
                return m;
            }
        }

        public override string SerialNumberText
        {
            get
            {
                string str;
                // Example: 123456 is above 1000 and is returned as "123456"; exactly 1000 is not
                // above the range and goes through the switch; a code such as 500 with no case is
                // formatted into SmartSwapUnknown as "500"; zero or a negative value gives an
                // empty string.
                if (_serialNumber > 0)
                {
                    if (_serialNumber > SmartSwapSerialNumberRange)
                    {
                        str = _serialNumber.ToString(CultureInfo.InvariantCulture);
                        return str;
                    }
                    else
                    {
                        switch (_serialNumber)
                        {
                            case ArSmartSwapHelper.SmartSwapSerialNumberUndefined:
                                {
                                    str = Resources.SmartSwapUndefined;
                                    return str;
                                }
                            case ArSmartSwapHelper.SmartSwapSerialNumberBetaUHP:
                                {
                                    str = Resources.SmartSwapUHP;
                                    return str;
                                }
                            case ArSmartSwapHelper.SmartSwapSerialNumberBetaAdapter:
                                {
                                    str = Resources.SmartSwapAdapter;
                                    return str;
                                }
                            case ArSmartSwapHelper.SmartSwapSerialNumberBeta3rdGenDisposableShaft:
                                {
                                    str = Resources.SmartSwapETCDisposableShaft;
                                    return str;
                                }
                            case ArSmartSwapHelper.SmartSwapSerialNumberSubmersionClamp:
                                {
                                    str = Resources.SmartSwapSubmersionClamp;
                                    return str;
                                }
                            case ArSmartSwapHelper.SmartSwapSerialNumberBetaDisposableShaft:
                                {
                                    str = Resources.SmartSwapStandardDisposableShaft;
                                    return str;
                                }
                        }
                        return string.Format(CultureInfo.CurrentCulture, Resources.SmartSwapUnknown, _serialNumber.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public override bool CanViewGeometry
        {
            get
            {
                return _serialNumber > 0;
            }
        }

        public string Title
        {
            get
            {
                return Resources.SmartSwapTitle;
            }
        }

        public string Text
        {
            get
            {
                string mess = Resources.SmartSwapProgramReading;
                return mess;
            }
        }

        private SmartSwapEnabledHandler SmartSwapEnabledHandler { get; set; }

        private bool LocalSmartSwapEnabled { get; set; }

        // initialize data for smart swap
        public override void Initialize()
        {
            initScalars();
            Instrument.RequiredControlInternal.SmartSwapSerialNumberChanged += RequiredControlSmartSwapSerialNumberChanged;

            Bucket.Events.OnChanged += ScalarsChanged;
            StartRefresh();
        }

        public override ActualCommsError SendSmartSwapEnabled(CommsRequestFlags requestFlags)
        {
            CheckParameter.ForNull(Instrument, null);
            return Instrument.SendNewCnfValue(ConfigurationParameterConstant.SmartSwapEnabled, SmartSwapEnabledValue, requestFlags);
        }

        /// <summary>
        /// Sends the enabled setting first and reads the serial number only if that succeeded; the
        /// number is kept in _connectionSerialNumber only when both succeed, and the first error is
        /// returned unchanged.
        /// </summary>
        public override ActualCommsError InitializeSmartSwap(CommsRequestFlags requestFlags)
        {
            ActualCommsError err = SendSmartSwapEnabled(requestFlags);
            if (err.IsNoError)
            {
                long id;
                err = ReadSmartSwapSerialNumber(requestFlags, out id);
                if (err.IsNoError)
                {
                    _connectionSerialNumber = id;
                }
            }
            return err;
        }

        public override ActualCommsError ReadSmartSwapSerialNumber(CommsRequestFlags flags, out long serialNumberRead)
        {
            // The output stays 0 when the request fails or the reply does not parse; a parse
            // failure still returns the no-error result, so callers see a clean read of 0.
            serialNumberRead = 0;
            var geometryRequest = new CommsValueRequest(SmartSwapReadCommand, flags, Instrument);
            var err = geometryRequest.Request();
            if (err.IsNoError && GeometryCodingTable.ParseSmartSwapSerialNumber(geometryRequest.StringValue, out long id))
            {
                serialNumberRead = id;
            }
            return err;
        }

        // smart swap serial number was (might have already been) changed in instrument
        // check it against the stored smart swap serial number, and see if it has to be processed      
        public override void CheckStoredSmartSwapSerialNumber()
        {
            CheckParameter.ForNull(Instrument, null);
            // When disabled or during a firmware update, the connection value is left in place
            // rather than cleared.
            if (SmartSwapEnabled && !Instrument.InFirmwareUpdate)
            {
                // A connection value of 0 means no reading was kept, so nothing is compared.
                if (_connectionSerialNumber != 0)
                {
                    if (_connectionSerialNumber != _serialNumber)
                    {
                        // Passing true processes the reading even while IgnoreEvents is set and
                        // clears IgnoreEvents afterwards.
                        OnSmartSwapSerialNumberChanged(_connectionSerialNumber, true);
                    }
                    else
                    {
                        // not calling SmartSwapSerialNumberChanged so reset IgnoreEvents here so shows as OK
                        IgnoreEvents = false;
                    }
                }
                // Cleared so the connection-time reading is compared only once.
                _connectionSerialNumber = 0;
            }
        }

        /// <summary>
        /// Only builds the request; the caller must issue it and read its value. The 35000 ms
        /// timeout leaves a margin over the 31 s the read can take.
        /// </summary>
        public CommsValueRequest GetForceReadSerialNumberRequest()
        {
            CommsValueRequest req = new CommsValueRequest(ForceSmartSwapReadCommand, CommsRequestFlags.SendToInstrument, Instrument)
            {
                // force smart swap read takes up to 31s when geometry temperature should wait for geometry to cool
                TimeoutTime = 35000
            };
            return req;
        }

        public CommsValueRequest GetForceWriteSerialNumberRequest(long serialNumberToWrite)
        {
            // Builds the command text as "SMARTIIWR", a space, then the serial number formatted by
            // CommsRequest.AppendValueForComms.
            StringBuilder builder = new StringBuilder();
            builder.Append(SmartSwapWriteCommand);
            builder.Append(" ");
            CommsRequest.AppendValueForComms(serialNumberToWrite, builder);

            CommsValueRequest req = new CommsValueRequest(builder.ToString(), CommsRequestFlags.SendToInstrument, Instrument)
            {
                // force smart swap write takes up to 31s when geometry temperature should wait for geometry to cool
                TimeoutTime = 35000
            };
            return req;
        }

        /// <summary>
        /// True for the five special codes that stand for adapters or accessories rather than a
        /// geometry; these readings take the prompt path in SmartSwapSerialNumberChanged instead of
        /// a geometry lookup. SmartSwapSerialNumberUndefined is not among them.
        /// </summary>
        internal static bool IsAdapter(long serialNumber)
        {
            return
                serialNumber == ArSmartSwapHelper.SmartSwapSerialNumberBetaUHP ||
                serialNumber == ArSmartSwapHelper.SmartSwapSerialNumberBetaAdapter ||
                serialNumber == ArSmartSwapHelper.SmartSwapSerialNumberBeta3rdGenDisposableShaft ||
                serialNumber == ArSmartSwapHelper.SmartSwapSerialNumberBetaDisposableShaft ||
                serialNumber == ArSmartSwapHelper.SmartSwapSerialNumberSubmersionClamp;
        }

        /// <summary>
        /// Returns null when the instrument has no geometry manager; OkButtonClick treats null as
        /// "nothing created" and keeps the prompt open.
        /// </summary>
        internal IGeometryDoc NewGeometry(IWin32Window parentForm)
        {
            if (Instrument.GeometryManager != null)
            {
                return Instrument.GeometryManager.NewGeometry(parentForm);
            }
            return null;
        }

        internal bool SelectGeometry(IWin32Window parentForm)
        {
            // The manager is passed with an "as" cast, so the form gets null if the instrument's
            // manager is not a GeometryManager. The last lambda supplies OK as the dialog's
            // default result.
            using (var dialog = DialogWrapper.CreateFromForm(new SelectGeometryForm(null)))
            {
                var rslt = dialog.ShowDialog(parentForm, (SelectGeometryForm frm) =>
                {
                    frm.GeometryManager = Instrument.GeometryManager as GeometryManager;
                }, () => DialogResult.OK);

                if (rslt == DialogResult.OK)
                {
                    return true;
                }
            }
            return false;
        }

        internal void PromptMapping(SmartSwapPromptGeometryChanged smartSwapPromptGeometryChanged)
        {
        }

        /// <summary>
        /// Short status line for zero and negative readings, used by Status; codes without a case
        /// give an empty string.
        /// </summary>
        private static string GetSmartSwapMessage(ArSmartSwapHelper.SmartSwapSerialNumber smartSwapSerialNumber)
        {
            string str = string.Empty;
            switch ((ArSmartSwapHelper.SmartSwapSerialNumber)smartSwapSerialNumber)
            {
                case ArSmartSwapHelper.SmartSwapSerialNumber.ReadingError:
                    {
                        str = Resources.SmartSwapFailedReadData;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.CannotTurn:
                    {
                        str = Resources.SmartSwapCouldNotTurnSpindle;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.TempCorr:
                    {
                        str = Resources.SmartSwapGeometryReadInProgress;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.Off:
                    {
                        str = Resources.SmartSwapDisabled;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.None:
                    {
                        str = Resources.SmartSwapNoGeometryFitted;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.StartingUp:
                    {
                        str = Resources.SmartSwapInstrumentStartup;
                        break;
                    }
            }
            return str;
        }

        /// <summary>
        /// Longer prompt text for the notification dialog; codes without their own text, such as
        /// BarcodeUniqueEnd, are formatted into SmartSwapUnknownError together with the enum value.
        /// </summary>
        private static string GetSmartSwapFullMessage(ArSmartSwapHelper.SmartSwapSerialNumber smartSwapSerialNumber)
        {
            switch ((ArSmartSwapHelper.SmartSwapSerialNumber)smartSwapSerialNumber)
            {
                case ArSmartSwapHelper.SmartSwapSerialNumber.ReadingError:
                    {
                        return Resources.SmartSwapFailedReadDataPrompt;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.CannotTurn:
                    {
                        return Resources.SmartSwapCouldNotTurnSpindlePrompt;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.None:
                    {
                        return Resources.SmartSwapNoGeometryFittedPrompt;
                    }
            }
            return string.Format(CultureInfo.CurrentCulture, Resources.SmartSwapUnknownError, smartSwapSerialNumber);
        }

        /// <summary>
        /// Maps each status code to its own notification code so that each kind of failure gets a
        /// separate notification; any other value gives 0.
        /// </summary>
        private static ushort GetSmartSwapErrorNotificationCode(ArSmartSwapHelper.SmartSwapSerialNumber smartSwapSerialNumber)
        {
            ushort ErrorCode = 0;
            switch ((ArSmartSwapHelper.SmartSwapSerialNumber)smartSwapSerialNumber)
            {
                case ArSmartSwapHelper.SmartSwapSerialNumber.ReadingError:
                    {
                        ErrorCode = 32021;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.CannotTurn:
                    {
                        ErrorCode = 32022;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.TempCorr:
                    {
                        ErrorCode = 32023;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.Off:
                    {
                        ErrorCode = 32024;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.None:
                    {
                        ErrorCode = 32025;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.StartingUp:
                    {
                        ErrorCode = 32026;
                        break;
                    }
                case ArSmartSwapHelper.SmartSwapSerialNumber.BarcodeUniqueEnd:
                    {
                        ErrorCode = 32027;
                        break;
                    }
            }
            return ErrorCode;
        }

        private static bool IsInvalidSerialNumber(long serialNumber)
        {
            // Examples: 0 and -3 are invalid, 1000000000000 is invalid, and 42 is valid, so
            // special adapter codes pass this check and are handled by IsAdapter.
            return serialNumber <= 0 || serialNumber > BarcodeRangeUniqueEnd;
        }

        private void OnSmartSwapSerialNumberChanged(long newSerialNumber, bool resetIgnoreEvent)
        {
            // Every path that processes a reading runs on the UI thread because it may show modal
            // dialogs and change the selected geometry.
            if (App.InvokeRequiredForUI)
            {
                App.InvokeForUI(new SerialNumberChanged(SmartSwapSerialNumberChanged), newSerialNumber, resetIgnoreEvent);
            }
            else
            {
                SmartSwapSerialNumberChanged(newSerialNumber, resetIgnoreEvent);
            }
        }

        private void SmartSwapSerialNumberChanged(long newSerialNumber, bool resetIgnoreEvent)
        {
            // With resetIgnoreEvent true the reading is processed even while IgnoreEvents is set;
            // otherwise ignored readings are dropped without updating _serialNumber.
            if (!IgnoreEvents || resetIgnoreEvent)
            {
                // A reading that arrives while another is being handled is discarded, not queued;
                // OnSmartSwapChanged is not raised for it either.
                if (!_processingSerialNumber)
                {
                    if (SmartSwapEnabled)
                    {
                        _processingSerialNumber = true;

                        try
                        {
                            // An invalid reading is stored as it is, so Status and
                            // SerialNumberText report the status code; no geometry is selected or
                            // created.
                            if (IsInvalidSerialNumber(newSerialNumber))
                            {
                                _serialNumber = newSerialNumber;
                                // Warnings are suppressed while an enable/disable activity is
                                // running that does not read the serial number; with no activity
                                // running they are always shown.
                                if (SmartSwapEnabledHandler == null || SmartSwapEnabledHandler.DoReadSerialNumber)
                                {
                                    // can't auto retry here for smart swap reading error because the displayed error in instrument is not being cleared by issuing the command
                                    // for now the user will have to click retry on the AppCommon notification dialog then unfit and refit the shaft, kind of fails the purpose of having it automatic
                                    if (_serialNumber == (long)ArSmartSwapHelper.SmartSwapSerialNumber.ReadingError ||
                                        _serialNumber == (long)ArSmartSwapHelper.SmartSwapSerialNumber.CannotTurn)
                                    {
                                        string message = GetSmartSwapFullMessage(
                                            (ArSmartSwapHelper.SmartSwapSerialNumber)newSerialNumber);

                                        Utils.MainAppNotify.NotifyDialog(NotificationLevel.Warning,
                                            GetSmartSwapErrorNotificationCode((ArSmartSwapHelper.SmartSwapSerialNumber)newSerialNumber),
                                            message, null, false, false);
                                    }
                                    else if (_serialNumber > BarcodeRangeUniqueEnd)
                                    {
                                        // for unique barcode too hot, use this error code so get's it's own popup with retry rather than showing friendly unknown error "retry ended"
                                        string message = GetSmartSwapFullMessage(ArSmartSwapHelper.SmartSwapSerialNumber.BarcodeUniqueEnd);
                                        Utils.MainAppNotify.NotifyDialog(NotificationLevel.Warning,
                                            GetSmartSwapErrorNotificationCode(ArSmartSwapHelper.SmartSwapSerialNumber.BarcodeUniqueEnd),
                                            message, null, false, false);
                                    }
                                }
                            }
                            else
                            {
                                // Valid readings split here: adapter codes open the prompt dialog,
                                // and everything else is matched against the geometries known to
                                // the manager.
                                if (IsAdapter(newSerialNumber))
                                {
                                    SmartSwapChangedAdapter(newSerialNumber);
                                }
                                else
                                {
                                    HandleSmartSwapSerialNumberChangeForGeometry(newSerialNumber);
                                }
                            }
                        }
                        finally
                        {
                            // Cleared in finally so an exception from a dialog or the geometry
                            // manager does not leave all later readings dropped.
                            _processingSerialNumber = false;
                        }
                    }
                    else
                    {
                        // While disabled the number is only recorded; AfterSmartSwapEnabledChanged
                        // re-applies it once smart swap is enabled again.
                        _serialNumber = newSerialNumber;
                    }
                    // Raised whenever the reading was not dropped, whether enabled or not, so the
                    // UI updates after every handled change.
                    OnSmartSwapChanged();
                }
            }
            // Runs even when the reading was dropped above, so a forced check always clears
            // IgnoreEvents.
            if (resetIgnoreEvent)
            {
                IgnoreEvents = false;
            }
        }

        private void SmartSwapChangedAdapter(long newSerialNumber)
        {
            using (var dialog = DialogWrapper.CreateFromForm(new SmartSwapPromptGeometryChanged()))
            {
                // The comparison with _serialNumber runs before _serialNumber is updated: the same
                // adapter read again may continue with the loaded geometry, a different one
                // defaults to selecting an existing geometry with continuing disabled.
                DialogResult rslt = dialog.ShowDialog(App.MainForm, (SmartSwapPromptGeometryChanged frm) =>
                {
                    frm.SmartSwapHandler = this;
                    if (_serialNumber == newSerialNumber)
                    {
                        frm.AllowContinueWithCurrentGeometry = true;
                        frm.DefaultAction = SmartSwapPromptGeometryChanged.SmartSwapPromptAction.CurrentlyLoaded;
                 }
                    else
                    {
                        frm.AllowContinueWithCurrentGeometry = false;
                        frm.DefaultAction = SmartSwapPromptGeometryChanged.SmartSwapPromptAction.SelectExisting;
                    }
                }, () => DialogResult.OK);

                // The dialog result is not checked; the new number is stored however the dialog
                // was closed.
                _serialNumber = newSerialNumber;
            }            
        }

        /// <summary>
        /// Returns without changing _serialNumber when the instrument's manager is not an
        /// ArGeometryManager; otherwise the new number is stored after the lookup, so _serialNumber
        /// still holds the previous reading while a geometry is being created or selected.
        /// </summary>
        public void HandleSmartSwapSerialNumberChangeForGeometry(long newSerialNumber)
        {
            ArGeometryManager Man = Instrument.GeometryManager as ArGeometryManager;
            if (Man != null)
            {
                IGeometry currGeometry = Man.SelectedGeometry;

                IGeometryDoc[] geos = Man.FindGeometries(newSerialNumber);
                // No geometry carries this serial number, so a new one is created for it.
                if (geos.Length == 0)
                {
                    CreateUniqueGeometry(newSerialNumber);
                }
                else if (geos.Length == 1)
                {
                    // Example: geometry 5555 is selected and a new reading of 5555 arrives while
                    // _serialNumber is 0 (as after AfterSmartSwapEnabledChanged); the geometry is
                    // not reselected, but mapping is prompted for. If _serialNumber was already
                    // 5555, nothing happens.
                    if (currGeometry != null && currGeometry.SerialNumber == newSerialNumber)
                    {
                        if (newSerialNumber != _serialNumber)
                        {
                            // selected the same serial number as is already selected this can happen, when continue with this non geometry is selected then load
                            // but should prompt for mapping
                            ArGeometryManager.PromptMapping(null);
                        }
                    }
                    else
                    {
                        // The flag value asks the manager to select without its usual
                        // notification.
                        Man.SelectGeometryDoc(geos[0], ArGeometryManager.GeometrySelectFlagSmartSwapNoInform);
                    }
                }
                // Reached also when several geometries share the number; in that case nothing is
                // selected and only the number is stored.
                _serialNumber = newSerialNumber;
            }
        }

        /// <summary>
        /// Does nothing when there is no ArGeometryManager. Otherwise it either shows the
        /// cannot-create handling or creates a geometry named with the smart swap title for this
        /// serial number.
        /// </summary>
        private void CreateUniqueGeometry(long newSerialNumber)
        {
            var success = false;

            // log
            Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 0x03E7, $"Creating unique geometry. serial number:{newSerialNumber}", null);        

            ArGeometryManager Man = Instrument.GeometryManager as ArGeometryManager;
            if (Man != null)
            {
                // When the manager forbids new geometries, control passes to
                // UserCannotCreateGeometry, which can keep the user in a dialog or issue the Exit
                // command.
                if (!Man.AllowCreateNewGeometry)
                {
                    UserCannotCreateGeometry();
                }
                else
                {
                    // for rheoguide mode (where the form is not shown) don't prompt for the name
                    if (Instrument.IsInRheoGuideMode)
                    {
                        // Only one attempt is made in this mode; on failure a warning is logged
                        // without a dialog and the ForceTriosMode command is issued to the user
                        // interface handler.
                        success = (Man.NewGeometry(newSerialNumber, null, Resources.NewGeometrySmartSwapTitle) != null);
                        if (!success)
                        {
                            Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 0x810E,
                                string.Format(Resources.FailedCreateGeometryFromSmartSwapReading, newSerialNumber), null);
                            ((ICmdConsumer)Instrument.UserInterfaceHandler).HandleCmd(new MenuItemWrapper("ForceTriosMode"));
                        }
                    }
                    else
                    {
                        // Loops until a geometry is created; each failure shows a message box, so
                        // the user cannot leave this path without creating one.
                        while (!success)
                        {
                            var newGeometry = Man.NewGeometry(newSerialNumber, null, Resources.NewGeometrySmartSwapTitle);
                            if (newGeometry == null)
                            {
                                TAMessageBox.ShowWithRequest(App.MainForm, Resources.SmartSwapGeometryChanged, Resources.SmartSwapMustCreateGeometry, MessageBoxIcon.Exclamation);
                            }
                            else
                            {
                                success = true;
                            }
                        }
                    }
                }
            }
        }

        // create unique geometry if serial number can not be found
        public override void ForceCreateGeometry()
        {
            // Uses the last stored reading, so the geometry is created for whatever number
            // _serialNumber holds at the time of the call.
            CreateUniqueGeometry(_serialNumber);
        }

        private void UserCannotCreateGeometry()
        {
            // Cleared before the dialog so that readings arriving while it is open are processed
            // and can update _serialNumber, which is the only way this loop can end.
            _processingSerialNumber = false;
            // A nested call while the form is already open only shows the message box, which
            // avoids stacking a second copy of the form.
            if (_cannotCreateFormShown)
            {
                TAMessageBox.ShowWithRequest(App.MainForm, Resources.SmartSwapGeometryChanged,
                    Resources.SmartSwapMustCreateGeometry, MessageBoxIcon.Exclamation);
            }
            else
            {
                // The loop runs only while the stored reading is invalid; if _serialNumber is
                // already valid on entry, no form is shown.
                while (IsInvalidSerialNumber(_serialNumber))
                {
                    using (var dialog = DialogWrapper.CreateFromForm(new SmartSwapCannotCreateForm()))
                    {
                        _cannotCreateFormShown = true;
                        try
                        {
                            DialogResult rslt = dialog.ShowDialog(App.MainForm, (SmartSwapCannotCreateForm frm) => { }, () => DialogResult.Cancel);

                            // Cancel, which is also the default result supplied by the final
                            // lambda, issues the Exit command; any other result repeats the loop
                            // while the reading stays invalid.
                            if (rslt == DialogResult.Cancel)
                            {
                                ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemWrapper("Exit"));
                            }
                        }
                        finally
                        {
                            _cannotCreateFormShown = false;
                        }
                    }
                }
            }
        }

        private void OnSmartSwapEnabledChanged()
        {
            if (App.InvokeRequiredForUI)
            {
                App.InvokeForUI(new NoParametersDelegate(SmartSwapEnabledChanged));
            }
            else
            {
                SmartSwapEnabledChanged();
            }
        }

        private void SmartSwapEnabledChanged()
        {
            // When offline or while IgnoreEvents is set, no activity starts and only
            // OnSmartSwapChanged is raised.
            if (Instrument.IsOnline && !IgnoreEvents)
            {
                bool isForceRead = false;

                // Only enabling asks whether to force a read; disabling always starts the activity
                // with isForceRead false.
                if (SmartSwapEnabled)
                {
                    isForceRead = TAMessageBox.ShowWithRequest(App.MainForm, Resources.PromptSmartSwapTitle, Resources.PromptSmartSwapRead, MessageBoxButtons.YesNo,
                        MessageBoxIcon.None, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<
                                CalroVex.Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>()
                            .CommonComponents_InstrumentAR_Geometries_Arg2SmartSwapHandler_PromptSmartSwapRead()) == DialogResult.Yes;
                }

                // The handler is kept in a property because SmartSwapSerialNumberChanged checks
                // its DoReadSerialNumber flag while it runs, and OnForceSmartSwapReaderCompleted
                // reads its result.
                SmartSwapEnabledHandler = new SmartSwapEnabledHandler(this, isForceRead);
                SmartSwapEnabledHandler.Completed += ForceSmartSwapReaderCompleted;
                if (isForceRead)
                {
                    // The status form is shown only for a forced read, which can take about half a
                    // minute.
                    Instrument.UserInterfaceHandler.ShowStatusForm(SmartSwapEnabledHandler);
                }
                SmartSwapEnabledHandler.Perform();
            }
            else
            {
                OnSmartSwapChanged();
            }
        }

        /// <summary>
        /// Sets _serialNumber to 0 before reprocessing, so the same number is seen as a change: a
        /// matching selected geometry triggers the mapping prompt, and an adapter reading is
        /// offered no option to continue. Passing false keeps IgnoreEvents in force.
        /// </summary>
        private void AfterSmartSwapEnabledChanged()
        {
            // Get the smart swap serial number

            long completeSerialNumber = _serialNumber;

            // Clear and then reapply the serial number
            _serialNumber = 0;
            OnSmartSwapSerialNumberChanged(completeSerialNumber, false);

            // Update the groups and tooltips for UI
            OnSmartSwapChanged();
        }

        private void ForceSmartSwapReaderCompleted(object sender, ActivityCompletedEventArgs e)
        {
            if (App.InvokeRequiredForUI)
            {
                // Posted asynchronously so the handler's Completed event returns before the
                // UI-side processing, including any message boxes, runs.
                App.BeginInvokeForUI(new NoParametersDelegate(OnForceSmartSwapReaderCompleted));
            }
            else
            {
                OnForceSmartSwapReaderCompleted();
            }
        }

        private void OnForceSmartSwapReaderCompleted()
        {
            ActualCommsError failReason = SmartSwapEnabledHandler.FailReason;
            // The handler's number replaces _serialNumber only when the activity succeeded and
            // actually read it; otherwise the previous reading is re-applied.
            if (failReason.IsNoError && SmartSwapEnabledHandler.DoReadSerialNumber)
            {
                _serialNumber = SmartSwapEnabledHandler.SerialNumber;
            }

            // The note is formatted in every case but shown only on failure.
            string note = string.Format(CultureInfo.CurrentCulture, Resources.SmartSwapProgramReadFailed, failReason.DisplayText);
            if (!failReason.IsNoError)
            {
                TAMessageBox.ShowWithRequest(App.MainForm, SmartSwapEnabledHandler.Title, note, MessageBoxIcon.Asterisk);
            }

            // Called even when no status form was shown because the read was not forced.
            Instrument.UserInterfaceHandler.CloseStatusForm();
            AfterSmartSwapEnabledChanged();

            // Cleared only after AfterSmartSwapEnabledChanged, so processing the re-applied
            // reading still sees the handler's DoReadSerialNumber flag when deciding on warnings.
            SmartSwapEnabledHandler = null;
        }

        private void RequiredControlSmartSwapSerialNumberChanged(object sender, SmartSwapSerialNumberEventArgs e)
        {
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new SmartSwapSerialNumberChangedDelegate(OnSmartSwapSerialNumberChanged), sender, e);
            }
            else
            {
                OnSmartSwapSerialNumberChanged(sender, e);
            }
        }

        private void OnSmartSwapSerialNumberChanged(object sender, SmartSwapSerialNumberEventArgs e)
        {
            // Passes false so readings from the instrument are dropped while IgnoreEvents is set.
            SmartSwapSerialNumberChanged(e.SerialNumber, false);
        }

        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new ScalarsChangedDelegate(OnScalarsChanged), sender, e);
            }
            else
            {
                OnScalarsChanged(sender, e);
            }
        }

        private void OnScalarsChanged(object sender, MultipleEventArgs e)
        {
            var bucket = sender as ScalarBucket;
            if (bucket != null)
            {
                // The bucket is held in a transaction while the changes are examined; the serial
                // number is read from the required control rather than from the event entry.
                using (Transaction T = Transaction.On(bucket))
                {
                    for (int I = 0; I < e.Count; I++)
                    {
                        var ev = e[I] as ScalarChangedInBucketEventArgs;
                        if (ev != null)
                        {
                            // Each matching entry in one batch triggers its own processing, so
                            // duplicates in a batch process the same current value again.
                            if (ev.Id == ArRequiredControl.SmartSwapSerialNumberId)
                            {
                                SmartSwapSerialNumberChanged(Instrument.RequiredControlInternal.SmartSwapSerialNumber, false);
                            }
                        }
                    }
                }
            }
        }
        
        private void OnActivityComplete(bool completedOk, string failReason)
        {
            // Copied to a local so a subscriber removed between the null check and the call cannot
            // cause a null reference.
            var handler = Completed;
            if (handler != null) handler(this, new ActivityCompletedEventArgs(completedOk, failReason));
        }

        /// <summary>
        /// Typed delegates used to marshal calls through InvokeForUI and BeginInvokeForUI.
        /// </summary>
        private delegate void NoParametersDelegate();
        private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);
        private delegate void SerialNumberChanged(long newSerialNumber, bool resetIgnoreEvent);
        private delegate void SmartSwapSerialNumberChangedDelegate(object sender, SmartSwapSerialNumberEventArgs e);
    }

    /// <summary>
    /// Asks the user what to do after the smart swap adapter reading changed: keep the geometry
    /// that is loaded, select an existing geometry, or create a new one. The chosen action is
    /// carried out through the smart swap handler when the dialog is accepted.
    /// </summary>
    internal class SmartSwapPromptGeometryChanged : Form
    {
        /// <summary>
        /// CurrentlyLoaded maps to the first radio button, SelectExisting to the second and
        /// CreateNew to the third; SelectExisting is also the fallback both when setting a default
        /// and when reading the selection.
        /// </summary>
        internal enum SmartSwapPromptAction
        {
            CurrentlyLoaded,
            SelectExisting,
            CreateNew,
        }

        private readonly RadioButton _currentlyLoadedButton;
        private readonly RadioButton _selectExistingButton;
        private readonly RadioButton _createNewButton;
        /// <summary>
        /// Starts true to match the first radio button, which is enabled when the form is created.
        /// </summary>
        private bool _allowContinueWithCurrentGeometry = true;

        public SmartSwapPromptGeometryChanged()
        {
            Text = Resources.PromptSmartSwapTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 150);

            // The three radio buttons share the form as container, so WinForms keeps only one of
            // them checked at a time.
            _currentlyLoadedButton = new RadioButton { Text = "Continue with the currently loaded geometry", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(336, 24) };
            _selectExistingButton = new RadioButton { Text = "Select an existing geometry", Location = new System.Drawing.Point(12, 40), Size = new System.Drawing.Size(336, 24) };
            _createNewButton = new RadioButton { Text = "Create a new geometry", Location = new System.Drawing.Point(12, 68), Size = new System.Drawing.Size(336, 24) };
            var okButton = new Button { Text = "OK", Location = new System.Drawing.Point(273, 112) };
            okButton.Click += OkButtonClick;

            Controls.Add(_currentlyLoadedButton);
            Controls.Add(_selectExistingButton);
            Controls.Add(_createNewButton);
            Controls.Add(okButton);
            // Pressing Enter runs the same OkButtonClick as clicking OK.
            AcceptButton = okButton;
            // Set after the buttons exist because the setter checks a radio button; the form opens
            // with Select existing checked unless the caller changes it.
            DefaultAction = SmartSwapPromptAction.SelectExisting;
        }

        /// <summary>
        /// Handler that selects or creates the geometry for the chosen action.
        /// </summary>
        internal Arg2SmartSwapHandler SmartSwapHandler { get; set; }

        /// <summary>
        /// Whether keeping the currently loaded geometry is offered.
        /// </summary>
        internal bool AllowContinueWithCurrentGeometry
        {
            get { return _allowContinueWithCurrentGeometry; }
            set
            {
                _allowContinueWithCurrentGeometry = value;
                _currentlyLoadedButton.Enabled = value;
                // When continuing is withdrawn while that option is checked, the selection moves
                // to Select existing so a disabled option is never the chosen one.
                if (!value && _currentlyLoadedButton.Checked)
                {
                    _selectExistingButton.Checked = true;
                }
            }
        }

        /// <summary>
        /// The action selected when the dialog opens.
        /// </summary>
        internal SmartSwapPromptAction DefaultAction
        {
            // Reads back the current selection rather than a stored value, so after the user
            // changes the choice it returns the user's choice.
            get { return SelectedAction; }
            set
            {
                switch (value)
                {
                    case SmartSwapPromptAction.CurrentlyLoaded:
                        _currentlyLoadedButton.Checked = true;
                        break;
                    case SmartSwapPromptAction.CreateNew:
                        _createNewButton.Checked = true;
                        break;
                    default:
                        _selectExistingButton.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// The action the user has selected.
        /// </summary>
        internal SmartSwapPromptAction SelectedAction
        {
            get
            {
                if (_currentlyLoadedButton.Checked)
                    return SmartSwapPromptAction.CurrentlyLoaded;
                if (_createNewButton.Checked)
                    return SmartSwapPromptAction.CreateNew;
                // Also returned when no button is checked.
                return SmartSwapPromptAction.SelectExisting;
            }
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            // Without a handler the dialog simply closes with OK and no action is carried out.
            if (SmartSwapHandler != null)
            {
                switch (SelectedAction)
                {
                    case SmartSwapPromptAction.SelectExisting:
                        // If the selection dialog is not accepted, the method returns and the
                        // prompt stays open so the user can choose again.
                        if (!SmartSwapHandler.SelectGeometry(this))
                            return;
                        break;
                    case SmartSwapPromptAction.CreateNew:
                        // If no geometry was created, the prompt stays open.
                        if (SmartSwapHandler.NewGeometry(this) == null)
                            return;
                        break;
                }

                SmartSwapHandler.PromptMapping(this);
            }

            // OK is set only after the chosen action succeeded; continuing with the loaded
            // geometry needs no extra step.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
