/*
 * Compiles a procedure and its steps into an instrument script made of BinOp instructions.
 * BuildProcScript is the entry point. It emits an init subroutine, then one subroutine per step,
 * each with a separate parameter-block record. It then patches each step's conditional jump
 * target, appends a main block that calls everything in order, and hands the records to the base
 * linker's BuildProgMain. Per-build state is reset at the start of each build: errors, the arby
 * manager, repeat counts, creep pretest files and the merge flag. StepSeqList and
 * NextCreepPreTestFile are read only after a build. The init path branches between DMA clamp
 * settings on RSA Orange instruments and transducer, gap and option settings on the other
 * instruments.
 */
using System;
using System.IO;
using System.Collections.Generic;

using CalroVex.ISLCode;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsDATA;
using CalroVex.CommonComponents.ResultsHandler.ResultsSTR;
using CalroVex.CommonComponents.ResultsHandler.ResultsMOV;
using CalroVex.CommonComponents.General;

using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.Args;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.General.Settings;
using CalroVex.Vmb.ToolFactory;
using CalroVex.Rheology.ARES.Vmb;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.CommonComponents.ResultsHandler.InstrumentExternalMethods;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.Rheology.ARES.Common.StartupShutdown;
using CalroVex.Rheology.ARES.Common.InstrumentSafety;
using System.Linq;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// This class provides the AresG2 and RSAG2 scripting for Ares Tart
    /// </summary>
    sealed public class AresG2ScriptLinker2 : ScriptLinkerBase, IScriptLinker
    {
        const int tempEquil = 0;
        const int tempPrompt = 1;
        const int tempJump = 2;

        readonly List<string> errorStrings;

        /// <summary>
        /// Flushed at the start of every build and given each step's arby index just before that
        /// step's parameter scalars are emitted, so its contents always belong to the build in
        /// progress.
        /// </summary>
        readonly ArbySetMgr arbyMgr;

        /// <summary>
        /// Address of the first op in the step list. buildSkipSeqNum counts addresses upward from
        /// here, and BuildProgMain receives the same value, so both must see the same number for
        /// the patched jump targets to line up.
        /// </summary>
        int baseAddr;

        /// <summary>
        /// Scalar ids that setConditioningMode copies from the related oscillation or transient
        /// step into a conditioning delay step; only ids in this list are copied.
        /// </summary>
        List<Guid> conditioningDataIds;

        ISuperTartDB superTart;

        #region Constructor
        /// <summary>
        /// The register base of 100 and the conditioning id list are fixed here. instrType is
        /// stored before the resource file and root directory are handed to the base loaders, so
        /// those loaders can already see the instrument type.
        /// </summary>
        public AresG2ScriptLinker2(InstrumentType instrType, string rootDir, string scriptResourceFile, bool updateFlag, CalroVex.Utils.IMainApp mainApp)
            : base(mainApp)
        {
            errorStrings = new List<string>();
            arbyMgr = new ArbySetMgr();
            baseAddr = 100;	// leave reg(100...0, free for use)
            conditioningDataIds = new List<Guid>() {
                TartScalarIds.ProcedureOscillatoryLinearDisp,
                TartScalarIds.ProcedureOscStrain,
                TartScalarIds.ProcedureOscillatoryForce,
                RheologyScalarIds.ProcedureOscillatoryStress,
                TartScalarIds.ProcedureOscCntrlProxy,
                TartScalarIds.ProcedureOscCorrMode,
                TartScalarIds.ProcedureDMADisplMode,
                TartScalarIds.ProcedureCorrelationDelayCyclesFull,
                RheologyScalarIds.ProcedureSamplingCyclesFull,
                RheologyScalarIds.ProcedureSaveWaveform,
                RheologyScalarIds.ProcedureSaveImage,
                RheologyScalarIds.ProcedureAutoTensionMaskMode,
                RheologyScalarIds.ProcedureFrequency
            };


            // setup
            this.instrType = instrType;

            loadResources(scriptResourceFile, rootDir);
            DirectoryInfo di = new DirectoryInfo(rootDir);
            addFiles(di);
        }
        #endregion

        /// <summary>
        /// Returns the list object itself, so callers see, and can change, the same contents this
        /// linker holds.
        /// </summary>
        public List<string> ErrorStrings
        {
            get { return errorStrings; }
        }

        public ISuperTartDB SuperTart
        {
            set { superTart = value; }
        }

        /// <summary>
        /// Seeded at the start of each build from the sample's SampleMergeZones scalar (false when
        /// the scalar is absent) and read by buildProgInit. A step carrying its own
        /// ProcedureMergeSimiliar scalar replaces it, and that replacement stays in force for every
        /// later step in the loop.
        /// </summary>
        bool bMergeFlag;

        /// <summary>
        /// Rebuilt by setExeVector only after an error-free build. After a failed build it still
        /// holds the previous build's list, or null if no build has succeeded yet.
        /// </summary>
        List<int> stepSeqList;

        /// <summary>
        /// this list contains the step repeatition count to be used by
        /// supervisor. it is stored in the upper 16 bits of the sequence
        /// </summary>
        List<int> stepRepeatList = null;


        public List<int> StepSeqList
        {
            get
            {
                return stepSeqList;
            }
        }

        /// <summary>
        /// Changing this between builds moves both the jump targets computed by buildSkipSeqNum and
        /// the address passed to BuildProgMain.
        /// </summary>
        public int BaseAddr
        {
            get { return baseAddr; }
            set { baseAddr = value; }
        }

        const string mainName = "ProgMain";
        #region BuildProcScript
        /// <summary>
        /// Builds the whole script and returns the executable op list, or null when any step
        /// recorded an error. Order matters: the init subroutine and step subroutines go into
        /// binOps first. Then the jump targets are patched, and the main block is appended after
        /// them. The step list is registered as a temporary record next to the parameter blocks,
        /// BuildProgMain runs, temporary records are flushed, and finally the step vector is
        /// derived from the executable ops.
        /// </summary>
        public BinOpList BuildProcScript(IProcedure proc, IGeometry geom, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample sample, ITartInstrument tartInstr)
        {
            // One entry per step in step order; setExeVector consumes the entries in that same
            // order when it packs the step vector.
            stepRepeatList = new List<int>();

            // For simple-step procedures the per-step disabled flags are ignored below. The
            // factory must implement IProcedureFactoryEx, or the as-cast yields null and this call
            // throws.
            bool bSimpleStep = ((tartInstr.ProcedureFactory as IProcedureFactoryEx).IsSimpleStepProcedure(proc));
            bool bHasCreep = false;


            // Reset before anything is emitted. The creep list cleared next is the one
            // NextCreepPreTestFile serves once this build finishes.
            arbyMgr.Flush();
            base.Errors.Clear();

            clearCreepPretest();

            // merge zone setting
            bMergeFlag = sample.ScalarPool.MainBucket.Contains(ScalarIds.SampleMergeZones) ? (sample.ScalarPool[ScalarIds.SampleMergeZones]).GetBool() : false;


            // seqNum numbers every op added to binOps and is threaded by ref through all the
            // builders, so each op gets the next number. nextSeqNum only counts steps for the
            // NextSeq register.
            int seqNum = 0;
            int nextSeqNum = 0;

            BinOpList binOps = new BinOpList();

            buildProgInit(binOps, ref seqNum, proc, geom, sample, tartInstr);

            for (int i = 0; i < proc.StepCount; i++)
            {
                // Step subroutines are named StpSub plus a three-digit index, e.g. step 7 gives
                // StpSub007. buildStepBlock and setExeVector rely on this same prefix and
                // numbering.
                string subName = stepSubName + i.ToString("D3");

                binOps.Add(ProgSub(OpId.@LDS, subName, seqNum++));
                binOps.Add(addSetInt(ScriptRegDef.ProcIndex, i, ref seqNum));

                IProcedure step = proc.GetStep(i);

                bool bDisabled = proc.GetStepDisabledState(i) && !bSimpleStep;
                // The repeat entry is 0 for a disabled step and 1 for a plain step. When repeat is
                // on it is the stored repeat count plus one: a count of 2 gives 3, and a missing
                // count gives 1. The later disabled check overrides any repeat setting.
                int iRepeat = (bDisabled) ? 0 : 1;
                bool bRepeatCount = step.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatOn) ?
                                    (step.ScalarPool[(RheologyScalarIds.ProcedureStepRepeatOn)]).GetBool() :
                                    false;
                if (bRepeatCount)
                {
                    iRepeat = (step.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatCnt) ?
                               (step.ScalarPool[RheologyScalarIds.ProcedureStepRepeatCnt]).GetInt() : 0) + 1;

                }
                if (bDisabled) iRepeat = 0; // overwrite the number of repeatition - not used by script anyway
                stepRepeatList.Add(iRepeat);
                // StepID and NextSeq are set for every step, disabled ones included; disabling
                // only changes the repeat entry.
                binOps.Add(addSetGuid(ScriptRegDef.StepID, step.Id, ref seqNum));
                binOps.Add(addSetInt(ScriptRegDef.NextSeq, nextSeqNum++, ref seqNum));

                // change procedure type is not specified
                if (step.ProcedureType == ProcedureType.Unknown)
                {
                    // A step with no type is turned into an oscillation-temperature step with ramp
                    // type 1 on the step object itself. The change therefore persists in the
                    // caller's procedure and is what the checks below and getVMT see.
                    step.ProcedureType = ProcedureType.OscillationTemperature;
                    step.RampType = 1;
                }
                // bHasCreep becomes true only at an enabled wait-until delay. A temperature ramp
                // with ramp type 1 placed before any such delay therefore records CreepPidError,
                // so step order matters. A pretest that cannot be set up records the same error.
                if (step.ProcedureType == ProcedureType.Delay && step.RampType == (int)DelayCntrlType.WaitUntil && !bDisabled)
                {
                    bHasCreep = true;
                    if (!handleCreepPretest(step, tartInstr)) base.Errors.Add(-1, CodeError.CreepPidError);
                }
                else if (step.ProcedureType == ProcedureType.TemperatureRamp && step.RampType == 1)
                {
                    if (!bHasCreep) base.Errors.Add(-1, CodeError.CreepPidError);
                }
                else if (step.ProcedureType == ProcedureType.Flow && step.RampType == 1 && !bDisabled)
                {
                    // Only enabled flow steps with ramp type 1 are checked, and only for start and
                    // end shear rates of opposite sign.
                    if (!handleFlowRampSign(step, tartInstr)) base.Errors.Add(-1, CodeError.FlowRampSignError);
                }


                // The step's tool file supplies the tool name called at the end of the step
                // subroutine and, through buildParamBlock, the scalar-to-register map.
                IVMTFile exeVMT = getVMT(step);
                string exeName = exeVMT.ToolName;

                // A one-word jump-sub op with the fixed operands 0, 1 and 514 opens each step's
                // executable part; it takes its own sequence number like every other op.
                BinOp subOp = new BinOp(OpId.JUMP_SUB);
                subOp.RegLength = 1;
                subOp.UVars[0].I = 0;
                subOp.UVars[1].I = 1;
                subOp.UVars[2].I = 514;

                subOp.SeqNum = subOp.SeqRef = seqNum++;

                subOp.IsTrace = base.TraceFlag;
                binOps.Add(subOp);

                // update merge zone flag if it has been overriden
                if ((step.ScalarPool.MainBucket.Contains(ScalarIds.ProcedureMergeSimiliar)))
                {
                    // Emits the MergeZones register only for steps that carry the override; steps
                    // without it rely on the value already set, either by ProgInit or by an
                    // earlier override.
                    Scalar scMergeZone = step.ScalarPool[ScalarIds.ProcedureMergeSimiliar];
                    if (scMergeZone != null)
                    {
                        bMergeFlag = scMergeZone.GetBool();
                        binOps.Add(addSetInt(ScriptRegDef.MergeZones, bMergeFlag ? 1 : 0, ref seqNum));
                    }
                }

                // The test type is derived from the procedure type and ramp type, including the
                // defaults that may have been filled in above.
                AresTestID iTestID = AresTartTest.GetAresTestID(step.ProcedureType, step.RampType);
                binOps.Add(addSetInt(ScriptRegDef.TestType, (int)iTestID, ref seqNum));

                // Add Param block of ProgSubParam_nn
                string subNameParam;
                // The parameter subroutine is built as a separate op list numbered from 0. It is
                // added to the linker as a temporary record before the step list itself is added
                // further down.
                BinOpList setParamOps = buildParamBlock(step, exeVMT, i, out subNameParam);

                IslRecordList setParamRecs = new IslRecordList(setParamOps);
                setParamRecs.TempRecord = true;
                this.Add(setParamRecs);


                // add conditional statement 
                int seqJump = seqNum + 2;
                // seqJump equals the number the label below will receive: the if-op is at seqNum,
                // the parameter call at +1 and the label at +2. For example, seqNum 40 gives 42,
                // so the target sits between the parameter call and the tool call. Its operand is
                // overwritten later by buildSkipSeqNum.
                BinOp setIntOp = addIfSkip(seqJump, ScriptRegDef.CurrRepeat);
                setIntOp.SeqNum = seqNum++;
                binOps.Add(setIntOp);

                // ProgSubMulti may return several ops but consumes only one sequence number here,
                // so seqJump still matches the label's number.
                binOps.AddRange(ProgSubMulti(OpId.@MSC, subNameParam, seqNum++));

                BinOp labelOp = new BinOp(OpId.@LBL);
                labelOp.SeqNum = labelOp.SeqRef = seqNum++;
                binOps.Add(labelOp);

                binOps.AddRange(ProgSubMulti(OpId.@MSC, exeName, seqNum++));

                BinOp returnOp = new BinOp(OpId.@RTN);
                returnOp.SeqNum = returnOp.SeqRef = seqNum++;
                binOps.Add(returnOp);

                // Stops after the first step that recorded an error. The remaining steps are not
                // emitted, and the build returns null further down.
                if (base.Errors.Count != 0) break;
            }
            // Must run after every step has been added and before buildStepBlock appends more ops,
            // because it derives addresses from list positions and from the list's end at this
            // moment.
            buildSkipSeqNum(binOps);	// set the 'then' clauses accordingly

            // add StepBlock to group
            buildStepBlock(binOps, proc, ref seqNum);
            IslRecordList progRecs = new IslRecordList(binOps);
            progRecs.TempRecord = true;
            this.Add(progRecs);

            // BuildProgMain is skipped when the base reports errors, which leaves exeOps null.
            // Temporary records are flushed either way.
            BinOpList exeOps = !base.HasErrors ? BuildProgMain(mainName, this.BaseAddr) : null;

            FlushTempRecords();

            if (exeOps != null) setExeVector(exeOps);

            return exeOps;
        }
        #endregion

        const string vectorExeName = "VectorStep";
        /// <summary>
        /// Builds StepSeqList from the executable ops: each call to a StpSub subroutine contributes
        /// its address in the low 16 bits and the step's repeat entry in the upper 16 bits. For
        /// example, repeat 3 and address 0x0120 give 0x00030120. The walk ends at the normal-stop
        /// op, so calls after it are ignored.
        /// </summary>
        void setExeVector(BinOpList ops)
        {
            this.stepSeqList = new List<int>();

            int i = 0;
            foreach (BinOp op in ops)
            {
                if (op.ID == OpId.@MSC)
                {
                    // The first operand of a call op holds the target address and operand 1 holds
                    // the subroutine name; only names with the StpSub prefix count.
                    int iPtr = op.UVars[0].I;
                    string subName = op.UVars.GetString(1);
                    if (subName.StartsWith(stepSubName))
                    {
                        // The counter advances once per matched step call, so the Nth StpSub call
                        // found is paired with the Nth step's repeat entry. This relies on
                        // buildStepBlock calling the steps in index order.
                        int iRepeat = stepRepeatList[i++];
                        int iVal = (iRepeat << 16) | iPtr;
                        stepSeqList.Add(iVal);
                    }
                }
                else if (op.ID == OpId.SUB_NORMAL_STOP)
                {
                    break;
                }
            }

        }

        const string initName = "ProgInit";
        const string stepSubName = "StpSub";

        /// <summary>
        /// Emits the ProgInit subroutine: procedure id, an error-register reset, ProcIndex set to
        /// -1, the merge flag, then either DMA settings or transducer and hardware settings, a
        /// wake-up call, an optional default preload, and ZoneNum 0 before the return.
        /// </summary>
        void buildProgInit(BinOpList binOps, ref int seqNum, IProcedure proc, IGeometry geom, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample sample, ITartInstrument tartInstr)
        {
            bool bSimpleStep = ((tartInstr.ProcedureFactory as IProcedureFactoryEx).IsSimpleStepProcedure(proc));
            binOps.Add(ProgSub(OpId.@LDS, initName, seqNum++));
            binOps.Add(addSetGuid(ScriptRegDef.ProcID, proc.Id, ref seqNum));
            BinOp clearErrorOp = new BinOp(OpId.SET_STRING);
            clearErrorOp.IsTrace = base.TraceFlag;
            clearErrorOp.RegLength = 1;
            // Register 520 is written with a string rather than an int, so this op is built by
            // hand instead of with the addSet helpers.
            clearErrorOp.UVars[0].I = 520;	// Page6.ErrorCode
            clearErrorOp.UVars.SetString(1, "PageName");
            clearErrorOp.SeqRef = seqNum;
            clearErrorOp.SeqNum = seqNum++;
            binOps.Add(clearErrorOp);

            //clear index
            binOps.Add(addSetInt(ScriptRegDef.ProcIndex, -1, ref seqNum));

            // setup merge zone
            binOps.Add(addSetInt(ScriptRegDef.MergeZones, bMergeFlag ? 1 : 0, ref seqNum));
            // RSA Orange instruments take only the DMA settings, which differ for simple-step and
            // multi-step procedures. Every other type gets gap closure, OSP, zero timing,
            // normal-force mode and active option, in that order.
            if (tartInstr.InstrumentType == InstrumentType.AresG2RSAOrange)
            {
                if (bSimpleStep)
                    setDmaOptionSingleStep(proc, geom, binOps, tartInstr, ref seqNum);
                else
                    setDmaOptionMultiStep(proc, geom, binOps, tartInstr, ref seqNum);
                
            }
            else
            {
                gapClosureOptions(geom, binOps, tartInstr, ref seqNum);
                setOspOptions(binOps, tartInstr, geom, ref seqNum);
                creepZero(binOps, proc, ref seqNum);
                // Normal Force Transducer Mode
                setNormXducer(binOps, proc, geom.Type, ref seqNum);
                hardwareOptions(binOps, tartInstr, ref seqNum);
            }

            string wakeUpMethod;
            // RSA Orange uses utyWakeUpDma for simple-step and utyWakeUpMS for multi-step
            // procedures; every other type uses utyWakeUp.
            if (instrType == InstrumentType.AresG2RSAOrange)
                wakeUpMethod = bSimpleStep == true ? "utyWakeUpDma" : "utyWakeUpMS";
            else
                wakeUpMethod = "utyWakeUp";

            binOps.Add(ProgSub(OpId.@MSC, wakeUpMethod, seqNum++));

            // Set default preload stuff
            if (!bSimpleStep && proc.StepCount > 0) // the 2nd condition is to work around the problem when no valid geometry is selected and Run button is hit.
            {
                int stepNum = proc.StepCount;
                // The default preload is called unless an enabled wait-time delay comes before the
                // first enabled non-delay step. Disabled steps and other delays are passed over.
                // For example, [WaitUntil delay, oscillation] keeps bAssume true, while [WaitTime
                // delay, oscillation] clears it.
                bool bAssume = true;
                for (int i = 0; i < stepNum; i++)
                {
                    if (!proc.GetStepDisabledState(i))
                    {
                        IProcedure step = proc.GetStep(i);
                        if (step.ProcedureType == ProcedureType.Delay)
                        {
                            if (step.RampType == (int)DelayCntrlType.WaitTime)
                            {
                                bAssume = false;
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (bAssume)
                {
                    // setModBlock is called just before the default-preload routine, which on RSA
                    // Orange is utyDefPreDma and otherwise utyDefPre.
                    string defPres = instrType == InstrumentType.AresG2RSAOrange ? "utyDefPreDma" : "utyDefPre";
                    binOps.Add(ProgSub(OpId.@MSC, "setModBlock", seqNum++));
                    binOps.Add(ProgSub(OpId.@MSC, defPres, seqNum++));
                }

            }

            // set EOT to zone 0
            binOps.Add(addSetInt(ScriptRegDef.ZoneNum, 0, ref seqNum));
            binOps.Add(addVoidOp(OpId.@RTN, ref seqNum));

        }

        /// <summary>
        /// Appends the main block: it loads ProgMain, calls ProgInit, then VectorStep, then each
        /// StpSub subroutine in index order, then emits a normal stop and a return. The index order
        /// and the normal stop are what setExeVector depends on.
        /// </summary>
        void buildStepBlock(BinOpList binOps, IProcedure proc, ref int seqNum)
        {
            binOps.Add(ProgSub(OpId.LDM, mainName, seqNum++));
            
            binOps.Add(ProgSub(OpId.@MSC, initName, seqNum++));

            // run vector table
            binOps.Add(ProgSub(OpId.@MSC, vectorExeName, seqNum++));
            
            for (int i = 0; i < proc.StepCount; i++)
            {
                string subName = stepSubName + i.ToString("D3");
                binOps.Add(ProgSub(OpId.@MSC, subName, seqNum++));
            }
            // setExeVector stops scanning at this op.
            binOps.Add(addVoidOp(OpId.SUB_NORMAL_STOP, ref seqNum));
            binOps.Add(addVoidOp(OpId.@RTN, ref seqNum));
        }

        /// <summary>
        /// Fills in the jump target of each op that writes register 509, using addresses counted
        /// from BaseAddr by list position. The i-th such op receives the address of the (i+1)-th op
        /// that writes register 511, and the last one receives the address two before the list's
        /// end. For example, with BaseAddr 100, 511-writes at positions 3 and 20, and 35 ops, the
        /// targets become 120 and 133.
        /// </summary>
        void buildSkipSeqNum(BinOpList ops)
        {
            /* find the seq number for each step and set the 'then' clause by subtracting current from that last step number */
            int seqNum = BaseAddr;
            List<BinOp> ifOps = new List<BinOp>();
            List<int> iStepSkipList = new List<int>(); // the last one is for initSub
            foreach (BinOp op in ops)
            {
                if (op.ID == OpId.CONSOL_SET_VALUE)
                {
                    // The register sits in the low 16 bits of the first operand; the upper bits
                    // hold the value count, as built by regScalarSet.
                    int reg = op.UVars[0].I & 0xFFFF;
                    if (reg == 509)
                    {
                        ifOps.Add(op);
                    }
                    else if (reg == 511)
                    {
                        iStepSkipList.Add(seqNum);
                    }
                }
                seqNum++;
            }
            // This final entry is what the last step's op falls back on, since no later 511-write
            // exists for it.
            iStepSkipList.Add(seqNum - 2);
            for (int i = 0; i < ifOps.Count; i++)
            {
                BinOp op = ifOps[i];
                // Entry i+1 is used because entry 0 belongs to the first step itself; if-ops and
                // 511-writes are assumed to occur once per step.
                op.UVars[1].I = iStepSkipList[i + 1];
            }
        }

        #region external methods

        /// <summary>
        /// Values are written as integers into the ProcedureCondMode scalar, so their order (None
        /// 0, Time 1, OscData 2, TransData 3, OscNoData 4) is part of that stored value.
        /// </summary>
        enum CondMode
        {
            None,
            Time,
            OscData,
            TransData,
            OscNoData
        }

#endregion

#region build parameter block
        /// <summary>
        /// Builds one step's parameter subroutine: a type-2 header op with the scalar count and
        /// step id, then a type-1 marker plus a value op for each tool scalar, then the termination
        /// settings, a type-3 trailer and a return. Sequence numbers restart at 0 because the block
        /// is a separate record.
        /// </summary>
        BinOpList buildParamBlock(IProcedure p, IVMTFile vmt, int iZone, out string subName)
        {
            BinOpList ops = new BinOpList();
            int seqNum = 0;

            // The name combines the tool name and the step index, e.g. a tool named T at step 3
            // gives "T.3".
            subName = string.Format("{0}.{1}", vmt.ToolName, iZone);

            ops.AddRange(ProgSubMulti(OpId.@LDS, subName, seqNum++));

            // set procedure ID and VMT log type
            BinOp setOp = new BinOp(OpId.CONSOL_SET_MIN_VALUES);

            setOp.RegLength = 1;
            // Header type 2; its count is the number of tool scalars, so it includes scalars whose
            // register lookup yields -1.
            setOp.UVars[0].I = 2;
            setOp.UVars[1].I = vmt.ProcScalars.Count;
            UVar.LoadGuid(p.Id, setOp.UVars, 2);
            setOp.SeqRef = seqNum;
            setOp.SeqNum = seqNum++;
            ops.Add(setOp);

            // Must run before the scalar loop so the arby manager has this step's index when the
            // scalar values are emitted.
            arbyMgr.SetArbyIndex(p);


            foreach (Scalar ss in vmt.ProcScalars)
            {
                // The step's value is copied into the tool file's own scalar object, so the tool
                // file keeps the value of the last step that used it. A scalar the step lacks
                // keeps whatever value it already held.
                Scalar scPrc = p.ScalarPool[ss.Id];
                if (scPrc != null)
                {
                    ss.CopyFrom(scPrc);
                }
                // A register of -1 still gets the type-1 marker, but regScalarSet turns its value
                // into a NOP.
                int iReg = vmt.RegScalar(ss.Id);
                setOp = new BinOp(OpId.CONSOL_SET_MIN_VALUES);

                setOp.RegLength = 1;
                setOp.UVars[0].I = 1;		// VMT scalar type 1: writeable
                setOp.UVars[1].I = iReg;
                UVar.LoadGuid(ss.Id, setOp.UVars, 2);
                setOp.SeqRef = seqNum;
                setOp.SeqNum = seqNum++;
                ops.Add(setOp);

                setOp = regScalarSet(ss, iReg, seqNum++);

                // Ops longer than one block are split into several ops by BinOpList.SplitBigOp
                // before being added.
                if (setOp.RegLength > 1)
                {
                    IBinOpList bigOps = BinOpList.SplitBigOp(setOp);
                    ops.AddRange(bigOps);
                }
                else
                {
                    ops.Add(setOp);
                }

            }

            setStepTermination(ops, ref seqNum, p, vmt);

            // add termination
            setOp = new BinOp(OpId.CONSOL_SET_MIN_VALUES);

            setOp.RegLength = 1;
            setOp.UVars[0].I = 3;		// VMT scalar type 3: termination
            setOp.UVars[1].I = vmt.ProcScalars.Count;
            UVar.LoadGuid(p.Id, setOp.UVars, 2);
            setOp.SeqRef = seqNum;
            setOp.SeqNum = seqNum++;
            ops.Add(setOp);

            // add return
            setOp = new BinOp(OpId.@RTN);
            setOp.IsTrace = base.TraceFlag;
            setOp.SeqRef = seqNum;
            setOp.SeqNum = seqNum++;
            ops.Add(setOp);

            return ops;
        }

        /// <summary>
        /// Convert a scalar to binOp
        /// </summary>
        /// <param name="s">Scalar</param>
        /// <param name="reg">scalar register</param>
        /// <param name="seqNum"></param>
        /// <returns>binOp</returns>
        BinOp regScalarSet(Scalar s, int reg, int seqNum)
        {
            int iLen = s.Count;
            BinOp op = null;

            if (reg == -1)
            {
                // Returned before the sequence numbers are set, so this NOP keeps its default
                // numbering.
                return new BinOp(OpId.NOP);
            }
            switch (s.StorageType)
            {
                case ValueStorageType.Single:
                    op = new BinOp(OpId.SET_FLOAT);
                    op.RegLength = iLen / 8 + 1;
                    // Example: 3 floats for register 200 give 0x03000000 + 200 and RegLength 3/8 +
                    // 1 = 1.
                    op.UVars[0].I = (iLen << 24) + reg;
                    for (int i = 0; i < iLen; i++) op.UVars[1 + i].F = (float)s.GetDouble(i);
                    break;

                case ValueStorageType.Int32:
                    op = new BinOp(OpId.CONSOL_SET_VALUE);
                    op.RegLength = iLen / 8 + 1;
                    op.UVars[0].I = (iLen << 24) + reg;
                    for (int i = 0; i < iLen; i++) op.UVars[1 + i].I = s.GetInt(i);
                    break;

                case ValueStorageType.Double:
                    op = new BinOp(OpId.SET_DBL_REGS);
                    // Each double fills two operands after one padding operand. Three doubles need
                    // RegLength (2*4)/8 + 1 = 2, and the values start at operand 2.
                    op.RegLength = (2 * (iLen + 1)) / 8 + 1;
                    op.UVars[0].I = (iLen << 24) + reg;
                    op.UVars[1].I = 0; // skip 1 slot for a 16 operand.
                    for (int i = 0; i < iLen; i++)
                    {
                        Arg a = new Arg(s.GetDouble(i));
                        a.SetDblUVar(op.UVars[2 + 2 * i], op.UVars[3 + 2 * i]);
                    }
                    break;

                // Byte scalars are read with GetInt and sent exactly like Int32 scalars.
                case ValueStorageType.Byte:
                    op = new BinOp(OpId.CONSOL_SET_VALUE);
                    op.RegLength = iLen / 8 + 1;
                    op.UVars[0].I = (iLen << 24) + reg;
                    for (int i = 0; i < iLen; i++) op.UVars[1 + i].I = s.GetInt(i);
                    break;

                case ValueStorageType.String:
                    op = new BinOp(OpId.SET_STRING);
                    string s1 = s.GetString();
                    // The string's length plus a terminator is counted in two-byte units and
                    // converted to int words plus one header word: "abc" gives 1 + 8/4 = 3 words,
                    // so RegLength is 1.
                    int stringLeng = 1 + (s1.Length + 1) * 2 / sizeof(int);
                    op.RegLength = (stringLeng) / 8 + 1;
                    op.UVars[0].I = reg;
                    op.UVars.SetString(1, s1);
                    break;

                default:
                    op = new BinOp(OpId.NOP);
                    break;
            }

            op.SeqNum = op.SeqRef = seqNum;

            return op;
        }
        #endregion

        /// <summary>
        /// Writes the normal-force and torque transducer modes. Both stay 0 unless the instrument
        /// is AresG2 and the procedure has steps. The first enabled non-delay step then sets the
        /// normal mode to 1 or 2 and the torque mode to 1, and the second pass below can clear
        /// them.
        /// </summary>
        private void setNormXducer(BinOpList binOps, IProcedure proc, GeometryType geomType, ref int seqNum)
        {
            int nMode = 0;
            int nTqRef = 0;

            if (proc.StepCount > 0 && (instrType == InstrumentType.AresG2))
            {
                int numSteps = proc.StepCount;
                for (int i = 0; i < numSteps; i++)
                {
                    if (proc.GetStepDisabledState(i)) continue;

                    IProcedure step = proc.GetStep(i);

                    if (step.ProcedureType != ProcedureType.Delay)
                    {
                        // GetFRTMode decides between mode 1 (true) and mode 2 (false) for this
                        // step type, ramp type and geometry.
                        nMode = AresTartTest.GetFRTMode(step.ProcedureType, step.RampType, geomType) ? 1 : 2;
                        nTqRef = 1;
                        break;
                    }
                }

                // The second pass overrides the first. If an enabled wait-time delay comes before
                // the first enabled measuring step and that delay has no manage-mode scalar or
                // a nonzero one, both modes are cleared to 0.
                for (int i = 0; i < numSteps; i++)
                {
                    if (proc.GetStepDisabledState(i)) continue;

                    IProcedure step = proc.GetStep(i);

                    if (step.ProcedureType == ProcedureType.Delay)
                    {
                        if (step.RampType == (int)DelayCntrlType.WaitTime)
                        {
                            Scalar sc = ((IHasScalars)step).ScalarPool[TartScalarIds.ProcedureManageXducerMode];
                            bool bForceMode = sc == null ? true : (sc.GetInt() == 0 ? false : true);
                            if (bForceMode)
                            {
                                nMode = 0;
                                nTqRef = 0;
                                break;
                            }
                        }
                    }
                    else
                    {
                        nMode = AresTartTest.GetFRTMode(step.ProcedureType, step.RampType, geomType) ? 1 : 2;
                        nTqRef = 1;
                        break;
                    }
                }
            }

            binOps.Add(addSetInt(ScriptRegDef.NormFRTMode, nMode, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.TqFRTMode, nTqRef, ref seqNum));
        }

        /// <summary>
        /// Sends the instrument's ActiveOptionID scalar, or 0 when the scalar is absent.
        /// </summary>
        private void hardwareOptions(BinOpList binOps, ITartInstrument tartInstr, ref int seqNum)
        {
            int iActiveOptionID = tartInstr.GeneralScalars.Bucket.Contains(TartScalarIds.ActiveOptionID) ? (tartInstr.GeneralScalars.Bucket[TartScalarIds.ActiveOptionID]).GetInt() : 0;
            binOps.Add(addSetInt(ScriptRegDef.ActOptID, iActiveOptionID, ref seqNum));
        }

        /// <summary>
        /// Writes the OSP flag and angle; they stay 0 and 0.0 unless the instrument is AresG2, the
        /// geometry is an OSP DMA geometry and the EnableOSPFlag scalar is true. It returns false
        /// only for an OSP geometry without that flag, and the registers are still written with
        /// zeros in that case.
        /// </summary>
        private bool setOspOptions(BinOpList binOps, ITartInstrument tartInstr, IGeometry geom, ref int seqNum)
        {
            bool bRV = true;

            int ospDMA = 0;
            double ospAngle = 0.0;

            if (tartInstr.InstrumentType == InstrumentType.AresG2)
            {
                bool tensionAnalysis = tartInstr.GeneralScalars.Bucket.Contains(TartScalarIds.EnableOSPFlag) ? (tartInstr.GeneralScalars.Bucket[TartScalarIds.EnableOSPFlag]).GetBool() : false;

                if (GeometryAresG2Helper.IsOspDMA(geom))
                {
                    if (tensionAnalysis)
                    {
                        ospAngle = GeometryAresG2Helper.OrientationAngle(geom);
                        ospDMA = 1;
                    }
                    else bRV = false;		// return false if the para-plate is on by the analysis is not enabled
                }
            }

            binOps.Add(addSetInt(ScriptRegDef.OspDMAFlag, ospDMA, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.OspAngle, ospAngle, ref seqNum));
            return bRV;
        }

        private void gapClosureOptions(IGeometry geom, BinOpList binOps, ITartInstrument tartInstr, ref int seqNum)
        {
            // StageControl must be an AresG2StageCntrl, or the cast throws. Only int and double
            // values are emitted; entries of any other type are skipped.
            Dictionary<ScriptRegDef, object> closureSettings = ((AresG2StageCntrl)tartInstr.StageControl).GetInstrumentClosure(geom);

            foreach (ScriptRegDef reg in closureSettings.Keys)
            {
                object val = closureSettings[reg];
                if (val is int) binOps.Add(addSetInt(reg, (int)val, ref seqNum));
                else if (val is Double) binOps.Add(addSetDbl(reg, (double)val, ref seqNum));
            }
        }

        /// <summary>
        /// Sets the zero-timing bits and acquisition filter for every instrument except RSA Orange.
        /// The filter becomes 2 when an enabled temperature ramp with ramp type 1 exists, otherwise
        /// 1. The zero bits are 0x30 when the header step is a temperature ramp or strain
        /// oscillation, otherwise 0x10.
        /// </summary>
        private void creepZero(BinOpList binOps, IProcedure proc, ref int seqNum)
        {
            if (instrType != InstrumentType.AresG2RSAOrange)
            {
                int filterSetting = 1;
                // OscillationFrequency doubles as the not-yet-set marker. A first non-delay step
                // of that type therefore leaves the header open, and a later non-delay step can
                // still replace it.
                ProcedureType header = ProcedureType.OscillationFrequency; // Initialize 
                if (proc.StepCount > 0)
                {
                    int stepNum = proc.StepCount;
                    for (int i = 0; i < stepNum; i++)
                    {
                        if (!proc.GetStepDisabledState(i))
                        {
                            IProcedure step = proc.GetStep(i);
                            if (step.ProcedureType != ProcedureType.Delay && header == ProcedureType.OscillationFrequency)
                            {
                                header = step.ProcedureType;
                            }

                            if (step.ProcedureType == ProcedureType.TemperatureRamp)
                            {
                                if (step.RampType == 1) // Ramp
                                {
                                    filterSetting = 2;
                                    // The loop ends at the first ramp, so only steps up to and
                                    // including it can set the header. For [delay, temperature
                                    // ramp type 1], the header is TemperatureRamp, the filter is 2
                                    // and the bits are 0x30.
                                    break;
                                }
                            }
                        }
                    }
                }
                int zeroTimeBits;
                switch (header)
                {
                    case ProcedureType.TemperatureRamp:
                    case ProcedureType.OscillationStrain:
                        zeroTimeBits = 0x30;
                        break;
                    default:
                        zeroTimeBits = 0x10;
                        break;
                }
                binOps.Add(addSetInt(ScriptRegDef.ZeroTimeBits, zeroTimeBits, ref seqNum));
                binOps.Add(addSetInt(ScriptRegDef.AcqFilter, filterSetting, ref seqNum));
            }
        }
#region Handling Pre-Loaded Creep Procedures
        // Creep Preload Handling Procedures

        int creepPreTestIndex;
        /// <summary>
        /// Filled with one entry per Run-mode wait-until delay in step order; the index counts how
        /// many entries NextCreepPreTestFile has handed out. Both are reset at the start of each
        /// build.
        /// </summary>
        List<string> creepPreTestFileNames;
        /// <summary>
        /// Determines what to do with the creep pretest specified in the method.
        /// Will either set up the creepPreTestFileToSave or fill in the PID and
        /// do nothing else.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="tartInstr"></param>
        /// <returns></returns>
        private bool handleCreepPretest(IProcedure p, ITartInstrument tartInstr)
        {
            // Run mode queues a file name and succeeds. Load mode succeeds only when the file
            // loads, matches the instrument type and is in state OkCalc or OkSend. Any other mode,
            // a file that fails to load, or any other state returns false.
            bool retVal = false;

            CreepMode mode = (CreepMode)(int)((SuperValue)p.ScalarPool[(TartScalarIds.ProcedureCreepPreTestMode)]).GetInt();
            if (mode == CreepMode.Run)
            {
                // The save path is queued only when saving is switched on; otherwise an empty name
                // is queued, so the queue still holds one entry per Run-mode step.
                string fileName = ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureSaveCreepFile]).GetBool() ?
                                  ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureCreepFileSavePath]).GetString() : "";
                addCreepPretest(fileName);
                retVal = true;
            }
            else if (mode == CreepMode.Load)
            {
                string fileName = ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureCreepFilePath]).GetString();
                CreepPreTest file = CreepPreTest.Load(fileName);
                if (file != null)
                {
                    // A file saved on another instrument type is reported to the user as a
                    // warning, and the step fails.
                    if (file.InstrType != tartInstr.InstrumentType)
                    {
                        tartInstr.TartUI.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                                                TartInstrError.CreepPIDFailed,
                                                CalroVex.Rheology.ARES.InstrumentAresG2.Properties.Resources.CreepPreTestInstrumentMismatch);
                        return false;
                    }
                    else if (file.State == CreepPreTestState.OkCalc ||
                             file.State == CreepPreTestState.OkSend)
                    {
                        // The loaded values are written into the step's PID and filter scalars; kn
                        // is KoTau times the geometry stiffness, e.g. 0.5 and 200 give 100.
                        double kn = file.KoTau * file.GeomStiffness;
                        (p.ScalarPool[TartScalarIds.ProcedureMotPid1in] as SuperValue).SetNumericValue(file.KiTau);
                        (p.ScalarPool[TartScalarIds.ProcedureMotPid1kn] as SuperValue).SetNumericValue(kn);
                        (p.ScalarPool[TartScalarIds.ProcedureGeomStiffness] as SuperValue).SetNumericValue(file.GeomStiffness);
                        (p.ScalarPool[TartScalarIds.ProcedureCreepTqFilter] as SuperValue).SetValue(file.TqFilter);
                        retVal = true;
                    }
                }
            }
            return retVal;
        }

        private void clearCreepPretest()
        {
            creepPreTestFileNames = new List<string>();
            creepPreTestIndex = 0;
        }

        private void addCreepPretest(string fileName)
        {
            creepPreTestFileNames.Add(fileName);
        }

        /// <summary>
        /// Returns queued creep file names one per read, in step order, and null once they are
        /// exhausted or before the first build. Each read advances the index, so a name cannot be
        /// read twice within one build.
        /// </summary>
        public string NextCreepPreTestFile
        {
            get
            {
                string retVal = null;

                if (creepPreTestFileNames == null) return null;
                else if (creepPreTestFileNames.Count <= creepPreTestIndex) return null;

                retVal = creepPreTestFileNames[creepPreTestIndex++];
                return retVal;
            }
        }
        #endregion
#region Handling Flow Ramp with Shear Sign
        /// <summary>
        /// Determine if we have Flow Ramps specified properly - this only
        /// applies for ramps, other flow types are not problematic
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool handleFlowRampSign(IProcedure p, ITartInstrument tartInstr)
        {
            // Passes every step whose sampling type is not a ramp. For ramps, it fails with a user
            // warning when the initial and final shear rates have opposite signs.
            bool ret = true;

            bool samplingFlow = ((SuperValue)p.ScalarPool[RheologyScalarIds.ProcedureSamplingType]).GetInt() == (int)FlowDefs.Ramp;
            if (samplingFlow)
            {
                double start = ((SuperValue)p.ScalarPool[RheologyScalarIds.ProcedureInitialShearRate]).GetNumericValue();
                double end = ((SuperValue)p.ScalarPool[RheologyScalarIds.ProcedureFinalShearRate]).GetNumericValue();
                // Example: -10 and 100 give -1000, which fails. A zero at either end gives a
                // product of 0 and passes.
                if (start * end < 0)
                {
                    tartInstr.TartUI.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, TartInstrError.ShearRateSignMismatch);
                    ret = false;
                }
            }

            return ret;
        }
#endregion

#region DMA & Multi-Step DMA Step Support
        /// <summary>
        /// Derives multi-step DMA settings: the preload comes from step 0, the test type, preload
        /// flag and zero mode come from the first enabled non-delay step after step 0, and humidity
        /// is on when any enabled later step waits for humidity. Every delay step also gets its
        /// conditioning mode here. Registers that the single-step path leaves out are written too:
        /// condition reset, idle mode and the end-of-test settings.
        /// </summary>
        private void setDmaOptionMultiStep(IProcedure proc, IGeometry geom, BinOpList binOps, ITartInstrument tartInstr, ref int seqNum)
        {
            double fPreload = .0; // preload value
            int iPreloadDir = 1;  // DMAClampDefault.DefaultDirection = 1;
            int iForceDir = 1;
            int iPreloadFlag = 0;
            bool bInheritTemperature = true;
            bool bInherCurrTemp = false;
            double dbInherTemperature = 40.0;
            double initSoakTime = .0;
            // MS only
            bool bHumidityOn = false;
            double dbHumidityCmd = .0;
            int iZeroMode = 0;
            AcqZeroType zeroFlag = AcqZeroType.Standard;
            AresTestID eAresTestID = AresTestID.Unknown;
            bool bSkipTempEq = false;
            int msTempEqType = 0;

            bool bIdleSampleBeforeOsc = false;
            double dbIdleSampPts = 1.0;

            // Step 0 is read without a count check, so the procedure needs at least one step.
            IProcedure p0 = proc.GetStep(0);

            // A preload is taken only when step 0 is a wait for a tension-torque command; the
            // commanded force is scaled by 101.9716213.
            if (p0.ProcedureType == ProcedureType.Delay
                && p0.RampType == (int)WaitForInstrCntrlType.WaitForTensionTorqueCommand)
                fPreload = 101.9716213 * ScriptLinkerBase.ProcDouble(p0, RheologyScalarIds.ProcedureAutoTensionCommandedForce);

            // Make sure we set the humidity flag if there are any 'humidity' steps
            for (int i = 1; i < proc.StepCount; i++)
            {
                if (proc.GetStepDisabledState(i)) continue;

                IProcedure p = proc.GetStep(i);
                if (p.ProcedureType == ProcedureType.Delay
                    && p.RampType == (int)WaitForInstrCntrlType.WaitForHumiditySetPoint)
                {
                    bHumidityOn = true;
                }
            }

            // Only the first enabled non-delay step from index 1 on is used, because the loop
            // breaks after it. With none, the test type stays Unknown and the preload flag stays
            // 0.
            for (int i = 1; i < proc.StepCount; i++)
            {
                if (proc.GetStepDisabledState(i)) continue;

                IProcedure p = proc.GetStep(i);

                if (p.ProcedureType != ProcedureType.Delay)
                {
                    eAresTestID = AresTartTest.GetDMATestID(p.ProcedureType, p.RampType);

                    // An oscillation-time step with a mask-mode scalar sets the preload flag only
                    // when masking is on; any other step type, or one lacking that scalar, always
                    // sets it.
                    if (p.ProcedureType == ProcedureType.OscillationTime
                        && (ScriptLinkerBase.bProcHasScalar(p, RheologyScalarIds.ProcedureAutoTensionMaskMode)))
                    {
                        bool maskForce = ((SuperValue)((IHasScalars)p).ScalarPool.MainBucket[RheologyScalarIds.ProcedureAutoTensionMaskMode]).GetBool();
                        if (maskForce)
                            iPreloadFlag = 1;
                    }
                    else
                        iPreloadFlag = 1;

                    if (p.ProcedureType != ProcedureType.OscillationTime)
                    {
                        if (ScriptLinkerBase.bProcHasScalar(p, TartScalarIds.ProcedureDMAAcqZeroMode))
                            iZeroMode = ScriptLinkerBase.ProcInt(p, TartScalarIds.ProcedureDMAAcqZeroMode);
                    }
                    else
                    {
                        if (ScriptLinkerBase.bProcHasScalar(p, TartScalarIds.ProcedureOscCorrMode))
                            iZeroMode = ScriptLinkerBase.ProcInt(p, TartScalarIds.ProcedureOscCorrMode);
                    }

                    // Zero mode 1 maps to Fast and 2 to Enhanced; any other value keeps Standard.
                    if (iZeroMode == 1) zeroFlag = AcqZeroType.Fast;
                    else if (iZeroMode == 2) zeroFlag = AcqZeroType.Enhanced;

                    bSkipTempEq = false;
                    break;
                }
            }

            //init the conditioning mode
            bool bSamplingOn = false;
            // Disabled delay steps are included here. bSamplingOn carries from one delay to the
            // next in step order, so a delay without its own SampleOn scalar inherits the previous
            // delay's setting.
            for (int i = 0; i < proc.StepCount; i++)
            {
                IProcedure p = proc.GetStep(i);
                if (p.ProcedureType == ProcedureType.Delay)
                {
                    setConditioningMode(proc, i, ref bSamplingOn);
                }
            }


            // For DMA clamps, the preload direction comes from the clamp's gap direction, and the
            // force direction is -1 for push clamps and 1 otherwise.
            if ((geom is IDmaClamp))
            {
                iPreloadDir = DMAClampHelpers.GapDirection(geom as IDmaClamp);
                iForceDir = (geom as IDmaClamp).PreloadDir == Preload.Push ? -1 : 1;
            }

            // Measure to Start Transition
            handleMeasureToStartTransition(tartInstr, binOps, ref seqNum);

            // The measure-to-start flag has already been written by the call above, before the
            // test type.
            binOps.Add(addSetInt(ScriptRegDef.TestType, (int)eAresTestID, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MultiStepFlag, 1, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MSTempEqFlag, 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MSTempEqType, msTempEqType, ref seqNum));

            binOps.Add(addSetDbl(ScriptRegDef.PreLoad, fPreload, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.PreLoadDir, iPreloadDir, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.PreLoadFlag, iPreloadFlag, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.ForceDir, iForceDir, ref seqNum));

            binOps.Add(addSetInt(ScriptRegDef.InheritFlag, bInheritTemperature ? 1 : 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.InherCurrTemp, bInherCurrTemp ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.ZeroTemp, dbInherTemperature, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.InitSoakTime, initSoakTime, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.CondResetFlag, 0, ref seqNum)); //default
            binOps.Add(addSetInt(ScriptRegDef.CondIdleMode, 0, ref seqNum));  //default

            binOps.Add(addSetDbl(ScriptRegDef.ClampBuoy, dmaClampBuoyancy(geom), ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.OscSkipTempEq, bSkipTempEq ? 1 : 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.HumidityOn, bHumidityOn ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.HumidityCmd, dbHumidityCmd, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MSIdleSample, bIdleSampleBeforeOsc ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.MSIdlePtRate, dbIdleSampPts, ref seqNum));

            // Set the zero mode for the transducers
            binOps.Add(addSetInt(ScriptRegDef.ZeroTimeBits, (int)zeroFlag, ref seqNum));
            // The fixed end-of-test values are written last, after the zero bits.
            handleMultiStepEOT(binOps, ref seqNum);

        }

        /// <summary>
        /// Derives single-step DMA settings from step 0 alone: temperature, inheritance, soak time,
        /// preload, humidity and zero mode, with the soak time defaulting to 10 and the temperature
        /// to 40.
        /// </summary>
        private void setDmaOptionSingleStep(IProcedure proc, IGeometry geom, BinOpList binOps, ITartInstrument tartInstr, ref int seqNum)
        {
            double fPreload = .0; // preload value
            int iPreloadDir = 1;  // DMAClampDefault.DefaultDirection = 1;
            int iForceDir = 1;
            int iPreloadFlag = 0;
            bool bInheritTemperature = false;
            bool bInherCurrTemp = false;
            double dbInherTemperature = 40.0;
            double initSoakTime = 10.0;

            bool bIdleSampleBeforeOsc = false;
            double dbIdleSampPts = 1.0;

            IProcedure p0 = proc.GetStep(0);

            handleMeasureToStartTransition(tartInstr, binOps, ref seqNum);

            // The general temperature scalar wins over the zone-1 scalar; the same precedence
            // applies to the inherit flag below.
            if (ScriptLinkerBase.bProcHasScalar(p0, RheologyScalarIds.ProcedureTemperature))
                dbInherTemperature = ScriptLinkerBase.ProcDouble(p0, RheologyScalarIds.ProcedureTemperature);
            else if (ScriptLinkerBase.bProcHasScalar(p0, TartScalarIds.ProcedureTemperatureZ1))
                dbInherTemperature = ScriptLinkerBase.ProcDouble(p0, TartScalarIds.ProcedureTemperatureZ1);

            if (ScriptLinkerBase.bProcHasScalar(p0, RheologyScalarIds.ProcedureInheritTemperature))
                bInheritTemperature = ScriptLinkerBase.ProcBool(p0, RheologyScalarIds.ProcedureInheritTemperature);
            else if (ScriptLinkerBase.bProcHasScalar(p0, TartScalarIds.ProcedureInheritTemperatureZ1))
                bInheritTemperature = ScriptLinkerBase.ProcBool(p0, TartScalarIds.ProcedureInheritTemperatureZ1);

            if (ScriptLinkerBase.bProcHasScalar(p0, RheologyScalarIds.ProcedureEquilibrationTime))
                initSoakTime = ScriptLinkerBase.ProcDouble(p0, RheologyScalarIds.ProcedureEquilibrationTime);

            // Inheriting means holding the current temperature, so the soak time is forced to 0
            // even when an equilibration time was given.
            if (bInheritTemperature)
            {
                bInherCurrTemp = true;
                initSoakTime = 0.0;
            }

            // The preload is conditional only for an oscillation-time step that carries both the
            // mask-mode and commanded-force scalars. Every other case reads the commanded force,
            // scaled by 101.9716213, and sets the flag.
            if (p0.ProcedureType == ProcedureType.OscillationTime
                && ScriptLinkerBase.bProcHasScalar(p0, RheologyScalarIds.ProcedureAutoTensionMaskMode)
                && ScriptLinkerBase.bProcHasScalar(p0, RheologyScalarIds.ProcedureAutoTensionCommandedForce))
            {
                if (ScriptLinkerBase.ProcBool(p0, RheologyScalarIds.ProcedureAutoTensionMaskMode))
                {
                    fPreload = 101.9716213 * ScriptLinkerBase.ProcDouble(p0, RheologyScalarIds.ProcedureAutoTensionCommandedForce);
                    iPreloadFlag = 1;
                }
            }
            else
            {
                fPreload = 101.9716213 * ScriptLinkerBase.ProcDouble(p0, RheologyScalarIds.ProcedureAutoTensionCommandedForce);
                iPreloadFlag = 1;
            }

            if ((geom is IDmaClamp))
            {
                iPreloadDir = DMAClampHelpers.GapDirection(geom as IDmaClamp);
                iForceDir = (geom as IDmaClamp).PreloadDir == Preload.Push ? -1 : 1;
            }

            AresTestID eAresTestID = AresTartTest.GetDMATestID(p0.ProcedureType, p0.RampType);

            binOps.Add(addSetInt(ScriptRegDef.TestType, (int)eAresTestID, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MultiStepFlag, 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MSTempEqFlag, 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MSTempEqType, 0, ref seqNum));

            binOps.Add(addSetDbl(ScriptRegDef.PreLoad, fPreload, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.PreLoadDir, iPreloadDir, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.PreLoadFlag, iPreloadFlag, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.ForceDir, iForceDir, ref seqNum)); // defined in DMAClampDefault

            binOps.Add(addSetInt(ScriptRegDef.InheritFlag, bInheritTemperature ? 1 : 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.InherCurrTemp, bInherCurrTemp ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.ZeroTemp, dbInherTemperature, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.InitSoakTime, initSoakTime, ref seqNum));

            binOps.Add(addSetDbl(ScriptRegDef.ClampBuoy, dmaClampBuoyancy(geom), ref seqNum));
            // The skip flag is derived from the live sample temperature, so the same procedure can
            // produce different scripts at different moments.
            binOps.Add(addSetInt(ScriptRegDef.OscSkipTempEq, bSkipTempEquilibrationBeforeOscillation(tartInstr, p0.ProcedureType, bInheritTemperature, dbInherTemperature) ? 1 : 0, ref seqNum));

            bool bHumidityOn = false;
            double dbHumidityCmd = .0;
            // The humidity command is read only when the ShowHumidity scalar exists; otherwise
            // humidity stays off with command 0.
            if (ScriptLinkerBase.bProcHasScalar(p0, TartScalarIds.ProcedureShowHumidity))
            {
                bHumidityOn = ScriptLinkerBase.ProcBool(p0, TartScalarIds.ProcedureShowHumidity);
                dbHumidityCmd = ScriptLinkerBase.ProcDouble(p0, RheologyScalarIds.ProcedureHumidityCmd);
            }
            binOps.Add(addSetInt(ScriptRegDef.HumidityOn, bHumidityOn ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.HumidityCmd, dbHumidityCmd, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MSIdleSample, bIdleSampleBeforeOsc ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.MSIdlePtRate, dbIdleSampPts, ref seqNum));

            int iZeroMode = 0;
            AcqZeroType zeroFlag = AcqZeroType.Standard;
            if (p0.ProcedureType != ProcedureType.OscillationTime)
            {
                if (ScriptLinkerBase.bProcHasScalar(p0, TartScalarIds.ProcedureDMAAcqZeroMode))
                    iZeroMode = ScriptLinkerBase.ProcInt(p0, TartScalarIds.ProcedureDMAAcqZeroMode);
            }
            else
            {
                if (ScriptLinkerBase.bProcHasScalar(p0, TartScalarIds.ProcedureOscCorrMode))
                    iZeroMode = ScriptLinkerBase.ProcInt(p0, TartScalarIds.ProcedureOscCorrMode);
            }
            if (iZeroMode == 1) zeroFlag = AcqZeroType.Fast;
            else if (iZeroMode == 2) zeroFlag = AcqZeroType.Enhanced;

            // Set the zero mode for the transducers
            binOps.Add(addSetInt(ScriptRegDef.ZeroTimeBits, (int)zeroFlag, ref seqNum));
        }

        /// <summary>
        /// Only a DMA clamp of the three-point-bending type gets 5.0. Every other clamp type, clamp
        /// set or geometry gets 0.0.
        /// </summary>
        private double dmaClampBuoyancy(IGeometry geom)
        {
            double buoyancy = 0.0;
            if (geom is IDmaClamp)
            {
                IDmaClamp clamp = geom as IDmaClamp;
                if (clamp.GeomSet == SimpleStepGeomSet.DmaClamp)
                {
                    switch (clamp.GeomType)
                    {
                        case SimpleStepGeomType.DualCantilever:
                        case SimpleStepGeomType.SingleCantilever:
                            buoyancy = 0.0;
                            break;
                        case SimpleStepGeomType.ThreePointBending:
                            buoyancy = 5.0;
                            break;
                        case SimpleStepGeomType.Tension:
                            buoyancy = 0.0;
                            break;
                    }
                }
            }
            return buoyancy;
        }

        /// <summary>
        /// Skips only for a non-inheriting oscillation-time step whose commanded temperature is
        /// more than 2.0 away from the current sample temperature.
        /// </summary>
        private bool bSkipTempEquilibrationBeforeOscillation(ITartInstrument tartInstr, ProcedureType procType, bool bInherit, double tempCmd)
        {
            bool bSkip = false;
            if (!bInherit && procType == ProcedureType.OscillationTime)
            {
                // Example: command 40 with the sample at 37.5 gives 2.5 and skips; a difference of
                // exactly 2.0 does not.
                if (Math.Abs(tempCmd - tartInstr.TempControl.SampleTemp) > 2.0) bSkip = true;
            }
            return bSkip;
        }

        /// <summary>
        /// Multi-step procedures always get these fixed end-of-test values, regardless of the
        /// procedure's content.
        /// </summary>
        private void handleMultiStepEOT(BinOpList binOps, ref int seqNum)
        {
            binOps.Add(addSetInt(ScriptRegDef.ipEOTClampMode, 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.ipEOTGCAAutoFill, 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.dpGCALn2FillLevel, 0.0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.ipEOTTempMode, 2, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.dpEOTTemperature, 30.0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.ipEOTPurge, 1, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.ipEOTAutoEndModulus, 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.dpEOTEndModulusBelow, 0.0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.dpEOTEndModulusAbove, 0.0, ref seqNum));
        }

        private void handleMeasureToStartTransition(ITartInstrument tartInstr, BinOpList binOps, ref int seqNum)
        {
            // The instrument must be an AresG2Instrument, or the as-cast yields null and this line
            // throws.
            bool bMeasStart = (tartInstr as AresG2Instrument).DMAControl.DMAManual.MeasureOscStartFlag;
            binOps.Add(addSetInt(ScriptRegDef.MeasStart, bMeasStart ? 1 : 0, ref seqNum));
        }

        /// <summary>
        /// Chooses the conditioning mode for the delay step at iStart and writes it into the step's
        /// CondMode scalar when that scalar exists. A motor-off setting gives Time. Otherwise the
        /// first relevant enabled step after it, and failing that the nearest relevant one before
        /// it, decides between oscillation and transient modes, depending on whether sampling is
        /// on. For data modes, selected scalars are copied from that step.
        /// </summary>
        private void setConditioningMode(IProcedure proc, int iStart, ref bool bSamplingOn)
        {
            IProcedure delayStep = proc.GetStep(iStart);
            CondMode oscMode = CondMode.None;
            int oscStep = -1;

            //if sampleOn flag exists, just follow the flag.
            //  we need to update the default flag only for the previous osc step, if any
            //  otherwise, just update the default flag for later use
            if (ScriptLinkerBase.bProcHasScalar(delayStep, TartScalarIds.ProcedureSampleOn))
            {
                // When the scalar is absent, the value passed in from the previous delay step is
                // kept.
                bSamplingOn = ScriptLinkerBase.ProcBool(delayStep, TartScalarIds.ProcedureSampleOn);
            }



            //init as "time:
            if (isMotorOff(proc, iStart)) oscMode = CondMode.Time;

            // look up for the next relevant step if any
            if (oscMode == CondMode.None)
            {
                // Delay steps that are not conditioning soaks are passed over. A conditioning soak
                // or any other non-oscillation step gives TransData or Time, and an
                // oscillation-time step gives OscData or OscNoData.
                for (int i = iStart + 1; i < proc.StepCount; i++)
                {
                    if (proc.GetStepDisabledState(i)) continue;

                    IProcedure step = proc.GetStep(i);
                    ProcedureType stepType = step.ProcedureType;

                    //skip non-supported step types
                    if (stepType == ProcedureType.Delay)
                        if (!checkConditioningStep(step)) continue;

                    //see what's the ProcedureType

                    if (stepType == ProcedureType.OscillationTime)
                        oscMode = bSamplingOn ? CondMode.OscData : CondMode.OscNoData;
                    else
                        oscMode = bSamplingOn ? CondMode.TransData : CondMode.Time;

                    oscStep = i;
                    break;
                }
            }
            //if still not found, then look up for the previous relevant step
            if (oscMode == CondMode.None)
            {
                // The backward search accepts a conditioning soak or any non-delay step and
                // ignores other delays. With nothing found either way, None (0) is written.
                for (int i = iStart - 1; i >= 0; i--)
                {
                    if (proc.GetStepDisabledState(i)) continue;

                    IProcedure step = proc.GetStep(i);
                    ProcedureType stepType = step.ProcedureType;

                    if (stepType == ProcedureType.Delay)
                    {
                        if (checkConditioningStep(step))
                        {
                            oscMode = bSamplingOn ? CondMode.TransData : CondMode.Time;
                            oscStep = i;
                            break;
                        }
                    }
                    else
                    {
                        if (stepType == ProcedureType.OscillationTime)
                            oscMode = bSamplingOn ? CondMode.OscData : CondMode.OscNoData;
                        else
                            oscMode = bSamplingOn ? CondMode.TransData : CondMode.Time;

                        oscStep = i;
                        break;
                    }
                }
            }

            //find out the related step (osc or transient osc) and copy the common params
            //from the related step as default values
            if (oscMode != CondMode.None && oscMode != CondMode.Time)
            {
                // Only scalars present in the related step's main bucket and listed in
                // conditioningDataIds are copied into the delay step.
                IProcedure oscStepObj = proc.GetStep(oscStep);
                foreach (Scalar s in ((IHasScalars)oscStepObj).ScalarPool.MainBucket)
                {
                    if (conditioningDataIds.Contains(s.Id))
                        CopyStepScalar(delayStep, oscStepObj, s.Id);
                }
            }

            //set condMode in both cases
            if (((IHasScalars)delayStep).ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureCondMode))
                ((SuperValue)(((IHasScalars)delayStep).ScalarPool.MainBucket[TartScalarIds.ProcedureCondMode])).SetValue((int)oscMode);
        }

        bool checkConditioningStep(IProcedure step)
        {
            // True only for the two soak-until-oscillation-deactivated ramp types.
            ConditioningCntrlType ctype = (ConditioningCntrlType)(step.RampType);
            return (ctype == ConditioningCntrlType.SoakUntilOscillationDeactivated
                 || ctype == ConditioningCntrlType.SoakUntilOscillationDeactivatedOrFlowDisabled);
        }

        //return if the delayStep is followed by a "Idle" motor-off step
        private bool isMotorOff(IProcedure proc, int stepIndex)
        {
            // Walks backward from the step itself, including disabled steps. The first
            // set-DMA-control-mode delay that carries a motor-mode scalar decides (mode 1 means
            // true). Other delays are passed over, and reaching a non-delay step or the start of
            // the list gives false.
            bool bRet = false;
            for (int i = stepIndex; i >= 0; i--)
            {
                IProcedure prouStep = proc.GetStep(i);

                if (prouStep.ProcedureType == ProcedureType.Delay)
                {
                    if (prouStep.RampType == (int)WaitForInstrCntrlType.SetDMAControlMode)
                    {
                        if (ScriptLinkerBase.bProcHasScalar(prouStep, TartScalarIds.ProcedureDMAMotorMode))
                            return (ScriptLinkerBase.ProcInt(prouStep, TartScalarIds.ProcedureDMAMotorMode) == 1);
                    }
                    else continue;
                }
                else
                    return false;
            }
            return bRet;
        }



        /// <summary>
        /// Returns the list of VMT files.
        /// </summary>
        public List<IVMTFile> VMTFiles
        {
            get
            {
                // Returns the base class's list object itself, so changes made by callers affect
                // this linker.
                return this.vmtFiles;
            }
        }

        #endregion
    }
}
