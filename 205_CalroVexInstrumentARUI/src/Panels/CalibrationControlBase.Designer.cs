namespace CalroVex.InstrumentARUI.Panels
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using CommonComponents.ApplicationSupport;
    using CommonComponents.FormHelper;
    using CommonComponents.General;
    using CommonComponents.InstrumentAR;
    using CommonComponents.InstrumentAR.Calibrations;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonComponents.Variables;
    using CalroVex.Rheology.AR.InstrumentARUI.Properties;

    public class CalibrationControlBase : UserControl
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        private ICalibrationBase _calibrationHandler;

        private List<ILimitsPool> _limits;

        private WinFormScalarFormControlHelper _panelHelper;

        /// <summary>   Initializes a new instance of the CalibrationControlBase class. </summary>
        /// <remarks>   Don't use arguments that are null. </remarks>
        public CalibrationControlBase()
        {
            ShowCurrentValue = true;
            InitializeComponent();
            DoDisposeCalibrationHandler = true;
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
        }

        private delegate void CalibrationChangedDelegate(CalibratingState oldState, CalibratingState newState);

        /// <summary>Gets a value indicating whether any errors.</summary>
        /// <value>true if any errors, false if not.</value>
        [System.ComponentModel.Browsable(false)]
        public virtual bool AnyErrors
        {
            get { return _panelHelper != null && _panelHelper.HasControlsInError; }
        }

        /// <summary>Gets the ar instrument.</summary>
        /// <exception cref="CommonComponents.General.CheckParameterException">    Exception thrown
        ///                                                                         when one or more
        ///                                                                         required
        ///                                                                         arguments are
        ///                                                                         null.  </exception>
         protected IInstrumentAr ArInstrument
        {
            get
            {
                CheckParameter.ForNull(CalibrationHandler, null);
                IInstrumentAr instrument = CalibrationHandler.Instrument;
                CheckParameter.ForAsFailure(instrument, "Instrument as IInstrumentAr");
                return instrument;
            }
        }

        /// <summary> Gets or sets the handler for calibration events.</summary>
        [System.ComponentModel.Browsable(false)]
        public ICalibrationBase CalibrationHandler
        {
            get
            {
                return _calibrationHandler;
            }
            set
            {
                if (_calibrationHandler != null)
                {
                    _calibrationHandler.CalibrationStateChanged -= CalibrationHandlerOnCalibrationStateChanged;

                    if (DoDisposeCalibrationHandler)
                        CalibrationHandler?.Dispose();
                }

                _calibrationHandler = value;
                OnCalibrationHandlerChanged();

                if (_calibrationHandler != null)
                {
                    _calibrationHandler.CalibrationStateChanged += CalibrationHandlerOnCalibrationStateChanged;
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether the show current value.</summary>
        /// <value>true if show current value, false if not.</value>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowCurrentValue { get; set; }

        /// <summary>
        /// Gets the control that contains other controls; used to initialize the helper with.
        /// </summary>
        protected virtual Panel MainPanel { get { return null; } }

        /// <summary>
        /// Gets the error provider control that contains any list of errors for the control on the main panel.
        /// </summary>
        protected virtual ErrorProvider ErrorProvider { get { return null; } }

        /// <summary> Gets or sets a value indicating whether the do dispose calibration handler.</summary>
        /// <value>true if do dispose calibration handler, false if not.</value>
        [System.ComponentModel.DefaultValue(true)]
        public bool DoDisposeCalibrationHandler { get; set; }

        /// <summary> Gets or sets a value indicating whether the do hide before information.</summary>
        /// <value>true if do hide before information, false if not.</value>
        [System.ComponentModel.DefaultValue(false)]
        public bool DoHideBeforeInformation { get; set; }

        /// <summary>   Gets or sets the before calibration text. </summary>
        /// <value> The before calibration text.</value>
        [System.ComponentModel.Localizable(true), System.ComponentModel.DefaultValue("")]
        public string BeforeCalibrationText { get; set; }

        /// <summary>   Gets or sets a value indicating whether the idle processing started. </summary>
        /// <value> true if idle processing started, false if not.</value>
        private bool IdleProcessingStarted { get; set; }

        /// <summary>   Gets or sets a value indicating whether the panel helper is initialized. </summary>
        /// <value> true if the panel helper is initialized, false if not.</value>
        private bool PanelHelperInitialized { get; set; }   

        /// <summary>   Calibration control base load. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">    Event information. </param>
        private void CalibrationControlBaseLoad(object sender, EventArgs e)
        {
            if (DesignMode) return;

            if (CalibrationHandler != null)
                ConnectControls();
        }

        /// <summary>Called when calibration handler changed.</summary>
        protected virtual void OnCalibrationHandlerChanged()
        {
            if (DesignMode) return;

            if (CalibrationHandler != null)
                ConnectControls();
        }

        /// <summary>
        ///     Informs the user that the last calibration attempt failed.
        /// </summary>
        /// <param name="title">    The title. </param>
         protected void InformCalibrationFailed(string title, bool taMessageWithRequest = false)
        {
            CheckParameter.ForNull(title, null);

            Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                CalibrationHandler.FailReason.ErrorCode, CalibrationHandler.FailReason.DisplayText);

            if (taMessageWithRequest)
                Utils.TAMessageBox.ShowWithRequest(this, title, CalibrationHandler.FailReason.DisplayText);
            else
                Utils.TAMessageBox.Show(this, title, CalibrationHandler.FailReason.DisplayText);
        }

        private void ConnectControls()
        {
            if (DesignMode) return;

            if (CalibrationHandler != null)
            {
                InitializePanelHelper(CalibrationHandler.ScalarPool);
                UpdateControls();
            }
        }
        /// <summary> Begins calibration.</summary>
        public void StartCalibration()
        {
            if (CalibrationHandler.IsIdle)
                CalibrationHandler.Perform();
        }

        /// <summary> Cancel calibration.</summary>
        public void CancelCalibration()
        {
            CalibrationHandler.Cancel();
        }

        /// <summary>
        ///     Called when the controls need to be updated.
        /// </summary>
        protected virtual void UpdateControls()
        {
        }

        private void CalibrationHandlerOnCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            if (Utils.MainApp.App.InvokeRequiredForUI)
                Utils.MainApp.App.BeginInvokeForUI(
                    new CalibrationChangedDelegate(OnCalibrationStateChanged),
                    e.OldState, e.NewState);
            else
                OnCalibrationStateChanged(e.OldState, e.NewState);
        }

        /// <summary>Called when the calibration state changes.</summary>
        /// <param name="oldState">    State of the old.</param>
        /// <param name="newState">    State of the new.</param>
        protected virtual void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            if (CalibrationHandler != null)
            {
                UpdateControls();

                switch (CalibrationHandler.CalibratingState)
                {
                    case CalibratingState.CalCalibrating:
                        if (newState != oldState)
                            StartIdleProcessing();
                        break;

                    case CalibratingState.WaitingForAccept:
                    case CalibratingState.CalWaitForOk:
                    case CalibratingState.CalFailed:
                    case CalibratingState.CalFailedSettingsNotSent:
                        StopIdleProcessing();
                        break;

                    case CalibratingState.CalWaitForReset:
                        if (newState != oldState)
                            StopIdleProcessing();
                        break;
                }
            }
        }

        private void OnIdleTick(object sender, EventArgs e)
        {
            OnIdleTick();
        }

        /// <summary>
        ///     Called when idle processing is to occur because the activity is stilll not finished
        /// </summary>
        protected virtual void OnIdleTick()
        {
        }

        /// <summary>Start idle processing.</summary>
        private void StartIdleProcessing()
        {
            Utils.MainApp.App.IdleScheduler.AddClientForIdleProcessing(
                5, new TimeSpan(0, 0, 0, 0, 500), OnIdleTick);

            IdleProcessingStarted = true;
        }

        /// <summary>Stop idle processing.</summary>
        private void StopIdleProcessing()
        {
            if (IdleProcessingStarted)
            {
                Utils.MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
                IdleProcessingStarted = false;
            }
        }

        /// <summary>Initializes the information panel helper.</summary>
        /// <param name="scalars">The read only scalar pool.</param>
        protected void InitializePanelHelper(ScalarPool scalars)
        {
            _limits = new List<ILimitsPool> { ArInstrumentHelper.GetInstrumentDataSupport(ArInstrument).Limits };
            IVariablesHandler variablesProvider = ApplicationHelper.VariablesHandler;
            variablesProvider.VariablePreferences.PreferenceChanged -= VariablePreferencesOnPreferenceChanged;
            variablesProvider.VariablePreferences.PreferenceChanged += VariablePreferencesOnPreferenceChanged;
            if (_panelHelper != null)
                _panelHelper.Dispose();
            _panelHelper = new WinFormScalarFormControlHelper(scalars,
                variablesProvider,
                variablesProvider.VariablePreferences,
                _limits,
                null,
                0,
                this)
            {
                ErrorProvider = ErrorProvider
            };

            if (_panelHelper != null)
                _panelHelper.InitializeForm(MainPanel);

            PanelHelperInitialized = true;
        }

        private void VariablePreferencesOnPreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            if (_panelHelper != null)
                _panelHelper.InitializeForm(MainPanel);
        }

        /// <summary>
        ///     Updates the given label based on the information handler state.
        /// </summary>
        /// <param name="labelCompleted">
        ///     The completed label.
        /// </param>
        protected void UpdateCompletedLabel(Label labelCompleted)
        {
            bool doShow;
            labelCompleted.Text = GetCompletedLabelText(out doShow);
            labelCompleted.Visible = doShow;
        }

        /// <summary>
        ///     Gets the text used in for the label indicating that the calibration is completed.
        /// </summary>
        /// <value>The calibration completed label text.</value>
        protected string GetCompletedLabelText(out bool doShow)
        {
            var result = CalibrationHandler.IsCompletingCalibration
                ? (CalibrationHandler.CalibratingState == CalibratingState.ReinstatingInstrument
                    ? Resources.CalibrationCompletedReinstatingInstrument
                    : Resources.CalibrationCompletedSendToInstrument)
                : Resources.CalibrationCompleted;

            doShow = CalibrationHandler.IsWaitingForAccept || CalibrationHandler.IsCompletingCalibration;
            return result;
        }

        /// <summary>
        /// Initializes the progress bar.
        /// </summary>
        /// <param name="progressBar">The progress bar.</param>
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
        /// Shows or hide the calibrating panel depending on the calibration state.
        /// </summary>
        /// <param name="calibratingPanel">The calibrating panel.</param>
        /// <param name="progressBar">The progress bar that needs to be resetted when showing the panel.</param>
        protected void ShowOrHideCalibratingPanel(Panel calibratingPanel, ProgressBar progressBar)
        {
            if (CalibrationHandler.IsCalibrating && !calibratingPanel.Visible)
                progressBar.Value = 0;

            calibratingPanel.Visible = CalibrationHandler.IsCalibrating;
        }

        /// <summary>
        /// Updates the progress bar time.
        /// </summary>
        /// <param name="progressBar">The progress bar.</param>
        /// <param name="timeStarted">The time started.</param>
        protected void UpdateProgressBarTime(ProgressBar progressBar, DateTime timeStarted)
        {
            if (CalibrationHandler != null && CalibrationHandler.IsCalibrating)
            {
                //for timing problem of InstrumentAr Form when open, close, open while running the calibration. 
                if (progressBar.Visible)
                {
                    var progress = (int)(DateTime.UtcNow - timeStarted).TotalMilliseconds;
                    if (progress >= progressBar.Minimum && progress <= progressBar.Maximum)
                        progressBar.Value = progress;
                }
            }
        }

        /// <summary>
        /// Dispose of resourced used by this object.
        /// </summary>
        /// <param name="disposing"><em>true</em> if it is disposing.</param>
        protected virtual void DisposeMain(bool disposing)
        {
            if (DesignMode)
                return;

            StopIdleProcessing();

            // detach event handler
            CalibrationHandler = null;

            if (PanelHelperInitialized)
            {
                // detach event handler
                var variablesProvider = ApplicationHelper.VariablesHandler;
                if (variablesProvider != null)
                    variablesProvider.VariablePreferences.PreferenceChanged -= VariablePreferencesOnPreferenceChanged;
            }

            // detach event handler and call Dispose
            if (_panelHelper != null)
                _panelHelper.Dispose();
            _panelHelper = null;
        }

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            DisposeMain(disposing);

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>   Required method for Designer support - do not modify the contents of this method with the 
        ///             code editor. </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationControlBase));
            this.SuspendLayout();
            // 
            // CalibrationControlBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CalibrationControlBase";
            this.Load += new System.EventHandler(this.CalibrationControlBaseLoad);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
