/*
 * A dockable instrument panel that lets the operator pick a bearing mode and run an interfacial
 * syringe-pump accessory, with toolbar buttons whose Tag strings are routed as commands. The
 * instrument constructor disables the motor, builds the controls, binds to the selected pump
 * accessory and only then initializes the panel helper, whose scalars supply the values for the
 * pump start sequence. Two scalar pools push changes in: the control scalars switch the panel
 * between duration and target-volume inputs, and the pump's own pool refreshes the syringe count
 * and diameter. Both handlers re-post themselves to the UI thread when needed, and DisposeMain
 * removes the subscriptions the constructor path makes.
 */
#region namespaces

using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

#endregion namespaces

namespace CalroVex.InstrumentARUI.ControlPanels
{
    /// <summary>
    ///   Control panel for AR specific control panel items.
    /// </summary>
    public partial class OtherPanel : ArControlPanelBase
    {
        #region Public Properties

        /// <summary>
        /// Key passed to the base class and also assigned as the control's Name in
        /// InitializeComponent.
        /// </summary>
        public const string KeyStr = "OtherPanel";

        #endregion

        #region Private Fields

        /// <summary>
        /// Set only in InitializePumpSettings, and only when the selected interfacial pump
        /// accessory implements ISyringePumpAccessory; stays null otherwise, which keeps all pump
        /// controls disabled and makes Start and Stop do nothing.
        /// </summary>
        private  ISyringePumpAccessory _pump = null;
        /// <summary>
        /// Same object as _pump, held through its IArAccessory interface to reach StatusChanged;
        /// the two fields are always set and cleared together.
        /// </summary>
        private IArAccessory _pumpStatus = null;

        /// <summary>
        /// Signature matches both scalar handlers so each can pass itself to BeginInvokeForUI and
        /// rerun on the UI thread.
        /// </summary>
        private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);

        #endregion

        #region Constructors

        /// <summary>
        ///   Default constructor for the control panel.
        /// </summary>
        /// <param name="instrument"> Instrument associated with the control panel </param>
        public OtherPanel( IInstrumentAr instrument )
            : base(KeyStr, instrument)
        {
            // The parameterless designer constructor below sets only the title and controls, so no
            // pump binding, panel helper or scalar subscription exists on that path.
            Title = Resources.OtherControlPanelTitle;

            //Turn off the motor
            InstrumentControllers.MotorControl.DoCommand( MotorControlCommand.DisableMotor );

            // Must run before InitializePumpSettings and InitializePanelHelper, which work with
            // the controls it creates.
            InitializeComponent();

            //make sure a container is created before other panels are added
            if( components == null )
            {
                // The designer code here never creates the container, so one is made so that
                // Components is non-null when handed to InitializePanelHelper.
                components = new Container();
            }

            // Runs before the panel helper is set up, so the syringe values copied into the
            // control scalars are already present when the helper starts.
            InitializePumpSettings();

            //only call Framework methods if we are not in design mode
            if( !DesignMode )
            {
                // While this flag is set, BearingModeSelectedIndexChanged sends no command, so the
                // combo box being filled with its initial value does not re-send the bearing type
                // to the motor.
                Initializing = true;

                //passing scalar container into the panelHelper.InitializeHelper method will expose it as a property
                //that can be used to pass scalars to services.
                InitializePanelHelper( Instrument, Components );

                // Cleared before subscribing, so later combo selections by the user are sent to
                // the instrument.
                Initializing = false;

                //hookup external scalar changes to the method so the panel controls can be updated
                InstrumentControllers.ControlScalars.Events.OnChanged += ControlScalarsChanged;
            }

            //keep the links (combo box) from growing too wide because of the longest replacement value entry
            Link_BearingModeEntered_E.FixWidthGrowOnly( 25 );

            //Set the AppWiz subkeys
            OptionButton.Tag = "ToolsOptions" + MenuItemWrapper.ParameterSeperator + "ArInterfacialPumpOptions";
        }

        /// <summary>
        ///   Default constructor for the control panel.
        /// </summary>
        public OtherPanel()
        {
            Title = Resources.OtherControlPanelTitle;

            InitializeComponent();
        }

        #endregion Constructors

        #region Call backs

        ///<summary>
        ///  The only control on the form that gets focus when it loads
        ///</summary>
        protected override Control MasterForm
        {
            get
            {
                // Focus goes to the content panel rather than to the toolbar.
                return mainPanel;
            }
        }

        ///<summary>
        /// Main UI load routine.
        ///</summary>
        private void OtherPanelLoad(object sender, EventArgs e)
        {
            // Visibility is settled before enable state so the duration/volume rows are correct
            // when the panel first appears.
            ShowOrHideControls();
            EnableControls();
        }

        protected override void UpdateControlsState()
        {
            // The base calls this when instrument state changes; only enable state is recomputed,
            // visibility is not.
            EnableControls();
        }

        private void ShowOrHideControls()
        {
            if (Instrument != null)
            {
                // Every visibility choice here depends on Instrument, so with a null instrument
                // the designer defaults stand.
                panelBearingMode.Visible = Instrument.Supports(InstrumentCapability.HWBearingType);

                groupBoxInterfacialPump.Visible = Instrument.Supports(InstrumentCapability.InterfacialPump);
                // The options button goes with the pump group, since it opens the pump options
                // page through its Tag.
                OptionButton.Visible = Instrument.Supports(InstrumentCapability.InterfacialPump);

                // Reads the duration-or-volume scalar through panelHelper, so this expects the
                // helper to be initialized.
                ShowPumpDurationOrVolume();
            }
        }

        /// <summary>
        ///   Set the enable state for all the controls
        ///   according to business logic.
        /// </summary>
        private void EnableControls()
        {
            bool isEnabled = false;
            bool isMaster = Instrument != null && Instrument.IsMaster;

            if (Instrument != null)
            {
                // Bearing mode is editable only on the master connection while the instrument is
                // neither busy nor running; for example, a master instrument that is running gives
                // false.
                isEnabled = isMaster && !Instrument.IsBusy && !Instrument.IsRunning;
            }

            Link_BearingModeEntered_E.Enabled = isEnabled;

            // Toolbar button state comes from the command router, keyed by each button's Tag, not
            // from the flags computed here.
            ApplicationHelper.CommandRouter.CheckAllVisibleButtons(toolStrip.Items);

            bool enablePumpSettings = false;
            if (_pump != null)
            {
                // Pump controls ignore busy and running and need only master plus a connected
                // pump, so a running test does not block Stop.
                enablePumpSettings = isMaster && _pump.IsConnected;
            }

            // Disabling the container disables every input inside it, so the individual text boxes
            // and radio buttons need no separate handling.
            panelInterfacialPump.Enabled = enablePumpSettings;
            buttonStart.Enabled = enablePumpSettings;
            buttonStop.Enabled = enablePumpSettings;
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemWrapper(sender));
        }

        private void BearingModeSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Initializing)
            {
                // The selected index itself is sent as the bearing type, so the combo box item
                // order must match the values the motor control expects.
                InstrumentControllers.MotorControl.DoCommand(MotorControlCommand.SetBearingType, Link_BearingModeEntered_E.SelectedIndex);
            }
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // Any out-of-range value bound through the panel helper blocks the start and shows a
            // warning instead of sending commands.
            if (!panelHelper.HasControlsInError)
            {
                if (_pump != null)
                {
                    // Direction is assigned as a property and returns no error, so it is applied
                    // before the checked command chain.
                    _pump.Direction = PumpFlowDirection;

                    // Clear, flow rate, duration or volume, then start are sent in order; each
                    // step runs only if every earlier one reported no error, so result holds the
                    // first failure. For example, if SetFlowRate fails, neither the time nor the
                    // volume is sent and Start is skipped.
                    ActualCommsError result = _pump.Clear();

                    if (result.IsNoError)
                    {
                        result = _pump.SetFlowRate(PumpFlowRate);
                    }

                    if (result.IsNoError)
                    {
                        // Only one of the two limits is sent, matching whichever row
                        // ShowPumpDurationOrVolume currently shows.
                        if (ShowPumpDuration)
                        {
                            result = _pump.SetTime(PumpDuration);
                        }
                        else
                        {
                            result = _pump.SetTargetVolume(PumpTargetVolume);
                        }
                    }

                    if (result.IsNoError)
                    {
                        result = _pump.Start();
                    }

                    if (!result.IsNoError)
                    {
                        // Reports the first failing step's DisplayText; nothing is sent to undo
                        // steps that already succeeded.
                        MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalErrorContinuePerformance, 35061, String.Format(CultureInfo.CurrentCulture, Resources.NotifyInterfacialPumpStartFailed, result.DisplayText), null, false, false);
                    }
                }
            }
            else
            {
                TAMessageBox.Show(MainApp.App.MainForm, Resources.InterfacialPumpOptionsTitle, Resources.PromptFixOutOfRangeValues, MessageBoxIcon.Warning);
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            if (_pump != null)
            {
                //stop
                ActualCommsError result = _pump.Stop();

                // A failed stop is reported the same way as a failed start, under its own
                // notification number.
                if (!result.IsNoError)
                {
                    MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.FatalErrorContinuePerformance, 35062, String.Format(CultureInfo.CurrentCulture, Resources.NotifyInterfacialPumpStopFailed, result.DisplayText), null, false, false);
                }
            }
        }

        #endregion

        #region Private Methods

        private void InitializePumpSettings()
        {
            // Each link of the chain may be missing: an instrument without accessories, no
            // selected interfacial pump, or a pump that is not a syringe pump all leave _pump
            // null.
            IArInstrumentAccessories instrumentAccessories = Instrument as IArInstrumentAccessories;
            if (instrumentAccessories != null)
            {
                IArAccessories accessories = instrumentAccessories.Accessories;
                if (accessories != null)
                {
                    IArAccessory pumpAccessory = accessories.GetSelectedAccessory(ArAccessoryType.InterfacialPump);
                    if (pumpAccessory != null)
                    {
                        ISyringePumpAccessory syringePump = pumpAccessory as ISyringePumpAccessory;
                        if (syringePump != null)
                        {
                            _pump = syringePump;
                            _pumpStatus = pumpAccessory;

                            //subscribe to events
                            _pumpStatus.StatusChanged        += PumpStatusChanged;
                            // Status changes re-evaluate enable state, while pump scalar changes
                            // refresh the copied syringe settings.
                            _pump.ScalarPool.Events.OnChanged += PumpScalarsChanged;
                            // Copies once at bind time so the panel shows current values before
                            // any pump scalar change arrives.
                            CopySyringeSettingsFromPump();
                        }
                    }
                }
            }
        }

        private void CopySyringeSettingsFromPump()
        {
            if( _pump != null)
            {
                // Syringe count and diameter live in the pump's own bucket; they are mirrored into
                // the control scalars, where this panel reads them.
                InstrumentControllers.ControlScalars[ARScalarIds.ArPumpSyringeCount].SetValue(_pump.Bucket[ARScalarIds.ArPumpSyringeCount].GetDouble());
                InstrumentControllers.ControlScalars[ARScalarIds.ArPumpSyringeDiameter].SetValue(_pump.Bucket[ARScalarIds.ArPumpSyringeDiameter].GetDouble());
            }
        }

        void PumpStatusChanged(object sender, EventArgs e)
        {
            // A connect or disconnect changes _pump.IsConnected, which decides whether the pump
            // controls are enabled.
            EnableControls();
        }

        protected override void DisposeMain(bool disposing)
        {
            //unsubscribe to scalar changed events
            InstrumentControllers.ControlScalars.Events.OnChanged -= ControlScalarsChanged;

            // _pump is non-null whenever _pumpStatus is, because both are assigned together, so
            // checking one guards both unsubscriptions.
            if (_pumpStatus != null)
            {
                _pumpStatus.StatusChanged -= PumpStatusChanged;
                _pump.ScalarPool.Events.OnChanged -= PumpScalarsChanged;
            }

            // Fields are cleared before the base dispose so later handler calls find no pump and
            // do nothing.
            _pump = null;
            _pumpStatus = null;

            base.DisposeMain(disposing);
        }

        private double PumpFlowRate
        {
            get 
            {
                return panelHelper.Scalars[ARScalarIds.ArPumpFlowRate].GetDouble();
            }
        }

        private bool ShowPumpDuration
        {
            get
            {
                // The stored flag is true for volume, so it is inverted: false means the duration
                // row is shown and SetTime is sent.
                return !panelHelper.Scalars[ARScalarIds.ArPumpDurationOrVolume ].GetBool(); //true == volume
            }
        }

        private double PumpDuration
        {
            get 
            {
                return panelHelper.Scalars[ARScalarIds.ArPumpDuration].GetDouble();
            }
        }

        private double PumpTargetVolume
        {
            get
            {
                return panelHelper.Scalars[ARScalarIds.ArPumpTargetVolume].GetDouble();
            }
        }

        private PumpFlowDirection PumpFlowDirection
        {
            get 
            {
                // The stored integer is cast straight to the enum, so its value must match a
                // PumpFlowDirection member.
                return (PumpFlowDirection)panelHelper.Scalars[ARScalarIds.ArPumpFlowDirection].GetInt();
            }
        }


        /// <summary>
        /// Show the volume/time for result and duration
        /// </summary>
        private void ShowPumpDurationOrVolume()
        {
            // Layout is suspended across all nested containers so hiding one row and showing the
            // other causes a single relayout instead of one per control.
            SuspendLayoutAll();

            bool showDuration = ShowPumpDuration;

            // The label, entry and unit controls of one row change together; exactly one of the
            // two rows is visible at a time.
            Link_ArPumpDuration_D.Visible     = showDuration;
            Link_ArPumpDuration_E.Visible     = showDuration;
            Link_ArPumpDuration_U.Visible     = showDuration;

            Link_ArPumpTargetVolume_D.Visible = !showDuration;
            Link_ArPumpTargetVolume_E.Visible = !showDuration;
            Link_ArPumpTargetVolume_U.Visible = !showDuration;

           ResumeLayoutAll();
        }

        private void SuspendLayoutAll()
        {
            // Suspends the same containers, in the same order, as the designer's setup;
            // tableLayoutPanel2 is not included.
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.TopToolStripPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            mainPanel.SuspendLayout();
            panelBearingMode.SuspendLayout();
            groupBoxInterfacialPump.SuspendLayout();
            panelInterfacialPump.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            toolStrip.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            flowLayoutPanel3.SuspendLayout();
            SuspendLayout();
        }

        private void ResumeLayoutAll()
        {
            // Each ResumeLayout(false) is followed by an explicit PerformLayout, as in the
            // designer code; flowLayoutPanel1 is resumed without one.
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            toolStripContainer1.TopToolStripPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            panelBearingMode.ResumeLayout(false);
            panelBearingMode.PerformLayout();
            groupBoxInterfacialPump.ResumeLayout(false);
            groupBoxInterfacialPump.PerformLayout();
            panelInterfacialPump.ResumeLayout(false);
            panelInterfacialPump.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            flowLayoutPanel3.ResumeLayout(false);
            flowLayoutPanel3.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Handle Control Scalar events
        /// </summary>
        private void ControlScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Scalar events may arrive off the UI thread; the same arguments are re-posted
            // asynchronously, and the work runs only on the UI-thread call.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new ScalarsChangedDelegate(ControlScalarsChanged), sender, e);
            }
            else
            {
                // Events whose sender is not a ScalarPool are ignored.
                ScalarPool bucket = sender as ScalarPool;
                if (bucket != null)
                {
                    // The transaction on the sending pool stays open while the event entries are
                    // read.
                    using (Transaction tx = Transaction.On(bucket))
                    {
                        // The refresh runs once for each matching entry, so a batch holding the
                        // duration-or-volume scalar twice refreshes twice.
                        for( int i = 0; i < e.Count; i++)
                        {
                            var id = ScalarEventHelper.GetScalarIdFromEventArgs(e[i]);
                            if (id != Guid.Empty)
                            {
                                if (id == ARScalarIds.ArPumpDurationOrVolume)
                                {
                                    ShowPumpDurationOrVolume();
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Handle pump scalars
        /// </summary>
        private void PumpScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Same UI-thread re-post pattern as ControlScalarsChanged, applied to the pump's own
            // scalar pool.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new ScalarsChangedDelegate(PumpScalarsChanged), sender, e);
            }
            else
            {
                ScalarPool bucket = sender as ScalarPool;
                if (bucket != null)
                {
                    using (Transaction tx = Transaction.On(bucket))
                    {
                        for (int i = 0; i < e.Count; i++ )
                        {
                            var id = ScalarEventHelper.GetScalarIdFromEventArgs(e[i]);
                            if (id != Guid.Empty)
                            {
                                // Only syringe count or diameter changes matter; when both are in
                                // one batch, both values are copied twice.
                                if (id == ARScalarIds.ArPumpSyringeCount || id == ARScalarIds.ArPumpSyringeDiameter)
                                {
                                    CopySyringeSettingsFromPump();
                                }
                            }
                        }
                    }
                }
            }
        }


        #endregion

        private void OnOptionClick(object sender, EventArgs e)
        {
            // The sender's Tag, set in the constructor, selects the options page that the command
            // consumer opens.
            ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemWrapper(sender));
        }
    }
}
