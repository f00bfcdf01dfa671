/*
 * Runs a gain/bandwidth calibration for one of four transducer modes. Start reads the stored gain
 * constant, sets up the transducer and begins monitoring calibration results. The caller then
 * drives a 4Hz amplitude run and a 400Hz gain run, and each 400Hz update writes the trial gain to
 * the instrument at once. Commit makes the trial gain permanent with a calibration date and a TDB
 * save, while Close or Restore writes the original value back if a trial is still pending. Float
 * results from the base monitor go to the 4Hz or 400Hz event, depending on which run is active.
 */
using System;
using System.Threading.Tasks;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.InstrumentAresG3.CalDaemon
{
    /// <summary>
    /// Gain/BW calibration is done 4Hz and 400Hz and saved with a commit
    /// </summary>
    public class GainBandwidthCalDaemon : CalDaemonBase
    {

        /// <summary>
        /// Fixed at construction. It picks both the date TocDef and the gain TocDef, and
        /// setTransducerMode throws for any value outside the four handled modes.
        /// </summary>
        readonly CalMode mode;
        /// <summary>
        /// True from the first 400Hz update until Commit. While true, the instrument holds a trial
        /// gain that differs from CalXducerValue.
        /// </summary>
        bool canCommit;

        /// <summary>
        /// Test frequencies, sent as the second float parameter of the DSP calibrate command.
        /// </summary>
        const float FourHz = 4.0f;
        const float FourHundredHz = 400.0f;
        /// <summary>
        /// Initial amplitude set by Start, inside the 0.2 to 0.8 range that IsValidAmplitude
        /// accepts.
        /// </summary>
        const double AmplitudeStart = 0.605;
        /// <summary>
        /// Sent as the first integer parameter of the DSP calibrate command to pick the channel;
        /// xDucerMode holds one of these after setTransducerMode.
        /// </summary>
        const int TorqueMode = 0;
        const int NormalMode = 1;
        int xDucerMode;

        /// <summary>
        /// Gain BandWidth Ctor
        /// </summary>
        /// <param name="calMode"></param>
        /// <param name="superTart"></param>
        public GainBandwidthCalDaemon(CalMode calMode, ISuperTartDB superTart) : base(superTart)
        {
            mode = calMode;
            // Maps the mode to the TocDef that SetCalDate stamps on Commit. Any other mode keeps
            // the default set by the base constructor.
            switch(mode)
            {
                case CalMode.TORQUE_SPRING:
                    CalTocDef = TocDef.Toc_xdcr_torque_spring_gain;
                    break;
                case CalMode.TORQUE_FRT:
                    CalTocDef = TocDef.Toc_xdcr_torque_frt_gain;
                    break;
                case CalMode.NORMAL_SPRING:
                    CalTocDef = TocDef.Toc_xdcr_normal_spring_gain;
                    break;
                case CalMode.NORMAL_FRT:
                    CalTocDef = TocDef.Toc_xdcr_normal_frt_gain;
                    break;
            }
        }
        /// <summary>
        /// Torque/Normal setting TocDef
        /// </summary>
        public TocDef CalXDucerTocDef { get; private set; }
        /// <summary>
        /// Value for the selected xducer mode (S/F xducers)
        /// </summary>
        public float CalXducerValue { get; private set; }

        /// <summary>
        /// Set by caller from UI slider for setting up the calibration
        /// </summary>
        public double CurrentAmplitude { get; private set; }
        /// <summary>
        /// 1-10 in AresG2 based on motor inertia
        /// </summary>
        public double CurrentGainFactor { get; private set; }

        /// <summary>
        /// Called to determine if amplitude slider is within bounds
        /// </summary>
        /// <param name="amplitude"></param>
        /// <returns></returns>
        public bool IsValidAmplitude(double amplitude)
        {
            // Both bounds are inclusive; for example, 0.8 passes and 0.81 fails.
            return amplitude >= 0.2 && amplitude <= 0.8;
        }

        public bool IsValidGainFactor(double gainFactor)
        {
            return gainFactor >= 1.00 && gainFactor <= 10.00;
        }

        public bool IsValidGain(double gain)
        {
            return gain >= 1.00 && gain <= 10.00;
        }
        public override bool CanCommit
        {
            get => canCommit;
        }

        /// <summary>
        /// Starts calibration, sets up and notifications
        /// </summary>
        /// <returns></returns>
        public override bool Start()
        {
            DebugNotify($"GainBandwidthCalDaemon.Start() mode: {mode}");
            
            canCommit = false;
            // Puts the instrument in the busy Calibrating activity before any command goes out;
            // Close reverses this.
            IsCalibrating = true;
            // The pull completes before this call returns, so CalXducerValue is current when it
            // is copied below.
            GetRestoreTransducerCalAsync(false);
            CurrentGainFactor = CalXducerValue;
            CurrentAmplitude = AmplitudeStart;
            setTransducerMode();
            // Selects torque transducer range 2 and applies it with a global put-settings command
            // before monitoring starts.
            SetTorqueXducerRange(2);
            MonitorCalibration(true);
            // Routes float results from the base monitor to the 4Hz or 400Hz event. Close removes
            // this subscription.
            OnCalDoubleChanged += GainBandwidthCalDaemon_OnCalDoubleChanged;
            return true;
        }

        public override bool Close()
        {
            DebugNotify($"GainBandwidthCalDaemon.Close() mode: {mode} CanCommit: {CanCommit}");
            MonitorCalibration(false);
            OnCalDoubleChanged -= GainBandwidthCalDaemon_OnCalDoubleChanged;
            IsCalibrating = false;
            StopGainBandWidth();
            // A pending trial gain is written back here, so closing without Commit leaves the gain
            // read by Start or saved by the last Commit.
            if (CanCommit)
                Restore();
            return true;
        }

        public override void Update(double x)
        {
            throw new NotImplementedException("Use Update4Hz() or Update400Hz()");
        }

        /// <summary>
        /// Track which run is active for event routing. The update methods set them, and only
        /// StopGainBandWidth clears them, both at once.
        /// </summary>
        bool is400Hz = false, is4Hz = false;
        public void UpdateAmplitude4Hz(double amplitude)
        {
            is4Hz = true;
            CurrentAmplitude = amplitude;
            DebugNotify($"GainBandwidthCalDaemon.UpdateAmplitude4Hz = {CurrentAmplitude}");
            // Starts a 4Hz run at the given amplitude on the torque or normal channel. It leaves
            // the gain constant untouched, so it does not enable Commit.
            SendDSPCalibrate(DSPCalMode.GainBandwidth, xDucerMode, 0, (float)CurrentAmplitude, FourHz);
        }
        public void UpdateGainBandwidth400Hz(double gainfactor)
        {
            is400Hz = true;
            CurrentGainFactor = gainfactor;
            DebugNotify($"GainBandwidthCalDaemon.UpdateGainBandwidth400Hz = {CurrentGainFactor}");

            // Runs in the background so the caller returns at once. The trial gain is written,
            // then applied with put-settings, then the 400Hz run starts, with one second between
            // each step.
            Task.Run(async () =>
            {
                SaveCalConstant(CalXDucerTocDef, CurrentGainFactor);
                await Task.Delay(1000);
                PutSettings();
                await Task.Delay(1000);
                // Checked again after both delays, so a StopGainBandWidth during the wait keeps
                // the 400Hz command from going out.
                if (is400Hz)
                    SendDSPCalibrate(DSPCalMode.GainBandwidth, xDucerMode, 0, (float)CurrentAmplitude, FourHundredHz);
            });
            // Set without waiting for the background task that writes the gain.
            canCommit = true;
        }

        public void StopGainBandWidth()
        {
            // Clearing both flags stops float result forwarding and keeps a pending 400Hz task
            // from sending its command.
            is4Hz = is400Hz = false;

            DebugNotify("GainBandwidthCalDaemon.StopGainBandWidth()");
            SendDSPCalibrate(DSPCalMode.None, 0, 0, 0, 0);
        }
        /// <summary>
        /// Cancel any changes in the current session
        /// </summary>
        /// <returns></returns>
        public override bool Restore()
        {
            DebugNotify("GainBandwidthCalDaemon.Restore()");
            if(CanCommit)
            {
                // Writes back the gain read at Start or saved by the last Commit.
                SaveCalConstant(CalXDucerTocDef, CalXducerValue);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Save any calibration changes in the current session
        /// </summary>
        /// <returns></returns>
        public override bool Commit()
        {
            DebugNotify($"GainBandwidthCalDaemon.Commit() CanCommit: {CanCommit} old: {CalXducerValue} new: {CurrentGainFactor}");
            if (CanCommit)
            {
                // Cleared first, so a later Close or Restore no longer writes the old value back.
                canCommit = false;
                SaveCalConstant(CalXDucerTocDef, CurrentGainFactor);
                SetCalDate();
                DoTDBSave();
                // Becomes the baseline for later restores. For example, reading 3.0 at Start and
                // committing 4.5 makes a later restore write 4.5.
                CalXducerValue = (float)CurrentGainFactor;
                return true;
            }
            return false;
        }

        public event CalDaemonBase.CalDoubleChanged On4HzAmplitudeChng;
        public event CalDaemonBase.CalDoubleChanged On400HzAmplitudeChng;

        private void GainBandwidthCalDaemon_OnCalDoubleChanged(double dval)
        {
            // 400Hz is checked first, so after any 400Hz update, all float results go to
            // On400HzAmplitudeChng until StopGainBandWidth clears the flags.
            if (is400Hz)
                On400HzAmplitudeChng?.Invoke(dval);
            else if (is4Hz)
                On4HzAmplitudeChng?.Invoke(dval);
        }
        /// <summary>
        /// Initial setup
        /// </summary>
        private void setTransducerMode()
        {
            switch(mode)
            {
                case CalMode.TORQUE_SPRING:
                case CalMode.NORMAL_SPRING:
                    // Spring modes send both spring flags. An FRT mode pairs its own FRT flag with
                    // the other transducer's spring flag; for example, NORMAL_FRT sends
                    // TORQUE_SPRING | NORMAL_FRT.
                    SetTransducerMode(CalMode.TORQUE_SPRING | CalMode.NORMAL_SPRING);
                    break;
                case CalMode.TORQUE_FRT:
                    SetTransducerMode(CalMode.TORQUE_FRT | CalMode.NORMAL_SPRING);
                    break;
                case CalMode.NORMAL_FRT:
                    SetTransducerMode(CalMode.TORQUE_SPRING | CalMode.NORMAL_FRT);
                    break;
                default:
                    throw new Exception("Invalid transducer mode");
            }
            // Both torque modes map to TorqueMode (0), and both normal modes map to NormalMode
            // (1).
            xDucerMode = (mode == CalMode.TORQUE_FRT || mode == CalMode.TORQUE_SPRING) ? TorqueMode : NormalMode;
        }


        private async void GetRestoreTransducerCalAsync(bool bRestore)
        {
            // Get/restore the current Tocdef value based on mode and direction
            switch (mode)
            {
                case CalMode.TORQUE_SPRING:
                    CalXDucerTocDef = TocDef.Toc_xdcr_c_gain_t;
                    break;
                case CalMode.TORQUE_FRT:
                    CalXDucerTocDef = TocDef.Toc_xdcr_b_gain_t;
                    break;
                case CalMode.NORMAL_SPRING:
                    CalXDucerTocDef = TocDef.Toc_xdcr_c_gain_n;
                    break;
                case CalMode.NORMAL_FRT:
                    CalXDucerTocDef = TocDef.Toc_xdcr_b_gain_n;
                    break;
            }
            // Start passes false. In that case the gain is pulled with the 5000 default timeout,
            // and the call blocks until the value arrives.
            if(!bRestore)
            {
                // Get value
                CalXducerValue = (float)Task.Run(() => tart.PullAndGetObjectIgnoringTimeoutsAsync(CalXDucerTocDef, TimeoutDefault)).GetAwaiter().GetResult();
                CurrentGainFactor = CalXducerValue;
            }
            else
            {
                // push value
                tart.PushFloatObject(CalTocDef, CalXducerValue);
            }
            DebugNotify($"CalXducerValue: {mode} = {CalXducerValue} td = {CalXDucerTocDef} restore = {bRestore}");
        }
    }
}
