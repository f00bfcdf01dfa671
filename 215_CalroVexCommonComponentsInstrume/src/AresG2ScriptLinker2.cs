/*
 * Turns a multi-step instrument procedure into a list of binary script operations for the
 * instrument's script engine, and records how often each step runs. BuildProcScript clears the
 * per-build state (arby indices, errors, the creep pretest queue and the repeat list). It then
 * emits an init sub, a parameter block and a step sub for each step, and an entry block that calls
 * the init, the vector executor and every step sub. Parameter blocks and the step list are added
 * as temporary records so that BuildProgMain can link them. The records are flushed after linking,
 * and setExeVector then packs each step's sequence number with its repeat count. The init sub
 * carries instrument options: gap closure, OSP, zero time and transducer modes on non-DMA
 * instruments, or preload, temperature, conditioning and end-of-test registers on DMA. The creep
 * pretest files queued during the build are read back afterwards, in order, through
 * NextCreepPreTestFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Flee.PublicTypes;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.ISLCode;
using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Vmb.ToolFactory;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Temporary storage for linker. Ultimately this need 2 things 1) an ISL Code executor and 2) a hierarchy of operations (subs)
    /// </summary>
    internal sealed class AresG2ScriptLinker2 : ScriptLinkerBase, IScriptLinker
    {
        // temperature modes
        private const int              tempEquil = 0;
        private const int              tempPrompt = 1;
        private const int              tempJump = 2;

        private ISuperTartDB           superTart;
        /// <summary>
        /// Starts each build from the sample's merge-zones scalar and is the value the init sub
        /// writes, because the init sub is built before any step; a step that carries its own
        /// merge-similar scalar overwrites it for itself and later steps.
        /// </summary>
        private bool                   bMergeFlag;

        /// <summary>
        /// Label of the entry sub that buildStepBlock emits and that BuildProgMain is asked to link
        /// from.
        /// </summary>
        private const string           mainName = "ProgMain";
        private const string           vectorExeName = "VectorStep";
        private const string           initName = "ProgInit";
        /// <summary>
        /// Step subs are named with this prefix plus a three-digit index (step 7 becomes
        /// "StpSub007"); setExeVector finds the step calls by this prefix alone.
        /// </summary>
        private const string           stepSubName = "StpSub";

        /// <summary>
        /// Filled by setExeVector after a successful build: one packed word per step call, holding
        /// the repeat count in the high bits and the sequence number in the low 16 bits.
        /// </summary>
        private List<int>              stepSeqList;
        /// <summary>
        /// One entry per emitted step in step order: 0 for a disabled step, otherwise the number of
        /// runs (repeat count plus one when repeat is on, else 1).
        /// </summary>
        private List<int>              stepRepeatList;
        /// <summary>
        /// Save paths queued by creep pretest steps in Run mode, handed out one at a time by
        /// NextCreepPreTestFile using creepPreTestIndex as the read cursor.
        /// </summary>
        private List<string>           creepPreTestFileNames;
        private int                    creepPreTestIndex;

        private readonly List<string>  errorStrings = new List<string>();
        /// <summary>
        /// Flushed at the start of each build and given each step's procedure in buildParamBlock.
        /// </summary>
        private readonly ArbySetMgr    arbyMgr = new ArbySetMgr();
 
        /// <summary>
        /// Address at which the linked main block starts; buildSkipSeqNum numbers progMain ops from
        /// here, and BuildProgMain is given the same value.
        /// </summary>
        private int                    baseAddr = 100;
        /// <summary>
        /// Scalars that setConditioningMode copies from the neighbouring measuring step into a
        /// conditioning delay step when that delay step collects data, so it runs with the same
        /// oscillation or sampling settings.
        /// </summary>
        private List<Guid>             conditioningDataIds = new List<Guid>()
        {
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

        /// <summary>
        /// Stores the instrument type that later selects the wake-up and pre-conditioning routines,
        /// loads the script resources, then registers the files found under rootDir through the
        /// base-class helpers.
        /// </summary>
        public AresG2ScriptLinker2(InstrumentType instrType, string rootDir, string scriptResourceFile, bool updateFlag)
        {
            this.instrType = instrType;
            loadResources(scriptResourceFile, rootDir);

            DirectoryInfo dirInfo = new DirectoryInfo(rootDir);
            addFiles(dirInfo);
        }

        /// <summary>
        /// Exposes the error string list to callers; the build itself reports its failures through
        /// Errors.
        /// </summary>
        public List<string> ErrorStrings
        {
            get { return errorStrings; }
        }

        /// <summary>
        /// Write-only; the rest of this class does not read the stored reference.
        /// </summary>
        public ISuperTartDB SuperTart
        {
            set { superTart = value; } 
        }

        /// <summary>
        /// Null until a build succeeds, because only setExeVector assigns it and it runs only when
        /// a main block was produced.
        /// </summary>
        public List<int> StepSeqList
        {
            get { return stepSeqList; } 
        }

        /// <summary>
        /// Returns the linked main block, or null when any step raised an error. Steps are
        /// processed in order and processing stops after the first step that adds an error. Each
        /// step produces a sub with its index and ID registers, a profile entry op, optional merge
        /// and test-type registers, a conditional call to its parameter block, the profile execute
        /// op, the call to its VMT tool, and an exit.
        /// </summary>
        public BinOpList BuildProcScript(Procedure proc, IGeometry geom, Sample sample, ITartInstrument tartInstr)
        {
            stepRepeatList = new List<int>();
            // allow execution of repeat steps, which are disabled by default
            bool bRepeatAllowed = (tartInstr.ProcedureFactory as IProcedureFactoryEx).IsSimpleStepProcedure(proc);
            // Stays true for all later steps once an enabled creep pretest step has been seen, so
            // a creep ramp step is accepted only if such a pretest comes earlier in the list.
            bool bForcePreload = false; // creep pretest step sets this true

            // Per-build state must be reset here, because the linker object is reused and errors,
            // arby indices and the pretest queue would otherwise carry over from the previous
            // procedure.
            arbyMgr.Flush();
            this.Errors.Clear();
            clearCreepPretest();
            bMergeFlag = (sample.ScalarPool.MainBucket.Contains(ScalarIds.SampleMergeZones) ? ((SuperValue)sample.ScalarPool[ScalarIds.SampleMergeZones]).GetBool() : false);

            // seqNum numbers every op added to progMain; iFormat counts the steps and becomes each
            // step's NextSeq value (0, 1, 2 …).
            int seqNum = 0;
            int iFormat = 0;

            // temporarily we have a sequence of step procedure
            BinOpList progMain = new BinOpList();

            // The init sub must come first in progMain, and it reads bMergeFlag before any step
            // can change it.
            buildProgInit(progMain, ref seqNum, proc, geom, sample, tartInstr);
            
            for (int procNum = 0; procNum < proc.StepCount; ++procNum)
            {
                // ToString("D3") pads to three digits, so procNum 12 gives "StpSub012"; this must
                // stay in step with the name buildStepBlock builds.
                string subName = stepSubName + procNum.ToString("D3");
                progMain.Add(ProgSub(OpId.ProgSub, subName, seqNum++));
                progMain.Add(addSetInt(ScriptRegDef.ProcIndex, procNum, ref seqNum));  

                Procedure p = (Procedure)proc.GetStep(procNum);

                bool bDesableState = proc.GetStepDisabledState(procNum) && !bRepeatAllowed;
                int repeatCnt = 1;
                if (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatOn))
                {
                    bool bRepeat = ((SuperValue)p.ScalarPool[RheologyScalarIds.ProcedureStepRepeatOn]).GetBool();
                    if (bRepeat)
                    {
                        // The stored count is extra runs, so a count of 2 gives three runs;
                        // without the count scalar a step with repeat on still runs once.
                        repeatCnt = (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatCnt) ? ((SuperValue)p.ScalarPool[RheologyScalarIds.ProcedureStepRepeatCnt]).GetInt() + 1 : 1);
                    }
                }
                // repeat cnt of 0 put this step out of loop
                if (bDesableState == true) repeatCnt = 0;
                stepRepeatList.Add(repeatCnt);

                progMain.Add(addSetGuid(ScriptRegDef.StepID, p.Id, ref seqNum));
                progMain.Add(addSetInt(ScriptRegDef.NextSeq, iFormat++, ref seqNum));

                // A step with no type is turned into a time sweep in place, so the change stays on
                // the procedure object after the build.
                if (p.ProcedureType == ProcedureType.Unknown)
                {
                    p.ProcedureType = ProcedureType.TimeSweep;
                    p.RampType = (int)AresTestID.Time;
                }

                // if procedure is a creep pretest
                if (p.ProcedureType == ProcedureType.Delay && 
                    p.RampType == (int)DelayCntrlType.CreepPretest && !bDesableState)
                {
                    bForcePreload = true;
                    if (handleCreepPretest(p, tartInstr) == false)
                        this.Errors.Add(-1, CodeError.NotAllowed);
                }
                // a creep ramp step needs a preceding creep pretest
                else if (p.ProcedureType == ProcedureType.Creep && p.RampType == (int)CreepCntrlType.Ramp)
                {
                    // A creep ramp step is checked even when disabled, since bDesableState is not
                    // part of this condition.
                    if (bForcePreload == false)
                    {
                        this.Errors.Add(-1, CodeError.NotAllowed);
                    }
                }
                // check if flow ramp is on, and if initial and final rate signs don't match
                else if (p.ProcedureType == ProcedureType.Flowrate &&
                         p.RampType == (int)FlowCntrlType.Ramp && !bDesableState)
                {
                    // Only enabled flow ramp steps are checked; a rate pair with opposite signs is
                    // reported to the UI and recorded as an error.
                    if (handleFlowRampSign(p, tartInstr) == false)
                        this.Errors.Add(-1, CodeError.ShearRateSignMismatch);
                }

                IVMTFile vmt = getVMT(p);
                string vmtName = vmt.ToolName;
       
                // create our profile entry block
                BinOp profDef = new BinOp(OpId.Times);
                profDef.RegLength = 1;
                profDef.UVars[0].I = 0;
                profDef.UVars[1].I = 1;
                profDef.UVars[2].I = 0x202;
                profDef.SeqRef = profDef.SeqNum = seqNum++;
                profDef.IsTrace = this.TraceFlag;

                progMain.Add(profDef);

                // The register is written only when the scalar exists and is non-null, so steps
                // without it inherit the previous MergeZones value at run time.
                if (p.ScalarPool.MainBucket.Contains(ScalarIds.ProcedureMergeSimiliar))
                {
                    Scalar mergeSim = p.ScalarPool[ScalarIds.ProcedureMergeSimiliar];
                    if (mergeSim != null)
                    {
                        bMergeFlag = ((SuperValue)mergeSim).GetBool();
                        progMain.Add(addSetInt(ScriptRegDef.MergeZones, bMergeFlag ? 1 : 0, ref seqNum));
                    }
                }

                AresTestID testID = AresTartTest.GetAresTestID(p.ProcedureType, p.RampType);
 
                progMain.Add(addSetInt(ScriptRegDef.TestType, (int)testID, ref seqNum));

                // build parameter block
                string paramBlockName;
                // The parameter block gets its own name, "<tool>.<step index>", so two steps using
                // the same VMT tool get separate parameter subs.
                BinOpList paramBlock = buildParamBlock(p, vmt, procNum, out paramBlockName);
                IslRecordList paramRecs = new IslRecordList(paramBlock);
                paramRecs.TempRecord = true; // we need to delay ad this stuff until just previous to sequence
                Add(paramRecs);


                // The if op takes seqNum and the parameter call takes seqNum + 1, so the skip
                // target seqNum + 2 is the profile execute op; taking the skip bypasses only the
                // parameter load.
                int nextSeq = seqNum + 2;

                BinOp if1 =  addIfSkip(nextSeq, ScriptRegDef.CurrRepeat);
                if1.SeqNum = seqNum++;

                progMain.Add(if1);
                progMain.AddRange(ProgSubMulti(OpId.Call, paramBlockName, seqNum++));

                // the call to profile execution
                BinOp profCall = new BinOp(OpId.ExeVMTP);
                profCall.SeqRef = profCall.SeqNum = seqNum++;

                progMain.Add(profCall);
                progMain.AddRange(ProgSubMulti(OpId.Call, vmtName, seqNum++));

                // and the end of the step sub
                BinOp stepExit = new BinOp(OpId.Exit);
                stepExit.SeqRef = stepExit.SeqNum = seqNum++;

                progMain.Add(stepExit);

                // we quit if there are any errors. They will be returned byond this class.
                if (Errors.Count != 0)
                {
                    break;
                }
            }

            // Must run before buildStepBlock so that its final target is measured from the end of
            // the step subs and not from the entry block.
            buildSkipSeqNum(progMain);
            buildStepBlock(progMain, proc, ref seqNum);

            // all of these are temporary baggage appended into the record list
            IslRecordList irl = new IslRecordList(progMain);
            irl.TempRecord = true;

            Add(irl); 

            // Linking happens while the temporary records (parameter blocks and progMain) are
            // still registered, and only when no errors were raised.
            BinOpList mainBlock = !this.HasErrors ? BuildProgMain(mainName, this.BaseAddr) : null;

            // Temporary records are dropped whether or not linking ran, so the next build starts
            // with only the permanent resources and files.
            FlushTempRecords();

            if (null != mainBlock) setExeVector(mainBlock);

            return mainBlock;
        }

        /// <summary>
        /// Walks the linked ops until the first Return and pairs each Call whose target starts with
        /// the step prefix, in order, with the next stepRepeatList entry. The pair is packed as
        /// repeat &lt;&lt; 16 | seq, so a step run 3 times at sequence 0x120 gives 0x30120; this
        /// expects sequence numbers below 0x10000 and step calls in step order.
        /// </summary>
        private void setExeVector(BinOpList ops)
        {
            stepSeqList = new List<int>();
            int idx = 0;

            foreach (BinOp op in ops)
            {
                if (op.ID == OpId.Call)
                {
                    int seqNum = op.UVars[0].I;
                    string callName = op.UVars.GetString(1);
                    if (callName.StartsWith(stepSubName))
                    {
                        int nRepeat = stepRepeatList[idx++];
                        int inVector = (nRepeat << 16) | seqNum;
                        stepSeqList.Add(inVector);
                    }
                }
                else if (op.ID == OpId.Return) break;
            }
        }

        /// <summary>
        /// Builds the init sub: procedure ID, page name, an initial step index of -1, merge zones,
        /// then the instrument-specific option registers, the wake-up call, an optional default
        /// pre-conditioning call, a zero zone number and an exit.
        /// </summary>
        private void buildProgInit(BinOpList binOps, ref int seqNum, Procedure proc, IGeometry geom, Sample sample, ITartInstrument tartInstr)
        {
            // determine if this is simplestep iCode
            bool bRepeatAllowed = (tartInstr.ProcedureFactory as IProcedureFactoryEx).IsSimpleStepProcedure(proc);

            // sub header
            binOps.Add(ProgSub(OpId.ProgSub, initName, seqNum++));

            // add the procedure ID to the scalar pool for reporting purposes
            binOps.Add(addSetGuid(ScriptRegDef.ProcID, proc.Id, ref seqNum));

            // who are we, for error reporting?
            BinOp progInfo = new BinOp(OpId.DtEp);
            progInfo.IsTrace = this.TraceFlag;
            progInfo.RegLength = 1;
            progInfo.UVars[0].I = 0x208; // this ordinal is fixed for PageName
            progInfo.UVars.SetString(1, "PageName"); // context for the console, normally ProcName
            progInfo.SeqRef = progInfo.SeqNum = seqNum++;
            binOps.Add(progInfo);

            // preserve some stuff for error reporting (plot gives us an initial index)
            binOps.Add(addSetInt(ScriptRegDef.ProcIndex, -1, ref seqNum)); 

            binOps.Add(addSetInt(ScriptRegDef.MergeZones, bMergeFlag ? 1 : 0, ref seqNum));
            // DMA instruments get preload, temperature and conditioning registers; all others get
            // gap closure, OSP, zero time, transducer and hardware option registers.
            if (tartInstr.InstrumentType == InstrumentType.DMA)
            {
                if (bRepeatAllowed)
                    setDmaOptionSingleStep(proc, geom, binOps, tartInstr, ref seqNum);
                else
                    setDmaOptionMultiStep(proc, geom, binOps, tartInstr, ref seqNum);
            }
            else
            {
                // handle gap closure
                gapClosureOptions(geom, binOps, tartInstr, ref seqNum);
                setOspOptions(binOps, tartInstr, geom, ref seqNum);
                // set up non zero time zero description
                creepZero(binOps, proc, ref seqNum);
                setNormXducer(binOps, proc, geom.Type, ref seqNum);
                hardwareOptions(binOps, tartInstr, ref seqNum);
            }

            // check for start
            string callName;
            // The wake-up routine depends on the type given to the constructor, while the option
            // branch above depends on the live instrument's type.
            if (this.instrType == InstrumentType.DMA)
                callName = bRepeatAllowed== true ? "utyWakeUpDma" : "utyWakeUpMS";
            else
                callName = "utyWakeUp";

            binOps.Add(ProgSub(OpId.Call, callName, seqNum++));

            // check for setup block, we only support one at the moment
            if (!bRepeatAllowed && proc.StepCount > 0)
            {
                int nSteps = proc.StepCount;
                bool bPreConditioning = true;

                for (int i = 0; i < nSteps; ++i)
                {
                    if (proc.GetStepDisabledState(i)) continue;

                    Procedure p = (Procedure)proc.GetStep(i);
                    if (p.ProcedureType == ProcedureType.Delay)
                    {
                        if (p.RampType == (int)DelayCntrlType.CustomPreHeat)
                        {
                            bPreConditioning = false;
                            break;
                        }
                        else continue;
                    }
                    else break; // exit loop when we find a non-delay step
                }
                if (bPreConditioning == true)
                {
                    string sName = instrType == InstrumentType.DMA ? "utyDefPreDma" : "utyDefPre";
                    binOps.Add(ProgSub(OpId.Call, "setModBlock", seqNum++));
                    binOps.Add(ProgSub(OpId.Call, sName, seqNum++));
                }
            }
            binOps.Add(addSetInt(ScriptRegDef.ZoneNum, 0, ref seqNum));   // support for plot log (initial zone resets all the internal mechanisms
            binOps.Add(addVoidOp(OpId.Exit, ref seqNum));
        }

        /// <summary>
        /// Writes the normal-force and torque transducer modes: 0/0 unless this is an AresG2 with
        /// steps. Otherwise the first enabled non-delay step decides: normal mode 1 when GetFRTMode
        /// is true, else 2, and torque mode 1. A CustomPreHeat delay before that step resets both
        /// to 0, unless its manage scalar exists and is 0.
        /// </summary>
        private void setNormXducer(BinOpList binOps, Procedure proc, GeometryType geomType, ref int seqNum)
        {
            int normMode = 0;
            int tqMode = 0;

            if (proc.StepCount > 0 && instrType == InstrumentType.AresG2)
            {
                int nSteps = proc.StepCount;

                // first enabled non-delay step decides the mode
                for (int i = 0; i < nSteps; ++i)
                {
                    if (proc.GetStepDisabledState(i)) continue;

                    Procedure p = (Procedure)proc.GetStep(i);
                    if (p.ProcedureType == ProcedureType.Delay) continue;

                    normMode = AresTartTest.GetFRTMode(p.ProcedureType, p.RampType, geomType) ? 1 : 2;
                    tqMode = 1;
                    break;
                }

                // a pre heat step that manages the transducer switches it off
                for (int i = 0; i < nSteps; ++i)
                {
                    if (proc.GetStepDisabledState(i)) continue;

                    Procedure p = (Procedure)proc.GetStep(i);
                    if (p.ProcedureType == ProcedureType.Delay)
                    {
                        if (p.RampType == (int)DelayCntrlType.CustomPreHeat)
                        {
                            Scalar manageScalar = p.ScalarPool[TartScalarIds.ProcedureManageXducerMode];
                            // A missing manage scalar counts as managing, so preheat steps without
                            // the setting switch the transducers off.
                            bool bManage = manageScalar == null || ((SuperValue)manageScalar).GetInt() != 0;
                            if (bManage)
                            {
                                normMode = 0;
                                tqMode = 0;
                                break;
                            }
                        }
                    }
                    else
                    {
                        normMode = AresTartTest.GetFRTMode(p.ProcedureType, p.RampType, geomType) ? 1 : 2;
                        tqMode = 1;
                        break;
                    }
                }
            }

            binOps.Add(addSetInt(ScriptRegDef.NormFRTMode, normMode, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.TqFRTMode, tqMode, ref seqNum));
        }

        private void hardwareOptions(BinOpList binOps, ITartInstrument tartInstr, ref int seqNum)
        {
            // Falls back to option 0 when the instrument has no active option scalar.
            int optionId = tartInstr.GeneralScalars.Bucket.Contains(TartScalarIds.ActiveOptionID) ? ((SuperValue)tartInstr.GeneralScalars.Bucket[TartScalarIds.ActiveOptionID]).GetInt() : 0;
            binOps.Add(addSetInt(ScriptRegDef.ActOptID, optionId, ref seqNum));
        }

        /// <summary>
        /// Writes the OSP flag and angle registers; both stay 0 unless this is an AresG2 with an
        /// OSP DMA geometry and OSP enabled. Returns false only when the geometry needs OSP but the
        /// option is off.
        /// </summary>
        private bool setOspOptions(BinOpList binOps, ITartInstrument tartInstr, IGeometry geom, ref int seqNum)
        {
            bool bValid = true;
            int ospFlag = 0;
            double ospAngle = 0.0;

            if (tartInstr.InstrumentType == InstrumentType.AresG2)
            {
                bool bOspEnabled = tartInstr.GeneralScalars.Bucket.Contains(TartScalarIds.EnableOSPFlag) ? ((SuperValue)tartInstr.GeneralScalars.Bucket[TartScalarIds.EnableOSPFlag]).GetBool() : false;
                if (GeometryAresG2Helper.IsOspDMA(geom))
                {
                    if (bOspEnabled)
                    {
                        ospAngle = GeometryAresG2Helper.OrientationAngle(geom);
                        ospFlag = 1;
                    }
                    else bValid = false;
                }
            }

            binOps.Add(addSetInt(ScriptRegDef.OspDMAFlag, ospFlag, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.OspAngle, ospAngle, ref seqNum));
            return bValid;
        }

        private void gapClosureOptions(IGeometry geom, BinOpList binOps, ITartInstrument tartInstr, ref int seqNum)
        {
            // The stage control must be an AresG2StageCntrl or the cast throws. Only int and
            // double values become register writes; any other value type is silently skipped.
            Dictionary<ScriptRegDef, object> closure = ((AresG2StageCntrl)tartInstr.StageControl).GetInstrumentClosure(geom);
            foreach (ScriptRegDef reg in closure.Keys)
            {
                object val = closure[reg];
                if (val is int) binOps.Add(addSetInt(reg, (int)val, ref seqNum));
                else if (val is double) binOps.Add(addSetDbl(reg, (double)val, ref seqNum));
            }
        }

        /// <summary>
        /// Non-DMA only. Zero-time bits are 0x30 when the first enabled non-delay step is creep or
        /// stress relaxation, else 0x10. The acquisition filter is 2 when any enabled creep ramp
        /// step exists, else 1.
        /// </summary>
        private void creepZero(BinOpList binOps, Procedure proc, ref int seqNum)
        {
            if (instrType != InstrumentType.DMA)
            {
                int acqFilter = 1;
                // Temperature doubles as the "not found yet" marker, so a leading Temperature-type
                // step does not fix firstType and the next enabled non-delay step replaces it.
                ProcedureType firstType = ProcedureType.Temperature;

                if (proc.StepCount > 0)
                {
                    int nSteps = proc.StepCount;
                    for (int i = 0; i < nSteps; ++i)
                    {
                        if (proc.GetStepDisabledState(i)) continue;

                        Procedure p = (Procedure)proc.GetStep(i);
                        if (p.ProcedureType != ProcedureType.Delay && firstType == ProcedureType.Temperature)
                            firstType = p.ProcedureType;

                        if (p.ProcedureType == ProcedureType.Creep && p.RampType == (int)CreepCntrlType.Ramp)
                        {
                            // Stopping here is harmless for firstType, because a creep ramp step
                            // is itself non-delay and has already set firstType if nothing earlier
                            // did.
                            acqFilter = 2;
                            break;
                        }
                    }
                }

                int zeroBits = (firstType == ProcedureType.Creep || firstType == ProcedureType.StressRelaxation) ? 0x30 : 0x10;

                binOps.Add(addSetInt(ScriptRegDef.ZeroTimeBits, zeroBits, ref seqNum));
                binOps.Add(addSetInt(ScriptRegDef.AcqFilter, acqFilter, ref seqNum));
            }
        }

        /// <summary>
        /// Appends the entry block: the main label, a call to the init sub, a call to the vector
        /// executor, one call per step sub in index order, then Return and Exit. setExeVector stops
        /// at that Return.
        /// </summary>
        private void buildStepBlock(BinOpList binOps, Procedure proc, ref int seqNum)
        {
            // step block
            binOps.Add(ProgSub(OpId.ProgMain, mainName, seqNum++));    // entry point from sim2 for test run
            binOps.Add(ProgSub(OpId.Call, initName, seqNum++));       // initialize 

            binOps.Add(ProgSub(OpId.Call, vectorExeName, seqNum++));  // vector execution 

            for (int i = 0; i < proc.StepCount; ++i)
            {
                string subName = stepSubName + i.ToString("D3");
                binOps.Add(ProgSub(OpId.Call, subName, seqNum++));
            }

            binOps.Add(addVoidOp(OpId.Return, ref seqNum));
            binOps.Add(addVoidOp(OpId.Exit, ref seqNum));
        }

        /// <summary>
        /// Points each skip op at the next marker. Ops are numbered from BaseAddr, one address per
        /// op. Dat ops with ordinal 0x1fd are skips, and those with 0x1ff mark targets. A final
        /// target two ops before the end is appended, and skip i gets target i + 1. For example,
        /// markers at 105 and 130 with two skips send the first skip to 130 and the second to the
        /// appended end address. This needs at least as many markers as skips.
        /// </summary>
        private void buildSkipSeqNum(BinOpList ops)
        {
            // seq num is the index in the current block
            int seqNum = this.BaseAddr;

            List<BinOp> skips = new List<BinOp>();
            List<int> seqNumbers = new List<int>();

            foreach (BinOp bop in ops)
            {
                if (bop.ID == OpId.Dat)
                {
                    int ordinal = bop.UVars[0].I & 0xffff;
                    if (ordinal == 0x1fd) skips.Add(bop);
                    else if (ordinal == 0x1ff) seqNumbers.Add(seqNum);
                }
                seqNum++;
            }
            seqNumbers.Add(seqNum-2); // step def

            for (int i = 0; i < skips.Count; ++i)
            {
                BinOp skip = skips[i];
                skip.UVars[1].I = seqNumbers[i+1];
            }
        }
       
        /// <summary>
        /// Builds one step's parameter sub with its own numbering from 0. A header CEff gives the
        /// registered scalar count and the step GUID. Each VMT scalar then gets a CEff naming its
        /// register and GUID, followed by the value assignment. The step's termination settings
        /// come next, then a trailer CEff with the count, then Exit.
        /// </summary>
        private BinOpList buildParamBlock(Procedure p, IVMTFile vmt, int iZone, out string subName)
        {
            // subDefBlock
            BinOpList paramBlock = new BinOpList();
            int seqNum = 0;

            subName = string.Format("{0}.{1}", vmt.ToolName, iZone);

            paramBlock.AddRange(ProgSubMulti(OpId.ProgSub, subName, seqNum++));

            // count of registered scalars (will always be at least 1 for id)
            BinOp regCnt = new BinOp(OpId.CEff);
            regCnt.RegLength = 1;
            regCnt.UVars[0].I = 2;              // 2 scalar elements allocated
            regCnt.UVars[1].I = vmt.ProcScalars.Count; // + the second idx is the number of registered
            UVar.LoadGuid(p.Id, regCnt.UVars, 2);
            regCnt.SeqRef = regCnt.SeqNum = seqNum++;
  
            paramBlock.Add(regCnt);

            // The step must be registered with the arby manager before its scalars are emitted,
            // since unregistered scalars (register -1) are emitted as placeholders for arby data.
            arbyMgr.SetArbyIndex(p);

            // we cycle through this list and set each of the registered scalars
            foreach (Scalar s in vmt.ProcScalars)
            {
                // copy assignment if the source scalar exists in procedure
                Scalar ps = p.ScalarPool[s.Id];
                // The VMT's own scalar object receives the step's value when the step has that
                // scalar; otherwise the VMT scalar is emitted with whatever value it already
                // holds.
                if (null != ps) s.CopyFrom(ps);
 
                int reg = vmt.RegScalar(s.Id); // could be -1

                regCnt = new BinOp(OpId.CEff);
                regCnt.RegLength = 1;
                regCnt.UVars[0].I = 1; // 1 scalar element allocated - the guid of the scalar
                regCnt.UVars[1].I = reg; // the register into which the scalar is to be placed in the VM (could be register not allocated)
                UVar.LoadGuid(s.Id, regCnt.UVars, 2);
                regCnt.SeqRef = regCnt.SeqNum = seqNum++;
                paramBlock.Add(regCnt);

                // assignment of a general variable
                BinOp regAsn = regScalarSet(s, reg, seqNum++);

                // Assignments longer than one register are split into single-register ops before
                // they are added.
                if (regAsn.RegLength > 1)
                {
                    IBinOpList expandAsn = BinOpList.SplitBigOp(regAsn);
                    paramBlock.AddRange(expandAsn);
                }
                else paramBlock.Add(regAsn);
            }

            // wrap up the step def block 
            setStepTermination(paramBlock, ref seqNum, p, vmt);

            regCnt = new BinOp(OpId.CEff);
            regCnt.RegLength = 1;
            regCnt.UVars[0].I = 3; // 3 scalar element allocated
            regCnt.UVars[1].I = vmt.ProcScalars.Count; // the number of scalars
            UVar.LoadGuid(p.Id, regCnt.UVars, 2);
            regCnt.SeqRef = regCnt.SeqNum = seqNum++;
            paramBlock.Add(regCnt);

            // terminate sub with exit
            BinOp exitDef = new BinOp(OpId.Exit);
            exitDef.IsTrace = this.TraceFlag;
            exitDef.SeqRef = exitDef.SeqNum = seqNum++;
            paramBlock.Add(exitDef);

            return paramBlock;
        }

        /// <summary>
        /// Encodes one scalar as a register assignment whose first word is element count &lt;&lt;
        /// 24 | register, so 3 elements into register 0x45 gives 0x03000045. The count has to fit
        /// in 8 bits and the register in 24. Register -1 gives a bare Data placeholder, and unknown
        /// storage types also give a Data op.
        /// </summary>
        private BinOp regScalarSet(Scalar s, int reg, int seqNum)
        {
            int elemCnt = ((ValueList)s).Count;

            BinOp regAssign = null;
            if (reg == -1)
            {
                // spare, i.e. we are placeholder for an arby coming later
                return new BinOp(OpId.Data);
            }
            ValueStorageType storageType = ((ValueList)s).StorageType;
            switch (storageType)
            {
            case ValueStorageType.Float:
                regAssign = new BinOp(OpId.DatSoT);
                // Float and int values take one word each, so 10 floats give a length of 1 + 40 /
                // 32 = 2.
                regAssign.RegLength = 1 + (elemCnt * 4) / 32;
                regAssign.UVars[0].I = (elemCnt << 24) | reg;

                for (int i = 0; i < elemCnt; ++i)
                    regAssign.UVars[i + 1].F = (float)((ValueList)s).GetDouble(i);

                break;
            case ValueStorageType.Enum:
                regAssign = new BinOp(OpId.Dat);
                regAssign.RegLength = 1 + (elemCnt * 4) / 32;
                regAssign.UVars[0].I = (elemCnt << 24) | reg;

                for (int i = 0; i < elemCnt; ++i)
                    regAssign.UVars[i + 1].I = ((ValueList)s).GetInt(i);
               
                break;
            case ValueStorageType.Double:
                regAssign = new BinOp(OpId.DsLg);
                // Doubles take two words each, starting at word 2 after a zero word, so 3 doubles
                // give a length of 1 + 32 / 32 = 2.
                regAssign.RegLength = 1 + ((elemCnt + 1) * 8) / 32;
                regAssign.UVars[0].I = (elemCnt << 24) | reg;
                regAssign.UVars[1].I = 0; // packing only uses top 24 bits

                for (int i = 0; i < elemCnt; ++i)
                {
                    Arg arg = new Arg(((ValueList)s).GetDouble(i));
                    arg.SetDblUVar(regAssign.UVars[2 + (i * 2)], regAssign.UVars[3 + (i * 2)]);
                }                
                break;
            case ValueStorageType.Int:
                regAssign = new BinOp(OpId.Dat);
                regAssign.RegLength = 1 + (elemCnt * 4) / 32;
                regAssign.UVars[0].I = (elemCnt << 24) | reg;
                
                for (int i = 0; i < elemCnt; ++i)
                    regAssign.UVars[i + 1].I = ((ValueList)s).GetInt(i);
                
                break;
            case ValueStorageType.String:
                regAssign = new BinOp(OpId.DtEp);
               
                string val = ((SuperValue)s).GetString();

                // Strings are sized from their length: 10 characters give total = 1 + 22 / 4 = 6,
                // then length 6 / 8 + 1 = 1. The register goes in word 0 with no count bits.
                int total = 1 + ((val.Length + 1) * 2) / 4;
                
                regAssign.RegLength = total / 8 + 1;
                regAssign.UVars[0].I = reg;
                regAssign.UVars.SetString(1, val);
                break;
            default:
                regAssign = new BinOp(OpId.Data);
                break;
            }
            regAssign.SeqNum  = regAssign.SeqRef = seqNum;

            return regAssign;
        }

        public int BaseAddr
        {
            get { return baseAddr; }
            set { baseAddr = value; }
        }

        public List<CalroVex.Vmb.ToolFactory.IVMTFile> VMTFiles
        {
            get { return vmtFiles;  }
        }

        /// <summary>
        /// Returns true when a Run-mode pretest was queued or a loaded pretest was applied. It
        /// returns false for any other mode, a load that returns null, a result from another
        /// instrument type (which is also reported to the UI) or a result not in an OK state. The
        /// scalars it reads are cast without null checks, so the step must carry them.
        /// </summary>
        private bool handleCreepPretest(Procedure p, ITartInstrument tartInstr)
        {
            int creepModeType = ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureCreepPreTestMode]).GetInt();
            if (creepModeType == (int)CreepModeType.Run)
            {
                // When saving is off an empty path is queued, so each Run-mode pretest still takes
                // one slot in the queue.
                string creepFile = ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureSaveCreepFile]).GetBool() ? ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureCreepFileSavePath]).GetString() : "";
                addCreepPretest(creepFile);
                return true;
            }
            else if (creepModeType == (int)CreepModeType.Load)
            {
                string loadFile = ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureCreepFilePath]).GetString();
                CreepPreTest cpt = CreepPreTest.Load(loadFile);
                if (cpt != null)
                {
                    if (cpt.InstrType != tartInstr.InstrumentType)
                    {
                        ((ITartInstrNotify)tartInstr.TartUI).Notify(NotificationLevel.Error, TartInstrError.CreepPIDFailed, Resources.CreepPreTestInstrumentMismatch);
                        return false;
                    }
                    if (cpt.State == CreepPreTestState.OkCalc || cpt.State == CreepPreTestState.OkSend)
                    {
                        // The loaded gain is scaled by the geometry stiffness, e.g. KoTau 0.5 and
                        // stiffness 2000 give 1000 for the kn PID term.
                        double knCrp = cpt.KoTau * cpt.GeomStiffness;
                        ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureMotPid1in]).SetNumericValue(cpt.KiTau);
                        ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureMotPid1kn]).SetNumericValue(knCrp);
                        ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureGeomStiffness]).SetNumericValue(cpt.GeomStiffness);
                        ((SuperValue)p.ScalarPool[TartScalarIds.ProcedureCreepTqFilter]).SetValue(cpt.TqFilter);
                        return true;
                    }
                }
            }
            return false;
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
        /// Hands out the queued pretest save paths in queue order, one per read. Returns null
        /// before any build, once the queue is used up, or when nothing was queued; a new build
        /// resets the queue.
        /// </summary>
        public string NextCreepPreTestFile
        {
            get
            {
                if (creepPreTestFileNames == null) return null;
                if (creepPreTestFileNames.Count <= creepPreTestIndex) return null;

                return creepPreTestFileNames[creepPreTestIndex++];
            }
        }

        /// <summary>
        /// Checks only when the sampling type is 1. A negative product means the initial and final
        /// rates have opposite signs: -10 and 100 give -1000, which is reported and fails. A zero
        /// rate on either end passes.
        /// </summary>
        private bool handleFlowRampSign(Procedure p, ITartInstrument tartInstr)
        {
            bool isDependentRate = ((SuperValue)p.ScalarPool[RheologyScalarIds.ProcedureSamplingType]).GetInt() == 1;
            if (isDependentRate)
            {
                double initialShrRate = ((SuperValue)p.ScalarPool[RheologyScalarIds.ProcedureInitialShearRate]).GetNumericValue();
                double finalShrRate = ((SuperValue)p.ScalarPool[RheologyScalarIds.ProcedureFinalShearRate]).GetNumericValue();
                if (initialShrRate * finalShrRate < 0)
                {
                    ((ITartInstrNotify)tartInstr.TartUI).Notify(NotificationLevel.Error, TartInstrError.ShearRateSignMismatch);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Single-step DMA setup taken entirely from step 0, so the procedure needs at least one
        /// step. Zero temperature comes from the step's temperature, then its Z1 temperature, then
        /// 40. Soak time comes from the equilibration time, then 10. Inheriting the temperature
        /// forces the soak to 0 and sets the inherit-current flag.
        /// </summary>
        private void setDmaOptionSingleStep(IProcedure proc, IGeometry geom, BinOpList binOps, ITartInstrument tartInstr, ref int seqNum)
        {
            double preLoad = 0.0;
            int gapDir = 1;
            int forceDir = 1;
            int preLoadFlag = 0;
            bool   inheritFlag = false;
            bool   inhCurrTemp = false;
            double zeroTemp = 40.0;
            double zeroSoakTime = 10.0;
            bool   idleSample = false;
            double idlePointRate = 1.0;

            Procedure p0 = (Procedure)proc.GetStep(0);

            handleMeasureToStartTransition(tartInstr, binOps, ref seqNum);

            if (bProcHasScalar(p0, RheologyScalarIds.ProcedureTemperature))
                zeroTemp = ProcDouble(p0, RheologyScalarIds.ProcedureTemperature);
            else if (bProcHasScalar(p0, TartScalarIds.ProcedureTemperatureZ1))
                zeroTemp = ProcDouble(p0, TartScalarIds.ProcedureTemperatureZ1);

            if (bProcHasScalar(p0, RheologyScalarIds.ProcedureInheritTemperature))
                inheritFlag = ProcBool(p0, RheologyScalarIds.ProcedureInheritTemperature);
            else if (bProcHasScalar(p0, TartScalarIds.ProcedureInheritTemperatureZ1))
                inheritFlag = ProcBool(p0, TartScalarIds.ProcedureInheritTemperatureZ1);

            if (bProcHasScalar(p0, RheologyScalarIds.ProcedureEquilibrationTime))
                zeroSoakTime = ProcDouble(p0, RheologyScalarIds.ProcedureEquilibrationTime);

            if (inheritFlag)
            {
                inhCurrTemp = true;
                zeroSoakTime = 0.0;
            }

            // An oscillation step with both auto-tension scalars gets preload only when its mask
            // mode is on. Every other step gets preload from the commanded force, scaled by the
            // fixed factor.
            if (p0.ProcedureType == ProcedureType.Oscillation &&
                bProcHasScalar(p0, RheologyScalarIds.ProcedureAutoTensionMaskMode) &&
                bProcHasScalar(p0, RheologyScalarIds.ProcedureAutoTensionCommandedForce))
            {
                if (ProcBool(p0, RheologyScalarIds.ProcedureAutoTensionMaskMode))
                {
                    preLoad = 101.9716213 * ProcDouble(p0, RheologyScalarIds.ProcedureAutoTensionCommandedForce);
                    preLoadFlag = 1;
                }
            }
            else
            {
                preLoad = 101.9716213 * ProcDouble(p0, RheologyScalarIds.ProcedureAutoTensionCommandedForce);
                preLoadFlag = 1;
            }

            // Clamp geometries set the preload direction from the gap direction, and the force
            // direction is -1 when the clamp's preload is Off; other geometries keep +1 for both.
            if (geom is IDmaClamp)
            {
                gapDir = DMAClampHelpers.GapDirection(geom as IDmaClamp);
                forceDir = (geom as IDmaClamp).PreloadDir == Preload.Off ? -1 : +1;
            }

            int testID = (int)AresTartTest.GetDMATestID(p0.ProcedureType, p0.RampType);

            binOps.Add(addSetInt(ScriptRegDef.TestType, testID, ref seqNum));

            binOps.Add(addSetInt(ScriptRegDef.MultiStepFlag, 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MSTempEqFlag, 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MSTempEqType, 0, ref seqNum));

            binOps.Add(addSetDbl(ScriptRegDef.PreLoad, preLoad, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.PreLoadDir, gapDir, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.PreLoadFlag, preLoadFlag, ref seqNum));

            binOps.Add(addSetInt(ScriptRegDef.ForceDir, forceDir, ref seqNum));

            binOps.Add(addSetInt(ScriptRegDef.InheritFlag, inheritFlag ? 1 : 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.InherCurrTemp, inhCurrTemp ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.ZeroTemp, zeroTemp, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.InitSoakTime, zeroSoakTime, ref seqNum));

            binOps.Add(addSetDbl(ScriptRegDef.ClampBuoy, dmaClampBuoyancy(geom), ref seqNum));
            // The oscillation skip flag is set only when not inheriting and the commanded
            // temperature is more than 2 degrees from the current sample temperature.
            binOps.Add(addSetInt(ScriptRegDef.OscSkipTempEq, bSkipTempEquilibrationBeforeOscillation(tartInstr, p0.ProcedureType, inheritFlag, zeroTemp) ? 1 : 0, ref seqNum));

            bool humidityOn = false;
            double humidityCmd = 0.0;
            if (bProcHasScalar(p0, TartScalarIds.ProcedureShowHumidity))
            {
                humidityOn = ProcBool(p0, TartScalarIds.ProcedureShowHumidity);
                humidityCmd = ProcDouble(p0, RheologyScalarIds.ProcedureHumidityCmd);
            }

            binOps.Add(addSetInt(ScriptRegDef.HumidityOn, humidityOn ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.HumidityCmd, humidityCmd, ref seqNum));

            binOps.Add(addSetInt(ScriptRegDef.MSIdleSample, idleSample ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.MSIdlePtRate, idlePointRate, ref seqNum));

            // The zero mode comes from the DMA zero-mode scalar for non-oscillation steps and from
            // the correlation mode for oscillation. 1 maps to Fast, 2 to Enhanced and anything
            // else to Standard, and the result goes into the same ZeroTimeBits register that
            // creepZero uses on other instruments.
            int egDelay = 0;
            AcqZeroType zeroType = AcqZeroType.Standard;
            if (p0.ProcedureType != ProcedureType.Oscillation)
            {
                if (bProcHasScalar(p0, TartScalarIds.ProcedureDMAAcqZeroMode))
                    egDelay = ProcInt(p0, TartScalarIds.ProcedureDMAAcqZeroMode);
            }
            else
            {
                if (bProcHasScalar(p0, TartScalarIds.ProcedureOscCorrMode))
                    egDelay = ProcInt(p0, TartScalarIds.ProcedureOscCorrMode);
            }
            if (egDelay == 1) zeroType = AcqZeroType.Fast;
            else if (egDelay == 2) zeroType = AcqZeroType.Enhanced;

            binOps.Add(addSetInt(ScriptRegDef.ZeroTimeBits, (int)zeroType, ref seqNum));
        }

        /// <summary>
        /// Multi-step DMA setup. Step 0 is treated as the setup step and scanning starts at index
        /// 1. Test type, preload flag and zero mode come from the first enabled non-delay step
        /// after step 0; with none they stay Unknown, 0 and Standard. Temperature is always
        /// inherited, and the end-of-test registers are appended last.
        /// </summary>
        private void setDmaOptionMultiStep(IProcedure proc, IGeometry geom, BinOpList binOps, ITartInstrument tartInstr, ref int seqNum)
        {
            double   preLoad = 0.0;
            int gapDir = 1;
            int forceDir = 1;
            int preLoadFlag = 0;
            bool   inheritFlag = true;
            bool   inhCurrTemp = false;
            double zeroTemp = 40.0;
            double zeroSoakTime = 0.0;
            bool humidityOn = false;
            double humidityCmd = 0.0;

            int egDelay = 0;
            AcqZeroType zeroType = AcqZeroType.Standard;
            AresTestID testID = AresTestID.Unknown;
            bool skipTempEq = false;
            int msTempEqType = 0;

            bool   idleSample = false;
            double idlePointRate = 1.0;

            Procedure p0 = (Procedure)proc.GetStep(0);
            // Only a step 0 that is a delay of the constant auto-tension type supplies the preload
            // value; otherwise preload stays 0.
            if (p0.ProcedureType == ProcedureType.Delay && 
                p0.RampType == (int)AutoTensionRateCntrlType.Constant)
                preLoad = 101.9716213 * ProcDouble(p0, RheologyScalarIds.ProcedureAutoTensionCommandedForce);

            for (int i = 1; i < proc.StepCount; ++i)
            {
                if (proc.GetStepDisabledState(i)) continue;
                Procedure p = (Procedure)proc.GetStep(i);
                // Humidity is on when any enabled delay step after step 0 is of the humidity type;
                // the humidity command itself stays 0.
                if (p.ProcedureType == ProcedureType.Delay && 
                    p.RampType == (int)ChamberCntrlType.Humidity)
                    humidityOn = true;    
            }

            for (int i = 1; i < proc.StepCount; ++i)
            {
                if (proc.GetStepDisabledState(i)) continue;
                Procedure p = (Procedure)proc.GetStep(i);

                if (p.ProcedureType == ProcedureType.Delay) continue;

                // test type = first non delay procedure
                testID = AresTartTest.GetDMATestID(p.ProcedureType, p.RampType);

                if (p.ProcedureType == ProcedureType.Oscillation && bProcHasScalar(p, RheologyScalarIds.ProcedureAutoTensionMaskMode))
                {
                    if (((SuperValue)p.ScalarPool.MainBucket[RheologyScalarIds.ProcedureAutoTensionMaskMode]).GetBool())
                        preLoadFlag = 1;
                }
                else preLoadFlag = 1;

                if  (p.ProcedureType != ProcedureType.Oscillation)
                {
                    if (bProcHasScalar(p, TartScalarIds.ProcedureDMAAcqZeroMode))
                        egDelay = ProcInt(p, TartScalarIds.ProcedureDMAAcqZeroMode);
                }
                else
                {
                    if (bProcHasScalar(p, TartScalarIds.ProcedureOscCorrMode))
                        egDelay = ProcInt(p, TartScalarIds.ProcedureOscCorrMode);
                }
                if (egDelay == 1) zeroType = AcqZeroType.Fast;
                else if (egDelay == 2) zeroType = AcqZeroType.Enhanced;

                skipTempEq = false;
                break; 
            }

            // look ahead for conditioning
            bool bSamplingOn = false;
            // Every delay step, including disabled ones and step 0, gets its conditioning mode
            // worked out and written into its own scalars before any register is emitted.
            for (int i=0; i < proc.StepCount; ++i)
            {
                Procedure p = (Procedure)proc.GetStep(i);
                if (p.ProcedureType != ProcedureType.Delay) continue;
                setConditioningMode(proc, i, ref bSamplingOn);
            }           

            if (geom is IDmaClamp)
            {
                gapDir = DMAClampHelpers.GapDirection(geom as IDmaClamp);
                forceDir = (geom as IDmaClamp).PreloadDir == Preload.Off ? -1 : +1;
            }

            // handle mssage to Control
            handleMeasureToStartTransition(tartInstr, binOps, ref seqNum);

            
            binOps.Add(addSetInt(ScriptRegDef.TestType, (int)testID, ref seqNum));
            
            binOps.Add(addSetInt(ScriptRegDef.MultiStepFlag, 1, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MSTempEqFlag, 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.MSTempEqType, msTempEqType, ref seqNum));
            
            binOps.Add(addSetDbl(ScriptRegDef.PreLoad, preLoad, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.PreLoadDir, gapDir, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.PreLoadFlag, preLoadFlag, ref seqNum));

            binOps.Add(addSetInt(ScriptRegDef.ForceDir, forceDir, ref seqNum));

            binOps.Add(addSetInt(ScriptRegDef.InheritFlag, inheritFlag ? 1 : 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.InherCurrTemp, inhCurrTemp ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.ZeroTemp, zeroTemp, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.InitSoakTime, zeroSoakTime, ref seqNum));

            // condiioning zero
            binOps.Add(addSetInt(ScriptRegDef.CondResetFlag, 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.CondIdleMode, 0, ref seqNum));

            binOps.Add(addSetDbl(ScriptRegDef.ClampBuoy, dmaClampBuoyancy(geom), ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.OscSkipTempEq, skipTempEq ? 1 : 0, ref seqNum));

            binOps.Add(addSetInt(ScriptRegDef.HumidityOn, humidityOn ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.HumidityCmd, humidityCmd, ref seqNum));

            binOps.Add(addSetInt(ScriptRegDef.MSIdleSample, idleSample ? 1 : 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.MSIdlePtRate, idlePointRate, ref seqNum));

            binOps.Add(addSetInt(ScriptRegDef.ZeroTimeBits, (int)zeroType, ref seqNum));

            handleMultiStepEOT(binOps, ref seqNum);
        }

        /// <summary>
        /// Returns 5.0 only for a three point bend DMA clamp, and 0 for every other clamp type and
        /// for non-clamp geometries.
        /// </summary>
        private double dmaClampBuoyancy(IGeometry geom)
        {
            double preLoad = 0.0;
            if (geom is IDmaClamp)
            {
                IDmaClamp clamp = (geom as IDmaClamp);
                if (clamp.GeomSet == SimpleStepGeomSet.DMA_CLAMP)
                {
                    switch (clamp.GeomType)
                    {
                        case SimpleStepGeomType.DualCantilever:
                        case SimpleStepGeomType.SingleCantilever:
                            preLoad = 00.0;
                            break;
                        case SimpleStepGeomType.ThreePointBend:
                            preLoad = 5.0;
                            break;
                        case SimpleStepGeomType.Shear:
                            preLoad = 0.0;
                            break;
                    }
                }
            }

            return preLoad;
        }

        /// <summary>
        /// For example, a command of 40 with a sample at 25 differs by 15, which is more than 2, so
        /// equilibration is skipped; within 2 degrees, or when inheriting or not oscillating, it is
        /// not skipped.
        /// </summary>
        private bool bSkipTempEquilibrationBeforeOscillation(ITartInstrument tartInstr, ProcedureType procType, bool bInherit, double tempCmd)
        {
            bool bSkipTempEq = false;
            if (bInherit == false && procType == ProcedureType.Oscillation)
            {
                if (Math.Abs(tempCmd - tartInstr.TempControl.SampleTemp) > 2.0)
                    bSkipTempEq = true;
            }
            return bSkipTempEq;
        }

        /// <summary>
        /// Writes fixed end-of-test defaults: temperature mode 2 at 30.0, purge on, and clamp, auto
        /// fill, fill level and end modulus settings all 0.
        /// </summary>
        private void handleMultiStepEOT(BinOpList binOps, ref int seqNum)
        {
            binOps.Add(addSetInt(ScriptRegDef.ipEOTClampMode, 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.ipEOTGCAAutoFill, 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.dpGCALn2FillLevel, 0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.ipEOTTempMode, 2, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.dpEOTTemperature, 30.0, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.ipEOTPurge, 1, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.ipEOTAutoEndModulus, 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.dpEOTEndModulusBelow, 0, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.dpEOTEndModulusAbove, 0, ref seqNum));
        }

        /// <summary>
        /// Copies the host's start-measurement flag into MeasStart; the instrument must be an
        /// AresG2Instrument, or the cast gives null and the property access throws.
        /// </summary>
        private void handleMeasureToStartTransition(ITartInstrument tartInstr, BinOpList binOps, ref int seqNum)
        {
            // handle msg to Host
            bool bHostMeasureOn = (tartInstr as AresG2Instrument).DMAControl.DMAManual.MeasureOscStartFlag;
            binOps.Add(addSetInt(ScriptRegDef.MeasStart, (int)(bHostMeasureOn ? 1 : 0), ref seqNum));
        }

        /// <summary>
        /// Chooses a conditioning mode for the delay step at iStart and stores it in that step's
        /// scalars. Time is used when the motor is off. Otherwise the search looks back for the
        /// nearest enabled measuring step or conditioning delay, and if none is found it looks
        /// forward. Oscillation steps give OscData or OscNoData; all other steps give TransData or
        /// Time, depending on the sampling flag.
        /// </summary>
        private void setConditioningMode(IProcedure proc, int iStart, ref bool bSamplingOn)
        {
            Procedure     cProc = (Procedure)proc.GetStep(iStart);
            CondMode      mode = CondMode.None;
            int           iScan = -1;
            ConditioningCntrlType cType = (ConditioningCntrlType)cProc.RampType;

            // check sampling flag
            if (bProcHasScalar(cProc, TartScalarIds.ProcedureSampleOn))
                bSamplingOn = ProcBool(cProc, TartScalarIds.ProcedureSampleOn);

            // first condition; if this is motor is off we are switching to time
            if (isMotorOff(proc, iStart)) mode = CondMode.Time;

            // find previous proc
            if (mode == CondMode.None)
            {
                for (int i = iStart - 1; i >= 0; i--)
                {
                    if (proc.GetStepDisabledState(i)) continue;

                    Procedure p = (Procedure)proc.GetStep(i);
                    ProcedureType pType = p.ProcedureType;

                    // Going backwards, delay steps that are not heat-on-restart or maintain
                    // conditioning steps are passed over, and the search goes on to earlier steps.
                    if (pType == ProcedureType.Delay)
                    {
                        if (checkConditioningStep(p))
                        {
                            mode = bSamplingOn ? CondMode.TransData : CondMode.Time;
                            iScan = i;
                            break;
                        }
                    }
                    else
                    {
                        if (pType == ProcedureType.Oscillation) mode = bSamplingOn ? CondMode.OscData : CondMode.OscNoData;
                        else mode = bSamplingOn ? CondMode.TransData : CondMode.Time;

                        iScan = i;
                        break;
                    }
                }
            }

            // search on ahead
            if (mode == CondMode.None)
            {
                for (int i = iStart + 1; i < proc.StepCount; ++i)
                {
                    if (proc.GetStepDisabledState(i)) continue;

                    Procedure p = (Procedure)proc.GetStep(i);
                    ProcedureType pType = p.ProcedureType;

                    // Going forward uses the same rule: plain delay steps are skipped, while
                    // conditioning delays and measuring steps decide the mode.
                    if (pType == ProcedureType.Delay && !checkConditioningStep(p))
                        continue;

                    if (pType == ProcedureType.Oscillation)
                        mode = bSamplingOn ? CondMode.OscData : CondMode.OscNoData;
                    else
                        mode = bSamplingOn ? CondMode.TransData : CondMode.Time;

                    iScan = i;
                    break;
                }
            }

            // merge the new procedure with the original
            if (mode != CondMode.None && mode != CondMode.Time)
            {
                Procedure otherProc = (Procedure)proc.GetStep(iScan);
                foreach (Scalar s in otherProc.ScalarPool.MainBucket)
                {
                    if (conditioningDataIds.Contains(s.Id))
                        CopyStepScalar(cProc, otherProc, s.Id);
                }
            }

            // The mode is stored only if the step already has the mode scalar; otherwise the
            // result is dropped.
            if (cProc.ScalarPool.MainBucket.Contains(TartScalarIds.ProcedureCondMode))
                ((SuperValue)cProc.ScalarPool.MainBucket[TartScalarIds.ProcedureCondMode]).SetValue((int)mode);
        }

        private bool checkConditioningStep(Procedure step)
        {
            ConditioningCntrlType type = (ConditioningCntrlType)step.RampType;
            return type == ConditioningCntrlType.HeatOnRestart || type == ConditioningCntrlType.Maintain;
        }

        /// <summary>
        /// Walks back from stepIndex, including the step itself and disabled steps. A stop-motor
        /// delay that has a motor mode scalar decides the answer (true when the mode is Off). Other
        /// delays, and stop-motor delays without the scalar, are passed over. The first non-delay
        /// step, or reaching step 0, gives false.
        /// </summary>
        private bool isMotorOff(IProcedure proc, int stepIndex)
        {
            bool result = false;
            for (int i = stepIndex; i >= 0; i--)
            {
                Procedure p = (Procedure)proc.GetStep(i);
                if (p.ProcedureType == ProcedureType.Delay && p.RampType == (int)DelayCntrlType.StopMotor)
                {
                    if (bProcHasScalar(p, TartScalarIds.ProcedureDMAMotorMode))
                        return ProcInt(p, TartScalarIds.ProcedureDMAMotorMode) == (int)TimeOffCntrlType.Off;
                }
                else if (p.ProcedureType != ProcedureType.Delay)
                    return false;
            }

            return result;
        }

        // condMode 0 = none, 1 time, 2 OscData, 3 TransData, 4 OscNoData
        private enum CondMode { None, Time, OscData, TransData, OscNoData }
    }
}
