/*
 * Exposes the rheometer's real-time display, camera and microscope image, calibration, manual
 * oscillation and procedure-validation behaviour to the host application. Most members forward to
 * the user-interface handler, cast to IArInstrumentRealTimeUi for real-time panes, and are gated
 * on IsOnline so an offline instrument returns empty panes, an empty pane set or null. Image and
 * capture members consult the selected microscope accessory before the camera support in the
 * user-interface handler, and format choices persist through the application's user preferences.
 * Activity, RunState and ActiveHandler are shared state that the calibration and manual
 * oscillation methods set in pairs, and status text, run permission and manual oscillation
 * execution read them. OnInitializationComplete runs after connection, checks firmware and
 * touchscreen versions, and then releases SmartSwap events and sends geometry settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;

using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Imaging;

using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

using CalroVex.InstrumentARComms;

using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Rheology.AR.InstrumentAR;

namespace CalroVex.CommonComponents.InstrumentAR
{
    #region ArInstrument

    /// <summary>
    /// An instrument layer to control this rheometer.
    /// </summary>
    public partial class ArInstrument :
        ArInstrumentBase,
        IArInstrumentGeometry,
        IRealTimeProviderExtended,
        IImageProviderExtended,
        IToolWindowProvider,
        IOnlineKeysProvider
    {
        private static void AddToInstrumentLog(string message)
        {
        }

        #region IRealTimeDisplay
        public IRealTimeHost RealTimeHost
        {
            get; set;
        }

        /// <summary>
        /// Scalars come from the real-time parameter object rather than from this instrument's own
        /// pools.
        /// </summary>
        public IScalarViewProvider RealTimeScalars
        {
            get
            {
                return RealTimeParameters.RealTimeScalarProvider;
            }
        }

        public bool ShowStatus
        {
            get { return true; }
        }
        public ScalarPool StatusScalars
        {
            get
            {
                return StatusScalarPool;
            }
        }
        /// <summary>
        /// The cast assumes UserInterfaceHandler implements IArInstrumentRealTimeUi; any other
        /// handler type makes this getter throw an InvalidCastException.
        /// </summary>
        public ToolStrip MainToolStrip
        {
            get
            {
                var realTimeUiHandler = ((IArInstrumentRealTimeUi)UserInterfaceHandler);
                return (realTimeUiHandler.RealTimeRunningToolStrip);
            }
        }

        /// <summary>
        /// Offline, a new empty read-only collection is returned instead of null, so callers can
        /// enumerate the result without a null check.
        /// </summary>
        public ReadOnlyCollection<PaneContents> GetPanes()
        {
            if (IsOnline)
            {
                return ((IArInstrumentRealTimeUi)UserInterfaceHandler).GetRealTimePanes();
            }

            return new ReadOnlyCollection<PaneContents>(new List<PaneContents>());
        }

        /// <summary>
        /// Offline, a freshly constructed RealTimePanes is returned, so callers never receive null.
        /// </summary>
        public RealTimePanes GetVisiblePanes()
        {
            if (IsOnline)
            {
                RealTimePanes rtPanes = ((IArInstrumentRealTimeUi)UserInterfaceHandler).GetVisibleRealTimePanes();
                return rtPanes;
            }

            return new RealTimePanes();
        }

        /// <summary>
        /// Offline, the requested pane list is dropped and not stored for later.
        /// </summary>
        public void SetVisiblePanes(List<string> panes)
        {
            if (IsOnline)
            {
                ((IArInstrumentRealTimeUi)UserInterfaceHandler).SetVisibleRealTimePanes(panes);
            }
        }

        public void SetActivePane(string paneId)
        {
            if (IsOnline)
            {
                ((IArInstrumentRealTimeUi)UserInterfaceHandler).SetActiveRealTimePane(paneId);
            }
        }

        /// <summary>
        /// The parameter object is notified before the UI handler here, while OnRealTimePanelClosed
        /// notifies them in the reverse order, so opening and closing nest symmetrically.
        /// </summary>
        public void OnRealTimePanelDisplayed()
        {
            if (IsOnline)
            {
                _realTimeParameters.OnPanelDisplayed();
                ((IArInstrumentRealTimeUi)UserInterfaceHandler).OnRealTimePanelDisplayed();
            }
        }

        public void OnRealTimePanelClosed()
        {
            if (IsOnline)
            {
                ((IArInstrumentRealTimeUi)UserInterfaceHandler).OnRealTimePanelClosed();
                _realTimeParameters.OnPanelClosed();
            }
        }

        /// <summary>
        /// True for every instrument type except ARG2 and DiscoveryHr, which keep the standard
        /// signal list.
        /// </summary>
        public bool UseAlternativeSignalList
        {
            get
            {
                return (InstrumentType != InstrumentType.ARG2 && InstrumentType != InstrumentType.DiscoveryHr);
            }
        }
        
        /// <summary>
        /// A new ArRealTimeScalarSignals is created on each call and handed back through the out
        /// parameter, so each caller owns its own helper, and the same object is passed to the UI
        /// as its view model.
        /// </summary>
        public object GetScalarListView(out IRealTimeScalars scalarHelper)
        {
            scalarHelper = new ArRealTimeScalarSignals(this);
            return UserInterfaceHandler.GetScalarListView(scalarHelper as ISignalViewModel);
        }
        #endregion
        
        #region IToolWindowProvider

        /// <summary>
        /// Without a current step the result is an empty collection; otherwise the step decides
        /// which panels stay visible while a run is in progress.
        /// </summary>
        public ReadOnlyCollection<string> GetRunningVisiblePanels()
        {
            List<string> panes = new List<string>();
            if (CurrentStep != null)
            {              
                panes = CurrentStep.GetRunningVisiblePanels();
            }
            return new ReadOnlyCollection<string>(panes);
        }

        #endregion

        #region Calibration
        public Panel CalibrationFilePanel
        {
            get
            {
                return UserInterfaceHandler.GetCalibrationsPanel(DocumentManager);
            }
        }

        /// <summary>
        /// Every change to the instrument settings scalars is written straight to the settings file
        /// unless _ignoreInstrumentSettingsChanged is set, which is how bulk updates can avoid
        /// repeated saves.
        /// </summary>
        private void InstrumentSettingsScalarsChanged(object sender, EventArgs e)
        {
            if (!_ignoreInstrumentSettingsChanged)
            {
                SaveInstrumentSettings();
            }
        }

        /// <summary>
        /// After the settings file loads, the UHP calibration settings are read with no request
        /// flags, so a load always refreshes them as well; nothing happens if _instrumentSettings
        /// was never created.
        /// </summary>
        private void LoadInstrumentSettings()
        {
            if (_instrumentSettings != null)
            {
                IFastSerializationLog logger = new FastSerializationLog();
                
                _instrumentSettings.LoadFile(InstrumentSettingsFileName, logger);
                ReadUhpCalibrationSettings(CommsRequestFlags.None);
            }
        }

        private void SaveInstrumentSettings()
        {
            if (_instrumentSettings != null)
            {
                _instrumentSettings.SaveFile(InstrumentSettingsFileName);
            }
        }
        #endregion

        #region Image 

        /// <summary>
        /// Null unless the instrument supports a camera and a UI handler exists.
        /// </summary>
        public Panel ImageControlPanel
        {
            get
            {
                Panel newValue = null;
                if (SupportsCamera)
                {
                    if (UserInterfaceHandler != null)
                    {
                        newValue = UserInterfaceHandler.ImageControlPanel;
                    }
                }

                return newValue;
            }
        }

        /// <summary>
        /// The selected microscope accessory's image takes priority; the camera image from the UI
        /// handler is used only when the microscope gives no image or is not selected, and the
        /// result is null if neither source supplies one.
        /// </summary>
        public Image CreateCopyOfLastCapturedImage()
        {
            Image liveImage = null;

            var microscopeAccessory = this.Accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as MicroscopeAccessory;
            if (microscopeAccessory != null)
            {
                liveImage = microscopeAccessory.CreateCopyOfLastCapturedImage();
            }

            if (liveImage == null)
            {
                if (SupportsCamera)
                {
                    if (UserInterfaceHandler != null)
                    {
                        liveImage = UserInterfaceHandler.CreateCopyOfLastCapturedImage();
                    }
                }
            }

            return liveImage;
        }

        /// <summary>
        /// Reading gives false, and writing is silently ignored, whenever there is no camera
        /// support or no UI handler.
        /// </summary>
        public bool CaptureEnabled
        {
            get
            {
                bool newValue = false;

                if (SupportsCamera)
                {
                    if (UserInterfaceHandler != null)
                    {
                        newValue = UserInterfaceHandler.CaptureEnabled;
                    }
                }

                return newValue;
            }
            set
            {
                if (SupportsCamera)
                {
                    if (UserInterfaceHandler != null)
                    {
                        UserInterfaceHandler.CaptureEnabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// The stored preference is read as an int with Color24Bit as the default when no setting
        /// exists.
        /// </summary>
        public ExperimentImageStoreFormat ImageStoreFormat
        {
            get
            {
                int newFormat = (int)MainApp.App.Prefs.GetUserSetting(ArCameraKey, ImageFormatKey, (int)ExperimentImageStoreFormat.Color24Bit);
                // Values outside the GreyScale8Bit..Color24Bit range fall back to Color24Bit. This relies on those two
                // being the lowest and highest enum values.
                if (newFormat > (int)ExperimentImageStoreFormat.Color24Bit || newFormat < (int)ExperimentImageStoreFormat.GreyScale8Bit)
                {
                    newFormat = (int)ExperimentImageStoreFormat.Color24Bit;
                }

                return (ExperimentImageStoreFormat)newFormat;
            }

            set
            {
                MainApp.App.Prefs.SetUserSetting(ArCameraKey, ImageFormatKey, (int)value);
            }
        }

        /// <summary>
        /// Only the Bitmap setting maps to BMP; every other ExperimentImageFileFormat value
        /// produces JPEG.
        /// </summary>
        public ImageFormat ImageFileFormat
        {
            get
            {
                return ExperimentImageFileFormat == ExperimentImageFileFormat.Bitmap ? ImageFormat.Bmp : ImageFormat.Jpeg;
            }
        }

        public ExperimentImageFileFormat ExperimentImageFileFormat
        {
            get
            {
                // JPeg is the default when no preference is stored, but a stored value outside the
                // JPeg..Bitmap range is replaced by Bitmap, not by that default.
                int newFormat = (int)MainApp.App.Prefs.GetUserSetting(ArCameraKey, ImageFileFormatKey, (int)ExperimentImageFileFormat.JPeg);
                if (newFormat > (int)ExperimentImageFileFormat.Bitmap || newFormat < (int)ExperimentImageFileFormat.JPeg)
                {
                    newFormat = (int)ExperimentImageFileFormat.Bitmap;
                }

                return (ExperimentImageFileFormat)newFormat;
            }

            set
            {
                MainApp.App.Prefs.SetUserSetting(ArCameraKey, ImageFileFormatKey, (int)value);
            }
        }

        /// <summary>
        /// Returns the stored-image control when offline, or when online with no selected
        /// microscope accessory or one whose configuration type is None; with a configured
        /// microscope it returns null so the live microscope view is shown instead.
        /// </summary>
        public IPointImageDisplayControl StoredImageControl
        {
            get
            {
                IPointImageDisplayControl newValue = null;

                bool storedImage = !IsOnline; //If not online then always return the last stored image
                if (IsOnline)
                {
                    var microscopeAccessory = this.Accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as MicroscopeAccessory;
                    if (microscopeAccessory == null)
                    {
                        storedImage = true;
                    }
                    else
                    {
                        storedImage = microscopeAccessory.ConfigurationType == MicroscopeConfigurationType.None;
                    }
                }

                if (storedImage)
                {
                    if (UserInterfaceHandler != null)
                    {
                        newValue = UserInterfaceHandler.StoredImageControl;
                    }
                }

                return newValue;
            }
        }

        /// <summary>
        /// Non-null only in the case where StoredImageControl returns null: online with a selected
        /// microscope accessory whose configuration is not None.
        /// </summary>
        public string LiveViewTitle
        {
            get
            {
                string newValue = null;

                if (IsOnline) //If not online is does not have this title - no default implementation
                {
                    var microscopeAccessory = this.Accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as MicroscopeAccessory;
                    if (microscopeAccessory != null)
                    {
                        if (microscopeAccessory.ConfigurationType != MicroscopeConfigurationType.None)
                        {
                            newValue = Resources.MicroscopeViewTitle;
                        }
                    }
                }

                return newValue;
            }
        }

        /// <summary>
        /// No title is supplied for the stored view in any state.
        /// </summary>
        public string StoredViewTitle
        {
            get
            {
                return null;
            }
        }

        public IImageFileManager ImageFileManager
        {
            get
            {
                return _imageFileManager;
            }
        }

        #endregion

        /// <summary>
        /// To be updated by the setup tool firmware dialog as it is fully completed
        /// </summary>
        public bool FirmwareUpdateCompleted { get; set; } = false;

        /// <summary>
        /// Runs only the version checks while connected; the SmartSwap reset, the
        /// InitializationComplete flag and the geometry steps run whether or not a connection
        /// exists.
        /// </summary>
        public void OnInitializationComplete()
        {
            if (IsConnected)
            {
                // Passed to ForceBackgroundEnabled at the end; it stays true unless the firmware
                // state is above Warn, where background communication is left disabled after
                // disconnecting.
                bool showDisconnectWarningInsteadOfThrow = true;

                var uiHandler = UserInterfaceHandler;
                Version currentTouchscreenVersion = uiHandler.TouchscreenAppVersion;
                // Background communication is switched off while any version prompt or update
                // dialog is showing.
                if (_firmwareVersionState != FirmwareVersionState.Ok || currentTouchscreenVersion < MinimumTouchscreenVersion)
                {
                    ForceBackgroundEnabled(false);
                    FirmwareUpdateCompleted = false;

                    bool wasFirmwareUpdateClosed = false;
                    // The Yes branch never sets FirmwareUpdateCompleted here, so the prompt
                    // repeats after each update dialog until that flag is set elsewhere or the
                    // user gives any answer other than Yes. For a Warn state with an up-to-date
                    // touchscreen the prompt has only an OK button, so the first pass ends the
                    // loop.
                    while (!FirmwareUpdateCompleted)
                    {
                        wasFirmwareUpdateClosed = false;
                        DialogResult result = ShowWrongFirmwareVersion();
                        if (result == DialogResult.Yes)
                        {
                            wasFirmwareUpdateClosed = uiHandler.ShowFirmwareUpdateForm();
                        }
                        else
                        {
                            FirmwareUpdateCompleted = true;
                        }
                    }

                    // The warnings below run only when the loop ended on a non-Yes answer, or when
                    // the last update dialog reported false.
                    if (!wasFirmwareUpdateClosed)
                    {
                        if (_firmwareVersionState >= FirmwareVersionState.Warn)
                        {
                            IToolWindowHost host = MainApp.App as IToolWindowHost;
                            if (host != null)
                            {
                                host.HideToolWindow("RealTimePanel");
                            }
                            HideToolWindow("ARViewComms");


                            _backgroundComms.ForceBackgroundEnabled(false);

                            // Only a Warn state keeps background communication enabled afterwards;
                            // states above Warn take the instrument offline.
                            showDisconnectWarningInsteadOfThrow = _firmwareVersionState == FirmwareVersionState.Warn;
                            if (_firmwareVersionState > FirmwareVersionState.Warn)
                            {
                                uiHandler.Disconnect();
                                CloseConnection();
                                TAMessageBox.Show(Resources.FirmwareVersionTooLowGoOffline, "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
                            }
                        }

                        if (currentTouchscreenVersion < MinimumTouchscreenVersion)
                        {
                            TAMessageBox.Show(Resources.TouchscreenVersionTooLow, "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
                        }
                    }
                }
                else
                {
                    // The firmware state is Ok and the touchscreen meets the minimum but not the
                    // desired version, so an update is offered as optional. The lambda supplies
                    // the default answer used when the modal dialog is answered automatically.
                    if (currentTouchscreenVersion < DesiredTouchscreenVersion)
                    {
                        if (DialogResult.Yes == TAMessageBox.Show(
                            "CalroVex TRIOS",
                            string.Format(Resources.TouchscreenVersionLowerThanDesired, DesiredTouchscreenVersion.ToString(), currentTouchscreenVersion.ToString()),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning, ()=>ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_ArInstrument_OnInitializationComplete_PromptTouchscreenVersionLowerThanDesired(), ""))
                        {
                            uiHandler.ShowFirmwareUpdateForm();
                        }
                    }
                }
                ForceBackgroundEnabled(showDisconnectWarningInsteadOfThrow);
            }

            //Assure it is reset to allow SmartSwap
            if (_variant != null)
            {
                if (_variant.SmartSwapHandler != null)
                {
                    _variant.SmartSwapHandler.CheckStoredSmartSwapSerialNumber();
                    Trace.WriteLine("OninitComplete ignore = false");
                    _variant.SmartSwapHandler.IgnoreEvents = false;
                }
            }

            // InitializationComplete is set before geometry settings are sent, so anything those
            // settings trigger sees the instrument as initialised.
            InitializationComplete = true;
            if (_geometryManager != null)
            {
                Trace.WriteLine("SendGeometry settings");
                _geometryManager.SendGeometrySettings();
            }
            if (IsOnline)
            {
                // Bending geometries prompt the user to map the axial position, with a title
                // chosen by whether this is a DHR instrument.
                if (GeometryArHelper.IsBendingGeometry(CurrentGeometry))
                {
                    bool yesMapAxisPost = UserInterfaceHandler.ShowPromptMapForm(IsDhrInstrument ? Resources.DHRInstrumentGeometryTitle : Resources.InstrumentGeometryTitle);
                    if (yesMapAxisPost)
                    {
                        ShowAxialMapping();
                    }
                }
            }

        }

        /// <summary>
        /// Picks the prompt text and buttons from the firmware state and touchscreen version. An
        /// Invalid firmware state or an outdated touchscreen produce an error text, with Yes/No
        /// offered only when the current user may update firmware; any other state that is not Ok
        /// gets the warning text with an OK button only.
        /// </summary>
        private DialogResult ShowWrongFirmwareVersion()
        {
            MessageBoxButtons buttons = MessageBoxButtons.OK;

            string msg, firmwareVersion;

            var uiHandler = UserInterfaceHandler;
            Version currentTouchscreenVersion = uiHandler.TouchscreenAppVersion;
            if (_firmwareVersionState == FirmwareVersionState.Invalid || currentTouchscreenVersion < MinimumTouchscreenVersion)
            {
                if (CanUpdateFirmware())
                {
                    if (_firmwareVersionState == FirmwareVersionState.Invalid &&
                        currentTouchscreenVersion < MinimumTouchscreenVersion)
                    {
                        msg = Resources.WrongFirmwareTouchscreenPromptUpdate;
                    }
                    else if (_firmwareVersionState == FirmwareVersionState.Invalid)
                    {
                        msg = Resources.WrongFirmwarePromptUpdate;
                    }
                    else
                    {
                        msg = Resources.WrongTouchscreenPromptUpdate;
                    }

                    buttons = MessageBoxButtons.YesNo;
                }
                else
                {
                    if (_firmwareVersionState == FirmwareVersionState.Invalid)
                    {
                        msg = currentTouchscreenVersion < MinimumTouchscreenVersion
                            ? Resources.WrongFirmwareTouchscreenInform
                            : Resources.WrongFirmwareInform;
                    }
                    else
                    {
                        msg = Resources.WrongTouchscreenInform;
                    }
                }
                // Error messages quote the minimum firmware version, while the warning path below
                // quotes the desired version.
                firmwareVersion = FormatFirmwareVersion(MinimumFirmwareVersion);
            }
            else
            {
                if (_firmwareVersionState == FirmwareVersionState.Ok)
                {
                    // Returns OK without showing anything when both firmware and touchscreen are
                    // acceptable.
                    return DialogResult.OK;
                }
                
                
                msg = Resources.WrongFirmwareWarn;
                firmwareVersion = FormatFirmwareVersion(DesiredFirmwareVersion);
            }

            // The installed firmware version string is reduced to its first space-separated token,
            // parsed with the invariant culture and scaled by 100. For example "5.01 build" gives
            // 5.01 and then 501. If the token does not parse, 0 is used.
            int FWversionbuiltinNUM = 0;
            var args = FirmwareVersion.Trim().Split(' ');
            if(args.Length > 0)
            {
                if (double.TryParse(args[0], NumberStyles.Number, CultureInfo.InvariantCulture, out double result))
                {
                    FWversionbuiltinNUM = (int)Math.Round(result*100);
                }
            }
            // The message resources are formatted with four arguments in order: required or
            // desired firmware, installed firmware, minimum touchscreen version and current
            // touchscreen version.
            string msgOut = string.Format(CultureInfo.CurrentCulture, msg, firmwareVersion, FormatFirmwareVersion(FWversionbuiltinNUM), MinimumTouchscreenVersion.ToString(), currentTouchscreenVersion.ToString());

            return TAMessageBox.ShowWithRequest(MainApp.App.MainForm,
                IsDhrInstrument ? Resources.DHRConnectionTitle : Resources.ConnectionTitle, msgOut, buttons,
                MessageBoxIcon.Asterisk, ()=>ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_ARInstrument_TouchscreenVersionUpdateConfirmation(buttons));
        }

        /// <summary>
        /// Depends on the logged-in user's permission setting, not on the instrument itself.
        /// </summary>
        private static bool CanUpdateFirmware()
        {
            return MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.UpdateFirmwareSetting);
        }

        #region .....( RealTime )...........................................................................

        public RheologyInstrumentActivity Activity { get; private set; }

        
        /// <summary>
        /// While busy or running, the status text reflects Activity: calibration and manual
        /// oscillation have their own texts and every other activity reads as running. When idle,
        /// offline takes priority, then manual oscillation mode, then idle.
        /// </summary>
        public string RealTimeStatus
        {
            get
            {
                string statusMessage;
                if (IsBusy || IsRunning)
                {
                    switch (Activity)
                    {
                        default: //Action
                            statusMessage = Resources.StatusRunning;
                            break;
                        case RheologyInstrumentActivity.Calibration:
                            statusMessage = Resources.StatusCalibrating;
                            break;
                        case RheologyInstrumentActivity.ManualOscillation:
                            statusMessage = Resources.StatusManualOscillationRunning;
                            break;
                    }
                }
                else
                {
                    if (!IsOnline)
                    {
                        statusMessage = Resources.StatusOffline;
                    }
                    else
                    {
                        statusMessage = Activity == RheologyInstrumentActivity.ManualOscillation
                            ? Resources.StatusManualOscillation
                            : Resources.StatusIdle;
                    }
                }

                return statusMessage;
            }
        }

        /// <summary>
        /// Mirrors RealTimeStatus case for case but returns the enum used by the display, so the
        /// two must be changed together.
        /// </summary>
        public ArRealTimeStatus RealTimeStatusOnDisplay
        {
            get
            {
                ArRealTimeStatus result;
                if (IsBusy || IsRunning)
                {
                    switch (Activity)
                    {
                        default: //Action
                            result = ArRealTimeStatus.StatusRunning;
                            break;
                        case RheologyInstrumentActivity.Calibration:
                            result = ArRealTimeStatus.StatusCalibrating;
                            break;
                        case RheologyInstrumentActivity.ManualOscillation:
                            result = ArRealTimeStatus.StatusManualOscillationRunning;
                            break;
                    }
                }
                
                else
                {
                    result = (!IsOnline)
                        ? ArRealTimeStatus.StatusOffline
                        : (Activity == RheologyInstrumentActivity.ManualOscillation
                            ? ArRealTimeStatus.ManualOscillation
                            : ArRealTimeStatus.StatusIdle);
                }

                return result;
            }
        }

        /// <summary>
        /// A run may start only when nothing is busy, RunState is Normal and Activity is Idle;
        /// manual oscillation mode, for example, leaves RunState Normal but still blocks a run
        /// because Activity is not Idle.
        /// </summary>
        public bool CanStartRun
        {
            get
            {
                bool result = false;
                if (!IsBusy && RunState == RunState.Normal)
                {
                    result = (Activity == RheologyInstrumentActivity.Idle);
                }

                return result;
            }
        }

        /// <summary>
        /// Empty rather than null when no real-time temperature source exists.
        /// </summary>
        public string TempReading
        {
            get
            {
                return (_realTimeTemperature != null) ? _realTimeTemperature.Text : String.Empty;
            }
        }

        #endregion

        #region Calibration

        public void OnCalibrationStarted()
        {
            #region Reset the comms flags

            // Clearing the background comms message state first keeps earlier messages from being
            // attributed to the calibration.
            _backgroundComms.ClearMessageState();

            #endregion Reset the comms flags

            IsBusy = true;
        }

        /// <summary>
        /// Clears the busy flag and both busy-control overrides, resets the StatusWhatToDisplay
        /// status scalar to 0 and clears the user-abort flag, ready for the next operation.
        /// </summary>
        public void OnCalibrationEnded()
        {
            IsBusy = false;
            EnableGapControlsIfBusy = false;
            EnableNormalForceControlsIfBusy = false;

            ((SuperValue)(StatusScalars[ScalarIds.StatusWhatToDisplay])).SetValue(0);

            UserAborted = false;
        }

        /// <summary>
        /// The handler is checked for null even when calibration is ending, where it is otherwise
        /// unused. Starting stores the handler and puts RunState into Wait, which makes CanStartRun
        /// false; ending restores Idle and Normal.
        /// </summary>
        public void SetCalibrationState(bool isCalibrating, ICalibrationBase handler)
        {
            CheckParameter.ForNull(handler, null);
            if (isCalibrating)
            {
                ActiveHandler = handler;
                Activity = RheologyInstrumentActivity.Calibration;
                RunState = RunState.Wait;
            }
            else
            {
                ActiveHandler = null;
                Activity = RheologyInstrumentActivity.Idle;
                RunState = RunState.Normal;
            }
        }
        #endregion

        #region Performance Test

        /// <summary>
        /// Sets the flag, then disables optional refresh on the required control and accessories
        /// unconditionally, and on the gap, motor and temperature controls only where they exist.
        /// </summary>
        public void DisableOptionalBackgroundRefresh()
        {
            DoDisableOptionalBackgroundRefresh = true;

            RequiredControlInternal.DisableOptionalBackgroundRefresh();

            if (_gapControl != null)
            {
                _gapControl.DisableOptionalBackgroundRefresh();
            }

            if (_motorControl != null)
            {
                _motorControl.DisableOptionalBackgroundRefresh();
            }

            if (_temperatureControl != null)
            {
                _temperatureControl.DisableOptionalBackgroundRefresh();
            }
            _accessories.DisableOptionalBackgroundRefresh();
        }
        #endregion

        #region Manual Oscillation

        /// <summary>
        /// The internal handler is started before Activity changes, and RunState stays Normal so
        /// individual points can still be performed.
        /// </summary>
        public void StartManualOscillation()
        {
            ManualOscillationHandlerInternal.StartManualOscillation();
            ActiveHandler = ManualOscillationHandler;
            Activity = RheologyInstrumentActivity.ManualOscillation;
            RunState = RunState.Normal;
        }

        public void EndManualOscillation()
        {
            ManualOscillationHandlerInternal.EndManualOscillation();
            ActiveHandler = null;
            Activity = RheologyInstrumentActivity.Idle;
            RunState = RunState.Normal;
        }

        /// <summary>
        /// Does nothing unless StartManualOscillation has set the activity and a handler is active,
        /// so a stray call after EndManualOscillation has no effect.
        /// </summary>
        public void PerformManualOscillation()
        {
            if (Activity == RheologyInstrumentActivity.ManualOscillation)
            {
                if (ActiveHandler != null)
                {
                    ActiveHandler.Perform();
                }
            }
        }

        /// <summary>
        /// Putting RunState into Wait marks a point in progress, and the last comms error is
        /// cleared so a failure found afterwards belongs to this point.
        /// </summary>
        public void StartManualOscillationPoint()
        {
            RunState = RunState.Wait;
            Comms.ClearLastError();
        }

        /// <summary>
        /// RunState returns to Normal first; the last-point panel is shown only when requested and
        /// a real-time host is attached.
        /// </summary>
        public void EndManualOscillationPoint(bool showLastPointPane)
        {
            Trace.WriteLine("EndManOsc " + showLastPointPane + " rthost " + (RealTimeHost != null));
            RunState = RunState.Normal;
            if (showLastPointPane && RealTimeHost != null)
            {
                UserInterfaceHandler.ShowLastPointPanel(RealTimeHost);
            }
        }

        #endregion

        #region Procedure

        /// <summary>
        /// Returns false for a null definition; otherwise it clears the last comms error and checks
        /// the procedure against its geometry. The message is always returned empty.
        /// </summary>
        public bool CheckCanRun(IResultsFile testDefinition, bool atRunStart, out string message)
        {
            message = string.Empty;
            if (testDefinition != null)
            {
                Comms.ClearLastError();
                return CanRunProc(testDefinition.Procedure, testDefinition.Geometry);
            }

            return false;
        }

        /// <summary>
        /// An ARG2 instrument accepts only ARG2 procedures; every other instrument type accepts
        /// procedures from the listed AR and Discovery HR types and GenericAr.
        /// </summary>
        public bool IsProcedureInstrumentTypeValid(InstrumentType instrumentType)
        {
            bool result;
            if (InstrumentType == InstrumentType.ARG2)
            {
                result = instrumentType == InstrumentType;
            }
            else
            {
                result = ((instrumentType == InstrumentType.ARG2) || (instrumentType == InstrumentType.DiscoveryHr) ||
                       (instrumentType == InstrumentType.AR2000) || (instrumentType == InstrumentType.AR2000EX) ||
                       (instrumentType == InstrumentType.DiscoveryHR1) || (instrumentType == InstrumentType.DiscoveryHR2) ||
                       (instrumentType == InstrumentType.DiscoveryHR3) || (instrumentType == InstrumentType.DiscoveryHR10) ||
                       (instrumentType == InstrumentType.DiscoveryHR20) || (instrumentType == InstrumentType.DiscoveryHR30) ||
                       (instrumentType == InstrumentType.GenericAr));
            }

            return result;
        }
        #endregion
    }

    #endregion
}
