using System;
using System.Diagnostics;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Misc.CustomControls;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;

using CalroVex.CommonComponents.GeneralUI;  //ExtensionMethods



namespace CalroVex.InstrumentARUI.ControlPanels
{
    using CalroVex.CommonComponents.InstrumentAR.Accessories;
    using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
    using static CalroVex.Utils.MainApp;

    /// <summary>Panel for controlling the movement of the motor within the AR</summary>
    public partial class MotorPanel : ArControlPanelBase
    {
        #region construction
        /// <summary>This panel's identifier.</summary>
        public const string KeyStr = "MotorPanel";
        /// <summary>
        /// Holds the four expanders in a fixed order. The constructor and every
        /// ExpandedStateChanged handler pass this same array, so adding an expander means adding it
        /// here as well.
        /// </summary>
        private readonly ControlExpander[] _expanders;

        /// <summary>
        /// This panel's constructor.
        /// </summary>
        public MotorPanel(IInstrumentAr instrument)
            : base(KeyStr, instrument)
        {
            // This subscribes before InitializeComponent through the MotorControl property. That
            // property throws through CheckParameter when the instrument has no motor control, so
            // the panel cannot be built without one. Disconnect removes this handler.
            MotorControl.SpindleLockedChanged += MotorControlSpindleLockedChanged;

            // This runs after the SpindleLockedChanged subscription. If the event fires this
            // early, UpdateClampSpindleToolTip would touch toolStripButtonClampSpindle before it
            // exists.
            InitializeComponent();

            // InitializePanelHelper is handed this container. The designer leaves it null when no
            // component needs one, so it is created here to make sure the helper always gets a
            // container.
            if (components == null)
            {
                // Dispose(bool) disposes this container, so anything the helper adds to it lives
                // only as long as the panel.
                components = new System.ComponentModel.Container();
            }

            //
            // Initialize the microscope if applicable
            //
            InitializeMicroscope();

            // Initializing is set while the helper fills the controls from instrument data.
            // MotorModeSelectedIndexChanged checks it and sends nothing while it is set, so
            // loading the motor mode combo does not echo a SetMotorMode command back to the
            // instrument.
            Initializing = true;
            // This must come after InitializeMicroscope. Microscope is assigned there and is
            // needed later by ShowOrHideCounterRotationControls.
            InitializePanelHelper(instrument, components);
            // Every change after this point, including the first one the user makes, is sent to
            // the instrument.
            Initializing = false;

            // The selector combos and the motor mode combo start 25 wide and may only grow, so the
            // selector column keeps a stable width.
            Link_ArTorqueOrStressEntered_N.FixWidthGrowOnly(25);
            Link_ArVelocityOrShearRateEntered_N.FixWidthGrowOnly(25);
            Link_ArDisplacementOrStrainEntered_N.FixWidthGrowOnly(25);
            Link_ARMotorModeEntered_E.FixWidthGrowOnly(25);

            // Set up the expanders and close them if any are open.
            _expanders = new[] {expanderSetTorque, expanderSetDisplacement, expanderSetVelocity, expanderOptions};
            // All expanders start closed, overriding the designer's ExpandedState = true on each.
            CloseAllExpanders(_expanders);

            // The manual oscillation button is hidden on instruments that do not support
            // oscillation tests. EnableControls only affects visible toolbar buttons, so a hidden
            // button stays unreachable.
            toolStripButtonStartManualOscillation.Visible = instrument.CheckIfSupportsTestType(ProcedureType.Oscillation);
        }

        /// <summary>
        /// Parameterless constructor needed by the IDE.
        /// </summary>
        public MotorPanel ()
        {
            // Designer-only path. There is no instrument, Microscope, panel helper or expander
            // array here, so event handlers that use them must not run on a panel built this way.
            InitializeComponent();
        }
        #endregion

        #region properties
        /// <summary>
        /// The ArControlPanelBase requires us to specify the form used to place the panel state.
        /// </summary>
        protected override Control MasterForm => panelMain;

        /// <summary>
        /// Reads the motor control afresh on every access and throws through CheckParameter when it
        /// is null. Any caller that may run without an instrument has to check Instrument first.
        /// </summary>
        IArMotorControl MotorControl
        {
            // There is no caching. Each access goes through InstrumentControllers, so the panel
            // always acts on the controller that is current.
            get
            {
                var result = InstrumentControllers.MotorControl;
                CheckParameter.ForNull (result);
                return result;
            }
        }

        /// <summary>
        /// The selected microscope accessory, if the instrument has one.
        /// </summary>
        private IMicroscopeAccessory Microscope { get; set; }
        #endregion

        #region methods
        /// <summary>
        /// Called when the instrument is disconnected. <para />
        /// Tell the panel to release its connection with the instrument. Clients should cause this method to be
        /// called in their MainForm.Disconnecting routine. Do not use the delegate routines added to the instrument
        /// such as InstrumentStateChangeDelegate or MethodDataChangeDelegate as they may not be valid after this
        /// routine is called.
        /// </summary>
        protected override void Disconnect()
        {
            // The base class is released first, and only then does the panel stop refreshing and
            // drop its spindle handler.
            base.Disconnect();

            // Without this check, a disconnect with no instrument would throw inside MotorControl.
            if (Instrument != null)
            {
                // This pairs with StartRefresh in MotorPanelLoad.
                MotorControl.StopRefresh();

                // This removes the subscription made in the constructor. The microscope handlers
                // are removed in DisposeMain instead.
                MotorControl.SpindleLockedChanged -= MotorControlSpindleLockedChanged;
            }
        }

        /// <summary>
        /// Tell the control panel to take whatever steps are needed to show the current
        /// state of the instrument in its display. This routine should not send any data 
        /// from the display to the instrument. This is done, usually only by the panel itself, 
        /// when it detect what it "believes" is a user change, and even then, the program could 
        /// choose not to update the instrument.
        /// </summary>
        protected override void UpdateControlsState()
        {
            // Enables or disables the controls before the base class refreshes the display, so the
            // values are drawn into controls already in their final enabled state.
            EnableControls();
            base.UpdateControlsState();
        }

        /// <summary>
        /// Load the panel.
        /// </summary>
        private void MotorPanelLoad(object sender, EventArgs e)
        {
            // The load does nothing when there is no instrument, so no refresh starts and the
            // clamp tooltip keeps its designer text.
            if (Instrument != null)
            {
                //
                // Restore the previous saved settings of the microscope counter rotation ratio
                //
                if (Instrument is IInstrumentScalars instrumentScalars)
                {
                    // Both scalars are written in a single transaction on the control scalars.
                    using (Transaction.On(instrumentScalars.ControlScalars))
                    {
                        //
                        // Take the values from the microscope if it exists
                        //
                        if (Microscope != null)
                        {
                            // Seeds the control scalars from the microscope. This is how the
                            // counter-rotation fields show the microscope's current and entered
                            // ratios when the panel opens.
                            instrumentScalars.ControlScalars[ARScalarIds.ArMicroscopeCounterRotationRatio].SetValue(Microscope.CounterRotationRatio);
                            instrumentScalars.ControlScalars[ARScalarIds.ArMicroscopeCounterRotationRatioEntered].SetValue(Microscope.CounterRotationRatioEntered);
                        }
                    }
                }

                // The order is visibility, then enabled state, then starting the motor refresh,
                // then the tooltip. The tooltip reads MotorControl.SpindleLocked.
                ShowOrHideControls();
                EnableControls();

                MotorControl.StartRefresh();

                UpdateClampSpindleToolTip();
            }
        }

        /// <summary>
        /// Counter Rotation ratio changed, update it locally
        /// </summary>
        private void Microscope_CounterRotationChanged(object sender, CounterRotationEventArgs e)
        {
            // Only the current ratio is copied here. Changes to the entered ratio are ignored by
            // this handler.
            if (e.ScalarId == ARScalarIds.ArMicroscopeCounterRotationRatio)
            {
                //
                // Copy the microscope counter rotation ratio into the control scalars
                //
                if (Instrument is IInstrumentScalars instrumentScalars)
                {
                    using (Transaction.On(instrumentScalars.ControlScalars))
                    {
                        // This handler is only subscribed when Microscope is set, so Microscope is
                        // non-null here.
                        instrumentScalars.ControlScalars[ARScalarIds.ArMicroscopeCounterRotationRatio].SetValue(Microscope.CounterRotationRatio);
                    }
                }
            }
        }

        /// <summary>
        /// Display or hide the torque, velocity and dislacement controls.
        /// </summary>
        private void ShowOrHideControls()
        {
            // All four groups are recalculated, even when only one selector has changed.
            ShowOrHideTorqueControls();
            ShowOrHideVelocityControls();
            ShowOrHideDisplacementControls();
            ShowOrHideCounterRotationControls();
        }

        /// <summary>
        /// Display or hide the torque controls.
        /// </summary>
        private void ShowOrHideTorqueControls()
        {
            // The selected index is cast straight to TorqueIndex, so the order of the combo items
            // must match the enum. With no selection (−1), no value field is visible.
            TorqueIndex torqueIndex = (TorqueIndex)Link_ArTorqueOrStressEntered_N.SelectedIndex;
            Link_ArTorqueEntered_E.Visible = torqueIndex == TorqueIndex.Torque;
            Link_ArTorqueEntered_U.Visible = torqueIndex == TorqueIndex.Torque;
            Link_ArStressEntered_E.Visible = torqueIndex == TorqueIndex.Stress;
            Link_ArStressEntered_U.Visible = torqueIndex == TorqueIndex.Stress;
        }

        /// <summary>
        /// Display or hide the velocity controls.
        /// </summary>
        private void ShowOrHideVelocityControls()
        {
            // The selected index is cast to VelocityIndex, so the item order must match the enum.
            var velocityIndex = (VelocityIndex)Link_ArVelocityOrShearRateEntered_N.SelectedIndex;
            Link_ArVelocityEntered_E.Visible = velocityIndex == VelocityIndex.Velocity;
            Link_ArVelocityEntered_U.Visible = velocityIndex == VelocityIndex.Velocity;
            Link_ArShearRateEntered_E.Visible = velocityIndex == VelocityIndex.ShearRate;
            Link_ArShearRateEntered_U.Visible = velocityIndex == VelocityIndex.ShearRate;
        }

        /// <summary>
        /// Display or hide the displacement controls.
        /// </summary>
        private void ShowOrHideDisplacementControls()
        {
            // There are three items, cast to DisplacementIndex: displacement, strain and strain
            // percent. The item order must match the enum.
            var displacementIndex = (DisplacementIndex)Link_ArDisplacementOrStrainEntered_N.SelectedIndex;
            Link_ArDisplacementEntered_U.Visible = displacementIndex == DisplacementIndex.Displacement;
            Link_ArDisplacementEntered_E.Visible = displacementIndex == DisplacementIndex.Displacement;
            Link_ArStrainEntered_E.Visible = displacementIndex == DisplacementIndex.Stain;
            Link_ArStrainEntered_U.Visible = displacementIndex == DisplacementIndex.Stain;
            Link_ArStrainPercentEntered_E.Visible = displacementIndex == DisplacementIndex.StainPercent;
            Link_ArStrainPercentEntered_U.Visible = displacementIndex == DisplacementIndex.StainPercent;
        }

        /// <summary>
        /// Display or hide the counter rotation controls.
        /// </summary>
        private void ShowOrHideCounterRotationControls()
        {
            // The counter-rotation group stays hidden unless a microscope is present and reports
            // counter rotation as available.
            var visible = false;

            if (Microscope != null)
            {
                visible= Microscope.IsCounterRotationAvailable;
            }

           // This can be reached through BeginInvokeForUI from MicroscopeStatusChanged, so it must
           // touch only UI state.
           counterRotationGroupBox.Visible = visible;
        }

        /// <summary>
        /// Enable or disable controls based on if the user can interact with them (are the Master, etc.)
        /// </summary>
        private void EnableControls()
        {
            // With no instrument, every entry field and button is disabled.
            bool enable = false;
            if (Instrument != null)
            {
                // The panel can be used only by the master client, and only while the instrument
                // is neither busy nor running.
                enable = Instrument.IsMaster && !Instrument.IsBusy && !Instrument.IsRunning;
            }

            // Update the displacement entry group box
            Link_ArDisplacementEntered_E.Enabled = enable;
            // Hidden fields are set too, so whichever field the selector reveals next already has
            // the right enabled state.
            Link_ArStrainEntered_E.Enabled = enable;
            Link_ArStrainPercentEntered_E.Enabled = enable;
            // The go buttons follow the same rule as the fields, so a value can neither be typed
            // nor sent while the panel is locked.
            buttonGoToDisplacement.Enabled = enable;

            // Update the torque entry group box
            Link_ArTorqueEntered_E.Enabled = enable;
            // Same rule as the displacement group.
            Link_ArStressEntered_E.Enabled = enable;
            buttonGoToTorque.Enabled = enable;

            // Update the velocity entery group box
            Link_ArVelocityEntered_E.Enabled = enable;
            // Same rule as the displacement group.
            Link_ArShearRateEntered_E.Enabled = enable;
            buttonGoToVelocity.Enabled = enable;

            // Enable all the visible buttons on the toolbar
            ApplicationHelper.CommandRouter.CheckAllVisibleButtons(toolStrip.Items);

            // Update the Motor Mode
            Link_ARMotorModeEntered_E.Enabled = enable;

            // Update the counter rotation
            Link_ArMicroscopeCounterRotationRatioEntered_E.Enabled = enable;
            // The track bar and the counter-rotation text box share the scalar name and are
            // switched together.
            Link_ArMicroscopeCounterRotationRatioEntered__E.Enabled = enable;
            // This runs even when the counter-rotation group is hidden.
            buttonSetCounterRotation.Enabled = enable;
        }

        /// <summary>
        /// Each expander handler passes its own expander and the shared array to
        /// OnExpandedStateChanged, so the base class can manage the other expanders.
        /// </summary>
        private void SetTorqueExpandedStateChanged(object sender, EventArgs e)
        {
            OnExpandedStateChanged(expanderSetTorque, _expanders);
        }

        /// <summary>
        /// Same as the torque expander.
        /// </summary>
        private void SetVelocityExpandedStateChanged(object sender, EventArgs e)
        {
            OnExpandedStateChanged(expanderSetVelocity, _expanders);
        }

        /// <summary>
        /// Same as the torque expander.
        /// </summary>
        private void SetDisplacementExpandedStateChanged(object sender, EventArgs e)
        {
            OnExpandedStateChanged(expanderSetDisplacement, _expanders);
        }

        /// <summary>
        /// Same as the torque expander.
        /// </summary>
        private void OptionsExpandedStateChanged(object sender, EventArgs e)
        {
            OnExpandedStateChanged(expanderOptions, _expanders);
        }

        /// <summary>
        /// One of the buttons on this screen has been pressed. Send the appropriate
        /// command to the motor.
        /// </summary>
        private void ButtonClicked(object sender, EventArgs e)
        {
            // The command comes from the Tag string set in the designer, such as "SetTorque". A
            // Tag that GetCommandFromTag cannot map makes this handler fail.
            MotorControlCommand command;
            if (sender is Button button && button.Tag != null)
            {
                // A button or toolstrip item with a null Tag sends no command.
                command = button.Tag.ToString().GetCommandFromTag();
            }
            else if (sender is ToolStripItem item && item.Tag != null)
            {
                command = item.Tag.ToString().GetCommandFromTag ();
            }
            else
            {
                // Any other sender type is ignored.
                return;
            }

            Trace.WriteLine("MotorPanel ButtonClicked: " + command.ToString());
            // Buttons send the command without calling ControlToData. Only the Enter key in a text
            // box copies the text into the data first.
            MotorControl.DoCommand(command);
        }

        /// <summary>
        /// The user selected a new motor mode. Update the instrument.
        /// </summary>
        private void MotorModeSelectedIndexChanged(object sender, EventArgs e)
        {
            // Motor mode changes made by the panel helper are not sent back to the instrument.
            if (!Initializing)
            {
                // The selected index is sent as the motor mode argument, so the item order comes
                // from however the helper fills the combo.
                MotorControl.DoCommand(MotorControlCommand.SetMotorMode, Link_ARMotorModeEntered_E.SelectedIndex);
            }
        }

        /// <summary>
        /// Save the selected button states for rapid restoration late.
        /// </summary>
        private static void SaveVariableSettings()
        {
        }

        /// <summary>
        /// Something on the form (torque or stress) has changed, update the instrument. 
        /// </summary>
        private void VariableSwitchSelectedIndexChanged(Control panel)
        {
            // Shows the chosen field first. Focus is set only after that, because a hidden text
            // box cannot take focus.
            ShowOrHideControls();
            SaveVariableSettings();
            // The focus step is skipped when the value panel is hidden, for example when its
            // expander is collapsed.
            if (panel.Visible)
            {
                SetFocusToTextBox(panel);
            }
        }

        /// <summary>
        /// A button on the display has been selected. Update the variable switch displays.
        /// </summary>
        private void DisplacementSwitchSelectedIndexChanged(object sender, EventArgs e)
        {
            VariableSwitchSelectedIndexChanged(panelSetDisplacement);
        }

        private void VelocitySwitchSelectedIndexChanged(object sender, EventArgs e)
        {
            VariableSwitchSelectedIndexChanged(panelSetVelocity);
        }

        private void TorqueSwitchSelectedIndexChanged(object sender, EventArgs e)
        {
            VariableSwitchSelectedIndexChanged(panelSetTorque);
        }

        /// <summary>
        /// A text value for torque or stress has been entered, update the instrument if
        /// the numeric value is valid.
        /// </summary>
        private void TorqueEnteredKeyPress(object sender, KeyPressEventArgs e)
        {
            // Torque and stress both send SetTorque. The value that was entered determines which
            // one applies.
            OnKeyPressed(sender as TextBox, e, MotorControlCommand.SetTorque);
        }

        private void StressEnteredKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPressed(sender as TextBox, e, MotorControlCommand.SetTorque);
        }

        /// <summary>
        /// A text value for velocity or shear rate has been entered, update the instrument if
        /// the numeric value is valid.
        /// </summary>
        private void VelocityEnteredKeyPress(object sender, KeyPressEventArgs e)
        {
            // Velocity and shear rate both send SetVelocity.
            OnKeyPressed(sender as TextBox, e, MotorControlCommand.SetVelocity);
        }

        private void ShearRateEnteredKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPressed(sender as TextBox, e, MotorControlCommand.SetVelocity);
        }

        /// <summary>
        /// A text value for displacement, strain, etc. has been entered, update the 
        /// instrument if the numeric value is valid.
        /// </summary>
        private void DisplacementEnteredKeyPress(object sender, KeyPressEventArgs e)
        {
            // Displacement, strain and strain percent all send SetDisplacement.
            OnKeyPressed(sender as TextBox, e, MotorControlCommand.SetDisplacement);
        }

        private void StrainEnteredKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPressed(sender as TextBox, e, MotorControlCommand.SetDisplacement);
        }

        private void StrainPercentEnteredKeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPressed(sender as TextBox, e, MotorControlCommand.SetDisplacement);
        }

        /// <summary>
        /// Only Enter does anything. Other keys go through to the text box unchanged.
        /// </summary>
        private void OnKeyPressed(Control valueBox, KeyPressEventArgs e, MotorControlCommand command)
        {
            if (e.KeyChar == '\r')
            {
                // The command is sent only when ControlToData accepts the text. When it is
                // rejected, nothing is sent and the key is left unhandled.
                if (panelHelper.ControlToData(valueBox))
                {
                    MotorControl.DoCommand(command);
                    // Marking the key handled stops the text box from processing the Enter key
                    // further after the command has been sent.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// React to a change by the motor control of whether the spindle is locked
        /// by updating the tool-tip of the clamp spindle button.
        /// </summary>
        private void MotorControlSpindleLockedChanged(object sender, EventArgs e)
        {
            // May be raised from the motor control thread, so the tooltip update is posted to the
            // UI thread without waiting.
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new NoParametersDelegate (UpdateClampSpindleToolTip));
            }
            else
            {
                UpdateClampSpindleToolTip();
            }
        }

        private void UpdateClampSpindleToolTip()
        {
            // The tooltip describes the action the button will take: "unclamp" while the spindle
            // is locked, "clamp" otherwise.
            toolStripButtonClampSpindle.ToolTipText = (MotorControl.SpindleLocked)
                ? Resources.UnClampSpindleTooltip
                : Resources.ClampSpindleTooltip;
        }

        /// <summary>
        /// Initializes the microscope if the instrument has one
        /// </summary>
        private void InitializeMicroscope()
        {
            // This runs before InitializePanelHelper. Microscope stays null unless the instrument
            // exposes accessories and the selected microscope implements IMicroscopeAccessory.
            if (Instrument is IArInstrumentAccessories instrumentAr)
            {
                var accessories = instrumentAr.Accessories;
                if (accessories != null)
                {
                    var acc = accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as IMicroscopeAccessory;
                    // If the selected accessory is not a microscope, nothing is subscribed and the
                    // counter-rotation group stays hidden.
                    if (acc!=null)
                    {
                        Microscope = acc;
                        Microscope.StatusChanged += MicroscopeStatusChanged;
                        // Both subscriptions are removed in DisposeMain.
                        Microscope.CounterRotationChanged += Microscope_CounterRotationChanged;
                    }
                }
            }
        }

        /// <summary>
        /// When the microscope status is changed, show or hide the counter rotation controls.
        /// </summary>
        private void MicroscopeStatusChanged(object sender, EventArgs e)
        {
            //
            // Show or hide the counter rotation controls
            //
            if (App.InvokeRequiredForUI)
            {
                // The status event can come from another thread, so the visibility update is
                // posted to the UI thread without waiting.
                App.BeginInvokeForUI(new NoParametersDelegate (ShowOrHideCounterRotationControls));
            }
            else
            {
                ShowOrHideCounterRotationControls();
            }
        }
        #endregion

        #region IDisposable support

        /// <summary>
        /// Dispose the panel
        /// </summary>
        /// <param name="disposing"><see langword="true" /> to dispose</param>
        protected override void DisposeMain(bool disposing)
        {
            // The base class is disposed before the microscope handlers are removed.
            base.DisposeMain(disposing);

            if (Microscope != null)
            {
                // Without this, the microscope would keep a reference to the disposed panel and
                // raise events on it.
                Microscope.StatusChanged -= MicroscopeStatusChanged;
                Microscope.CounterRotationChanged -= Microscope_CounterRotationChanged;
            }
        }

        /// <summary>
        /// Dispose the panel
        /// </summary>
        /// <param name="disposing"><see langword="true" /> to dispose</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container the constructor made sure exists, together with whatever the
            // panel helper added to it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Dispose still runs when disposing is false.
            base.Dispose(disposing);
        }

        #endregion
    }
}
