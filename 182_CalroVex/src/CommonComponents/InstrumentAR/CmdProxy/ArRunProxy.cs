using System;
using System.Diagnostics;
using System.Collections.Generic;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk.Units;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.PyThunk;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;
using CalroVex.CommonComponents.RheologyGeneral.Pythunk;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.Utils.PyThunk.Units;

namespace CalroVex.CommonComponents.InstrumentAR.CmdProxy
{
    /// <summary>
    /// Executes commands of the run command board
    /// </summary>
    internal class ArRunProxy : IRheoRunProxy
    {
        private const int cmdDelaytime = 3000; // time to delay before and after motion in ms
        private const int cmdPollTime = 500;   // time between polls of the instrument for the stage
        private const int cmdTimeout = 600000; // 10 minutes of waiting is enough
        private const double gapLimit = 0.1;     // Immediate start of gap zero (down to one micron)

        //-------------------------------------------------------
        #region control objects
        private ArGapControl gapContrl { get { return Instrument.GapControl as ArGapControl; } }
        private ArTemperatureControl tempContrl { get { return Instrument.TemperatureControl as ArTemperatureControl; } }
        private ArMotorControl motorContrl { get { return Instrument.MotorControl as ArMotorControl; } }
        #endregion control objects
        //-------------------------------------------------------

        #region member variables
        ArInstrument Instrument { get; set; }
        #endregion member variables

        internal ArRunProxy(ArInstrument instr)
        {
            Instrument = instr;
            limits_proxy = new RheologyGeneral.PyThunk.InstrControlLimits(instr);
        }
        #region IRheoRunProxy general

        /// <summary>
        /// Stops any running test
        /// </summary>
        /// <returns>True if the instrument was running a test that has been canceled</returns>
        public bool Reset()
        {
            // Enable instrument if disabled due to run error
            if (!InstrControlNotify.PostErrorAbortOffline()) return false;

            return Instrument.StopTest(false);
        }
        public RunState InstrumentRunState { get { return Instrument.RunState; } }
        public string InstrumentRunStateString { get { return InstrumentRunState.ToString(); } }

        public bool IsOnline { get { return Instrument.IsOnline; } }

        #region Temperature

        /// <summary>
        /// Same as Equilibrate with doWait false: the set point is sent without waiting for the
        /// temperature to settle.
        /// </summary>
        public void Soak(double waitTime)
        {
            Equilibrate(waitTime, false);
        }

        public void Soak(double waitTime, TimeUnits timeUnits)
        {
            Equilibrate(waitTime.ToInternal(timeUnits), false);
        }
        public bool Soak(int waitTime, TimeUnits timeUnits)
        {
            return Equilibrate(((double)waitTime).ToInternal(timeUnits), false);
        }
        /// <summary>
        /// Waits on the temperature; waitTime is already in internal time units.
        /// </summary>
        public bool Equilibrate(double waitTime)
        {
            return Equilibrate(waitTime, true);
        }
        public bool Equilibrate(double waitTime, bool doWait)
        {
            bool result = false;

            try
            {
                // Runs the set-and-wait on a thread-pool task and blocks until it ends. Any
                // exception thrown inside reaches the catch blocks below wrapped in an
                // AggregateException.
                var exec = System.Threading.Tasks.Task.Run(() =>
                {
                    // Enable instrument if disabled due to run error
                    if (!InstrControlNotify.PostErrorAbortOffline()) return false;

                    double tempCmd;
                    // The set point is read back from the temperature bucket, so a previous
                    // SetIsoTemp must have stored it. If the id is missing the method returns
                    // false and no command is sent.
                    if (getTempDoubleScalar(ARScalarIds.ARTemperatureUserSetPoint, out tempCmd))
                    {
                        // waitTime is cast to int, so any fractional part is dropped; for example,
                        // 2.9 becomes 2.
                        return tempContrl.SetTemperatureAndWait(tempCmd, doWait, (int)waitTime, false).IsNoError;
                    }

                    return false;
                });

                exec.Wait();
                result = exec.Result;
            }
            catch (System.Threading.ThreadAbortException)
            { // thrown if INI/PREHEAT test is aborted.
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialogDebug("Exception in ArRunProxy.Equilibrate(double, bool)", ex);
            }

            return result;
        }
        public virtual bool Equilibrate(int waitTime, TimeUnits timeUnits)
        {
            return Equilibrate(((double)waitTime).ToInternal(timeUnits));
        }
        public virtual bool Equilibrate(double waitTime, TimeUnits timeUnits)
        {
            return Equilibrate(waitTime.ToInternal(timeUnits));
        }

        public bool SetIsoTemp(double tempCmd)
        {
            // An out-of-limit value is rejected before anything is written to the instrument.
            if (!InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.IsoTemp, tempCmd)) return false;

            // The set point must be stored in the bucket before SetTemperature runs, because that
            // command uses the stored value.
            setTempDoubleScalar(ARScalarIds.ARTemperatureUserSetPoint, tempCmd);
            tempContrl.DoCommand(TemperatureControlCommand.SetTemperature);
            return true;
        }

        public bool SetIsoTemp(double tempCmd, TemperatureUnits tempUnits)
        {
            return SetIsoTemp(tempCmd.ToInternal(tempUnits));
        }
        public bool SetIsoTemp(int tempCmd, TemperatureUnits tempUnits)
        {
            return SetIsoTemp((double)tempCmd, tempUnits);
        }
        #endregion Temperature

        public IInstrControlLimits limits_proxy { get; private set; }

        public List<string> SignalSet
        {
            get
            {
                var sigList = new List<string>();
                var sigSet = new ArRealTimeSignalSet().GetSignalSet();
                foreach (var id in sigSet)
                {
                    var v = VariablesManager.Instance.FindVariable(id);
                    if (v != null)
                        sigList.Add(v.Name);
                }
                return sigList;
            }
        }
        public bool GapSet(double gapCmd, GapUnits gapUnits)
        {
            double gapCmdScale = gapCmd.ToInternal(gapUnits);
            // The limit is checked on the converted value in internal units, not on the raw
            // argument.
            if (!InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.Gap, gapCmdScale)) return false;

            // Only issue command if gap is not negative
            double gapScale = gapCmd.ToInternal(gapUnits);
            // The stored value's return is ignored. If the id is missing, SetGap still runs
            // against whatever gap is already stored.
            setGapDoubleScalar(ARScalarIds.ControlSetGap, gapScale);
            gapContrl.DoCommand(GapControlCommand.SetGap);

            // Wait for the gap motion to end.
            waitForGapIdle();

            return true;
        }
        /// <summary>
        /// Executes a gap command and waits for the gap motion to end
        /// </summary>
        /// <param name="gapCmd"> the gap command</param>
        /// <returns> true if the gap has been moved successfully </returns>
        public bool GapCommand(GapCmdType gapCmd)
        {
            // Enable instrument if disabled due to run error
            if (!InstrControlNotify.PostErrorAbortOffline()) return false;

            gapContrl.DoCommand(stageCommandFromGapCmdType(gapCmd));

            // A zero-gap command needs a different wait than the other moves, because while
            // zeroing the gap can report fixed and stopped.
            if (gapCmd == GapCmdType.ZeroGap)
                waitforGapZero();
            else
                waitForGapIdle();

            // Always returns true once the command is sent; a failure only shows up through the
            // abort posted by the wait.
            return true;
        }

        /// <summary>
        /// Sets the interaction between the test fixtures to zero
        /// </summary> 
        /// <returns> true if the gap has been moved successfully </returns>
        public bool GapZero()
        {
            // Enable instrument if disabled due to run error
            if (!InstrControlNotify.PostErrorAbortOffline()) return false;

            gapContrl.DoCommand(GapControlCommand.ZeroGap);
            waitforGapZero();
            return true;
        }

        /// <summary>
        /// Zeros the normal force transducer
        /// </summary>
        /// <returns> true if the tared successfully </returns>
        public bool GapTare()
        {
            // Enable instrument if disabled due to run error
            if (!InstrControlNotify.PostErrorAbortOffline()) return false;

            // Sends ForceZeroGap through the gap control, which is a different path from
            // TareTransducer's motor ZeroNormalForce command.
            gapContrl.DoCommand(GapControlCommand.ForceZeroGap);
            waitForGapIdle();
            return true;
        }

        /// <summary>
        /// Sets the gap velocity with a maximum normal force
        /// </summary>
        /// <param name="rateCmd"> the gap velocity</param>
        /// <param name="time"> for how long the velocity should be applied </param>
        /// <param name="forceLimit"> the maximum normal force</param>
        /// <returns> true if the velocity has been applied successfully </returns>
        public bool GapMoveRate(double rateCmd, double time, double forceLimit)
        {
            // Enable instrument if disabled due to run error
            if (!InstrControlNotify.PostErrorAbortOffline()) return false;

            // not available for AR
            InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        /// <summary>
        /// Sets the gap velocity with a maximum normal force
        /// </summary>
        /// <param name="forceCmd"> the normal force </param>
        /// <param name="time"> for how long the force should be applied </param>
        /// <param name="maxRate"> the maximum gap velocity</param>
        /// <returns> true if the force has been applied successfully </returns>
        public bool GapMoveForce(double forceCmd, double time, double maxRate)
        {
            // Enable instrument if disabled due to run error
            if (!InstrControlNotify.PostErrorAbortOffline()) return false;

            // not available for AR
            InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        /// <summary>
        /// Hold the normal force constant by moving the gap accordingly
        /// </summary>
        /// <param name="forceCmd">the normal force</param>
        /// <returns> true if the force has been applied successfully </returns>
        public bool gapHoldForce(double forceCmd)
        {
            if (!InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.Force, forceCmd)) return false;

            // Unlike the other gap moves, this returns without waiting; the force hold continues
            // after the call returns.
            setGapDoubleScalar(ARScalarIds.ControlNormalForce, forceCmd);
            gapContrl.DoCommand(GapControlCommand.ApplyNormalForce);
            return true;
        }

        /// <summary>
        /// Hold the normal force constant by moving the gap accordingly
        /// </summary>
        /// <param name="forceCmd">the normal force</param>
        /// <returns> true if the force has been applied successfully </returns>
        public bool GapHoldForce(double forceCmd, ForceUnits forceUnits)
        {
            return gapHoldForce(forceCmd.ToInternal(forceUnits));
        }

        /// <summary>
        /// Stops the motion of the gap
        /// </summary>
        /// <returns></returns>
        public bool GapStop()
        {
            // Enable instrument if disabled due to run error
            if (!InstrControlNotify.PostErrorAbortOffline()) return false;

            gapContrl.DoCommand(GapControlCommand.Stop);
            return true;
        }

        public bool GapAutoTension(bool isTension, double force, double window,
            double maxDistDown, double maxDistUp, bool setInitial, bool returnToWindow)
        {
            // Each limit is checked in order, and the first failure returns before anything is
            // sent. The window is checked against the force limits.
            if (!InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.Force, force)) return false;
            if (!InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.Force, window)) return false;

            if (!InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.MaxDistDown, maxDistDown)) return false;
            // maxDistUp is checked against the MaxDistDown limit, so both directions share one
            // limit.
            if (!InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.MaxDistDown, maxDistUp)) return false;

            // Option flags combine with OR, so both flags may be set together.
            ControlNormalForceOptions options = ControlNormalForceOptions.None;
            if (setInitial)
                options |= ControlNormalForceOptions.SetInitialValue;

            if (returnToWindow)
                options |= ControlNormalForceOptions.ReturnToWindow;

            TensionOrCompression tenOrComp = isTension ? TensionOrCompression.Tension : TensionOrCompression.Compression;

            return gapContrl.SendNormalForceControl(AutoTensionMode.SetNewForce,
                tenOrComp, force, window, maxDistDown, maxDistUp, options).IsNoError;
        }
        public bool GapAutoTension(bool isTension, double force, double window, ForceUnits forceUnits,
            double maxDistDown, double maxDistUp, GapUnits gapUnits, bool setInitial, bool returnToWindow)
        {
            // The force and window share one unit, and both distances share the gap unit.
            return GapAutoTension(isTension, 
                force.ToInternal(forceUnits), window.ToInternal(forceUnits), 
                maxDistDown.ToInternal(gapUnits), maxDistUp.ToInternal(gapUnits), 
                setInitial, returnToWindow);
        }

        /// <summary>
        /// Zeros the normal force transducer
        /// </summary>
        /// <returns> true if the tared successfully </returns>
        public bool TareTransducer(bool bTareFlag = true)
        {
            // Enable instrument if disabled due to run error
            if (!InstrControlNotify.PostErrorAbortOffline()) return false;

            // Only taring is allowed; passing false posts a forbidden abort.
            if (bTareFlag)
            {
                motorContrl.DoCommand(MotorControlCommand.ZeroNormalForce);
                return true;
            }

            // Forbidden to untare a transducer 
            InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        /// <summary>
        /// Set the normal force range of the instrument.  No AR instrument support.
        /// </summary>
        public bool SetTranducerRange(TransducerRange range)
        {
            // if range unsupported, return false
            InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        public bool SetTransducerRange(TransducerRange range)
        {
            return SetTranducerRange(range);
        }

        /// <summary>
        /// Set the normal force mode to manual
        /// </summary>
        public bool SetTransducerMode(TransducerMode mode)
        {
            //not supported on the Ar
            return NotifyNotSupported("SetTransducerMode");
        }
        #endregion

        #region IRheoRunProxy motor

        public double StrainConstant { get { return currentGeometry.StrainConstant; } }
        public double StressConstant { get { return currentGeometry.StressConstant; } }

        /// <summary>
        /// Zeros the displacement
        /// </summary>
        /// <returns> true if zero command sent to the motor </returns>
        public bool TareDisplacement()
        {
            // Motor level commands should be in ArTcl
            InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        /// <summary>
        /// Sends the motor to alignment position
        /// </summary>
        /// <returns> true if the motor was sent to alignment position </returns>
        public bool MotorGotoAlignmentPosition()
        {
            InstrControlNotify.PostForbiddenAbort(); // should never be called.
            return false;
        }

        /// <summary>
        /// Sends the motor to home position
        /// </summary>
        /// <returns> true if the motor was sent to home position </returns>
        public bool MotorGotoHomePostion()
        {
            // Enable instrument if disabled due to run error
            if (!InstrControlNotify.PostErrorAbortOffline()) return false;

            return motorContrl.GoToDefaultMotorPosition().IsNoError;
        }

        /// <summary>
        /// Stops the motor's motion
        /// </summary>
        /// <param name="lockMotor"> lock the motor or not</param>
        /// <returns> true if the motor was stopped </returns>
        public bool MotorStop(bool lockMotor)
        {
            // Enable instrument if disabled due to run error
            if (!InstrControlNotify.PostErrorAbortOffline()) return false;

            StopSpindleCommand spindleCmd = lockMotor ? StopSpindleCommand.StopAndLockPosition : StopSpindleCommand.Stop;
            return motorContrl.StopSpindle(spindleCmd).IsNoError;
        }

        /// <summary>
        /// Sends the motor to a displacement
        /// </summary>
        /// <param name="posCmd"> the displacement</param>
        /// <param name="displUnits"> the displacement units</param>
        /// <returns> true if the damacement is applied </returns>
        public bool MotorGotoStrain(double positionCmd, DisplacementUnits displUnits)
        {
            // Motor commands should be low level
            InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        /// <summary>
        /// Sends the motor to a displacement
        /// </summary>
        /// <param name="posCmd"> the displacement</param>
        /// <param name="displUnits"> the displacement units</param>
        /// <returns> true if the damacement is applied </returns>
        public bool MotorGotoPosition(double positionCmd)
        {
            // Motor commands should be low level
            InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        /// <summary>
        /// Sends the motor to a displacement
        /// </summary>
        /// <param name="posCmd"> the displacement</param>
        /// <returns> true if the displacement is applied </returns>
        public bool MotorStepPosition(double positionCmd)
        {
            // The limit is checked before NaN is rejected. A NaN value reaches CheckCmdLimit
            // first, and ordinary comparisons with NaN are false.
            if (!InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.Radians,
                                    positionCmd)) return false;

            // NOTE: reject NAN
            if (Double.IsNaN(positionCmd)) return false;

            return motorContrl.SetDisplacement(positionCmd).IsNoError;
        }


        /// <summary>
        /// Sends the motor to a strain position
        /// </summary>
        /// <param name="posCmd"> the displacement</param>
        /// <param name="displUnits"> the displacement units</param>
        /// <returns> true if the displacement is applied </returns>
        public bool MotorStepStrain(double strainCmd, DisplacementUnits displUnit)
        {
            //strainCmd: mdeg, mdeg/m, mdeg/mm

            double x = Double.NaN;//per strainCmd

            // Any other unit leaves x as NaN, which MotorStepPosition rejects. For example, DEGREE
            // with a strain of 0.5 and a strain constant of 10 gives 0.05.
            if (displUnit == DisplacementUnits.RAD)
            {
                x = strainCmd;
            }
            else if (displUnit == DisplacementUnits.DEGREE)
            {
                x = strainCmd / this.StrainConstant;
            }

            return MotorStepPosition(x);
        }

        /// <summary>
        /// Sends the motor to a torque position
        /// </summary>
        /// <param name="posCmd"> the torque</param>
        /// <returns> true if the torque is applied </returns>
        public bool MotorStepTorque(double torqueCmd)
        {
            if (!InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.Torque,
                                    torqueCmd)) return false;

            return motorContrl.SetTorque(torqueCmd).IsNoError;
        }


        /// <summary>
        /// Sends the motor to a stress position
        /// </summary>
        /// <param name="posCmd"> the stress</param>
        /// <param name="displUnits"> the stress units</param>
        /// <returns> true if the stress is applied </returns>
        public bool MotorStepStress(double stressCmd, CreepUnits creepUnits)
        {
            // If creepUnits matches no case, torqueCmd stays 0.0 and a zero torque is commanded.
            double torqueCmd = 0.0;

            switch (creepUnits)
            {
                // These units convert the value directly as a torque, without using the geometry.
                case CreepUnits.NM_M2:      torqueCmd = stressCmd.ToInternal(TorqueUnits.NM); break;
                case CreepUnits.DYNE_CM2:   torqueCmd = stressCmd.ToInternal(TorqueUnits.DYNE_CM); break;
                case CreepUnits.MOHM:       torqueCmd = stressCmd.ToInternal(TorqueUnits.MOHM); break;
                case CreepUnits.UOHM:       torqueCmd = stressCmd.ToInternal(TorqueUnits.UOHM); break;
                case CreepUnits.PA:
                    // Pa is converted to internal stress first, then turned into torque using the
                    // current gap.
                    double stressTest = stressCmd.ToInternal(GeneralUnits.PA);
                    torqueCmd = Instrument.StressToTorque(stressTest, Instrument.GapControl.CurrentGap);
                    break;
                case CreepUnits.OHM:
                    // OHM values are passed to StressToTorque as they are, with no unit
                    // conversion.
                    torqueCmd = Instrument.StressToTorque(stressCmd, Instrument.GapControl.CurrentGap);
                    break;
            }

            return MotorStepTorque(torqueCmd);
        }
        /// <summary>
        /// Sends the motor to a stress position. Used in Legacy commands
        /// </summary>
        /// <param name="posCmd"> the stress</param>
        /// <param name="displUnits"> the stress units</param>
        /// <returns> true if the stress is applied </returns>
        public bool MotorStepStress(int stressCmd, CreepUnits creepUnits)
        {
            return MotorStepStress((double)stressCmd, creepUnits);
        }

        /// <summary>
        /// Sends the motor to a rate position
        /// </summary>
        /// <param name="posCmd"> the rate</param>
        /// <param name="rateUnits"> the rate units</param>
        /// <returns> true if the rate is applied </returns>
        public bool MotorStepRate(double rateCmd)
        {
            if (!InstrControlCheck.CheckCmdLimit(limits_proxy, LimitType.RadiansVelocity,
                                    rateCmd)) return false;

            return motorContrl.SetVelocity(rateCmd).IsNoError;
        }

        /// <summary>
        /// Sends the motor to a shear rate position
        /// </summary>
        /// <param name="shearRateCmd">the shear rate</param>
        /// <param name="rateUnits">the shear rate units</param>
        /// <returns> true if the shear rate is applied </returns>
        public bool MotorStepShearRate(double shearRateCmd, AngularVelocityUnits rateUnits)
        {
            double rateCmd = 0.0;

            // The per-metre shear rate depends on the geometry and the current gap, so it needs
            // the instrument's conversion.
            if (rateUnits == AngularVelocityUnits.RadPerM)
            {
                GapValue currentGap = Instrument.GapControl.CurrentGap;
                rateCmd = ArInstrumentConversion.ShearRateToVelocity(shearRateCmd, currentGap, this.Instrument);
            }
            else if (rateUnits == AngularVelocityUnits.Hz)
            {
                // Hz becomes rad/s; for example, 1 Hz gives 2π ≈ 6.283.
                rateCmd = 2.0 * Math.PI * shearRateCmd;
            }
            else
            {
                // Any other unit is taken as already being an angular velocity in internal units.
                rateCmd = shearRateCmd;
            }

            return MotorStepRate(rateCmd);
        }


        /// <summary>
        /// Sends the motor to a specified oscillation position
        /// </summary>
        /// <param name="frequency">the frequency</param>
        /// <param name="displacement"></param>
        /// <returns> true if the oscillation has been applied </returns>
        public bool MotorOscDisplacement(double frequency, double displacement)
        {
            // not supported on Ar
            InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        /// <summary>
        /// Sends the motor to a specified oscillation position
        /// </summary>
        /// <param name="frequency">the frequency</param>
        /// <param name="freqUnits"> the frequency units</param>
        /// <param name="strain">the strain</param>
        /// <param name="displUnits">the strain units</param>
        /// <returns> true if the oscillation has been applied </returns>
        public bool MotorOscStrain(double frequency, FrequencyUnits freqUnits, double strain, DisplacementUnits displUnits)
        {
            // not supported on Ar
            InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        /// <summary>
        /// Sets the motor to a specified oscillation position
        /// </summary>
        /// <param name="frequency"> the frequency</param>
        /// <param name="torque"> the torque</param>
        /// <param name="torqueUnits"> the torque units</param>
        /// <returns> true if the oscillation has been applied </returns>
        public bool MotorOscTorque(double frequency, double torque)
        {
            // not supported on Ar
            InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        /// <summary>
        /// Sets the motor to a specified oscillation position
        /// </summary>
        /// <param name="frequency"> the frequency</param>
        /// <param name="torque"> the torque</param>
        /// <param name="torqueUnits"> the torque units</param>
        /// <returns> true if the oscillation has been applied </returns>
        public bool MotorOscStress(double frequency, double stressCmd)
        {
            // not supported on Ar
            double torqueCmd = stressCmd / StressConstant;
            return MotorOscTorque(frequency, torqueCmd);
        }

        /// <summary>
        /// Sets the motor to zero displacement
        /// </summary>
        /// <returns> true if the displacement is reset </returns>
        public bool MotorTareDisplacement()
        {
            return motorContrl.ZeroDisplacement().IsNoError;
        }
        #endregion IRheoRunProxy motor

        #region file management

        public bool SaveInstrumentSettings(string fileName)
        {
            // Uses the application's active instrument rather than the instrument this proxy was
            // built with.
            ArInstrument arMec = ArApplicationHelper.ActiveInstrument;
            return arMec.Settings.SaveFile(fileName);
        }

        public bool LoadInstrumentSettings(string fileName)
        {
            ArInstrument arMec = ArApplicationHelper.ActiveInstrument;
            IFastSerializationLog log = new FastSerializationLog();
            // Messages from the load go into a local log that is then discarded. The result
            // reflects only the calibration re-read, not the file load.
            arMec.Settings.LoadFile(fileName, log);
            return arMec.ReadUhpCalibrationSettings().IsNoError;
        }
        #endregion

        public bool SmartSwapEnabled
        {
            get { return Instrument.SmartSwapHandler.SmartSwapEnabled; }
            set { Instrument.SmartSwapHandler.SmartSwapEnabled = value; }
        }
        public bool SupportsSmartSwap
        {
            get { return Instrument.SmartSwapHandler.SupportsSmartSwap; }
        }
        public bool SetSmartSwap(bool bEnable)
        {
            ISmartSwap iss = Instrument.SmartSwapHandler;
            if (iss.SupportsSmartSwap)
            {
                // The property is written only when its value changes. Returns true whenever the
                // instrument supports the feature, even if nothing changed.
                if (bEnable == true && iss.SmartSwapEnabled == false)
                    iss.SmartSwapEnabled = true;
                else if (bEnable == false && iss.SmartSwapEnabled == true)
                    iss.SmartSwapEnabled = false;
                return true;
            }
            return false;
        }

        #region Support methods provided but notify not supported

        public bool SetStandbyTemperature(double temperature, TemperatureUnits units)
        {
            return NotifyNotSupported("SetStandbyTemperature");
        }

        public bool SetCoolerOn()
        {
            return NotifyNotSupported("SetCoolerOn");
        }

        public bool SetCoolerOff()
        {
            return NotifyNotSupported("SetCoolerOff");
        }

        public bool EventOneOn()
        {
            return NotifyNotSupported("EventOneOn");
        }

        public bool EventOneOff()
        {
            return NotifyNotSupported("EventOneOff");

        }
        public bool EventTwoOn()
        {
            return NotifyNotSupported("EventTwoOn");

        }
        public bool EventTwoOff()
        {
            return NotifyNotSupported("EventTwoOff");

        }
        public bool AirCoolOn()
        {
            return NotifyNotSupported("AirCoolOn");

        }
        public bool AirCoolOff()
        {
            return NotifyNotSupported("AirCoolOff");

        }
        public bool OpenLid()
        {
            return NotifyNotSupported("OpenLid");

        }
        public bool CloseLid()
        {
            return NotifyNotSupported("CloseLid");
        }

        public bool AutosamplerReset()
        {
            return NotifyNotSupported("AutosamplerReset");
        }

        public bool UnloadSample()
        {
            return NotifyNotSupported("UnloadSample");
        }

        public bool UnloadReference()
        {
            return NotifyNotSupported("UnloadReference");
        }

        public object GetCalibrationForm(string calFormName)
        {
            NotifyNotSupported("GetCalibrationForm");
            return null;
        }

        public MotorCmdMode MotorStatus
        {
            get
            {
                NotifyNotSupported("MotorStatus");
                return MotorCmdMode.Invalid;
            }
        }

        public bool SetAutoTension(double force, double sensitivity, double maxUp, double maxDown, int options)
        {
            return NotifyNotSupported("SetAutoTension");
        }

        public bool SetAutoTension(double force, double sensitivity = double.NaN)
        {
            return NotifyNotSupported("SetAutoTension");
        }

        #endregion Support methods provided but notify not supported

        private bool NotifyNotSupported(string feature)
        {
            PyNotify.NotifyInfo(PyNotifyId.NID_INVALID_OPERATION, String.Format("{0} is not supported on this instrument.", feature));
            return false;
        }

        private GapControlCommand stageCommandFromGapCmdType(GapCmdType gapCmd)
        {
            switch (gapCmd)
            {
                case GapCmdType.None: return GapControlCommand.None;
                case GapCmdType.ZeroGap: return GapControlCommand.ZeroGap;
                case GapCmdType.RaisePlate: return GapControlCommand.RaiseHead;
                case GapCmdType.GoToGeometryGap: return GapControlCommand.GoToGeometryGap;
                case GapCmdType.GoToTrimGap: return GapControlCommand.GoToTrimGap;
                case GapCmdType.ForceZeroGap: return GapControlCommand.ForceZeroGap;
                case GapCmdType.Stop: return GapControlCommand.Stop;
                // Any unmapped value becomes None, so the command does nothing.
                default: return GapControlCommand.None;
            }
        }
        #region Get and set AR control values

        private bool setGapDoubleScalar(Guid id, double dVal)
        {
            // A missing id returns false without opening a transaction.
            if (gapContrl.Bucket.Contains(id))
            {
                using (Transaction tr = Transaction.On(gapContrl.Bucket))
                {
                    return ((SuperValue)gapContrl.Bucket[id]).SetNumericValue(dVal);
                }
            }
            return false;
        }

        private bool getGapDoubleScalar(Guid id, out double dVal)
        {
            if (gapContrl.Bucket.Contains(id))
            {
                using (Transaction tr = Transaction.On(gapContrl.Bucket))
                {
                    // dVal is set inside the transaction scope, and the method returns true after
                    // the transaction is disposed.
                    dVal = ((SuperValue)gapContrl.Bucket[id]).GetDouble();
                }
                return true;
            }
            // Out values are NaN on a miss, so careless use fails the NaN check or limit checks
            // instead of acting as zero.
            dVal = double.NaN;
            return false;
        }

        /// <summary>
        /// Blocks the calling thread for at least 2 × cmdDelaytime, which is 6 s, even when the gap
        /// is already idle. The total wait is bounded by roughly cmdTimeout plus both delays.
        /// </summary>
        private bool waitForGapIdle()
        {
            var gapState = HeadMovingState.None;

            // Delay a little for instrument to set move state
            System.Threading.Thread.Sleep(cmdDelaytime);

            bool bGapIsFixed;
            bool bInRateOrPositionControl;
            bool bHeadLoadingMotorStalled;
            bool bGotConformedPointsFromMotor;
            bool bGapIsBelowTransducerZeroRange;

            Stopwatch tm = new Stopwatch();
            tm.Start();

            // poll until ended or timeout error
            while (gapContrl.GetState(out gapState, out bGapIsFixed, out bInRateOrPositionControl, out bHeadLoadingMotorStalled, out bGotConformedPointsFromMotor, out bGapIsBelowTransducerZeroRange))
            {
                if (gapState == HeadMovingState.None)
                {
                    break;
                }

                // This check only runs while the head is still not None, so reaching the timeout
                // leaves gapState as something other than None and leads to the stall abort below.
                if (tm.ElapsedMilliseconds > cmdTimeout)
                {
                    break;
                }

                System.Threading.Thread.Sleep(cmdPollTime);
            }

            // delay a little for instrument to clear busy flags
            System.Threading.Thread.Sleep(cmdDelaytime);

            // A timeout and a failed state read are both reported as a motor stall.
            if (gapState != HeadMovingState.None)
                InstrControlNotify.PostErrorAbort(PyNotifyInstr.NID_INSTR_MOTOR_STALLED);
            
            return gapState == HeadMovingState.None;
        }

        /// <summary>
        /// gets the gap to zero; polls the gap state while the gap is reported fixed
        /// or while the head is still moving, until the timeout.
        /// </summary>
        /// <returns> true if the command is accepted, false otherwise </returns>
        private bool waitforGapZero()
        {
            var gapState = HeadMovingState.None;

            // Waits before the first poll so the instrument has time to set its move state after
            // the zero command; without it the first poll could read None and end the wait early.
            System.Threading.Thread.Sleep(cmdDelaytime);

            bool bGapIsFixed;
            bool bInRateOrPositionControl;
            bool bHeadLoadingMotorStalled;
            bool bGotConformedPointsFromMotor;
            bool bGapIsBelowTransducerZeroRange;

            Stopwatch tm = new Stopwatch();
            tm.Start();

            // The sleep comes before each poll, so the shortest wait is cmdDelaytime plus one
            // cmdPollTime, that is 3000 + 500 = 3500 ms.
            do
            {
                // poll until ended or timeout error
                System.Threading.Thread.Sleep(cmdPollTime);

                // The success flag from GetState is not used here, unlike waitForGapIdle, which
                // stops polling as soon as GetState returns false.
                bool bSucceeded = gapContrl.GetState(out gapState, out bGapIsFixed, out bInRateOrPositionControl, out bHeadLoadingMotorStalled, out bGotConformedPointsFromMotor, out bGapIsBelowTransducerZeroRange);
                bool isMoving = gapState == HeadMovingState.Moving;

            } while ((bGapIsFixed || gapState == HeadMovingState.Moving) && (tm.ElapsedMilliseconds < cmdTimeout));


            if (gapState != HeadMovingState.None)
                InstrControlNotify.PostErrorAbort(PyNotifyInstr.NID_INSTR_MOTOR_STALLED);

            return gapState == HeadMovingState.None;
        }

        private bool setTempDoubleScalar(Guid id, double dVal)
        {
            if (tempContrl.Bucket.Contains(id))
            {
                using (Transaction tr = Transaction.On(tempContrl.Bucket))
                {
                    return ((SuperValue)tempContrl.Bucket[id]).SetNumericValue(dVal);
                }
            }
            return false;
        }

        private bool getTempDoubleScalar(Guid id, out double dVal)
        {
            if (tempContrl.Bucket.Contains(id))
            {
                using (Transaction tr = Transaction.On(tempContrl.Bucket))
                {
                    dVal = ((SuperValue)tempContrl.Bucket[id]).GetDouble();
                }
                return true;
            }
            dVal = double.NaN;
            return false;
        }
        #endregion Get and set AR control values

        /// <summary>
        /// Gets a pointer to the current geometry
        /// </summary>
        private RheologyGeometry currentGeometry { get { return Instrument.CurrentGeometry; } }

        #region Conversions

        private double getDisplacement(double x, DisplacementUnits displUnits)
        {
            switch (displUnits)
            {
                case DisplacementUnits.METER:
                    // METER scales by 0.001, so a value of 5 gives 0.005.
                    return 0.001 * x;
                case DisplacementUnits.DEGREE:
                    return x / StrainConstant;
                case DisplacementUnits.CM:
                    // CM scales by 0.01 and divides by the strain constant; for example, 100 with
                    // a constant of 2 gives 0.5.
                    return 0.01 * x / StrainConstant;
                case DisplacementUnits.RAD:
                // Radians and any unknown unit pass through unchanged.
                default:
                    return x;
            }
        }
        /// <summary>
        /// Converts the torque command from a user specified 'creep' unit
        /// to an equilvalent torque in NM
        /// </summary>
        /// <param name="x"></param>
        /// <param name="creepUnits"></param>
        /// <returns></returns>
        private double getTorque(double x, CreepUnits creepUnits)
        {
            return UnitsHelpers.GetTorque(x, this.StressConstant, creepUnits);
        }
        #endregion Conversions
    }
}
