/*
 * Follows a zero-gap handler's state and shows the UI that matches it: head controls once the gap
 * has settled, the instrument status panel while the temperature is being set, or a status label
 * otherwise. Assigning Handler unsubscribes from the previous handler, subscribes to the new one's
 * GapStateChanged, sets up the head control and, one time only, the status panel, and then calls
 * Perform when AutoStart is true. State events are moved onto the UI thread, stored in _status and
 * followed by a layout refresh. Two of the states open a message box whose outcome goes back to
 * the handler through PromptRaiseHeadComplete.
 */
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARUI.ControlPanels;
using CalroVex.Utils;
using CalroVex.Rheology.AR.InstrumentARUI;

namespace CalroVex.InstrumentARUI.Panels
{
    using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

    public class ZeroGapControl : UserControl
    {

        #region Member Variables

        private IZeroGapHandler _handler;
        /// <summary>
        /// The last state received; it keeps the enum's default value until the first event
        /// arrives.
        /// </summary>
        private GapStatus _status;
        private bool _autoStart = true;
        /// <summary>
        /// Makes InitializePanelHelper run only once, even when Handler is assigned again later.
        /// </summary>
        private bool _statusControlInitialized;

        private Label labelStatus;
        private TableLayoutPanel tableLayoutPanel1;
        private StatusControl statusControl;
        private HeadControl headControl;
        private delegate void GapStateChangedDelegate(GapStatus state);
        #endregion

        #region Construction

        public ZeroGapControl()
        {
            InitializeComponent();
            // InitializeComponent never creates the container, so an empty one is made here.
            if (components == null)
            {
                components = new Container();
            }
            // With no handler yet, this leaves the head control disabled and hidden.
            UpdateControls();
        }

        #endregion

        #region Properties

        public IInstrumentAr Instrument => Handler?.Instrument;

        /// <summary>
        /// Read only inside the Handler setter, so changing it has no effect until the next
        /// assignment.
        /// </summary>
        public bool AutoStart
        {
            get { return _autoStart; }
            set { _autoStart = value; }
        }

        public bool ShowHeadControlButtons
        {
            get { return headControl.ShowHeadControlButtons; }
            set { headControl.ShowHeadControlButtons = value; }
        }

        public IZeroGapHandler Handler
        {
            get { return _handler; }
            set
            {
                // Must come before the field changes, because DisconnectEvents unsubscribes from
                // whichever handler is current.
                DisconnectEvents();

                _handler = value;

                if (Handler != null)
                {
                    ConnectEvents();

                    headControl.Instrument = Instrument;
                    headControl.PromptText = Properties.Resources.PromptHeadControlZeroGap;

                    // A null instrument skips this step, and a later assignment tries again.
                    if ((Instrument != null) && (!_statusControlInitialized))
                    {
                        statusControl.InitializePanelHelper(Instrument, Instrument.StatusScalarPool);
                        _statusControlInitialized = true;
                    }

                    // Runs after ConnectEvents, so state changes raised by Perform reach this
                    // control.
                    if (AutoStart)
                    {
                        Handler.Perform();
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Drops the subscription but keeps the Handler reference.
        /// </summary>
        public void Disconnect()
        {
            DisconnectEvents();
            headControl.Disconnect();
        }

        #endregion

        #region Helpers

        protected void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                DisconnectEvents();
            }
        }

        private void UpdateControls()
        {
            if (!DesignMode)
            {
                SuspendLayout();
                tableLayoutPanel1.SuspendLayout();

                UpdateStatusText();

                if (Handler != null)
                {
                    // Enabled only when the state is Settled and the handler allows the user to
                    // move the head; visibility then follows Enabled.
                    headControl.Enabled = (_status == GapStatus.Settled) && (Handler.AllowUserHeadMovement);
                }
                else
                {
                    headControl.Enabled = (false);
                }
                headControl.Visible = headControl.Enabled;

                // Settled hides the label, SettingTemperature swaps the label for statusControl,
                // and any other state shows the label, whose text may be empty.
                labelStatus.Visible = ((_status != GapStatus.Settled) && (_status != GapStatus.SettingTemperature));
                statusControl.Visible = (_status == GapStatus.SettingTemperature);

                tableLayoutPanel1.ResumeLayout();
                tableLayoutPanel1.PerformLayout();
                ResumeLayout();
                PerformLayout();
            }
        }

        private void GapControlZeroGapStateChanged(object sender, ZeroGapEventArgs e)
        {
            // Events can arrive off the UI thread; BeginInvoke queues the update without waiting
            // for it to run.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new GapStateChangedDelegate(ZeroGapStateChanged), e.GapState);
            }
            else
            {
                ZeroGapStateChanged(e.GapState);
            }
        }

        private void ZeroGapStateChanged(GapStatus newState)
        {
            // The state is stored and the layout refreshed before any dialog opens, so the dialog
            // appears over the current view.
            _status = newState;
            UpdateControls();

            switch (_status)
            {
                case GapStatus.PromptUserRaiseHead:
                    DialogResult result = TAMessageBox.Show(
                        this,
                        Properties.Resources.ZeroGapTitle,
                        Properties.Resources.ZeroGapPromptRaiseHead,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.None,
                        () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                            .Get<CalroVex.Rheology.AR.InstrumentARUI.IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>()
                            .InstrumentARUI_Panels_ZeroGapControl_ZeroGapPromptRaiseHead()
                    );
                    // Yes is passed on as true and No as false.
                    Handler.PromptRaiseHeadComplete(result == DialogResult.Yes);
                    break;
                case GapStatus.CannotRaiseHead:
                    TAMessageBox.Show(this, Properties.Resources.ZeroGapTitle, Properties.Resources.ZeroGapCannotRaiseHead, MessageBoxIcon.None);
                    // Always reports false after the notice.
                    Handler.PromptRaiseHeadComplete(false);
                    break;
            }
        }

        private void UpdateStatusText()
        {
            string statusText = string.Empty;
            // Only ZeroGapping and SettingTemperature have text; every other state clears the
            // label.
            switch (_status)
            {
                case GapStatus.ZeroGapping:
                    statusText = Properties.Resources.GapZeroInProgress;
                    break;
                case GapStatus.SettingTemperature:
                    statusText = Properties.Resources.SettingTemperature;
                    break;
            }
            labelStatus.Text = statusText;
        }

        //************************************************************************************************
        // Event handlers
        //
        private void ConnectEvents()
        {
            if (Handler != null)
            {
                Handler.GapStateChanged += GapControlZeroGapStateChanged;
            }
        }

        private void DisconnectEvents()
        {
            if (Handler != null)
            {
                Handler.GapStateChanged -= GapControlZeroGapStateChanged;
            }
        }

        #endregion

        #region Dispose Logic

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Unsubscribes from the handler's event before the base cleanup runs.
            DisposeMain(disposing);

            base.Dispose(disposing);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZeroGapControl));
            this.labelStatus = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.statusControl = new CalroVex.InstrumentARUI.ControlPanels.StatusControl();
            this.headControl = new CalroVex.InstrumentARUI.Panels.HeadControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelStatus, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.statusControl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.headControl, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // statusControl
            // 
            resources.ApplyResources(this.statusControl, "statusControl");
            this.statusControl.Name = "statusControl";
            // 
            // headControl
            // 
            resources.ApplyResources(this.headControl, "headControl");
            this.headControl.Instrument = null;
            this.headControl.Name = "headControl";
            this.headControl.ShowHeadControlButtons = true;
            // 
            // ZeroGapControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ZeroGapControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
