/*
 * Lets the user drive the instrument's measuring head and sample trimmer from a docked panel.
 * Toolstrip buttons and the gap text box turn their Tag strings into gap or motor commands, and
 * the gap controller carries them out. EnableControls works out every button's enabled state from
 * the controller's GetState result and the instrument's master, online and busy flags. It runs
 * again on panel load, oven state changes, gap state scalar changes and zero-gap handler state
 * changes. Events from other threads are moved onto the UI thread before any control is touched.
 * The constructor subscribes and Load starts the refresh; Disconnect stops it, and DisposeMain
 * detaches the scalar handlers.
 */
namespace CalroVex.InstrumentARUI.ControlPanels
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Linq;

    using CalroVex.CommonComponents.General;

    using CalroVex.CommonComponents.FormHelper;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.InstrumentAR.Accessories;
    using CalroVex.CommonComponents.InstrumentAR.AutoTrimmer;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Rheology.AR.InstrumentARUI.Properties;
    using CalroVex.Utils;
    using CalroVex.CommonComponents.ApplicationSupport;
    using CalroVex.CommonComponents.InstrumentAR.Interfaces;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using CalroVex.Common.General;
    using CalroVex.Rheology.AR.InstrumentARUI;

    /// <summary>
    /// Gap control panel
    /// </summary>
    public partial class GapPanel : ArControlPanelBase
        {

        /// <summary>
        /// The factory key.
        /// </summary>
        public new const string KeyStr = "GapPanel";

        /// <summary>
        /// The _gap control.
        /// </summary>
        private readonly IArGapControl _gapControl;
        /// <summary>
        /// Replaced on each click of the zero gap toolstrip button and set back to null when the
        /// handler reports Undefined, so every reader must check it for null.
        /// </summary>
        private IZeroGapHandler _zeroGapHandler;
        /// <summary>
        /// Read once from the instrument's AutoTrim capability in the instrument constructor. It
        /// stays false with the parameterless constructor, so the trimmer buttons are never enabled
        /// on that path.
        /// </summary>
        private readonly bool _supportAutoTrim;
        /// <summary>
        /// The last state received from the zero-gap handler; ZeroGapStateChanged writes it and
        /// then switches on it.
        /// </summary>
        private GapStatus _status = GapStatus.Undefined;
        /// <summary>
        /// These controls are created and laid out by InitializeComponent; several are only given
        /// resources there and never placed in a container.
        /// </summary>
        private System.Windows.Forms.Panel mainPanel;
        private Panel panelSetGap;
        private Button buttonGoToGap;
        private Button button2;
        private TextBox textBox5;
        private Label label6;
        private TextBox textBox6;
        private Label label7;
        private TextBox textBox7;
        private Label label8;
        private TextBox textBox8;
        private Label label9;
        private ComboBox comboBox2;
        private Label label10;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private CheckBox checkBox1;
        private TextBox LinkControlSetGap_E;
        private Label label1;
        private Label Link_ControlSetGap_U;
        private ToolStripContainer toolStripContainer1;
        private ToolStripNoDrag toolStrip1;
        private ToolStripButton stopHeadButton;
        private ToolStripButton goToGeometryGapButton;
        private ToolStripButton raiseHeadButton;
        private ToolStripButton zeroGapButton;
        private ToolStripButton headUpButton;
        private ToolStripButton headDownButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton zeroNormalForceButton;
        private ToolStripButton OptionButton;
        private GroupBox zeroGapGroupBox;
        private ToolStripSeparator toolStripSeparator2;
        private Button buttonCancel;
        private Button buttonZeroGapStart;
        private Label statusLabel;
        private ToolStripButton goToTrimGapButton;
        private Label Link_SampleCompressionMode_E;
        private Label label2;
        private ToolStripButton forceZeroGapButton;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel gapValuePanel;
        private FlowLayoutPanel closureProfilePanel;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton TrimmerOffButton;
        private ToolStripButton TrimmerUpButton;
        private ToolStripButton TrimmerDownButton;
        private Label AutoTrimWarningLabel;

        /// <summary>
        /// Used with the application-wide BeginInvokeForUI so GapMovingStateChanged runs on the UI
        /// thread.
        /// </summary>
        private delegate void GapMovingStateChangedDelegate();

        /// <summary>
        /// Carries the new GapStatus through Control.BeginInvoke to ZeroGapStateChanged.
        /// </summary>
        private delegate void GapStateChangedDelegate(GapStatus state);

        protected delegate void MultipleEventsDelegate(object sender, MultipleEventArgs e);

        /// <summary>
        /// Initializes a new instance of the <see cref="GapPanel"/> class.
        /// </summary>
        public GapPanel(IInstrumentAr instrument)
            : base(KeyStr, instrument)
        {
            this.ImageName = "ConeAndPlate";
            this.Title = Resources.GapControlPanelTitle;
            // The gap controller is captured before InitializeComponent so the event handlers
            // wired by the designer always find it set.
            this._gapControl = this.InstrumentControllers.GapControl;
            this._supportAutoTrim = instrument.Supports(InstrumentCapability.AutoTrim);

            // Builds every child control and hooks up the click, mouse and key handlers defined
            // below.
            this.InitializeComponent();

            // The designer only creates a components container when it needs one, so one is made
            // here for the panel helper.
            if (this.components == null)
            {
                this.components = new System.ComponentModel.Container();
            }

            // The cast that follows requires the helper built here to be a
            // CScalarFormControlHelper, and it limits the limits it handles to the gap limit
            // alone.
            this.InitializePanelHelper(instrument, this.Components);

            ((CScalarFormControlHelper)this.panelHelper).LimitsIdsToHandle = new List<Guid>
                                     {
                                         RheologyLimitID.Gap
                                     };

            // The oven-state subscription is removed in Disconnect, while the scalar and option
            // subscriptions made below are removed in DisposeMain.
            this.InstrumentControllers.RequiredControl.OvenStateChanged += this.RequiredControlOvenStateChanged;
            this.InstrumentControllers.RequiredControl.Scalars[RheologyScalarIds.AutoTrimmerOperatingState].SuperValueChanged += this.AutoTrimmerOperatingState_SuperValueChanged;
            // The three trimmer buttons are shown only on instruments that report the AutoTrim
            // capability.
            this.TrimmerDownButton.Visible = this._supportAutoTrim;
            this.TrimmerOffButton.Visible = this._supportAutoTrim;
            this.TrimmerUpButton.Visible = this._supportAutoTrim;
            // Sets the initial trimmer button state before any command-state change event has
            // arrived.
            this.EnableOrDisableAutoTrimButtons();
            this.InstrumentControllers.RequiredControl.Scalars[RheologyScalarIds.AutoTrimmerCommandState].SuperValueChanged += this.AutoTrimmerCommandState_SuperValueChanged;
            this.InstrumentOptions.ExperimentOptions.GetScalarPool().Events.OnChanged += OptionsChanged;
            this._gapControl.Scalars[RheologyScalarIds.ControlGapState].SuperValueChanged += this.GapPanelStateValueChanged;
            // Replaces the designer Tag with a command that carries a parameter, which
            // OnOptionsClick passes on inside a MenuItemWrapper.
            this.OptionButton.Tag = "ToolsOptions" + MenuItemWrapper.ParameterSeperator + "ArGapOptions";

            this.statusLabel.Text = string.Empty;
            // This is the starting visibility only; ZeroGapStateChanged later shows the start
            // button whenever the handler waits for user head movement.
            this.buttonZeroGapStart.Visible = instrument.Supports(InstrumentCapability.ZeroGapButtonPressGap);
            // Sets the warning label from the current trimmer states so it is correct before any
            // state change event.
            this.UpdateAutoTrimWarningMessageLabel(this.InstrumentControllers.RequiredControl.AutoTrimmerOperatingState, this.InstrumentControllers.RequiredControl.AutoTrimmerCommandState);
        }

        /// <summary>
        /// May be raised on any thread. Off the UI thread, both states are read now and captured in
        /// the queued action, so the label shows the states as they were when the event fired.
        /// </summary>
        private void AutoTrimmerOperatingState_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                AutoTrimmer.OperatingState autoTrimmerOperatingState = this.InstrumentControllers.RequiredControl.AutoTrimmerOperatingState;
                AutoTrimmer.CommandState autoTrimmerCommandState = this.InstrumentControllers.RequiredControl.AutoTrimmerCommandState;
                UIOperationQueue.Enqueue(() => this.UpdateAutoTrimOnOperatingStateChange(autoTrimmerOperatingState, autoTrimmerCommandState));
            }
            else
            {
                this.UpdateAutoTrimOnOperatingStateChange(this.InstrumentControllers.RequiredControl.AutoTrimmerOperatingState, this.InstrumentControllers.RequiredControl.AutoTrimmerCommandState);
            }
        }

        /// <summary>
        /// The operating state affects only the warning label, not the button enabling.
        /// </summary>
        private void UpdateAutoTrimOnOperatingStateChange(AutoTrimmer.OperatingState autoTrimmerOperatingState, AutoTrimmer.CommandState autoTrimmerCommandState)
        {
            this.UpdateAutoTrimWarningMessageLabel(autoTrimmerOperatingState, autoTrimmerCommandState);
        }

        /// <summary>
        /// The label shows only when a trimmer is installed and the zero-gap group box is hidden.
        /// An error takes priority, then a command state of None, then the lowered idle state. For
        /// example, an installed trimmer with no error, command None and operating state
        /// IdleLowered shows the off warning, not the down warning.
        /// </summary>
        private void UpdateAutoTrimWarningMessageLabel(AutoTrimmer.OperatingState autoTrimmerOperatingState, AutoTrimmer.CommandState autoTrimmerCommandState)
        {
            if (AutoTrimmer.TrimmerIsInstalled(autoTrimmerCommandState))
            {
                if (!this.zeroGapGroupBox.Visible)
                {
                    if (AutoTrimmer.HasError(autoTrimmerOperatingState))
                    {
                        this.AutoTrimWarningLabel.Text = Resources.AutoTrimmerErrorWarningLabel;
                    }
                    else if (autoTrimmerCommandState == AutoTrimmer.CommandState.None)
                    {
                        this.AutoTrimWarningLabel.Text = Resources.AutoTrimmerOffWarningLabel;
                    }
                    else if (autoTrimmerOperatingState == AutoTrimmer.OperatingState.IdleLowered)
                    {
                        this.AutoTrimWarningLabel.Text = Resources.AutoTrimmerDownWarningLabel;
                    }
                    else
                    {
                        this.AutoTrimWarningLabel.Text = string.Empty;
                    }

                    if (!string.IsNullOrWhiteSpace(this.AutoTrimWarningLabel.Text))
                    {
                        // The label is moved onto the group box's position, so the two take turns
                        // in the same spot and are never visible together.
                        this.AutoTrimWarningLabel.Location = this.zeroGapGroupBox.Location;
                    }

                    this.AutoTrimWarningLabel.Visible = !string.IsNullOrWhiteSpace(this.AutoTrimWarningLabel.Text);
                }
                else
                {
                    // While a zero gap is shown the text is cleared. The Undefined case in
                    // ZeroGapStateChanged then finds no text to show, so the label comes back only
                    // with the next trimmer state change.
                    this.AutoTrimWarningLabel.Text = string.Empty;
                    this.AutoTrimWarningLabel.Visible = false;
                }
            }
            else
            {
                // With no trimmer installed there is nothing to warn about, so the label is
                // cleared and hidden.
                this.AutoTrimWarningLabel.Text = string.Empty;
                this.AutoTrimWarningLabel.Visible = false;
            }
        }

        /// <summary>
        /// Same thread handling as the operating-state handler, but the command state also decides
        /// whether the trimmer buttons are enabled.
        /// </summary>
        private void AutoTrimmerCommandState_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                AutoTrimmer.OperatingState autoTrimmerOperatingState = this.InstrumentControllers.RequiredControl.AutoTrimmerOperatingState;
                AutoTrimmer.CommandState autoTrimmerCommandState = this.InstrumentControllers.RequiredControl.AutoTrimmerCommandState;
                UIOperationQueue.Enqueue(() => this.UpdateAutoTrimOnCommandStateChange(autoTrimmerOperatingState, autoTrimmerCommandState));
            }
            else
            {
                this.UpdateAutoTrimOnCommandStateChange(this.InstrumentControllers.RequiredControl.AutoTrimmerOperatingState, this.InstrumentControllers.RequiredControl.AutoTrimmerCommandState);
            }
        }

        private void UpdateAutoTrimOnCommandStateChange(AutoTrimmer.OperatingState autoTrimmerOperatingState, AutoTrimmer.CommandState autoTrimmerCommandState)
        {
            this.UpdateAutoTrimWarningMessageLabel(autoTrimmerOperatingState, autoTrimmerCommandState);
            // Buttons are enabled or disabled from the command state that has just changed.
            this.EnableOrDisableAutoTrimButtons();
        }

        /// <summary>
        /// Writes Enabled only when it differs from the current value, so repeated refreshes do not
        /// set it again and again.
        /// </summary>
        private void SetButtonEnabled(ToolStripButton button, bool enabled)
        {
            if (button.Enabled != enabled)
            {
                button.Enabled = enabled;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GapPanel"/> class.
        /// </summary>
        public GapPanel() : base(KeyStr)
        {
            // Builds the panel without an instrument: _gapControl stays null and no events are
            // subscribed. The null checks in EnableControls, GapPanelLoad, Disconnect and
            // DisposeMain cover this case.
            this.ImageName = "ConeAndPlate";
            this.Title = Resources.GapControlPanelTitle;

            this.InitializeComponent();
        }

        /// <summary>
        /// Returns the form on which the controls are placed that is being controlled by the help utility
        /// </summary>
        protected override Control MasterForm
        {
            // Gives the base class the content panel inside the toolstrip container, not the panel
            // itself.
            get
            {
                return this.mainPanel;
            }
        }

        /// <summary>
        /// The active head button.
        /// </summary>
        private object ActiveHeadButton { get; set; }

        /// <summary>
        /// Gets a value indicating whether is entered gap valid.
        /// </summary>
        private bool IsEnteredGapValid
        {
            // An entry is valid when the error provider holds no error text for the gap text box.
            // GapButtonClicked checks this before sending GoTo.
            get
            {
                return string.IsNullOrEmpty(this.errorProvider.GetError(this.LinkControlSetGap_E));
            }
        }

        /// <summary>
        /// Disposes the panel
        /// </summary>
        /// <param name="disposing">
        /// true if resources should be disposed
        /// </param>
        protected override void DisposeMain(bool disposing)
        {
            // Called from the designer Dispose after the components container is disposed and
            // before base.Dispose.
            if (disposing)
            {   
                // The handler is disposed only if it implements IDisposable; it may already be
                // null after a finished zero gap.
                if (this._zeroGapHandler is IDisposable)
                {
                    ((IDisposable)this._zeroGapHandler).Dispose();
                }

                // Without an instrument nothing was subscribed, so there is nothing to detach.
                if (this.Instrument != null)
                {
                    this.InstrumentControllers.RequiredControl.Scalars[RheologyScalarIds.AutoTrimmerOperatingState].SuperValueChanged -= this.AutoTrimmerOperatingState_SuperValueChanged;
                    this.InstrumentControllers.RequiredControl.Scalars[RheologyScalarIds.AutoTrimmerCommandState].SuperValueChanged -= this.AutoTrimmerCommandState_SuperValueChanged;

                    // Each link in the options chain is checked for null before the handler is
                    // removed.
                    var instrumentOptions = this.InstrumentOptions.ExperimentOptions;
                    if (instrumentOptions != null)
                    {
                        var options = instrumentOptions.GetScalarPool();
                        if (options != null)
                        {
                            options.Events.OnChanged -= OptionsChanged;
                        }
                    }

                    if (this._gapControl != null)
                    {
                        // Indexing Scalars needs the bucket to contain the gap state id, so it is
                        // checked first.
                        if (this._gapControl.Bucket != null && this._gapControl.Bucket.Contains(RheologyScalarIds.ControlGapState))
                        {
                            this._gapControl.Scalars[RheologyScalarIds.ControlGapState].SuperValueChanged -= this.GapPanelStateValueChanged;
                        }
                    }
                }
            }

            base.DisposeMain(disposing);
        }

        /// <summary>
        /// Disconnects the panel
        /// </summary>
        protected override void Disconnect()
        {
            // Pairs with GapPanelLoad: the refresh started there is stopped here, and the
            // oven-state subscription from the constructor is removed.
            base.Disconnect();

            if (this.Instrument != null)
            {
                this.InstrumentControllers.RequiredControl.OvenStateChanged -= this.RequiredControlOvenStateChanged;
                if (this._gapControl != null)
                {
                    this._gapControl.StopRefresh();
                }
            }
        }

        /// <summary>
        /// The base class calls this to refresh control state; it simply re-runs the full enable
        /// calculation.
        /// </summary>
        protected override void UpdateControlsState()
        {
            this.EnableControls();
        }

        /// <summary>
        /// Centers horizontally using integer division. A parent 175 wide and a control 75 wide
        /// gives x = (175 - 75) / 2 = 50. The vertical position is left unchanged, and a null
        /// parent does nothing.
        /// </summary>
        private static void CenterControlInX(Control control, Control parent)
        {
            if (parent != null)
            {
                int x = (parent.Width - control.Width) / 2;
                control.Left = x;
            }
        }

        /// <summary>
        /// Starts the command.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        private void StartCommand(object sender)
        {
            // Turns the sender's Tag into a command, for example "Up" or "Down" from the head
            // buttons. A sender with no Tag, or one that is neither a Button nor a ToolStripItem,
            // sends nothing.
            GapControlCommand command;

            if ((sender as Button) is Button senderButton && senderButton.Tag != null)
            {
                command = ArGapControlHelper.GetCommandFromTag(senderButton.Tag.ToString());
            }
            else if ((sender as ToolStripItem) is ToolStripItem senderItem)
            {
                if (senderItem.Tag != null)
                {
                    command = ArGapControlHelper.GetCommandFromTag(senderItem.Tag.ToString());
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }

            this._gapControl.DoCommand(command);
        }

        /// <summary>
        /// Ends the command.
        /// </summary>
        private void EndCommand()
        {
            // Always sends Stop, whichever head button started the movement.
            this._gapControl.DoCommand(GapControlCommand.Stop);
        }

        /// <summary>
        /// The button simple auto zero gap click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ButtonZeroGapClick(object sender, EventArgs e)
        {
            // The handler is looked up by name on every click and replaces any earlier reference;
            // a null result does nothing.
            var co = this.Instrument.GetHandler("ARZeroGap") as IZeroGapHandler;
            this._zeroGapHandler = co;
            if (this._zeroGapHandler != null)
            {
                // If the handler's prompt returns false, the zero gap is not started.
                if (this._zeroGapHandler.PromptBeforeZeroGap())
                {
                    this._zeroGapHandler.AllowUserHeadMovement = true;
                    // Without a wizard the panel hosts the process itself: the group box shows its
                    // status and its Start and Cancel buttons.
                    if (!this._zeroGapHandler.RequiresWizard)
                    {
                        // The handler is told never to raise the head on this path.
                        this._zeroGapHandler.RaiseHeadAction = ZeroGapRaiseHeadAction.NeverRaiseHead;
                        // When Start is hidden, Cancel is the only button, so it is centered in
                        // the group box.
                        if (!this.buttonZeroGapStart.Visible)
                        {
                            CenterControlInX(this.buttonCancel, this.zeroGapGroupBox);
                        }

                        // The warning label shares the group box's position, so it is hidden
                        // before the box is shown.
                        this.AutoTrimWarningLabel.Visible = false;
                        this.zeroGapGroupBox.Visible = true;
                        // The subscription comes before Perform so the first state change is not
                        // missed; the Undefined case in ZeroGapStateChanged removes it.
                        this._zeroGapHandler.GapStateChanged += this.HandlerGapStateChanged;
                        this._zeroGapHandler.Perform();
                    }
                    else
                    {
                        // On the wizard path there is no subscription and the group box stays
                        // hidden.
                        this._zeroGapHandler.Perform();
                    }
                }
            }
        }

        /// <summary>
        /// The panel load.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void GapPanelLoad(object sender, EventArgs e)
        {
            // Enabled states are set first, then the controller refresh starts; Disconnect stops
            // it.
            this.EnableControls();

            if (this._gapControl != null)
            {
                this._gapControl.StartRefresh();
            }
        }

        /// <summary>
        /// Sets Read-Only state for all Controls
        /// </summary>
        private void EnableControls()
        {
            // Every flag starts false, so an offline instrument, a missing gap controller or a
            // false GetState result leaves all movement buttons disabled.
            try
            {
                bool enableButtonHeadDown = false;
                bool enableButtonStopHead = false;
                bool enableButtonHeadUp = false;
                bool enableButtonRaiseHead = false;
                bool isGapControllerComputedLimitsValid = false;
                bool allowTakeZeroGap = false;

                bool moveToGapAllowed = false;

                // Only the master instance may move the head; this flag is part of every movement
                // permission below.
                bool isMaster = this.Instrument != null && this.Instrument.IsMaster;

                if (this.Instrument != null && this._gapControl != null && this.Instrument.IsOnline)
                {
                    HeadMovingState headState;
                    bool isZeroGapPending;
                    // When GetState returns false, the output values are not used and the defaults
                    // above stay.
                    if (this._gapControl.GetState(out headState, 
                                                  out isZeroGapPending,
                                                  out isGapControllerComputedLimitsValid, 
                                                  out enableButtonHeadUp, out enableButtonRaiseHead, out allowTakeZeroGap))
                    {
                        // Flag tests on the head state: stopping is allowed while moving up, and
                        // any movement blocks the go-to commands.
                        bool enableHeadStop = (headState & HeadMovingState.HeadMovingUp) != 0;
                        bool isHeadMoving = (headState & HeadMovingState.HeadMoving) != 0;
                        // Busy or running blocks control only if the controllers do not allow gap
                        // controls while busy.
                        bool isBusy = (this.Instrument.IsBusy || this.Instrument.IsRunning) && !this.InstrumentControllers.EnableGapControlsIfBusy;
                        bool isControllingNormalForce = ArGapControlHelper.IsControlNormalForceActive(ArGapControlHelper.GetGapMonitorValue(this.Instrument));

                        // Going to a gap needs every condition at once: master, no pending zero
                        // gap, not busy, head still, no normal-force control, and the controller
                        // allowing a zero gap.
                        moveToGapAllowed = (isMaster && !isZeroGapPending && !isBusy && !isHeadMoving && !isControllingNormalForce) && allowTakeZeroGap;

                        enableButtonStopHead = isMaster && !isZeroGapPending && !isBusy;

                        // Because && binds tighter than ||, head down needs master and no
                        // normal-force control, plus one of three things: a pending zero gap whose
                        // handler is InstrumentActive and allows user movement, not busy with the
                        // head still, or the head moving up. So while a zero gap waits for the
                        // user, being busy does not block it.
                        enableButtonHeadDown = isMaster && (isZeroGapPending && this._zeroGapHandler != null && this._zeroGapHandler.GapState == GapStatus.InstrumentActive && this._zeroGapHandler.AllowUserHeadMovement || (!isBusy && !isHeadMoving) || enableHeadStop) && !isControllingNormalForce;
                    }
                }

                // If head down has become disabled while a head button is held, Stop is sent so
                // the head does not keep moving.
                if (!enableButtonHeadDown)
                {
                    this.StopHeadIfButtonActive();
                }

                this.stopHeadButton.Enabled = enableButtonStopHead;

                this.goToGeometryGapButton.Enabled = moveToGapAllowed;
                // Going to the trim gap also needs the controller's computed limits to be valid.
                this.goToTrimGapButton.Enabled = moveToGapAllowed && isGapControllerComputedLimitsValid;
                this.headDownButton.Enabled = enableButtonHeadDown;

                this.panelSetGap.Enabled = moveToGapAllowed;
                // The set-gap entry and its button are shown only when the controller allows a
                // zero gap.
                this.tableLayoutPanel1.Visible = allowTakeZeroGap;

                this.buttonGoToGap.Enabled = moveToGapAllowed;

                this.zeroNormalForceButton.Enabled = moveToGapAllowed && this.Instrument.Supports(InstrumentCapability.NormalForceControl);
                // Visibility depends only on the capability, while enabling also needs
                // moveToGapAllowed.
                this.zeroNormalForceButton.Visible = this.Instrument != null && this.Instrument.Supports(InstrumentCapability.NormalForceControl);
                this.forceZeroGapButton.Enabled = moveToGapAllowed;

                //disable force zero gap if the zero gap on site accessory is present and enabled
                if (this.Instrument is IArInstrumentAccessories arInstrumentAccessories)
                {
                    // An enabled zero-gap-on-site accessory turns off force zero gap; a disabled
                    // or absent one leaves the earlier result.
                    var onsite = arInstrumentAccessories.GetAccessories().FirstOrDefault(x => x.AccessoryType == ArAccessoryType.ZeroGapOnSite);
                    if (onsite != null)
                    {
                        this.forceZeroGapButton.Enabled = this.forceZeroGapButton.Enabled && !onsite.Enabled;
                    }
                }

                // Zero gap is allowed only when the current geometry has no calibration interface
                // or reports the Normal zero-gap style.
                var arGeometryCalibration = this.Instrument != null ? (InstrumentGeometry.CurrentGeometry as IArGeometryCalibration) : null;
                if (arGeometryCalibration == null || arGeometryCalibration.AllowZeroGap == ZeroGapStyle.Normal)
                {
                    this.zeroGapButton.Enabled = moveToGapAllowed;
                }
                else
                {
                    this.zeroGapButton.Enabled = false;
                }
                // Head up needs everything head down needs, plus the controller's head-up flag.
                this.headUpButton.Enabled = enableButtonHeadDown && enableButtonHeadUp;
                this.raiseHeadButton.Enabled = moveToGapAllowed && enableButtonRaiseHead;

                this.EnableOrDisableAutoTrimButtons();
            }
            catch (Exception ex)
            {
                // Exceptions are reported without a dialog, so a failure here does not escape the
                // event handler that called it.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 37000, Resources.GapPanelEnableFailed, ex, false);
            }
        }

        /// <summary>
        /// Change require control oven state.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// Oven state event arguments
        /// </param>
        private void RequiredControlOvenStateChanged(object sender, OvenStateEventArgs e)
        {
            // Oven state changes can affect head movement, so all enable states are worked out
            // again.
            this.EnableControls();
        }

        /// <summary>
        /// Updates the enabled state of the panel when the control 
        /// panel state changes.
        /// </summary>
        /// <param name="sender">
        /// The sender sender.
        /// </param>
        /// <param name="e">
        /// The e e.
        /// </param>
        private void GapPanelStateValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            // Scalar changes may come from a non-UI thread, so the work goes through the
            // thread-safe wrapper.
            this.ThreadSafeGapStateChanged();
        }

        /// <summary>
        /// Makes lower level thread safe call.
        /// </summary>
        private void ThreadSafeGapStateChanged()
        {
            // Uses the application-wide UI check and an asynchronous BeginInvoke, so
            // EnableControls runs later on the UI thread.
            if (CalroVex.Utils.MainApp.App.InvokeRequiredForUI)
            {
                CalroVex.Utils.MainApp.App.BeginInvokeForUI(new GapMovingStateChangedDelegate(this.GapMovingStateChanged), new object[0]);
            }
            else
            {
                this.GapMovingStateChanged();
            }
        }

        /// <summary>
        /// Updates the enabled state of the panel when the control 
        /// panel state changes.
        /// </summary>
        private void GapMovingStateChanged()
        {
            this.EnableControls();
        }

        /// <summary>
        /// The gap button pressed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void GapButtonClicked(object sender, EventArgs e)
        {
            // Shared by the Go button (Tag "SetGap") and several toolstrip buttons. Only Button
            // senders are validated, and only for GoTo; an invalid gap entry means no command is
            // sent.
            GapControlCommand command;
            bool inputValid = true;

            if ((sender as Button) is Button senderButton && senderButton.Tag != null)
            {
                command = ArGapControlHelper.GetCommandFromTag(senderButton.Tag.ToString());

                switch (command)
                {
                    case GapControlCommand.GoTo:
                        if (!this.IsEnteredGapValid)
                        {
                            inputValid = false;
                        }

                        break;
                }
            }
            else if ((sender as ToolStripItem) is ToolStripItem senderItem && senderItem.Tag != null)
            {
                command = ArGapControlHelper.GetCommandFromTag(senderItem.Tag.ToString());
            }
            else
            {
                return;
            }

            if (inputValid)
            {
                this._gapControl.DoCommand(command);
            }
        }

        /// <summary>
        /// Handles motor button click event
        /// Calls motor controller
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MotorButtonClicked(object sender, EventArgs e)
        {
            // The Tag is read through the motor helper, so the command goes to the motor
            // controller rather than the gap controller.
            MotorControlCommand command;

            if ((sender as Button) is Button senderButton && senderButton.Tag != null)
            {
                command = ArMotorControlHelper.GetCommandFromTag(senderButton.Tag.ToString());
            }
            else if ((sender as ToolStripItem) is ToolStripItem senderItem && senderItem.Tag != null)
            {
                command = ArMotorControlHelper.GetCommandFromTag(senderItem.Tag.ToString());
            }
            else
            {
                return;
            }

            this.InstrumentControllers.MotorControl.DoCommand(command);
        }

        /// <summary>
        /// The head button mouse down.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void HeadButtonMouseDown(object sender, MouseEventArgs e)
        {
            // Remembers which button is held so leaving it, or losing head-down permission, can
            // stop the head.
            this.ActiveHeadButton = sender;
            this.StartCommand(sender);
        }

        /// <summary>
        /// The head button mouse up.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void HeadButtonMouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the mouse always sends Stop, even if leaving the button already stopped
            // the head.
            this.ActiveHeadButton = null;
            this.EndCommand();
        }

        /// <summary>
        /// The head button mouse leave.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void HeadButtonMouseLeave(object sender, EventArgs e)
        {
            // Leaving stops the head only while a button is still held; leaving after mouse up
            // does nothing.
            this.StopHeadIfButtonActive();
        }

        /// <summary>
        /// Stops head if button active.
        /// </summary>
        private void StopHeadIfButtonActive()
        {
            // Clearing the field first means a second call will not send another Stop.
            if (this.ActiveHeadButton != null)
            {
                this.ActiveHeadButton = null;
                this.EndCommand();
            }
        }

        /// <summary>
        /// Called when [control set gap e key press].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs" /> instance containing the event data.</param>
        private void ControlSetGapEKeyPress(object sender, KeyPressEventArgs e)
        {
            // Pressing Enter in the gap box sends GoTo.
            this.OnKeyPressed(sender as TextBox, e, GapControlCommand.GoTo);
        }

        /// <summary>
        /// Called when [key pressed].
        /// </summary>
        /// <param name="valueBox">The value box.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs" /> instance containing the event data.</param>
        /// <param name="command">The command.</param>
        private void OnKeyPressed(Control valueBox, KeyPressEventArgs e, GapControlCommand command)
        {
            // Only a carriage return acts; other keys pass through. The command goes out only if
            // the helper accepts the entered value, and only then is the key marked handled.
            if (e.KeyChar == '\r')
            {
                if (this.panelHelper.ControlToData(valueBox))
                {
                    this._gapControl.DoCommand(command);
                    e.Handled = true;
                }
            }
        }

        private void OnOptionsClick(object sender, EventArgs e)
        {
            // The Tag set in the constructor carries the options page parameter through the
            // wrapper to the command handler.
            ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemWrapper(sender));
        }

        /// <summary>
        /// Called when [gap state changed].
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event information to send to registered event handlers.</param>
        private void HandlerGapStateChanged(object sender, ZeroGapEventArgs e)
        {
            // Uses this control's BeginInvoke and passes the state taken from the event arguments,
            // so the update uses the state as it was when the event fired.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new GapStateChangedDelegate(this.ZeroGapStateChanged), e.GapState);
            }
            else
            {
                this.ZeroGapStateChanged(e.GapState);
            }
        }

        /// <summary>
        /// Zero gaps the state changed.
        /// </summary>
        private void ZeroGapStateChanged(GapStatus newState)
        {
            // Enable states are refreshed before anything else, so buttons match the new state.
            this._status = newState;
            this.EnableControls();

            string text = string.Empty;
            switch (this._status)
            {
                // Undefined ends the process: the group box is hidden, the warning comes back if
                // it has text, the handler is detached, and an error is shown unless the handler
                // reports no error or a user abort. Then the handler is released.
                case GapStatus.Undefined:
                    this.zeroGapGroupBox.Visible = false;
                    if (!string.IsNullOrWhiteSpace(this.AutoTrimWarningLabel.Text))
                    {
                        this.AutoTrimWarningLabel.Visible = true;
                    }

                    this._zeroGapHandler.GapStateChanged -= this.HandlerGapStateChanged;
                    if (!this._zeroGapHandler.FailReason.IsNoError && !this._zeroGapHandler.FailReason.IsUserAborted)
                    {
                        TAMessageBox.Show(this, Resources.ZeroGapTitle, this._zeroGapHandler.FailReason.DisplayText, MessageBoxIcon.Error);
                    }

                    this._zeroGapHandler = null;
                    break;
                case GapStatus.InstrumentActive:
                    // The head-control prompt appears only while the handler waits for the user to
                    // move the head.
                    if (this._zeroGapHandler != null && this._zeroGapHandler.GapState == GapStatus.InstrumentActive && this._zeroGapHandler.AllowUserHeadMovement)
                    {
                        text = Resources.PromptHeadControlZeroGap;
                    }

                    break;
                case GapStatus.ZeroGapping:
                    if (this._zeroGapHandler != null)
                    {
                        // The handler's own prompt is preferred; an empty or null prompt falls
                        // back to the generic in-progress text.
                        text = string.IsNullOrEmpty(this._zeroGapHandler.TextPrompt) ? Resources.GapZeroInProgress : this._zeroGapHandler.TextPrompt;
                    }
                    else
                    {
                        text = Resources.GapZeroInProgress;
                    }

                    break;
                case GapStatus.PromptRaiseHead:
                    // A yes/no question; the lambda gives the message box its default result, and
                    // the answer is passed back to the handler.
                    DialogResult res = TAMessageBox.Show(this,
                                                         Resources.ZeroGapTitle,
                                                         Resources.ZeroGapPromptRaiseHead,
                                                         MessageBoxButtons.YesNo,
                                                         MessageBoxIcon.None,
                                                         () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_ControlPanels_GapPanel_ZeroGapPromptRaiseHead());
                    this._zeroGapHandler.PromptRaiseHeadComplete(res == DialogResult.Yes);
                    break;
                case GapStatus.ControllerActive:
                    // Here the head cannot be raised, so the user is told and the handler gets a
                    // negative answer.
                    TAMessageBox.Show(this, Resources.ZeroGapTitle, Resources.ZeroGapCannotRaiseHead, MessageBoxIcon.None);
                    this._zeroGapHandler.PromptRaiseHeadComplete(false);
                    break;
                case GapStatus.ErrorWaiting:
                    // This state leaves the status text empty.
                    break;
            }

            // States that set no text clear the status label.
            this.statusLabel.Text = text;
            // Start shows only while the handler waits for user head movement. After Undefined the
            // handler is null, so Start is hidden and Cancel disabled.
            this.buttonZeroGapStart.Visible = this._zeroGapHandler != null && this._zeroGapHandler.GapState == GapStatus.InstrumentActive && this._zeroGapHandler.AllowUserHeadMovement;
            this.buttonZeroGapStart.Enabled = this.buttonZeroGapStart.Visible;
            this.buttonCancel.Enabled = this._zeroGapHandler != null && this._zeroGapHandler.GapState != GapStatus.Undefined;
        }

        private void ButtonZeroGapStartClick(object sender, EventArgs e)
        {
            // Needs a handler; ZeroGapStateChanged enables Start only while one is held.
            this._zeroGapHandler.UserMovementComplete();
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            // Needs a handler; ZeroGapStateChanged enables Cancel only while a handler is held and
            // its state is not Undefined.
            this._zeroGapHandler.Cancel();
        }

        private static void OptionsChanged(object sender, MultipleEventArgs e)
        {
            bool showLimitDependency = false;
            // Scans the changed scalars and stops at the first one that is the sample compression
            // mode.
            foreach (SingleEventArgs args in e)
            {
                Guid scalarID = ScalarEventHelper.GetScalarIdFromEventArgs(args);
                if (scalarID == ARScalarIds.SampleCompressionMode)
                {
                    showLimitDependency = true;
                    break;
                }
            }

            if (showLimitDependency)
            {
            }
        }

        private void TrimmerOffButton_Click(object sender, EventArgs e)
        {
            // Each trimmer button sends its fixed command straight to the gap controller, with no
            // Tag lookup.
            this._gapControl.DoCommand(GapControlCommand.TrimmerOff);
        }

        private void TrimmerUpButton_Click(object sender, EventArgs e)
        {
            this._gapControl.DoCommand(GapControlCommand.TrimmerUp);
        }

        private void TrimmerDownButton_Click(object sender, EventArgs e)
        {
            this._gapControl.DoCommand(GapControlCommand.TrimmerDown);
        }

        private void EnableOrDisableAutoTrimButtons()
        {
            // Runs only on the master with AutoTrim support; otherwise the buttons keep their
            // current state. Undefined and NotInstalled disable all three buttons, and any other
            // command state enables them.
            if (this._supportAutoTrim && this.Instrument.IsMaster)
            {
                switch (this.InstrumentControllers.RequiredControl.AutoTrimmerCommandState)
                {
                    case AutoTrimmer.CommandState.Undefined:
                    case AutoTrimmer.CommandState.NotInstalled:
                        this.SetButtonEnabled(this.TrimmerOffButton, false);
                        this.SetButtonEnabled(this.TrimmerDownButton, false);
                        this.SetButtonEnabled(this.TrimmerUpButton, false);
                        break;
                    default:
                        this.SetButtonEnabled(this.TrimmerOffButton, true);
                        this.SetButtonEnabled(this.TrimmerDownButton, true);
                        this.SetButtonEnabled(this.TrimmerUpButton, true);
                        break;
                }
            }
        }
    }
}
