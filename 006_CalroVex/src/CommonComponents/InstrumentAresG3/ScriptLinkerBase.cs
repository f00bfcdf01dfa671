using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode.BinOp;
using CalroVex.Vmb.ToolFactory;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.CompOp;
using System.Text;
using CalroVex.ISLCode.Args;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using System.Resources;
using CalroVex.Utils;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
    {
    public class ScriptLinkerBase : IslLinker
        {
        protected InstrumentGeneral.InstrumentType instrType;

        private readonly IMainApp mainApp;

        private const int defaultPointTime = 15;

        protected readonly List<IVMTFile> vmtFiles = new List<IVMTFile>();


        public ScriptLinkerBase(IMainApp theMainApp)
            {
            this.mainApp = theMainApp;
            }

        /// <summary>
        /// We need to copy our ISL source code to a location on disk before we
        /// can compile any code. This method just copies every resource defining
        /// our ISLCode to disk. The ISL source might be either in binary form - .ISE
        /// or in readable form - .ISI. 
        /// </summary>
        /// <param name="resourceFileName"> The ISE runtime, input-output compiled object code file. </param>
        /// <param name="destPath"> The destination location on disk where the ISL 
        ///                         source-code files are copied. </param>
        protected void loadResources(string resourceFileName, string destPath)
            {
            // The resource file holds the script files as byte[] entries and a version stamp as a
            // string of DateTime ticks. It is read twice: once here for the stamp, then again
            // after Reset for the files.
            ResourceReader rr = new ResourceReader(resourceFileName);
            try
                {
            IDictionaryEnumerator en = rr.GetEnumerator();

            // this mess of code reads the timestamp from the ISE file as a string. It
            // then parses it into a datetime. This is used to later check if the damelvotor
            // need to be updated. Originally the time was stored as a direct cast of the datetime.
            // This did not translate across different .Net versions - 3.5 vs 4.0. And it was very
            // sensitive to time-zone changes also.
            //
            // .Ticks is a long, and not sensitive to timezone changes.
            //
            DateTime checkCurFileTime = new DateTime();
            // If several string entries parse as a long, the last one wins. If none parse, the
            // stamp stays at default(DateTime), and that value is still compared and written to
            // ISE.ver.
            while (en.MoveNext())
                {
                if (en.Value is string)
                    {
                    long nTicks;
                    if (long.TryParse(en.Value.ToString(), out nTicks))
                        checkCurFileTime = new DateTime(nTicks);
                    }
                }

            // This starts true so that a new directory, or one with no ISE.ver, always gets the
            // files written out and compiled.
            bool bUpdate = true;
            string tsFileName = Path.Combine(destPath, "ISE.ver");

            // we need to create the directory if it doesn't exist
            if (!Directory.Exists(destPath))
                {
                Directory.CreateDirectory(destPath);
                }
            // if the directory already exists, and there is an ISE.ver in the directory
            // we can skip copying the files. The file is nice so we don't have to copy
            // each file to find the timestamp.
            else if (File.Exists(tsFileName))
                {
                // open the existing ver file
                using (BinaryReader br = new BinaryReader(new FileStream(tsFileName, FileMode.Open)))
                    {
                    // read back the timestamp
                    DateTime currFileTime = new DateTime(br.ReadInt64());

                    if (currFileTime == checkCurFileTime) // they are the same!
                        {
                        bUpdate = false; // don't need to update
                        }
                    }
                }

            // Old files are deleted before new ones are written, so a script removed from the
            // resources leaves no .ISI or .VMB behind for addFiles to pick up.
            if (bUpdate) // need to re-save the files
                {
                // delete all the .ISI and .VMB files in the directory so we don't leave any old files around.

                // first, delete all the ISI's
                DirectoryInfo di = new DirectoryInfo(destPath);
                IEnumerable<FileInfo> files = di.EnumerateFiles("*.ISI");
                foreach (FileInfo file in files) file.Delete();

                // then all the VMB's
                files = di.EnumerateFiles("*.VMB");
                foreach (FileInfo file in files) file.Delete();

                // return to the beginning of the file
                en.Reset();

                // now read each file in from the binary file
                while (en.MoveNext())
                    {
                    // steps and runfile - ignore schemas
                    if (en.Value.GetType() == typeof(byte[]))
                        {
                        string fn = Path.Combine(destPath, en.Key.ToString());
                        using (var bw = new BinaryWriter(new FileStream(fn, FileMode.Create)))
                            {
                            bw.Write((byte[])en.Value);
                            }
                        }
                    }

                // build the ISI file into VMB files
                IIslCodeTool islTool = new IslCodeTool(destPath);
                // Compilation only runs when the files were just rewritten. A matching stamp
                // reuses the .VMB files already on disk.
                islTool.BuildVMBFiles(instrType, false);

                // save the timestamp only once the files are written and built, so a failed
                // update is repeated on the next call
                using (BinaryWriter bw = new BinaryWriter(new FileStream(tsFileName,
                                                  FileMode.OpenOrCreate)))
                    {
                    // The tick count is always 8 bytes, so OpenOrCreate overwrites the old stamp
                    // completely without needing truncation.
                    bw.Write(checkCurFileTime.Ticks);
                    }
                }

                }
            finally
                {
                // we're done reading
                rr.Close();
                }
            }

        #region IslLinker implementation

        /// <summary>
        /// A compiled .vmb next to an .ISI is preferred. The .ISI is loaded directly only when no
        /// .vmb exists yet.
        /// </summary>
        protected override void addFiles(DirectoryInfo di)
            {
            if (di.Name.StartsWith(".")) return; // skip dot directories (like .svn or .git)

            string search = string.Format("*{0}", VMTFile.IsiFileExt);
            FileInfo[] files = di.GetFiles(search);
            foreach (FileInfo file in files)
                {
                string vmbFileName = Path.ChangeExtension(file.FullName, ".vmb");
                if (File.Exists(vmbFileName))
                    addVmtFile(vmbFileName);
                else addIsiBinFile(file.FullName);
                }

            DirectoryInfo[] subdirs = di.GetDirectories();
            // Subdirectories are handed to the base implementation, not back to this override.
            foreach (DirectoryInfo subdir in subdirs) base.addFiles(subdir);
            }

        private void addIsiBinFile(string fileName)
            {
            IBinOpList opList = new ISEBinFile(fileName);
            IslRecordList rl = new IslRecordList(opList);

            Add(rl);
            }

        private void addVmtFile(string fileName)
            {
            // Any record already registered under this file name is removed first, so reloading
            // the same file replaces it instead of adding it twice.
            Remove(fileName);

            IVMTFile vmtFile = new VMTFile(fileName);
            vmtFiles.Add(vmtFile);
            // The VMT is kept in vmtFiles even when its record is not an IslRecordList. Only the
            // linker record depends on the cast.
            var record = vmtFile.IslRec as IslRecordList;
            if (record != null)
                {
                record.FileName = fileName;
                Add(record);
                }
            }

        /// <summary>
        /// Returns the VMT for a procedure. A script is matched by path and compiled on first use.
        /// Other procedure types are matched by type, ramp type and instrument. Returns null when
        /// nothing matches.
        /// </summary>
        protected IVMTFile getVMT(IProcedure proc)
            {
            if (proc.ProcedureType == ProcedureType.Script)
                {
                ScalarPool scalars = proc.ScalarPool;
                var scriptPath = scalars[TartScalarIds.ISEScriptPath];
                var scriptContents = scalars[TartScalarIds.ISEScriptContents];

                string pathString = scriptPath.GetString();

                // check if the test's script is in our list
                foreach (var vmt in vmtFiles)
                    {
                    // A script that was already compiled is reused by exact path string. The same
                    // file reached through a differently written path is compiled again.
                    if (vmt.FileName == pathString)
                        return vmt;
                    }

                // not found - so generate it

                if (proc.RampType == (int)ScriptRampType.ISEscript)  // ISE scripts
                    {
                        {
                        ISLFile theIslFile = new FileOpList(pathString);

                        string islErr;

                        // A file-level error, such as an unreadable file, is reported with the
                        // code's message and stops here, before any compile error text is stored.
                        if (theIslFile.FileError != CodeError.NoError)
                            {
                            islErr = OpFactory.Instance.CodeErrStr(theIslFile.FileError);
                            throw new ProcFactoryException(ProcFacExceptionType.GenericScriptError,
                                                           islErr, pathString);
                            }

                        // report all compile errors
                        if (theIslFile.HasErrors)
                            {
                            StringBuilder errText = new StringBuilder();
                            foreach (string errStr in theIslFile.ErrorStrings())
                                errText.AppendLine(errStr);

                            // The compile errors are stored in the script contents scalar before
                            // throwing, so the procedure carries the error text instead of the
                            // source.
                            scriptContents.SetValue(errText.ToString());

                            throw new ProcFactoryException(ProcFacExceptionType.ISECompileError,
                            errText.ToString(), pathString);
                            }

                        scriptContents.SetValue(theIslFile.Source);

                        // SaveBinary writes the .ISI next to the source. The lines below read it
                        // back from that path to get the program names and build the VMT.
                        theIslFile.SaveBinary();

                        // Load .ISI from ISL file name path
                        string isiBackup = Path.ChangeExtension(pathString, "ISI");
                        IBinOpList backupOpList = new ISEBinFile(isiBackup);
                        IslRecordList isiBackupRecord = new IslRecordList(backupOpList);

                        List<string> progNameList = isiBackupRecord.GetProgNames();

                        // Bail unless there is exactly one prog name in the file
                        if (progNameList.Count != 1)
                            {
                            {
                            throw new ProcFactoryException(ProcFacExceptionType.ISENameError);
                            }
                            }

                        VMTFile tempVMT = new VMTFile(isiBackupRecord);
                        // make sure no other script already uses this tool name
                        foreach (IVMTFile vmtF in vmtFiles)
                            {
                            // The same tool name is allowed only when it comes from the same file,
                            // so recompiling one script does not collide with itself.
                            if (vmtF.ToolName == tempVMT.ToolName && vmtF.FileName != tempVMT.FileName)
                                {
                                string message = Resources.AresG2ScriptLinker2_getVMT_Duplicate_scriptnode_name_ + tempVMT.ToolName;
                                throw new ProcFactoryException(ProcFacExceptionType.ISENameError, message, pathString);
                                }
                            }
                        tempVMT.ProcType = ProcedureType.Script;
                        tempVMT.SetTestSubMode((ScriptRampType)ScriptRampType.ISEscript);
                        tempVMT.Save();

                        // addVmtFile reloads the saved file and adds it to vmtFiles. That is how
                        // the next call finds this script without compiling it again.
                        addVmtFile(tempVMT.FileName); // save the file in the list
                        // The record is flagged as temporary only after it has been added to the
                        // linker.
                        tempVMT.IslRec.TempRecord = true; // mark it as a temporary record
                        vmtFiles[vmtFiles.Count - 1].IslRec.TempRecord = true;

                        return tempVMT;
                        }
                    }

                else  // unsupported script format
                    {
                    throw new ProcFactoryException(ProcFacExceptionType.ScriptRampTypeNotSupported, Resources.AresG2ScriptLinker2_getVMT_Unsupported_format, pathString);
                    }
                }

            // compiled procedures (procedure and null procedures are excluded here)
            else if (proc.ProcedureType != ProcedureType.Procedure && proc.ProcedureType != ProcedureType.NullState)
                {
                foreach (var vmt in vmtFiles)
                    {
                    // The first VMT matching all three of type, ramp type and instrument wins, in
                    // the order the files were loaded.
                    if (vmt.ProcType == proc.ProcedureType && (int)vmt.TestSubMode == proc.RampType && vmt.InstrType == proc.InstrumentType)
                        {
                        return vmt;
                        }
                    }
                }

            // return null if it's not in the files, so the caller
            // can figure out what to do next.
            return null;
            }


        public void UpdateProcScalars(IProcedure p)
            {
            IVMTFile vmt = getVMT(p);

            // find the vmt tool and replace it's scalar values
            if (vmt != null)
                {
                // The procedure's main scalar bucket overwrites the VMT's scalars and is saved to
                // disk. When no VMT is found, nothing is written.
                vmt.ProcScalars.CopyFrom(p.ScalarPool.MainBucket);
                vmt.Save();
                }

            }

        #endregion

        /// <summary>
        /// These functions make it more readable to get and set various types of scalar
        /// variables from the procedure scalar pool.
        /// </summary>
        protected static bool bProcHasScalar(IProcedure proc, Guid id)
            {
            return proc.ScalarPool.MainBucket.Contains(id);
            }
        /// <summary>
        /// This throws ArgumentException when the id is missing, unlike the private getScalar
        /// helpers, which fall back to 0 or false.
        /// </summary>
        protected static Scalar ProcScalar(IProcedure proc, Guid id)
            {
            if (!bProcHasScalar(proc, id))
                throw new ArgumentException(string.Format("ProcScalar missing id {0}", id));

            return proc.ScalarPool.MainBucket[id];
            }

        protected static double ProcDouble(IProcedure proc, Guid id)
            {
            return ProcScalar(proc, id).GetDouble();
            }
        protected static int ProcInt(IProcedure proc, Guid id)
            {
            return ProcScalar(proc, id).GetInt();
            }
        protected static bool ProcBool(IProcedure proc, Guid id)
            {
            return ProcScalar(proc, id).GetBool();
            }

        /// <summary>
        /// The value is copied only when both procedures hold the scalar. Otherwise neither is
        /// touched and false is returned.
        /// </summary>
        protected static bool CopyStepScalar(IProcedure procDest, IProcedure procSource, Guid id)
            {
            if (bProcHasScalar(procDest, id) && bProcHasScalar(procSource, id))
                {
                Scalar sDest = ProcScalar(procDest, id);
                Scalar sSource = ProcScalar(procSource, id);

                sDest.CopyValueFrom(sSource);
                return true;
                }
            else
                return false;

            }

        /// <summary>
        /// Builds an IF_SKIP op that jumps to seqNum when the register equals 0. Unlike the add*
        /// builders below, it leaves the op's own sequence number unset and does not advance any
        /// counter.
        /// </summary>
        protected BinOp addIfSkip(int seqNum, ScriptRegDef regDef)
            {
            BinOp op = new BinOp(OpId.IF_SKIP);
            op.RegLength = 1;

            op.UVars[0].I = 0x2000500;
            op.UVars[1].I = (int)regDef;
            op.UVars[2].I = 0; // skip if == 0 
            op.UVars[3].I = seqNum; // seq num to skip to

            return op;
            }

        /// <summary>
        /// Sets a global register to a 128-bit Guid value.
        /// </summary>
        /// <param name="regDef">The global register identifier.</param>
        /// <param name="g">The Guid value to assign.</param>
        /// <param name="seqNum">Reference to a sequence number that is incremented after the operation is added.</param>
        /// <returns>A binary operator representing the set operation.</returns>
        protected BinOp addSetGuid(ScriptRegDef regDef, Guid g, ref int seqNum)
            {
            // The Guid fills the UVars from index 1 onward, after the register word.
            BinOp op = new BinOp(OpId.SET_GLOBAL);
            op.RegLength = 1;

            op.UVars[0].I = (int)regDef | 0x04000000;

            UVar.LoadGuid(g, op.UVars, 1);

            // Every add* builder takes the current number and advances the caller's counter, so
            // the ops of one list number themselves consecutively.
            op.SeqNum = op.SeqRef = seqNum++;
            return op;
            }
            
        /// <summary>
        /// This is a real simple function to initialize the global ISL registers.
        /// </summary>
        /// <param name="regDef">enumerated register to set</param>
        /// <param name="iVal">integer value to set the register to</param>
        protected BinOp addSetInt(ScriptRegDef regDef, int iVal, ref int seqNum)
            {
            BinOp op = new BinOp(OpId.SET_GLOBAL);
            op.IsTrace = TraceFlag;
            op.RegLength = 1;
            op.UVars[0].I = (int)regDef | 0x01000000;
            op.UVars[1].I = iVal;

            op.SeqNum = op.SeqRef = seqNum++;
            return op;
            }

        protected BinOp addSetInt(ScriptRegDef regDef, int[] iVal, ref int seqNum)
            {
            BinOp op = new BinOp(OpId.SET_GLOBAL);
            op.IsTrace = TraceFlag;
            op.RegLength = 1;

            op.UVars[0].I = (int)regDef | 0x01000000;

            // Each array element goes into the UVar after the register word. The array must not be
            // longer than the UVars the op holds.
            for (int i = 0; i < iVal.Length; i++)
                op.UVars[i + 1].I = iVal[i];

            op.SeqNum = op.SeqRef = seqNum++;
            return op;
            }

        protected BinOp addVoidOp(OpId id, ref int seqNum)
            {
            BinOp op = new BinOp(id);
            op.IsTrace = TraceFlag;
            op.RegLength = 1;
            op.SeqNum = op.SeqRef = seqNum++;
            return op;
            }

        protected BinOp addSetDbl(ScriptRegDef regDef, double dVal, ref int seqNum)
            {
            BinOp op = new BinOp(OpId.SET_GLOBAL_DBL);
            op.IsTrace = TraceFlag;
            op.RegLength = 1;

            op.UVars[0].I = (int)regDef | 0x01000000;
            // The double is split across UVars 2 and 3. UVar 1 is zeroed so no stale value sits
            // between the register word and the value.
            op.UVars[1].I = 0;

            Arg dbl = new Arg(dVal);
            dbl.SetDblUVar(op.UVars[2], op.UVars[3]);

            op.SeqNum = op.SeqRef = seqNum++;

            return op;
            }

        #region Procedure Subscript BinOps

        protected BinOp ProgSub(OpId id, string name, int seqNum)
            {
            BinOp op = new BinOp(id);

            op.SeqRef = op.SeqNum = seqNum;

            // 1 Int plus 0 terminated string, rounded using "/ 8 + 1" to a
            // multiple of 4.
            // 2 * (name.Length + 1) == size of name plus terminator in chars
            // 2 == sizeof(char)
            // 4 == chars per UVar
            // 1 == size of the first Int in the Prog Call
            // Integer div truncates, so "/ 8 + 1" always rounds up.
            int len = (2 * (name.Length + 1)) / 4 + 1;

            op.RegLength = len / 8 + 1;     // Total register length

            op.UVars[0].I = (int)0;
            op.UVars.SetString(1, name);

            return op;
            }

        protected BinOp[] ProgSubMulti(OpId id, string name, int seqNum)
            {
            // 1 Int plus 0 terminated string, rounded using "/ 8 + 1" to a
            // multiple of 4.
            // 2 * (name.Length + 1) == size of name plus terminator in chars
            // 2 == sizeof(char)
            // 4 == chars per UVar
            // 1 == size of the first Int in the Prog Call
            // Integer div truncates, so "/ 8 + 1" always rounds up.
            int len = (2 * (name.Length + 1)) / 4 + 1;
            // Each register carries 8 UVars, so regCount is the number of BinOps the call is split
            // into.
            int regCount = len / 8 + 1;

            BinOp opCall = new BinOp(id);
            opCall.IsTrace = TraceFlag;
            opCall.SeqRef = opCall.SeqNum = seqNum;
            opCall.RegLength = regCount;     // Total register length

            opCall.UVars[0].I = 0;
            opCall.UVars.SetString(1, name);

            BinOp[] outOps = new BinOp[regCount];

            for (var i = 0; i < regCount; i++)
                {
                // Each op starts as a copy of the full call, and then gets its own register
                // length, flags and slice of 8 UVars.
                outOps[i] = new BinOp(opCall);

                // set the register length
                if (i != 0) outOps[i].RegLength = 1;
                    {
                // The first op stores how many registers follow it, in the flag bits from 24 up.
                // Each later op stores its own index there. Example with 3 registers: 2, then 1,
                // then 2.
                int iReg = (i == 0 ? opCall.RegLength - 1 : i);
                outOps[i].Flags |= (uint)iReg << 24;
                    }
                // set the continuation flags
                if (i != 0) outOps[i].Flags |= 0x00800000;

                // set the parameters
                for (var j = 0; j < 8; j++)
                    {
                    // Op i carries UVars i*8 to i*8+7 of the combined call.
                    outOps[i].UVars[j] = opCall.UVars[i * 8 + j];
                    }
                }

            if (((OpId)id == OpId.SCC_PROG) || ((OpId)id == OpId.SCC_PROG_PTR))
                outOps[0].UVars[0].I = name.Length;

            return outOps;
            }

        #endregion

        /// <summary>
        /// Generates the ISL instructions to set the
        /// procedure step termination conditions. Set these
        /// variables before doing a startStep (and hence a save.)
        /// </summary>
        /// <param name="binOps">The BinOpList to populate with ISL commands.</param>
        /// <param name="seqNum">The next binOp sequence number to use.</param>
        /// <param name="p">The procedure we are setting the termination conditions for.</param>
        /// <param name="vmt">The VMT we're configuring.</param>
        protected void setStepTermination(BinOpList binOps, ref int seqNum, IProcedure p, IVMTFile vmt)
            {
            Guid eqValId;
            // if the linker doesn't calculate it, we can do it so the UI looks nice
            // GetStepPoints returns the total and gives the sub-step point count through the out
            // parameter. Both are sent to registers.
            int totalPoints = ProcPoints.GetStepPoints(p, out int subPoints);
            if (p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureStepPointEstimate))
                p.ScalarPool[TartScalarIds.ProcedureStepPointEstimate].SetValue(totalPoints);

            // set the points
            binOps.Add(addSetInt(ScriptRegDef.StepPoints, totalPoints, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.SubPoints, subPoints, ref seqNum));

            //
            // SET THE count duration
            //
            int countDuration = ProcPoints.GetStepTime(p); // 0 if termination isn't enabled. seconds.
            binOps.Add(addSetInt(ScriptRegDef.StepDuration, countDuration, ref seqNum));

            // if the linker doesn't calculate it, we can do it so the UI looks nice
            if (p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureStepTimeEstimate))
                p.ScalarPool[TartScalarIds.ProcedureStepTimeEstimate].SetNumericValue(countDuration);

            //
            // SET THE TERMINATION BIT FIELDS
            //

            // flag the type of operation and pass the number to change to on equality
            // 31 bits because the topmost bit is sign. reserve some
            bool terminationEnabled = getScalarBool(RheologyScalarIds.ProcedureTerminationComparisonEnabled, p);
            int terminationType = getScalarInt(RheologyScalarIds.ProcedureTerminationComparisonType, p);

            // bit layout:
            //   bit 0: enable 1/0
            //   bits 1-2: type (> or < respectively)
            //   bits left over, reserved - currently unused

            int termBits = terminationEnabled ? 1 : 0;
            // The type bit is always set, even when termination is disabled. Example: enabled with
            // type 1 gives 1|2 = 3. Disabled with type 0 gives 0|4 = 4.
            termBits |= terminationType == 1 ? 2 : 4; // setting 1 implies a ">" rather than "<". setting 0 is < OR UNSET

            //
            // INTERPRET THE VARIABLE WE ARE USING
            // copy the UI variable into our termination guid

            // the value can be adjusted based on some user settings
            // to make it match the variable. note the value is user setting converted
            double stepTermValue = getScalarDbl(RheologyScalarIds.ProcedureTerminationComparisonValue, p);

            // This may replace stepTermValue with its internal-unit value and sets eqValId. When
            // no variable applies, eqValId is Guid.Empty and the value is unchanged.
            GetStepTermEquilVariable(p, TermEqType.Termination, ref stepTermValue, out eqValId, mainApp); // get the variable out of the procedure

            // set the termination flags, variable and value
            binOps.Add(addSetInt(ScriptRegDef.StepTermBits, termBits, ref seqNum));
            // The variable Guid goes into four int registers, in chunk order 0 to 3. The script
            // compares the four ints rather than a Guid.
            binOps.Add(addSetInt(ScriptRegDef.StepTermVar1, GetGuidChunk(eqValId, 0), ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.StepTermVar2, GetGuidChunk(eqValId, 1), ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.StepTermVar3, GetGuidChunk(eqValId, 2), ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.StepTermVar4, GetGuidChunk(eqValId, 3), ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.StepTermValue, stepTermValue, ref seqNum));

            //
            // SET THE EQUILIBRIUM BIT FIELDS
            //

            bool equilibrationEnabled = getScalarBool(RheologyScalarIds.ProcedureTerminationEquilibriumEnabled, p);
            int equilibriumConsecutiveWithin = getScalarInt(RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin, p);

            // bit pattern
            //   bit 0: enable 1/0
            //   bits 1-8: number of consecutive selections that need to be within tolerance of the median value for at least the specified duration

            int eqBits = equilibrationEnabled ? 1 : 0;
            // The count is shifted past the enable bit. Example: enabled with 5 consecutive gives
            // 1 | (5 << 1) = 11.
            eqBits |= (equilibriumConsecutiveWithin << 1);

            // the value we are comparing to the step termination var
            double stepEquilValue = getScalarDbl(RheologyScalarIds.ProcedureTerminationEquilibriumTolerance, p);
            // only the variable is needed here, the tolerance is passed on as it is
            double equilVarValue = 0;

            GetStepTermEquilVariable(p, TermEqType.Equilibrium, ref equilVarValue, out eqValId, mainApp); // get the variable out of the procedure

            // set the equilibrium enabled flag
            binOps.Add(addSetInt(ScriptRegDef.StepEquilBits, eqBits, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.StepEquilVar1, GetGuidChunk(eqValId, 0), ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.StepEquilVar2, GetGuidChunk(eqValId, 1), ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.StepEquilVar3, GetGuidChunk(eqValId, 2), ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.StepEquilVar4, GetGuidChunk(eqValId, 3), ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.StepEquilValue, stepEquilValue, ref seqNum));

            // and if repeating
            int repeatProcOp = getScalarInt(RheologyScalarIds.TartProcRepeatOpType, p);
            double repeatProcVal = getScalarDbl(RheologyScalarIds.TartProcRepeatOpValue, p);
            GetStepTermEquilVariable(p, TermEqType.Repeat, ref repeatProcVal, out eqValId, mainApp); // get the variable out of the procedure

            // Remapping happens before RegScalar, so the register lookup uses the remapped id.
            RemapRepeatVariable(ref repeatProcVal, ref eqValId, repeatProcOp);

            // convert the variable into a register index of the VMT
            int iIndex = vmt.RegScalar(eqValId);
                        
            binOps.Add(addSetInt(ScriptRegDef.RepeatProcReg, iIndex, ref seqNum));
            binOps.Add(addSetInt(ScriptRegDef.RepeatProcOp, repeatProcOp, ref seqNum));
            binOps.Add(addSetDbl(ScriptRegDef.RepeatProcValue, repeatProcVal, ref seqNum));
            }
        
        /// <summary>
        /// Look up the procedure decimation flag and
        /// add the proper ISL command so the ARES logs
        /// the proper amount of data. Either log points
        /// or log time. Otherwise you'll go out of memory and
        /// your test will fail.
        /// </summary>
        protected void SetDecimation(BinOpList binOps, ref int seqNum, IProcedure p)
            {
            // figure out decimation on points
            int iDecimateMem = 0;

            bool bIsOSCCyclic = false;
            if ((p.ProcedureType == ProcedureType.Oscillation && p.RampType == (int)OscillationRampType.OscCyclic) ||
                (p.ProcedureType == ProcedureType.Other && p.RampType == (int)OtherRampType.TimeExp))
                {
                // With no acquisition mode scalar the mode counts as 0, which selects point
                // decimation for these ramp types.
                int iOscAcqMode = p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureOscAcqMode) ?
                            p.ScalarPool[RheologyScalarIds.ProcedureOscAcqMode].GetInt() : 0;

                bIsOSCCyclic = (iOscAcqMode == 0);
                }

            int iStepPointEstimate = p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureStepPointEstimate) ?
                p.ScalarPool[TartScalarIds.ProcedureStepPointEstimate].GetInt() :
                0;

            // Point decimation (2) is used when the estimate exceeds one million points or the
            // cyclic mode applies. Otherwise 0, meaning time. A missing estimate reads as 0 and so
            // does not trigger point decimation.
            iDecimateMem = (iStepPointEstimate > 1000000 | bIsOSCCyclic) ? 2 : 0; // decimate on points, otherwise on time

            // set the decimation
            binOps.Add(addSetInt(ScriptRegDef.Decimation, iDecimateMem, ref seqNum));
            }

        /// <summary>
        /// This builds the same bit layout as the termination bits in setStepTermination, and must
        /// stay in step with it.
        /// </summary>
        public static int GetStepTermBits(IProcedure p)
            {
            // flag the type of operation and pass the number to change to on equality
            // 31 bits because the topmost bit is sign. reserve some
            bool bTerminationEnabled = getScalarBool(RheologyScalarIds.ProcedureTerminationComparisonEnabled, p);
            int iTerminationType = getScalarInt(RheologyScalarIds.ProcedureTerminationComparisonType, p);

            int termBits = bTerminationEnabled ? 1 : 0;
            termBits |= iTerminationType == 1 ? 2 : 4; // setting 1 implies a ">" rather than "<". setting 0 is < OR UNSET

            return termBits;
            }

        /// <summary>
        /// This builds the same bit layout as the equilibrium bits in setStepTermination, and must
        /// stay in step with it.
        /// </summary>
        public static int GetStepEqBits(IProcedure p)
            {
            bool equilibrationEnabled = getScalarBool(RheologyScalarIds.ProcedureTerminationEquilibriumEnabled, p);
            int equilibriumConsecutiveWithin = getScalarInt(RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin, p);

            int eqBits = equilibrationEnabled ? 1 : 0;
            eqBits |= (equilibriumConsecutiveWithin << 1);

            return eqBits;
            }

        /// <summary>
        /// This gets the step termination values from a procedure.
        /// It also transforms those values from display to the values
        /// necessary for the .ISE interpreter, and makes sure the 
        /// step termination variable is opened so we can monitor it
        /// during the step.
        /// </summary>
        /// <param name="p">The procedure to read.</param>
        /// <param name="termEq">Which of termination, equilibrium or repeat to look up.</param>
        /// <param name="stepTermValue">The value, converted from display to internal units.</param>
        /// <param name="varId">The selected variable, or Guid.Empty.</param>
        /// <param name="mainApp">The application; the default application when null.</param>
        /// <returns>True if the step uses a variable.</returns>
        public static bool GetStepTermEquilVariable(IProcedure p, TermEqType termEq, ref double stepTermValue, out Guid varId, IMainApp mainApp = null)
            {
            // A null application falls back to MainApp.App. The application must implement
            // IVariablesApp, or the cast below throws.
            mainApp = mainApp ?? MainApp.App;

            // the user can select one of many variables for termination and equilibrium
            Guid stepTermVar = Guid.Empty;

            // out variable
            varId = Guid.Empty;

            // it is also apparently possible for there to be no variable set, in which case we use none
            IVariablesHandler vh = ((IVariablesApp)mainApp).VariablesHandler;

            // figure out what's the actual guid for this potentially dynamic guid
            switch (p.ProcedureType)
                {
                case ProcedureType.Oscillation:
                    {
                    OscillationRampType oscType = (OscillationRampType)p.RampType;

                    if (oscType == OscillationRampType.MultiWaveForm)
                        {
                        // Each list is indexed by the TermEqType value, so the lists must keep the
                        // order termination, equilibrium, repeat.
                        stepTermVar = oscMultiWaveVarList[(int)termEq];
                        break;
                        }
                    if (oscType == OscillationRampType.OscCyclic)
                        {
                        stepTermVar = stepVarList[(int)termEq];
                        break;
                        }

                    // Oscillation ramp types other than the two above use the standard oscillation
                    // list.
                    stepTermVar = oscVarList[(int)termEq];
                    }
                    break;
                case ProcedureType.SimpleOscillation:
                    stepTermVar = oscVarList[(int)termEq];
                    break;
                case ProcedureType.Step: // always step
                    {
                    stepTermVar = stepVarList[(int)termEq];
                    break;
                    }
                case ProcedureType.Flow:
                    stepTermVar = flowVarList[(int)termEq];
                    break;
                case ProcedureType.Other:
                    {
                    OtherRampType otherType = (OtherRampType)p.RampType;

                    if (otherType == OtherRampType.Extension || otherType == OtherRampType.DeviationAndLoop)
                        {
                        stepTermVar = extVarList[(int)termEq];
                        }
                    else if (otherType == OtherRampType.Gap || otherType == OtherRampType.Cure)
                        {
                        stepTermVar = gapVarList[(int)termEq];
                        }
                    else if (otherType == OtherRampType.Time || otherType == OtherRampType.TimeExp)
                        {
                        stepTermVar = stepVarList[(int)termEq];
                        }
                    else if (otherType == OtherRampType.Torque)
                        {
                        stepTermVar = stepVarList[(int)termEq];
                        }
                    else if (otherType == OtherRampType.IsoForce)
                        {
                        stepTermVar = isoForceVarList[(int)termEq];
                        }

                    }
                    break;
                case ProcedureType.Conditioning: // temp. silly to check for temp, but leave this here in case we put other conditioning in here
                    {
                    ConditioningCntrlType condType = (ConditioningCntrlType)p.RampType;
                    if (condType == ConditioningCntrlType.Temperature)
                        {
                        stepTermVar = stepVarList[(int)termEq];
                        }

                    }
                    break;
                case ProcedureType.SimpleStepTime:
                case ProcedureType.SimpleTemperatureRamp:
                case ProcedureType.SimpleTemperatureStep:
                    stepTermVar = stepVarList[(int)termEq];
                    break;
                // Unlisted procedure types, and unlisted ramp types above, leave stepTermVar
                // empty. The method then returns false with varId empty.
                default:
                    break;
                }

            // if we found a guid to use
            if (stepTermVar != Guid.Empty)
                {
                // fetch the guid of the variable the user selected
                Variable v = VariablesManager.Instance.FindVariable(stepTermVar);

                if (v != null)
                    {
                    List<Guid> variables = v.GetVariableIds();

                    // make sure the variables list is cool
                    foreach (var guid in variables)
                        {
                        var temp = VariablesManager.Instance.FindVariable(guid);
                        }


                    // alter the step term value if necessary 
                    int iVar = getScalarInt(stepTermVar, p);

                    // An index past the end of the list leaves varId empty and stepTermValue
                    // unconverted.
                    if (variables.Count > iVar)
                        {
                        varId = variables[iVar];   // this is the actual guid for the variable. 

                        // get the variable and convert the display to internal
                        Variable var = VariablesManager.Instance.FindVariable(varId);
                        // The value is converted using the user's variable preferences, from
                        // display units to internal units.
                        stepTermValue = var.ConvertFromDisplay(stepTermValue,
                                              vh.VariablePreferences,
                                              null);
                        }
                    }
                }

            // returns true if the step uses a variable, or false for T Time which is the default
            return varId != Guid.Empty;
            }

        private void RemapRepeatVariable(ref double stepTermValue, ref Guid varId, int repeatOp)
            {
            // Only the frequency variable is remapped, to the frequency scalar id. The value and
            // repeat op are left as passed.
            if (varId == RheologyVariableConstants.ProcedureFrequency)
                {
                varId = RheologyScalarIds.ProcedureFrequency;
                }
            }

        #region Private Terminate/Equilibrate Variable Arrays

        // special function added because the oscillation procedures use non standard variable
        // lists, but then we need to added them in so we can use them.
        static readonly private List<Guid> oscVarList = new List<Guid>() {
                                        TartScalarIds.TartProcOscTermVars, /// terminate
                                        TartScalarIds.TartProcOscEquilVars, /// equilibrate
                                        TartScalarIds.TartProcOscRepeatVars // repeat
                                    };
        static readonly private List<Guid> oscMultiWaveVarList = new List<Guid>() {
                                        TartScalarIds.TartProcOscTermVars, /// terminate
                                        TartScalarIds.TartProcOscEquilVars, /// equilibrate
                                        TartScalarIds.TartProcOscMultiWaveRepeatVars // repeat
                                    };
        static readonly private List<Guid> stepVarList = new List<Guid>() {
                                        TartScalarIds.TartProcStepTermVars, /// terminate
                                        TartScalarIds.TartProcStepEquilVars, /// equilibrate
                                        TartScalarIds.TartProcStepRepeatVars // repeat
                                    };

        static readonly private List<Guid> flowVarList = new List<Guid>() {
                                        TartScalarIds.TartProcFlowTermVars, /// terminate
                                        TartScalarIds.TartProcFlowEquilVars, /// equilibrate
                                        TartScalarIds.TartProcFlowRepeatVars // repeat
                                    };

        static readonly private List<Guid> gapVarList = new List<Guid>() {
                                        TartScalarIds.TartProcGapTermVars, /// terminate
                                        TartScalarIds.TartProcGapEquilVars, /// equilibrate
                                        TartScalarIds.TartProcGapRepeatVars // repeat
                                    };

        static readonly private List<Guid> extVarList = new List<Guid>() {
                                        TartScalarIds.TartProcExtTermVars, /// terminate
                                        TartScalarIds.TartProcExtEquilVars, /// equilibrate
                                        TartScalarIds.TartProcExtRepeatVars // repeat
                                    };
        /// <summary>
        /// Iso-force shares the step lists for termination and equilibrium and has its own list
        /// only for repeat.
        /// </summary>
        static readonly private List<Guid> isoForceVarList = new List<Guid>() {
                                        TartScalarIds.TartProcStepTermVars, /// terminate
                                        TartScalarIds.TartProcStepEquilVars, /// equilibrate
                                        TartScalarIds.TartProcIsoForceRepeatVars // repeat
                                    };
        #endregion

        /// <summary>
        /// Gets the double, bool or int value from the scalar id given in the procedure.
        /// </summary>
        private static double getScalarDbl(Guid id, IProcedure p)
            {
            // Each getScalar helper returns 0 or false when the scalar is absent, so missing
            // settings read as disabled or zero instead of throwing.
            return p.ScalarPool.ContainsScalar(id) ? p.ScalarPool[id].GetNumericValue() : 0;
            }
        private static bool getScalarBool(Guid id, IProcedure p)
            {
            return p.ScalarPool.ContainsScalar(id) ? p.ScalarPool[id].GetBool() : false;
            }
        private static int getScalarInt(Guid id, IProcedure p)
            {
            return p.ScalarPool.ContainsScalar(id) ? p.ScalarPool[id].GetInt() : 0;
            }

        /// <summary>
        /// A 128-bit guid needs to be broken into four integer
        /// registers before it can be passed into the ISE test. This
        /// returns one of those 4 regular integers, so it can
        /// be compared in the ISE test loop.
        /// </summary>
        /// <param name="id">guid to split</param>
        /// <param name="iChunk">index of the integer chunk, 0 to 3</param>
        /// <returns>the guid chunk as an int</returns>
        public static int GetGuidChunk(Guid id, int iChunk)
            {
            // Chunk k takes bytes 4k to 4k+3 of ToByteArray, assembled low byte first. iChunk
            // outside 0 to 3 throws IndexOutOfRangeException. A top byte of 0x80 or more gives a
            // negative int.
            int iIndex = iChunk * 4;
            byte[] array = id.ToByteArray();
            int nNum = array[iIndex] | (array[iIndex + 1] << 8) | (array[iIndex + 2] << 16) | (array[iIndex + 3] << 24);
            return nNum;
            }

        /// <summary>
        /// These values index the per-procedure Guid lists, so they must stay 0, 1 and 2 in list
        /// order.
        /// </summary>
        public enum TermEqType : int
            {
            Termination = 0,
            Equilibrium = 1,
            Repeat = 2
            }



        }
}
