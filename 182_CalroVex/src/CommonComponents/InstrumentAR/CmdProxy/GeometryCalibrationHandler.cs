/*
 * Runs one of four calibrations through the AR instrument's calibration handlers and reduces the
 * outcome to true for success, false for failure and null for an abort. Each Run method stores the
 * calibration type in a shared field, looks up its handler by name, subscribes to state changes,
 * posts a start notification, performs the calibration and waits for the end notification. The
 * state callback posts that end notification and reads the shared type, so an instance runs one
 * calibration at a time.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using System.Windows.Forms;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;
using System.Xml.Serialization;
using System.Threading;

namespace CalroVex.CommonComponents.InstrumentAR.CmdProxy
{
    internal class GeometryCalibrationHandler
    {
        /// <summary>
        /// Source of the calibration handlers, which are looked up by name; it is cast to
        /// ArInstrument only to read the last communications error code.
        /// </summary>
        private IInstrumentAr arInstrument;

        private RheometerCalType calType;

        internal GeometryCalibrationHandler(IInstrumentAr ar)
        {
            arInstrument = ar;
        }

        /// <summary>
        /// Geometry inertia calibration; the three-state result comes from IsCalibrationSuccessful.
        /// </summary>
        internal bool? RunRotationalInertia()
        {
            calType = RheometerCalType.GEOM_INERTIA;

            GeometryInertiaCalibrationHandler gih = arInstrument.GetHandler("ARCalibrateGeometryInertia") as GeometryInertiaCalibrationHandler;

            // Subscribed before Perform so the state change that ends the run reaches the
            // callback, which posts the notification waited for below.
            gih.CalibrationStateChanged += GeomHdlr_CalibrationStateChanged;

            InstrControlNotify.Post("IC_STARTCALIBRATION", "CalType", calType);

            //When this function is called, calibrating UI has received the gotCycleSignal() and re-enables the calibrating panel.
            //Perform calibration here.
            gih.Perform();
            // Waits for IC_ENDCALIBRATION, which GeomHdlr_CalibrationStateChanged posts once the
            // handler is waiting for acceptance, failed or completed.
            TANotificationCenter.NotificationCenter.Manager.waitFor("IC_ENDCALIBRATION");

            // A run left waiting for acceptance is accepted automatically while the callback is
            // still subscribed, so the resulting state change is posted too.
            if (gih.IsWaitingForAccept)
                gih.Accept();

            gih.CalibrationStateChanged -= GeomHdlr_CalibrationStateChanged;
            

            return IsCalibrationSuccessful(gih);
        }

        internal bool? RunFriction()
        {
            calType = RheometerCalType.GEOM_FRICTION;

            BearingFrictionCalibrationHandler fric = arInstrument.GetHandler("ARBearingFrictionCorrection") as BearingFrictionCalibrationHandler;

            fric.CalibrationStateChanged += GeomHdlr_CalibrationStateChanged;

            InstrControlNotify.Post("IC_STARTCALIBRATION", "CalType", calType);

            fric.Perform();
            TANotificationCenter.NotificationCenter.Manager.waitFor("IC_ENDCALIBRATION");

            if (fric.IsWaitingForAccept)
                fric.Accept();

            fric.CalibrationStateChanged -= GeomHdlr_CalibrationStateChanged;


            return IsCalibrationSuccessful(fric);
        }

        /// <summary>
        /// Mapping type and iteration count are set before Perform so this run uses them.
        /// </summary>
        internal bool? RunRotationalMapping(BearingMappingType mapType, int iterationCount)
        {
            calType = RheometerCalType.GEOM_ROTMAP;

            RotationalMappingHandler rmh = arInstrument.GetHandler("ARRotationalMapping") as RotationalMappingHandler;

            rmh.BearingMappingType = mapType;
            rmh.IterationCount = iterationCount;

            rmh.CalibrationStateChanged += GeomHdlr_CalibrationStateChanged;

            InstrControlNotify.Post("IC_STARTCALIBRATION", "CalType", calType);

            rmh.Perform();
            TANotificationCenter.NotificationCenter.Manager.waitFor("IC_ENDCALIBRATION");

            if (rmh.IsWaitingForAccept)
                rmh.Accept();

            rmh.CalibrationStateChanged -= GeomHdlr_CalibrationStateChanged;


            return IsCalibrationSuccessful(rmh);
        }

        /// <summary>
        /// Same sequence with the instrument inertia handler, plus a one-second pause after
        /// acceptance before unsubscribing and judging the result.
        /// </summary>
        internal bool? RunInstrumentInertia()
        {
            calType = RheometerCalType.INSTR_INERTIA;

            InstrumentInertiaCalibrationHandler iih = arInstrument.GetHandler("ARCalibrateInstrumentInertia") as InstrumentInertiaCalibrationHandler;
         
            iih.CalibrationStateChanged += GeomHdlr_CalibrationStateChanged;

            InstrControlNotify.Post("IC_STARTCALIBRATION", "CalType", calType);

            iih.Perform();
            TANotificationCenter.NotificationCenter.Manager.waitFor("IC_ENDCALIBRATION");

            if (iih.IsWaitingForAccept)
            {
                iih.Accept();
            }

            //TAWPF-8440 Have experienced race issue with notification manager and instrument initialization that occurs
            //after registration of a new step. Anecdotally, it seems the notification request for ping arrives to
            //the instrument before instrument initialization has finished. Even without my change for 8440 inertia still can
            //fail once somewhere in the middle of the step. Using a sleep to resolve this.
            Thread.Sleep(1000);

            iih.CalibrationStateChanged -= GeomHdlr_CalibrationStateChanged;

            return IsCalibrationSuccessful(iih);
        }



        /// <summary>
        /// Posts every state change with the current calType; for the three end states it adds
        /// IC_FAILCALIBRATION when failed and IC_ENDCALIBRATION in all three.
        /// </summary>
        private void GeomHdlr_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {

            InstrControlNotify.Post("IC_CALIBRATIONCHANGE", calType, e.NewState);

            CalibrationBase alignCalHandler = sender as CalibrationBase;

            if (alignCalHandler.IsWaitingForAccept || alignCalHandler.IsFailed || alignCalHandler.IsCompleted)
            {
                if (alignCalHandler.IsFailed)
                    InstrControlNotify.Post("IC_FAILCALIBRATION", "CalType", calType);

                InstrControlNotify.Post("IC_ENDCALIBRATION", "CalType", calType);
            }

        }

       

        /// <summary>
        /// Checks in a fixed order: any abort flag or abort error code gives null; then a failure
        /// gives HandleFailure's answer; then the final state decides, with Idle and Completed
        /// true, UserAborted null and any other state false.
        /// </summary>
        private bool? IsCalibrationSuccessful(CalibrationBase calibration)
        {
            Rheology.AR.InstrumentAR.Bqr.Shared.Classes.TouchscreenLinkNotificationHandler.NotifyDebug(
            " Calibration failed: [calibration.IsFailed] " + calibration.IsFailed.ToString() + " Calibration Aborted: [calibration.IsAborted] " + calibration.IsAborted.ToString() +
            " Calibration Fail Reason Code: " + calibration.FailReason.ErrorCode.ToString());
            // Falls back to 0 when the instrument is not an ArInstrument or has no Comms; 0 is not
            // one of the abort codes.
            var errorCode = (arInstrument as ArInstrument)?.Comms?.LastErrorCode ?? 0;

            if(calibration.IsAborted || calibration.FailReason.IsUserAborted || calibration.FailReason.IsOperatorAborted || IsUserAborted(errorCode))
            {
                return null;
            }

            if(calibration.IsFailed)
            {
                // The fail reason code is tested again, so a failed run with code 31008 returns
                // null while one with code 12 returns false.
                return HandleFailure(calibration.FailReason.ErrorCode);                
            }

            switch (calibration.CalibratingState)
            {
                case CalibratingState.UserAborted:
                    return null;
                case CalibratingState.Idle:
                case CalibratingState.Completed:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only these two codes count as user aborts.
        /// </summary>
        private bool IsUserAborted(ushort errorCode) => errorCode == 30006 || errorCode == 31008;

        private bool? HandleFailure(ushort errorCode)
        {
            return IsUserAborted(errorCode) ? null as bool? : false;
        }


    }
}
