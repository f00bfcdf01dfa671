using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.Vmb;
using CalroVex.Vmb.ToolFactory;
using CalroVex.ISLCode;
using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.ISLRecords;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using GeometryEnum = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public sealed class AresG3ScriptLinker2: ScriptLinkerBase, IScriptLinker
    {
        public const string UseFileNameMarker = "_UseFile";
        private readonly List<string> errorStrings;

        // vmt serialization support
        private readonly ArbySetMgr arbyMgr;

        // handle geometry, normal flow, and AC FRT sample options on SetNormXducer
        private void SetNormXducer(BinOpList binOps, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure proc, GeometryEnum geomType, ref int seqNum)
        {
            int fLgkRT_Mode = 0;
            int fLgk_TqFRT = 0;
            if (proc.StepCount>0 && CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentHelper.IsAresInstrument(this.instrType))
            {
                int stepCount = proc.StepCount;
                for (int i=0; i<stepCount; i++)
                {
                    if (!proc.GetStepDisabledState(i))
                    {
                        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure ptl = proc.GetStep(i);
                        if (ptl.ProcedureType != CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.NestedProcedure)
                        {
                            // The first enabled non-nested step decides the mode: 1 if GetFRTMode
                            // is true, otherwise 2. With no such step both registers stay 0.
                            fLgkRT_Mode = AresTartTest.GetFRTMode(ptl.ProcedureType, ptl.RampType, geomType) ? 1 : 2;
                            fLgk_TqFRT = 1; //BULK torque Transducer
                            break;
                        }
                    }
                }
                // The second pass gives a nested RampType 5 step placed before any plain step the
                // chance to reset both modes to 0. It applies only when that step's
                // manage-transducer scalar is missing or non-zero.
                for (int i = 0; i < stepCount; i++)
                {
                    if (!proc.GetStepDisabledState(i))
                    {
                        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure ptl = proc.GetStep(i);
                        if (ptl.ProcedureType == CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.NestedProcedure)
                        {
                            if (ptl.RampType == 5)
                            {
                                CalroVex.CommonComponents.General.Scalar manageScalar = ((CalroVex.CommonComponents.General.IHasScalars)ptl).ScalarPool[TartScalarIds.ProcedureManageXducerMode];
                                // A missing scalar is treated as on.
                                bool manageXducer = manageScalar == null || ((CalroVex.CommonComponents.General.SuperValue)manageScalar).GetInt() != 0;
                                if (manageXducer)
                                {
                                    fLgkRT_Mode = 0;
                                    fLgk_TqFRT = 0;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            fLgkRT_Mode = AresTartTest.GetFRTMode(ptl.ProcedureType, ptl.RampType, geomType) ? 1 : 2;
                            fLgk_TqFRT = 1;
                            break;
                        }
                    }
                }
            }

            binOps.Add(addSetInt(ScriptRegDef.NormFRTMode, fLgkRT_Mode, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.TqFRTMode, fLgk_TqFRT, ref seqNum));
            
        }
        private void HardwareOptions(BinOpList binOps, ITartInstrument tartInstr, ref int seqNum)
        {
            //get the active options
            int option = tartInstr.GeneralScalars.Bucket.Contains(TartScalarIds.ActiveOptionID) ?
                tartInstr.GeneralScalars.Bucket[TartScalarIds.ActiveOptionID].GetInt() : 0;
            binOps.Add(addSetInt(ScriptRegDef.ActOptID, option, ref seqNum));
        }
        private bool SetOspOptions(BinOpList binOps, ITartInstrument tartInstr, 
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geom, ref int seqNum)
        {
            bool OSPEnabled = true; //Assume we don't have an error

            int gOSPEnable = 0;
            double fOspAngle = 0.0;
            bool bOspModeEnabled = ((AresTartScalars)tartInstr.GeneralScalars).OSPEnabled;
            // OSP geometry without OSP mode makes this return false, but both registers are still
            // written as 0.
            if (GeometryAresG3Helper.IsOspDMA(geom)){
                if (bOspModeEnabled){
                  fOspAngle = GeometryAresG3Helper.OrientationAngle(geom);
                  gOSPEnable = 1;
                }else
                  OSPEnabled = false; //We need to cancel the test, because they are running OSP geom and not OSP mode?
            }

            binOps.Add(addSetInt(ScriptRegDef.OspDMAFlag, gOSPEnable, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.OspAngle, fOspAngle, ref seqNum));

            return OSPEnabled;
        }
        private void GapClosureOptions(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geom, BinOpList binOps, ITartInstrument tartInstr, ref int seqNum)
        {
            // Each register gets an int or double set op depending on the boxed value's type.
            // Values of any other type are dropped without a message.
            Dictionary<ScriptRegDef, object> instClosure = ((AresG3StageCntrl)tartInstr.StageControl).GetInstrumentClosure(geom);
            foreach (ScriptRegDef regDef in instClosure.Keys)
            {
                object value = instClosure[regDef];
                if (value is int)
                    binOps.Add(addSetInt(regDef, (int)value, ref seqNum));
                else if (value is double)
                    binOps.Add(addSetDbl(regDef, (double)value, ref seqNum));
            }
        }
        private void CreepZero(BinOpList binOps, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure proc, ref int seqNum)
        {
            // no extra setup required for these instruments
            if (instrType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.ArresG3dma)
                return;

            // extra setup this time for the others...
            int zo_AcqFlt = 1;                                                          // Start off with rotation
            // We expect the very first check to see a procedure Start/Stop/Jump...
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType ptNext = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Start;

            if (proc.StepCount > 0)
            {
                int        iCount = proc.StepCount;
                
                for (int i = 0; i < iCount; i++)
                {
                    if (!proc.GetStepDisabledState(i))
                    {
                        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure ptl = proc.GetStep(i);                   

                        if (ptl.ProcedureType != CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.NestedProcedure)
                            if (ptNext == CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Start)
                                ptNext = ptl.ProcedureType; // save the first ProcedureType...

                        if (ptl.ProcedureType == CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.CreepRecovery)
                        {
                            // A CreepRecovery step with RampType 1 switches the acquisition filter
                            // to 2 and stops the scan. Any step seen after it cannot change
                            // ptNext.
                            if (ptl.RampType == 1) //We start with a CreepRecovery. Notice this will only happen if they disabled the PreTest
                            {
                                zo_AcqFlt = 2;                                                          // no rotation, force axial 
                                break;
                            }
                        }
                    }
                }
            }

            int        ptZeroTimeBits = 0;

            switch (ptNext)
            {
                case CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.CreepRecovery:      // axial time zero
                case CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.RelaxationModulus:
                    // Creep and relaxation as the first real step add bit 0x20 on top of the
                    // default 0x10.
                    ptZeroTimeBits = 0x10 | 0x20;
                        break;

                default:
                    ptZeroTimeBits = 0x10;                                    // normal stuff
                        break;
            }
            
            binOps.Add(addSetInt(ScriptRegDef.ZeroTimeBits, ptZeroTimeBits, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.AcqFilter, zo_AcqFlt, ref seqNum));
        }

        // constructor
        public AresG3ScriptLinker2(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType instrType,
                                   string rootDir, string scriptResourceFile, bool updateFlag, IMainApp mainApp) : base (mainApp)
        {
            errorStrings = new List<string>();
            arbyMgr = new ArbySetMgr();
            this.instrType = instrType;        
            loadResources(scriptResourceFile, rootDir);
            
            DirectoryInfo dirInfo = new DirectoryInfo(rootDir);
            this.addFiles(dirInfo);
        }
        // list of error strings
        public List<string> ErrorStrings
        {
            get { return errorStrings; }
        }

        // search program vars
        private int baseAddr = 100;       // inital program memory address
        
        // tart access
        public ISuperTartDB SuperTart
        {
            set { superTart = value; }
        }
        
        // create an OK program, including the exec vector
        public CalroVex.ISLCode.BinOp.BinOpList BuildProcScript(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure proc,
                                       CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geom,
                                       CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample sample,
                                       ITartInstrument tartInstr)
        {
            int tempsteprepeat=0;
            // The list is rebuilt on every build; setExeVector reads it right after compiling.
            stepRepeatList = new List<int>();
            bool bUseSimpleMode = (((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasProcedureFactory)tartInstr).ProcedureFactory as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedureFactoryEx).IsSimpleStepProcedure(proc);

            // wether we are doing a creep pretest
            bool creepPretest = false;

            // make sure the serialiazer is flushed
            arbyMgr.Flush();

            // flush any errors
            this.Errors.Clear();
            this.clearCreepPretest();
            // The merge default comes from the sample. Each step's ProcedureMergeSimiliar can
            // change it while steps are built, and later steps see the latest value.
            this.bMergeFlag = sample.ScalarPool.MainBucket.Contains(ScalarIds.SampleMergeZones) ? sample.ScalarPool[ScalarIds.SampleMergeZones].GetBool() : false;
            

            int seqNum = 0;              // all instructions need a seq num

            int uProcedureSeqNum=0;

            BinOpList acsList = new BinOpList();

            #region Init
            // ProgInit needs to be called before any of the procedure allot sub-scripting are called
            buildProgInit(acsList, ref seqNum, proc, geom, sample, tartInstr);

            //--- For each procedure zone we build an ISL script ------------------------------
            for (int iZoneNumber = 0; iZoneNumber < proc.StepCount; iZoneNumber++)
            {
                //define the step's sub-procedure
                string subName = stepSubName + iZoneNumber.ToString("D3");
                acsList.Add(this.ProgSub(OpId.DefSub, subName, seqNum++));

                //tell the rest of the script what the current step is.
                acsList.Add(addSetInt(ScriptRegDef.ProcIndex, iZoneNumber, ref seqNum));

                //Get the current procedure...
                CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure procedure = proc.GetStep(iZoneNumber);

                // In simple-step mode disabled flags are ignored and every step is built as
                // enabled.
                bool stepIsDisabled = proc.GetStepDisabledState(iZoneNumber) && !bUseSimpleMode;

                
                tempsteprepeat = 1;
                bool stepRepeats = ((CalroVex.CommonComponents.General.IHasScalars)procedure).ScalarPool.ContainsScalar(CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureStepRepeatOn) ? ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)procedure).ScalarPool[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureStepRepeatOn]).GetBool() : false;
                if (stepRepeats){
                    // The stored count is the number of extra runs, so one is added. Example: a
                    // count of 2 means the step runs 3 times. If no count is stored, the step runs
                    // once.
                    tempsteprepeat = ((CalroVex.CommonComponents.General.IHasScalars)procedure).ScalarPool.ContainsScalar(CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureStepRepeatCnt) ? ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)procedure).ScalarPool[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureStepRepeatCnt]).GetInt() + 1 : 1;
                }
                // A disabled step gets a repeat count of 0 and still keeps its slot in
                // stepRepeatList, so the indexes stay aligned with the step subs.
                if (stepIsDisabled) tempsteprepeat = 0;
                stepRepeatList.Add(tempsteprepeat);

                //load the procedure's guid
                acsList.Add(addSetGuid(ScriptRegDef.StepID, procedure.Id, ref seqNum));

                //set the next seq num
                acsList.Add(addSetInt(ScriptRegDef.NextSeq, uProcedureSeqNum++, ref seqNum));

                // Unknown steps are rewritten in place to Oscillation with RampType 1, so this
                // changes the caller's procedure object.
                if (procedure.ProcedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Unknown)
                {
                    procedure.ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Oscillation;
                    procedure.RampType = 1;
                }
                // Special case creep pretest up front...
                if (procedure.ProcedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.NestedProcedure &&
                    procedure.RampType == 6 &&
                    !stepIsDisabled) //Pretest here!
                {
                    // The flag is set before the check, so later creep or rate-mode flow steps
                    // accept the pretest even if handleCreepPretest failed. That failure is
                    // reported separately.
                    creepPretest = true;
                    if (!handleCreepPretest(procedure, tartInstr))
                        this.Errors.Add(-1, CodeError.CreepPretestDefineError);
                }
                // is this a creep step, which needs a creep pretest before it?
                else if (procedure.ProcedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.CreepRecovery &&
                         procedure.RampType == 1 &&
                         !stepIsDisabled)
                {
                    // A creep step with RampType 1 is accepted only if an enabled pretest step
                    // came before it in the zone order.
                    if (!creepPretest)
                        this.Errors.Add(-1, CodeError.CreepPretestDefineError);
                }
                // is this flowRamp with negative ending shear rate
                else if (procedure.ProcedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.FlowSweep &&
                         (procedure.RampType == 9 || procedure.RampType == 1) &&
                         !stepIsDisabled)
                {
                    if (!handleFlowRampSign(procedure, tartInstr))
                        this.Errors.Add(-1, CodeError.ShearRateSignError);
                    if (((CalroVex.CommonComponents.General.IHasScalars)procedure).ScalarPool.ContainsScalar(CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureInitialType))
                    {
                        int samplingType = ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)procedure).ScalarPool[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureInitialType]).GetInt();
                        //Rate mode:
                        if (samplingType == 1)
                        {
                            if (!creepPretest) //the Pretest in front of the Flow step will take care of that
                                this.Errors.Add(-1, CodeError.CreepPretestDefineError); 
                        }
                    }
                }
                else if (procedure.ProcedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.FlowSweep &&
                        (procedure.RampType == 9 || procedure.RampType == 1) &&
                        !stepIsDisabled)
                {
                    if (!handleFlowRampSign(procedure, tartInstr))
                        this.Errors.Add(-1, CodeError.ShearRateSignError);
                }

                // retrieve tool
                IVMTFile vmt = getVMT(procedure);
                string toolName = vmt.ToolName;


                // Find procedure's tool in modulation block

                BinOp findProcToolBinOp = new BinOp(OpId.ModFind);     // subby call has a string to build
                findProcToolBinOp.RegLength = 1;
                findProcToolBinOp.UVars[0].I = 0;
                findProcToolBinOp.UVars[1].I = 1;
                findProcToolBinOp.UVars[2].I = 514; // current modulation register
                findProcToolBinOp.SeqNum = findProcToolBinOp.SeqRef = seqNum++;
                findProcToolBinOp.IsTrace = base.TraceFlag;

                acsList.Add(findProcToolBinOp);


                if (((CalroVex.CommonComponents.General.IHasScalars)procedure).ScalarPool.MainBucket.Contains(ScalarIds.ProcedureMergeSimiliar))
                {
                    Scalar scalar = ((CalroVex.CommonComponents.General.IHasScalars)procedure).ScalarPool[ScalarIds.ProcedureMergeSimiliar];
                    if (scalar != null)
                    {
                        bMergeFlag = scalar.GetBool();
                        acsList.Add(addSetInt(ScriptRegDef.MergeZones, bMergeFlag ? 1 : 0, ref seqNum));
                    }
                }
                //generate testid
                AresTestID testId = AresTartTest.GetAresTestID(procedure.ProcedureType, procedure.RampType);
                acsList.Add(addSetInt(ScriptRegDef.TestType, (int)testId, ref seqNum));

                // build parameter block
                string paramMethodName;
                BinOpList paramBlock = buildParamBlock(procedure, vmt, iZoneNumber, out paramMethodName);
                IslRecordList paramRecordList = new IslRecordList(paramBlock);
                paramRecordList.TempRecord = true;
                this.Add(paramRecordList);

                //if we get that many repeats, skip to the exec vector
                BinOp ifSkipToExec = addIfSkip(seqNum + 2, ScriptRegDef.CurrRepeat);
                ifSkipToExec.SeqNum = seqNum++;
                acsList.Add(ifSkipToExec);
                
                
                //call parameter block (shared with termination logic)
                acsList.AddRange(this.ProgSubMulti(OpId.CallSub, paramMethodName, seqNum++));
                
                //call yAcs

                BinOp op = new BinOp(OpId.GetSubPage);        // subby call has a string to build
                op.SeqNum = op.SeqRef = seqNum++;
                acsList.Add(op);

                acsList.AddRange(this.ProgSubMulti(OpId.CallSub, toolName, seqNum++));

                // return from the step sub

                op = new BinOp(OpId.RetSub);
                op.SeqNum = op.SeqRef = seqNum++;
                acsList.Add(op);

                // Building stops at the first error. The step block is still emitted for every
                // step, but BuildProgMain is then skipped because HasErrors is set.
                if (base.Errors.Count != 0) break;
            }

            //Building up the skip sequence that we use for termination
            buildSkipSeqNum(acsList);

            buildStepBlock(acsList, proc, ref seqNum);
            #endregion Init

            IslRecordList mainRecordList = new IslRecordList(acsList);
            mainRecordList.TempRecord = true;
            // The temporary records are flushed after compiling, so each build starts from an
            // empty set.
            Add(mainRecordList);

            // compile ACS script
            BinOpList  acsBinOps = !HasErrors ? BuildProgMain(mainName, BaseAddr) : null;

            // clear ACS script from storage for next pass
            FlushTempRecords();

            // save ACS script for access by TART
            if (acsBinOps != null)
                setExeVector(acsBinOps);

            
            // return for sanity check
            return acsBinOps;
        }
        //This function must be call after we execute the script
        public List<int> StepSeqList
        {
            get { return stepSeqList; }
        }
        // set the ACS script exec vector
        private void setExeVector(BinOpList ops)
        {
            //Clear previous buffer
            stepSeqList = new List<int>();

            int index = 0;
            foreach (BinOp op in ops)
            {
                if (op.ID == OpId.CallSub)
                {
                    int seqNum = op.UVars[0].I;
                    string name = op.UVars.GetString(1);
                    if (name.StartsWith(stepSubName))
                    {
                        // Each CallSub whose name starts with stepSubName takes the next entry
                        // from stepRepeatList, so the step calls must appear in the same order and
                        // number as the zones pushed in BuildProcScript.
                        int repeat = stepRepeatList[index++];
                        // Packs the repeat count into the upper 16 bits and the step's sequence
                        // number into the lower 16. Example: repeat 3, seq 250 gives 3<<16|250 =
                        // 196858. A sequence number of 65536 or more would spill into the repeat
                        // field.
                        int stepvector = repeat << 16 | seqNum;
                        stepSeqList.Add(stepvector);//Only supporting 16 bit SeqNumbers
                    }
                }
                else if (op.ID == OpId.RetSubMulti)
                    break;
            }
        }

        public List<IVMTFile> VMTFiles
        {
            get { return vmtFiles; }
        }

        #region PreTest
        //
        //handles replacing of zone0 CreepRecovery with the pretest values
        //
        private bool handleCreepPretest(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure p, ITartInstrument tartInstr)
        {
            // The mode and file scalars are indexed directly, so the step must carry them.
            int mode = ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[TartScalarIds.ProcedureCreepPreTestMode]).GetInt();

            // Use tart's current settings as if it were a preTest...
            if (mode == 1)
            {
                string value = ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[TartScalarIds.ProcedureSaveCreepFile]).GetBool() ?
                    ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[TartScalarIds.ProcedureCreepFileSavePath]).GetString() : "";
                // An empty path means no file is saved, and only the parameters are used for this
                // run.
                this.addCreepPretest(value); // null path only uses parameters for this generated file
                return true;
            }
            // read previously generated file...
            if (mode == 0)
            {
                string filePath = ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[TartScalarIds.ProcedureCreepFilePath]).GetString();
                CreepPreTest cp = CreepPreTest.Load(filePath);
                if (cp != null)
                {
                    // A file made on a different instrument type is rejected with a notification.
                    if (cp.InstrType != tartInstr.InstrumentType)
                    {
                        ((ITartInstrNotify)tartInstr.TartUI).Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Reject, TartInstrError.CreepPIDFailed, CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.CreepPreTestInstrumentMismatch);
                        return false;
                    }
                    // was the file actually generated by clicking SendParameters from the dialog?
                    if (cp.State == CreepPreTestState.OkCalc || cp.State == CreepPreTestState.OkSend)
                    {
                        // don't write Kp1 to tart...
                        double kn1 = cp.KoTau * cp.GeomStiffness;
                        ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[TartScalarIds.ProcedureMotPid1in]).SetNumericValue(cp.KiTau);
                        ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[TartScalarIds.ProcedureMotPid1kn]).SetNumericValue(kn1);
                        ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[TartScalarIds.ProcedureGeomStiffness]).SetNumericValue(cp.GeomStiffness);
                        ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[TartScalarIds.ProcedureCreepTqFilter]).SetValue(cp.TqFilter);
                        return true;
                    }
                }
            }
            return false;
        }
        private void clearCreepPretest()
        {
            creepPreTestFileNames = new List<string>();
            this.creepPreTestIndex = 0;				// running index into list
        }
        private void addCreepPretest(string fileName)
        {
            this.creepPreTestFileNames.Add(fileName);
        }
        public string NextCreepPreTestFile
        {
            get
            {
                if (this.creepPreTestFileNames == null) return null;
                if (this.creepPreTestFileNames.Count <= this.creepPreTestIndex) return null;
                // Each read advances the index, so every file name is handed out once per build,
                // in the order added. Null is returned once the list is used up.
                return this.creepPreTestFileNames[this.creepPreTestIndex++];
            }
        }
        #endregion PreTest
        #region FlowRamp

        //
        // Flow ramp ending shear rate CANNOT be negative
        //
        private bool handleFlowRampSign(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure p, ITartInstrument tartInstr)
        {
            int samplingType = ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[RheologyScalarIds.ProcedureSamplingType]).GetInt();

            if (samplingType == 1) //2-point:
            {
                double startShear = ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[RheologyScalarIds.ProcedureInitialShearRate]).GetNumericValue();
                double endShear = ((CalroVex.CommonComponents.General.SuperValue)((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[RheologyScalarIds.ProcedureFinalShearRate]).GetNumericValue();

                // A negative product means the start and end rates have opposite signs. A zero at
                // either end passes.
                if (startShear * endShear < 0)
                {
                        ((ITartInstrNotify)tartInstr.TartUI).Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Reject, TartInstrError.ShearRateSignMismatch);
                        return false;
                }
            }

            return true;
        }

        #endregion FlowRamp

        #region BuildProgInit

                            
        // Build The ProgInit And Data Init For The Procedure Script
        private void buildProgInit(BinOpList binOps, ref int seqNum,
               CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure proc,
               CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geom,
               CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample sample,
               ITartInstrument tartInstr)
        {
            bool bUseSimpleMode = (((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasProcedureFactory)tartInstr).ProcedureFactory as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedureFactoryEx).IsSimpleStepProcedure(proc);

            //Define The Procedure Specific Init Routine
            binOps.Add(this.ProgSub(OpId.DefSub, initName, seqNum++));

            //send procedure guid
            binOps.Add(addSetGuid(ScriptRegDef.ProcID, proc.Id, ref seqNum));

            //ALL IDAT FILES ARE CONTAINED IN .\TestFiles\Vectors\
            BinOp instruction = new BinOp(OpId.LoadString);
            instruction.IsTrace = base.TraceFlag;

            instruction.RegLength = 1;
            // Register 520 receives the marker string in place of a real file name.
            instruction.UVars[0].I = 520; //Location of the IDAT file (starting register for this data set)
            instruction.UVars.SetString(1, UseFileNameMarker);
            instruction.SeqRef = instruction.SeqNum = seqNum++;
            binOps.Add(instruction);

            //set first step num
            binOps.Add(addSetInt(ScriptRegDef.ProcIndex, -1, ref seqNum));

            // sync with other instruments...
            binOps.Add(addSetInt(ScriptRegDef.CurrStep, -1, ref seqNum));
            // bMergeFlag here comes from the sample only; per-step overrides are written later,
            // in the step that sets them.
            binOps.Add(addSetInt(ScriptRegDef.MergeZones, bMergeFlag ? 1 : 0, ref seqNum));

            GapClosureOptions(geom, binOps, tartInstr, ref seqNum);
            SetOspOptions(binOps, tartInstr, geom, ref seqNum);
            CreepZero(binOps, proc, ref seqNum);
            SetNormXducer(binOps, proc, geom.Type, ref seqNum);
            HardwareOptions(binOps, tartInstr, ref seqNum);

            //Call The wake-up routine
            string ACSMethodNameOpt;
            ACSMethodNameOpt = "utyWakeUp";
            binOps.Add(this.ProgSub(OpId.CallSub, ACSMethodNameOpt, seqNum++));

            // The default pretest runs unless simple mode is on or the first enabled step before
            // any plain step is nested RampType 5.
            if (!bUseSimpleMode && proc.StepCount > 0)
            {
                int stepCount = proc.StepCount;
                bool bIsAdvanceProcedure = true;
                for (int i = 0; i < stepCount; i++)
                {
                    if (!proc.GetStepDisabledState(i))
                    {
                        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure ptl = proc.GetStep(i);
                        if (ptl.ProcedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.NestedProcedure)
                        {
                            if (ptl.RampType == 5)
                            {
                                bIsAdvanceProcedure = false;
                                break;
                            }
                        }
                        else
                        {
                            // The scan stops at the first enabled plain step, so a RampType 5
                            // nested step after it does not cancel the default pretest.
                            break;
                        }
                    }
                }
                if (bIsAdvanceProcedure)
                {
                    // need to default the Pretest for EVERY instrument...
                    //We define the Pre-Procedure excitation for EVERY instrument on the A3 family
                    string ACSMethodNamePreTest = (instrType == CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.ArresG3dma) ? "utyDefPreDma" : "utyDefPre";

                    //Set the modulation block, then call The Default Pre Procedure Routine
                    binOps.Add(this.ProgSub(OpId.CallSub, "setModBlock", seqNum++));

                    binOps.Add(this.ProgSub(OpId.CallSub, ACSMethodNamePreTest, seqNum++));
                }
            }

            // We need to set the first two words to act as a shared variable regardless of where it has...
            binOps.Add(addSetInt(ScriptRegDef.ZoneNum, 0, ref seqNum));

            // return from the init sub
            binOps.Add(this.addVoidOp(OpId.RetSub, ref seqNum));
        }

        #endregion BuildProcInit
        #region BuildStepBlock
        
        //The entire step block derived from the procedure's volate templates
        private void buildStepBlock(BinOpList binOps, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure proc, ref int seqNum)
        {
            //define the proc main subproc
            binOps.Add(this.ProgSub(OpId.DefSubMulti, mainName, seqNum++));

            //call the init subproc
            binOps.Add(this.ProgSub(OpId.CallSub, initName, seqNum++));

            //the exec vector uses an absolute call that doesn't switch subpage.
            binOps.Add(this.ProgSub(OpId.CallSub, vectorExeName, seqNum++));
            
            //call each step's sub method.
            for (int i = 0; i < proc.StepCount; i++)
            {
                string stepSubName = AresG3ScriptLinker2.stepSubName + i.ToString("D3");

                //go to the next step sub
                binOps.Add(this.ProgSub(OpId.CallSub, stepSubName, seqNum++));
            }

            //return from inital subprogram
            binOps.Add(addVoidOp(OpId.RetSubMulti, ref seqNum));

            //return to main
            binOps.Add(addVoidOp(OpId.RetSub, ref seqNum));
        }
        private void buildSkipSeqNum(BinOpList ops)
        {
            int curraddress = BaseAddr;
            List<BinOp> testComparisonBinOps = new List<BinOp>();
            List<int> testAddresses = new List<int>();

            foreach (BinOp binop in ops)
            {
                if (binop.ID == OpId.IfSkipNe)
                {
                    // Only the low 16 bits of the first argument are compared against the register
                    // number; the upper bits are ignored for this match.
                    int reg = binop.UVars[0].I & 0xFFFF;
                    //register 509 is CurrRepeats              
                    if (reg == 509) testComparisonBinOps.Add(binop);
                    //register 511 is AbortTest register
                    else if (reg == 511) testAddresses.Add(curraddress);
                }
                curraddress++;
            }
            // The final target is two addresses before the end of the listing; curraddress has
            // already moved one past the last op at this point.
            testAddresses.Add(curraddress - 2); //add the last one which is the AbortAddress
            for (int i=0;i<testComparisonBinOps.Count; i++)
            {
                BinOp op = testComparisonBinOps[i];
                // The i-th repeat test jumps to the (i+1)-th abort-test address, skipping the
                // first one found. This pairing relies on the ops being emitted in one fixed
                // order, with addresses counted from BaseAddr at one per op.
                op.UVars[1].I = testAddresses[i + 1];
            }
        }
        
        // build up a parameter block
        private BinOpList buildParamBlock(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure p, IVMTFile vmt, int iZone, out string subName)
        {
            BinOpList binOps = new BinOpList();
            int seqNum = 0;
            

            //set the nameflag and size of the parameter block
            subName = string.Format("{0}.{1}", vmt.ToolName, iZone);
            binOps.AddRange(this.ProgSubMulti(OpId.DefSub, subName, seqNum++));

            BinOp op = new BinOp(OpId.LoadData);
            op.RegLength = 1;
            op.UVars[0].I = 2;
            op.UVars[1].I = vmt.ProcScalars.Count;
            UVar.LoadGuid(p.Id, op.UVars, 2);
            op.SeqNum = op.SeqRef = seqNum++;
            
            binOps.Add(op);

            // This must run before the scalars are serialized, so array data is tied to this
            // procedure instance.
            arbyMgr.SetArbyIndex(p);//Let the vstt file know what instance of the Procedure are we serializing

            CalroVex.CommonComponents.General.Scalar pmScl;

            // Load Procedures ScalarPool Defaults

            foreach (CalroVex.CommonComponents.General.Scalar vStt in vmt.ProcScalars)
            {
                // Procedure values overwrite the template defaults only where the procedure holds
                // a scalar with the same Id.
                pmScl = ((CalroVex.CommonComponents.General.IHasScalars)p).ScalarPool[vStt.Id];

                if (pmScl != null)
                    vStt.CopyFrom(pmScl);

                int procOfst = vmt.RegScalar(vStt.Id);

                //define the set to cross reference the parameter block offset with the guid
                op = new BinOp(OpId.LoadData);
                op.RegLength = 1;
                op.UVars[0].I = 1;

                op.UVars[1].I = procOfst;
                UVar.LoadGuid(vStt.Id, op.UVars, 2);
                op.SeqNum = op.SeqRef = seqNum++;

                binOps.Add(op);

                //set the data
                op = this.regScalarSet(vStt, procOfst, seqNum++);
                // Ops longer than one register are split into several ops before they are stored.
                if (op.RegLength > 1)
                {
                    IBinOpList opList = CalroVex.ISLCode.BinOp.BinOpList.SplitBigOp(op);
                    binOps.AddRange(opList);
                }
                else
                    binOps.Add(op);
            }
            setStepTermination(binOps, ref seqNum, p, vmt);
            SetDecimation(binOps, ref seqNum, p);
            //mark the end of parameters
            op = new BinOp(OpId.LoadData);
            op.RegLength = 1;
            op.UVars[0].I = 3;
            op.UVars[1].I = vmt.ProcScalars.Count;
            UVar.LoadGuid(p.Id, op.UVars, 2);
            op.SeqNum = op.SeqRef = seqNum++;
            binOps.Add(op);

            //return from parameter block
            op = new BinOp(OpId.RetSub);
            op.IsTrace = base.TraceFlag;
            op.SeqNum = op.SeqRef = seqNum++;
            binOps.Add(op);

            // return final ops list
            return binOps;
        }

        // emit the ACS load data instruction for a v-statistic
        private BinOp regScalarSet(CalroVex.CommonComponents.General.Scalar s, int reg, int seqNum)
        {
            // is this scalar linked to a register?
            if (reg == -1)
                return new BinOp(OpId.NoOp);

            // build category specific load op
            BinOp scalarOp;
            int count = s.Count;

            switch (s.StorageType)
            {
                case CalroVex.CommonComponents.General.ValueStorageType.Float:
                    scalarOp = new BinOp(OpId.LoadFloat);
                    // Eight values per extra register. Example: count 10 gives 10/8+1 = 2.
                    scalarOp.RegLength = count / 8 + 1;
                    // The value count goes in the top 8 bits and the register in the lower 24, so
                    // count must stay under 256.
                    scalarOp.UVars[0].I = count << 24 | reg;
                    for (int i = 0; i < count; i++)
                        scalarOp.UVars[i + 1].F = (float)s.GetDouble(i);
                    break;

                case CalroVex.CommonComponents.General.ValueStorageType.Int:
                    scalarOp = new BinOp(OpId.LoadInt);
                    scalarOp.RegLength = count / 8 + 1;
                    scalarOp.UVars[0].I = count << 24 | reg;
                    for (int i = 0; i < count; i++)
                        scalarOp.UVars[i + 1].I = s.GetInt(i);
                    break;

                case CalroVex.CommonComponents.General.ValueStorageType.Double:
                    scalarOp = new BinOp(OpId.LoadDataDouble); 	//To preserve resolution of Double small numbers
                    // Each double takes two slots plus one filler slot. Example: count 3 gives
                    // 2*4/8+1 = 2.
                    scalarOp.RegLength = 2 * (count + 1) / 8 + 1;
                    scalarOp.UVars[0].I = count << 24 | reg;
                    scalarOp.UVars[1].I = 0; //filler
                    for (int i = 0; i < count; i++)
                    {
                        CalroVex.ISLCode.Args.Arg mod = new CalroVex.ISLCode.Args.Arg(s.GetDouble(i));
                        mod.SetDblUVar(scalarOp.UVars[2 + 2 * i], scalarOp.UVars[3 + 2 * i]);
                    }
                    break;

                case CalroVex.CommonComponents.General.ValueStorageType.Bool:
                    scalarOp = new BinOp(OpId.LoadInt);
                    scalarOp.RegLength = count / 8 + 1;
                    scalarOp.UVars[0].I = count << 24 | reg;
                    for (int i = 0; i < count; i++)
                        scalarOp.UVars[i + 1].I = s.GetInt(i);
                    break;

                case CalroVex.CommonComponents.General.ValueStorageType.String:
                    scalarOp = new BinOp(OpId.LoadString);
                    string sVal = s.GetString();
                    // Example: a 5-character string gives 1+(6*2)/4 = 4 slots, and the register
                    // length comes to 1.
                    int sCount = 1 + (sVal.Length + 1) * 2 / 4; // 2 bytes/char; Assume 4 bytes/reg ...
                    scalarOp.RegLength = sCount / 8 + 1;
                    // SetData UVars: (count =? Strlen) << 24 | reg, ...chars
                    scalarOp.UVars[0].I = reg;
                    scalarOp.UVars.SetString(1, sVal);
                    break;

                default:
                    scalarOp = new BinOp(OpId.NoOp);
                    break;
            }
            // CalroVex.CommonComponents.General.Scalar took care of offset count
            scalarOp.SeqNum = scalarOp.SeqRef = seqNum;
            return scalarOp;
        }

        #endregion BuildStepBlock

    #region AresG3 Script Linker Members

        // base address of program memory (for now)
        public int BaseAddr
        {
            get { return baseAddr; }
            set { baseAddr = value; }
        }

        private int creepPreTestIndex;
        //Includes ALL pre-test Creep PID file names
        private List<string> creepPreTestFileNames;

        bool bMergeFlag;
        private ISuperTartDB superTart = null;

        // create program subs (names are hard coded for the yAcs library)
        private const string mainName = "ProgMain";
        private const string vectorExeName = "VectorStep";
        private const string initName = "ProgInit";
        private const string stepSubName = "StpSub";

        //these lists keeps track of sub procedures that needs to be called in the right order.  
        //they are reset each time a script is built.
        private List<int> stepSeqList;//contains both 16 bit target, and 16 bit number of times to repeat.
        private List<int> stepRepeatList;//number of times each step must repeat

        #endregion AresG3 Script Linker Members
    }
}
