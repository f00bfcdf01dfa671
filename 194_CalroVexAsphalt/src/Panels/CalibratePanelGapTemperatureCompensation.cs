/*
 * Hosts one step of the asphalt gap temperature compensation calibration and forwards Continue,
 * Cancel and Accept clicks to the AsphaltCalibrate handler. On Load it fetches the calibration
 * wrapper from that handler and subscribes to the wrapper's state changes and the instrument's run
 * state. Both notifications are handled on the UI thread. There UpdateControls recomputes which
 * panels and buttons show, and OnCalibrationStateChanged decides when the panel is popped.
 * DisposeMain, called from Dispose, undoes these subscriptions and releases the form helper.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using System.Windows.Forms;
using CalroVex.Asphalt.ClonedComponents;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using Control = System.Windows.Forms.Control;
using AsphaltAdd;
using FontStyle = System.Drawing.FontStyle;
using Graphics = System.Drawing.Graphics;
using TextBox = System.Windows.Forms.TextBox;

namespace CalroVex.Asphalt.Panels
{
    public partial class CalibratePanelGapTemperatureCompensation : UserControl
    {   
		#region Constructors
        /// <summary>
        /// The title becomes the caption of error message boxes and is passed to
        /// HandleStateChanged. The transparent colours set after InitializeComponent replace the
        /// Window colour the designer gives the panel and the calibration control.
        /// </summary>
        public CalibratePanelGapTemperatureCompensation(AsphaltCalibrate handler, string title)
		{
		    
            Handler = handler;
            InitializeComponent();
			SizeChanged += PanelSizeChanged;
			_titleText = title;

            BackColor = System.Drawing.Color.Transparent;
            AsphaltUtilities.SetGroupBoxForeColor(this, MainAsphaltForm.PrimaryButtonColor);

            gapTemperatureCompensationControl.BackColor = System.Drawing.Color.Transparent;
            AsphaltUtilities.SetGroupBoxForeColor(gapTemperatureCompensationControl, MainAsphaltForm.PrimaryButtonColor);
        }
		#endregion Constructors

		#region Properties
        public string InformationText
        {
            get { return labelInformationText.Text; }
            set { labelInformationText.Text = value; }
        }

        private AsphaltCalibrate Handler
		{
			get;
			set;
		}

        private AsphaltGapTemperatureCompensationWrapper CalibrationHandler
        {
            get;
            set;
        }

        /// <summary>
        /// Resolved from the application object on each read. It yields null when the application
        /// does not implement IHasInstrument.
        /// </summary>
        protected IInstrument Instrument
        {
            get
            {
                IHasInstrument hasInstrument = MainApp.App as IHasInstrument;
                if (hasInstrument == null)
                {
                    return null;
                }
                return hasInstrument.Instrument;
            }
        }

        protected CommonComponents.InstrumentAR.IInstrumentAr InstrumentAr
        {
            get { return Instrument as CommonComponents.InstrumentAR.IInstrumentAr; }
        }

        protected WinFormScalarFormControlHelper ScalarPanelHelper { get; private set; }

        /// <summary>
        /// While true, Continue stays hidden and only Cancel is centred.
        /// </summary>
        private bool ChangingValues { get; set; }
        #endregion Properties

		#region Overrides
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            CenterButtons();
        }
		#endregion Overrides

		#region UI

        /// <summary>
        /// Derives panel and button visibility from the wrapper's state flags: Cancel shows while
        /// idle or waiting for accept, and Accept only while waiting for accept. Without a wrapper,
        /// Cancel and Continue are disabled and Accept is hidden.
        /// </summary>
        protected void UpdateControls()
        {
            if (CalibrationHandler != null)
            {
                bool isBusy = Instrument.IsBusy || Instrument.IsRunning;
       
                InformationText = CalibrationHandler.BeforeCalibrationText;

                beforeCalibrationGroupBox.Visible = CalibrationHandler.IsIdle;
                
                
                calibratingPanel.Visible = (CalibrationHandler.IsCalibrating || CalibrationHandler.IsIdle || CalibrationHandler.IsCompletingCalibration || CalibrationHandler.IsWaitingForAccept);
               
                cancelButton.Visible = (CalibrationHandler.IsWaitingForAccept || CalibrationHandler.IsIdle );

                bool canContinue = false;

                // While calibrating, Continue needs the routine's sub-state to be
                // ReadyToReadUITValues and its zero-gap handler to report ForceZero. A handler
                // that is not an IGapTemperatureCompensation leaves it hidden.
                if (CalibrationHandler.IsCalibrating)
                {
                    if (CalibrationHandler.CalibrationHandler is IGapTemperatureCompensation calibrationHandler)
                    {
                        canContinue = calibrationHandler.SubState == GapTemperatureCompensationSubState.ReadyToReadUITValues && calibrationHandler.ZeroGapHandler.GapState == GapStatus.ForceZero;
                    }
                
                    calibratingPanel.Enabled = true;
                }
                else
                {
                    // Example: Completed with the instrument neither busy nor running gives true;
                    // the same state while running gives false.
                    canContinue = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !isBusy;
                }

                continueButton.Visible = (canContinue && !ChangingValues);
                
                acceptButton.Visible = (CalibrationHandler.IsWaitingForAccept);

                CenterButtons();
            }
            else
            {
                cancelButton.Enabled = false;
                continueButton.Enabled = false;
                acceptButton.Visible = false;
            }
        }

        #endregion UI

        #region Events
        /// <summary>
        /// Only in the Idle state do field errors in the calibration control block Continue, with
        /// an error box under the panel title. In other states the click is forwarded without this
        /// check.
        /// </summary>
        private void ContinueButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
            {
                if (CalibrationHandler != null
                    && CalibrationHandler.CalibratingState == CalibratingState.Idle
                    && gapTemperatureCompensationControl.AnyErrors)
                {
                    TAMessageBox.Show(this, _titleText, Asphalt.Properties.Resources.PleaseFixDataErrorsForCalibration, MessageBoxIcon.Error);
                    return;
                }

                Handler.Continue();
            }
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
            {
                Handler.Cancel();
            }
        }

        private void AcceptButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
            {
                Handler.AcceptCalibration();
            }
        }
        
        /// <summary>
        /// Drawing is suspended so the setup repaints once. The wrapper is linked to the
        /// calibration control, the status panel and a scalar form helper over the table layout.
        /// The run-state subscription is made whenever a handler exists. UpdateControls runs in
        /// every case, so a missing handler leaves the buttons disabled.
        /// </summary>
        private void CalibratePanelLoad(object sender, EventArgs e)
        {
            AsphaltUtilities.SuspendDrawing(this);
            if (Handler != null)
            {
                CalibrationHandler = Handler.GetCalibrationHandler() as AsphaltGapTemperatureCompensationWrapper;
                CheckParameter.ForNull(CalibrationHandler, "CalibrationHandler must be a AsphaltGapTemperatureCompensationWrapper");
                if (CalibrationHandler != null)
                {
                    CalibrationHandler.CalibrationStateChanged += CalibrationHandlerCalibrationStateChanged;

                    gapTemperatureCompensationControl.CalibrationHandler = CalibrationHandler;

                    AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = CalibrationHandler;

                    ScalarPanelHelper = PanelHelper.InitializePanelHelper(tableLayoutPanel1, CalibrationHandler.ScalarPool, this, errorProvider1);
                }
                
                Instrument.RunStateChanged += Instrument_RunStateChanged;
            }
            UpdateControls();
            AsphaltUtilities.ResumeDrawing(this);
        }

        /// <summary>
        /// Repeated same-state notifications are ignored. Calls from other threads are queued to
        /// the UI thread with BeginInvoke, so they are handled later.
        /// </summary>
        private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            if (e.OldState != e.NewState)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new CalibrationStateChangedDelegate(OnCalibrationStateChanged), e.OldState, e.NewState);
                }
                else
                {
                    OnCalibrationStateChanged(e.OldState, e.NewState);
                }
            }
        }

        private delegate void CalibrationStateChangedDelegate(CalibratingState oldState, CalibratingState newState);

        /// <summary>
        /// Pops the panel on Initializing, or on a return to Idle from any state other than Idle or
        /// Cancelled. So Completed to Idle pops, while Cancelled to Idle only refreshes. Otherwise
        /// it refreshes the controls and lets the handler react, and it also pops after entering
        /// Completed.
        /// </summary>
        private void OnCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            // Read once, so every call below uses the same instance even if the property is
            // cleared meanwhile.
            AsphaltCalibrate calbrate = Handler;
            if (calbrate != null)
            {
                if ((newState == CalibratingState.Initializing)
                    || ((newState == CalibratingState.Idle) && (oldState != CalibratingState.Idle) && (oldState != CalibratingState.Cancelled)))
                {
                    calbrate.PopPanel();
                }
                else
                {
                    UpdateControls();

                    calbrate.HandleStateChanged(_titleText, oldState);
                    
                    if (newState == CalibratingState.Completed)
                    {
                        calbrate.PopPanel();
                    }
                }
            }
        }

	    private void PanelSizeChanged(object sender, EventArgs e)
	    {
	        CenterButtons();
	    }

        /// <summary>
        /// Reverses the Load setup. Once Handler is null, Instrument_RunStateChanged stops updating
        /// controls.
        /// </summary>
        private void DisposeMain()
        {
            AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = null;
            
            if (CalibrationHandler != null)
            {
                CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerCalibrationStateChanged;
                CalibrationHandler = null;
            }

            IInstrument instrument = Instrument;
            if(instrument != null)
            {
                instrument.RunStateChanged -= Instrument_RunStateChanged;
            }

            if(ScalarPanelHelper != null)
            {
                ScalarPanelHelper.Dispose();
                ScalarPanelHelper = null;
            }
            
            Handler = null;
        }

	    /// <summary>
	    /// Waiting for accept pairs Accept with Cancel; otherwise Continue is paired with Cancel.
	    /// </summary>
	    private void CenterButtons()
        {
            if (CalibrationHandler != null)
            {
                if (ChangingValues)
                {
                    PanelHelper.CenterControlInX(cancelButton, buttonsPanel);
                }
                else
                {
                    PanelHelper.CenterActionAndCancelButtons(CalibrationHandler.IsWaitingForAccept ? acceptButton : continueButton, cancelButton, buttonsPanel, ref _spaceBetweenButtons);
                }
            }
        }
        /// <summary>
        /// The hover colour applies only to visible buttons; MouseLeave restores the primary
        /// colour.
        /// </summary>
        private void OnMouseEnter(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if ((button != null) && (button.Visible))
            {
                button.ForeColor = MainAsphaltForm.HoverButtonColor;
            }
        }
        private void OnMouseLeave(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if ((button != null) && (button.Visible))
            {
                button.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            }
        }

        private void Link_ARGapTemperatureCompensationPreviousValue_E_KeyPress(object sender, KeyPressEventArgs e)
        {
            AsphaltUtilities.FilterNumericTextBoxInput(sender, e);
        }
        #endregion Events

        /// <summary>
        /// int.MaxValue marks the gap as unmeasured. PanelHelper.CheckSpaceBetweenButtons replaces
        /// it on the first centring.
        /// </summary>
        private int _spaceBetweenButtons = int.MaxValue;
        private readonly string _titleText;
        /// <summary>
        /// When raised off the UI thread, it re-posts itself there. It refreshes only while a
        /// handler remains, so notifications after DisposeMain do nothing.
        /// </summary>
        private void Instrument_RunStateChanged(object sender, RunStateEventArgs e)
        {
            if(InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() => { Instrument_RunStateChanged(sender, e); }));
            }
            else
            {
                if (Handler != null)
                {
                    UpdateControls();
                }
            }
        }

        /// <summary>
        /// DisposeMain runs whether or not disposing is true; designer components are released only
        /// when it is.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                
            }
            DisposeMain();

            base.Dispose(disposing);
        }
    }
}
