/*
 * Shows and edits the settings of a microscope accessory on an instrument, and starts and stops
 * image and video capture. Nothing is wired up until Load, and then only when Microscope is set:
 * Load connects the camera, subscribes to instrument, microscope and objective-list events, builds
 * the scalar form helper over the microscope's scalar pool, collapses the expanders, fills the
 * objectives list and sets what is visible. When the pool reports a change to one of the entered
 * values, ScalarsChanged sends the matching command to the microscope. Recording changes, status
 * changes, run-state changes and objective-list changes all end in ShowAndHideControls, moved onto
 * the UI thread first when needed. DisposeMain, called from Dispose, removes the subscriptions
 * made here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls;
using CalroVex.CommonComponents.ResultsHandler;
using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    public partial class MicroscopeSettingsControl : System.Windows.Forms.UserControl
    {
        #region Constructors

        /// <summary>
        /// Only builds the controls; no microscope or instrument access happens here, so both
        /// properties can be assigned after construction as long as it is before Load.
        /// </summary>
        public MicroscopeSettingsControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Must be assigned before Load; when it is null at Load the whole setup is skipped and the
        /// control stays unwired.
        /// </summary>
        public IMicroscopeAccessory Microscope { get; set; }

        /// <summary>
        /// May be null, in which case IsTestRunning is false and EnableControls treats the
        /// instrument as not connected, disabling every panel it gates.
        /// </summary>
        public IInstrumentAr Instrument { get; set; }

        /// <summary>
        /// Returns NotSet when there is no microscope; the value is a flag set, which is why
        /// callers test single bits with &amp; rather than comparing for equality.
        /// </summary>
        private MicroscopeConfigurationType ConfigurationType
        {
            get
            {
                var configurationType = MicroscopeConfigurationType.NotSet;

                if (Microscope != null)
                {
                    configurationType = Microscope.ConfigurationType;
                }

                return configurationType;
            }
        }

        /// <summary>
        /// True only when the Camera bit is set in the configuration; gates both capture buttons in
        /// EnableControls.
        /// </summary>
        private bool ConnectedToCamera
        {
            get { return (ConfigurationType & MicroscopeConfigurationType.Camera) != 0; }
        }

        /// <summary>
        /// The recording type currently configured in the scalar pool, read as an int and cast; it
        /// picks which settings panel (single, time lapse or 3D stack) is shown.
        /// </summary>
        private MicroscopeVideoRecordingType VideoRecordingType
        {
            get
            {
                if (Microscope != null)
                {
                    return (MicroscopeVideoRecordingType)Microscope.ScalarPool[ARScalarIds.ArMicroscopeRecordingType]
                        .GetInt();
                }

                return default(MicroscopeVideoRecordingType);
            }
        }

        /// <summary>
        /// The recording type of the capture in progress, kept as a separate scalar from the
        /// configured type; it drives the running-information panels.
        /// </summary>
        private MicroscopeVideoRecordingType VideoRecordingTypeRunning
        {
            get
            {
                if (Microscope != null)
                {
                    return (MicroscopeVideoRecordingType)Microscope.ScalarPool[ARScalarIds.ArMicroscopeRecordingTypeRunning].GetInt();
                }

                return default(MicroscopeVideoRecordingType);
            }
        }

        /// <summary>
        /// Read as an int and cast; ShowOrHideTestRunningStatus uses it to decide whether time left
        /// and frame count are shown.
        /// </summary>
        private MicroscopeVideoRecordingStatus VideoRecordingStatus
        {
            get
            {
                if (Microscope != null)
                {
                    return (MicroscopeVideoRecordingStatus)Microscope.ScalarPool[ARScalarIds.ArMicroscopeVideoRecordingStatus].GetInt();
                }

                return default(MicroscopeVideoRecordingStatus);
            }
        }

        /// <summary>
        /// Any non-zero scalar value counts as video and zero counts as image; with no microscope
        /// it reports image.
        /// </summary>
        private bool TimeLapseIsVideo
        {
            get
            {
                if (Microscope != null)
                {
                    return
                        Microscope.ScalarPool[ARScalarIds.ArMicroscopeRecordingTimeLapseImageOrVideo].GetInt() !=
                        0;
                }

                return false;
            }
        }

        /// <summary>
        /// Only AVI turns on the compressed-video check boxes in ShowOrHideImageCaptureSettings.
        /// </summary>
        private MicroscopeVideoFormat VideoFormat
        {
            get
            {
                if (Microscope != null)
                {
                    return (MicroscopeVideoFormat)Microscope.ScalarPool[ARScalarIds.ArMicroscopeVideoFormat].GetInt();
                }

                return default(MicroscopeVideoFormat);
            }
        }

        /// <summary>
        /// Decides whether the capture settings are hidden and which running label text is used.
        /// </summary>
        private bool IsTestRunning => Instrument != null && Instrument.IsRunning;

        /// <summary>
        /// Remembers the exact limits pool subscribed to in InitializePanelHelper, so DisposeMain
        /// unsubscribes from that same instance and then clears it, which makes a second dispose
        /// harmless.
        /// </summary>
        private ILimitsPool subscribedLimitsPool;

        #endregion

        #region Event Handlers

        private void MicroscopeSettingsControl_Load(object sender, EventArgs e)
        {
            if (Microscope != null)
            {
                // Connect to the microscope camera if possible.
                Microscope.ConnectCamera();
                // Events are connected before the helper is built; InitializePanelHelper then
                // swaps the scalar handler off and on again, so in this path the pool ends with a
                // single ScalarsChanged subscription.
                ConnectEvents();

                try
                {
                    // While this is true, ScalarsChanged and both illumination radio handlers
                    // return early, so filling in the initial values does not send commands to the
                    // hardware; finally clears the flag even if a setup step throws.
                    Initializing = true;
                    InitializePanelHelper();
                    FixComboBoxWidths();
                    CollapseExpanders();
                    FillObjectivesList();
                    ShowAndHideControls();
                }
                finally
                {
                    Initializing = false;
                }
            }
        }

        /// <summary>
        /// Builds the scalar form helper and copies the current hardware readings into the entered
        /// scalars; only called from Load after Microscope was checked for null.
        /// </summary>
        private void InitializePanelHelper()
        {
            IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
            variablesHandler.VariablePreferences.PreferenceChanged += VariablePreferencesOnPreferenceChanged;

            // The instrument's limits pool is handed to the helper and also watched here, so limit
            // changes can clamp the entered exposure time.
            ILimitsPool limitsPool = ArInstrumentHelper.GetInstrumentDataSupport(Instrument).Limits;

            WinFormScalarFormControlHelper panelHelper = new WinFormScalarFormControlHelper(Microscope.ScalarPool,
                variablesHandler, variablesHandler.VariablePreferences, new List<ILimitsPool> { limitsPool },
                (IScalarsEditable)null, 0, this);
            // Validation errors found by the helper are shown through the designer's error
            // provider on this control.
            panelHelper.ErrorProvider = errorProvider1;
            PanelHelper = panelHelper;

            limitsPool.Events.OnChanged += limitsPool_Changed;
            subscribedLimitsPool = limitsPool;

            // The transaction groups the two value copies and the handler swap on the microscope
            // pool.
            using (Transaction.On(Microscope.ScalarPool))
            {
                // Starts the illumination and focus entry fields at the current actual values, so
                // the first edit starts from the hardware state and not from a stale entry.
                Microscope.ScalarPool[ARScalarIds.ArMicroscopeIlluminationEntered]
                    .SetValue(Microscope.ScalarPool[ARScalarIds.ArMicroscopeIllumination].GetDouble());
                Microscope.ScalarPool[ARScalarIds.ArMicroscopePiezoPositionEntered]
                    .SetValue(Microscope.ScalarPool[ARScalarIds.ArMicroscopePiezoPosition].GetDouble());
                // Removing before adding means an existing subscription is not doubled; in the
                // Load path this leaves exactly one.
                Microscope.ScalarPool.Events.OnChanged -= ScalarsChanged;
                Microscope.ScalarPool.Events.OnChanged += ScalarsChanged;
            }

            // Run again from VariablePreferencesOnPreferenceChanged, so preference changes rebuild
            // the form through the same call.
            PanelHelper.InitializeForm(mainPanel);
            PanelHelper.LimitsIdsToHandle = new List<Guid>
            {
                ArLimitId.MicroscopeExposureTime,
                ArLimitId.MicroscopeFrameRate
            };

            // DisposeMain checks this before removing the preference handler added at the top of
            // this method.
            PanelHelperInitialized = true;
        }

        private void ConnectEvents()
        {
            ConnectInstrumentEvents();
            ConnectMicroscopeEvents();
        }

        /// <summary>
        /// Needs a non-null Microscope; Load only calls it inside its null check, while the
        /// disconnect counterpart checks for null itself.
        /// </summary>
        private void ConnectMicroscopeEvents()
        {
            Microscope.StatusChanged += Microscope_StatusChanged;
            Microscope.ScalarPool.Events.OnChanged += ScalarsChanged;
            Microscope.Objectives.ListChanged += Objectives_ListChanged;
        }

        private void DisconnectMicroscopeEvents()
        {
            if (Microscope != null)
            {
                Microscope.StatusChanged -= Microscope_StatusChanged;
                Microscope.ScalarPool.Events.OnChanged -= ScalarsChanged;
                Microscope.Objectives.ListChanged -= Objectives_ListChanged;
            }
        }

        /// <summary>
        /// Null-safe, so a control without an instrument still loads.
        /// </summary>
        private void ConnectInstrumentEvents()
        {
            if (Instrument != null)
            {
                Instrument.RunStateChanged += InstrumentRunStateChanged;
            }
        }

        private void DisconnectInstrumentEvents()
        {
            if (Instrument != null)
            {
                Instrument.RunStateChanged -= InstrumentRunStateChanged;
            }
        }

        /// <summary>
        /// The designer leaves all four expanders expanded; Load collapses them so the control
        /// opens compact.
        /// </summary>
        private void CollapseExpanders()
        {
            cameraExpander.ExpandedState = false;
            captureExpander.ExpandedState = false;
            opticsExpander.ExpandedState = false;
            instrumentExpander.ExpandedState = false;
        }

        /// <summary>
        /// Gives each drop-down list used for settings the same call with 25 before any of them is
        /// shown.
        /// </summary>
        private void FixComboBoxWidths()
        {
            Link_ARMicroscopeImageFormat_L.FixWidthGrowOnly(25);
            Link_ArMicroscopeRecordingType_L.FixWidthGrowOnly(25);
            Link_ARMicroscopeVideoFormat_L.FixWidthGrowOnly(25);
            Link_ARMicroscopeImageFormat__L.FixWidthGrowOnly(25);
            Link_ARMicroscopeVideoFormat__L.FixWidthGrowOnly(25);
            Link_ARMicroscopeVideoFormat___L.FixWidthGrowOnly(25);
            Link_ArMicroscopeGainAuto_L.FixWidthGrowOnly(25);
            Link_ArMicroscopeFilter_L.FixWidthGrowOnly(25);
        }

        /// <summary>
        /// May be raised off the UI thread; BeginInvokeForUI queues the refresh and returns without
        /// waiting for it.
        /// </summary>
        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            if (Utils.MainApp.App.InvokeRequiredForUI)
            {
                Utils.MainApp.App.BeginInvokeForUI(new NoParametersDelegate(ShowAndHideControls));
            }

            else
            {
                ShowAndHideControls();
            }
        }

        private void Microscope_StatusChanged(object sender, EventArgs e)
        {
            if (Utils.MainApp.App.InvokeRequiredForUI)
            {
                Utils.MainApp.App.BeginInvokeForUI(new NoParametersDelegate(MicroscopeStatusChanged));
            }
            else
            {
                MicroscopeStatusChanged();
            }
        }

        /// <summary>
        /// The shared target that the status, scalar and capture-button paths use to refresh the UI
        /// on its thread.
        /// </summary>
        private void MicroscopeStatusChanged()
        {
            ShowAndHideControls();
        }

        /// <summary>
        /// Recomputes the visibility and enabled state of every section from the microscope
        /// configuration, recording state and instrument run state.
        /// </summary>
        private void ShowAndHideControls()
        {
            try
            {
                // Suspending the main containers makes the many visibility changes below cause one
                // layout pass; finally always resumes, so an exception cannot leave the panels
                // suspended.
                SuspendLayoutAll();

                MicroscopeConfigurationType configurationType = ConfigurationType;

                ShowOrHideMicrosopeSettings();

                ShowOrHideExpander(cameraExpander, (configurationType & MicroscopeConfigurationType.Camera) != 0);

                // The manual gain fields and slider show only when the gain-auto list has index 1
                // selected; index 0, for example, hides both.
                panelGainSettings.Visible = Link_ArMicroscopeGainAuto_L.SelectedIndex == 1;
                Link_ArMicroscopeGainEntered__E.Visible = Link_ArMicroscopeGainAuto_L.SelectedIndex == 1;

                // Visibility is settled before EnableControls runs, so enabling works on the final
                // set of shown controls.
                ShowOrHideImageCaptureSettings(IsTestRunning);
                EnableControls();
            }
            finally
            {
                ResumeLayoutAll();
            }
        }

        private void ShowOrHideImageCaptureSettings(bool isTestRunning)
        {
            // The capture expander appears only when the microscope has a camera;
            // ShowOrHideExpander collapses it if this changes its visibility.
            ShowOrHideExpander(captureExpander, (ConfigurationType & MicroscopeConfigurationType.Camera) != 0);

            //Show the Running information when the avi is running from a test or from the microscope manual tool
            runningInformationPanel.Visible = Microscope.CapturingVideo || VideoRecordingTypeRunning == MicroscopeVideoRecordingType.ProcedureImageCapture;

            //Label for if the test is running
            runningLabel.Text = isTestRunning ? Properties.Resources.MicroscopeTestRunning :  Properties.Resources.MicroscopeManualRunning;
            // Fills in the detail lines inside the running-information panel just made visible or
            // hidden.
            ShowOrHideTestRunningStatus();

            //Capture Panel not available when the test is running
            capturePanel.Visible = !isTestRunning;
            // Both the capture panel and the recording-type row are hidden together while a test
            // runs.
            videoSettingsPanel.Visible = !isTestRunning;

            //In the manual panel, we show only one type of recording video panel at one time
            MicroscopeVideoRecordingType videoRecordingType = VideoRecordingType;
            // At most one of the three mode panels is visible; a recording type other than these
            // three hides all of them.
            singleVideoPanel.Visible = videoRecordingType == MicroscopeVideoRecordingType.Single;
            timeLapseVideoPanel.Visible = videoRecordingType == MicroscopeVideoRecordingType.Timelapse;
            panel3DStack.Visible = videoRecordingType == MicroscopeVideoRecordingType.ThreeDStack;

            //always visible unless we are 3D Stacking
            estimatedFrameCountPanel.Visible = !(videoRecordingType == MicroscopeVideoRecordingType.ThreeDStack);
            estimatedFrameCountPerStackPanel.Visible = videoRecordingType == MicroscopeVideoRecordingType.ThreeDStack;

            // In time-lapse mode the format row swaps with the image-or-video choice: a scalar
            // value of 0 shows the image format row, any non-zero value shows the video format
            // row; outside time lapse these rows keep their last state because their panel is
            // hidden.
            if (videoRecordingType == MicroscopeVideoRecordingType.Timelapse)
            {
                bool timeLapseIsVideo = TimeLapseIsVideo;
                Link_ARMicroscopeImageFormat__D.Visible = !timeLapseIsVideo;
                Link_ARMicroscopeImageFormat__L.Visible = !timeLapseIsVideo;
                Link_ARMicroscopeVideoFormat__D.Visible = timeLapseIsVideo;
                Link_ARMicroscopeVideoFormat__L.Visible = timeLapseIsVideo;

                //show strobe checkbox only if illumination is present
                Link_ArMicroscopeStrobeLighting_E.Visible = (ConfigurationType & MicroscopeConfigurationType.Illumination) != 0;
            }

            //Show the compressed checkbox only when the format is a video file
            Link_ArMicroscopeVideoCompressed_E.Visible = 
            Link_ArMicroscopeVideoCompressed__E.Visible =
            Link_ArMicroscopeVideoCompressed___E.Visible = (VideoFormat == MicroscopeVideoFormat.AVI);

            // The same button starts and stops recording, so its caption follows the capture state
            // read here.
            buttonCaptureVideo.Text = Microscope.CapturingVideo ? Properties.Resources.StopRecording : Properties.Resources.StartRecording;
        }

        private void ShowOrHideTestRunningStatus()
        {
            // The progress details show only while video is being captured, whatever the recording
            // type.
            videoRunningPanel.Visible = Microscope.CapturingVideo;

            MicroscopeVideoRecordingStatus videoRecordingStatus = VideoRecordingStatus;

            //Show the time left only when the start time has passed
            recordingTimeLeftPanel.Visible = Microscope.CapturingVideo &&
                                             (videoRecordingStatus != MicroscopeVideoRecordingStatus.WaitingForStartTime &&
                                              videoRecordingStatus != MicroscopeVideoRecordingStatus.NotSet);

            //show the frame count running only when is recording
            frameCountPanel.Visible = Microscope.CapturingVideo && videoRecordingStatus == MicroscopeVideoRecordingStatus.Recording;

            // Uses the recording type of the capture in progress, not the configured RecordingType
            // scalar, to decide whether the stack number and piezo position show.
            MicroscopeVideoRecordingType recordingType = VideoRecordingTypeRunning;
            bool isThreeDStack = recordingType == MicroscopeVideoRecordingType.ThreeDStack;

            // The non-short-circuit & gives the same result as && here because both operands are
            // plain bools.
            threeDStackRunningPanel.Visible = Microscope.CapturingVideo & isThreeDStack;
        }

        /// <summary>
        /// Each instrument group shows only when its bit is set in the configuration flags.
        /// </summary>
        private void ShowOrHideMicrosopeSettings()
        {
            MicroscopeConfigurationType configurationType = ConfigurationType;
            illuminationGroupBox.Visible = (configurationType & MicroscopeConfigurationType.Illumination) != 0;
            focusGroupBox.Visible = (configurationType & MicroscopeConfigurationType.Focus) != 0;
        }

        /// <summary>
        /// Collapses the expander only when the visibility read back after assignment differs from
        /// before; for example hidden then shown opens collapsed, while shown then shown keeps the
        /// user's expanded state.
        /// </summary>
        private static void ShowOrHideExpander(ControlExpander expander, bool doShow)
        {
            bool visible = expander.Visible;
            expander.Visible = doShow;
            if (expander.Visible != visible)
            {
                expander.ExpandedState = false;
            }
        }

        /// <summary>
        /// Enables the settings sections from the instrument state and the capture state; it is run
        /// after every visibility refresh and after illumination switches on or off.
        /// </summary>
        private void EnableControls()
        {
            bool connectedToInstrument = false;

            if (Instrument != null)
            {
                // A null instrument, a busy one or a running one all count as not connected, which
                // disables every section gated below.
                connectedToInstrument = !Instrument.IsBusy && !Instrument.IsRunning;
            }

            // The illumination slider and entry box follow the On radio button, so the level
            // cannot be edited while illumination is switched off.
            Link_ARMicroscopeIlluminationEntered__E.Enabled = Link_ARMicroscopeIlluminationOn_1.Checked;
            Link_ARMicroscopeIlluminationEntered_E.Enabled = Link_ARMicroscopeIlluminationOn_1.Checked;
            instrumentPanel.Enabled = connectedToInstrument;
            // Focus stays usable during a capture unless the configured recording type is a 3D
            // stack.
            focusGroupBox.Enabled = (connectedToInstrument && (!Microscope.CapturingVideo || VideoRecordingType != MicroscopeVideoRecordingType.ThreeDStack));
            cameraPanel.Enabled = connectedToInstrument && !Microscope.CapturingVideo;
            capturePanel.Enabled = connectedToInstrument;
            objectivesPanel.Enabled = connectedToInstrument && !Microscope.CapturingVideo;
            panelVideo.Enabled = connectedToInstrument && !Microscope.CapturingVideo;

            Link_ArMicroscopeRecordingType_L.Enabled = connectedToInstrument && !Microscope.CapturingVideo;
            Link_ARMicroscopeImageFormat_L.Enabled = connectedToInstrument && !Microscope.CapturingVideo;
            buttonCaptureImage.Enabled = connectedToInstrument && !Microscope.CapturingVideo && ConnectedToCamera;
            // Unlike image capture, the video button stays enabled during a capture so that the
            // same button can stop it.
            buttonCaptureVideo.Enabled = connectedToInstrument && ConnectedToCamera;
        }

        /// <summary>
        /// Called from Dispose on every call, including when disposing is false; each step checks
        /// or clears its own state so a repeated call does not unsubscribe or dispose twice.
        /// </summary>
        private void DisposeMain()
        {
            // Event hookup happens only in Load, so in design mode there is nothing to disconnect.
            if (!DesignMode)
            {
                DisconnectMicroscopeEvents();
                DisconnectInstrumentEvents();
            }

            // The preference handler is added only inside InitializePanelHelper, so it is removed
            // only when that method finished.
            if (PanelHelperInitialized)
            {
                IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
                if (variablesHandler != null)
                {
                    variablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferencesOnPreferenceChanged;
                }
            }

            if (subscribedLimitsPool != null)
            {
                subscribedLimitsPool.Events.OnChanged -= limitsPool_Changed;
                subscribedLimitsPool = null;
            }

            if (PanelHelper != null)
            {
                PanelHelper.Dispose();
            }

            PanelHelper = null;
        }

        /// <summary>
        /// Rebuilds the helper's view of the main panel whenever a variable preference changes; it
        /// does nothing before the helper exists or after it was disposed.
        /// </summary>
        private void VariablePreferencesOnPreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            if (PanelHelper != null)
            {
                PanelHelper.InitializeForm(mainPanel);
            }
        }

        /// <summary>
        /// CheckedChanged fires on both uncheck and check; acting only when this button becomes
        /// checked means switching between the two radio buttons sends one command, not two.
        /// </summary>
        private void illuminationOnButton_CheckedChanged(object sender, EventArgs e)
        {
            if (!Initializing && Link_ARMicroscopeIlluminationOn_1.Checked)
            {
                IlluminationValueChanged();
                EnableControls();
            }
        }

        /// <summary>
        /// Switching off sends 0.0 directly and leaves the entered level untouched, so switching
        /// back on sends the previously entered value again.
        /// </summary>
        private void illuminationOffButton_CheckedChanged(object sender, EventArgs e)
        {
            if (!Initializing && Link_ARMicroscopeIlluminationOn_0.Checked)
            {
                SetIllumination(0.0);
                EnableControls();
            }
        }

        /// <summary>
        /// Null-safe wrapper used both for the switch-off value and for the entered level.
        /// </summary>
        private void SetIllumination(double illumination)
        {
            if (Microscope != null)
            {
                Microscope.DoCommand(MicroscopeCommand.Illumination, illumination);
            }
        }

        /// <summary>
        /// Reads the entered level inside a transaction on the pool and sends it as the
        /// illumination command.
        /// </summary>
        private void IlluminationValueChanged()
        {
            using (Transaction.On(Microscope.ScalarPool))
            {
                SetIllumination(Microscope.ScalarPool[ARScalarIds.ArMicroscopeIlluminationEntered].GetDouble());
            }
        }

        /// <summary>
        /// Sends the entered piezo position as a focus command; null-safe, unlike the camera
        /// setters below.
        /// </summary>
        private void FocusValueChanged()
        {
            if (Microscope != null)
            {
                using (Transaction.On(Microscope.ScalarPool))
                {
                    Microscope.DoCommand(MicroscopeCommand.Focus,
                        Microscope.ScalarPool[ARScalarIds.ArMicroscopePiezoPositionEntered].GetDouble());
                }

            }
        }

        /// <summary>
        /// Out-of-memory is rethrown; any other failure to set the frame rate becomes an error
        /// dialog with code 37100 and leaves the entered scalar as it is.
        /// </summary>
        private void FrameRateChanged()
        {
            try
            {
                using (Transaction.On(Microscope.ScalarPool))
                {
                    Microscope.SetFrameRate(Microscope.ScalarPool[ARScalarIds.ArMicroscopeFrameRateEntered].GetDouble());
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Utils.MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    37100, Properties.Resources.MicroscopeFailSendFrameRate, ex, false, false);
            }
        }

        /// <summary>
        /// Same pattern as FrameRateChanged, with error code 37101 for exposure time.
        /// </summary>
        private void ExposureTimeChanged()
        {
            try
            {
                using (Transaction.On(Microscope.ScalarPool))
                {
                    Microscope.SetExposureTime(Microscope.ScalarPool[ARScalarIds.ArMicroscopeExposureTimeEntered].GetDouble());
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Utils.MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    37101, Properties.Resources.MicroscopeFailSendExposureTime, ex, false, false);
            }
        }

        /// <summary>
        /// Same pattern, with error code 37102 for gain.
        /// </summary>
        private void GainChanged()
        {
            try
            {
                using (Transaction.On(Microscope.ScalarPool))
                {
                    Microscope.SetGain(Microscope.ScalarPool[ARScalarIds.ArMicroscopeGainEntered].GetDouble());
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Utils.MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    37102, Properties.Resources.MicroscopeFailSendGain, ex, false, false);
            }
        }

        /// <summary>
        /// The gain-auto scalar is stored as an int and cast to GainAuto before it is sent;
        /// failures report code 37103.
        /// </summary>
        private void GainAutoChanged()
        {
            try
            {
                using (Transaction.On(Microscope.ScalarPool))
                {
                    Microscope.SetGainAuto((GainAuto)Microscope.ScalarPool[ARScalarIds.ArMicroscopeGainAuto].GetInt());
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Utils.MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    37103, Properties.Resources.MicroscopeFailSendGainAuto, ex, false, false);
            }
        }

        /// <summary>
        /// Ignored while Initializing and for senders that are not a ScalarPool. Every change in
        /// the batch is looked at in order; each entered-value id sends its command at once, so an
        /// id repeated in a batch sends more than once.
        /// </summary>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            if (sender is ScalarPool scalarPool && !Initializing)
            {
                using (Transaction.On(scalarPool))
                {
                    // Recording-related changes only set this flag, so a batch that changes, for
                    // example, both RecordingType and VideoFormat refreshes the UI once rather
                    // than twice.
                    bool shouldAsyncICallBack = false;

                    for (int i = 0; i < e.Count; i++)
                    {
                        if (e[i] is ScalarChangedEventArgs changedEventArgs)
                        {
                            if (changedEventArgs.ScalarId == ARScalarIds.ArMicroscopeIlluminationEntered)
                            {
                                IlluminationValueChanged();
                            }
                            else if (changedEventArgs.ScalarId == ARScalarIds.ArMicroscopePiezoPositionEntered)
                            {
                                FocusValueChanged();
                            }
                            else if (changedEventArgs.ScalarId == ARScalarIds.ArMicroscopeFrameRateEntered)
                            {
                                FrameRateChanged();
                            }
                            else if (changedEventArgs.ScalarId == ARScalarIds.ArMicroscopeExposureTimeEntered)
                            {
                                ExposureTimeChanged();
                            }
                            else if (changedEventArgs.ScalarId == ARScalarIds.ArMicroscopeGainEntered)
                            {
                                GainChanged();
                            }
                            else if (changedEventArgs.ScalarId == ARScalarIds.ArMicroscopeGainAuto)
                            {
                                GainAutoChanged();
                            }
                            else if (changedEventArgs.ScalarId == ARScalarIds.ArMicroscopeRecordingType ||
                                     changedEventArgs.ScalarId ==
                                     ARScalarIds.ArMicroscopeRecordingTimeLapseImageOrVideo ||
                                     changedEventArgs.ScalarId == ARScalarIds.ArMicroscopeVideoFormat ||
                                     changedEventArgs.ScalarId == ARScalarIds.ArMicroscopeVideoRecordingStatus ||
                                     changedEventArgs.ScalarId == ARScalarIds.ArMicroscopeRecordingTypeRunning)
                            {
                                shouldAsyncICallBack = true;
                            }
                        }
                    }

                    if (shouldAsyncICallBack)
                    {
                        // The pool can raise changes off the UI thread, so the refresh is queued
                        // there when needed.
                        if (Utils.MainApp.App.InvokeRequiredForUI)
                        {
                            Utils.MainApp.App.BeginInvokeForUI(new NoParametersDelegate(MicroscopeStatusChanged));
                        }
                        else
                        {
                            MicroscopeStatusChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exactly one of the full settings panel and the summary panel is visible, chosen by this
        /// check box.
        /// </summary>
        private void checkBoxShowSettings_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SuspendLayoutAll();
                settingsPanel.Visible = checkBoxShowSettings.Checked;
                summaryPanel.Visible = !checkBoxShowSettings.Checked;
            }
            finally
            {
                ResumeLayoutAll();
            }
        }

        /// <summary>
        /// Must be paired with ResumeLayoutAll; both are used inside try and finally so the suspend
        /// count always returns to where it was.
        /// </summary>
        private void SuspendLayoutAll()
        {
            runningInformationPanel.SuspendLayout();
            summaryPanel.SuspendLayout();
            settingsPanel.SuspendLayout();
            instrumentPanel.SuspendLayout();
            cameraSettingsPanel.SuspendLayout();
            capturePanel.SuspendLayout();
            objectivesPanel.SuspendLayout();
            this.SuspendLayout();
        }

        /// <summary>
        /// ResumeLayout(false) followed by PerformLayout lays out each container once, after all
        /// the changes made while it was suspended.
        /// </summary>
        private void ResumeLayoutAll()
        {
            runningInformationPanel.ResumeLayout(false);
            runningInformationPanel.PerformLayout();
            summaryPanel.ResumeLayout(false);
            summaryPanel.PerformLayout();
            settingsPanel.ResumeLayout(false);
            settingsPanel.PerformLayout();
            instrumentPanel.ResumeLayout(false);
            instrumentPanel.PerformLayout();
            cameraSettingsPanel.ResumeLayout(false);
            cameraSettingsPanel.PerformLayout();
            capturePanel.ResumeLayout(false);
            capturePanel.PerformLayout();
            objectivesPanel.ResumeLayout(false);
            objectivesPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Rebuilds the list from the microscope's objectives and selects its current index,
        /// falling back to 0 when that index is out of range; for example, with 3 objectives an
        /// index of -1 or 5 selects the first one. With no objectives nothing is selected.
        /// </summary>
        private void FillObjectivesList()
        {
            comboBoxObjectives.Items.Clear();
            foreach (MicroscopeObjective objective in Microscope.Objectives)
            {
                comboBoxObjectives.Items.Add(objective);
            }
            if (comboBoxObjectives.Items.Count > 0)
            {
                int index = Microscope.Objectives.SelectedIndex;
                // Setting SelectedIndex raises comboBoxObjectives_SelectedIndexChanged, which
                // writes the index back, so an out-of-range index in the microscope becomes 0.
                comboBoxObjectives.SelectedIndex = (index >= 0 && index < comboBoxObjectives.Items.Count) ? index : 0;
            }
        }

        /// <summary>
        /// Pushes the user's choice straight to the microscope's objectives list.
        /// </summary>
        private void comboBoxObjectives_SelectedIndexChanged(object sender, EventArgs e)
        {
            Microscope.Objectives.SelectedIndex = comboBoxObjectives.SelectedIndex;
        }

        /// <summary>
        /// The list can change off the UI thread, so the rebuild is queued there when needed.
        /// </summary>
        private void Objectives_ListChanged(object sender, EventArgs e)
        {
            if (Utils.MainApp.App.InvokeRequiredForUI)
            {
                Utils.MainApp.App.BeginInvokeForUI(new NoParametersDelegate(ObjectivesListChanged));
            }
            else
            {
                ObjectivesListChanged();
            }
        }

        /// <summary>
        /// Refills first, then refreshes visibility and enabled state with the new list in place.
        /// </summary>
        private void ObjectivesListChanged()
        {
            FillObjectivesList();
            ShowAndHideControls();
        }

        #endregion

        /// <summary>
        /// Single image capture; the button is enabled only when a camera is present and no video
        /// is being captured.
        /// </summary>
        private void buttonCaptureImage_Click(object sender, EventArgs e)
        {
            if (Microscope != null)
            {
                Microscope.CaptureImage();
            }
        }

        /// <summary>
        /// Toggles recording: stopping failures are reported with code 35404 and the exception
        /// message, while StartCapturingVideo is not wrapped, so exceptions from it reach the
        /// caller.
        /// </summary>
        private void buttonCaptureVideo_Click(object sender, EventArgs e)
        {
            if (Microscope != null)
            {
                if (Microscope.CapturingVideo)
                {
                    try
                    {
                        Microscope.StopCapturingVideo();
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception exception)
                    {
                        Utils.MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 35404,
                            string.Format(Properties.Resources.FailedToStopRecording, exception.Message),
                            exception, false, false);
                    }
                }
                else
                {
                    Microscope.StartCapturingVideo();

                    //always collapse the camera and optics panel when start recording
                    //this is to avoid manipulating fields while recording.
                    cameraExpander.ExpandedState = false;
                    opticsExpander.ExpandedState = false;
                }

                // Refreshes at once on both paths so the button caption and enabled states follow
                // the new capture state without waiting for a status event.
                MicroscopeStatusChanged();
            }
        }

        /// <summary>
        /// Used with BeginInvokeForUI to queue the parameterless refresh methods on the UI thread.
        /// </summary>
        private delegate void NoParametersDelegate();

        /// <summary>
        /// Reacts only to changes of the exposure time limit and clamps the entered exposure time
        /// into the new range; for example, with a range of 1 to 100 an entry of 150 becomes 100
        /// and an entry of 0.5 becomes 1. The high-inclusive flag from GetRange is not used in the
        /// comparison.
        /// </summary>
        private void limitsPool_Changed(object sender, MultipleEventArgs e)
        {
            if (sender is CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitsPool limitPool)
            {
                for (int i = 0; i < e.Count; i++)
                {
                    if (e[i] is CommonComponents.ResultsHandler.LimitChangedEventArgs limitChangedEventArgs)
                    {
                        if (limitChangedEventArgs.LimitId == ArLimitId.MicroscopeExposureTime)
                        {
                            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitsRecord limitsRecord = null;
                            // The limits record is read inside a transaction on the limits pool,
                            // and only when the pool has a limit for this id.
                            using (Transaction.On(limitPool))
                            {
                                if (limitPool.HasLimit(limitChangedEventArgs.LimitId))
                                {
                                    limitsRecord = limitPool.GetLimits(limitChangedEventArgs.LimitId);
                                }
                            }

                            if (limitsRecord != null)
                            {
                                bool highInclusive = false;
                                DoubleRange exposureTimeRange =
                                    limitsRecord.GetRange(out highInclusive);

                                double currentExposureTime =
                                    Microscope.ScalarPool[ARScalarIds.ArMicroscopeExposureTimeEntered]
                                        .GetDouble();
                                
                                // Writing the clamped value to the entered scalar is a pool
                                // change; if the pool reports it, ScalarsChanged passes it on to
                                // ExposureTimeChanged.
                                if (currentExposureTime > exposureTimeRange.Max)
                                {
                                    Microscope.ScalarPool[ARScalarIds.ArMicroscopeExposureTimeEntered]
                                        .SetValue(exposureTimeRange.Max);
                                }
                                else if (currentExposureTime < exposureTimeRange.Min)
                                {
                                    Microscope.ScalarPool[ARScalarIds.ArMicroscopeExposureTimeEntered]
                                        .SetValue(exposureTimeRange.Min);
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes so the manual gain fields appear or disappear as soon as the gain-auto
        /// selection changes.
        /// </summary>
        private void Link_ArMicroscopeGainAuto_L_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowAndHideControls();
        }
    }
}
