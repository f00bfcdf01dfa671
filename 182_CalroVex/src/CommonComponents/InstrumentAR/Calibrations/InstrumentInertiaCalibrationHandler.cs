/*
 * Calibrates the instrument's own inertia on top of InertiaCalibrationHandler. It reports
 * calibration as required until the instrument object says its inertia is calibrated, and it seeds
 * PreviousValue from the instrument's current inertia. Storing writes the new value to the
 * instrument object and sends the total system inertia. It also tells the document manager when a
 * calibration starts and when it finally completes.
 */
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    internal class InstrumentInertiaCalibrationHandler : InertiaCalibrationHandler
    {
        private const ushort InertiaValueOutOfRangeNotification = 32002;

        public InstrumentInertiaCalibrationHandler(ArInstrument instrument)
            : base(instrument)
        {
        }

        public override string Title => Resources.InstrumentInertiaCalibrationTitle;

        public override CalibrationRequiredState CalibrationRequiredState
        {
            get
            {
                return InstrumentLocal.IsInstrumentInertiaCalibrated ?
                    CalibrationRequiredState.Done :
                    CalibrationRequiredState.Required;
            }
        }

        public override string BeforeCalibrationText
        {
            get { return Resources.EnsureNoGeometryAttached; }
        }

        protected override string CalibrationName => "Instrument inertia";

        public override void Initialize()
        {
            base.Initialize();
            // Runs after base.Initialize, which adds the PreviousValueId scalar that this setter
            // writes to.
            PreviousValue = InstrumentLocal.InstrumentInertia;
        }

        protected override ActualCommsError StoreNewInertiaValue(double inertia)
        {
            // In the aborted, failed or reinstating states nothing is stored, and no error is
            // returned.
            if (CalibratingState != CalibratingState.UserAborted &&
                CalibratingState != CalibratingState.Failed &&
                CalibratingState != CalibratingState.ReinstatingInstrument)
            {
                // The local inertia is set before sending. PreviousValue follows only when the
                // send succeeds.
                InstrumentLocal.InstrumentInertia = inertia;
                var result = InstrumentLocal.SendTotalSystemInertia(CommsRequestFlags.None);
                if (result.IsNoError)
                {
                    PreviousValue = inertia;
                }
                return result;
            }
            else
            {
                return ActualCommsError.NoError;
            }
        }

        protected override void OnCalibrationStarted()
        {
            base.OnCalibrationStarted();
            InstrumentLocal.DocumentManager.OnCalibrationStarted(ArInstrumentDocumentType.InstrumentCalibrations, this);
        }

        protected override void OnCalibrationCompleted(ActualCommsError failReason,
            CalibratingState newState)
        {
            Trace.WriteLine("Inertia OnCalibrationComplete " + newState);
            base.OnCalibrationCompleted(failReason, newState);
           
            // Tests the state after the base call rather than newState. The WaitingForAccept
            // report from PerformCalibration does not close the document entry; a later
            // completion, such as Accept's Idle, does.
            if (CalibratingState != CalibratingState.WaitingForAccept)
            {
                InstrumentLocal.DocumentManager.OnCalibrationCompleted(ArInstrumentDocumentType.InstrumentCalibrations);
            
            }
           
        }

        protected override ActualCommsError CheckInertia(double inertia)
        {
            return CheckInertia(inertia, InertiaValueOutOfRangeNotification,
                Resources.InstrumentInertiaValueOutOfRange);
        }
    }
}
