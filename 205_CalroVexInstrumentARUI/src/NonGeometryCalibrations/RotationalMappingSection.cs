/*
 * Connects a collapsible panel to the instrument's "ARRotationalMapping" calibration handler and
 * keeps its buttons, panels and required-state in step with that handler and the instrument.
 * OnConnected fetches the handler and hands it to the embedded mapping control. It also subscribes
 * to calibration-state and selected-geometry events and registers an idle-time check; Disconnect
 * removes these again. Calibration-state events can arrive off the UI thread, so they are
 * marshalled before the controls are refreshed. The calibrate button starts a calibration, but
 * first asks the user to confirm when the gap is invalid and the current geometry is not SPP25.
 */
using System;
using System.Windows.Forms;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Rheology.AR.InstrumentARUI;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    /// <summary>
    /// Section used inside the calibration view to enable the rotational mapping calibration
    /// </summary>
    public partial class RotationalMappingSection : ArCalibrationSectionBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RotationalMappingSection()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because controlExpander is still null until
            // the designer code creates it.
            Expander = controlExpander;
        }

        /// <summary>
        /// Define that the panel local values has to be the master visible form that indicates the
        /// expander can be openned or closed
        /// </summary>
        /// <value>The master form.</value>
        protected override Control MasterForm => panelLocalValues;

        /// <summary>
        /// Indicates if this control is attached to the geometry view
        /// </summary>
        public bool AttachedToGeometry { get; set; }

        /// <summary>
        /// Returning false tells the base class not to dispose the handler, which this section
        /// obtains from the instrument rather than creating.
        /// </summary>
        protected override bool DoDisposeCalibrationHandler => false;

        /// <summary>
        /// Must be overridden to be able to complete the connection to the specific calibration handler
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            // The `as` cast gives null when the handler is missing or has another type.
            // CheckParameter reports that case, and the null check below then skips all wiring.
            CalibrationHandler = ArInstrument.GetHandler("ARRotationalMapping") as ICalibrationBase;
            CheckParameter.ForAsFailure(CalibrationHandler, nameof(CalibrationHandler) + " as ICalibrationBase");

            if (CalibrationHandler != null)
            {
                // UI Components
                rotationalMappingControl.CalibrationHandler = CalibrationHandler;

                // Events
                CalibrationHandler.CalibrationStateChanged += CalibrationHandlerOnCalibrationStateChanged;

                // Initial configuration
                InitializePanelHelper(Instrument, components, CalibrationHandler.ScalarPool);
            }

            // This runs even with a null handler; the else branch of UpdateControls then disables
            // the cancel button, the calibrate button and the mapping control.
            UpdateControls();

            var geoManager = InstrumentGeometry.GeometryManager;

            if (geoManager != null)
            {
                // If a new geometry is activated, check the visibility of the button go to rotational mapping.
                // Apply also when the geometry is completed / deleted
                geoManager.SelectedGeometryChanged += GeometryManagerSelectedGeometryChanged;
            }

            // The idle scheduler calls CheckMappingRequired with a one-minute TimeSpan setting.
            // Disconnect removes it by passing the same method.
            App.IdleScheduler.AddClientForIdleProcessing(0, new TimeSpan(0, 1, 0), CheckMappingRequired);
        }

        private void GeometryManagerSelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Must be overridden to be able to update the controls
        /// </summary>
        protected override void UpdateControls()
        {
            if (CalibrationHandler != null && Instrument.IsMaster)
            {
                // Example: with the handler Completed and the instrument running, busy is true, so
                // calibrate is disabled. Cancel stays enabled while calibrating or waiting for
                // accept, whatever the busy state.
                bool busy = Instrument.IsBusy || Instrument.IsRunning;

                cancelButton.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;
                calibrateButton.Enabled =
                    (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !busy;

                rotationalMappingControl.Enabled = !busy;
            }
            else
            {
                cancelButton.Enabled = false;
                calibrateButton.Enabled = false;
                rotationalMappingControl.Enabled = false;
            }

            // When the section is not attached to geometry, DHR instruments hide every calibration
            // panel and report Unknown. Other instruments hide the DHR go-to-geometry panel and
            // report the handler's CalibrationState.
            if (!AttachedToGeometry)
            {
                if (Instrument != null)
                {
                    if (ArInstrument.IsDhrInstrument)
                    {
                        panelCalibration.Visible = false;
                        controlExpander.Visible = false;
                        panelLocalValues.Visible = false;
                        State = CalibrationRequiredState.Unknown;
                    }
                    else
                    {
                        panelDHRGeometry.Visible = false;
                        State = CalibrationState;
                    }

                    // can not be geometry, can be RM
                    buttonGoToGeometry.Enabled = !Instrument.IsBusy;
                }
                else
                {
                    State = CalibrationRequiredState.Unknown;
                }
            }
            else
            {
                // AttachedToGeometry is true in this branch, so panelGeometry is always hidden
                // here.
                panelGeometry.Visible = !AttachedToGeometry;
                panelDHRGeometry.Visible = false;
                buttonGoToGeometry.Enabled = false;
                State = CalibrationState;
            }
        }

        private void CalibrationHandlerOnCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the update on the UI thread and passes only the old state.
                // The current state is read from the handler when the queued call runs.
                BeginInvoke(new CalibrationStateChangedDelegate(OnCalibrationStateChanged), e.OldState);
            }
            else
            {
                OnCalibrationStateChanged(e.OldState);
            }
        }

        private delegate void CalibrationStateChangedDelegate(CalibratingState oldState);

        private void OnCalibrationStateChanged(CalibratingState oldState)
        {
            UpdateOnCalibrationStateChanged();
            UpdateControls();

            // A failure whose reason is a user abort is kept out of the failure message.
            if (CalibrationHandler.CalibratingState == CalibratingState.Failed && !CalibrationHandler.FailReason.IsUserAborted)
            {
                InformCalibrationFailed(Resources.RotationalMappingTitle, false);
            }

            // The panel is shown while calibrating and hidden otherwise. The exception is a
            // transition into or out of UserAborted, which leaves ShowCalibration unchanged.
            if (CalibrationHandler.IsCalibrating)
            {
                ShowCalibration = true;
            }
            else if (oldState != CalibratingState.UserAborted && CalibrationHandler.CalibratingState != CalibratingState.UserAborted)
            {
                ShowCalibration = false;
            }
        }

        private void RotationalMappingSectionLoad(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                // Outside the designer, the expander opens or closes to match ShowCalibration
                // before the controls are refreshed.
                controlExpander.ExpandedState = ShowCalibration;

                // Update controls
                UpdateControls();
            }
        }

        private void CalibrateButtonClick(object sender, EventArgs e)
        {
            var proceed = true;

            // If the real-time parameters are not IArRealTimeParameters, the gap check is skipped
            // and calibration starts without a prompt.
            var arRealTimeParameters = ArInstrument.RealTimeParameters as IArRealTimeParameters;
            CheckParameter.ForAsFailure(arRealTimeParameters, nameof(ArInstrument.RealTimeParameters) + " as IArRealTimeParameters");

            if (arRealTimeParameters != null)
            {
                var gapIsValid = arRealTimeParameters.IsGapValid;
                // disable gap warning message when SPP geometry in use
                // rotational mapping is typically have a large gap and is safe to use with the SPP geometry
                var sppGeometryInUse = ((IActivityHandler) CalibrationHandler).Instrument.GetCurrentGeometry()
                    .Type == GeometryType.SPP25;
                // Example: with an invalid gap and a non-SPP25 geometry, the warning is shown. Any
                // answer other than Yes leaves proceed false, so no calibration starts.
                if (!gapIsValid && !sppGeometryInUse)
                {
                    var result = TAMessageBox.Show(
                        this,
                        Resources.RotationalMappingTitle,
                        Resources.RotationalMappingGapWarning,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning,
                        () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_NonGeometryCalibrations_RotationalMappingSection_PromptRotationalMappingGapWarning());

                    if (result != DialogResult.Yes)
                    {
                        proceed = false;
                    }
                }
            }

            if (proceed)
            {
                StartCalibration(false);
            }
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            CancelCalibration();
        }

        protected override void Disconnect()
        {
            // The event subscriptions are removed only when a handler exists. The idle client
            // below is removed in every case.
            if (CalibrationHandler != null)
            {
                CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerOnCalibrationStateChanged;

                var geoManager = InstrumentGeometry.GeometryManager;

                if (geoManager != null)
                {
                    geoManager.SelectedGeometryChanged -= GeometryManagerSelectedGeometryChanged;
                }
            }

            App.IdleScheduler.RemoveClientForIdleProcessing(CheckMappingRequired);
        }

        private void ButtonGoToGeometryClick(object sender, EventArgs e)
        {
            // Opens the current geometry view and passes the same handler name that OnConnected
            // uses.
            InstrumentGeometry.ViewCurrentGeometry("ARRotationalMapping");
        }

        private void CheckMappingRequired(object sender, EventArgs e)
        {
            // Applies the same State rule as UpdateControls without touching any control. Attached
            // sections and non-DHR instruments report CalibrationState; DHR instruments and a null
            // Instrument report Unknown.
            var calRequired = false;

            if (!AttachedToGeometry)
            {
                if (Instrument != null)
                {
                    calRequired = !ArInstrument.IsDhrInstrument;
                }
            }
            else
            {
                calRequired = true;
            }

            State = calRequired ? CalibrationState : CalibrationRequiredState.Unknown;
        }
    }
}
