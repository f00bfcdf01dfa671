using MathNet.Numerics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.ISLCode.BaseOp;
using CalroVex.Utils.PyThunk.Units;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk.Units;
using CalroVex.CommonComponents.PyThunk;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    /// <summary>
    /// Proxy object.  Manage GUI interaction with Physical Instrument
    /// </summary>
    public class AresRunProxy
        : IRheoRunProxy
    {
        #region constructor

        /// <summary>
        /// Construct the Aress Proxy
        /// </summary>
        /// <param name="instr">reference to the ARES instrument</param>
        public AresRunProxy( ITartInstrument instr )
        {
            tartInstr = instr;
            tart = instr.SuperTart;
            limits_proxy = new CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlLimits( instr );
        }

        #endregion  // constructor

        #region IInstrRunProxy interface

        #region InstrControlLimits

        public IInstrControlLimits limits_proxy { get; private set; }

        #endregion  // InstrControlLimits

        #region instrument

        /// <summary>
        /// Get a calibration form.
        /// </summary>
        /// <param name="calFormName"></param>
        /// <returns></returns>
        public Object GetCalibrationForm( string calFormName )
        {
            return tartInstr.TartUI.GetCalibrationForm( "does not matter yet" );
        }


        /// <summary>
        /// Reset the attached instrument (in case of fault).
        /// </summary>
        /// <returns>true if the reset worked</returns>
        public bool Reset()
        {
            // Stops before the reset if the offline/error check fails.
            if ( !CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlNotify.PostErrorAbortOffline() ) return false;

            return tartInstr.Reset();
        }

        /// <summary>
        /// Get the run state.
        /// </summary>
        public CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RunState InstrumentRunState
        {
            get
            {
                return tartInstr.RunState;
            }
        }

        /// <summary>
        /// Get the run state string.
        /// </summary>
        public string InstrumentRunStateString
        {
            get
            {
                return InstrumentRunState.ToString();
            }
        }

        public bool IsOnline
        {
            get
            {
                return tartInstr.IsOnline;
            }
        }

        /// <summary>
        /// Wait for a period of time (default: seconds).
        /// </summary>
        /// <param name="waitTime">time to wait.</param>
        public void Soak( double waitTime )
        {
            Soak( waitTime, TimeUnits.seconds );
        }

        /// <summary>
        /// Wait for a period of time, in seconds or minutes.
        /// </summary>
        public void Soak( double waitTime, TimeUnits timeUnits )
        {
            // Zero, negative and NaN waits return at once without sleeping.
            if ( waitTime > 0.0 )
            {
                if ( timeUnits == TimeUnits.minutes ) waitTime *= 60.0;

                // Converts to milliseconds for Thread.Sleep, truncating toward zero. For example,
                // 1.5 minutes becomes 90 s and then 90000 ms. Waits beyond about 24.8 days
                // overflow int.
                int milliseconds = (int)(1000.0 * waitTime);
                Thread.Sleep( milliseconds );
            }
        }

        /// <summary>
        /// Wait for a period of time, in seconds or minutes.
        /// </summary>
        public void Soak( int waitTime, TimeUnits timeUnits )
        {
            Soak( (double)waitTime, timeUnits );
        }

        /// <summary>
        /// Equilibriate the instrument for a specified time in seconds.
        /// </summary>
        /// <param name="waitTime">wait time in seconds</param>
        public virtual bool Equilibrate( double waitTime )
        {
            if ( !CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlNotify.PostErrorAbortOffline() ) return false;

            // Truncates toward zero, so 2.9 s is treated as 2 s.
            int iwaitTime = (int)waitTime;
            int elapsedTime;
            // Polls the instrument run-time scalar once a second until it reaches the wait time.
            // The value is read minus one, so with waitTime 10 the loop ends once the run time
            // reaches 11. Fractional seconds are truncated, and a wait of 0 or less still reads
            // the scalar and sleeps once. The loop has no timeout, so it ends only when the
            // run-time value reaches the target.
            do
            {
                // Reads the run-time scalar fresh on each pass, so the wait follows the
                // instrument's clock rather than the local one.
                elapsedTime = tart.TartDic.GetTV( TocDef.SuperScalarRunTime ).GetInt() - 1;
                Thread.Sleep( 1000 );
            } while ( elapsedTime < iwaitTime );

            // The result reflects only whether the instrument is still online after the wait; the
            // wait itself cannot fail.
            return IsOnline;
        }

        public virtual bool Equilibrate( double waitTime, TimeUnits timeUnits )
        {
            return Equilibrate( waitTime.ToInternal( timeUnits ) );
        }

        public virtual bool Equilibrate( int waitTime, TimeUnits timeUnits )
        {
            return Equilibrate( ( (double)waitTime ).ToInternal( timeUnits ) );
        }

        /// <summary>
        /// Set the isothermal temperature in C
        /// </summary>
        /// <param name="tempCmd">temperature command value</param>
        /// <returns>true if command succeeded</returns>
        public bool SetIsoTemp( double tempCmd, TemperatureUnits tempUnits )
        {
            return setIsoTemp( tempCmd.ToInternal( tempUnits ) );
        }

        /// <summary>
        /// Set the isothermal temperature in C
        /// </summary>
        /// <param name="tempCmd">temperature command value</param>
        /// <returns>true if command succeeded</returns>
        public bool SetIsoTemp( int tempCmd, TemperatureUnits tempUnits )
        {
            return setIsoTemp( ( (double)tempCmd ).ToInternal( tempUnits ) );
        }

        public List<String> SignalSet
        {
            get
            {
                List<String> l1 = new List<String>();

                // Only signals whose scalar definition maps to a known variable are listed, so the
                // list can be shorter than the set of signals.
                Guid[] l = new AresRealTimeSignalSet().GetSignalSet( this.tartInstr );
                foreach ( Guid g in l )
                {
                    var def = ScalarManager2.Instance.GetScalarDefinition( g );
                    var v = CalroVex.CommonComponents.Variables.VariablesManager.Instance.FindVariable( def.VariableId );
                    if ( v != null ) l1.Add( v.Name );
                }
                return l1;
            }
        }

        /// <summary>
        /// Set the gap to an absolute value.
        /// </summary>
        /// <returns>true if command succeeded</returns>
        public bool GapSet( double gapCmd, GapUnits gapUnits )
        {
            gapCmd = Utils.PyThunk.Units.UnitsHandlerBase.ToInternal( gapCmd, gapUnits );
            // The gap is converted to internal units before the limit check. A value out of range
            // returns false before the stage is touched.
            if ( !CalroVex.CommonComponents.RheologyGeneral.Pythunk.InstrControlCheck.CheckCmdLimit( this.limits_proxy, CalroVex.Common.ResultsHandler.InstrumentGeneral.LimitType.Gap, gapCmd ) ) return false;

            bool ret = false;

            var stageCtrl = this.tartInstr.StageControl;

            if ( IsGapIdle )
            {
                // Sets the target before sending GapPosition, because the command reads
                // CommandGap. If the gap is busy, nothing is set and the method returns false.
                StageCntrl.CommandGap = gapCmd;
                if ( this.tartInstr.StageControl.DoCmd( StageCommand.GapPosition ) )
                    ret = waitForGapIdle();
            }
            return ret;
        }

        public bool GapCommand( GapCmdType gapCmd )
        {
            if ( !CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlNotify.PostErrorAbortOffline() ) return false;


            bool ret = false;
            if ( IsGapIdle )
            {
                // An unmapped GapCmdType becomes StageCommand.None, which is still passed to
                // DoCmd.
                if ( StageCntrl.DoCmd( stageCommandFromGapCmdType( gapCmd ) ) )
                    ret = waitForGapIdle();
            }
            return ret;
        }

        /// <summary>
        /// Zero the gap
        /// </summary>
        /// <returns>true if command succeeded</returns>
        public bool GapZero()
        {
            return GapCommand( GapCmdType.ZeroGap );
        }

        /// <summary>
        /// Perform a gap tare
        /// </summary>
        /// <returns>true if command succeeded</returns>
        public bool GapTare()
        {
            return GapCommand( GapCmdType.ForceTare );
        }

        /// <summary>
        /// Move the gap at a specific rate.
        /// </summary>
        /// <param name="rateCmd">rate in mm/sec</param>
        /// <param name="time">time in seconds</param>
        /// <returns>true if the command succeeds</returns>
        public bool GapMoveRate( double rateCmd, double time, double forceLimit = 18 )
        {
            bool ret = false;
            if ( IsGapIdle )
            {
                // Here rateCmd is the commanded rate and forceLimit caps the force. The distance
                // is fixed at 0.1.
                if ( doGapRate( rateCmd, forceLimit, 0.1, time ) )
                    ret = waitForGapIdle();
            }
            return ret;
        }

        /// <summary>
        /// Move the gap at a specific force
        /// </summary>
        /// <param name="forceCmd">force in newtons</param>
        /// <param name="time">time in seconds</param>
        /// <returns>true if the command succeeds</returns>
        public bool GapMoveForce( double forceCmd, double time, double maxRate = 0.1 )
        {
            bool ret = false;
            if ( IsGapIdle )
            {
                // The arguments are the same as in GapMoveRate but in the opposite roles: maxRate
                // goes in the rate slot and forceCmd in the force slot.
                if ( doGapRate( maxRate, forceCmd, 0.1, time ) )
                    ret = waitForGapIdle();
            }
            return ret;
        }

        /// <summary>
        /// Hold the gap at a specific force.
        /// </summary>
        /// <param name="forceCmd">force in N</param>
        /// <returns>true if the command succeeds</returns>
        private bool gapHoldForce( double forceCmd )
        {
            if ( !CalroVex.CommonComponents.RheologyGeneral.Pythunk.InstrControlCheck.CheckCmdLimit( this.limits_proxy, CalroVex.Common.ResultsHandler.InstrumentGeneral.LimitType.NormalForce, forceCmd ) ) return false;

            // The force target must be set before ForceSet is sent. The limit check uses the value
            // already converted to internal units.
            StageCntrl.CommandForceSet = forceCmd;
            return StageCntrl.DoCmd( StageCommand.ForceSet );
        }

        public bool GapHoldForce(double forceCmd, ForceUnits forceUnits)
 {
            return gapHoldForce( forceCmd.ToInternal( forceUnits ) );
 }

        /// <summary>
        ///  Stop the gap
        /// </summary>
        /// <returns>true if the command succeeds</returns>
        public bool GapStop()
        {
            return StageCntrl.DoCmd( StageCommand.HardStop );
        }

        /// <summary>
        /// Perform autotension
        /// </summary>
        /// <param name="force">Force control value. >0 is tension; <0 is compression</param>
        /// <param name="window">The +/- value used to decide if the force has deviated far enough to trigger adjustment</param>
        /// <param name="maxDistDown">Maximum movement possible during autotension in a downward (positive) direction</param>
        /// <param name="maxDistUp">Maximum movement possible during autotension in a upward (negative) direction</param>
        /// <param name="setInitial">For COMPRESSION and TENSION autotension (not NORMAL_FORCE), true means events 5 and 6 are set to the AutoTension actions (ready to go).  False means event 5 and 6 are not overwritten.</param>
        /// <param name="returnToWindow">For NORMAL_FORCE autotension, sets FIND_WINDOW action in the NORMAL_FORCE 0 position</param>
        public bool GapAutoTension( bool isTension, double force, double window, double maxDistDown = 0.0, double maxDistUp = 0.0, bool setInitial = true, bool returnToWindow = false )
        {
            // Every argument is limit-checked before any setting is written. The window is checked
            // against the normal-force limit, and both travel distances against the gap limit.
            if ( !CalroVex.CommonComponents.RheologyGeneral.Pythunk.InstrControlCheck.CheckCmdLimit( this.limits_proxy, CalroVex.Common.ResultsHandler.InstrumentGeneral.LimitType.NormalForce, force ) ) return false;
            if ( !CalroVex.CommonComponents.RheologyGeneral.Pythunk.InstrControlCheck.CheckCmdLimit( this.limits_proxy, CalroVex.Common.ResultsHandler.InstrumentGeneral.LimitType.NormalForce, window ) ) return false;
            if ( !CalroVex.CommonComponents.RheologyGeneral.Pythunk.InstrControlCheck.CheckCmdLimit( this.limits_proxy, CalroVex.Common.ResultsHandler.InstrumentGeneral.LimitType.Gap, maxDistDown ) ) return false;
            if ( !CalroVex.CommonComponents.RheologyGeneral.Pythunk.InstrControlCheck.CheckCmdLimit( this.limits_proxy, CalroVex.Common.ResultsHandler.InstrumentGeneral.LimitType.Gap, maxDistUp ) ) return false;

            // Assumes the stage control is an AresG3StageCntrl. For any other type the cast gives
            // null and the next call throws.
            var stage = StageCntrl as AresG3StageCntrl;

            // maxDistUp and maxDistDown go in that order, the reverse of this method's parameter
            // order.
            stage.SetMaxDist( 0, maxDistUp, maxDistDown );

            // setInitial selects the flag word passed to SetWindow: 0x800 when true, 0x1400 when
            // false.
            uint flags = setInitial ? 0x800u : 0x1400u;

            stage.SetWindow( flags , window, force );
            // isTension and returnToWindow are not forwarded; only force and the window settings
            // reach the stage.
            return stage.DoAutoTension( force, 0.0, 0.0, 0.0 );
        }
        /// <summary>
        /// Converts force and window with forceUnits and both distances with gapUnits, then uses
        /// the internal-unit overload and its limit checks.
        /// </summary>
        public bool GapAutoTension( bool isTension, double force, double window,
                                    ForceUnits forceUnits, double maxDistDown, double maxDistUp, GapUnits gapUnits,
                                    bool setInitial, bool returnToWindow )
        {
            return GapAutoTension( isTension,
                       force.ToInternal( forceUnits ),
                       window.ToInternal( forceUnits ),
                       maxDistDown.ToInternal( gapUnits ),
                       maxDistUp.ToInternal( gapUnits ),
                       setInitial,
                       returnToWindow );
        }

        #endregion  // GapControl

        #region TransducerControl

        /// <summary>
        /// Set the offsets on the torque transducer.
        /// </summary>
        /// <param name="bTareFlag">true if tare is required</param>
        /// <returns>true if command is accepted</returns>
        public bool TareTransducer( bool bTareFlag = true )
        {
            if ( !CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlNotify.PostErrorAbortOffline() ) return false;


            // Uses && so the null-tare command is sent only if the auto-tare command was accepted.
            // The result is false if either one fails.
            return TransducerCntrl.DoCmd( bTareFlag ? XDucerCommand.AutoTareOn : XDucerCommand.AutoTareOff ) &&
                   TransducerCntrl.DoCmd( bTareFlag ? XDucerCommand.NullTareOn : XDucerCommand.NullTareOff );
        }

        /// <summary>
        /// Set the torque transducer range.
        /// </summary>
        /// <param name="range">command range (FULL, HI, LO)</param>
        /// <returns></returns>
        public bool SetTranducerRange( TransducerRange range )
        {
            if ( !CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlNotify.PostErrorAbortOffline() ) return false;


            // Full is the default, so any range other than Hi or Lo selects full range.
            var mode = XDucerCommand.SetRangeFull;
            if ( range == TransducerRange.Hi ) mode = XDucerCommand.SetRangeHi;
            else if ( range == TransducerRange.Lo ) mode = XDucerCommand.SetRangeLo;
            return TransducerCntrl.DoCmd( mode );
        }

        public bool SetTransducerRange(TransducerRange range)
 {
            return SetTranducerRange( range );
 }

        /// <summary>
        /// Set the transducer mode.
        /// </summary>
        /// <param name="mode">transducer mode</param>
        /// <returns>true is command is accepted</returns>
        public bool SetTransducerMode( TransducerMode mode )
        {
            if ( !CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlNotify.PostErrorAbortOffline() ) return false;


            // Each mode maps to one bit, from 1 to 8, in the acquisition-settings mask. A mode not
            // listed sends 0.
            UInt32 mask = 0;
            switch ( mode )  // BARE BONES
            {
                case TransducerMode.Auto:
                    mask = 4;
                    break;
                case TransducerMode.Precision:
                    mask = 8;
                    break;
                case TransducerMode.Shock:
                    mask = 1;
                    break;
                case TransducerMode.Standard:
                    mask = 2;
                    break;
            }
            return TransducerCntrl.DoAcqSettings(mask);
        }

        #endregion  // TransducerControl

        #region MotorControl

        #region MotorControl  (informational)

        /// <summary>
        /// The strain constant for the motor
        /// </summary>
        public double StrainConstant
        {
            get { return MotorCntrl.Bucket[RheologyScalarIds.StrainConstant].GetDouble(); }
        }

        /// <summary>
        /// The stress constant for the motor
        /// </summary>
        public double StressConstant
        {
            get { return MotorCntrl.Bucket[RheologyScalarIds.StressConstant].GetDouble(); }
        }

        /// <summary>
        /// The current command mode of the motor.
        /// </summary>
        public MotorCmdMode MotorStatus
        {
            get
            {
                var mst = MotorCntrl.MotorCmdStatus;
                // Maps the instrument's detailed command status onto the smaller mode set. Both
                // transient stress and steady torque or stress ramps report StepStress. Pending
                // and any other unlisted status report None, which waitForMotorIdle treats as not
                // idle.
                switch (mst)
                {
                    case MotorControlCmd.CmdAbsPos:
                    case MotorControlCmd.CmdZeroPos:
                    case MotorControlCmd.ZeroDisplacement:
                    case MotorControlCmd.LockHomePos:
                    case MotorControlCmd.CmdDisplacement:
                        return MotorCmdMode.GotoPosition;

                    case MotorControlCmd.TransStrain:
                        return MotorCmdMode.StepPosition;
                    case MotorControlCmd.TransStress:
                        return MotorCmdMode.StepStress;

                    case MotorControlCmd.StdyRate:
                    case MotorControlCmd.RateRamp:
                        return MotorCmdMode.StepRate;
                    case MotorControlCmd.StdyTq:
                    case MotorControlCmd.StressRamp:
                        return MotorCmdMode.StepStress;

                    case MotorControlCmd.SineStrain:
                    case MotorControlCmd.DoManualOsc:
                        return MotorCmdMode.OscStrain;

                    case MotorControlCmd.SineStress:
                        return MotorCmdMode.OscStress;

                    case MotorControlCmd.StrainWave:
                    case MotorControlCmd.StressWave:
                        return MotorCmdMode.CustomWave;

                    case MotorControlCmd.Stop:
                    case MotorControlCmd.MotorLock:
                    case MotorControlCmd.MotorDamped:
                        return MotorCmdMode.Idle;

                    case MotorControlCmd.Error:
                    case MotorControlCmd.Disabled:
                        return MotorCmdMode.EMStop;

                    default:
                        return MotorCmdMode.None;
                }
            }
        }

        #endregion  // MotorControl  (informational)

        #region definition

        public bool TareDisplacement()
        {
            return doMotorCmd( MotorControlCmd.ZeroDisplacement );
        }

        public bool MotorGotoHomePostion()
        {
            return doMotorCmd( MotorControlCmd.CmdZeroPos );
        }

        public bool MotorGotoAlignmentPosition()
        {
            return doMotorCmd( MotorControlCmd.LockHomePos );
        }

        /// <summary>
        /// Stop the motor.
        /// </summary>
        /// <param name="lockMotor">true if motor needs to be locked</param>
        /// <returns>true if all commands execute</returns>
        public bool MotorStop( bool lockMotor )
        {
            return doMotorCmd( lockMotor ? MotorControlCmd.MotorLock : MotorControlCmd.Stop );
        }

        /// <summary>
        /// Go to an absolute strain
        /// </summary>
        /// <param name="positionCmd"></param>
        /// <returns>true if instrument is ready to move</returns>
        public bool MotorGotoStrain( double positionCmd,
                                      DisplacementUnits displUnits )
        {
            var displ = getDisplacement( positionCmd, displUnits );

            if ( !CalroVex.CommonComponents.RheologyGeneral.Pythunk.InstrControlCheck.CheckCmdLimit( this.limits_proxy, CalroVex.Common.ResultsHandler.InstrumentGeneral.LimitType.Strain, displ ) ) return false;
            return MotorGotoPosition( displ );
        }

        /// <summary>
        /// Go to an absolute position.
        /// </summary>
        /// <param name="positionCmd">displacement command in millimeters</param>
        /// <returns>true if the instrument is ready to move</returns>
        public bool MotorGotoPosition( double positionCmd )
        {
            // On an RSA/DMA-type instrument the command is scaled by 0.001, so 250 becomes 0.25.
            // Other instruments take the value as given.
            if ( tartInstr.IsRSADMA ) positionCmd *= 0.001;

            // The position must be written before CmdAbsPos is sent, because the command reads
            // PosCmd.
            MotorCntrl.PosCmd = positionCmd;
            if ( doMotorCmd( MotorControlCmd.CmdAbsPos ) )
                return waitForMotorIdle();

            return false;
        }

        /// <summary>
        /// Set the motor to step to a position
        /// </summary>
        /// <param name="positionCmd">displacement command in millimeters</param>
        /// <returns>true if the instrument is ready to move</returns>
        public bool MotorStepPosition(double positionCmd)
        {
            if ( tartInstr.IsRSADMA ) positionCmd *= 0.001;

            MotorCntrl.PosCmd = positionCmd;
            return doMotorCmd( MotorControlCmd.TransStrain );
        }

        /// <summary>
        /// Set the motor to step a relative amount.
        /// </summary>
        /// <param name="strainCmd">strain command value</param>
        /// <param name="displUnits">units for displacement</param>
        /// <returns>true if the instrument is ready to move</returns>
        public bool MotorStepStrain(double strainCmd,
                                     DisplacementUnits displUnits)
        {
            // The value is converted before the unit check, so microns arrive here already scaled
            // by 0.001.
            var displ = getDisplacement( strainCmd, displUnits );

            // A step given in millimeters or microns posts a forbidden notice and returns false
            // without sending the step.
            if ( displUnits == DisplacementUnits.millimeters ||
                 displUnits == DisplacementUnits.microns )
            {
                CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlNotify.PostForbiddenAbort();
                return false;
            }

            return MotorStepPosition( displ );
        }

        /// <summary>
        /// Step the motor's torque
        /// </summary>
        /// <param name="torqueCmd">torque command value</param>
        /// <returns>true if the instrument is ready to move</returns>
        public bool MotorStepTorque( double torqueCmd )
        {
            CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlNotify.PostForbiddenAbort();
            return false;
        }

        /// <summary>
        /// Step the stress
        /// </summary>
        /// <param name="stressCmd">stress value</param>
        /// <param name="creepUnits">units for the stress</param>
        /// <returns>true if instrument is ready</returns>
        public bool MotorStepStress( double stressCmd,
                                      CreepUnits creepUnits )
        {
            // The torque is worked out and then passed to MotorStepTorque, which posts a forbidden
            // notice and returns false. No stress step is ever sent.
            var torque = getTorque( stressCmd, creepUnits );

            return MotorStepTorque( torque );
        }

        /// <summary>
        /// Step the strain rate.
        /// </summary>
        /// <param name="rateCmd">rate command in rad/s</param>
        /// <returns>true if instrument is ready</returns>
        public bool MotorStepRate( double rateCmd )
        {

            // The RSA/DMA scaling is applied before the limit check, so the check sees the scaled
            // rate.
            if ( tartInstr.IsRSADMA ) rateCmd *= 0.001;
            if ( !CalroVex.CommonComponents.RheologyGeneral.Pythunk.InstrControlCheck.CheckCmdLimit( this.limits_proxy, CalroVex.Common.ResultsHandler.InstrumentGeneral.LimitType.StrainRate, rateCmd ) ) return false;

            MotorCntrl.VelCmd = rateCmd;
            return doMotorCmd( MotorControlCmd.StdyRate );
        }

        /// <summary>
        /// Step the strain rate
        /// </summary>
        /// <param name="shearRateCmd">shear rate command</param>
        /// <param name="rateUnits">units of command</param>
        /// <returns>true if instrument is ready to move</returns>
        public bool MotorStepShearRate( double shearRateCmd,
                                         AngularVelocityUnits rateUnits )
        {
            double rateCmd = 0;
            // Percent shear rate is divided by the strain constant. Rev/s is multiplied by 2π, so
            // 1 rev/s becomes about 6.283 rad/s. Any other unit is taken as rad/s already.
            if ( rateUnits == AngularVelocityUnits.percent_shear_rate )
                rateCmd = shearRateCmd / StrainConstant;
            else if ( rateUnits == AngularVelocityUnits.rev_s )
                rateCmd = 2 * Math.PI * shearRateCmd; // convert to rad/s
            else
                rateCmd = shearRateCmd; // already in rad/s

            return MotorStepRate( rateCmd );
        }

        /// <summary>
        /// Oscillate the motor
        /// </summary>
        /// <param name="frequency">Frequency in hertz</param>
        /// <param name="displacementCmd">displacement command in millimeters</param>
        /// <returns>true if the instrument is ready to move</returns>
        public bool MotorOscDisplacement( double frequency, double displacementCmd )
        {

            if ( tartInstr.IsRSADMA ) displacementCmd *= 0.001;

            // Frequency and magnitude must both be written before SineStrain is sent.
            MotorCntrl.FreqCmd = frequency;  // Hertz
            MotorCntrl.MagCmd = displacementCmd;
            return doMotorCmd( MotorControlCmd.SineStrain );
        }

        /// <summary>
        /// Oscillate the motor
        /// </summary>
        /// <param name="frequency">value of frequency command</param>
        /// <param name="freqUnits">units for the frequency</param>
        /// <param name="strain">value in percent_strain</param>
        /// <param name="displUnits">units for the strain command</param>
        /// <returns>true if the instrument is ready to move</returns>
        public bool MotorOscStrain( double frequency,
                                     FrequencyUnits freqUnits,
                                     double strain,
                                     DisplacementUnits displUnits )
        {
            // Get the internal units
            var freqCmd = frequency.ToInternal( freqUnits );
            var displ = getDisplacement( strain, displUnits );

            return MotorOscDisplacement( freqCmd, displ );
        }

        /// <summary>
        /// Set the amplitude value and frequency for an oscillation command.
        /// </summary>
        /// <param name="frequency">frequency in Hz</param>
        /// <param name="torqueCmd">torque command in cN-m</param>
        /// <returns>true if instrument is ready to move</returns>
        public bool MotorOscTorque( double frequency, double torqueCmd )
        {
            return false;
        }

        /// <summary>
        /// Oscillate the motor
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="stressCmd"></param>
        /// <returns>signal whther motor is moving or not</returns>
        public bool MotorOscStress( double frequency, double stressCmd )
        {
            // Converts stress to torque by dividing by the stress constant, then passes it to
            // MotorOscTorque. That method always returns false, so this one does too.
            var torqueCmd = stressCmd / StressConstant;
            return MotorOscTorque( frequency, torqueCmd );
        }

        /// <summary>
        /// Tare the displacement of the motor
        /// </summary>
        /// <returns>true if the command succeeded</returns>
        public bool MotorTareDisplacement()
        {
            return doMotorCmd( MotorControlCmd.ZeroDisplacement );
        }

        #endregion  // definition

        #endregion definition

        #region InstrumentMiscControl

        /// <summary>
        /// Save instrument setup for setup recall
        /// </summary>
        /// <param name="fileName">name to save</param>
        /// <returns>true if file is saved successfully</returns>
        public bool SaveInstrumentSettings( String fileName )
        {
            return true;
        }

        /// <summary>
        /// Load instrument setup for setup recall
        /// </summary>
        /// <param name="fileName">name to save</param>
        /// <returns>true if file is loaded</returns>
        public bool LoadInstrumentSettings( String fileName )
        {
            return true;
        }

        public bool SetAutoTension( double force, double sensitivity, double maxUp, double maxDown, int options )
        {
            return false;
        }

        public bool SetAutoTension( double force, double sensitivity = double.NaN )
        {
            return false;
        }


        /// <summary>
        /// Is this instrument configured for smart swap (an oven is present)?
        /// </summary>
        /// <remarks>
        /// No exception is thrown if this instrument doesn't support smart swap;
        /// The getter returns false and the setter is simply ignored.
        /// </remarks>
        public bool SmartSwapEnabled
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Does this instrument support smart swap?
        /// </summary>
        public bool SupportsSmartSwap
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Set smart swap
        /// </summary>
        public bool SetSmartSwap( bool bEnable )
        {
            // Enabling posts a forbidden notice. Disabling is silent, but both return false.
            if ( bEnable )
                CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlNotify.PostForbiddenAbort();

            return false;
        }

        /// <summary>
        /// Set the standby temperature for the instrument.
        /// </summary>
        /// <param name="temperature">temperatuire in C</param>
        /// <returns>true if value can be set</returns>
        public bool SetStandbyTemperature( double temperature, TemperatureUnits units )
        {
            return NotifyNotSupported( "SetStandbyTemperature" );
        }

        /// <summary>
        /// Turn the cooling system on.
        /// </summary>
        public bool SetCoolerOn()
        {
            return NotifyNotSupported( "SetCoolerOn" );
        }

        /// <summary>
        /// Turn the cooling system off.
        /// </summary>
        public bool SetCoolerOff()
        {

            return NotifyNotSupported( "SetCoolerOff" );
        }

        /// <summary>
        /// Trigger Event One on the instrument
        /// </summary>
        /// <returns>true if method is successful</returns>
        public bool EventOneOn()
        {
            return NotifyNotSupported( "EventOneOn" );

        }

        /// <summary>
        /// Turn off event one
        /// </summary>
        /// <returns>true if method is successful</returns>
        public bool EventOneOff()
        {
            return NotifyNotSupported( "EventOneOff" );
        }

        /// <summary>
        /// Trigger Event Two on the instrument
        /// </summary>
        /// <returns>true if method is successful</returns>
        public bool EventTwoOn()
        {
            return NotifyNotSupported( "EventTwoOn" );

        }

        /// <summary>
        /// Turn off event two
        /// </summary>
        /// <returns>true if method is successful</returns>
        public bool EventTwoOff()
        {
            return NotifyNotSupported( "EventTwoOff" );

        }

        /// <summary>
        /// Force air cooling the furnace
        /// </summary>
        /// <returns></returns>
        public bool AirCoolOn()
        {
            return NotifyNotSupported( "AirCoolOn" );

        }


        /// <summary>
        /// Stop forced air cooling of furnace
        /// </summary>
        /// <returns></returns>
        public bool AirCoolOff()
        {

            return NotifyNotSupported( "AirCoolOff" );
        }

        /// <summary>
        /// Open the furnace lid
        /// </summary>
        public bool OpenLid()
        {
            return NotifyNotSupported( "OpenLid" );
        }

        /// <summary>
        /// Close the furnace lid
        /// </summary>
        public bool CloseLid()
        {

            return NotifyNotSupported( "CloseLid" );
        }

        /// <summary>
        /// Reset the atomation sample holder.
        /// </summary>
        /// <returns></returns>
        public bool AutosamplerReset()
        {
            return NotifyNotSupported( "AutosamplerReset" );
        }

        /// <summary>
        /// Perform sample unload.
        /// </summary>
        /// <returns></returns>
        public bool UnloadSample()
        {

            return NotifyNotSupported( "UnloadSample" );
        }

        /// <summary>
        /// Perform reference unload
        /// </summary>
        /// <returns></returns>
        public bool UnloadReference()
        {

            return NotifyNotSupported( "UnloadReference" );
        }


        #endregion  // InstrumentMiscControl


        #endregion  // IInstrRunProxy interface

        #region private properties

        private ITartInstrument tartInstr;
        private ISuperTartDB tart;

        private const int cmdDelaytime = 3000;
        private const int cmdPollTime = 500;
        private const int cmdTimeout = 60000;
        private const double maxGapChange = 0.1;
        private const double maxGapForce = 18.0;
        private const double maxGapRate = 0.1;

        private CalroVex.CommonComponents.RheologyGeneral.IStageControl StageCntrl
        {
            get
            {
                return tartInstr.StageControl;
            }
        }

        private AresG3MotorControl MotorCntrl
        {
            get
            {
                return tartInstr.MotorControl as AresG3MotorControl;
            }
        }

        private AresG3TransducerControl TransducerCntrl
        {
            get
            {
                return tartInstr.TransducerControl as AresG3TransducerControl;
            }
        }

        #endregion  // private properties

        #region private methods

        /// <summary>
        /// Shows a popup naming the feature and always returns false, so scripts see the feature as
        /// failed.
        /// </summary>
        private bool NotifyNotSupported( String feature )
        {
            CalroVex.CommonComponents.PyThunk.PyNotify.NotifyInfo( PyNotifyId.ChoiceType_UsePopup,
                                                                        feature + " is not supported on this instrument." );
            return false;
        }

        /// <summary>
        /// convert a GapCmdType to a StageCommand
        /// </summary>
        /// <param name="gapCmd">gapCmd</param>
        /// <returns></returns>
        private StageCommand stageCommandFromGapCmdType( GapCmdType gapCmd )
        {
            // Maps gap commands to stage commands. Anything not listed maps to None.
            switch ( gapCmd )
            {
                case GapCmdType.PresetUp:
                    return StageCommand.GoUpSmall;

                case GapCmdType.PresetGap:
                    return StageCommand.GoGapSmall;

                case GapCmdType.ForceTare:
                    return StageCommand.ZeroForce;

                case GapCmdType.GapLocate:
                    return StageCommand.LocateGap;

                case GapCmdType.ZeroGap:
                    return StageCommand.ZeroGap;

                case GapCmdType.GapStop:
                    return StageCommand.HardStop;
                default:
                    return StageCommand.None;
            }
        }

        /// <summary>
        /// wait for the gap to become idle or timeout
        /// </summary>
        /// <returns>true if it reaches idle</returns>
        private bool waitForGapIdle()
        {
            // Waits a fixed 3 s before polling so the stage has time to leave the idle state;
            // polling at once could see None from before the command started and return true
            // early.
            Thread.Sleep( cmdDelaytime );
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Polls every 500 ms for up to 60 s. The result is read again after the loop, so a
            // timeout returns false, not an exception.
            while ( StageCntrl.GapState != StageCommand.None && sw.ElapsedMilliseconds < cmdTimeout )
            {
                Thread.Sleep( cmdPollTime );
            }
            sw.Stop();

            return StageCntrl.GapState == StageCommand.None;
        }

        /// <summary>
        /// Execute a gap rate command.
        /// </summary>
        /// <param name="rate">rate command in mm/s</param>
        /// <param name="force">force command in N</param>
        /// <param name="distance">distance to move in mm</param>
        /// <param name="time">time to enforce the limit in seconds</param>
        /// <returns>true if the command is accepted</returns>
        private bool doGapRate( double rate, double force, double distance, double time )
        {
            // Packs the rate, force limit, distance and time into one extra command, then waits
            // for the block to be transmitted. A true result means the block was sent, not that
            // the move is done, so callers follow it with waitForGapIdle.
            tart.SetCmdOp( OpId.ExtraCmd_8, AresG3StageCntrl.gapRate( 12, rate, force, distance, time ) );


            return tart.WaitTx( TocDef.SuperBlockPoint1200 );
        }

        /// <summary>
        /// Perform  a motor command
        /// </summary>
        /// <param name="cmd">command to execute</param>
        /// <returns>true if the command is accepted</returns>
        private bool doMotorCmd( MotorControlCmd cmd )
        {
            if ( !CalroVex.CommonComponents.RheologyGeneral.PyThunk.InstrControlNotify.PostErrorAbortOffline() ) return false;


            // Marks the status Pending before sending, so MotorStatus maps to None rather than
            // Idle until the instrument reports. This keeps waitForMotorIdle from taking a stale
            // Idle as completion.
            MotorCntrl.MotorCmdStatus = MotorControlCmd.Pending;
            return MotorCntrl.DoCmd( cmd );
        }

        /// <summary>
        /// wait for the motor to become idle or timeout
        /// </summary>
        /// <returns>true if it reaches idle</returns>
        private bool waitForMotorIdle()
        {
            // Same 3 s grace as the gap wait, so the first status read comes after the motor has
            // left the Pending status set by doMotorCmd.
            Thread.Sleep( cmdDelaytime );
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // A do-while loop, so at least one 500 ms poll always runs. The total wait is about 3
            // s plus up to 60 s before it gives up with false.
            do
            {
                Thread.Sleep( cmdPollTime );
            } while ( ( (int)MotorStatus ) != ( (int)MotorCmdMode.Idle ) && sw.ElapsedMilliseconds < cmdTimeout );

            sw.Stop();

            return MotorStatus == MotorCmdMode.Idle;
        }

        /// <summary>
        /// Set the isothermal temperature
        /// </summary>
        /// <param name="tempCmd">temperature command value</param>
        /// <returns>true if command succeeded</returns>
        private bool setIsoTemp( double tempCmd )
        {
            // The limit check runs on the value already converted to internal units, so the
            // caller's units never reach the check.
            if ( !CalroVex.CommonComponents.RheologyGeneral.Pythunk.InstrControlCheck.CheckCmdLimit( this.limits_proxy, CalroVex.Common.ResultsHandler.InstrumentGeneral.LimitType.Temperature, tempCmd ) ) return false;

            tartInstr.TempControl.SetPtCmd = tempCmd;
            bool r = tartInstr.TempControl.DoCmd( TempControlCmd.IsoTherm );

            // Holds the caller for 2 s after the isothermal command, even when the command was
            // rejected. The result of DoCmd is returned unchanged.
            Thread.Sleep( 2000 );

            return r;
        }

        /// <summary>
        /// Get the displacement from the angular velocity units
        /// </summary>
        /// <param name="x">displacement</param>
        /// <param name="displUnits">units</param>
        /// <returns>displacement in internal units</returns>
        private double getDisplacement( double x, DisplacementUnits displUnits )
        {
            // Microns are scaled by 0.001, so 500 µm becomes 0.5. Percent strain is scaled by 0.01
            // and then divided by the strain constant. Radians pass through unchanged.
            // Degrees, millimeters and any other unit pass through unchanged.
            switch ( displUnits )
            {
                case DisplacementUnits.microns:
                    return 0.001 * x;
                case DisplacementUnits.percent_strain:
                    return 0.01 * x / StrainConstant;
                case DisplacementUnits.radians:
                    return x;
                case DisplacementUnits.degrees:
                default:
                    return x; // units unknown, pass it through
            }
        }

        /// <summary>
        /// Convert from creep units to torque
        /// </summary>
        /// <param name="x">stress</param>
        /// <param name="creepUnits">units for stress</param>
        /// <returns>torque in N-m</returns>
        private double getTorque( double x, CreepUnits creepUnits )
        {
            // The conversion uses the motor's current stress constant.
            return UnitsHelpers.GetTorque( x, StressConstant, creepUnits );
        }

        /// <summary>
        /// Indicates if the gap control is idle or not.
        /// </summary>
        private bool IsGapIdle
        {
            get
            {
                // ForceSet counts as idle so a gap move can start while a force hold from
                // gapHoldForce is active. Any other non-None state means the stage is busy, and
                // callers return false without sending anything.
                return ( StageCntrl.GapState == StageCommand.None || StageCntrl.GapState == StageCommand.ForceSet );
            }
        }

        #endregion // private methods

    }
}
