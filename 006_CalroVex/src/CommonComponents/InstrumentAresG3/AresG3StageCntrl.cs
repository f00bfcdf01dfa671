/*
 * Drives the gap (z-axis) stage of the instrument. It turns stage commands into instrument
 * operations, packs their parameter blocks, and watches the instrument's gap scalars to track what
 * the stage is doing. Construction registers the gap scalars in a TartValueScalarDictionary. Their
 * change handlers update CommandGap, CommandForceSet, the slew and step settings, and GapState.
 * DoCmd is the entry point: it first stops a running tension or rate move, then sends a single op
 * or runs a multi-step routine such as auto-tension or gap closure. A gap closure can split into
 * two phases; the second is parked in defStageCmd and started by onGapOpValueChanged once the op
 * scalar reads OP_NONE.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.ISLCode;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

using static CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using static CalroVex.CommonComponents.RheologyGeneral.StageCommand;
using static CalroVex.CommonComponents.InstrumentAres.TartScalarIds;

using OpId = CalroVex.ISLCode.BaseOp.OpId;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public sealed class AresG3StageCntrl : StageControlBase, ITartInstrControlBase, IInstrControlBase
    {
        /// <summary>
        /// Instrument database wrapper. Every command leaves through SetCmdOp, and routines that
        /// chain ops call WaitTx on TOC_CMD_STAT between them so that the next op is not sent while
        /// the previous one is still running.
        /// </summary>
        private readonly CalroVex.Rheology.ARES.TartDBWrapperG3.ISuperTartDB tart;
        /// <summary>
        /// Registers the gap scalars and routes their change notifications to the handlers below.
        /// It is exposed as TartScalarDic.
        /// </summary>
        private TartValueScalarDictionary tvsd;
        /// <summary>
        /// Stays false until initScalars finishes. setActiveCmd and onGapStepSlewChanged return
        /// early while it is false, so notifications raised during registration do not touch
        /// GapState or the bucket.
        /// </summary>
        private bool initFlag;

        /// <summary>
        /// Ratio numerator used by doGapCloseLog to bound the Hencky closure time. It is divided by
        /// the travel distance in millimetres.
        /// </summary>
        private const double henckyTol = 4e-05;
        /// <summary>
        /// Lowest rate doNudgeGap will use, in mm/s, so that a flat or zero slope still produces a
        /// moving nudge.
        /// </summary>
        private const double henckyNudgeRate = 1e-06;
        /// <summary>
        /// Largest remaining error, in mm, at which doNudgeGap treats the gap as reached and sends
        /// nothing.
        /// </summary>
        private const double nudgeTol = 2e-06;

        /// <summary>
        /// Grams-force per newton. Forces are entered in newtons and sent in grams, so 10 N goes
        /// out as about 1019.7.
        /// </summary>
        private const double NewtonToGram = 101.9716213;
        /// <summary>
        /// The position scalar is read in microns. Multiplying by this gives millimetres, the unit
        /// CommandGap and ControlGapEnd use.
        /// </summary>
        private const double UmToMm = 0.001;

        /// <summary>
        /// Scale words written into the second slot of the parameter blocks. Each pack helper below
        /// uses a fixed one.
        /// </summary>
        private const uint ToolDefAllScales = 0x01010101;
        private const uint ToolDefPosScale = 0x01010100;
        private const uint ToolDefTensionScale = 0x01010000;
        private const uint ToolDefFixtureScale = 0x01000000;
        /// <summary>
        /// Second-slot selectors for OP_DEF_TOOL_PARMS: setSlewRates writes the position set, and
        /// setMaxForce is called with the force set.
        /// </summary>
        private const uint ToolDefGapPos = 10;
        private const int ToolDefGapForce = 1;

        /// <summary>
        /// Option words placed in the first slot of the matching parameter blocks.
        /// </summary>
        private const uint OptGotoPos = 3;
        private const uint OptMaxDist = 2;
        private const uint OptTareGapWithForce = 2;
        private const uint GapStopHold = 256;
        private const int OptHoldTare = 64;
        private const int OptWindowTare = 5120;
        private const int OptWindowTension = 2048;
        private const int OptATTare = 0;
        private const int OptATTension = 512;
        /// <summary>
        /// Compared with ControlGapReturnState in ATOptBits to choose between the two auto-tension
        /// option words.
        /// </summary>
        private const int ReturnStateTend = 1;
        /// <summary>
        /// Flag passed to both ops in doTransducerTare; TransducerClear sends TareClear and
        /// TransducerTare sends TareSet.
        /// </summary>
        private const int TareClear = 0;
        private const int TareSet = 1;

        /// <summary>
        /// Guids of the scalars treated as options. Filled by mergeTocDefOptions and returned by
        /// OptionScalarSet.
        /// </summary>
        private readonly List<Guid> optionScalarSet = new List<Guid>();

        /// <summary>
        /// Guid keys used to read gap op, zero status, bit flags and gap status from Scalars in the
        /// state and deferral code.
        /// </summary>
        private readonly Guid GapOpG = TartScalar.toGuid(TocDef.TOC_GP_OP);
        private readonly Guid GapZeroLastStatus = TartScalar.toGuid(TocDef.TOC_GP_CAL_LAST_STATUS);
        private readonly Guid GapBitflags = TartScalar.toGuid(TocDef.TOC_GP_OP_BITFLAGS);
        private readonly Guid GapStatG = TartScalar.toGuid(TocDef.TOC_GP_STAT);

        /// <summary>
        /// Set by setActiveCmd when the status bit for a zero run is seen, and cleared by the
        /// zero-status handler, so each run raises its completion check once.
        /// </summary>
        private bool zeroToolStarted = false;

        /// <summary>
        /// Second phase waiting for the gap op to go idle. Zero (NoCommand) means nothing is
        /// pending. deferGapCmd only fills it when empty; doDefGapCmd and GapStopCmd empty it.
        /// </summary>
        private StageCommand defStageCmd = NoCommand;

        #region Initialization

        /// <summary>
        /// The instrument must be an AresG3Instrument; any other type makes the as-cast null and
        /// the property access throws. tart and prefs are taken before initScalars, because
        /// initScalars uses tart.TartDic.
        /// </summary>
        public AresG3StageCntrl(IInstrument instr)
            : base(instr)
        {
            tart = (instr as AresG3Instrument).SuperTart;
            prefs = (instr as AresG3Instrument).Prefs;
            initScalars();
        }

        protected override void initScalars()
        {
            base.initScalars();

            // The dictionary is built fresh on each call, so the scalar list below is the complete
            // set of handlers for gap values.
            tvsd = new TartValueScalarDictionary(this);
            tvsd.AppendScalar(TocDef.TOC_GP_MODE);

            tvsd.AppendScalar(TocDef.TOC_GP_POS, ControlGap);

            // Gap status and gap op changes both recompute GapState, and the op change can also
            // start a deferred closure phase.
            tvsd.AppendScalar(TocDef.TOC_GP_STAT, 
                              new TartValue.ValueChanged(onGapStatValueChanged));

            tvsd.AppendScalar(TocDef.TOC_GP_OP, 
                              new TartValue.ValueChanged(onGapOpValueChanged));

            // Zero completion is reported from this scalar, but only while zeroToolStarted is set.
            tvsd.AppendScalar(TocDef.TOC_GP_CAL_LAST_STATUS, 
                              new TartValue.ValueChanged(onGapZeroLastStatusValueChanged));

            tvsd.AppendScalar(TocDef.TOC_GP_OP_BITFLAGS);

            tvsd.AppendScalar(TocDef.TOC_GP_FORCE, ControlForce);

            tvsd.AppendScalar(TocDef.TOC_GP_CAL_GAP, GapZeroSetback, null, true);

            tvsd.AppendScalar(TocDef.TOC_GP_STEP_DIR);

            tvsd.AppendScalar(TocDef.TOC_GP_DRIVE_ACCEL);

            tvsd.AppendScalar(TocDef.TOC_GP_STEP_SLOP);

            // Slew and step share one handler, which tells them apart by the TocDef it receives.
            tvsd.AppendScalar(TocDef.TOC_GP_DRIVE_SLEW,
                              new TartValue.ValueChanged(onGapStepSlewChanged));

            tvsd.AppendScalar(TocDef.TOC_GP_DRIVE_STEP,
                              new TartValue.ValueChanged(onGapStepSlewChanged));

            // The step target feeds CommandGap, and the force target feeds CommandForceSet, both
            // after instrument scaling.
            tvsd.AppendScalar(TocDef.TOC_GP_STEP, new TartValue.ValueChanged(onGapSetPtChng));

            tvsd.AppendScalar(TocDef.TOC_GP_FORCETRG, 
                              new TartValue.ValueChanged(onAxialSetPtChng));

            tvsd.AppendScalar(TocDef.TOC_GP_SYSTEM_ID);

            tvsd.AppendScalar(TocDef.TOC_GP_OP_DIST);

            // add additional gap subscriptions
            Bucket.Add(GapMaxForceGoToPos);
            // Bucket-only settings read by the slew, step, acceleration and max-force packers.
            Bucket.Add(GapUseDefaults);
            Bucket.Add(ControlGapStageStep);
            Bucket.Add(ControlGapStageSlew);
            Bucket.Add(ControlGapStageAccel);

            // Added straight to TartDic, so it has no change handler and no option entry.
            tart.TartDic.Add(TocDef.TOC_GP_ZMOTOR_ZERO_PHASE);

            // Runs after all AppendScalar calls, because only TocDefs already in tvsd can be
            // merged.
            mergeTocDefOptions(tdOptions);

            // Set last, so handlers guarded by initFlag only act once every scalar is registered.
            initFlag = true;
        }

        public override List<Guid> OptionScalarSet => optionScalarSet;

        /// <summary>
        /// The gap zero setback, drive slew and drive step are reported as option scalars.
        /// </summary>
        private readonly TocDef[] tdOptions = new TocDef[3]
        {
                TocDef.TOC_GP_CAL_GAP,
                TocDef.TOC_GP_DRIVE_SLEW,
                TocDef.TOC_GP_DRIVE_STEP,
        };

        /// <summary>
        /// Looks up each TocDef in tvsd and adds its Guid; TocDefs not present are skipped. Calling
        /// it twice adds duplicates.
        /// </summary>
        private void mergeTocDefOptions(TocDef[] tds)
        { foreach (TocDef td in tds) if (tvsd.ContainsKey(td)) optionScalarSet.Add(tvsd[td]); }

        /// <summary>
        /// Read from the bucket on every use, so a changed setting takes effect on the next command
        /// without reinitialisation.
        /// </summary>
        private double defMaxRate =>
            ((SuperValue)Bucket[ControlGapMaxRate]).GetDouble();

        private double defMaxForce =>
            ((SuperValue)Bucket[GapMaxForceGoToPos]).GetDouble();

        /// <summary>
        /// Current gap slope, read live; doNudgeGap turns it into the nudge rate.
        /// </summary>
        private double gapSlope =>
            ((SuperValue)tart.TartDic.GetTV(TocDef.TOC_GP_STEP_SLOP)).GetDouble();

        /// <summary>
        /// this handler gets called when the GAP_OP value changes. This is used to 
        /// handle defered gap commands.
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="tdChng"></param>
        private void onGapOpValueChanged(ITartWrap tw, TocDef tdChng)
        {
            // GapState is updated first, so that any deferred phase is issued against the new
            // state rather than the previous op.
            setActiveCmd();
            handleDefGapCmd();
        }
        private void onGapZeroLastStatusValueChanged(ITartWrap tw, TocDef tdChng)
        {
            // Reacts once per zero run: the flag is cleared before the status is read, so later
            // status changes are ignored until setActiveCmd sees the zero bit again.
            if (zeroToolStarted)
            {
                zeroToolStarted = false;

                int result = ((SuperValue)Scalars[GapZeroLastStatus]).GetInt();

                // Only status 3 shows the completion box; any other value just ends the watch.
                if (result == 3)
                {
                    // Off the UI thread, the box is marshalled with Invoke on a pool task. The
                    // notifying thread therefore returns at once instead of blocking until the
                    // user closes it.
                    if (App.MainForm.InvokeRequired)
                    {
                        Task.Run(() => App.MainForm.Invoke(new Action(() =>
                        {
                            DialogResult ok = TAMessageBox.ShowWithRequest(
                            App.MainForm,
                            Resources.ZeroGapTitle,
                            Resources.ZeroGapCompleted,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation,
                            null);
                        })));
                    }
                    else
                    {
                        DialogResult ok = TAMessageBox.ShowWithRequest(
                            App.MainForm,
                            Resources.ZeroGapTitle,
                            Resources.ZeroGapCompleted,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation,
                            null);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Updates GapState and then forwards the change to the dictionary's own handler, so the
        /// value still propagates after this override.
        /// </summary>
        private void onGapStatValueChanged(ITartWrap tw, TocDef tdChng)
        {
            setActiveCmd();

            tvsd.TartValueScalarDictionary_OnValueChanged(tw, tdChng);
        }

        private void onGapSetPtChng(ITartWrap tw, TocDef tdChng)
        {
            // Read from the changed TocDef, then scaled for the instrument type before becoming
            // CommandGap.
            double gap = tart.TartDic[tdChng].GetDouble();

            gap = AresScaling.TweakScaling(tdChng, gap, InstrType);

            CommandGap = gap;
        }

        private void onAxialSetPtChng(ITartWrap tw, TocDef tdChng)
        {
            double force = tart.TartDic[tdChng].GetDouble();

            force = AresScaling.TweakScaling(tdChng, force, InstrType);

            // Only the magnitude is kept; for example a target of -3 is stored as CommandForceSet
            // 3. Direction is applied later by aTForceCmd.
            if (force < 0)
            {
                force *= -1;
            }

            CommandForceSet = force;
        }

        private void onGapStepSlewChanged(ITartWrap tw, TocDef tdChng)
        {
            // Ignored during initScalars, because bucket values are not yet ready to be
            // overwritten.
            if (!initFlag) return;

            // Make this a single float.
            float fVal = ((SuperValue)Tart.TartDic.GetTV(tdChng)).GetFloat();

            // The instrument value is scaled and stored in the bucket as a float; only the slew
            // and step TocDefs are written.
            fVal = AresScaling.TweakScaling(tdChng, fVal, InstrType);

            if (tdChng == TocDef.TOC_GP_DRIVE_SLEW)
                ((SuperValue)Bucket[ControlGapStageSlew]).SetNumericValue(fVal);
            else if (tdChng == TocDef.TOC_GP_DRIVE_STEP)
                ((SuperValue)Bucket[ControlGapStageStep]).SetNumericValue(fVal);
        }

        #endregion // Initialization

        #region Gap Calculations and Utilities

        private void handleDefGapCmd()
        {
            // The raw op word is cast to OpId; values outside the enum fall to setActiveCmd's
            // default case.
            OpId m_op = (OpId)(((SuperValue)Scalars[GapOpG]).GetUInt());

            // A deferred phase starts only when the stage is idle and something is pending, so the
            // second move never overlaps the first.
            if (m_op == OpId.OP_NONE && defStageCmd != 0)
                doDefGapCmd();
        }

        private void setActiveCmd()
        {
            if (!initFlag)
                return;

            // Reads op and status fresh on every notification, so GapState always follows the
            // latest instrument values.
            OpId m_op = (OpId)(((SuperValue)Scalars[GapOpG]).GetUInt());
            int statG = ((SuperValue)Scalars[GapStatG]).GetInt();

            // When status bit 0x2 is set, the zero run takes precedence over whatever op is
            // reported.
            if ((statG & 0x00000002) == 0x00000002)
            {
                zeroToolStarted = true;
                GapState = ZeroGap;
            }
            else
            {
                switch (m_op)
                {
                    case OpId.OP_ZERO_GAP:
                        GapState = ZeroGap;

                        break;
                    case OpId.OP_GOTO_POS:
                        GapState = DoGap;

                        break;
                    case OpId.OP_TARE_FORCE:
                        GapState = TareTransducer;

                        break;
                    case OpId.OP_NONE:
                        // For an idle op the state comes from fromBitFlags, which returns
                        // NoCommand.
                        GapState = fromBitFlags(((SuperValue)Scalars[GapBitflags]).GetUInt());

                        break;
                    // Both tension ops map to DoTension, which DoCmd stops before issuing any new
                    // command.
                    case OpId.OP_TENSION:
                    case OpId.OP_TEND:
                        GapState = DoTension;

                        break;
                    case OpId.OP_GAP_FORCE:
                        GapState = ForceGap;

                        break;
                    case OpId.OP_GAP_RATE:
                        GapState = RateGap;

                        break;
                    case OpId.OP_GAP_HENCKY:
                        GapState = HenckyGap;

                        break;
                    case OpId.OP_TOOL_HOLD:
                        GapState = GapHold;

                        break;
                    // Ops not listed here leave the stage in NoCommand.
                    default:
                        GapState = NoCommand;

                        break;
                }
            }
        }

        private StageCommand fromBitFlags(uint flags)
        {
            return NoCommand;
        }

        /// <summary>
        /// Defaults to stopping a running tension or rate move before the new command.
        /// </summary>
        public override bool DoCmd(StageCommand cmd) =>
            DoCmd(cmd, false);

        public override bool DoCmd(StageCommand cmd, bool noGapStop)
        {
            // Only the master instrument may drive the stage; every command returns false
            // otherwise.
            if (!Instr.IsMaster) return false;

            // The stop is sent for every command, NoCommand included, unless noGapStop is true.
            // GapStopOpt supplies the option word.
            if ((GapState == DoTension || GapState == DoRate) && !noGapStop)
                tart.SetCmdOp(OpId.OP_TOOL_STOP, new UVar(GapStopOpt));

            // Each case returns the SetCmdOp or routine result. Unmatched commands, and DoTension
            // when a setup step fails, return false.
            switch (cmd)
            {
                case NoCommand:

                    return false;

                case TareTransducer:

                    return tart.SetCmdOp(OpId.OP_TARE_FORCE, new UVar(0u));

                case ZeroGap:

                    // ZeroGap and TareGap send zero option bits; TareGap also sends a zero tare
                    // distance.
                    return tart.SetCmdOp(OpId.OP_ZERO_GAP, gapZeroFixture(0));

                case TareGap:

                    return tart.SetCmdOp(OpId.OP_TARE_GAP, gapTareEncoder(0, 0));

                // The power commands share OP_SET_POWER and differ only in the option word.
                case SetPower:

                    return tart.SetCmdOp(OpId.OP_SET_POWER, new UVar(0u));

                case ActivatePowerCntl:

                    return tart.SetCmdOp(OpId.OP_SET_POWER, new UVar(1u));

                case DeactivatePowerCntl:

                    return tart.SetCmdOp(OpId.OP_SET_POWER, new UVar(2u));

                case EngageGap:

                    return tart.SetCmdOp(OpId.OP_SET_POWER, new UVar(64u));

                case DisengageGap:

                    return tart.SetCmdOp(OpId.OP_SET_POWER, new UVar(128u));

                case CloseGap:

                    return tart.SetCmdOp(OpId.OP_SET_POWER, new UVar(16u));

                case OpenGap:

                    return tart.SetCmdOp(OpId.OP_SET_POWER, new UVar(32u));

                case TransducerTare:

                    return doTransducerTare(false);

                case TransducerClear:

                    return doTransducerTare(true);

                case GapStopCmd:

                    // Clearing the deferred phase here stops a pending second step from restarting
                    // the stage once the op goes idle.
                    defStageCmd = 0;

                    return tart.SetCmdOp(OpId.OP_TOOL_STOP, new UVar(GapStopOpt));

                case DoGap:

                    // Travels to CommandGap at the bucket's maximum rate and force.
                    return tart.SetCmdOp(OpId.OP_GOTO_POS, gapGotoPos(CommandGap, defMaxForce, defMaxRate));

                case DoTension:

                    // The window and the distance limits must both be accepted before the tension
                    // op is sent; a failure in either step leaves tension unstarted.
                    if (SetWindow())
                        if (SetMaxDist())
                            return DoAutoTension();
                    
                    // Falls through to the final return false.
                    break;

                case GapStepSlewCmd:

                    // Pushes the bucket slew, step and acceleration values to the instrument in
                    // one tool-parameter op.
                    return tart.SetCmdOp(OpId.OP_DEF_TOOL_PARMS, setSlewRates());

                case SetMaxForceCmd:

                    return setMaxForce();

                case GeomGapCmd:

                    return setGeometryGap();

                case LoadingGapCmd:

                    return setLoadingGap();

                case TrimGapCmd:

                    return setTrimGap();

                case ReturnZeroGap:

                    // Returns to the zero setback in millimetres; gapGotoPos converts it to
                    // microns.
                    double gap = ((SuperValue)Bucket[GapZeroSetback]).GetDouble();

                    return tart.SetCmdOp(OpId.OP_GOTO_POS, gapGotoPos(gap, defMaxForce, defMaxRate));

                case GeomGapTareCmd:

                    return tareGeometryGap();

                case RateGap:

                    // The three closure modes share doGapClose, which may split the move and defer
                    // a second phase.
                    return doGapClose(RateGap);

                case ForceGap:

                    return doGapClose(ForceGap);

                case HenckyGap:

                    return doGapClose(HenckyGap);

                case DoGapClose:

                    // Chooses the closure mode from CloseMode.
                    return doGapCloseCommand();

                case StageCommand.DoGapForce:

                    return doGapForce();

                case GapHold:

                    return doGapHold();

                case GapHoldStop:

                    return doGapHoldStop();
            }

            return false;
        }

        /// <summary>
        /// Always returns true; the SetCmdOp and WaitTx results are not used.
        /// </summary>
        private bool setMaxForce()
        {
            // Converted to grams here, and setMaxForce(int,double) does not rescale, so 5 N
            // becomes about 509.9.
            double limF = ((SuperValue)Bucket[GapMaxForceGoToPos]).GetDouble() * NewtonToGram;

            tart.SetCmdOp(OpId.OP_DEF_TOOL_PARMS, 
                          setMaxForce(ToolDefGapForce, limF));

            tart.WaitTx(TocDef.TOC_CMD_STAT); // wait for status to show complete

            return true;
        }

        /// <summary>
        /// Block layout: zero, position selector, scale word, slew and step multiplied by 1000,
        /// acceleration unscaled, and a zero pad.
        /// </summary>
        private UVar[] setSlewRates()
        {
            UVar[] opGap = new UVar[7];

            opGap[0] = new UVar(0);
            opGap[1] = new UVar(ToolDefGapPos);
            opGap[2] = new UVar(ToolDefAllScales);
            opGap[3] = new UVar((float)(((SuperValue)Bucket[ControlGapStageSlew]).GetDouble() * 1000));
            opGap[4] = new UVar((float)(((SuperValue)Bucket[ControlGapStageStep]).GetDouble() * 1000));
            opGap[5] = new UVar((float)((SuperValue)Bucket[ControlGapStageAccel]).GetDouble());
            opGap[6] = new UVar(0.0f);

            return opGap;
        }

        /// <summary>
        /// Same seven-slot shape as setSlewRates, with the limit in slot 3 and the remaining slots
        /// zeroed. The caller must pass the force already in grams.
        /// </summary>
        private UVar[] setMaxForce(int iForceType, double forceMax)
        {
            UVar[] opGap = new UVar[7];

            opGap[0] = new UVar(0);
            opGap[1] = new UVar(iForceType);
            opGap[2] = new UVar(ToolDefAllScales);
            opGap[3] = new UVar((float)forceMax);
            opGap[4] = new UVar(0.0f);
            opGap[5] = new UVar(0.0f);
            opGap[6] = new UVar(0.0f);

            return opGap;
        }

        /// <summary>
        /// Five slots: hold flags, position scale, gap, force and rate, each sent as a float
        /// without unit conversion.
        /// </summary>
        private UVar[] setGapHold(int iBitFlags, double gap, double maxForce, double maxRate)
        {
            UVar[] opHold = new UVar[5];

            // The hold mode bits need to be set in the first parameter.
            opHold[0] = new UVar(iBitFlags);
            opHold[1] = new UVar(ToolDefPosScale);
            opHold[2] = new UVar((float)gap);
            opHold[3] = new UVar((float)maxForce);
            opHold[4] = new UVar((float)maxRate);

            return opHold;
        }

        private bool doTransducerTare(bool bClear)
        {
            // The same flag goes to the tare op and the sample-reset op, and each op waits for
            // completion before the next is sent.
            int iBitFlags = bClear ? TareClear : TareSet;
            // Stop sampling additional points while losing calibration.
            tart.SetCmdOp(OpId.OP_TARE_TRANS, new UVar(iBitFlags));
            tart.WaitTx(TocDef.TOC_CMD_STAT);
            // Clear all the current sampling points.
            tart.SetCmdOp(OpId.OP_SAMP_RESET, new UVar(iBitFlags));
            // Only the second wait decides the result; a failed first step is not reported.
            return tart.WaitTx(TocDef.TOC_CMD_STAT);
        }

        private bool doGapForce()
        {
            double force = 1.0;
            double rate = 25.0;
            double endDist = 50.0; 

            // Slots are filled in gapForce's order: GapForceCmd as the force, then 1.0, 25.0 and
            // 50.0 as rate, distance and time.
            tart.SetCmdOp(OpId.OP_GAP_FORCE, gapForce(0, GapForceCmd, force, rate, endDist));

            return tart.WaitTx(TocDef.TOC_CMD_STAT);
        }

        private bool setGeometryGap()
        {
            // Works only for instruments with a geometry manager, and only when the selected
            // geometry is a RheologyGeometry with a gap dimension. Otherwise it returns false and
            // CommandGap is unchanged.
            if (Instr is IInstrumentGeometry)
            {
                RheologyGeometry geometry = (Instr as IInstrumentGeometry).GeometryManager.SelectedGeometry as RheologyGeometry;

                if (geometry != null && geometry.GapDimensionId != Guid.Empty)
                {
                    // Setting CommandGap first lets doGapCloseCommand and its closure routines
                    // read the geometry gap as the target.
                    CommandGap = geometry.Gap;

                    return doGapCloseCommand();
                }
            }

            return false;
        }

        private bool checkGeomGap()
        {
            // Within tolerance means strictly less. For example, CommandGap 1.000, CurrentGap
            // 1.004 and tolerance 0.005 give true.
            double lim = (Instr as IInstrumentGap).GapTolerance;

            return (Math.Abs(CommandGap - CurrentGap) < lim);
        }

        private bool doGapHold()
        {
            // defMaxRate in microns per second goes into the last slot, with 0 as the gap slot and
            // defMaxForce converted to grams.
            double gap = defMaxRate * 1000;                                     // convert mm/sec. to microns/sec
            double maxForce = NewtonToGram * defMaxForce;

            // Skipped while tensioning, but still reported as success.
            if (GapState != DoTension)
            {
                tart.SetCmdOp(OpId.OP_TOOL_HOLD, 
                              setGapHold(OptHoldTare, 0, maxForce, gap));

                return tart.WaitTx(TocDef.TOC_CMD_STAT);
            }

            return true;
        }

        private bool doGapHoldStop()
        {
            // A hold stop is sent only when the stage is holding or idle, so an active move is
            // never interrupted by it.
            if (GapState == GapHold || GapState == NoCommand)
                tart.SetCmdOp(OpId.OP_TOOL_STOP, new UVar(GapStopHold));

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gapChk"></param>
        public void WaitForGeometryGap(GapChecker gapChk)
        {
            // Blocks the calling thread. It starts the geometry move, allows 2 s before the first
            // check, then polls every 250 ms until the gap is within tolerance or the checker's
            // override is set, and finally sends a stop.
            setGeometryGap();

            System.Threading.Thread.Sleep(2000);

            while (!checkGeomGap() && !gapChk.WaitOverridden)
                System.Threading.Thread.Sleep(250);

            // Goes through DoCmd, so it also clears any deferred phase and does nothing on a
            // non-master instrument.
            DoCmd(GapStopCmd);

            return;
        }

        private bool doGapCloseCommand()
        {
            // Re-enters DoCmd, so the master check and the tension/rate stop apply to the chosen
            // closure command. An unknown mode returns false.
            switch (CloseMode)
            {
                case GapCloseMode.GotoGap:  return DoCmd(DoGap);
                case GapCloseMode.Rate:     return DoCmd(RateGap);
                case GapCloseMode.Force:    return DoCmd(ForceGap);
                case GapCloseMode.Hencky:   return DoCmd(HenckyGap);
                default:                    return false;
            }
        }

        private bool tareGeometryGap()
        {
            if (Instr is IInstrumentGeometry)
            {
                RheologyGeometry geometry = (Instr as IInstrumentGeometry).GeometryManager.SelectedGeometry as RheologyGeometry;

                if (geometry != null)
                {
                    // Set "CONTROL_GAP" so appropriate "Gap" is calculated.
                    ((SuperValue)Bucket[ControlGap]).SetNumericValue(geometry.Gap);

                    // For example, a 0.8 mm geometry gap is sent as 800 microns with the
                    // force-tare option.
                    double value = geometry.Gap * 1000.0;  // Convert mm to microns

                    tart.SetCmdOp(OpId.OP_TARE_GAP, gapTareEncoder(OptTareGapWithForce, value));
                    return tart.WaitTx(TocDef.TOC_CMD_STAT);
                }
            }

            return false;
        }

        private bool setLoadingGap()
        {
            if (Instr is IInstrumentGeometry)
            {
                RheologyGeometry geometry = (Instr as IInstrumentGeometry).GeometryManager.SelectedGeometry as RheologyGeometry;

                if (geometry != null)
                {
                    // Moves to the backoff distance without waiting for completion, and records it
                    // as CommandGap.
                    double dist = geometry.BackoffDistance;

                    CommandGap = dist;

                    return tart.SetCmdOp(OpId.OP_GOTO_POS, gapGotoPos(dist, defMaxForce, defMaxRate));
                }
            }

            return false;
        }

        private bool setTrimGap()
        {
            if (Instr is IInstrumentGeometry)
            {
                double offset;

                IGeometry geometry = (Instr as IInstrumentGeometry).GeometryManager.SelectedGeometry;

                // Only parallel plates and cones get a trim gap, equal to their gap plus
                // TrimGapOffset. Other geometries yield NaN and return false.
                if      (geometry is ParallelPlate)     offset = (geometry as ParallelPlate).Gap + TrimGapOffset;
                else if (geometry is ConeAndPlate)      offset = (geometry as ConeAndPlate).Gap + TrimGapOffset;
                else offset = double.NaN;

                if (!double.IsNaN(offset))
                {
                    CommandGap = offset;

                    return doGapCloseCommand();
                }
            }

            return false;
        }

        /// <summary>
        /// A zero ControlGapSetInitial counts as on; SetWindow then picks the tare window option.
        /// </summary>
        private bool isMouseTrapOn =>
            ((SuperValue)Bucket[ControlGapSetInitial]).GetInt() == 0;

        /// <summary>
        /// sets z to specified value with reference to the fixture fixtuerSet.
        /// 
        /// used on lower press at about 0.3" as well as after tool start.
        /// </summary>
        /// <param name="optBits"></param>
        /// <returns></returns>
        private UVar[] gapZeroFixture(uint optBits)
        {
            // The setback is in mm; for example, 0.5 mm goes out as 500 with the fixture scale
            // word.
            double offset = ((SuperValue)Bucket[GapZeroSetback]).GetDouble() * 1000.0;

            UVar[] opGap = new UVar[3];

            opGap[0] = new UVar(optBits);
            opGap[1] = new UVar(ToolDefFixtureScale);
            opGap[2] = new UVar((float)offset);

            return opGap;
        }

        private UVar[] gapTareEncoder(uint optBits, double tareGap)
        {
            // Same three-slot layout as gapZeroFixture, but the distance is passed through
            // unscaled, so callers give microns.
            UVar[] opGap = new UVar[3];

            opGap[0] = new UVar(optBits);
            opGap[1] = new UVar(ToolDefFixtureScale);
            opGap[2] = new UVar((float)tareGap);

            return opGap;
        }

        /// <summary>
        /// Converts to instrument units. For example, a gap of 1.2 mm, 10 N and 0.5 mm/s become
        /// 1200, about 1019.7 and 500, sent with OptGotoPos.
        /// </summary>
        internal static UVar[] gapGotoPos(double gapCmd, double maxForce, double maxRate)
        {
            UVar[] opGap = new UVar[5];

            opGap[0] = new UVar(OptGotoPos);
            opGap[1] = new UVar(ToolDefPosScale);
            opGap[2] = new UVar((float)(gapCmd * 1000.0));             // convert from mm to microns
            opGap[3] = new UVar((float)(maxForce * NewtonToGram));
            opGap[4] = new UVar((float)(maxRate * 1000.0));             // convert to microns/sec.

            return opGap;
        }

        /// <summary>
        /// Same layout as the overload above, with caller-supplied option bits in the first slot.
        /// </summary>
        internal static UVar[] gapGotoPos(double gapCmd, uint bitFlags, double maxForce, double maxRate)
        {
            UVar[] opGap = new UVar[5];

            opGap[0] = new UVar(bitFlags);
            opGap[1] = new UVar(ToolDefPosScale);
            opGap[2] = new UVar((float)(gapCmd * 1000.0));             // convert from mm to microns
            opGap[3] = new UVar((float)(maxForce * NewtonToGram));
            opGap[4] = new UVar((float)(maxRate * 1000.0));             // convert to microns/sec.

            return opGap;
        }

        //
        // functions provide control over the speed of z-axis movement. This is necessary as
        // we move from different gap distances over a range from microns to millimeters. 
        //

        internal static UVar[] gapRate(uint optBits, double rate, double maxForce, double maxDist, double maxTime)
        {
            // Six slots: options, scale, rate (µm/s), force (g), distance (µm) and time, which is
            // sent unscaled.
            UVar[] opGap = new UVar[6];

            opGap[0] = new UVar(optBits);
            opGap[1] = new UVar(ToolDefAllScales);
            opGap[2] = new UVar((float)(rate * 1000.0));               // convert to microns/sec
            opGap[3] = new UVar((float)(maxForce * NewtonToGram));
            opGap[4] = new UVar((float)(maxDist * 1000.0));    // convert from mm to microns
            opGap[5] = new UVar((float)maxTime);

            return opGap;
        }

        private UVar[] gapHencky(uint optBits, double initRate, double initLength, double maxTime, double maxForce)
        {
            // Rate and initial length are multiplied by 1000, and force is converted to grams. The
            // sign of the rate is kept, so negative values mean closing.
            UVar[] opGap = new UVar[6];

            opGap[0] = new UVar(optBits);
            opGap[1] = new UVar(ToolDefAllScales);
            opGap[2] = new UVar((float)(initRate * 1000.0));           // convert from mm/sec to microns/sec.
            opGap[3] = new UVar((float)(initLength * 1000.0)); // convert from mm to microns.
            opGap[4] = new UVar((float)(maxTime));
            opGap[5] = new UVar((float)(maxForce * NewtonToGram));

            return opGap;
        }

        internal static UVar[] gapForce(uint optBits, double force, double maxRate, double maxDist, double maxTime)
        {
            // Force comes first, in grams, followed by rate, distance and unscaled time.
            UVar[] opGap = new UVar[6];

            opGap[0] = new UVar(optBits);
            opGap[1] = new UVar(ToolDefAllScales);
            opGap[2] = new UVar((float)(force * NewtonToGram));
            opGap[3] = new UVar((float)(maxRate * 1000.0));             // convert to microns/sec
            opGap[4] = new UVar((float)(maxDist * 1000.0));    // convert from mm to microns 
            opGap[5] = new UVar((float)maxTime);

            return opGap;
        }

        private double aTForceCmd
        {
            get
            {
                // Compression flips the sign. For example, Set mode with CommandForceSet 2 N in
                // compression gives -2; Release and Off give 0.
                int sign = GapForceDirection == GapForceDirType.Compression ? -1 : 1;

                if (AutoTensionMode == AutoTensionModeType.Hold) return sign * CurrentForce;
                else if (AutoTensionMode == AutoTensionModeType.Set) return sign * CommandForceSet;
                else return 0.0;
            }
        }

        public bool DoAutoTension()
        {
            // Set and Hold share one call with zero rate and distance. Release, Off and any other
            // mode send a gap stop instead.
            switch (AutoTensionMode)
            {
                case AutoTensionModeType.Set:

                case AutoTensionModeType.Hold:   return DoAutoTension(aTForceCmd, 0.0, 0.0, 0.0);

                case AutoTensionModeType.Release:

                case AutoTensionModeType.Off:

                default:                         return DoCmd(GapStopCmd);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="force"></param>
        /// <param name="rate"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public bool DoAutoTension(double force, double rate, double distance, double time)
        {
            // Five slots: ATOptBits, position scale, force in grams, rate in µm/s and distance in
            // µm. Time is not placed in the block.
            UVar[] opGap = new UVar[5];

            opGap[0] = new UVar(ATOptBits);
            opGap[1] = new UVar(ToolDefPosScale);
            opGap[2] = new UVar((float)(force * NewtonToGram));
            opGap[3] = new UVar((float)(rate * 1000.0));       // Convert mm/sec. to microns/sec.
            opGap[4] = new UVar((float)(distance * 1000.0));    // Convert mm to microns.

            return tart.SetCmdOp(OpId.OP_TEND, opGap);
        }

        public bool DoGapForce(double force, double rate, double distance, double time)
        {
            // Unlike doGapForce, all values come from the caller, with zero option bits.
            tart.SetCmdOp(OpId.OP_GAP_FORCE, gapForce(0u, force, rate, distance, time));
            return tart.WaitTx(TocDef.TOC_CMD_STAT);
        }

        public bool SetWindow()
        {
            // The tare window option is used while isMouseTrapOn is true, and the tension window
            // option otherwise. The window and force come from the current settings.
            uint optBits = (uint)(isMouseTrapOn ? OptWindowTare : OptWindowTension);

            return SetWindow(optBits, ForceWindowSet, aTForceCmd);
        }

        public bool SetWindow(uint optBits, double window, double atForce)
        {
            UVar[] opTension = new UVar[4];

            opTension[0] = new UVar(optBits);
            opTension[1] = new UVar(ToolDefTensionScale);
            // Window and force are both sent in grams.
            opTension[2] = new UVar((float)(window * NewtonToGram));
            opTension[3] = new UVar((float)(atForce * NewtonToGram));
            tart.SetCmdOp(OpId.OP_TOOL_TENSIONING, opTension);

            return tart.WaitTx(TocDef.TOC_CMD_STAT);
        }

        public bool SetMaxDist()
        {
            // Writes limit slot 0 from DistMaxUp and DistMaxDn; doGapCloseLog writes slot 5
            // instead.
            return SetMaxDist(0, DistMaxUp, DistMaxDn);
        }

        public bool SetMaxDist(int iCmdIndex, double distUp, double distDn)
        {
            // Both limits are converted from mm to microns after the option and index slots.
            UVar[] opDist = new UVar[5];

            opDist[0] = new UVar(OptMaxDist);
            opDist[1] = new UVar(iCmdIndex);
            opDist[2] = new UVar(ToolDefPosScale);
            opDist[3] = new UVar((float)(distUp * 1000.0));     // convert from mm to microns
            opDist[4] = new UVar((float)(distDn * 1000.0));     // convert from mm to microns
            tart.SetCmdOp(OpId.OP_TEND_DIST, opDist);

            return tart.WaitTx(TocDef.TOC_CMD_STAT);
        }

        public bool EndAutoTension()
        {
            // Sends the stop op with no parameter block, unlike GapStopCmd, which passes
            // GapStopOpt.
            return tart.SetCmdOp(OpId.OP_TOOL_STOP);
        }

        /// <summary>
        /// Option word for every OP_TOOL_STOP sent by DoCmd, both the automatic stop before a
        /// command and GapStopCmd.
        /// </summary>
        public int GapStopOpt { get; set; }

        /// <summary>
        /// Evaluated on each read from ControlGapReturnState.
        /// </summary>
        public int ATOptBits =>
            ((SuperValue)Bucket[ControlGapReturnState]).GetInt() == ReturnStateTend
                ? OptATTare
                : OptATTension;
    
        //******* General Gap Handling ***********************************************

        private bool doDefGapCmd()
        {
            // The pending command is copied and cleared before it runs. Hencky's deferred phase
            // defers GapNudge in turn, and deferGapCmd only accepts when the slot is empty.
            StageCommand defCmd = defStageCmd;

            defStageCmd = 0;

            // Any other pending value is dropped and the method still reports true.
            switch (defCmd)
            {
                case RateGap:  doDefGapCloseLinear(); break;
                case ForceGap: doDefGapCloseForce();  break;
                case HenckyGap:    doDefGapCloseLog();    break;
                case GapNudge: doNudgeGap();          break;
            }
            return true;
        }

        private bool doGapClose(StageCommand cmd)
        {
            // wG3: compare the position and velocity amplitude interrupt value. If the
            // gap end (CommandGap) is greater than the interrupt value and the interrupt 
            // value is greater than the current gap, travel to the gap interrupt point
            // at the gap slew velcocity, and set up a deferment for the next set of
            // commands and handle it in the OP_GET_POS handler. 
            //
            // note that we then set the interrupt point as the new current gap, and use
            // that in calculating the next portion. This way we aren't disrupting the test 
            // operation, but we accomodate the lack of velocity management control.
            //
            //  if the gap end is less than the interrupt value and the current gap is less
            //  than the interrupt value, prcess the previous way with decel of the interrupt down 
            //  to the end point.
            //
            //        gap end > interrupt value > current gap
            //  travel at slew rate to interrupt value and do next phase at closure rate.
            //
            //        gap end < interrupt value < current gap
            //  proceed at closure rate to the gap end.
            //
            //        current gap > interrupt value > gap end
            //  proceed at closure rate to intereduct value, then at slew rate to gap end

            // Obtain interrupt velocitiy and amplitude in mm/sec.

            double dLim = ((SuperValue)Bucket[ControlGapCloseDistance]).GetDouble();
            // dLim is the close distance, dTarg the target and dCurrGap the measured gap, all in
            // mm. GapEnd records the target for the deferred phase.
            double dTarg = CommandGap;
            GapEnd = dTarg;
            double dCurrGap = CurrentGap;

            // if the end gap is greater than the current gap get up to speed first then coast
            // and handle the deferment.
            if ((dCurrGap >= dLim) && (dLim >= dTarg))
            {
                // Closing from far away: with lim 1, target 0.5 and current 3, the stage slews to
                // 1.5 and defers the closure-rate step. With current 1.2, it goes straight to 0.5
                // at closure rate.
                if (dCurrGap >= dLim + dTarg)
                {
                    goGapCloseAtSlewVel(dLim + dTarg, true);

                    // If another phase is already pending, the closure-rate move is sent at once
                    // instead of being deferred.
                    if (!deferGapCmd(cmd))
                        return doGapCloseAtClosureVel(cmd, dTarg, false);

                    // handle after defer
                    return true;
                }
                else return doGapCloseAtClosureVel(cmd, dTarg, false);
            }
            else if ((dTarg >= dLim) && (dLim >= dCurrGap))
            {
                // current gap is same amplitude as closure limit
                if (dCurrGap == dLim)
                    return goGapCloseAtSlewVel(dTarg, false);

                // Opening through the limit: with current 0.2, lim 1 and target 3, the stage moves
                // to 1 at closure rate without waiting, then defers a slew-rate move to the
                // target.
                doGapCloseAtClosureVel(cmd, dLim, true);

                if (!deferGapCmd(cmd, true))
                    return goGapCloseAtSlewVel(dTarg, false);

                // handle after defer
                return true;
            }
            else if ((dLim >= dCurrGap) && (dCurrGap >= dTarg))
                return doGapCloseAtClosureVel(cmd, dTarg, false);   
            else if ((dTarg >= dCurrGap) && (dCurrGap >= dLim))
                return goGapCloseAtSlewVel(dTarg, false);   
            else
                return doGapCloseAtClosureVel(cmd, dTarg, false);   
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="gap"></param>
        /// <returns></returns>
        private bool doGapCloseAtClosureVel(StageCommand cmd, double gap, bool handleDefer)
        {
            // handleDefer true skips the completion wait, so the caller can queue the next phase
            // while the move runs.
            switch (cmd)
            {
                case RateGap:

                    doGapCloseLinear(gap);

                    if (!handleDefer)
                        tart.WaitTx(TocDef.TOC_CMD_STAT);

                    return true;

                case ForceGap:

                    doGapCloseForce(gap);

                    if (!handleDefer)
                        tart.WaitTx(TocDef.TOC_CMD_STAT);

                    return true;

                case HenckyGap:
                    
                    doGapCloseLog(gap);

                    if (!handleDefer)
                    {
                        tart.WaitTx(TocDef.TOC_CMD_STAT);
                        // After the Hencky move finishes, a nudge is queued so that doNudgeGap can
                        // correct any residual gap error.
                        deferGapCmd(GapNudge);
                    }

                    return true;

                default: return false;
            }
        }

        private bool doDefGapCloseLinear()
        {
            // The slew flag and end gap are the values deferGapCmd and doGapClose left in the
            // bucket.
            bool useSlewVel = ((SuperValue)Bucket[ControlGapUseMaxRate]).GetBool();

            double gap = ((SuperValue)Bucket[ControlGapEnd]).GetDouble();

            doGapCloseLinear(gap, useSlewVel);

            tart.WaitTx(TocDef.TOC_CMD_STAT);

            return true;
        }

        /// <summary>
        /// Both paths use a position move. Only the rate differs: defMaxRate for slew,
        /// ControlGapRate otherwise.
        /// </summary>
        private bool doGapCloseLinear(double gap, bool useSlewVel = false)
        {
            if (useSlewVel)
            {
                tart.SetCmdOp(OpId.OP_GOTO_POS, gapGotoPos(gap, defMaxForce, defMaxRate));
            }
            else
            {
                double rate = ((SuperValue)Bucket[ControlGapRate]).GetDouble();

                tart.SetCmdOp(OpId.OP_GOTO_POS, gapGotoPos(gap, defMaxForce, rate));
            }

            return true;
        }

        private bool doDefGapCloseForce()
        {
            // Same pattern as the linear deferred phase, but it uses the force closure parameters.
            bool useSlewVel = ((SuperValue)Bucket[ControlGapUseMaxRate]).GetBool();

            double gap = ((SuperValue)Bucket[ControlGapEnd]).GetDouble();

            doGapCloseForce(gap, useSlewVel);

            tart.WaitTx(TocDef.TOC_CMD_STAT);

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gap"></param>
        /// <returns></returns>
        private bool doGapCloseForce(double gap, bool useSlewVel = false)
        {
            // Without slew, ControlGapForceCmd becomes the force limit of a position move at
            // ControlGapForceRate.
            if (useSlewVel)
            {
                tart.SetCmdOp(OpId.OP_GOTO_POS, gapGotoPos(gap, defMaxForce, defMaxRate));
            }
            else
            {
                double rate = ((SuperValue)Bucket[ControlGapForceRate]).GetDouble();
                double force = ((SuperValue)Bucket[ControlGapForceCmd]).GetDouble();

                tart.SetCmdOp(OpId.OP_GOTO_POS, gapGotoPos(gap, force, rate));
            }

            return true;
        }

        private bool doDefGapCloseLog()
        {
            // With slew, this phase ends at the end gap without a nudge; otherwise it queues
            // GapNudge as the immediate path does.
            bool useSlewVel = ((SuperValue)Bucket[ControlGapUseMaxRate]).GetBool();

            double gap = ((SuperValue)Bucket[ControlGapEnd]).GetDouble();

            if (useSlewVel)
            {
                tart.SetCmdOp(OpId.OP_GOTO_POS, gapGotoPos(gap, defMaxForce, defMaxRate));

                tart.WaitTx(TocDef.TOC_CMD_STAT);
            }
            else
            {
                doGapCloseLog(gap);

                tart.WaitTx(TocDef.TOC_CMD_STAT);

                deferGapCmd(GapNudge);
            }

            return true;
        }

        private bool doGapCloseLog(double gap)
        {
            // Measured position in microns, converted to mm for comparison with the target.
            double currentGap = tart.PullFloatObject(TocDef.TOC_GP_POS) * UmToMm;

            // First, limit the range of movement to avoid touching the opposing fixture.
            // Calculate the current gap and the required limits.
            double dist = currentGap - gap;

            // Limits travel to the distance that remains, in both directions, using limit slot 5.
            SetMaxDist(5, dist, dist);

            double time = ((SuperValue)Bucket[ControlGapMaxTime]).GetDouble();
            double rate = ((SuperValue)Bucket[ControlGapHenckyRate]).GetDouble();

            // Closing, when the target is below the current gap, makes the rate negative.
            if (gap < currentGap)
                rate *= -1;

            // Worked case: current 1.0, target 0.5, rate -0.1 gives dist 0.5, ln(4e-5/0.5) ≈
            // -9.43, and time ≈ 47.2 s.
            double newTime = Math.Abs(Math.Log(henckyTol / Math.Abs(dist)) / rate * dist); // use initial rate

            // The smaller of the computed time and ControlGapMaxTime is used.
            time = newTime < time ? newTime : time;

            // Sends option 1 and the signed initial rate and length. defMaxForce is converted to
            // grams by gapHencky.
            tart.SetCmdOp(OpId.OP_GAP_HENCKY, gapHencky(1, rate, dist, time, defMaxForce));                         // use initial length

            return true;
        }

        private bool goGapCloseAtSlewVel(double gap, bool handleDefer)
        {
            // handleDefer true skips the wait, so doGapClose can defer the follow-up while the
            // slew move runs.
            tart.SetCmdOp(OpId.OP_GOTO_POS, gapGotoPos(gap, defMaxForce, defMaxRate));

            if (!handleDefer)
                tart.WaitTx(TocDef.TOC_CMD_STAT);

            return true;
        }

        private bool doNudgeGap()
        {
            // get the current measured gap
            double currentGap = tart.PullFloatObject(TocDef.TOC_GP_POS) * UmToMm;

            double gap = ((SuperValue)Bucket[ControlGapEnd]).GetDouble();

            // A nudge is sent only when the error exceeds nudgeTol. Otherwise it returns true and
            // nothing is sent.
            if (Math.Abs(currentGap - gap) > nudgeTol)
            {
                // The slope is scaled by 0.001 and floored at henckyNudgeRate. For example, a
                // slope of 0.5 gives 0.0005 mm/s, sent as 0.5 µm/s.
                double rate = Math.Abs(gapSlope) * UmToMm;

                rate = rate < henckyNudgeRate ? henckyNudgeRate : rate;

                return tart.SetCmdOp(OpId.OP_GOTO_POS, gapGotoPos(gap, defMaxForce, rate));
            }

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="defCmd"></param>
        /// <returns></returns>
        private bool deferGapCmd(StageCommand defCmd, bool useSlewVel = false)
        {
            ((SuperValue)Bucket[ControlGapUseMaxRate]).SetValue(useSlewVel);

            // ControlGapUseMaxRate is written even when the deferral is refused. A false return
            // tells callers to issue the move immediately.
            if (defStageCmd == 0)       // NoCommand
            {
                defStageCmd = defCmd;

                return true;
            }

            return false;
        }

        // This function is placed here to be called from the 
        // common gap handler

        /// called whenever we need to update the closure data from a stage gap command. So far
        /// that is only two commands:
        /// 
        ///     DoGap,      Do Tension,         and          Do Gap Close
        ///                                                  Dependent on close mode, 
        ///                                                  it calls
        ///                                                      DoGap,  GapForce, or GapHencky
        /// 
        /// this just forms the structure. Existing caller code will find the appropriate commands.

        public Dictionary<ScriptRegDef, object> GetInstrumentClosure(IGeometry geom)
        {
            // Non-TART geometries get an empty closure.
            Dictionary<ScriptRegDef, object> closure = new Dictionary<ScriptRegDef, object>();

            // in Compare and G3 we have the same tool. In G2 and G1M we differ.
            //
            if (geom is ITartGeometry tartGeom)
            {
                // Rates and distances are sent in microns and forces in grams, matching the op
                // blocks above.
                closure.Add(ScriptRegDef.GapStartMode, (int)tartGeom.GapStartMode);
                closure.Add(ScriptRegDef.GapLoadMode, (int)CloseMode);
                closure.Add(ScriptRegDef.GapCloseDist, ((SuperValue)Bucket[ControlGapCloseDistance]).GetDouble() * 1000);                  // in microns
                closure.Add(ScriptRegDef.GapRate, ((SuperValue)Bucket[ControlGapRate]).GetDouble() * 1000);
                closure.Add(ScriptRegDef.GapMaxRate, defMaxRate * 1000);
                // Stored negated, so a positive Hencky rate setting becomes a closing rate, as in
                // doGapCloseLog.
                closure.Add(ScriptRegDef.GapHenckyRate, -1 * ((SuperValue)Bucket[ControlGapHenckyRate]).GetDouble() * 1000);                     // microns/sec
                closure.Add(ScriptRegDef.GapForce, ((SuperValue)Bucket[ControlGapForceCmd]).GetDouble() * NewtonToGram);      // in grams
                closure.Add(ScriptRegDef.GapForceRate, ((SuperValue)Bucket[ControlGapForceRate]).GetDouble() * 1000);
                closure.Add(ScriptRegDef.GapMaxForce, defMaxForce * NewtonToGram);
                closure.Add(ScriptRegDef.GapMaxTime, ((SuperValue)Bucket[ControlGapMaxTime]).GetDouble());                                 // in seconds
            }
            
            return closure;
        }
        #endregion // Gap Calculations and Utilities

        /// <summary>
        /// Exposes the same database instance every command in this class goes through.
        /// </summary>
        public ISuperTartDB Tart => tart;

        public TartValueScalarDictionary TartScalarDic => tvsd;

        /// <summary>
        /// implementing the ITartInstrContorlBase interface member
        /// </summary>
        InstrumentType ITartInstrControlBase.InstrType => base.InstrType;
        /// <summary>
        /// implementing the ITartInstrCOntrolBase interface member
        /// </summary>
        /// <param name="destBucket"></param>
        void ITartInstrControlBase.MergeOptions(ScalarBucket destBucket) => base.MergeOptions(destBucket);
        /// <summary>
        /// implementing the ITartInstrControlBase interface member
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool ITartInstrControlBase.IsOptionScalar(Guid id) => base.IsOptionScalar(id);
    }
}
