/*
 * Connects an ARES G3 instrument's motor to the rest of the program. Instrument database values
 * for motor operation, power, state and end-of-travel trigger change handlers, and setActiveCmd
 * turns them into a MotorControlCmd status and panel text. Requested commands go the other way:
 * DoCmd maps each one to command operations sent through the instrument's database object. The
 * manual helpers read values entered in buckets, push geometry to get the strain constant, and
 * call DoCmd again, so one request can send several operations. Each handled DoCmd ends with a 200
 * ms pause and a no-op command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAres;

using CalroVex.Rheology.Common.RheologyGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

using CalroVex.ISLCode;

using TartInstrGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using BaseOp = CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Keeps the derived motor command status in the base class's MotorCmdStatus, and also keeps
    /// the last non-idle command, the strain and torque constants from the last geometry push, and
    /// the option bits of the last stop.
    /// </summary>
    public sealed class AresG3MotorControl : MotorControlBase, ITartInstrControlBase
    {
        /// <summary>
        /// The instrument's database object, used to read values, write and push objects, and send
        /// command operations.
        /// </summary>
        private readonly ISuperTartDB tart;
        private TartValueScalarDictionary tvsd;
        /// <summary>
        /// Ids of option scalars, filled by mergeTocDefOptions from tdOptions.
        /// </summary>
        private readonly List<Guid> optionScalarSet = new List<Guid>();
        /// <summary>
        /// The same instance passed to the constructor, kept with its concrete type.
        /// </summary>
        private readonly AresG3Instrument ares;
        /// <summary>
        /// TOC entries to treat as options; mergeTocDefOptions only keeps those that tvsd also
        /// contains.
        /// </summary>
        private readonly TocDef[] tdOptions = new TocDef[]
        {
        };

        /// <summary>
        /// The instrument must be an AresG3Instrument: with any other type, the 'as' casts give
        /// null and the first line throws NullReferenceException.
        /// </summary>
        public AresG3MotorControl(InstrumentGeneral.IInstrument instr) : base(instr)
        {
            tart = (instr as AresG3Instrument).SuperTart;
            prefs = (instr as AresG3Instrument).Prefs;
            ares = instr as AresG3Instrument;
            // Both constants start at 1.0, and a PushGeom command overwrites them; a failed push
            // sets both to 0.0.
            localKs = localKt = 1.0;

            initScalars();
            // Initial stop option bits, until DoMotorStop records the bits actually sent.
            MotorStopBits = 8;
            // Only the ARES_RSA_HYBRIDRTN type starts with motor power assumed on; other types
            // wait for onMotorPowerChanged.
            if (instr.InstrumentType == InstrumentType.ARES_RSA_HYBRIDRTN) MotorPower = true;
        }
        /// <summary>
        /// Registers the watched TOC values in tvsd, with a change handler on entries whose changes
        /// must update the status, and adds local buckets with default values for panel text and
        /// entered motor parameters. The handler subscription at the end needs the
        /// CntrlMotorCurrPosG bucket to exist already, because the 'as' cast gives null otherwise
        /// and the += throws.
        /// </summary>
        protected override void initScalars()
        {
            base.initScalars();
            tvsd = new TartValueScalarDictionary(this);

            // A change of the strain/strain-rate state machine's current state goes through
            // onMotorOpValueChanged, which re-derives the command status.
            tvsd.AppendScalar(TocDef.TOCMotorStrainStrainRateMotorStateMachineCurrentState, onMotorOpValueChanged);
            tvsd.AppendScalar(TocDef.TOCMotorDisplacementTensionMotorStateMachineCurrentState);
            tvsd.AppendScalar(TocDef.TOCActiveTestID);
            tvsd.AppendScalar(TocDef.TOCMotorSampleLengthSample);
            tvsd.AppendScalar(TocDef.TOCMotorMeasuredPosition);
            tvsd.AppendScalar(TocDef.TOCMotorMeasuredAbsolutePositionInUnits);
            tvsd.AppendScalar(TocDef.TOCMotorStrainStrainRateMotorStateMachineLastTransitionEvent);
            tvsd.AppendScalar(TocDef.TOCMotorDisplacementTensionMotorStateMachineLastTransitionEvent);
            tvsd.AppendScalar(TocDef.TOCMotorGainStrainRateLoopCorrection);
            tvsd.AppendScalar(TocDef.TOCMotorGainStressLoopCorrection);
            tvsd.AppendScalar(TocDef.TOCMotorGainStrainLoopCorrection);
            // Both the measured state and the control state use onMotorStateChanged;
            // MotorControlState and MotorStatus read these two entries back from Bucket.
            tvsd.AppendScalar(TocDef.TOCMotorMeasuredState, onMotorStateChanged);
            tvsd.AppendScalar(TocDef.TOCMotorControlStrainStrainRateState, onMotorStateChanged);
            tvsd.AppendScalar(TocDef.TOCTailoringMotorAbortMotion);
            // End-of-travel changes update the EOTMotorLockState bucket.
            tvsd.AppendScalar(TocDef.TOCMotorEndOfTravelSignal, onMotorEOTChng);
            tvsd.AppendScalar(TocDef.TOCMotorControlDesiredAngle);
            tvsd.AppendScalar(TocDef.TOCUserSWConstantGapCurrentInstrumentUnits);
            tvsd.AppendScalar(TocDef.TOCUserSWConstantLinearPositionOffset);
            tvsd.AppendScalar(TocDef.TOCUserSWConstantOrientationAngle);
            tvsd.AppendScalar(TocDef.TOCUserSWConstantOrientationAngleValid);
            tvsd.AppendScalar(TocDef.TOCUserSWConstantSampleLengthInstrumentUnits);
            tvsd.AppendScalar(TocDef.TOCUserSWConstantGeometryType);
            tvsd.AppendScalar(TocDef.TOCUserSWConstantProduct);
            tvsd.AppendScalar(TocDef.TOCUserSWConstantProductVersion);
            // add some buckets
            base.AddBucket(TartScalarIds.MotorPanelStatus, "MotorPanelStatus");
            // Text buckets shown on the motor panel; formatMotorStatus writes both of them.
            base.AddBucket(TartScalarIds.MotorPanelStatus2, "MotorPanelStatus2");
            base.AddBucket(TartScalarIds.EOTMotorLockState, 0);
            base.AddBucket(TartScalarIds.MotorLockToggle, 0);
            // add some scalars for entering motor test paramters
            base.AddBucket(TartScalarIds.VelocityEntered, 0.0);
            base.AddBucket(TartScalarIds.ShearRateEntered, 0.0);
            base.AddBucket(TartScalarIds.VelocityOrShearRateEntered, 0);
            // The RSA position bucket gets its real value from onMotorStrainStrainRateChng
            // whenever CntrlMotorCurrPosG changes.
            base.AddBucket(TartScalarIds.CntrlMotorRSACurrPosG, 1.234);
            
            base.AddBucket(TartScalarIds.StrainEntered, 0.0);
            base.AddBucket(TartScalarIds.AngularEntered, 0.0);
            base.AddBucket(TartScalarIds.StrainOrAngularEntered, 0);

            base.AddBucket(TartScalarIds.StrainEnteredOsc, 0.0);
            base.AddBucket(TartScalarIds.AngularEnteredOsc, 0.0);
            base.AddBucket(TartScalarIds.LinearEnteredOsc, 0.0);
            base.AddBucket(TartScalarIds.StrainOrAngularEnteredOsc, 0);
           
            tvsd.AppendScalar(TocDef.TOCMotorCmdPower, onMotorPowerChanged);
            (Bucket[TartScalarIds.CntrlMotorCurrPosG] as SuperValue).SuperValueChanged += onMotorStrainStrainRateChng;

            // Runs after every scalar is appended, so that tvsd already holds any key that
            // tdOptions might name.
            mergeTocDefOptions(tdOptions);
        }

        public override bool InitForTest()
        {
            base.InitForTest();
            return true;
        }

        /// <summary>
        /// Copies only the lowest bit of the end-of-travel signal into EOTMotorLockState; a signal
        /// of 3 gives 1, and a signal of 2 gives 0.
        /// </summary>
        private void onMotorEOTChng(ITartWrap tw, TocDef tdChng)
        {
            int eotBits = ((ares.SuperTart.TartDic.GetTV(TocDef.TOCMotorEndOfTravelSignal) as SuperValue).GetInt() & 0x01);
            (Bucket[TartScalarIds.EOTMotorLockState] as SuperValue).SetValue(eotBits);
        }

        /// <summary>
        /// Mirrors CntrlMotorCurrPosG into CntrlMotorRSACurrPosG scaled by 0.001, so 2500 becomes
        /// 2.5.
        /// </summary>
        private void onMotorStrainStrainRateChng(object sender, SuperValueChangedEventArgs e)
        {
            double valMM = (Bucket[TartScalarIds.CntrlMotorCurrPosG] as SuperValue).GetDouble() * 0.001;
            (Bucket[TartScalarIds.CntrlMotorRSACurrPosG] as SuperValue).SetNumericValue(valMM);
           
        }

        /// <summary>
        /// Passes the change to the dictionary's own handler first, then re-derives the command
        /// status from the new operation.
        /// </summary>
        private void onMotorOpValueChanged(ITartWrap tw, TocDef tdChng)
        {
            tvsd.TartValueScalarDictionary_OnValueChanged(tw, tdChng);
            setActiveCmd();
        }


        /// <summary>
        /// Reads the power word straight from the database, not from a bucket. Motor power counts
        /// as on only while bit 0x0100 is clear: 0x0000 gives true and 0x0100 gives false. The
        /// status is then re-derived, so losing power shows Disabled at once.
        /// </summary>
        private void onMotorPowerChanged(ITartWrap tw, TocDef tdChng)
        {
            int mcp = (Tart.TartDic.GetTV(TocDef.TOCMotorCmdPower) as SuperValue).GetInt();
            MotorPower = ((mcp & 0x0100) == 0);
            setActiveCmd();
        }

        /// <summary>
        /// Same order as onMotorOpValueChanged: the dictionary's handler first, then setActiveCmd.
        /// </summary>
        private void onMotorStateChanged(ITartWrap tw, TocDef tdChng)
        {
            tvsd.TartValueScalarDictionary_OnValueChanged(tw, tdChng);
            setActiveCmd();
        }

        /// <summary>
        /// Reads the measured-state scalar kept in Bucket and casts its integer to the enum;
        /// setActiveCmd uses it to tell Off and Locked from a plain stop.
        /// </summary>
        public MotorControlStateType MotorControlState
        {
            get
            {
                SuperValue v = Bucket[TartScalar.toGuid(TocDef.TOCMotorMeasuredState)] as SuperValue;
                return (MotorControlStateType)v.GetInt();
            }
        }

        public int MotorStatus
        {
            get
            {
                SuperValue v = Bucket[TartScalar.toGuid(TocDef.TOCMotorControlStrainStrainRateState)] as SuperValue;
                return v.GetInt();
            }
        }

        /// <summary>
        /// The base class's MotorOp value, read as an ISL operation id.
        /// </summary>
        private BaseOp.OpId MotorOpId
        {
            get
            {
                return (BaseOp.OpId) MotorOp;
            }
        }

        /// <summary>
        /// The last command that was active with power on and an operation other than NoOp;
        /// Disabled until one is seen.
        /// </summary>
        public MotorControlCmd LastMotorCmd
        {
            get { return lastMotorCmd; }
        }

        private MotorControlCmd lastMotorCmd = MotorControlCmd.Disabled;
        private const int SineStrnOptBits = 0;
        private const int StdyRateBits = 0;
        private const int StdyTqBits = 32;
        /// <summary>
        /// Sets MotorCmdStatus from power and the current operation, then rewrites the panel text.
        /// Without power the status is Disabled whatever the operation is. With power, each motor
        /// operation maps to its command, and ids with no case map to Error.
        /// </summary>
        private void setActiveCmd()
        {
            if (!MotorPower)
            {
                MotorCmdStatus = MotorControlCmd.Disabled;
                lastMotorCmd = MotorCmdStatus;
                formatMotorStatus();
                return;
            }
            
            switch (MotorOpId)
            {
                case BaseOp.OpId.MotorSinStrainCmd:
                    // The same operation id shows as DoManualOsc only while the active test is
                    // ManualOsc.
                    MotorCmdStatus = (ActiveTestID == AresTestID.ManualOsc) ? MotorControlCmd.DoManualOsc : MotorControlCmd.SineStrain; // filthy hack until we can figure out how to distinguish acq correct
                    break;
                case BaseOp.OpId.MotorSinStressCmd:
                    MotorCmdStatus = MotorControlCmd.SineStress; break;
                case BaseOp.OpId.MotorAbsPosCmd:
                    MotorCmdStatus = MotorControlCmd.CmdAbsPos; break;
                case BaseOp.OpId.MotorSteadyRateCmd:
                    MotorCmdStatus = MotorControlCmd.StdyRate; break;
                case BaseOp.OpId.MotorSteadyTqCmd:
                    MotorCmdStatus = MotorControlCmd.StdyTq; break;
                case BaseOp.OpId.MotorTransStrainCmd:
                    MotorCmdStatus = MotorControlCmd.TransStrain; break;
                case BaseOp.OpId.MotorTransStressCmd:
                    MotorCmdStatus = MotorControlCmd.TransStress; break;
                case BaseOp.OpId.MotorStrainWaveCmd:
                    MotorCmdStatus = MotorControlCmd.StrainWave; break;
                case BaseOp.OpId.MotorStressWaveCmd:
                    MotorCmdStatus = MotorControlCmd.StressWave; break;
                case BaseOp.OpId.MotorRateRampCmd:
                    MotorCmdStatus = MotorControlCmd.RateRamp; break;
                case BaseOp.OpId.MotorStressRampCmd:
                    MotorCmdStatus = MotorControlCmd.StressRamp; break;
                // No running operation: the measured state decides between MotorOff, MotorLock and
                // Stop.
                case BaseOp.OpId.NoOp:
                    if (MotorControlState == MotorControlStateType.Off) MotorCmdStatus = MotorControlCmd.MotorOff;
                    else if (MotorControlState == MotorControlStateType.Locked) MotorCmdStatus = MotorControlCmd.MotorLock;
                    else MotorCmdStatus = MotorControlCmd.Stop;
                    break;
                default:
                    MotorCmdStatus = MotorControlCmd.Error;
                    break;
            }
            // NoOp keeps lastMotorCmd unchanged: after SineStrain ends, the status reads Stop but
            // LastMotorCmd still reads SineStrain.
            if (MotorOpId != BaseOp.OpId.NoOp) lastMotorCmd = MotorCmdStatus;
            formatMotorStatus();
        }

        /// <summary>
        /// Stop shows as "Idle". SineStrain shows the current frequency and magnitude with "G3"
        /// formatting, so 1.23456 appears as "1.23". Any other status shows its enum name.
        /// </summary>
        private void formatMotorStatus()
        {
            string statStr;
            switch (MotorCmdStatus)
            {
                case MotorControlCmd.Stop:
                    statStr = "Idle"; break;
                case MotorControlCmd.SineStrain:
                    statStr = string.Format("SineStain( {0}, {1}", CurrFreq.ToString("G3"), CurrMag.ToString("G3")); break;
                default:
                    statStr = MotorCmdStatus.ToString(); break;
            }
            (Bucket[TartScalarIds.MotorPanelStatus] as SuperValue).SetValue(statStr);
            (Bucket[TartScalarIds.MotorPanelStatus2] as SuperValue).SetValue("Motor Status2");
        }

        /// <summary>
        /// Reads the active test id straight from the database on each access, not from a bucket.
        /// </summary>
        private AresTestID ActiveTestID
        {
            get
            {
                var t = ares.SuperTart.TartDic.GetTV(TocDef.TOCActiveTestID) as SuperValue;
                var v = t.GetInt();
                return (AresTestID)v;
            }
        }

        /// <summary>
        /// Sends the current geometry to the instrument, then writes the strain and torque
        /// constants back as floats and pushes each one to the server. With invalid geometry
        /// nothing is sent, both outputs are 0.0 and the result is false.
        /// </summary>
        public override bool PushGeometry(out double ks, out double kt)
        {
            var geom = new AresGeometryGapWrapper(ares);
            if (geom.IsValid)
            {
                geom.SendToInstrument();
                kt = geom.StressConstantInstrumentUnits;
                ks = geom.StrainConstantInstrumentUnits;
                tart.SetObject(TocDef.TOCUserSWConstantStrainConstant, (float)ks);
                tart.PushObjectToServer(TocDef.TOCUserSWConstantStrainConstant);
                tart.SetObject(TocDef.TOCUserSWConstantTorqueConstant, (float)kt);
                tart.PushObjectToServer(TocDef.TOCUserSWConstantTorqueConstant);
                return true;
            }
            ks = 0.0;
            kt = 0.0;
            return false;
        }

        /// <summary>
        /// Returns whether a command may be issued now; commands with no case here are always
        /// allowed.
        /// </summary>
        public override bool CanDoCmd(MotorControlCmd cmd)
        {
            AresGeometryGapWrapper geom;
            switch (cmd)
            {
                // Manual oscillation needs valid geometry with a positive, non-NaN strain
                // constant, and either a ManualOsc or DMAManualStep test or a running instrument.
                // It is refused while an absolute-position or steady-rate operation is current.
                case MotorControlCmd.DoManualOsc:
                    geom = new AresGeometryGapWrapper(ares);
                    double tstrain = geom.StrainConstant;
                    bool opChange = ((MotorOpId == BaseOp.OpId.MotorAbsPosCmd) || (MotorOpId == BaseOp.OpId.MotorSteadyRateCmd));

                    bool opTest = ((ActiveTestID == AresTestID.ManualOsc) || (ActiveTestID == AresTestID.DMAManualStep) || (ares.RunState == InstrumentGeneral.RunState.Running));

                    bool canDo = geom.IsValid && (tstrain > 0) && !Double.IsNaN(tstrain) && opTest && !opChange;
                    return canDo;
                case MotorControlCmd.CmdDisplacement:
                    geom = new AresGeometryGapWrapper(ares);
                    double tgeomstrain = geom.StrainConstant;
                    bool canDoDisp = geom.IsValid && (tgeomstrain > 0) && !Double.IsNaN(tgeomstrain) && (ares.RunState == InstrumentGeneral.RunState.Running);
                    return canDoDisp;
                // Absolute-position and steady-rate commands only need the instrument to be
                // running.
                case MotorControlCmd.CmdAbsPos:
                    return ares.RunState == InstrumentGeneral.RunState.Running;
                case MotorControlCmd.StdyRate:
                    return ares.RunState == InstrumentGeneral.RunState.Running;
                // Going to the lock home position needs the geometry to have an orientation angle.
                case MotorControlCmd.LockHomePos:
                    geom = new AresGeometryGapWrapper(ares);
                    return geom.HasOrientationAngle;
                default:
                    break;
            }
            return true;
        }
        /// <summary>
        /// Strain and torque constants from the last PushGeom issued through DoCmd; doManualSteady
        /// and doManualPosition divide by localKs.
        /// </summary>
        private double localKs, localKt;

        /// <summary>
        /// Runs one requested command. Unhandled commands return false at once, without the pause
        /// and the no-op. For handled commands the result is true unless PushGeom fails, even when
        /// the helper reports failure. The manual helpers call DoCmd again, so a manual steady run
        /// makes nested calls, each with its own pause and no-op.
        /// </summary>
        public override bool DoCmd(MotorControlCmd cmd)
        {
            bool retVal = true;
            Trace.WriteLine("DoMotorCmd: " + cmd.ToString());

            switch (cmd)
            {
                case MotorControlCmd.Stop:
                case MotorControlCmd.MotorDamped:
                    DoMotorStop(0); break;
                case MotorControlCmd.MotorLock:
                    DoMotorStop(1); break;
                case MotorControlCmd.SineStrain:
                    DoSineStrain(0, (float)FreqCmd, (float)MagCmd); break;
                case MotorControlCmd.SineStrnAcq:
                    DoSineStrainAcqCorr(0, (float)FreqCmd, (float)MagCmd); break;
                case MotorControlCmd.StdyRate:
                    DoSteady(StdyRateBits, (float)VelCmd); break;
                case MotorControlCmd.StdyTq:
                    // The torque command is scaled by a fixed factor and cast to float before it
                    // is passed on.
                    DoStdyTorque(StdyTqBits, (float)(10197.162129779283 * TqCmd)); break;
                case MotorControlCmd.CmdAbsPos:
                    DoAbsPos(0, (float)PosCmd); break;
                case MotorControlCmd.CmdDisplacement:
                    doCmdDisplacement(PosCmd); break;
                case MotorControlCmd.TransStrain:
                    DoTransStrain(0, (float)PosCmd); break;
                case MotorControlCmd.CmdZeroPos:
                    DoAbsPos(0, (float)0.0); break;
                case MotorControlCmd.PushGeom:
                    // Refreshes localKs and localKt, which the manual steady and position helpers
                    // read right after this call.
                    retVal = PushGeometry(out localKs, out localKt); break;
                case MotorControlCmd.DoManualCreep:
                    doManualCreep(); break;
                case MotorControlCmd.DoManualOsc:
                    // ManualFlag keeps the helper's result: false when the geometry push fails.
                    ManualFlag = doManualOscillation(); break;
                case MotorControlCmd.DoManualStdy:
                    ManualFlag = doManualSteady(); break;
                case MotorControlCmd.DoManualPos:
                    doManualPosition(); break;
                case MotorControlCmd.ZeroMotor:
                    doMotorZero(); break;
                case MotorControlCmd.ZeroDisplacement:
                    doZeroDisplacement(); break;
                case MotorControlCmd.LockHomePos:
                    doLockHomePos(); break;

                default:
                    return false;
            }
            // The 200 ms pause lets the command go out before the no-op operation replaces it.
            Thread.Sleep(200);
            tart.SetCmdOp(BaseOp.OpId.OpNop);
            return retVal;
        }

        /// <summary>
        /// Writes the current raw displacement into the dithering entry, as a float or a double to
        /// match the entry's reported type, then pushes it to the server. If the type is neither,
        /// no value is set before the push. Always returns true.
        /// </summary>
        private bool doZeroDisplacement()
        {
            Trace.WriteLine("doResetDisplacement(): Set current displacement to zero");
            double currDisp = CurrRawDisplacement;
            var tt = tart.GetObjType(TocDef.TOCTailoringDithering); // check to see if it's float or double, it appears to be a known issue
            if(tt == TartCast.FLOAT) tart.SetObject(TocDef.TOCTailoringDithering, (float)currDisp);
            else if (tt == TartCast.DOUBLE) tart.SetObject(TocDef.TOCTailoringDithering, currDisp);
            tart.PushObjectToServer(TocDef.TOCTailoringDithering);
            return true;
        }

        /// <summary>
        /// Moves to the geometry's orientation angle with an absolute-position command when one
        /// exists, and does nothing otherwise; returns true either way.
        /// </summary>
        private bool doLockHomePos()
        {
            Trace.WriteLine("doLockHomePos() ");
            var geom = new AresGeometryGapWrapper(ares);
            if (geom.HasOrientationAngle)
            {
                DoAbsPos(0, (float)geom.OrientationAngle);
            }
            return true;
        }

        /// <summary>
        /// Turns a target displacement into a relative move by subtracting the current
        /// displacement: a target of 5 with a current value of 2 sends a move of 3. The move goes
        /// out as an absolute-position operation with option bits 0x100.
        /// </summary>
        private bool doCmdDisplacement(double displCmd)
        {
            Trace.WriteLine("doCmdDisplacement(): Want: " + displCmd.ToString() + " CurrDisp: " + CurrDisplacement);
            double moveCmd = displCmd - CurrDisplacement; ;
            Trace.WriteLine("   move: " + moveCmd.ToString());
            return DoAbsPos(0x100, (float)moveCmd);
        }
        /// <summary>
        /// Sends a steady-rate operation with three values: the option bits, a fixed word, and the
        /// rate as a float.
        /// </summary>
        public bool DoSteady(int optBits, float rate)
        {
            UVar[] uv = new UVar[3];
            uv[0] = new UVar(optBits);
            uv[1] = new UVar((uint)0x01000000);
            uv[2] = new UVar(rate);
            return tart.SetCmdOp(BaseOp.OpId.MotorSteadyRateCmd, uv);
        }

        public bool DoStdyTorque(int optBits, float tqCmd)
        {
            return false;
        }

        /// <summary>
        /// Sends a sine-strain operation with four values: the option bits, a fixed word, the
        /// frequency and the displacement.
        /// </summary>
        public bool DoSineStrain(int optBits, float freq, float disp)
        {
            UVar[] uv = new UVar[4];
            uv[0] = new UVar(optBits);
            uv[1] = new UVar((uint)0x01010000);
            uv[2] = new UVar(freq);
            uv[3] = new UVar(disp);
            return tart.SetCmdOp(BaseOp.OpId.MotorSinStrainCmd, uv);
        }

        /// <summary>
        /// Starts sine strain, then a synchronous acquire, then a no-op, then selects motor
        /// controller parameter set 4. Each step waits on WaitTx for TOCPrefsTest before the next
        /// one. The SetCmdOp results are not checked, and the method always returns true.
        /// </summary>
        public bool DoSineStrainAcqCorr(int optBits, float freq, float disp)
        {
            UVar[] uv = new UVar[4];
            uv[0] = new UVar(optBits);
            uv[1] = new UVar((uint)0x01010000);
            uv[2] = new UVar(freq);
            uv[3] = new UVar(disp);
            tart.SetCmdOp(BaseOp.OpId.MotorSinStrainCmd, uv);
            tart.WaitTx(TocDef.TOCPrefsTest);
            uv = new UVar[7];
            uv[0] = new UVar(0);
            uv[1] = new UVar(4);
            uv[2] = new UVar(0);
            uv[3] = new UVar(2);
            uv[4] = new UVar(1);
            uv[5] = new UVar(1);
            uv[6] = new UVar(0);
            // The seven acquire values are passed as they stand.
            tart.SetCmdOp(BaseOp.OpId.SynchronousAcquireCmd, uv);
            tart.WaitTx(TocDef.TOCPrefsTest);
            tart.SetCmdOp(BaseOp.OpId.OpNop);
            tart.WaitTx(TocDef.TOCPrefsTest);
            tart.SetCmdOp(BaseOp.OpId.OpSelectMotorControllerParams, new UVar((uint)4));
            tart.WaitTx(TocDef.TOCPrefsTest);
            return true;
        }

        /// <summary>
        /// Same layout as DoSineStrain, with torque as the last value and the sine-stress operation
        /// id.
        /// </summary>
        public bool DoSineStress(int optBits, float freq, float torque)
        {
            UVar[] uv = new UVar[4];
            uv[0] = new UVar(optBits);
            uv[1] = new UVar((uint)0x01010000);
            uv[2] = new UVar(freq);
            uv[3] = new UVar(torque);
            return tart.SetCmdOp(BaseOp.OpId.MotorSinStressCmd, uv);
        }

        /// <summary>
        /// Absolute position uses the same three-value layout as DoSteady.
        /// </summary>
        public bool DoAbsPos(int optBits, float pos)
        {
            UVar[] uv = new UVar[3];
            uv[0] = new UVar(optBits);
            uv[1] = new UVar((uint)0x01000000);
            uv[2] = new UVar(pos);
            return tart.SetCmdOp(BaseOp.OpId.MotorAbsPosCmd, uv);
        }

        public bool DoTransStrain(int optBits, float pos)
        {
            UVar[] uv = new UVar[4];
            uv[0] = new UVar(optBits);
            uv[1] = new UVar((uint)0x01010000);
            uv[2] = new UVar(pos);
            uv[3] = new UVar(0.0f);
            return tart.SetCmdOp(BaseOp.OpId.MotorTransStrainCmd, uv);
        }

        private int MotorStopBits;
        /// <summary>
        /// Records the bits in MotorStopBits before sending them with the stop-motion operation:
        /// DoCmd passes 0 for Stop and MotorDamped and 1 for MotorLock, and doMotorZero passes
        /// 0x10.
        /// </summary>
        public bool DoMotorStop(int optBits)
        {
            MotorStopBits = optBits;
            return tart.SetCmdOp(BaseOp.OpId.OpStopMotion, new UVar(optBits));
        }

        public ISuperTartDB Tart
        {
            get
            {
                return tart;
            }
        }

        public TartValueScalarDictionary TartScalarDic
        {
            get
            {
                return tvsd;
            }
        }

        /// <summary>
        /// Collects the scalar ids of the given TOC entries that tvsd holds; entries it lacks are
        /// skipped, and calling it twice adds the ids again.
        /// </summary>
        private void mergeTocDefOptions(TocDef[] tds)
        {
            foreach (TocDef tt in tds)
            {
                if (tvsd.ContainsKey(tt)) optionScalarSet.Add(tvsd[tt]);
            }
        }

        private bool doManualCreep()
        {
            return true;
        }

        /// <summary>
        /// In shear-rate mode, pushes the geometry and turns the entered shear rate into a velocity
        /// by dividing it by localKs. Otherwise it uses the entered velocity. It then issues the
        /// steady-rate command, and returns false only if the geometry push fails or that command
        /// is refused.
        /// </summary>
        private bool doManualSteady()
        {
            bool shearRate = (Bucket[TartScalarIds.VelocityOrShearRateEntered] as SuperValue).GetBool();
            if (shearRate)
            {
                if (!DoCmd(MotorControlCmd.PushGeom))
                    return false;
                else 
                {
                    // A localKs that fails the NotZeroish check gives a velocity of 0.0 instead of
                    // a division.
                    VelCmd = localKs.NotZeroish() ? ((Bucket[TartScalarIds.ShearRateEntered] as SuperValue).GetDouble() / localKs) : 0.0;
                }
            }
            else VelCmd = (Bucket[TartScalarIds.VelocityEntered] as SuperValue).GetDouble();
            return DoCmd(MotorControlCmd.StdyRate);
        }

        /// <summary>
        /// Sets PosCmd and issues a displacement command. The entered strain is converted through
        /// localKs, while an entered angle is used as it stands. Returns false when the geometry
        /// push fails or localKs fails its check, and then no move is sent.
        /// </summary>
        private bool doManualPosition()
        {
            bool retVal = false;
            bool angular = (Bucket[TartScalarIds.StrainOrAngularEntered] as SuperValue).GetBool(); // move to angular units
            Trace.WriteLine("doManualPosition: Angle" + angular.ToString() + " localKs: " + localKs.ToString());
            Trace.WriteLine("Angle: " + (Bucket[TartScalarIds.AngularEntered] as SuperValue).GetDouble().ToString() + " Strain: " + (Bucket[TartScalarIds.StrainEntered] as SuperValue).GetDouble().ToString());
            if (!angular)
            {
                if(DoCmd(MotorControlCmd.PushGeom))  // iff geom dist is valid then we must do a move command
                {
                    if (localKs.NotZeroish() && !double.IsNaN(localKs))
                    {
                        // Example: an entered strain of 0.05 with localKs 0.01 gives a position
                        // command of 5.
                        PosCmd = (Bucket[TartScalarIds.StrainEntered] as SuperValue).GetDouble() / localKs;
                        retVal = DoCmd(MotorControlCmd.CmdDisplacement);
                    }
                }
            }
            else
            {
                // move to angular units
                PosCmd = (Bucket[TartScalarIds.AngularEntered] as SuperValue).GetDouble();
                // In angular mode there is no geometry push, so localKs is not refreshed here.
                retVal = DoCmd(MotorControlCmd.CmdDisplacement);
            }
            return retVal;
        }

        /// <summary>
        /// Zeroing the motor is a stop-motion operation with option bits 0x10.
        /// </summary>
        private bool doMotorZero()
        {
            return DoMotorStop(0x10);
        }

        /// <summary>
        /// Picks the oscillation amplitude, pushes geometry, writes the measurement flag, amplitude
        /// and frequency into instrument registers, and starts the "manualOsc" script when the
        /// instrument is not already running. When the geometry push fails, nothing is written and
        /// the result is false.
        /// </summary>
        private bool doManualOscillation()
        {
            bool straincmd = (Bucket[TartScalarIds.StrainOrAngularEnteredOsc] as SuperValue).GetBool();
            // On an RSA DMA, the entered linear amplitude is multiplied by 1000; otherwise the
            // entered angle is used.
            double ang = ares.IsRSADMA ? 1000 * (Bucket[TartScalarIds.LinearEnteredOsc] as SuperValue).GetDouble() : (Bucket[TartScalarIds.AngularEnteredOsc] as SuperValue).GetDouble();
            double strain = (Bucket[TartScalarIds.StrainEnteredOsc] as SuperValue).GetDouble();
            double freq = FreqCmd;
            double ks, kt;
            if (PushGeometry(out ks, out kt))
            {
                // When the flag is false, the amplitude comes from the entered strain divided by
                // the fresh strain constant.
                if (!straincmd) ang = strain / ks;

                RegValue.SetReg(MEAS_FLAG, 1, ares.SuperTart);
                RegValue.SetReg(THETA_CMD, ang, ares.SuperTart);
                RegValue.SetReg(FREQ_CMD, freq, ares.SuperTart);
                // A running instrument only gets the new register values, and no script is
                // started.
                if (!ares.IsRunning) ares.TartUI.DoScript("manualOsc");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Register numbers passed to RegValue.SetReg by doManualOscillation.
        /// </summary>
        private const int MEAS_FLAG = 904;
        private const int THETA_CMD = 905;
        private const int FREQ_CMD = 906;


        /// <summary>
        /// The three interface members forward to the base class's members.
        /// </summary>
        InstrumentGeneral.InstrumentType ITartInstrControlBase.InstrType => base.InstrType;

        void ITartInstrControlBase.MergeOptions(ScalarBucket destBucket) => base.MergeOptions(destBucket);

        bool ITartInstrControlBase.IsOptionScalar(Guid id) => base.IsOptionScalar(id);
    }
}
