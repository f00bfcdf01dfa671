/*
 * Provides a base WinForms user control that binds to a calibration handler, builds a
 * scalar-editing panel helper from the handler's scalar pool, and reacts to calibration state
 * changes. Assigning CalibrationHandler releases the previous handler, connects the controls and
 * then subscribes to CalibrationStateChanged; the Load event also connects once a handler is
 * present. State events are moved onto the UI thread, refresh the controls, and register or remove
 * a 500 ms idle callback while the calibration waits for acceptance. Derived controls override
 * MainPanel, ErrorProvider, UpdateControls and OnIdleTick, and call the progress-bar and
 * completed-label helpers from their updates. Disposal stops idle processing, clears the handler,
 * detaches the preference event and disposes the panel helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.Asphalt.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARUI;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Asphalt.ClonedComponents
{
    public class CalibrationControlBase : UserControl
    {
        private ICalibrationBase _calibrationHandler;
        private List<ILimitsPool> _limits;
        private WinFormScalarFormControlHelper _panelHelper;
        private IContainer components;

        #region Constructor

        /// <summary>
        /// ShowCurrentValue is set before InitializeComponent and DoDisposeCalibrationHandler after
        /// it. InitializeComponent never assigns components, so a new Container is created here for
        /// Dispose to release.
        /// </summary>
        public CalibrationControlBase()
        {
            ShowCurrentValue = true;
            InitializeComponent();
            DoDisposeCalibrationHandler = true;
            if (components == null)
            {
                components = new Container();
            }
        }

        #endregion Constructor

        #region Protected properties

        /// <summary>
        /// Reports false until InitializePanelHelper has created a panel helper.
        /// </summary>
        [Browsable(false)]
        public virtual bool AnyErrors
        {
            get { return _panelHelper != null && _panelHelper.HasControlsInError; }
        }

        /// <summary>
        /// Requires a handler whose Instrument implements IInstrumentAr; CheckParameter checks both
        /// conditions before the instrument is returned.
        /// </summary>
        protected IInstrumentAr ArInstrument
        {
            get
            {
                CheckParameter.ForNull(CalibrationHandler, null);

                var instrArBase = CalibrationHandler.Instrument as IInstrumentAr;
                CheckParameter.ForAsFailure(instrArBase, "Instrument as IInstrumentAr");
                return instrArBase;
            }
        }

        #endregion Protected properties

        #region Public Properties

        [Browsable(false)]
        public ICalibrationBase CalibrationHandler
        {
            get { return _calibrationHandler; }
            // The old handler is unsubscribed, and disposed only when DoDisposeCalibrationHandler
            // is true. OnCalibrationHandlerChanged runs before the new handler's event is
            // attached. Assigning null runs only the release half.
            set
            {
                if (_calibrationHandler != null)
                {
                    _calibrationHandler.CalibrationStateChanged -= CalibrationHandlerOnCalibrationStateChanged;
                    if (DoDisposeCalibrationHandler)
                    {
                        _calibrationHandler.Dispose();
                    }
                }

                _calibrationHandler = value;
                OnCalibrationHandlerChanged();

                if (_calibrationHandler != null)
                {
                    _calibrationHandler.CalibrationStateChanged += CalibrationHandlerOnCalibrationStateChanged;
                }
            }
        }

        #endregion Public properties

        #region Protected Properties

        [DefaultValue(true)]
        public bool ShowCurrentValue { get; set; }

        /// <summary>
        /// Null by default; the panel helper builds its controls into whatever panel a derived
        /// control returns here.
        /// </summary>
        protected virtual Panel MainPanel
        {
            get { return null; }
        }

        /// <summary>
        /// Null by default; this value is copied onto each new panel helper.
        /// </summary>
        protected virtual ErrorProvider ErrorProvider
        {
            get { return null; }
        }

        /// <summary>
        /// Keep this true only when this control owns the handler, because replacing or clearing
        /// the handler then disposes the old one.
        /// </summary>
        [DefaultValue(true)]
        public bool DoDisposeCalibrationHandler { get; set; }

        [DefaultValue(false)]
        public bool DoHideBeforeInformation { get; set; }

        [Localizable(true)]
        [DefaultValue("")]
        public string BeforeCalibrationText { get; set; }

        /// <summary>
        /// Ensures StopIdleProcessing removes the idle client only after StartIdleProcessing has
        /// added it.
        /// </summary>
        private bool IdleProcessingStarted { get; set; }

        /// <summary>
        /// DisposeMain detaches the preference event only when this is set.
        /// </summary>
        private bool PanelHelperInitialized { get; set; }

        #endregion Protected Properties

        #region Event Handlers

        /// <summary>
        /// Both Load and a handler change can connect the controls, so InitializePanelHelper may
        /// run more than once for one handler.
        /// </summary>
        private void CalibrationControlBaseLoad(object sender, EventArgs e)
        {
            if (DesignMode || CalibrationHandler == null) { return; }
            ConnectControls();
        }

        #endregion Event Handlers

        #region Protected methods

        protected virtual void OnCalibrationHandlerChanged()
        {
            if (DesignMode || CalibrationHandler == null) { return; }
            ConnectControls();
        }

        /// <summary>
        /// Reads CalibrationHandler.FailReason for both messages, so a handler with a fail reason
        /// must be set. The notification is sent first and the modal box shown afterwards.
        /// </summary>
        protected void InformCalibrationFailed(string title)
        {
            CheckParameter.ForNull(title, null);
            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, CalibrationHandler.FailReason.ErrorCode, CalibrationHandler.FailReason.DisplayText);
            TAMessageBox.Show(this, title, CalibrationHandler.FailReason.DisplayText, MessageBoxIcon.None);
        }

        private void ConnectControls()
        {
            // Builds the panel helper before UpdateControls so that derived updates see the
            // current scalar controls.
            if (DesignMode || CalibrationHandler == null) { return; }

            InitializePanelHelper(CalibrationHandler.ScalarPool);
            UpdateControls();
        }

        #endregion Protected methods

        #region Public methods

        /// <summary>
        /// Does nothing unless the handler is idle. Calling it requires a non-null handler.
        /// </summary>
        public void StartCalibration()
        {
            if (!CalibrationHandler.IsIdle) { return; }
            CalibrationHandler.Perform();
        }

        public void CancelCalibration()
        {
            CalibrationHandler.Cancel();
        }

        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Hook for derived controls; it is called when the controls connect and on every state
        /// change.
        /// </summary>
        protected virtual void UpdateControls()
        {
        }

        /// <summary>
        /// BeginInvokeForUI queues the call asynchronously, so the handler may already be in a
        /// later state by the time OnCalibrationStateChanged runs.
        /// </summary>
        private void CalibrationHandlerOnCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            if (!App.InvokeRequiredForUI)
            {
                OnCalibrationStateChanged(e.OldState, e.NewState);
            }
            else
            {
                App.BeginInvokeForUI(new CalibrationChangedDelegate(OnCalibrationStateChanged), e.OldState, e.NewState);
            }
        }

        protected virtual void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            if (CalibrationHandler == null) { return; }

            UpdateControls();

            // Branches on the handler's current state, not on newState. A WaitForAccept event
            // repeated with equal old and new states does not add a second idle client.
            switch (CalibrationHandler.CalibratingState)
            {
                case CalibratingState.WaitForAccept:
                    if (newState != oldState)
                    {
                        StartIdleProcessing();
                    }
                    break;

                // These states always stop idle processing, whatever the transition. Stopping is a
                // no-op when no idle client is registered.
                case CalibratingState.Calibrating:
                case CalibratingState.FinishedTimed:
                case CalibratingState.Cancelling:
                case CalibratingState.Reaccepting:
                    StopIdleProcessing();
                    break;

                case CalibratingState.Idle:
                    if (newState != oldState)
                    {
                        StopIdleProcessing();
                    }
                    break;
            }
        }

        private void OnIdleTick(object sender, EventArgs e)
        {
            OnIdleTick();
        }

        protected virtual void OnIdleTick()
        {
        }

        /// <summary>
        /// Registers OnIdleTick with the application idle scheduler at normal level on a 500 ms
        /// interval.
        /// </summary>
        private void StartIdleProcessing()
        {
            App.IdleScheduler.AddClientForIdleProcessing(IdleSchedulerLevel.Normal, new TimeSpan(0, 0, 0, 0, 500), OnIdleTick);
            IdleProcessingStarted = true;
        }

        private void StopIdleProcessing()
        {
            if (!IdleProcessingStarted) { return; }
            App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
            IdleProcessingStarted = false;
        }

        /// <summary>
        /// Builds a limits list holding only the instrument's data-support limits. Removing the
        /// preference handler before adding it keeps exactly one subscription across repeated
        /// calls. The previous helper is disposed before it is replaced.
        /// </summary>
        protected void InitializePanelHelper(ScalarPool scalars)
        {
            _limits = new List<ILimitsPool>() { ArInstrumentHelper.GetInstrumentDataSupport(ArInstrument).Limits };

            var variablesHandler = ApplicationHelper.VariablesHandler;
            variablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferencesOnPreferenceChanged;
            variablesHandler.VariablePreferences.PreferenceChanged += VariablePreferencesOnPreferenceChanged;

            if (_panelHelper != null)
            {
                _panelHelper.Dispose();
            }
            _panelHelper = new WinFormScalarFormControlHelper(scalars, variablesHandler, variablesHandler.VariablePreferences, _limits,
                null, 0, this) { ErrorProvider = ErrorProvider };

            if (_panelHelper != null)
            {
                _panelHelper.InitializeForm(MainPanel);
            }

            PanelHelperInitialized = true;
        }

        /// <summary>
        /// A change to variable preferences rebuilds the panel contents in MainPanel.
        /// </summary>
        private void VariablePreferencesOnPreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            if (_panelHelper != null)
            {
                _panelHelper.InitializeForm(MainPanel);
            }
        }

        protected void UpdateCompletedLabel(Label labelCompleted)
        {
            bool doShow;
            labelCompleted.Text = GetCompletedLabelText(out doShow);
            labelCompleted.Visible = doShow;
        }

        /// <summary>
        /// Chooses between two "completing" texts by state. Example: IsCompletingCalibration with
        /// state Reaccepting gives the reinstating text; completing in any other state gives the
        /// send-to-instrument text; not completing gives the plain completed text. doShow is true
        /// while waiting for acceptance or completing.
        /// </summary>
        protected string GetCompletedLabelText(out bool doShow)
        {
            string completedText;
            if (CalibrationHandler.IsCompletingCalibration)
            {
                completedText = CalibrationHandler.CalibratingState == CalibratingState.Reaccepting
                    ? Resources.CalibrationCompletedReinstatingInstrument
                    : Resources.CalibrationCompletedSendToInstrument;
            }
            else
            {
                completedText = Resources.CalibrationCompleted;
            }

            doShow = CalibrationHandler.IsWaitingForAccept || CalibrationHandler.IsCompletingCalibration;
            return completedText;
        }

        /// <summary>
        /// Resets the bar to 0 only when a calibration is running and the panel is about to change
        /// from hidden to visible.
        /// </summary>
        protected void ShowOrHideCalibratingPanel(Panel calibratingPanel, ProgressBar progressBar)
        {
            if (CalibrationHandler.IsCalibrating && !calibratingPanel.Visible && progressBar != null)
            {
                progressBar.Value = 0;
            }
            calibratingPanel.Visible = CalibrationHandler.IsCalibrating;
        }

        /// <summary>
        /// The maximum is in milliseconds, so CalibrationTime is treated as seconds. Example: 30
        /// gives a Maximum of 30000. Without a handler the bar is left unchanged.
        /// </summary>
        protected void InitializeProgressBar(ProgressBar progressBar)
        {
            if (CalibrationHandler != null)
            {
                progressBar.Maximum = CalibrationHandler.CalibrationTime * 1000;
                progressBar.Minimum = 0;
                progressBar.Value = 0;
            }
        }

        /// <summary>
        /// timeStarted must be in UTC because it is subtracted from DateTime.UtcNow. Out-of-range
        /// values are skipped, not clamped. Example: with Maximum 10000 and 12.5 s elapsed, 12500
        /// is ignored and the bar keeps its last value.
        /// </summary>
        protected void UpdateProgressBarTime(ProgressBar progressBar, DateTime timeStarted)
        {
            if (!(CalibrationHandler != null && CalibrationHandler.IsCalibrating && progressBar.Visible)) { return; }

            var wholeTimeMilliseconds = (int)(DateTime.UtcNow - timeStarted).TotalMilliseconds;
            if (wholeTimeMilliseconds < progressBar.Minimum || wholeTimeMilliseconds > progressBar.Maximum)
            {
                return;
            }

            progressBar.Value = wholeTimeMilliseconds;
        }

        /// <summary>
        /// Skipped entirely in design mode. Clearing CalibrationHandler through its setter
        /// unsubscribes the handler and disposes it if the control owns it;
        /// OnCalibrationHandlerChanged then returns early on null.
        /// </summary>
        protected virtual void DisposeMain(bool disposing)
        {
            if (DesignMode) return;

            StopIdleProcessing();

            // 1 - Release external objects.
            CalibrationHandler = null;
            if (PanelHelperInitialized)
            {
                var variablesHandler = ApplicationHelper.VariablesHandler;
                if (variablesHandler != null)
                {
                    variablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferencesOnPreferenceChanged;
                }
            }

            if (_panelHelper != null)
            {
                _panelHelper.Dispose();
            }
            _panelHelper = null;
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // DisposeMain runs whether disposing is true or false, before the base control is
            // disposed.
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        #endregion Protected methods

        #region Component Designer generated code

        /// <summary>
        /// Applies the resources and attaches the Load handler that connects the controls.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CalibrationControlBase));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "CalibrationControlBase";
            Load += CalibrationControlBaseLoad;
            ResumeLayout(false);
        }

        #endregion Component Designer generated code

        #region Delegates

        /// <summary>
        /// Signature used to queue OnCalibrationStateChanged onto the UI thread.
        /// </summary>
        private delegate void CalibrationChangedDelegate(CalibratingState oldState, CalibratingState newState);

        #endregion Delegates
    }
}
