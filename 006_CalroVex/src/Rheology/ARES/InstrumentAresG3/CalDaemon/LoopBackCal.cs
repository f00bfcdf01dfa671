/*
 * Runs the firmware loopback self-test and reports three pass/fail results. Start turns on
 * calibration monitoring and subscribes to the calibration integer event; Update clears the
 * results and asks the DSP to run the loopback. When the firmware posts its result word, the
 * handler unpacks three 2-bit fields into Analog1, Analog2 and COM1 and raises StatusesChanged.
 * Close reverses Start and returns the DSP to no calibration mode, and Commit always stamps the
 * loopback calibration date and saves.
 */
using System;

using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

using static CalroVex.CommonComponents.InstrumentAresG3.CalDaemon.DSPCalMode;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon
{
    public class LoopBackCal : CalDaemonBase
    {
        public event EventHandler StatusesChanged;

        public LoopBackCal(ISuperTartDB superTart) : base(superTart)
        {
            CalTocDef = CAL_DATE_LOOP_BACK;
        }

        public override bool CanCommit => true;

        //
        //  Note! These statuses are also declared as constants in the firmware. We'll want to keep
        //  them the same.
        //

        public LoopBackStatus Analog1 { get; private set; }
        public LoopBackStatus Analog2 { get; private set; }
        public LoopBackStatus COM1 { get; private set; }

        public override bool Start()
        {
            IsCalibrating = true;
            MonitorCalibration(true);
            // The handler is added on every call to Start and removed in Close.
            OnCalIntChanged += LoopBackCal_OnCalIntChanged;

            return true;
        }

        /// <summary>
        /// Bits 0–1, 2–3 and 4–5 are cast to the three statuses; for example 0x19 (binary 011001)
        /// gives Analog1 = 1, Analog2 = 2 and COM1 = 1.
        /// </summary>
        private void LoopBackCal_OnCalIntChanged(int ival)
        {
            DebugNotify($"CalInt 0x{ival:X}");
            Analog1 = (LoopBackStatus)(ival & 0x3);
            Analog2 = (LoopBackStatus)(ival >> 2 & 0x3);
            COM1 = (LoopBackStatus)(ival >> 4 & 0x3);
            StatusesChanged?.Invoke(this, EventArgs.Empty);
            DebugNotify($"Analog1:{Analog1} Analog2:{Analog2} COM1:{COM1}");
        }

        public override bool Close()
        {
            OnCalIntChanged -= LoopBackCal_OnCalIntChanged;
            // Sending None takes the DSP out of loopback mode before monitoring stops.
            SendDSPCalibrate(None, 0, 0, 0, 0);
            MonitorCalibration(false);
            IsCalibrating = false;
            return true;
        }

        public override bool Commit()
        {
            if (CanCommit)
            {
                SetCalDate();
                DoTDBSave();
                return true;
            }
            return false;
        }

        public void Update()
        {
            // Results are reset first so that stale values are not shown while waiting for the new
            // result word.
            Analog1 = Analog2 = COM1 = LoopBackStatus.NotTested;
            SendDSPCalibrate(LoopBack, 0, 0, 0, 0);
        }
    }
}
