using static CalroVex.CommonComponents.InstrumentAresG3.CalDaemon.CalMode;
using static CalroVex.CommonComponents.InstrumentAresG3.CalDaemon.DSPCalMode;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon
{
    /// <summary>
    /// Scales the orthogonal normal position factor so that the measured peak displacement matches
    /// TargetDisp. It can be committed only when the factor lies between 124.65 and 152.50.
    /// </summary>
    public class OrthoNormalPosnCal : CalDaemonBase
    {
        private const double TargetDisp = 0.0036;  // Ortho target aplitude.

        //  The lab has experiment reuslts showing this value to be at most 1%
        //  between instruments, so we believe the hardware is consistant.
        private const double minValue = 124.65;
        private const double maxValue = 152.50;
        private const TocDef tdScale = CAL_XDUCER_ORTHO_POSN;


        private double peakDisplacement = double.NaN;
        private double calValue = double.NaN;
        private double previousCalValue = double.NaN;

        public OrthoNormalPosnCal(ISuperTartDB superTart) : base(superTart)
        {
            CalTocDef = CAL_XDUCER_ORTHO_VALID;
        }
        public override bool CanCommit
        {
            get
            {
                return calValue >= minValue && calValue <= maxValue;
            }
        }

        public double ScaleFactor
        {
            get
            {
                return calValue;
            }
            set
            {
                calValue = value;
            }
        }

        public double ScaleFactorMin => minValue;
        public double ScaleFactorMax => maxValue;

        public override bool Start()
        {
            tart.TartDic.Add(tdScale);
            // The value stored in the TDB becomes both the working value and the value Restore
            // goes back to.
            calValue = previousCalValue = tart.TartDic[tdScale].GetDouble();
            DebugNotify($"OrthoNormalPosnCal START {tdScale} {calValue}");

            SetTransducerMode(TORQUE_FRT | NORMAL_FRT);

            IsCalibrating = true;

            MonitorCalibration(true);
            return true;
        }

        public bool Run()
        {
           SendDSPCalibrate(OrthoPosn, 0, 0, 0, 0);
            return true;
        }

        public bool Stop()
        {
            SendDSPCalibrate(DSPCalMode.None, 0, 0, 0, 0);
            return true;
        }

        public override void Update(double x)
        {
            peakDisplacement = x;
            double ratio = peakDisplacement / TargetDisp;
            // The correction multiplies the current value, so repeated calls compound. For
            // example, with a factor of 140 and a measured peak of 0.0040, the ratio is 1.111 and
            // the new factor is about 155.6, which is over the maximum.
            calValue *= ratio;
            DebugNotify($"Update({x}) ratio: {ratio:F4} calibration value: {calValue:F4}");
            // Every Update stages the new value and pushes the settings out, even when it is
            // outside the range that can be committed.
            SaveCalConstant(tdScale, calValue); // stage a pending save of the value to the TDB
            PutSettings();  // Save the output settings in the TDB.
        }

        public override bool Close()
        {
            MonitorCalibration(false);
            IsCalibrating = false;
            return true;
        }

        public override bool Commit()
        {
            if(CanCommit)
            {
                DebugNotify($"OrthoNormalPosnCal COMMIT {tdScale} {calValue} (old: {previousCalValue})");
                SaveCalConstant(tdScale, calValue); // stage a pending save of the value to the TDB
                SetCalDate();                       // stage a pending save of the cal-valid date to the TDB
                DoTDBSave();                        // commit the dates and values to the TDB
                previousCalValue = calValue;
                return true;
            }

            return false;
        }

        public override bool Restore()
        {
            DebugNotify($"OrthoNormalPosnCal RESTORE {tdScale} {previousCalValue}");
            // Only stages the previous value. Without a later DoTDBSave it is not saved.
            SaveCalConstant(tdScale, previousCalValue); // stage a save of previous value to the TDB - we can't undo the live setting
            return true;
        }
    }
}
