/*
 * Connects the encoder linearization section to the instrument's calibration handler and keeps its
 * controls in step with that handler. OnConnected looks the handler up by HandlerType, subscribes
 * to its state-change event and initializes the panel helper with the handler's scalar pool, and
 * Disconnect removes that subscription. State changes may arrive off the UI thread, so they are
 * marshalled before controls are refreshed. A failure message is then shown at most once until the
 * handler returns to Idle.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    public partial class EncoderLinearizationSection
    {
        private delegate void CalibrationStateChangedDelegate( CalibratingState oldState, CalibratingState newState );

        protected override void OnConnected()
        {
            base.OnConnected();

            // The as-cast gives null when the handler is absent or of another type, and the null
            // test below then skips subscription and panel setup.
            CalibrationHandler = ArInstrument.GetHandler(HandlerType) as CommonComponents.InstrumentAR.ICalibrationBase;

            CommonComponents.General.CheckParameter.ForAsFailure( CalibrationHandler, "CalibrationHandler as ICalibrationBase" );

            if( CalibrationHandler != null )
            {
                CalibrationHandler.CalibrationStateChanged += CalibrationHandlerOnCalibrationStateChanged;
                InitializePanelHelper( Instrument, components, CalibrationHandler.ScalarPool );
            }

            // This runs even without a handler, so the else branch in UpdateControls leaves the
            // calibrate button disabled.
            UpdateControls();
        }

        protected override void Disconnect()
        {
            if( CalibrationHandler != null )
            {
                // Removing the subscription stops a disconnected section from reacting to a
                // handler it no longer shows.
                CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerOnCalibrationStateChanged;
            }
        }

        protected override void UpdateControls()
        {
            if( ( CalibrationHandler != null ) && Instrument.IsMaster )
            {
                // Example: IsBusy true makes notReady true, so the button stays disabled even
                // while IsCalibrating is false.
                bool notReady = Instrument.IsBusy || Instrument.IsRunning;
                bool calibrationButtonEnabled = false;

                if( !CalibrationHandler.IsCalibrating )
                {
                    calibrationButtonEnabled = !notReady;
                }

                // Both the local readiness and the application's GuardianCanCalibrate flag must be
                // true.
                calibrateButton.Enabled = calibrationButtonEnabled && Utils.MainApp.App.GuardianCanCalibrate;

                groupBoxBeforeCalibration.Visible = ShowBeforeCalibrationInformation;

                resultsPanel.Visible = ShowValues;
                resultsValuesPanel.Visible = ShowValues;

                statusPanel.Visible = ShowStatus;
            }
            else
            {
                calibrateButton.Enabled = false;
            }

            // State is refreshed in both branches, also when no handler is connected.
            State = CalibrationState;
        }

        private void CalibrationHandlerOnCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            if( InvokeRequired )
            {
                // BeginInvoke queues the call on the UI thread without blocking the thread that
                // raised the event.
                BeginInvoke( new CalibrationStateChangedDelegate(OnCalibrationStateChanged), e.OldState, e.NewState );
            }
            else
            {
                OnCalibrationStateChanged( e.OldState, e.NewState );
            }
        }
        private void OnCalibrationStateChanged( CalibratingState oldState, CalibratingState newState )
        {
            System.Diagnostics.Trace.WriteLine( "Enclin section OnCalibStateChanged " + newState.ToString() );

            UpdateOnCalibrationStateChanged();
            UpdateControls();

            switch( newState )
            {
                case CalibratingState.Idle:
                    FailMessageShown = false;
                    break;
                case CalibratingState.CalibrationFailed:
                    // FailMessageShown is cleared only on Idle, so repeated CalibrationFailed
                    // reports without an Idle in between show the message once.
                    if( !FailMessageShown && !(oldState == newState) )
                    {
                        InformCalibrationFailed(null, false);
                        FailMessageShown = true;
                    }
                    break;
                default:
                    break;
            }
        }
        private bool FailMessageShown
        { get; set; }

        private void EncoderLinearizationSectionLoad( object sender, EventArgs e )
        {
            if( !DesignMode )
            {
                controlExpander.ExpandedState = ShowCalibration;

                UpdateControls();
            }
        }
        private void CalibrateButtonClick( object sender, EventArgs e )
        {
            OnCalibrateButtonClick();
        }
        protected virtual void OnCalibrateButtonClick()
        {
            StartCalibration(false);
        }
    }
}
