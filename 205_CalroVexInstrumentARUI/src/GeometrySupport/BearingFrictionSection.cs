/*
 * Shows the geometry's bearing friction value in a header and drives a bearing friction
 * calibration through Calibrate, Accept and Cancel buttons. On connect it looks up the calibration
 * handler on the instrument, gives it to the embedded calibration control and subscribes to its
 * state changes, then fills the header and sets the buttons. Handler events may arrive on any
 * thread, so they are marshalled to the UI thread before the controls are refreshed and a failure
 * is reported. Scalar changes for the bearing friction id refresh the header, and Disconnect
 * removes the subscription made in OnConnected.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    /// BearingFrictionSection section.  Handles display for header and control panel
    /// </summary>
    public partial class BearingFrictionSection : ArCalibrationSectionBase
    {
        /// <summary>
        /// Parameterless delegate type so BeginInvoke can queue OnCalibrationStateChanged onto the
        /// UI thread.
        /// </summary>
        private delegate void NoParametersDelegate();

        /// <summary>
        /// Constructor
        /// </summary>
        public BearingFrictionSection()
        {
            InitializeComponent();
            // Hands the designer-created expander to the base class through its Expander property.
            Expander = controlExpander;
        }

        /// <summary>
        /// ShowCalibration changed handler
        /// </summary>
        protected override void OnShowCalibrationChanged()
        {
            base.OnShowCalibrationChanged();
            // Keeps the expander's open state matching ShowCalibration whenever that flag changes.
            controlExpander.ExpandedState = ShowCalibration;
        }

        /// <summary>
        /// OnConnected handler
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();

            // The `as` cast yields null when the handler is missing or of another type; the null
            // check below then skips wiring, and UpdateControls falls to its all-disabled branch.
            CalibrationHandler = ArInstrument.GetHandler("ARBearingFrictionCorrection") as ICalibrationBase;
            CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");
            if (CalibrationHandler != null)
            {
                bearingFrictionCalibrationControl1.CalibrationHandler = CalibrationHandler;
                CalibrationHandler.CalibrationStateChanged += calibrationHandler_CalibrationStateChanged;
            }

            InitializePanelHelper(Instrument, components, RheologyGeometry.ScalarPool);

            // Display the most recent values in the header
            ShowCurrentValueInHeader();

            // Update the controls and the header icon.
            UpdateControls();
        }

        /// <summary>
        /// Get the master form
        /// </summary>
        protected override Control MasterForm
        {
            get { return panelLocalValues; }
        }

        /// <summary>
        /// Update the user interface based on the instrument state.
        /// </summary>
        protected override void UpdateControls()
        {
            // Buttons follow the handler only when a handler exists and this instrument is master;
            // otherwise all three are disabled and the state is CalibrationValuesNotDefined.
            if (CalibrationHandler != null && Instrument.IsMaster)
            {
                bool instrumentBusy = Instrument.IsBusy || Instrument.IsRunning;

                // Cancel is allowed while calibrating, or while waiting for accept unless
                // completion has already started; e.g. IsWaitingForAccept true with
                // IsCompletingCalibration true leaves Cancel disabled.
                cancelButton.Enabled = CalibrationHandler.IsCalibrating || (CalibrationHandler.IsWaitingForAccept && !CalibrationHandler.IsCompletingCalibration);
                // A new calibration needs an idle or completed handler and an instrument that is
                // neither busy nor running.
                calibrateButton.Enabled = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !instrumentBusy;

                // Accept is only possible once the handler has results waiting for confirmation.
                acceptButton.Enabled = CalibrationHandler.IsWaitingForAccept;

                State = CalibrationState;
                controlExpander.Visible = true;
            }
            else
            {
                cancelButton.Enabled = false;
                calibrateButton.Enabled = false;
                acceptButton.Enabled = false;

                State = CalibrationRequiredState.CalibrationValuesNotDefined;
            }
        }

        /// <summary>
        /// Handles change event from calibrtion handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void calibrationHandler_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // When the event is raised off the UI thread, BeginInvoke queues the update without
            // blocking the raising thread.
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(OnCalibrationStateChanged));
            }
            else
            {
                OnCalibrationStateChanged();
            }
        }

        private void OnCalibrationStateChanged()
        {
            UpdateOnCalibrationStateChanged();
            UpdateControls();

            // Controls are refreshed first, then a Failed state reports the failure under the
            // bearing friction title.
            if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
            {
                InformCalibrationFailed(Resources.BearingFrictionCalibrationTitle, false);
            }
        }

        #region Event handling
        /// <summary>
        /// On form load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BearingFrictionSection2Load(object sender, EventArgs e)
        {
            // At design time the handler and expander state are left untouched.
            if (!DesignMode)
            {
                controlExpander.ExpandedState = ShowCalibration;
                UpdateControls();
            }
        }

        /// <summary>
        /// User clicks the Calibrate button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalibrateButtonClick(object sender, EventArgs e)
        {
            StartCalibration(false);
        }

        /// <summary>
        /// User accepts the calibration.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AcceptButtonClick(object sender, EventArgs e)
        {
            AcceptCalibration();
        }

        /// <summary>
        /// User clicks the cancel button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButtonClick(object sender, EventArgs e)
        {
            CancelCalibration();
        }

        #endregion
        
        /// <summary>
        /// Tells the base class which geometry calibration this section covers.
        /// </summary>
        protected override ArGeometryCalibrationState CalibrationType =>
            ArGeometryCalibrationState.BearingFriction;

        //! [shared.BearingFrictionSection.ShowCurrentValueInHeader]
        private void ShowCurrentValueInHeader()
        {
            // Reads the stored value from the geometry through GeometryArHelper and shows it with
            // the bearing friction variable and the header text resource.
            double bearingFriction = 
                GeometryArHelper.GetBearingFriction(Geometry as RheologyGeometry);
            ShowCurrentValueInHeader(bearingFriction, ARVariableConstants.BearingFriction, Resources.BearingFrictionCalibrationHeader, 1.0);
        }
        //! [shared.BearingFrictionSection.ShowCurrentValueInHeader]
    
        protected override void OnScalarChanged(Guid scalarId)
        {
            // Only the bearing friction scalar refreshes the header; other scalar ids are ignored.
            if (scalarId == GeometryArHelper.BearingFrictionDefinition.ScalarId)
            {
                ShowCurrentValueInHeader();
            }
        }

        protected override void Disconnect()
        {
            if (CalibrationHandler != null)
            {
                // Removes the subscription added in OnConnected so the handler stops calling into
                // this section.
                CalibrationHandler.CalibrationStateChanged -= calibrationHandler_CalibrationStateChanged;
            }
        }
    }
}
