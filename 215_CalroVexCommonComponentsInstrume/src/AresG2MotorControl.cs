using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using OpId = CalroVex.ISLCode.BaseOp.OpId;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Control for the Motor.
    /// </summary>
    public sealed class AresG2MotorControl : MotorControlBase, ITartInstrControlBase, IInstrControlBase
    {
        // call to TART
        private const int SineStrnOptBits = 0;
        private const int StdyRateBits = 0;
        private const int StdyTqBits = ( 1 << 5 ); //OPT_STEADY_TORQUE

        // Registers used by the manual oscillation script
        private const int idMeasFlag = 904;
        private const int idThetaCmd = 905;
        private const int idFreqCmd = 906;

        private readonly ISuperTartDB tart;
        /// <summary>
        /// Interface to the tart server
        /// </summary>
        public ISuperTartDB Tart { get { return tart; } }

        /// <summary>
        /// Automatically Linked Scalar Value Pairs, Key value is the TOC and 
        /// value is the ScalarDictionary key
        /// </summary>
        private TartValueScalarDictionary tvsd; //Automatically linked scalar value pairs

        /// <summary>
        /// Expose the Automatic Scalar Links
        /// </summary>
        public TartValueScalarDictionary TartScalarDic { get { return tvsd; } }

        /// <summary>
        /// List of all the option scalars we can see
        /// </summary>
        private readonly List<Guid> optionScalarSet = new List<Guid>();
        /// <summary>
        /// Toc definitions of the scalars can be for the motor,
        /// </summary>
        readonly TocDef[] tdOptions = new TocDef[0];

        /// <summary>
        /// Record so we can toggle it (The Aeres TART does toggle it)
        /// </summary>
        private int MotorStopBits;

        /// <summary>
        /// Pointer to the instrument
        /// </summary>
        private readonly AresG2Instrument ares;

        /// <summary>
        /// Local (cached) copy of Ks and Kt. We do not want to have to keep 
        /// checking the Geometry thru the tart server
        /// </summary>
        private double localKs;
        private double localKt;


        /// <summary>
        /// Command sent to the motor, last call to DoxxxxMotorCmd.,
        /// </summary>
        private MotorControlCmd lastMotorCmd = MotorControlCmd.Disabled;

        /// <summary>
        /// Construct the motor control for the given instrument.
        /// </summary>
        public AresG2MotorControl( IInstrument instr ) : base( instr )
        {
            // The cast result is used without a null check, so this control needs an
            // AresG2Instrument. Any other IInstrument fails here.
            tart = ( instr as AresG2Instrument ).SuperTart;
            prefs = ( instr as AresG2Instrument ).Prefs;
            this.ares = instr as AresG2Instrument;

            //unity values for just in case they get used (NaN would be a problem!)
            this.localKs = this.localKt = 1;
            // initScalars runs after tart is set because it subscribes to tart.TartDic events.
            initScalars();

            // 0x0008 is the initial stop state, recorded for the toggle.
            MotorStopBits = 0x0008; // Motor off
            
            // Tests that start in the Off mode require the motor to be unlocked before they will start. The rest start the motor in damped mode. When droplet is controlling the instrument it goes through the motor setup page.
            if ( instr.InstrumentType == InstrumentType.Droplet ) this.MotorPower = true;  
        }

        /// <summary>
        /// Set up the scalars and events of the motor.
        /// </summary>
        protected override void initScalars()
        {
            base.initScalars();

            //auto set up of scalars
            tvsd = new TartValueScalarDictionary( this );
            // Op and state changes trigger setActiveCmd, so the displayed command follows the
            // instrument and not only local calls.
            tvsd.AppendScalar( TartToc009.tcmdop, onMotorOpValueChanged );
            tvsd.AppendScalar( TartToc009.stestmode );
            tvsd.AppendScalar( TartToc009.stestsel );
            tvsd.AppendScalar( TartToc009.gapexpectedstrain );
            tvsd.AppendScalar( TartToc009.gapcurrstrain );
            tvsd.AppendScalar( TartToc009.gapexpectedangle );
            tvsd.AppendScalar( TartToc009.gapcurrangl );
            tvsd.AppendScalar( TartToc009.tgapcurrdisp );
            tvsd.AppendScalar( TartToc009.ZeroPos );
            tvsd.AppendScalar( TartToc009.ZeroPosRate );
            tvsd.AppendScalar( TartToc009.mecstate, onMotorStateChanged );
            tvsd.AppendScalar( TartToc009.mecopid, onMotorStateChanged );
            tvsd.AppendScalar( TartToc009.tdactivefmr );
            tvsd.AppendScalar( TartToc009.stestcmdlock, onMotorEOTChng );//stest cmd lock for eot
            // Big deflection maping
            tvsd.AppendScalar( TartToc009.teotlostesttime ); // time from last run
            tvsd.AppendScalar( TartToc009.wctlgdvgap );// gap
            tvsd.AppendScalar( TartToc009.zctlgdvztorque ); //force engaged
            tvsd.AppendScalar( TartToc009.wctlgdvzctorque ); //torque engaged
            tvsd.AppendScalar( TartToc009.teotfrlock ); // end of test lock
            tvsd.AppendScalar( TartToc009.tttm1_torquetrim_bd );
            tvsd.AppendScalar( TartToc009.xaa_aaktc );
            tvsd.AppendScalar( TartToc009.aa_aal);
            tvsd.AppendScalar( TartToc009.xaa_aakrot );
            
            // Add the local variables that we need to track the motor status
            AddBucket( TartScalarIds.MotorPanelStatus, "MotorPanelStatus" );
            AddBucket( TartScalarIds.MotorPanelStatus2, "MotorPanelStatus2" );
            AddBucket( TartScalarIds.EOTMotorLockState, 0 );    // 1 if locked 0 not locked
            AddBucket( TartScalarIds.MotorLockToggle, 0 );     // if non-zero motor is locked

            AddBucket( TartScalarIds.VelocityEntered, 0.0 );   // T Velocity
            AddBucket( TartScalarIds.ShearRateEntered, 0.0 );  // T Shear rate
            AddBucket( TartScalarIds.VelocityOrShearRateEntered, 0); // Bool, True -> SR false Velocity
            AddBucket( TartScalarIds.CntrlMotorRSACurrPosG, 1.234 );   // Velocity
            AddBucket( TartScalarIds.StrainEntered, 0.0 );     // S Strain
            AddBucket( TartScalarIds.AngularEntered, 0.0 );    // S Angle
            AddBucket( TartScalarIds.StrainOrAngularEntered, 0 );    // Bool, True -> Angle false Strain
            AddBucket( TartScalarIds.StrainEnteredOsc, 0.0 );  // T Strain, Osc
            AddBucket( TartScalarIds.AngularEnteredOsc, 0.0 ); // T Angle, Osc
            AddBucket( TartScalarIds.LinearEnteredOsc, 0.0 );  // T linear, Osc
            AddBucket( TartScalarIds.StrainOrAngularEnteredOsc, 0 ); // Bool, True -> Angle false Strain, Osc
            

            //register for events
            tart.TartDic.Add(TartToc009.stestpwr, true);
            tart.TartDic[TartToc009.stestpwr].OnValueChanged += onMotorPowerChanged;

            //do this conversion stuff 'cause we don't want to burden Geometry with knowing strain and strain rate.
            (Bucket[TartScalarIds.CntrlMotorCurrPosG] as SuperValue).SuperValueChanged += onMotorStrainStrainRateChng;

            //for each geometry option
            mergeTocDefOptions( tdOptions );
        }

        /// <summary>
        /// Initialize stuff that needs to be initialized every time the app starts.
        /// Maybe this should be called when we load a method.
        /// </summary>
        /// <returns></returns>
        public override bool InitForTest()
        {
            base.InitForTest();
            return true;
        }

        /// <summary>
        /// Update the states when the motor end of test is triggered
        /// </summary>
        /// <param name="tdChng"></param>
        /// <param name="tw"></param>
        void onMotorEOTChng( ITartWrap tw, TocDef tdChng )
        {
            // Only bit 0 of stestcmdlock is kept. For example, 0x03 gives a locked state of 1.
            int temp1 = ( ( ares.SuperTart.TartDic.GetTV( TartToc009.stestcmdlock ) as SuperValue) ).GetInt();
            ( Bucket[TartScalarIds.EOTMotorLockState] as SuperValue ).SetValue( ( temp1 & 0x01 )  );    // Locked
        }

        /// <summary>
        /// Update states when the strain or strain rate of the motor changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void onMotorStrainStrainRateChng( object sender, SuperValueChangedEventArgs e )
        {
            double rawVal = ( Bucket[TartScalarIds.CntrlMotorCurrPosG] as SuperValue ).GetDouble();
            // Scaled by 0.001 into the RSA position bucket. For example, 1234 becomes 1.234. This
            // keeps strain conversion out of Geometry.
            double convVal = rawVal * 0.001; // Strain

            ( Bucket[TartScalarIds.CntrlMotorRSACurrPosG] as SuperValue ).SetNumericValue( convVal );
        }

        /// <summary>
        /// This is the event that gets called when a new operation is issued
        /// for the motor
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="tdChng"></param>
        void onMotorOpValueChanged( ITartWrap tw, TocDef tdChng ) {
            //reflect changes up
            tvsd.TartValueScalarDictionary_OnValueChanged( tw, tdChng );
            setActiveCmd();
        }

        /// <summary>
        /// When the motor power is toggled (say when we are on the motor setup page
        /// in the droplet UI) event fires when instrument power is turned off
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="tdChng"></param>
        void onMotorPowerChanged( ITartWrap tw, TocDef tdChng ) {
            int cw = ( Tart.TartDic.GetTV( TartToc009.stestpwr ) as SuperValue ).GetInt();
            // Bit 11 of stestpwr is an off flag. For example, 0x0800 gives power off and 0x0000
            // gives power on.
            MotorPower = ( cw & 0x0800 ) == 0; // The motor is enabled while bit 11 (spwr) is clear
            setActiveCmd();
        }

        /// <summary>
        /// When the state of the motor changes
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="tdChng"></param>
        void onMotorStateChanged( ITartWrap tw, TocDef tdChng ) {
            //reflect changes up
            tvsd.TartValueScalarDictionary_OnValueChanged( tw, tdChng );
            setActiveCmd();
        }


        /// <summary>
        /// Control state belongs to class
        /// </summary>
        /// <returns></returns>
        public MotorControlStateType MotorControlState
        {
            get { return ( MotorControlStateType )( ( Bucket[TartScalar.toGuid( TartToc009.mecstate )] as SuperValue ).GetInt() ); }
        }

        /// <summary>
        /// Motor Control status
        /// know to the device
        /// </summary>
        /// <returns></returns>
        public int MotorStatus
        {
            get { return ( Bucket[TartScalar.toGuid( TartToc009.mecopid )] as SuperValue ).GetInt(); }
        }

        /// <summary>
        /// Convert the explict number to a meaningfull name (where it is defined)
        /// </summary>
        /// <returns></returns>
        OpId MotorOpId
        {
            get { return ( OpId )( MotorOp ); }
        }

        /// <summary>
        /// Last state of the motor set via DoXXXMotorCmd. commands. Used for run type setting.
        /// </summary>
        public MotorControlCmd LastMotorCmd { get { return lastMotorCmd; } }
        /// <summary>
        /// Convert the the MotorOp to a meaningfull name (where it is defined)
        /// </summary>
        void setActiveCmd() {
            // With power off the status is always Disabled whatever op is active, and
            // formatMotorStatus is not called, so the panel status text keeps its last value.
            if ( !MotorPower ) {
                MotorCmdStatus = MotorControlCmd.Disabled;
                lastMotorCmd = MotorCmdStatus;
            } else {
                switch ( MotorOpId ) {
                    // The same fixed sine op serves both the manual oscillation script and a
                    // normal sine strain run, and the selected test (stestsel) tells them apart.
                    case OpId.STEST_MODE_FIXED: MotorCmdStatus = (ActiveTestID == AresTestID.ManualOsc) ? MotorControlCmd.DoManualOsc : MotorControlCmd.SineStrain; break;
                    case OpId.STEST_MODE_TORQUEFIXED: MotorCmdStatus = MotorControlCmd.SineStress; break;
                    case OpId.STEST_MODE_TIMEPT: MotorCmdStatus = MotorControlCmd.CmdAbsPos; break;
                    case OpId.STEST_MODE_STEADY: MotorCmdStatus = MotorControlCmd.StdyRate; break;
                    case OpId.STEST_MODE_TORQUESTEADY: MotorCmdStatus = MotorControlCmd.StdyTq; break;
                    case OpId.STEST_MODE_SHIFT_NOTRIGGER: MotorCmdStatus = MotorControlCmd.TransStrain; break;
                    case OpId.STEST_MODE_SHIFT_NOTRIGGER_FORCE: MotorCmdStatus = MotorControlCmd.TransStress; break;
                    case OpId.STEST_MODE_OSCILLATE: MotorCmdStatus = MotorControlCmd.StrainWave; break;
                    case OpId.STEST_MODE_TORQUEOSCILLATE: MotorCmdStatus = MotorControlCmd.StressWave; break;
                    case OpId.STEST_MODE_RAMP: MotorCmdStatus = MotorControlCmd.RateRamp; break;
                    case OpId.STEST_MODE_TORQUERAMP: MotorCmdStatus = MotorControlCmd.StressRamp; break;
                    // NOP has no motion mode of its own, so the reported command is taken from
                    // mecstate: Off gives MotorOff, Locked gives MotorLock, and anything else
                    // gives Stop.
                    case OpId.NOP: // Fixes problem with Park. Instrument does not get updated when motor goes off.
                        if ( MotorControlState == MotorControlStateType.Off ) MotorCmdStatus = MotorControlCmd.MotorOff;
                        else if ( MotorControlState == MotorControlStateType.Locked )
                            MotorCmdStatus = MotorControlCmd.MotorLock;
                        else MotorCmdStatus = MotorControlCmd.Stop;
                        break;
                    default: MotorCmdStatus = MotorControlCmd.Error; break;
                } // switch

                // A NOP op only reports the stop, lock or off state, so it leaves lastMotorCmd
                // alone; LastMotorCmd then still holds the last real motion command for run type
                // setting.
                if ( MotorOpId != OpId.NOP ) lastMotorCmd = MotorCmdStatus;
                formatMotorStatus();
            }
        }

        /// <summary>
        /// The substatus of the motor is user definable and can depend
        /// on the instrument model. It is specifically formatted for the Strain mode
        /// of operation.
        /// </summary>
        void formatMotorStatus() {
            string s;
            switch ( MotorCmdStatus ) {
                case MotorControlCmd.Stop: s = "Idle"; break;
                case MotorControlCmd.SineStrain:
                    // Frequency and magnitude are shown with two significant digits.
                    s = @"SineStain( " + CurrFreq.ToString( "G2" ) + ", " + CurrMag.ToString( "G2" );
                    break;
                default:
                    s = MotorCmdStatus.ToString();
                    break;
            }
            ( Bucket[TartScalarIds.MotorPanelStatus] as SuperValue ).SetValue( s );
            ( Bucket[TartScalarIds.MotorPanelStatus2] as SuperValue ).SetValue( "Motor Status2" );
        }

        /// <summary>
        /// Test IDs for the various tests. 
        /// This is unique to the TART instrument, so put it here
        /// </summary>
        AresTestID ActiveTestID { get { return ( AresTestID )( ( ares.SuperTart.TartDic.GetTV( TartToc009.stestsel ) as SuperValue ).GetInt() ); } }

        /// <summary>
        /// Write the geometry to the hardware, this is critical because we need to know the strain and stress constant.
        /// </summary>
        /// <param name="ks"></param>
        /// <param name="kt"></param>
        /// <returns></returns>
        public override bool PushGeometry( out double ks, out double kt )
        {
            AresGeometryGapWrapper agw = new AresGeometryGapWrapper( ares );
            if ( agw.IsValid ) {
                agw.SendToInstrument();
                kt = agw.StressConstantInstrumentUnits;
                ks = agw.StrainConstantInstrumentUnits;

                //write this to Tart: strainconstanthw
                tart.SetObject( TartToc009.strainconstanthw, ( float )ks );
                tart.PushObjectToServer( TartToc009.strainconstanthw );
                //write this to Tart: stressconstanthw
                tart.SetObject( TartToc009.stressconstanthw, ( float )kt );
                tart.PushObjectToServer( TartToc009.stressconstanthw );
                return true;
            } else {
                ks = 0; kt = 0;
                return false;
            }
        }

        /// <summary>
        /// Queries whether a command is sane and "can" work. That is i tmight enable
        /// or disable command buttons. The instrument should also enforce this
        /// so disabling the command button is convenience for the UI. This exists
        /// because some Motor commands are enabled for instruments and disabled for hardware.
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public override bool CanDoCmd( MotorControlCmd cmd ) {

            switch ( cmd ) {
                case MotorControlCmd.DoManualOsc: {
                        AresGeometryGapWrapper agw = new AresGeometryGapWrapper( ares );
                        double ks = agw.StrainConstant;
                        bool motorOpBusy = ( MotorOpId == OpId.STEST_MODE_TIMEPT ) || ( MotorOpId == OpId.STEST_MODE_STEADY );
                        bool isManualOscOrStop = (ActiveTestID == AresTestID.ManualOsc || 
                            ActiveTestID == AresTestID.DMAManualStep ||
                            ares.RunState == RunState.Running );   
                        // Manual oscillation needs a positive, non-NaN strain constant and a
                        // manual test or a running state. It is refused while a positioning or
                        // steady op is active.
                        return agw.IsValid && ( ks > 0 ) && !double.IsNaN( ks ) && (isManualOscOrStop) && !motorOpBusy;
                    }
                case MotorControlCmd.CmdDisplacement: {
                        AresGeometryGapWrapper agw = new AresGeometryGapWrapper( ares );
                        double ks = agw.StrainConstant;
                        // Displacement needs a usable strain constant and a running instrument.
                        return agw.IsValid && ( ks > 0 ) && !double.IsNaN( ks ) && ares.RunState == RunState.Running;
                    }
                case MotorControlCmd.CmdAbsPos:
                    return ares.RunState == RunState.Running;
                case MotorControlCmd.StdyRate:
                    return ares.RunState == RunState.Running;
                case MotorControlCmd.LockHomePos:
                    AresGeometryGapWrapper agw1 = new AresGeometryGapWrapper( ares );
                    // Locking home needs an orientation angle. doLockHomePos does nothing without
                    // one.
                    return ( agw1.HasOrientationAngle);
                
                default:
                    break;
            }
            // Commands not listed here are always reported as possible.
            return true;
        }

        /// <summary>
        /// Issue an operation to the motor (does not apply for disabled options)
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public override bool DoCmd( MotorControlCmd cmd ) {
            bool rc = true;

            System.Diagnostics.Trace.WriteLine( "DoMotorCmd: " + cmd.ToString() );

            switch ( cmd ) {
                case MotorControlCmd.Stop: DoMotorStop( 0 ); break;
                case MotorControlCmd.MotorDamped: DoMotorStop( 0 ); break;

                case MotorControlCmd.MotorLock: DoMotorStop( 1 ); break;

                case MotorControlCmd.SineStrain: DoSineStrain( SineStrnOptBits, ( float )FreqCmd, ( float )MagCmd ); break;
                case MotorControlCmd.SineStrnAcq: DoSineStrainAcqCorr( SineStrnOptBits, ( float )FreqCmd, ( float )MagCmd ); break;

                case MotorControlCmd.StdyRate: DoSteady( StdyRateBits, ( float )VelCmd ); break;
                // The torque command is scaled by 10197.162129779283 before it is sent.
                // DoStdyTorque always returns false and sends nothing, but the neutral flush below
                // still runs and rc stays true.
                case MotorControlCmd.StdyTq: DoStdyTorque( StdyTqBits, ( float )( 10197.162129779283 * TqCmd ) ); break;

                case MotorControlCmd.CmdAbsPos: DoAbsPos( 0, ( float )PosCmd ); break;
                case MotorControlCmd.CmdDisplacement: doCmdDisplacement( PosCmd ); break;
                case MotorControlCmd.TransStrain: DoTransStrain( 0, ( float )PosCmd ); break;

                case MotorControlCmd.CmdZeroPos: DoAbsPos( 0, 0f ); break;

                // This writes the new constants straight into the cached localKs and localKt. If
                // the geometry is invalid, both become 0, and the manual commands test for that
                // before dividing.
                case MotorControlCmd.PushGeom: rc = PushGeometry( out localKs, out localKt ); break;


                case MotorControlCmd.DoManualCreep: doManualCreep(); break;
                case MotorControlCmd.DoManualOsc: ManualFlag = doManualOscillation(); break;
                case MotorControlCmd.DoManualStdy: ManualFlag = doManualSteady(); break;
                case MotorControlCmd.DoManualPos: doManualPosition(); break;

                case MotorControlCmd.ZeroMotor: doMotorZero(); break;
                case MotorControlCmd.ZeroDisplacement: doZeroDisplacement(); break;

                case MotorControlCmd.LockHomePos: doLockHomePos(); break;

                default: return false;
            }
            // Flush the command queue so that other functions can get the server again.
            System.Threading.Thread.Sleep( 200 );
            // Every DoCmd path that reaches here ends by sending STORE_NEUTRAL after a 200 ms
            // pause, so the command register goes back to neutral after each issued command.
            // Unknown commands return false before reaching this and send nothing.
            tart.SetCmdOp( OpId.STORE_NEUTRAL );
            return rc;

        }
        /// <summary>
        /// Added for EOT Current Position Mapping
        /// </summary>
        /// <returns></returns>
        bool doZeroDisplacement() {
            // Set current location to be zero
            System.Diagnostics.Trace.WriteLine( "doResetDisplacement(): Set current displacement to zero" );
            double tCD = CurrRawDisplacement;
            TartCast objType = tart.GetObjType( TartToc009.ZeroPos );
            // ZeroPos is written as float or double to match the type the server reports. Any
            // other type skips the write, but the push still happens.
            if ( objType == TartCast.INT32 )
                tart.SetObject( TartToc009.ZeroPos, ( float )( tCD ) );
            else if ( objType == TartCast.FLOAT )
                tart.SetObject( TartToc009.ZeroPos, tCD );
            tart.PushObjectToServer( TartToc009.ZeroPos );
            return true;
        }

        /// <summary>
        /// This function executes when the user hits the lock position command
        /// </summary>
        /// <returns></returns>
        bool doLockHomePos() {
            System.Diagnostics.Trace.WriteLine( "doLockHomePos() " );
            AresGeometryGapWrapper agw = new AresGeometryGapWrapper( ares );
            if (agw.HasOrientationAngle)  DoAbsPos( 0, ( float )agw.OrientationAngle );
            return true;
        }

        /// <summary>
        /// Command to move the motor by a displacement at its current position
        /// </summary>
        /// <param name="displCmd"></param>
        /// <returns></returns>
        bool doCmdDisplacement( double displCmd ) {
            System.Diagnostics.Trace.WriteLine( "doCmdDisplacement(): Want: " + displCmd.ToString() + " CurrDisp: " + CurrDisplacement.ToString() );
            double moveIt = displCmd - CurrDisplacement;
            System.Diagnostics.Trace.WriteLine( "   move: " + moveIt.ToString() );
            // Option bits 256 are sent with the difference between the wanted and current
            // displacement, not the target itself. For example, wanting 5 at 3 sends 2.
            return DoAbsPos( 256, ( float )( moveIt ) );
        }

        /// <summary>
        /// Send a command to the motor
        /// </summary>
        /// <param name="optBits"></param>
        /// <param name="rate"></param>
        /// <returns></returns>
        public bool DoSteady( int optBits, float rate ) {
            UVar[] op = new UVar[3];
            op[0] = new UVar( optBits );
            // This word goes with the single-value command. Two-value commands use 0x01010000 and
            // DoAbsPos uses the same form.
            op[1] = new UVar( 0x01000000u ); 
            op[2] = new UVar( rate );
            return tart.SetCmdOp( OpId.STEST_MODE_STEADY, op );
        }

        public bool DoStdyTorque( int optBits, float tqCmd ) {
            return false; 
        }


        public bool DoSineStrain( int optBits, float freq, float disp ) {
            UVar[] op = new UVar[4];
            op[0] = new UVar( optBits ); 
            op[1] = new UVar( 0x01010000u ); 
            op[2] = new UVar( freq );
            op[3] = new UVar( disp );
            return tart.SetCmdOp( OpId.STEST_MODE_FIXED, op );
        }

        public bool DoSineStrainAcqCorr( int optBits, float freq, float disp ) {
            UVar[] op = new UVar[4];
            op[0] = new UVar( optBits );
            op[1] = new UVar( 0x01010000u );
            op[2] = new UVar( freq );
            op[3] = new UVar( disp );
            tart.SetCmdOp( OpId.STEST_MODE_FIXED, op );
            // Each step waits for cmdresult before the next op, so the instrument takes the sine,
            // acquisition, neutral and lock commands in that order without overwriting one
            // another.
            tart.WaitTx( TartToc009.cmdresult ); // A wait is neccesary

            // ACQ
            UVar[] op2 = new UVar[7];
            op2[0] = new UVar( 0 ); // iDummy
            op2[1] = new UVar( 4 ); // SelParam
            op2[2] = new UVar( 0 ); // Sync
            op2[3] = new UVar( 2 ); // Way
            op2[4] = new UVar( 1 ); // ParamOpComb
            op2[5] = new UVar( 1 ); // No of Comb
            op2[6] = new UVar( 0 ); // Correction
            tart.SetCmdOp( OpId.STEST_MODE_ACQUISITION, op2 );
            tart.WaitTx( TartToc009.cmdresult ); // A wait is neccesary
            
            tart.SetCmdOp( OpId.STORE_NEUTRAL ); // Restore the command to idle
            tart.WaitTx( TartToc009.cmdresult ); // A wait is neccesary 

            // Argument 4 to the sample status lock sets the lock after the test. The method
            // returns true whatever each step reported.
            tart.SetCmdOp( OpId.STEST_SAMPLE_STATUS_CMD_LOCK, new UVar( 4 ) ); // Lock after test
            tart.WaitTx( TartToc009.cmdresult );


            return true;
        }

        public bool DoSineStress( int optBits, float freq, float torque ) {
            UVar[] op = new UVar[4];
            op[0] = new UVar( optBits );
            op[1] = new UVar( 0x01010000u );
            op[2] = new UVar( freq );
            op[3] = new UVar( torque );
            return tart.SetCmdOp( OpId.STEST_MODE_TORQUEFIXED, op );
        }

        /// <summary>
        /// Move the motor to an absolute position.
        /// </summary>
        /// <param name="optBits"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool DoAbsPos( int optBits, float pos ) {
            //This UVar list must be in sync with mdl suffix pars
            UVar[] op = new UVar[3];
            op[0] = new UVar( optBits );
            op[1] = new UVar( 0x01000000u );
            op[2] = new UVar( pos );
            return tart.SetCmdOp( OpId.STEST_MODE_TIMEPT, op );
        }

        public bool DoTransStrain( int optBits, float pos ) {
            UVar[] op = new UVar[4];           
            op[0] = new UVar( optBits );
            op[1] = new UVar( 0x01010000u );
            op[2] = new UVar( pos ); //The absolute _strain_ position of the motor after the transducer triggers
            op[3] = new UVar( 0.0 );
            return tart.SetCmdOp( OpId.STEST_MODE_SHIFT_NOTRIGGER, op );
        }

        public bool DoMotorStop( int optBits ) {
            //save for the toggle method
            MotorStopBits = optBits;
            return tart.SetCmdOp( OpId.STEST_NEUTRAL, new UVar( optBits ) );
        }

        /// <summary>
        /// Take a look at the docuemnted arrays and find objects that we understand
        /// </summary>
        /// <param name="tds"></param>
        private void mergeTocDefOptions( TocDef[] tds )
        {
            // tdOptions is empty, so nothing is added to optionScalarSet.
            foreach ( TocDef td in tds )
                if ( tvsd.ContainsKey( td ) ) optionScalarSet.Add( tvsd[td] );
        }


        // Below this line commands were moved from the Test Instrument

        #region Manual Command Controls.
        bool doManualCreep() {
            return true;
        }

        bool doManualSteady() {
            bool vsr = (Bucket[TartScalarIds.VelocityOrShearRateEntered] as SuperValue).GetBool();
            if ( vsr ) { // Shear rate
                // PushGeometry goes through DoCmd, so the STORE_NEUTRAL flush and the 200 ms pause
                // happen before the steady command, which does them again.
                if ( !DoCmd( MotorControlCmd.PushGeom ) ) return false;
                // Velocity is shear rate divided by the strain constant. For example, 10 1/s with
                // Ks = 2 gives 5. A near-zero Ks gives 0 so that no division blows up.
                this.VelCmd = localKs.NotZeroish()  ?  ( Bucket[TartScalarIds.ShearRateEntered] as SuperValue ).GetDouble() / localKs : // ((m/s/m)=(1/s)
                  0;
            } else VelCmd = (Bucket[TartScalarIds.VelocityEntered] as SuperValue).GetDouble();
            return DoCmd( MotorControlCmd.StdyRate );
        }

        // ---------- for motors
        bool doManualPosition() {
            bool rc = false;
            bool disp = (Bucket[TartScalarIds.StrainOrAngularEntered] as SuperValue).GetBool();
            System.Diagnostics.Trace.WriteLine( "doManualPosition: Angle" + disp.ToString() + " localKs: " + localKs.ToString() );
            System.Diagnostics.Trace.WriteLine( "Angle: " + ( Bucket[TartScalarIds.AngularEntered] as SuperValue ).GetDouble().ToString() + " Strain: " + ( Bucket[TartScalarIds.StrainEntered] as SuperValue ).GetDouble().ToString() );
            if ( !disp ) {
                // The strain path needs a valid, nonzero, non-NaN Ks. If it is missing, rc stays
                // false and no move is sent.
                if ( DoCmd( MotorControlCmd.PushGeom ) ) {
                if ( localKs.NotZeroish() && !double.IsNaN( localKs ) ) {
                // The target is strain divided by Ks. For example, strain 0.01 with Ks 0.5 gives a
                // position of 0.02.
                PosCmd = (Bucket[TartScalarIds.StrainEntered] as SuperValue).GetDouble() / localKs;
                rc = DoCmd( MotorControlCmd.CmdDisplacement );
                    }
                }
            }
            else {// angular tes
                // The angular path skips the geometry push, so it works even when no valid
                // geometry is loaded.
                PosCmd = (Bucket[TartScalarIds.AngularEntered] as SuperValue).GetDouble();
                rc = DoCmd( MotorControlCmd.CmdDisplacement );
            }

            return rc;
        }

        bool doMotorZero() {
            // Don't zero the position, the encoder would be off during EOT.
            bool rc = DoMotorStop( 0x0010 );
            return rc;
        }
        #endregion // Manual Commands

        #region Oscillatory Stuff
        bool doManualOscillation() {
            // Determine if we are controlling strain or angle
            bool angl = (Bucket[TartScalarIds.StrainOrAngularEnteredOsc] as SuperValue).GetBool();
            // On an RSA/DMA the linear entry is multiplied by 1000 and used in place of the angle.
            // For example, 0.05 becomes 50.
            double desiredvalue = ares.IsRSADMA ? 1000 * ( Bucket[TartScalarIds.LinearEnteredOsc] as SuperValue ).GetDouble() :
                         ( Bucket[TartScalarIds.AngularEnteredOsc] as SuperValue ).GetDouble();
            // raw strain for dma in um
            double linearstrain = ( Bucket[TartScalarIds.StrainEnteredOsc] as SuperValue ).GetDouble();
            double freqCmd = FreqCmd;

            // These locals hide the cached fields, so a push here does not update localKs or
            // localKt.
            double localKs, localKt;
            if ( PushGeometry( out localKs, out localKt ) ) {// Update geometry
                // In strain mode the angle is strain divided by Ks. Ks is not checked for zero
                // here, so it relies on PushGeometry having returned a valid geometry.
                if ( !angl ) desiredvalue = linearstrain / localKs; // for asking for oscillation as strain
                // Measurement flag
                RegValue.SetReg( idMeasFlag, 1, ares.SuperTart );
                // desired value
                RegValue.SetReg( idThetaCmd, desiredvalue, ares.SuperTart );
                // frequency 
                RegValue.SetReg( idFreqCmd, freqCmd, ares.SuperTart );
                // All three registers must be written before the script starts. While a run is
                // already going, only the registers change, so a running script can pick up the
                // new values.
                if ( !ares.IsRunning ) ares.TartUI.DoScript( "manualOsc" ); // Run the script called manualOsc in the configuration folder
                return true;
            } else return false;
        }
        #endregion // Oscillatory Stuff

        #region ITartInstrControlBase Members
        InstrumentType ITartInstrControlBase.InstrType { get { return base.InstrType; } }

        void ITartInstrControlBase.MergeOptions( ScalarBucket destBucket ) {
            base.MergeOptions( destBucket );
        }
        bool ITartInstrControlBase.IsOptionScalar( Guid id ) {
            return base.IsOptionScalar( id );
        }
        #endregion // ITartInstrControlBase Members
    }
}
