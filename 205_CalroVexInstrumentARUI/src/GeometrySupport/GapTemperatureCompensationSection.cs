using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARUI.Panels;
using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    /// This section displays gap temperature compensation calibration options.
    /// </summary>
    public partial class GapTemperatureCompensationSection : ArCalibrationSectionBase
    {
        #region Private Delegates
        private delegate void CalibrationStateChangedDelegate(CalibratingState oldState);

        #endregion

        #region Public Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="GapTemperatureCompensationSection"/> class.
        /// </summary>
        public GapTemperatureCompensationSection()
        {
            InitializeComponent();
            Expander = controlExpander;
        }

        /// <summary>
        /// Inform the section that ShowCalibration has changed its state.
        /// </summary>
        protected override void OnShowCalibrationChanged()
        {
            base.OnShowCalibrationChanged();
            // This keeps the expander open or closed in step with ShowCalibration.
            controlExpander.ExpandedState = ShowCalibration;
        }

        /// <summary>
        /// Called every time the proxy connects to the instrument
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            CalibrationHandler = ArInstrument.GetHandler("ARCalibrateGapTemperatureCompensation") as ICalibrationBase;

            //This must not happen unless there is a serious bug somewhere.
            CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");

            // Execution continues after the check, so a missing handler leaves the section with
            // every button disabled.
            if (CalibrationHandler != null)
            {
                // SubState and ZeroGapHandler in UpdateControls are read through this cast. A
                // handler that is not an IGapTemperatureCompensation leaves it null.
                GapTemperatureCalibrationHandler = CalibrationHandler as IGapTemperatureCompensation;
                //This must not happen unless there is a serious bug somewhere.
                CheckParameter.ForAsFailure(GapTemperatureCalibrationHandler, "CalibrationHandler as IGapTemperatureCompensation");
                gapTemperatureCompensationCalibrationControl.CalibrationHandler = CalibrationHandler;
                // This is subscribed on every connect. Disconnect removes it, so the two must stay
                // paired or state changes will be handled more than once.
                CalibrationHandler.CalibrationStateChanged += calibrationHandler_CalibrationStateChanged;
            }
            // The panel helper is set up before the header is shown, since the header reads from
            // the geometry's scalar pool.
            InitializePanelHelper(Instrument, components, RheologyGeometry.ScalarPool);
            ShowCurrentValueInHeader();
            UpdateControls();
        }
        
        /// <summary>
        /// The control to be used as the master control for the errorprovider.
        /// </summary>
        protected override Control MasterForm
        {
            get { return panelLocalValues; }
        }

        /// <summary>
        /// Gets the calibration handler for the gap temperature compensation.
        /// </summary>
        /// <value>
        /// The calibration handler.
        /// </value>
        protected IGapTemperatureCompensation GapTemperatureCalibrationHandler { get; set; }

        /// <summary>
        /// Updates the control enabled-state depending upon the state of the calibration, the instrument, commands running etc.
        /// </summary>
        protected override void UpdateControls()
        {
            // Without a handler, or when this instrument is not master, all three buttons stay
            // disabled and the state shows as not calibrated.
            if (CalibrationHandler != null && Instrument.IsMaster)
            {
                bool busy = Instrument.IsBusy || Instrument.IsRunning;
                cancelButton.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;

                bool calibrationEnabled;

                if (CalibrationHandler.IsCalibrating)
                {
                    // While a calibration runs, the calibrate button is only enabled at the
                    // zero-gap step with the gap positioned. The same button then confirms that
                    // step, which is why its text changes to the zero-gap text below.
                    calibrationEnabled = GapTemperatureCalibrationHandler.SubState == GapTemperatureCompensationSubState.ZeroGap &&
                                         GapTemperatureCalibrationHandler.ZeroGapHandler.GapState == GapStatus.GapPositioned;
                }
                else
                {
                    // Outside a running calibration, a new one can start only from idle or
                    // completed, and only while the instrument is neither busy nor running.
                    calibrationEnabled = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !busy;
                }

                calibrateButton.Enabled = calibrationEnabled;
                acceptButton.Enabled = CalibrationHandler.IsWaitingForAccept;
                State = CalibrationState;
                // The expander is made visible only in the master branch. When the section is not
                // master, it keeps its previous visibility.
                controlExpander.Visible = true;
            }
            else
            {
                cancelButton.Enabled = false;
                calibrateButton.Enabled = false;
                acceptButton.Enabled = false;
                State = CalibrationRequiredState.NotCalibrated;
            }
        }

        #endregion

        #region Event Handlers

        private void calibrationHandler_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                // The state change can be raised off the UI thread, so it is marshalled with
                // BeginInvoke before any control is touched. The old state is passed along, and
                // the call returns without waiting.
                BeginInvoke(new CalibrationStateChangedDelegate(OnCalibrationStateChanged), e.OldState);
            }
            else
            {
                OnCalibrationStateChanged(e.OldState);
            }
        }

        private void OnCalibrationStateChanged(CalibratingState oldState)
        {
            //This must be called before updating any controls.
            UpdateOnCalibrationStateChanged();

            IInstrumentAr arInstr = ArInstrumentHelper.GetArInstrument(Instrument);

            UpdateControls();
            // The default text is reset on every state change, so leaving the zero-gap step
            // restores the normal caption.
            string newText = Properties.Resources.PerformCalibrationButtonText;

            switch (CalibrationHandler.CalibratingState)
            {
                case CalibratingState.Failed:
                    if (arInstr != null)
                    {
                        // The failure is reported only when an AR instrument can be resolved.
                        InformCalibrationFailed(Properties.Resources.GapTemperatureCompensationCalibrationTitle, false /*hard fail*/);
                    }
                    break;
                case CalibratingState.Calibrating:
                    var gapCalibrationHandler = GapTemperatureCalibrationHandler;
                    if (arInstr != null && gapCalibrationHandler != null)
                    {
                        // The zero-gap caption is used only when the instrument supports the
                        // calibration wizard. Otherwise the button keeps its default text during
                        // the active state.
                        if (gapCalibrationHandler.SubState == GapTemperatureCompensationSubState.ZeroGap &&
                            arInstr.Supports(InstrumentCapability.CalibrationWizard))
                        {
                            newText = Properties.Resources.ZeroGapButtonText;
                        }
                    }
                    break;
            }
            // The text is set after UpdateControls, so the enabled state and the caption reflect
            // the same handler state.
            calibrateButton.Text = newText;
        }

        private void GapTemperatureCompensationSection2Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                // The instrument is not available in the designer, so the work here is skipped in
                // design mode.
                controlExpander.ExpandedState = ShowCalibration;
                UpdateControls();
            }
        }

        private void CalibrateButtonClick(object sender, EventArgs e)
        {
            StartCalibration(false);
        }

        private void AcceptButtonClick(object sender, EventArgs e)
        {
            AcceptCalibration();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            CancelCalibration();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Returns the calibration type.
        /// </summary>
        /// <value></value>
        protected override ArGeometryCalibrationState CalibrationType
        {
            get { return ArGeometryCalibrationState.GapTemperatureCompensation; }
        }

        #endregion

        #region Private Methods

        private void ShowCurrentValueInHeader()
        {
            double gapTemperatureCompensationValue = RheologyGeometry.GapTemperatureCompensation;
            ShowCurrentValueInHeader(gapTemperatureCompensationValue,
                RheologyVariableConstants.GapTemperatureCompensation,
                Properties.Resources.GapTemperatureCompensationCalibrationHeader,
                1e-006);
        }

        /// <summary>
        /// Called when scalar changed
        /// </summary>
        /// <remarks>
        /// This method is called when prior to calling the scalarChangedHandlers list, so if you don't
        /// want that to be called due to scalar pool updates, do the work in this method, if you
        /// want the list the handlers to be told as well, call this base class method from YOUR
        /// overridden method as your last step.
        /// </remarks>
        /// <param name="scalarId">Scalar Id that changed</param>
        protected override void OnScalarChanged(Guid scalarId)
        {
            // Only the compensation scalar refreshes the header. The base method is not called, so
            // the scalar-changed handler list is not told of this change.
            if (scalarId == RheologyScalarIds.GapTemperatureCompensation)
            {
                ShowCurrentValueInHeader();
            }
        }

        /// <summary>
        /// Called only once when the proxy disconnects from the instrument (assumes all event handlers on instrument are unwired and gone away by now).
        /// </summary>
        protected override void Disconnect()
        {
            if (CalibrationHandler != null)
            {
                // This unhooks the handler added in OnConnected so that state changes stop
                // reaching this section once it is disconnected.
                CalibrationHandler.CalibrationStateChanged -= calibrationHandler_CalibrationStateChanged;
            }
        }

        #endregion

    }
}
