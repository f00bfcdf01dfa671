/*
 * Drives the ARES-G2 gap stage and its transducer by turning StageCommand values into instrument
 * op codes and packed UVar argument arrays sent through the instrument's database wrapper. DoCmd
 * is the single entry point. Most branches send one op, and some wait for the TOC_BASE_OP
 * acknowledgement. Changes to the gap op and gap status scalars come back through callbacks that
 * keep GapState current. A two-stage gap closure first moves to a starting gap and stores the
 * second stage in defStageCmd. When the gap op later reads NONE, the op-changed callback runs that
 * stored stage, so only one deferred command can wait at a time. Argument builders scale SI inputs
 * by 1000 or by RheologyUtils.g before casting them to float.
 */
#region namespaces

using System;
using System.Collections.Generic;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.ISLCode;
using Diag = System.Diagnostics;
using BaseOp = CalroVex.ISLCode.BaseOp;

#endregion namespaces

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Extends IStageController by adding in the transducer optional scalar set.
    /// Provides implementation for the transducer commands.
    /// </summary>
    public sealed class AresG2StageCntrl : StageControlBase, ITartInstrControlBase
    {
        #region "types"
        /// <summary>
        /// Window option bits of an auto-tension: whether the force is nulled (set) first.
        /// NullYes is the track-and-set trigger SetWindow() sends.
        /// </summary>
        public enum GapAutoTensionOptions : uint
        {
            /// <summary>
            /// Zero option bits: the auto-tension window is not nulled first.
            /// </summary>
            NullNo = 0x00000000,
            /// <summary>
            /// Same value as the default optBits the parameterless SetWindow() passes when
            /// isMouseTrapOn is false.
            /// </summary>
            NullYes = 0x00000800
        }
        #endregion

        #region "private consts"
        #endregion

        #region "private data"
        /// <summary>
        /// Taken from the AresG2Instrument in the constructor and never reassigned; every command
        /// goes through it.
        /// </summary>
        private readonly ISuperTartDB tart;
        /// <summary>
        /// Maps TocDef entries to scalars and change callbacks; rebuilt on each initScalars call.
        /// </summary>
        private TartValueScalarDictionary tvsd;
        /// <summary>
        /// Stays false while initScalars registers scalars, so onGapStepSlewChanged and
        /// setActiveCmd return early on any callback raised during registration.
        /// </summary>
        bool initFlag = false;
        /// <summary>
        /// Holds the ids of the tdOptions scalars that tvsd actually contains; exposed through
        /// OptionScalarSet.
        /// </summary>
        private readonly List<Guid> optionScalarSet = new List<Guid>();
        /// <summary>
        /// Guids of the gap op, gap bitflags and gap status TOC entries, used to index Scalars in
        /// setActiveCmd and handleDefGapCmd.
        /// </summary>
        readonly Guid GapOpG = TartScalar.toGuid(TocDef.TOC_GAP_OP);
        readonly Guid GapBitflags = TartScalar.toGuid(TocDef.TOC_GAP_BITFLAGS);
        readonly Guid GapStatG = TartScalar.toGuid(TocDef.TOC_GAP_STAT);
        /// <summary>
        /// At most one pending second-stage closure command; NONE means nothing is deferred. Set
        /// only by deferGapCmd, cleared by doDefGapCmd and by the CRCL command.
        /// </summary>
        StageCommand defStageCmd = StageCommand.NONE;

        /// <summary>
        /// Residual gap used as the end target in the Hencky time estimate of doDefGapCloseLog.
        /// </summary>
        const double henckyTol = 40e-6; // [m]
        /// <summary>
        /// doNudgeGap only moves when the gap differs from the end gap by more than this.
        /// </summary>
        const double henckyNudgeTol = 2e-6; // [m]
        /// <summary>
        /// Lower bound on the nudge rate, so a near-zero gap slope still gives a moving command.
        /// </summary>
        const double henckyNudgeRate = 1e-6; // [m/s]
        #endregion

        #region "public properties"
        /// <summary>
        /// Scalars offered as option scalars, merged into optionScalarSet during initScalars.
        /// </summary>
        readonly TocDef[] tdOptions = new TocDef[] {
            TocDef.TOC_GAP_ZERO_SET_BACK,
            TocDef.TOC_GAP_MAX_SLEW,
            TocDef.TOC_GAP_MAX_STEP };
        #endregion public properties

        #region "events"

        #endregion public events

        #region "constructors"
        /// <summary>
        /// Casts the instrument to AresG2Instrument to reach its SuperTart and Prefs before
        /// initScalars, because initScalars registers scalars and adds TOC_GAP_ERROR through tart.
        /// </summary>
        public AresG2StageCntrl(IInstrument instr) : base(instr)
        {
            this.tart = (instr as AresG2Instrument).SuperTart;
            this.prefs = (instr as AresG2Instrument).Prefs;
            this.initScalars();
        }
        #endregion

        #region "destructor"
        #endregion

        #region "private and public methods"
        protected override void initScalars()
        {
            // The base set-up runs first so Bucket exists before the Add and SetNumericValue calls
            // below.
            base.initScalars();

            this.tvsd = new TartValueScalarDictionary(this);
            this.tvsd.AppendScalar(TocDef.TOC_CRCL);
            this.tvsd.AppendScalar(TocDef.TOC_GAP, RheologyScalarIds.ControlGap);
            // Status and op changes go through callbacks that recompute GapState; the op callback
            // also drives the deferred closure stage.
            this.tvsd.AppendScalar(TocDef.TOC_GAP_STAT, this.onGapStatValueChanged);
            this.tvsd.AppendScalar(TocDef.TOC_GAP_OP, this.onGapOpValueChanged);
            this.tvsd.AppendScalar(TocDef.TOC_GAP_BITFLAGS);
            this.tvsd.AppendScalar(TocDef.TOC_GAP_FORCE, RheologyScalarIds.ControlForce);
            // The extra arguments register the zero-setback scalar under its own id with no
            // callback and a true flag.
            this.tvsd.AppendScalar(TocDef.TOC_GAP_ZERO_SET_BACK, TartScalarIds.GapZeroSetback, null, true);
            this.tvsd.AppendScalar(TocDef.TOC_GAP_MAX_FORCE);
            this.tvsd.AppendScalar(TocDef.TOC_GAP_MAX_RATE);
            this.tvsd.AppendScalar(TocDef.TOC_GAP_SLOPE);
            // Slew and step share one handler that copies the rescaled device value into the
            // matching stage bucket scalar.
            this.tvsd.AppendScalar(TocDef.TOC_GAP_MAX_SLEW, this.onGapStepSlewChanged);
            this.tvsd.AppendScalar(TocDef.TOC_GAP_MAX_STEP, this.onGapStepSlewChanged);
            this.tvsd.AppendScalar(TocDef.TOC_GAP_HENCKY);
            this.tvsd.AppendScalar(TocDef.TOC_GAP_HENCKY_RATE);

            this.Bucket.Add(TartScalarIds.GapMaxForceGoToPos);
            this.Bucket.Add(TartScalarIds.GapUseDefaults);
            this.Bucket.Add(RheologyScalarIds.ControlGapStageStep);
            this.Bucket.Add(RheologyScalarIds.ControlGapStageSlew);
            this.Bucket.Add(RheologyScalarIds.ControlGapStageAccel);

            this.tart.TartDic.Add(TocDef.TOC_GAP_ERROR); // Always need the error code

            // Runs after every AppendScalar so the ContainsKey check in mergeTocDefOptions finds
            // the option entries.
            this.mergeTocDefOptions(this.tdOptions);

            // Picks a full-scale force by instrument type and stores 95 percent of it, divided by
            // RheologyUtils.g, as the default go-to-position maximum force. For example 2000
            // becomes 1900 / RheologyUtils.g.
            double forceMax = this.InstrType == InstrumentType.ARESG2HighForce ? 3500 : 2000;
            forceMax *= 0.95 / RheologyUtils.g;
            this.Bucket[TartScalarIds.GapMaxForceGoToPos].SetNumericValue(forceMax);

            // Set last, so callbacks only start acting once all scalars exist.
            this.initFlag = true;
        }

        public override List<Guid> OptionScalarSet
        {
            get { return this.optionScalarSet; }
        }

        #region tvsd.tdOptions
        /// <summary>
        /// Adds the scalar id mapped to each TocDef that tvsd holds and silently skips the rest;
        /// duplicate entries in tds would be added twice.
        /// </summary>
        private void mergeTocDefOptions(TocDef[] tds)
        {
            foreach (TocDef td in tds)
            {
                if (this.tvsd.ContainsKey(td))
                    this.optionScalarSet.Add(this.tvsd[td]);
            }
        }
        #endregion

        #region state control
        /// <summary>
        /// Default maximum gap rate read from the bucket on each access; doGapHold and
        /// GetInstrumentClosure multiply it by 1000.
        /// </summary>
        private double defMaxRate
        {
            get { return this.Bucket[TartScalarIds.ControlGapMaxRate].GetDouble(); }
        }

        /// <summary>
        /// Default maximum force for go-to-position moves, the value initScalars seeded.
        /// </summary>
        private double defMaxForce
        {
            get { return this.Bucket[TartScalarIds.GapMaxForceGoToPos].GetDouble(); }
        }

        /// <summary>
        /// Read straight from the TOC gap slope entry; doNudgeGap uses its magnitude times 0.001 as
        /// a rate.
        /// </summary>
        private double gapSlope
        {
            get { return this.tart.TartDic.GetTV(TocDef.TOC_GAP_SLOPE).GetDouble(); }
        }

        /// <summary>
        /// GapState is updated before the deferred stage is considered, so a stage issued here sees
        /// the new state.
        /// </summary>
        private void onGapOpValueChanged(ITartWrap tw, TocDef tdChng)
        {
            this.setActiveCmd();
            this.handleDefGapCmd(); // moved here for clarity
        }

        /// <summary>
        /// Recomputes GapState, then passes the change on to tvsd's general handler so the mapped
        /// scalar updates too.
        /// </summary>
        private void onGapStatValueChanged(ITartWrap tw, TocDef tdChng)
        {
            this.setActiveCmd();
            this.tvsd.TartValueScalarDictionary_OnValueChanged(tw, tdChng);
        }

        /// <summary>
        /// This method calls AresScaling.TweakScaling to convert the AG2 slew/step values to user defined units.
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="tdChng"></param>
        private void onGapStepSlewChanged(ITartWrap tw, TocDef tdChng)
        {
            // Ignored until initScalars has finished.
            if (!this.initFlag)
                return;

            // Reads the changed entry as a float and converts it through AresScaling.TweakScaling
            // for this instrument type before storing it.
            float value = this.Tart.TartDic.GetTV(tdChng).GetFloat();
            value = AresScaling.TweakScaling(tdChng, value, this.InstrType);
            if (tdChng == TocDef.TOC_GAP_MAX_SLEW)
                this.Bucket[RheologyScalarIds.ControlGapStageSlew].SetNumericValue(value);
            else if (tdChng == TocDef.TOC_GAP_MAX_STEP)
                this.Bucket[RheologyScalarIds.ControlGapStageStep].SetNumericValue(value);
        }

        /// <summary>
        /// Runs the stored second-stage command once the gap op reads NONE, meaning the instrument
        /// has no gap op active.
        /// </summary>
        private void handleDefGapCmd()
        {
            // handle a no op that was set from the GapOpG instead of the DoGapCmd
            BaseOp.OpId gapOp = (BaseOp.OpId)this.Scalars[this.GapOpG].GetUInt();
            // Both conditions are needed: an op of NONE with nothing deferred does nothing, and a
            // deferred command waits while any other op is active.
            if (gapOp == BaseOp.OpId.NONE && this.defStageCmd != StageCommand.NONE)
                this.doDefGapCmd();
        }

        /// <summary>
        /// Derives GapState from the live gap op and status. The INCYCLE status flag takes
        /// precedence over whatever op is reported.
        /// </summary>
        private void setActiveCmd()
        {
            if (!this.initFlag)
                return;

            // Op and status are read fresh from Scalars on each call, not cached.
            BaseOp.OpId gapOp = (BaseOp.OpId)this.Scalars[this.GapOpG].GetUInt();
            int gapStat = this.Scalars[this.GapStatG].GetInt();

            // case where stop happens during pause...
            if (TartUtils.CheckFlag(gapStat, TSSF_GAP.INCYCLE))
                this.GapState = StageCommand.INCYCLE;
            else
            {
                // Maps each active gap op to the stage command that produces it, so DoCmd can tell
                // whether an auto-tension or tension is running.
                switch (gapOp)
                {
                    case BaseOp.OpId.GPSET:
                        this.GapState = StageCommand.INCYCLE;
                        break;
                    case BaseOp.OpId.GPUIT:
                        this.GapState = StageCommand.GAPCMDS;
                        break;
                    case BaseOp.OpId.GPNULL:
                        this.GapState = StageCommand.INIT;
                        break;
                    // With no op active the state comes from fromBitFlags, which returns NONE for
                    // any flags here.
                    case BaseOp.OpId.NONE:
                        this.GapState = this.fromBitFlags(this.Scalars[this.GapBitflags].GetUInt());
                        break;
                    case BaseOp.OpId.GPROT:
                    case BaseOp.OpId.GPATEN:
                        this.GapState = StageCommand.AUTOTENSION;
                        break;
                    case BaseOp.OpId.GPQCTRLZ:
                        this.GapState = StageCommand.GAPFORCE;
                        break;
                    case BaseOp.OpId.GPCLOS:
                        this.GapState = StageCommand.GAPRATE;
                        break;
                    case BaseOp.OpId.GPMOVH:
                        this.GapState = StageCommand.GAPHENCKY;
                        break;
                    case BaseOp.OpId.GPFORCE:
                        this.GapState = StageCommand.FORCEHOLD;
                        break;
                    default:
                        // Any op not listed, such as GPSTP, leaves the stage idle.
                        this.GapState = StageCommand.NONE; // Init was issued.
                        break;
                }
            }
        }

        /// <summary>
        /// Returns StageCommand.NONE whatever flags it is given.
        /// </summary>
        private StageCommand fromBitFlags(uint flags)
        {
            StageCommand r = StageCommand.NONE;
            return r;
        }
        #endregion

        #region "commands"
        /// <summary>
        /// Same as DoCmd(cmd, false): a running auto-tension or tension is stopped before the new
        /// command.
        /// </summary>
        public override bool DoCmd(StageCommand cmd)
        {
            return this.DoCmd(cmd, false);
        }

        /// <summary>
        /// Returns false without sending anything when this instrument is not the master.
        /// </summary>
        public override bool DoCmd(StageCommand cmd, bool noGapStop)
        {
            if (!this.instr.IsMaster)
                return false;

            // kill any transducer commands
            // Only if the cmd being activated is TRUE
            if ((this.GapState == StageCommand.AUTOTENSION || this.GapState == StageCommand.TENSION)
                    && !noGapStop)
                this.tart.SetCmdOp(BaseOp.OpId.GPSTP, new UVar(this.GapStopOpt));

            // Each case returns the send or acknowledgement result of its op. The AUTOTENSION case
            // falls out of the switch to false when any of its three steps fails.
            switch (cmd)
            {
                case StageCommand.NONE:
                    return false;
                case StageCommand.INIT:
                    // GPNULL with a zero argument is the op setActiveCmd maps back to INIT.
                    return this.tart.SetCmdOp(BaseOp.OpId.GPNULL, new UVar((uint)0));

                case StageCommand.INCYCLE:
                    // Uses the zero-setback scalar in mm, built by gapZeroFixture with no option
                    // bits.
                    return this.tart.SetCmdOp(BaseOp.OpId.GPSET, this.gapZeroFixture((uint)0));

                case StageCommand.TARE:
                    // Option bits 0 and a tare gap of 0, unlike tareGeometryGap, which passes 2
                    // and the geometry gap.
                    return this.tart.SetCmdOp(BaseOp.OpId.GPTENV, this.gapTareEncoder((uint)0, 0));

                case StageCommand.HOLD:
                    // The GPMOV cases differ only in the single option word sent; its meaning is
                    // set by the instrument.
                    return this.tart.SetCmdOp(BaseOp.OpId.GPMOV, new UVar((uint)0));
                case StageCommand.MOVEV:
                    return this.tart.SetCmdOp(BaseOp.OpId.GPMOV, new UVar((uint)1));
                case StageCommand.MOVEP:
                    return this.tart.SetCmdOp(BaseOp.OpId.GPMOV, new UVar((uint)2));
                case StageCommand.BACKOFF:
                    return this.tart.SetCmdOp(BaseOp.OpId.GPMOV, new UVar((uint)64));
                case StageCommand.ZEROCNTL:
                    return this.tart.SetCmdOp(BaseOp.OpId.GPMOV, new UVar((uint)128));
                case StageCommand.EITHERTENSION:
                    return this.tart.SetCmdOp(BaseOp.OpId.GPMOV, new UVar((uint)16));
                case StageCommand.EITHERCLOSE:
                    return this.tart.SetCmdOp(BaseOp.OpId.GPMOV, new UVar((uint)32));

                case StageCommand.SAFETENSION:
                    // SAFETENSION sends state 0 and BACKPRESSURE state 1; see doTransducerTare.
                    return this.doTransducerTare(true);
                case StageCommand.BACKPRESSURE:
                    return this.doTransducerTare(false);

                case StageCommand.CRCL:
                    // Clearing the deferred command first stops a pending second stage from
                    // starting once the stop makes the op read NONE.
                    this.defStageCmd = StageCommand.NONE;
                    return this.tart.SetCmdOp(BaseOp.OpId.GPSTP, new UVar(this.GapStopOpt));

                case StageCommand.GAPCMDS:
                    // Traces the target, force and rate before the GPUIT go-to-gap move built from
                    // CommandGap and the defaults.
                    Diag.Trace.WriteLine("StageCommand.GotoGapCmd Gap: " + this.CommandGap.ToString()
                        + " Force: " + this.defMaxForce.ToString() + " Rate: " + this.defMaxRate.ToString());
                    return this.tart.SetCmdOp(BaseOp.OpId.GPUIT, gapGotoPos(this.CommandGap, this.defMaxForce, this.defMaxRate));

                case StageCommand.AUTOTENSION:
                    // Window, then maximum distance, then the auto-tension itself; each step runs
                    // only if the previous one was acknowledged.
                    if (SetWindow())
                        if (SetMaxDist())
                            return DoAutoTension();
                    break;
                case StageCommand.SETSLEW:
                    // Sends the slew, step and acceleration from the bucket without waiting for an
                    // acknowledgement.
                    return this.tart.SetCmdOp(BaseOp.OpId.GPCFG, setSlewRates());
                case StageCommand.SETMAXFORCE:
                    return this.setMaxForce();
                case StageCommand.GEOMGAPCMD:
                    return this.setGeometryGap();
                case StageCommand.SETLOADINGGAP:
                    return this.setLoadingGap();
                case StageCommand.SETTRIMGAP:
                    return this.setTrimGap();
                case StageCommand.GOTOZERO:
                    // Moves back to the zero-setback position using the default force and rate.
                    double zeroGap = this.Bucket[TartScalarIds.GapZeroSetback].GetDouble();
                    return this.tart.SetCmdOp(BaseOp.OpId.GPUIT, gapGotoPos(zeroGap, this.defMaxForce, this.defMaxRate));

                case StageCommand.GEOMGAPTARE:
                    return this.tareGeometryGap();

                #region transducer support
                case StageCommand.GAPRATE:
                    // SetClosure is called before each closure mode starts; the closure itself may
                    // be split into two stages.
                    this.SetClosure();
                    return this.doGapCloseLinear();

                case StageCommand.GAPFORCE:
                    this.SetClosure();
                    return this.doGapCloseForce();

                case StageCommand.GAPHENCKY:
                    this.SetClosure();
                    return this.doGapCloseLog();

                case StageCommand.GetGEOMGAPCMD:
                    // Re-dispatches through DoCmd to the closure mode chosen by CloseMode.
                    return this.doGapCloseCommand();

                case StageCommand.FORCECLOSE:
                    // Runs the transducer force close using GapForceCmd.
                    return this.doGapForce();

                case StageCommand.FORCEHOLD:
                    return this.doGapHold();

                // Only stops a force hold or an idle stage; see doGapHoldStop.
                case StageCommand.HOLD_STOP:
                    return this.doGapHoldStop();

                default:
                    return false;
                    #endregion
            }
            // Reached only through the AUTOTENSION case when one of its steps fails.
            return false; // should never get here...
        }

        /// <summary>
        /// Merge modeGroup trans.forceMax into the main bucket.
        /// </summary>
        /// <returns></returns>
        private bool setMaxForce()
        {
            // GPCFG option requires Newtons
            double forceMax = this.Bucket[TartScalarIds.GapMaxForceGoToPos].GetDouble() * RheologyUtils.g;

            // Force type 1 with the bucket force scaled by RheologyUtils.g. The acknowledgement
            // below is awaited but its result is not used, so this always returns true.
            this.tart.SetCmdOp(BaseOp.OpId.GPCFG, setMaxForce(1, forceMax));

            // Go for the ack!
            this.tart.WaitTx(TocDef.TOC_BASE_OP);

            return true;
        }

        /// <summary>
        /// Packs the GPCFG argument: three header words, then slew and step scaled by 1000,
        /// acceleration as stored, and a zero pad, all as floats.
        /// </summary>
        private UVar[] setSlewRates()
        {
            UVar[] rateSlew = new UVar[7];
            rateSlew[0] = new UVar((uint)0);
            rateSlew[1] = new UVar((uint)10);
            rateSlew[2] = new UVar((uint)0x01010101);
            rateSlew[3] = new UVar((float)(this.Bucket[RheologyScalarIds.ControlGapStageSlew].GetDouble() * 1000.0));
            rateSlew[4] = new UVar((float)(this.Bucket[RheologyScalarIds.ControlGapStageStep].GetDouble() * 1000.0));
            rateSlew[5] = new UVar((float)(this.Bucket[RheologyScalarIds.ControlGapStageAccel].GetDouble()));
            rateSlew[6] = new UVar((float)0.0);

            return rateSlew;
        }

        /// <summary>
        /// Same seven-word layout as setSlewRates, with the force type in word 1 and only word 3
        /// carrying a value.
        /// </summary>
        private UVar[] setMaxForce(int iForceType, double forceMax)
        {
            UVar[] maxForce = new UVar[7];

            maxForce[0] = new UVar((uint)0);
            maxForce[1] = new UVar(iForceType);
            maxForce[2] = new UVar((uint)0x01010101);
            maxForce[3] = new UVar((float)forceMax);
            maxForce[4] = new UVar((float)0.0);
            maxForce[5] = new UVar((float)0.0);
            maxForce[6] = new UVar((float)0.0);

            return maxForce;
        }
        /// <summary>
        /// Five words for GPFORCE: option flags, a header word, then gap, maximum force and maximum
        /// rate as floats, already in the units the caller chose.
        /// </summary>
        private UVar[] setGapHold(int iBitFlags, double gap, double maxForce, double maxRate)
        {
            UVar[] gapHold = new UVar[5];

            gapHold[0] = new UVar(iBitFlags);
            gapHold[1] = new UVar((uint) 0x01010100);
            gapHold[2] = new UVar((float)gap);
            gapHold[3] = new UVar((float)maxForce);
            gapHold[4] = new UVar((float)maxRate);

            return gapHold;
        }

        /// <summary>
        /// Sends TENSION and then CFGTENSION with the same state, waiting for the acknowledgement
        /// between them so the second op is not sent while the first is pending. Only the second
        /// wait's result is returned.
        /// </summary>
        private bool doTransducerTare(bool bClear)
        {
            int state = bClear ? 0 : 1;
            this.tart.SetCmdOp(BaseOp.OpId.TENSION, new UVar(state));
            this.tart.WaitTx(TocDef.TOC_BASE_OP);
            this.tart.SetCmdOp(BaseOp.OpId.CFGTENSION, new UVar(state));

            return this.tart.WaitTx(TocDef.TOC_BASE_OP);
        }

        private bool doGapForce()
        {
            // gapForce's parameters are optBits, force, maxRate, maxDist and maxTime, so
            // GapForceCmd, 1.0, 25.0 and 50.0 fill the force, maxRate, maxDist and maxTime slots
            // in that order.
            double force = 1.0;
            double maxRate = 25.0;
            double maxDist = 50.0;

            Diag.Trace.WriteLine("doGapForce() = " + this.GapForceCmd.ToString() + " [N]");
            this.tart.SetCmdOp(BaseOp.OpId.GPQCTRLZ, gapForce(0, this.GapForceCmd, force, maxRate, maxDist));

            return this.tart.WaitTx(TocDef.TOC_BASE_OP);
        }

        /// <summary>
        /// Needs an instrument with a geometry manager, a selected RheologyGeometry and a non-empty
        /// GapDimensionId; otherwise returns false without moving.
        /// </summary>
        private bool setGeometryGap()
        {
            if (this.Instr is IInstrumentGeometry)
            {
                RheologyGeometry g = (this.Instr as IInstrumentGeometry).GeometryManager.SelectedGeometry as RheologyGeometry;
                // set to global gap
                if (g != null)
                {
                    if (g.GapDimensionId == Guid.Empty)
                        return false;

                    // CommandGap is set first because every closure mode reads its target from it.
                    this.CommandGap = g.Gap;
                    return this.doGapCloseCommand();
                }
            }
            return false;
        }

        /// <summary>
        /// True when the commanded and current gap differ by less than the instrument's gap
        /// tolerance; equality at the tolerance counts as not there.
        /// </summary>
        private bool checkGeomGap()
        {
            double gapTol = (this.Instr as IInstrumentGap).GapTolerance;
            return Math.Abs(this.CommandGap - this.CurrentGap) < gapTol;
        }

        // Use this with the Option Bit flags for ARES-G2 to initiate a Gap Hold and return an ack.
        private bool doGapHold()
        {
            // Rate scaled by 1000 and force by RheologyUtils.g, as gapGotoPos does, but passed
            // straight to setGapHold with flags 64 and a gap of 0.
            double maxRate = this.defMaxRate * 1000.0;
            // convert kilograms to Newtons
            double maxForce = this.defMaxForce * RheologyUtils.g;

            Diag.Trace.WriteLine(" =================== doGapHold() =================== ");
            // No hold is sent during an auto-tension; the method still reports success.
            if (this.GapState != StageCommand.AUTOTENSION)
            {
                this.tart.SetCmdOp(BaseOp.OpId.GPFORCE, setGapHold(64, 0, maxForce, maxRate));

                // Go for the ack!
                return this.tart.WaitTx(TocDef.TOC_BASE_OP);
            }

            return true;
        }

        private bool doGapHoldStop()
        {
            // Sends a stop with option 0x0100 only when a force hold is active or the stage is
            // idle; it returns true whether or not anything was sent.
            if (this.GapState == StageCommand.FORCEHOLD || this.GapState == StageCommand.NONE)
                this.tart.SetCmdOp(BaseOp.OpId.GPSTP, new UVar((uint)0x0100));

            return true;
        }

        /// <summary>
        /// This is a synchronous wait till gaps are set.
        /// </summary>
        public void WaitForGeometryGap(GapChecker gapChk)
        {
            // The result is not checked. If no gap was commanded, the loop below runs until the
            // gaps match or the wait is overridden.
            this.setGeometryGap();

            // kick start gap
            System.Threading.Thread.Sleep(2000);
            // Blocks the calling thread: 2 s to let motion start, then polls every 250 ms until
            // checkGeomGap passes or gapChk.WaitOverridden is set.
            while (!this.checkGeomGap() && !gapChk.WaitOverridden)
            {
                System.Threading.Thread.Sleep(250);
            }

            // need to stop gap after we get there!
            this.DoCmd(StageCommand.CRCL);
        }
        #endregion transducer state control

        #region transducer op codes
        /// <summary>
        /// Maps the close mode to its StageCommand and re-enters DoCmd, so the master check and the
        /// transducer stop run again.
        /// </summary>
        private bool doGapCloseCommand()
        {
            switch (this.CloseMode)
            {
                case GapCloseMode.GotoGap:
                    return this.DoCmd(StageCommand.GAPCMDS);
                case GapCloseMode.Rate:
                    return this.DoCmd(StageCommand.GAPRATE);
                case GapCloseMode.Force:
                    return this.DoCmd(StageCommand.GAPFORCE);
                case GapCloseMode.Hencky:
                    return this.DoCmd(StageCommand.GAPHENCKY);
                default:
                    return false;
            }
        }

        /// <summary>
        /// 1) sets the geom gap
        /// 2) varifies it
        /// </summary>
        /// <returns></returns>
        private bool tareGeometryGap()
        {
            // Stores the geometry gap in ControlGap, then tares the encoder with option bits 2 and
            // that gap times 1000, waiting for the acknowledgement. For example 0.001 becomes 1.0.
            if (this.Instr is IInstrumentGeometry)
            {
                RheologyGeometry g = (this.Instr as IInstrumentGeometry).GeometryManager.SelectedGeometry as RheologyGeometry;
                if (g != null)
                {
                    this.Bucket[RheologyScalarIds.ControlGap].SetNumericValue(g.Gap);

                    double zeroGap = g.Gap * 1000; // convert to mm
                    this.tart.SetCmdOp(BaseOp.OpId.GPTENV, this.gapTareEncoder(2u, zeroGap));

                    return this.tart.WaitTx(TocDef.TOC_BASE_OP);
                }
            }
            return false;
        }
        /// <summary>
        /// Moves straight to the geometry's backoff distance with GPUIT and the default force and
        /// rate, bypassing CloseMode.
        /// </summary>
        private bool setLoadingGap()
        {
            if (this.Instr is IInstrumentGeometry)
            {
                RheologyGeometry g = (this.Instr as IInstrumentGeometry).GeometryManager.SelectedGeometry as RheologyGeometry;
                if (g != null)
                {
                    double gap = g.BackoffDistance;
                    this.CommandGap = gap;
                    return this.tart.SetCmdOp(BaseOp.OpId.GPUIT, gapGotoPos(gap, this.defMaxForce, this.defMaxRate));
                }
            }
            return false;
        }
        /// <summary>
        /// Only parallel plate and cone-and-plate geometries get a trim gap, the geometry gap plus
        /// TrimGapOffset. Any other geometry leaves gap as NaN and returns false.
        /// </summary>
        private bool setTrimGap()
        {
            if (this.Instr is IInstrumentGeometry)
            {
                double gap = Double.NaN;
                IGeometry g = (this.Instr as IInstrumentGeometry).GeometryManager.SelectedGeometry;
                if (g is ParallelPlate)
                    gap = ((g as ParallelPlate)as RheologyGeometry).Gap + this.TrimGapOffset;
                else if (g is ConeAndPlate)
                    gap = ((g as ConeAndPlate)as RheologyGeometry).Gap + this.TrimGapOffset;
                if (!Double.IsNaN(gap))
                {
                    this.CommandGap = gap;
                    return this.doGapCloseCommand();
                }
            }
            return false;
        }

        /// <summary>
        /// True when ControlGapSetInitial is 0; SetWindow then picks option bits 0x1400 instead of
        /// 0x0800.
        /// </summary>
        private bool isMouseTrapOn
        {
            get { return this.Bucket[RheologyScalarIds.ControlGapSetInitial].GetInt() == 0; }
        }

        /// <summary>
        /// Three words for GPSET: the given option bits, a header word, and the zero setback times
        /// 1000.
        /// </summary>
        private UVar[] gapZeroFixture(uint optBits)
        {
            double zeroGap = this.Bucket[TartScalarIds.GapZeroSetback].GetDouble() * 1000.0; // meters to mm

            UVar[] zeroSet = new UVar[3];

            zeroSet[0] = new UVar(optBits);
            zeroSet[1] = new UVar((uint)0x01000000);
            zeroSet[2] = new UVar((float)zeroGap);

            return zeroSet;
        }

        /// <summary>
        /// Same layout as gapZeroFixture, but with the tare gap supplied by the caller.
        /// </summary>
        private UVar[] gapTareEncoder(uint optBits, double tareGap)
        {
            UVar[] zeroSet = new UVar[3];

            zeroSet[0] = new UVar(optBits);
            zeroSet[1] = new UVar((uint)0x01000000);
            zeroSet[2] = new UVar((float)tareGap);

            return zeroSet;
        }

        /// <summary>
        /// Five words for GPUIT with option bits 3. Gap and rate are multiplied by 1000 and force
        /// by RheologyUtils.g. For example gapCmd 0.0005 becomes 0.5 and maxRate 0.00001 becomes
        /// 0.01.
        /// </summary>
        internal static UVar[] gapGotoPos(double gapCmd, double maxForce, double maxRate)
        {
            // convert mm to meters
            double inGap = gapCmd * 1000.0;
            // convert kg// convert kg to N
            double inFMax = maxForce * RheologyUtils.g;
            // convert mm/s to m/s
            double inMaxRate = maxRate * 1000.0;

            double useGap = inGap;
            UVar[] gotoGap = new UVar[5];

            gotoGap[0] = new UVar((uint)3);
            gotoGap[1] = new UVar((uint)0x01010100);
            gotoGap[2] = new UVar((float)useGap);
            gotoGap[3] = new UVar((float)inFMax);
            gotoGap[4] = new UVar((float)inMaxRate);

            return gotoGap;
        }

        /// <summary>
        /// Same as the overload above except that the caller supplies the option bits.
        /// </summary>
        internal static UVar[] gapGotoPos(double gapCmd, uint bitFlags, double maxForce, double maxRate)
        {
            // convert mm to meters
            double inGap = gapCmd * 1000.0;
            // convert kg// convert kg to N
            double inFMax = maxForce * RheologyUtils.g;
            // convert mm/s to m/s
            double inMaxRate = maxRate * 1000.0;

            double useGap = inGap;
            UVar[] gotoGap = new UVar[5];

            gotoGap[0] = new UVar(bitFlags);
            gotoGap[1] = new UVar((uint)0x01010100);
            gotoGap[2] = new UVar((float)useGap);
            gotoGap[3] = new UVar((float)inFMax);
            gotoGap[4] = new UVar((float)inMaxRate);

            return gotoGap;
        }

        /// <summary>
        /// Six words for a rate closure: rate and distance times 1000, force scaled by
        /// RheologyUtils.g, and time unscaled.
        /// </summary>
        internal static UVar[] gapRate(uint optBits, double rate, double maxForce, double maxDist, double maxTime)
        {
            UVar[] gapRate = new UVar[6];

            // convert kg// convert kg to N
            double inFMax = maxForce * RheologyUtils.g;
            // convert mm/s to m/s
            double inMaxRate = rate * 1000;
            // convert mm to meters
            double inMaxDist = maxDist * 1000.0;

            gapRate[0] = new UVar(optBits);
            gapRate[1] = new UVar((uint)0x01010101);
            gapRate[2] = new UVar((float)inMaxRate);
            gapRate[3] = new UVar((float)inFMax);
            gapRate[4] = new UVar((float)inMaxDist);
            gapRate[5] = new UVar((float)maxTime);

            return gapRate;
        }

        // new... for ARES-G2
        private UVar[] gapHencky(uint optBits, double initRate, double initLength, double maxTime, double maxForce)
        {
            UVar[] gapHencky = new UVar[6];

            // convert kg// convert kg to N
            double inMaxForce = maxForce * RheologyUtils.g;
            // convert mm/s to m/s
            double inInitRate = initRate * 1000;
            // convert mm to meters
            double inInitLength = initLength * 1000.0;

            gapHencky[0] = new UVar(optBits);
            gapHencky[1] = new UVar((uint)0x01010101);
            gapHencky[2] = new UVar((float)inInitRate);
            gapHencky[3] = new UVar((float)inInitLength);
            gapHencky[4] = new UVar((float)maxTime);
            gapHencky[5] = new UVar((float)inMaxForce);

            return gapHencky;
        }
        /// <summary>
        /// Same layout as gapRate, but with force scaled by RheologyUtils.g in word 2 ahead of rate
        /// and distance.
        /// </summary>
        internal static UVar[] gapForce(uint optBits, double force, double maxRate, double maxDist, double maxTime)
        {
            UVar[] gapRate = new UVar[6];

            // convert N to Kg force
            double inForce = force * RheologyUtils.g;
            // convert mm/s to m/s
            double inMaxRate = maxRate * 1000.0;
            // convert mm to meters
            double inMaxDist = maxDist * 1000.0;

            gapRate[0] = new UVar(optBits);
            gapRate[1] = new UVar((uint)0x01010101);
            gapRate[2] = new UVar((float)inForce);
            gapRate[3] = new UVar((float)inMaxRate);
            gapRate[4] = new UVar((float)inMaxDist);
            gapRate[5] = new UVar((float)maxTime);

            return gapRate;
        }
        #endregion transducer op codes

        #region AutoTension Support
        /// <summary>
        /// Signed target force for auto-tension. Compressive gives -1 times the current or
        /// commanded force, any other direction gives +1 times it, and other modes give 0.
        /// </summary>
        private double aTForceCmd
        {
            get
            {
                int sign = this.GapForceDirection == GapForceDirType.Compressive ? -1 : 1;
                if (this.AutoTensionMode == AutoTensionModeType.fromCurrentForce)
                    return sign * this.CurrentForce;
                else if (this.AutoTensionMode == AutoTensionModeType.fromCommandedForce)
                    return sign * this.CommandForceSet;
                else
                    return 0.0f;
            }
        }

        /// <summary>
        /// Only the two force-based modes send an auto-tension. BackoffGap, ZeroGap and any other
        /// mode send the CRCL stop through DoCmd instead.
        /// </summary>
        public bool DoAutoTension()
        {
            switch (this.AutoTensionMode)
            {
                case AutoTensionModeType.fromCurrentForce:
                case AutoTensionModeType.fromCommandedForce:
                    return this.DoAutoTension(this.aTForceCmd, 0, 0, 0);
                case AutoTensionModeType.BackoffGap:
                case AutoTensionModeType.ZeroGap:
                default:
                    // no break
                    break;
            }
            return this.DoCmd(StageCommand.CRCL);
        }

        /// <summary>
        /// Sends GPATEN with ATOptBits, force scaled by RheologyUtils.g, and rate and distance
        /// times 1000; time is not packed. It does not wait for an acknowledgement.
        /// </summary>
        public bool DoAutoTension(double force, double rate = 0, double distance = 0, double time = 0)
        {
            UVar[] atCmds = new UVar[5];

            atCmds[0] = new UVar(ATOptBits);
            atCmds[1] = new UVar((uint)0x01010100);
            atCmds[2] = new UVar((float)(force * RheologyUtils.g));
            atCmds[3] = new UVar((float)(rate * 1000.0));
            atCmds[4] = new UVar((float)(distance * 1000.0));

            return this.tart.SetCmdOp(BaseOp.OpId.GPATEN, atCmds);
        }

        /// <summary>
        /// Public form of doGapForce: arguments pass straight to gapForce with option bits 0, and
        /// the acknowledgement result is returned.
        /// </summary>
        public bool DoGapForce(double force, double rate, double distance, double time)
        {
            Diag.Trace.WriteLine("DoGapForce() = " + force.ToString() + " [N]");
            this.tart.SetCmdOp(BaseOp.OpId.GPQCTRLZ, gapForce(0, force, rate, distance, time));

            return this.tart.WaitTx(TocDef.TOC_BASE_OP);
        }

        public bool SetWindow()
        {
            // 0x0800 matches GapAutoTensionOptions.NullYes; when the mouse trap is on, 0x1400 is
            // sent.
            uint optBits = this.isMouseTrapOn ? (uint)0x00001400 : (uint)0x00000800;
            return this.SetWindow(optBits, this.ForceWindowSet, this.aTForceCmd);
        }

        /// <summary>
        /// An AutoTension command uses a window in terms of Force.  The logic for adjusting
        /// causes the tension compensation to set itself and the end of the test to the
        /// Window around the sample Tension value. (Low Force can only be parameter, so it
        /// is calculated given the user's sense of hysterysus (a band)).
        /// </summary>
        /// <param name="optBits"></param>
        /// <param name="window"></param>
        /// <param name="atForce"></param>
        /// <returns></returns>
        public bool SetWindow(uint optBits, double window, double atForce)
        {
            // Window and force are both scaled by RheologyUtils.g before GPMOVV. For example a
            // window of 0.1 and a force of -0.5 become 0.1 and -0.5 times g.
            UVar[] uVars = new UVar[4];

            uVars[0] = new UVar(optBits);// trigger defaults to track and SET.
            uVars[1] = new UVar((uint)0x01010000);
            uVars[2] = new UVar((float)(window * RheologyUtils.g));
            uVars[3] = new UVar((float)(atForce * RheologyUtils.g));

            this.tart.SetCmdOp(BaseOp.OpId.GPMOVV, uVars);

            return this.tart.WaitTx(TocDef.TOC_BASE_OP);
        }

        /// <summary>
        /// Uses command index 0 with the configured up and down limits.
        /// </summary>
        public bool SetMaxDist()
        {
            return this.SetMaxDist(0, this.DistMaxUp, this.DistMaxDn);
        }

        public bool SetMaxDist(int iCmdIndex, double distUp, double distDn)
        {
            // GPCFGH with a leading 2, the command index, a header word, and both distances times
            // 1000. doDefGapCloseLog reuses it with index 5 to set the Hencky tracking window.
            UVar[] maxDist = new UVar[5];
            maxDist[0] = new UVar((uint)2);
            maxDist[1] = new UVar(iCmdIndex);
            maxDist[2] = new UVar((uint)0x01010100);
            maxDist[3] = new UVar((float)(distUp * 1000.0));
            maxDist[4] = new UVar((float)(distDn * 1000.0));

            this.tart.SetCmdOp(BaseOp.OpId.GPCFGH, maxDist);

            return this.tart.WaitTx(TocDef.TOC_BASE_OP);
        }

        /// <summary>
        /// Sends GPSTP with no arguments and returns immediately.
        /// </summary>
        public bool EndAutoTension()
        {
            return this.tart.SetCmdOp(BaseOp.OpId.GPSTP);
        }

        // this is for tranducer control - current impl. is hard coded in VSI.
        public int GapStopOpt
        {
            get;
            set;
        }

        /// <summary>
        /// 0 when ControlGapReturnState is 1, otherwise 0x200; used as the first GPATEN word.
        /// </summary>
        public int ATOptBits
        {
            get { return this.Bucket[RheologyScalarIds.ControlGapReturnState].GetInt() == 1 ? 0 : 0x200; }
        }
        #endregion AutoTension Support

        #region transducer deferment
        /// <summary>
        /// This is the method that is called from the gap's opid changed event
        /// Only works for closure commands
        /// </summary>
        private bool doDefGapCmd()
        {
            StageCommand gc = this.defStageCmd;
            this.defStageCmd = StageCommand.NONE;
            switch (gc)
            {
                case StageCommand.GAPRATE:
                    this.doDefGapCloseLinear();
                    break;
                case StageCommand.GAPFORCE:
                    this.doDefGapCloseForce();
                    break;
                case StageCommand.GAPHENCKY:
                    this.doDefGapCloseLog();
                    break;
                case StageCommand.NUDGE:
                    this.doNudgeGap();
                    break;
            }
            return true;
        }

        /// <summary>
        /// Two stages: if a move to ControlGapStart is sent, the end move is deferred until the op
        /// reads NONE; otherwise the end move runs now.
        /// </summary>
        private bool doGapCloseLinear()
        {
            double startGap = this.Bucket[TartScalarIds.ControlGapStart].GetDouble();
            if (this.doStartingGap(startGap, this.defMaxForce, this.defMaxRate))
                return this.deferGapCmd(StageCommand.GAPRATE);
            else
                return this.doDefGapCloseLinear();
        }

        /// <summary>
        /// Goes to ControlGapEnd at ControlGapRate with the default maximum force; the
        /// acknowledgement result is ignored.
        /// </summary>
        private bool doDefGapCloseLinear()
        {
            double rate = this.Bucket[TartScalarIds.ControlGapRate].GetDouble();
            double endGap = this.Bucket[TartScalarIds.ControlGapEnd].GetDouble();
            this.tart.SetCmdOp(BaseOp.OpId.GPUIT, gapGotoPos(endGap, this.defMaxForce, rate));
            this.tart.WaitTx(TocDef.TOC_BASE_OP);
            return true;
        }

        /// <summary>
        /// Same two-stage flow as the linear close, deferring GAPFORCE instead.
        /// </summary>
        private bool doGapCloseForce()
        {
            double startGap = this.Bucket[TartScalarIds.ControlGapStart].GetDouble();
            if (this.doStartingGap(startGap, this.defMaxForce, this.defMaxRate))
                return this.deferGapCmd(StageCommand.GAPFORCE);
            else
                return this.doDefGapCloseForce();
        }

        /// <summary>
        /// Uses the commanded closure force as the force limit of the move to the end gap, at the
        /// default rate.
        /// </summary>
        private bool doDefGapCloseForce()
        {
            double force = this.Bucket[TartScalarIds.ControlGapForceCmd].GetDouble();
            double endGap = this.Bucket[TartScalarIds.ControlGapEnd].GetDouble();
            this.tart.SetCmdOp(BaseOp.OpId.GPUIT, gapGotoPos(endGap, force, this.defMaxRate));
            this.tart.WaitTx(TocDef.TOC_BASE_OP);
            return true;
        }
        /// <summary>
        /// Same two-stage flow, deferring GAPHENCKY.
        /// </summary>
        private bool doGapCloseLog()
        {
            double startGap = this.Bucket[TartScalarIds.ControlGapStart].GetDouble();
            if (this.doStartingGap(startGap, this.defMaxForce, this.defMaxRate))
                return this.deferGapCmd(StageCommand.GAPHENCKY);
            else
            {
                return this.doDefGapCloseLog();
            }
        }

        /// <summary>
        /// Reads the raw gap, multiplies it by 0.001, and sets a tracking window equal to the
        /// signed distance to the end gap. It then sends a logarithmic move and defers NUDGE so a
        /// final straight move can correct any leftover error.
        /// </summary>
        private bool doDefGapCloseLog()
        {
            double currentAddress = this.tart.PullFloatObject(TocDef.TOC_GAP) * 0.001;
            double endGap = this.Bucket[TartScalarIds.ControlGapEnd].GetDouble();
            double windowSet = currentAddress - endGap;
            // set the window for transducer track
            this.SetMaxDist(5, windowSet, windowSet);
            double maxTime = this.Bucket[TartScalarIds.ControlGapMaxTime].GetDouble();
            double henckyRate = this.Bucket[TartScalarIds.ControlGapHenckyRate].GetDouble();
            // if pulling down then negate this rate
            if (endGap < currentAddress)
                henckyRate *= -1.0;
            // Time estimate |ln(henckyTol/|window|) / rate * window|. For window 0.001 and rate
            // -0.001: ln(0.04) ≈ -3.22, and the result is about 3.22. A zero window gives NaN, so
            // the comparison below keeps maxTime.
            double longTime = Math.Abs(Math.Log(henckyTol / Math.Abs(windowSet)) / henckyRate * windowSet);
            maxTime = longTime < maxTime ? longTime : maxTime;
            // Option bits 1; gapHencky scales rate and length by 1000.
            this.tart.SetCmdOp(BaseOp.OpId.GPMOVH, gapHencky(1, henckyRate, windowSet, maxTime, this.defMaxForce));
            this.tart.WaitTx(TocDef.TOC_BASE_OP);
            // force a defer -- use this path to autocorrect gap error
            this.deferGapCmd(StageCommand.NUDGE);
            return true;
        }

        /// <summary>
        /// Sends the start move only when the commanded starting gap is below the current gap. A
        /// starting gap at or above the current gap returns false, and callers then run the end
        /// stage directly.
        /// </summary>
        private bool doStartingGap(double gapCmd, double maxForce = 0, double maxRate = 0)
        {
            double currentGap = this.CurrentGap;
            if (gapCmd < currentGap)
                return this.tart.SetCmdOp(BaseOp.OpId.GPUIT, gapGotoPos(gapCmd, maxForce, maxRate));
            else
                return false;
        }

        /// <summary>
        /// Final correction after a Hencky close. Within henckyNudgeTol it returns true without
        /// moving; otherwise it moves to the end gap at |gapSlope| times 0.001, raised to at least
        /// henckyNudgeRate. For example a slope of 0.0005 gives 5e-7, which becomes 1e-6.
        /// </summary>
        private bool doNudgeGap()
        {
            double currentAddress = this.tart.PullFloatObject(TocDef.TOC_GAP) * 0.001;
            double endAddress = this.Bucket[TartScalarIds.ControlGapEnd].GetDouble();
            if (Math.Abs(currentAddress - endAddress) > henckyNudgeTol)
            {
                double henckyRate = Math.Abs(this.gapSlope) * 0.001;
                if (henckyRate < henckyNudgeRate)
                    henckyRate = henckyNudgeRate;
                return this.tart.SetCmdOp(BaseOp.OpId.GPUIT, gapGotoPos(endAddress, this.defMaxForce, henckyRate));
            }
            else
                return true;
        }

        /// <summary>
        /// Keeps the first deferred command: when one is already pending the new one is rejected
        /// with false and the old one stays.
        /// </summary>
        private bool deferGapCmd(StageCommand defCmd)
        {
            if (this.defStageCmd == StageCommand.NONE)
            {
                this.defStageCmd = defCmd;
                return true;
            }
            else
                return false;
        }
        #endregion transducer deferment

        #region instrument closure methods
        /// <summary>
        /// Builds the script register values for gap closure. When geom is not an ITartGeometry the
        /// dictionary comes back empty. Distances and rates are multiplied by 1000, forces scaled
        /// by RheologyUtils.g, and time is unscaled.
        /// </summary>
        public Dictionary<ScriptRegDef, object> GetInstrumentClosure(IGeometry geom)
        {
            Dictionary<ScriptRegDef, object> gapClosure =
                                new Dictionary<ScriptRegDef, object>();

            ITartGeometry g = geom as ITartGeometry;

            if (g != null)
            {
                gapClosure.Add(ScriptRegDef.GapStartMode, (int)g.GapStartMode);
                gapClosure.Add(ScriptRegDef.GapLoadMode, (int)this.CloseMode);
                // convert m to mm
                gapClosure.Add(ScriptRegDef.GapCloseDist, this.Bucket[TartScalarIds.ControlGapCloseDistance].GetDouble() * 1000);
                // convert mm/s to m/s
                gapClosure.Add(ScriptRegDef.GapRate, this.Bucket[TartScalarIds.ControlGapRate].GetDouble() * 1000);
                // convert mm/s to m/s
                gapClosure.Add(ScriptRegDef.GapMaxRate, this.defMaxRate * 1000);
                // new: Hencky Rate is always negative and must be converted to m/s
                gapClosure.Add(ScriptRegDef.GapHenckyRate, -1.0 * this.Bucket[TartScalarIds.ControlGapHenckyRate].GetDouble() * 1000);
                // convert kg to N
                gapClosure.Add(ScriptRegDef.GapForce, this.Bucket[TartScalarIds.ControlGapForceCmd].GetDouble() * RheologyUtils.g);
                // convert kg to N
                gapClosure.Add(ScriptRegDef.GapMaxForce, this.defMaxForce * RheologyUtils.g);
                // Max time is copied without scaling.
                gapClosure.Add(ScriptRegDef.GapMaxTime, this.Bucket[TartScalarIds.ControlGapMaxTime].GetDouble());
            }
            return gapClosure;
        }
        #endregion instrument closure methods

        #endregion

        #region ITartInstrControlBase implementation

        /// <summary>
        /// Exposes the instrument database wrapper that onGapStepSlewChanged and
        /// ITartInstrControlBase callers read from.
        /// </summary>
        public ISuperTartDB Tart
        {
            get { return this.tart; }
        }
        public TartValueScalarDictionary TartScalarDic
        {
            get { return this.tvsd; }
        }

        /// <summary>
        /// The explicit interface members forward to the base class implementations.
        /// </summary>
        InstrumentType ITartInstrControlBase.InstrType => base.InstrType;

        void ITartInstrControlBase.MergeOptions(ScalarBucket destBucket) => base.MergeOptions(destBucket);

        bool ITartInstrControlBase.IsOptionScalar(Guid id) => base.IsOptionScalar(id);

        #endregion ITartInstrControlBase

    }
}
