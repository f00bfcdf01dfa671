/*
 * Runs the calibration section for a magneto accessory. On connection it fetches the
 * "ArMagnetoCalibration" handler from the instrument, subscribes to its state and name events, and
 * binds the stored-calibration list box to the handler's collection. Each state change is
 * marshalled to the UI thread. It then drives UpdateControls, which sets button and panel states
 * from the handler's state and sub-state, and OnCalibrationStateChanged, which sets the button
 * caption and status text and builds the graph. Disconnect removes both subscriptions and drops
 * the graph helper, so the next connection rebuilds it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Rheology.AR.InstrumentARUI;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
  public partial class MagnetoCalibrationSection : ArCalibrationSectionBase
  {
    public MagnetoCalibrationSection()
    {
      this.InitializeComponent();
      // Expander can only be assigned after InitializeComponent, because controlExpander is
      // created there.
      this.Expander = this.controlExpander;
    }

    protected override void OnShowCalibrationChanged()
    {
      base.OnShowCalibrationChanged();
      // Keeps the calibration expander open or closed in step with ShowCalibration.
      this.controlExpander.ExpandedState = this.ShowCalibration;
    }

    protected override void OnConnected()
    {
      base.OnConnected();
      this.CalibrationHandler = this.ArInstrument.GetHandler("ArMagnetoCalibration") as ICalibrationBase;
      // A missing or wrongly typed handler yields null from the as-cast. CheckParameter reports
      // it, and the section skips all subscriptions, so UpdateControls takes its disabled branch.
      CheckParameter.ForAsFailure(this.CalibrationHandler, "CalibrationHandler as ICalibrationBase");
      if (this.CalibrationHandler != null)
      {
        this.MagnetoCalibrationHandler = this.CalibrationHandler as IMagnetoCalibration;
        CheckParameter.ForAsFailure(this.MagnetoCalibrationHandler, "CalibrationHandler as IMagnetoCalibration");
        this.CalibrationHandler.CalibrationStateChanged += new EventHandler<CalibrationStateChangedEventArgs>(this.calibrationHandler_CalibrationStateChanged);
        // The direct cast requires the handler to implement IHasScalars; the panel helper
        // validates entries against that scalar pool.
        this.InitializePanelHelper(this.Instrument, this.components, ((IHasScalars) this.CalibrationHandler).ScalarPool);
        if (this.MagnetoCalibrationHandler != null)
        {
          this.MagnetoCalibrationHandler.CurrentCalibrationNameChanged += new EventHandler(this.MagnetoCalibrationHandler_CurrentCalibrationNameChanged);
          // The list box shows the handler's Calibrations in order, so its SelectedIndex is passed
          // straight to SendCalibration and DeleteCalibration.
          this.listBoxCalibrations.DataSource = this.MagnetoCalibrationHandler.Calibrations;
        }
        this.ShowCurrentValueInHeader();
      }
      this.controlExpander.ExpandedState = this.ShowCalibration;
      // The stored-calibrations expander starts collapsed on each connection.
      this.controlExpanderStored.ExpandedState = false;
      this.UpdateControls();
    }

    protected override Control MasterForm
    {
      get
      {
        // Points at the table that holds the status, prompt, graph and name rows.
        return (Control) this.panelLocalValues;
      }
    }

    /// <summary>
    /// Created lazily by InitializeGraph and set to null in Disconnect.
    /// </summary>
    private CalibrationGraphHelper GraphHelper { get; set; }

    protected IMagnetoCalibration MagnetoCalibrationHandler { get; set; }

    protected override void UpdateControls()
    {
      // Controls are driven only when a handler exists and this instrument is master. Otherwise
      // every action button is disabled and State is reset to NotSet.
      if (this.CalibrationHandler != null && this.Instrument.IsMaster)
      {
        bool flag = this.Instrument.IsBusy || this.Instrument.IsRunning;
        this.cancelButton.Enabled = this.CalibrationHandler.IsCalibrating || this.CalibrationHandler.IsWaitingForAccept;
        // Enabled in two cases, both also requiring GuardianCanCalibrate. The first is mid-run in
        // a sub-state other than Degaussing or DegaussingComplete, to continue, even while the
        // instrument is busy. The second is when the handler is idle or completed and the
        // instrument is neither busy nor running. For example, calibrating in Degaussing gives
        // false for both terms, so the button is disabled.
        this.calibrateButton.Enabled = (!(!this.CalibrationHandler.IsCalibrating || this.MagnetoCalibrationHandler.SubState == MagnetoCalibrationSubState.Degaussing || this.MagnetoCalibrationHandler.SubState == MagnetoCalibrationSubState.DegaussingComplete) || (this.CalibrationHandler.IsIdle || this.CalibrationHandler.IsCompleted) && !flag) && MainApp.App.GuardianCanCalibrate;
        // The name box's TextChanged reruns UpdateControls, so this flag toggles as the user types
        // a name.
        this.saveButton.Enabled = this.CalibrationHandler.IsWaitingForAccept && this.MagnetoCalibrationHandler.SubState != MagnetoCalibrationSubState.Invalid && !string.IsNullOrEmpty(this.Link_ArMagnetoCalibrationName_E.Text);
        this.State = this.CalibrationState;
        this.controlExpander.Visible = MainApp.App.GuardianCanCalibrate;
        this.beforeCalibrationGroupBox.Visible = this.CalibrationHandler.IsIdle;
        this.panelStatus.Visible = this.CalibrationHandler.IsCalibrating || this.CalibrationHandler.IsWaitingForAccept;
        this.panelCalibrating.Visible = this.CalibrationHandler.IsCalibrating && this.MagnetoCalibrationHandler.SubState != MagnetoCalibrationSubState.Degaussing;
        this.panelPrompt.Visible = this.panelCalibrating.Visible;
        // The prompt row is shown alongside the calibrating panel, but it is editable only while
        // the handler waits for a flux density measurement.
        this.panelPrompt.Enabled = this.MagnetoCalibrationHandler.SubState == MagnetoCalibrationSubState.MeasureFluxDensity;
        this.panelGraphAndValues.Visible = this.CalibrationHandler.IsCalibrating || this.CalibrationHandler.IsWaitingForAccept;
        this.panelResults.Visible = this.CalibrationHandler.IsWaitingForAccept;
        this.tableLayoutValues.Visible = this.CalibrationHandler.IsWaitingForAccept;
        this.graph.Visible = this.panelGraphAndValues.Visible;
        this.panelCalibrationName.Visible = this.CalibrationHandler.IsWaitingForAccept;
        // The fitted line is drawn only when a finished run awaits acceptance. GraphHelper is
        // created here by InitializeGraph if the Calibrating state was not seen on this connection.
        if (this.CalibrationHandler.IsWaitingForAccept)
        {
          if (this.GraphHelper == null)
            this.InitializeGraph();
          this.GraphHelper?.ShowFitLineLastZone(((ICalibrationWithResults) this.MagnetoCalibrationHandler).ResultsFile);
        }
        // Moves focus to the flux density box so the measured value can be typed at once.
        if (this.CalibrationHandler.IsCalibrating && this.MagnetoCalibrationHandler.SubState == MagnetoCalibrationSubState.MeasureFluxDensity)
          this.Link_MagnetoRheologyFluxDensity_E.Focus();
        // Stored calibrations can be managed only when no run is in progress and the instrument is
        // neither busy nor running.
        this.controlExpanderStored.Enabled = this.CalibrationHandler.CalibratingState != CalibratingState.Calibrating && !this.Instrument.IsBusy && !this.Instrument.IsRunning;
        this.UpdateStoredButtons();
      }
      else
      {
        this.cancelButton.Enabled = false;
        this.calibrateButton.Enabled = false;
        this.saveButton.Enabled = false;
        this.State = CalibrationRequiredState.NotSet;
        this.deleteButton.Enabled = false;
        this.clearAllButton.Enabled = false;
        this.sendButton.Enabled = false;
      }
    }

    /// <summary>
    /// Send and delete need a selected row, and clear all needs at least one row. All three are
    /// disabled while the instrument is busy or running.
    /// </summary>
    private void UpdateStoredButtons()
    {
      bool flag = this.Instrument.IsBusy || this.Instrument.IsRunning;
      this.deleteButton.Enabled = !flag && this.listBoxCalibrations.SelectedIndex >= 0;
      this.clearAllButton.Enabled = !flag && this.listBoxCalibrations.Items.Count > 0;
      this.sendButton.Enabled = !flag && this.listBoxCalibrations.SelectedIndex >= 0;
    }

    private void calibrationHandler_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
    {
      // The event may be raised off the UI thread. BeginInvoke posts the work without blocking the
      // raiser, carrying both states.
      if (this.InvokeRequired)
        this.BeginInvoke((Delegate) new MagnetoCalibrationSection.CalibrationStateChangedDelegate(this.OnCalibrationStateChanged), e.OldState, e.NewState);
      else
        this.OnCalibrationStateChanged(e.OldState, e.NewState);
    }

    /// <summary>
    /// The switch reads the handler's current CalibratingState rather than newState, so a queued
    /// call reflects the state when it runs. The caption defaults to the perform text, and the
    /// status text defaults to empty.
    /// </summary>
    private void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
    {
      this.UpdateOnCalibrationStateChanged();
      IInstrumentAr arInstrument = ArInstrumentHelper.GetArInstrument(this.Instrument);
      this.UpdateControls();
      string text = Resources.PerformCalibrationButtonText;
      string format = string.Empty;
      string str = string.Empty;
      MagnetoCalibrationSubState subState = this.MagnetoCalibrationHandler.SubState;
      switch (this.CalibrationHandler.CalibratingState)
      {
        case CalibratingState.Failed:
          if (arInstrument != null)
          {
            // The failure notice is shown only when the instrument resolves as an AR instrument.
            this.InformCalibrationFailed(Resources.MagnetoCalibrationTitle, false);
            break;
          }
          break;
        case CalibratingState.Calibrating:
          // Runs on every Calibrating notification. The helper is reused, and only the first
          // initialisation fixes the x axis.
          this.InitializeGraph();
          text = Resources.ContinueButtonText;
          switch (subState)
          {
            case MagnetoCalibrationSubState.Degaussing:
              format = Resources.Degaussing;
              break;
            case MagnetoCalibrationSubState.DegaussingComplete:
            case MagnetoCalibrationSubState.MeasureFluxDensity:
              format = Resources.Calibrating;
              break;
          }
          break;
        case CalibratingState.Completed:
          format = Resources.CalibrationCompleted;
          // An Invalid sub-state on completion sets a message, which turns into a user prompt and
          // a cancel below.
          if (subState == MagnetoCalibrationSubState.Invalid)
          {
            str = Resources.MagnetoCalibrationInvalid;
            break;
          }
          break;
      }
      this.calibrateButton.Text = text;
      this.labelStatus.Text = format;
      // For example, Completed with Invalid shows the message once and cancels the run, unless a
      // prompt is already on screen. Any other state returns here.
      if (string.IsNullOrEmpty(str) || this.PromptDisplayedToUser)
        return;
      Trace.WriteLine("Failed - show user message ");
      this.DisplayMessageToUser(Resources.MagnetoCalibrationTitle, str, false);
      this.CancelCalibration();
    }

    private void MagnetoCalibrationSectionLoad(object sender, EventArgs e)
    {
      // In the designer there is no instrument, so control updates are skipped.
      if (this.DesignMode)
        return;
      this.controlExpander.ExpandedState = this.ShowCalibration;
      this.UpdateControls();
    }

    private void CalibrateButtonClick(object sender, EventArgs e)
    {
      // In the flux density sub-state, the click advances the run with the entered value. If the
      // panel helper reports an out-of-range field, a message is shown instead and the run does
      // not advance.
      if (this.CalibrationHandler.IsCalibrating && this.MagnetoCalibrationHandler.SubState == MagnetoCalibrationSubState.MeasureFluxDensity)
      {
        if (this.PanelHelper != null && this.PanelHelper.HasControlsInError)
          TAMessageBox.Show((IWin32Window) MainApp.App.MainForm, this.HeaderText, Resources.PromptFixOutOfRangeValues, MessageBoxIcon.None);
        else
          this.StartCalibration(false);
      }
      else
        this.StartCalibration(false);
    }

    private void CancelButtonClick(object sender, EventArgs e)
    {
      this.CancelCalibration();
    }

    /// <summary>
    /// Unsubscribes from both handlers. Clearing GraphHelper makes the next InitializeGraph build a
    /// new helper for the new handler.
    /// </summary>
    protected override void Disconnect()
    {
      if (this.CalibrationHandler != null)
        this.CalibrationHandler.CalibrationStateChanged -= new EventHandler<CalibrationStateChangedEventArgs>(this.calibrationHandler_CalibrationStateChanged);
      if (this.MagnetoCalibrationHandler != null)
        this.MagnetoCalibrationHandler.CurrentCalibrationNameChanged -= new EventHandler(this.MagnetoCalibrationHandler_CurrentCalibrationNameChanged);
      this.GraphHelper = (CalibrationGraphHelper) null;
    }

    private void InitializeGraph()
    {
      // Without a magneto handler no graph is set up.
      if (!(this.CalibrationHandler is IMagnetoCalibration calibrationHandler))
        return;
      if (this.GraphHelper == null)
        this.GraphHelper = new CalibrationGraphHelper()
        {
          Graph = this.graph,
          CalibrationHandler = calibrationHandler
        };
      // The flag is read before InitializeGraph changes it, so the manual 0–100 current-percent x
      // range is applied only on the first initialisation. Later calls leave the axis as it
      // stands.
      bool graphInitialized = this.GraphHelper.GraphInitialized;
      // Current percent is plotted on x and flux density on y.
      this.GraphHelper.InitializeGraph(this.BackColor, ARVariableConstants.ArMagnetoCurrentPercent, ARVariableConstants.MagnetoRheologyFluxDensity);
      if (graphInitialized)
        return;
      this.GraphHelper.SetXAxisManual(0.0, 100.0);
    }

    private void sendButton_Click(object sender, EventArgs e)
    {
      if (this.listBoxCalibrations.SelectedIndex < 0)
        return;
      // Sends the stored calibration at the list position chosen by the user.
      this.MagnetoCalibrationHandler.SendCalibration(this.listBoxCalibrations.SelectedIndex);
    }

    private void deleteButton_Click(object sender, EventArgs e)
    {
      // Deletion proceeds only on an explicit Yes. The delegate supplies the dialog's default
      // result through the modal dialog locator.
      if (this.listBoxCalibrations.SelectedIndex < 0 || TAMessageBox.Show((IWin32Window) this, this.HeaderText, Resources.AreYouSureDeleteCalibration, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, new Func<DialogResult>(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_NonGeometryCalibrations_MagnetoCalibrationSection_PromptAreYouSureDeleteCalibration())) != DialogResult.Yes)
        return;
      this.MagnetoCalibrationHandler.DeleteCalibration(this.listBoxCalibrations.SelectedIndex);
      // The selection and item count may change after deletion, so the stored buttons are
      // re-evaluated.
      this.UpdateStoredButtons();
    }

    private void clearAllButton_Click(object sender, EventArgs e)
    {
      // All stored calibrations are cleared only on an explicit Yes.
      if (TAMessageBox.Show((IWin32Window) this, this.HeaderText, Resources.AreYouSureDeleteAllCalibrations, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, new Func<DialogResult>(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_NonGeometryCalibrations_MagnetoCalibrationSection_PromptAreYouSureDeleteAllCalibration())) != DialogResult.Yes)
        return;
      this.MagnetoCalibrationHandler.ClearAllCalibrations();
      this.UpdateStoredButtons();
    }

    private void saveButton_Click(object sender, EventArgs e)
    {
      string text = this.Link_ArMagnetoCalibrationName_E.Text;
      // An empty name aborts without saving or accepting, matching the save button's enabling
      // rule.
      if (string.IsNullOrEmpty(text))
        return;
      // The calibration is stored under the typed name before AcceptCalibration completes the run.
      this.MagnetoCalibrationHandler.SaveCalibration(text);
      this.UpdateStoredButtons();
      this.AcceptCalibration();
    }

    private void Link_ArMagnetoCalibrationName_E_TextChanged(object sender, EventArgs e)
    {
      // Re-evaluates the save button, which depends on the name box being non-empty.
      this.UpdateControls();
    }

    private void ShowCurrentValueInHeader()
    {
      // The method re-posts itself to the UI thread when needed. The header shows the handler's
      // current calibration name, formatted with the current culture.
      if (MainApp.App.InvokeRequiredForUI)
        MainApp.App.BeginInvokeForUI((Delegate) new MagnetoCalibrationSection.NoParametersDelegate(this.ShowCurrentValueInHeader));
      else
        this.HeaderText = string.Format((IFormatProvider) CultureInfo.CurrentCulture, Resources.MagnetoCalibrationHeader, this.MagnetoCalibrationHandler.CurrentCalibrationName);
    }

    private void MagnetoCalibrationHandler_CurrentCalibrationNameChanged(object sender, EventArgs e)
    {
      this.ShowCurrentValueInHeader();
    }

    /// <summary>
    /// Used to marshal state changes onto the UI thread through BeginInvoke.
    /// </summary>
    private delegate void CalibrationStateChangedDelegate(
      CalibratingState oldState,
      CalibratingState newState);

    /// <summary>
    /// Used when ShowCurrentValueInHeader re-posts itself.
    /// </summary>
    private delegate void NoParametersDelegate();
  }
}
