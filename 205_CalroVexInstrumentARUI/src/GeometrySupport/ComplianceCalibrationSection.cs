using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Misc.CustomControls;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    /// Compliance section.  Handles display for header and control panel
    /// </summary>
    public partial class ComplianceCalibrationSection : ArCalibrationSectionBase
    {
        /// <summary>
        /// Lets the handler's state-change callback, which may come from another thread, be
        /// marshalled onto the UI thread with BeginInvoke.
        /// </summary>
        private delegate void NoParametersDelegate();

        /// <summary>
        /// Constructor
        /// </summary>
        public ComplianceCalibrationSection()
        {
            InitializeComponent();
            // Hands the designer's expander to the base class; this must come after
            // InitializeComponent, which is where controlExpander is created.
            Expander = controlExpander;
        }

        protected override ArGeometryCalibrationState CalibrationType =>
            ArGeometryCalibrationState.Compliance;

        /// <summary>
        /// This is virtual so a derived section can reuse this panel with its own failure-dialog
        /// title.
        /// </summary>
        protected virtual string CalibrationTitle
        {
            get { return Resources.ComplianceCalibrationTitle; }
        }

        /// <summary>
        /// This is the handler name passed to GetHandler. A derived section can override it to
        /// drive a different calibration through the same panel and buttons.
        /// </summary>
        protected virtual string CalibrationCommand
        {
            get { return "ARCalibrateCompliance"; }
        }

        /// <summary>
        /// ShowCalibration changed handler
        /// </summary>
        protected override void OnShowCalibrationChanged()
        {
            base.OnShowCalibrationChanged();
            controlExpander.ExpandedState = ShowCalibration;
        }

        /// <summary>
        /// OnConnected handler
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();

            // A handler name that does not resolve to an ICalibrationBase leaves
            // CalibrationHandler null. UpdateControls then disables every button.
            CalibrationHandler = ArInstrument.GetHandler(CalibrationCommand) as ICalibrationBase;
            CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");
            if (CalibrationHandler != null)
            {
                complianceCalibrationControl.CalibrationHandler = CalibrationHandler;
                // Subscribed on every connect and removed in Disconnect. Connecting twice without
                // disconnecting would raise the callback twice.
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
            if (CalibrationHandler != null && Instrument.IsMaster)
            {
                bool instrumentBusy = Instrument.IsBusy || Instrument.IsRunning;

                // Cancel stays enabled for the whole time the calibration waits for accept. Unlike
                // the bearing-friction section, there is no check on IsCompletingCalibration here.
                cancelButton.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;
                // A new calibration can start only from idle or completed, and never while the
                // instrument is busy or running a test.
                calibrateButton.Enabled = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !instrumentBusy;

                acceptButton.Enabled = CalibrationHandler.IsWaitingForAccept;

                // This branch does not change the expander's visibility.
                State = CalibrationState;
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
            if (InvokeRequired)
            {
                // BeginInvoke does not block the instrument thread. The UI update runs later and
                // reads the handler's state as it is at that point.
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

            // The failure check comes after the controls are refreshed, so the buttons are already
            // updated when the warning is shown. CalibrationTitle lets a derived section supply
            // its own title.
            if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
            {
                InformCalibrationFailed(CalibrationTitle, false);
            }
        }

        #region Event handling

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

        //! [shared.ComplianceCalibrationSection.ShowCurrentValueInHeader]
        /// <summary>
        /// Display Compliance with 1 decimal place
        /// in the compliance variable unit defined in the Variable xml
        /// </summary>
        protected virtual void ShowCurrentValueInHeader()
        {
            // Reads Compliance straight from RheologyGeometry, whereas bearing friction is read
            // through GeometryArHelper.
            double compliance = RheologyGeometry.Compliance;
            // The 1.0 factor shows the stored compliance value unscaled, in the unit of the
            // InstrumentComplianceAres variable.
            ShowCurrentValueInHeader(compliance, RheologyVariableConstants.InstrumentComplianceAres, Resources.ComplianceCalibrationHeader, 1.0);
        }
        //! [shared.ComplianceCalibrationSection.ShowCurrentValueInHeader]

        protected override void OnScalarChanged(Guid scalarId)
        {
            // Only the compliance scalar triggers a header refresh; changes to any other scalar
            // are ignored.
            if (scalarId == RheologyScalarIds.Compliance)
            {
                ShowCurrentValueInHeader();
            }
        }

        protected override void Disconnect()
        {
            if (CalibrationHandler != null)
            {
                CalibrationHandler.CalibrationStateChanged -= calibrationHandler_CalibrationStateChanged;
            }
        }

        /// <summary>
        /// Renaming a link label changes which named value it is bound to. These setters let a
        /// derived section rebind the header labels.
        /// </summary>
        protected void SetName_Link_Compliance_E(string name)
        {
            Link_Compliance_E.Name = name;
        }

        protected void SetName_Link_Compliance_U(string name)
        {
            Link_Compliance_U.Name = name;
        }

        /// <summary>
        /// Sets the name of the Link_ArCompliancePreviousValue_E.
        /// Called by the ArGeometryConfigurationSection
        /// </summary>
        /// <param name="name"></param>
        public void SetName_Link_ArCompliancePreviousValue_E(string name)
        {
            // Forwards to the embedded calibration control so the configuration section can rename
            // links it cannot reach directly.
            complianceCalibrationControl.SetName_Link_ArCompliancePreviousValue_E(name);
        }

        /// <summary>
        /// Sets the name of the Link_ArCompliancePreviousValue_U.
        /// Called by the ArGeometryConfigurationSection
        /// </summary>
        /// <param name="name"></param>
        public void SetName_Link_ArCompliancePreviousValue_U(string name)
        {
            complianceCalibrationControl.SetName_Link_ArCompliancePreviousValue_U(name);
        }

        /// <summary>
        /// Sets the name of the Link_ArComplianceNewValue_E.
        /// Called by the ArGeometryConfigurationSection
        /// </summary>
        /// <param name="name"></param>
        public void SetName_Link_ArComplianceNewValue_E(string name)
        {
            complianceCalibrationControl.SetName_Link_ArComplianceNewValue_E(name);
        }

        /// <summary>
        /// Sets the name of the Link_ArComplianceNewValue_U.
        /// Called by the ArGeometryConfigurationSection
        /// </summary>
        /// <param name="name"></param>
        public void SetName_Link_ArComplianceNewValue_U(string name)
        {
            complianceCalibrationControl.SetName_Link_ArComplianceNewValue_U(name);
        }


        /// <summary>
        /// Sets the name of the Link_ARGeometryComplianceCalibrationDate_E.
        /// Called by the ArGeometryConfigurationSection
        /// </summary>
        /// <param name="name"></param>
        public void SetName_Link_ARGeometryComplianceCalibrationDate_E(string name)
        {
            // Renames the date label that sits in the header, not one inside the embedded
            // calibration control.
            Link_ARGeometryComplianceCalibrationDate_E.Name = name;
        }

        /// <summary>
        /// Sets the text of the labelInformationText.
        /// Called by the ArGeometryConfigurationSection
        /// </summary>
        /// <param name="text"></param>
        public void SetText_labelInformationText(string text)
        {
            complianceCalibrationControl.SetText_labelInformationText(text);
        }
    }
}
