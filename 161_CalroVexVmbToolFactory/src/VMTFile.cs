/*
 * Builds a tool description from a parsed ISL record list, and saves and loads it as a binary .vmb
 * file. The record-list constructor reads the single program block for the tool's name and
 * validity. It then turns the definition block into procedure scalars keyed by register number and
 * fills their values from the init block. Validity gates saving, and failures are reported through
 * MainAppNotify rather than thrown. FastWriteContent and FastReadContent carry the same fields in
 * the same order, and each count written only to the legacy format is read back ahead of its
 * section.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode.BinOp;
using CalroVex.Utils;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;
using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;

namespace CalroVex.Vmb.ToolFactory
{
    public class VMTFile : VMToolBase, IVMTFile, IVersionable
    {
        public const string       IsiFileExt        = ".isi";
        public const string       VmbFileExt        = ".vmb";
        public const string       VmgFileExt        = ".vmg";
        /// <summary>
        /// Byte length of a serialized Guid (16), used to read register Guids back from a stream.
        /// </summary>
        private readonly int      guidSize;

        /// <summary>
        /// Notification ids passed to MainAppNotify, one per failing operation, so each report can
        /// be told apart.
        /// </summary>
        private const ushort      vmtLoadFileBinaryNotify     = 29600;
        private const ushort      vmtSaveFileBinaryNotify     = 29601;
        private const ushort      vmtSaveFastNotify           = 29602;
        private const ushort      vmtLoadFastNotify           = 29603;
        private const ushort      vmtFastDeserializeNotify    = 29604;

        /// <summary>
        /// Separators for name/value strings in definition ops, so "name=value" and "name value"
        /// both split into two words.
        /// </summary>
        readonly char[]            parseInstrSepChars = {' ', '='};
        readonly ScalarPool        procScalars = new ScalarPool(ScalarBucketIdsInstrument.Procedure);
        /// <summary>
        /// Register number to scalar Guid. addProcScalar fills it together with regNames, and
        /// initScalar looks values up through it.
        /// </summary>
        readonly Dictionary<int,Guid> regScalars = new Dictionary<int, Guid>();
        readonly Dictionary<int,string> regNames = new Dictionary<int, string>();
        IBinOpList       binOps;
        IIslRecordList   islRec;
        bool             bvalid;
        /// <summary>
        /// Added to register numbers returned by RegScalar; not applied to the stored keys.
        /// </summary>
        int              regOffset;

        InstrumentType   instrType     = 0;
        ProcedureType    procType      = 0;
        int              testSubMode   = 0;
        Type             testSubModeEnumType;

        public static Guid ScriptVersionId = new Guid(" 761D4CBC-85AA-4cf6-8482-E2874DB8A9F9");

        /// ********************************************************
        /// 
        /// Constructors
        /// 
        /// ********************************************************

        public VMTFile()
        {
            // Leaves bvalid false, so Valid stays false until a parse or load succeeds.
            guidSize = Guid.Empty.ToByteArray().Length;
            bvalid   = false;
        }

        public VMTFile(VMTFile f)
            : base(f)
        {
            guidSize = Guid.Empty.ToByteArray().Length;
            // binOps is the same list object as the source's, not a copy.
            Op           = f.Op;
            bvalid       = f.Valid;
            FileName     = f.FileName;
            IsiFilename  = f.IsiFilename;
            ToolName     = f.ToolName;
            ProcType     = f.procType;
            InstrType    = f.instrType;
            FormCntrlID  = f.FormCntrlID;
            binOps       = f.binOps;
            testSubMode  = f.testSubMode;
            testSubModeEnumType = f.testSubModeEnumType;

        }

        /// <summary>
        /// The steps must run in this order: buildScalars registers the register-to-Guid pairs that
        /// initScalars needs to find each scalar. buildScalars and initScalars run even when
        /// parseBlock leaves the file invalid.
        /// </summary>
        public VMTFile(IIslRecordList r)
            : this()
        {
            islRec       = r;
            binOps       = r.Ops;
            IsiFilename  = r.FileName;

            // The binary file sits beside the source file with the extension swapped, e.g.
            // "tool.isi" gives "tool.vmb".
            FileName = Path.ChangeExtension(IsiFilename, VmbFileExt);

            parseBlock();
            buildScalars();
            initScalars();
        }
        /// <summary>
        /// Does not chain to this(), so it sets guidSize itself before loading, because
        /// FastReadContent needs it.
        /// </summary>
        public VMTFile(string fileName)
        {
            guidSize = Guid.Empty.ToByteArray().Length;


            FileName = fileName;
            // LoadFast reports its own failures and returns false instead of throwing, so callers
            // should check Valid on the result.
            LoadFast();
        }

        /// ********************************************************
        /// 
        /// Static File Methods
        /// 
        /// ********************************************************

        public static VMTFile LoadFileBinary(string fileName)
        {
            try
            {
                // A failed read inside the constructor is already reported and still returns an
                // object, so only exceptions escaping the constructor reach the catch below.
                VMTFile vt = new VMTFile(fileName);
                return vt;
            }
            catch (Exception ex)
            {
                String s = "VMT file load failed: " + fileName;
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, vmtLoadFileBinaryNotify, s, ex, false);
                return null;
            }
        }
        public static bool SaveFileBinary(VMTFile vmt)
        {
            // An invalid tool is refused without touching the disk and without a notification.
            if (!vmt.Valid)
                return false;
            
            try
            {
                return vmt.SaveFast();
            }
            catch (Exception ex)
            {
                String s = "VMT file save failed: " + vmt.FileName;
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, vmtSaveFileBinaryNotify, s, ex, false);
                return false;
            }

        }

        public bool Save()
        {
            return SaveFast();
        }

        public string BinaryFilename 
        {
            // Always derived from FileName, so a FileName still ending in .isi still maps to the
            // .vmb path.
            get { return Path.ChangeExtension(FileName, VmbFileExt);}
        }

        public bool SaveFast()
        {
            // Nothing is written for an invalid tool, so an existing .vmb file stays as it was.
            if (!Valid)
                return false;

            try
            {
                // Create truncates any existing file, so no old bytes remain at the end.
                using (Stream vmbStream = new FileStream(BinaryFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                using (BinaryWriter vmbWriter = new BinaryWriter(vmbStream, Encoding.UTF8))
                using (var triWriter = new Common.General.EAVDataFormat.LegacyTriFileFormatWriter(vmbWriter, true))
                    Write(triWriter, null);

            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, vmtSaveFastNotify, "VMT SaveFast failed", ex, false);
                bvalid = false;
                return false;
            }
            // Returns false after a failed write, and Valid becomes false as well.
            return true;
        }

        public bool LoadFast()
        {

            bool bLoadedProperly = true;
            
            try
            {
                // FileShare.None makes the open fail while another handle has the file open; that
                // failure goes to the outer catch as a load failure.
                using (Stream vmbStream = new FileStream(BinaryFilename, FileMode.Open, FileAccess.Read, FileShare.None))
                using (BinaryReader vmbReader = new BinaryReader(vmbStream, Encoding.UTF8))
                {
                    try
                    {
                        // A deserialization failure is reported separately and sets
                        // bLoadedProperly false, so the caller sees the failure.
                        bLoadedProperly = FastRead(vmbReader, null, null);
                    }
                    catch (Exception ex)
                    {
                        MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, vmtFastDeserializeNotify, "VMT FastDeserialize failed", ex, false);
                        bLoadedProperly = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, vmtLoadFastNotify, "VMT LoadFast failed", ex, false);
                return false;
            }
            
            // False when FastRead reports a failure or throws. Fields read before a failure keep
            // their new values.
            return bLoadedProperly;
        }
        /// ********************************************************
        /// 
        /// Interface and possibly useful properties
        /// 
        /// ********************************************************

        public override string ToString()
        {

            // The TestSubMode integer is printed as "RampType" without its enum type.
            string s = string.Format("ToolName: <{0}> File: <{1}> ProcType: {2} RampType: {3} >",
                this.ToolName, this.FileName, this.ProcType, this.TestSubMode);
            return s;
            
        }

        /// <summary>
        /// Writes to Trace in this order: the summary line, every procedure scalar, then both
        /// register maps.
        /// </summary>
        public void Dump()
        {
           
            Trace.WriteLine(this);
            Trace.WriteLine(" ****** ProcScalars **** ");
            foreach (var scalar in ProcScalars)
                Trace.WriteLine(dumpScalar(scalar));
            Trace.WriteLine(" ***** RegScalarDic ***** ");
            foreach (var key in regScalars.Keys)
                Trace.WriteLine(String.Format("[{0}] = {1}", key, regScalars[key]));
            Trace.WriteLine(" ****** RegNameDic ****** ");
            foreach (var key in regNames.Keys)
                Trace.WriteLine(String.Format("[{0}] = {1}", key, regNames[key]));
            


        }

        public void DumpIseRecords()
        {
            Trace.WriteLine(" ****** ISE Records **** ");
            // After a fast load, islRec is rebuilt from the loaded binOps, so these listings still
            // work.
            foreach (var rec in islRec)
                Trace.WriteLine(rec);
            Trace.WriteLine(" ******** ISE Ops ****** ");
            foreach (var op in binOps)
                Trace.WriteLine(op);
        }
        public void DumpParameters()
        {
            // Relies on each named register also having a scalar entry; addProcScalar and
            // FastReadContent fill both maps together.
            foreach (var key in regNames.Keys)
            {
                StringBuilder s = new StringBuilder();
                var guid =regScalars[key];
                String temp = String.Format("[{0}] = {1} ", key, regNames[key]);
                s.Append(temp.PadRight(45));
                var scalar = ProcScalars[guid];

                s.Append(dumpScalar(scalar));
                Trace.WriteLine(s.ToString());
            }
        }
        /// <summary>
        /// Same layout as DumpParameters but returned as text, one "\n"-terminated line per
        /// register.
        /// </summary>
        public string WriteParameters()
        {
            StringBuilder c = new StringBuilder();
            foreach (var key in regNames.Keys)
            {
                var guid = regScalars[key];
                String temp = String.Format("[{0}] = {1} ", key, regNames[key]);
                c.Append(temp.PadRight(45));
                var scalar = ProcScalars[guid];

                c.Append(dumpScalar(scalar));
                c.Append("\n");
            }
            return c.ToString();
        }

        /// <summary>
        /// Formats one scalar as its Guid, variable name and storage type with count, padded to 70
        /// columns, followed by every indexed value.
        /// </summary>
        string dumpScalar(Scalar s)
        {
            Variable v = VariablesManager.Instance.FindVariable(s.Id);
            // Scalars not known to VariablesManager still print, labelled "<unknown>".
            string name = v == null ? "<unknown>" : v.VariableText.Name;
            StringBuilder sb = new StringBuilder();
            
            string temp = String.Format("{0} <{1}>({2}:{3})",
                s.Id, name, s.StorageType, s.Count);


            sb.Append(temp.PadRight(70));
            if (s.StorageType == ValueStorageType.String)
            {
                for (int i = 0; i < s.Count; i++)
                    sb.Append(String.Format(" [{0}] = {1}", i, s.GetString(i)));
            }
            else
            {
                // Every non-string storage type, including Int and Guid, is read and printed as a
                // double.
                for (int i = 0; i < s.Count; i++)
                    sb.Append(String.Format(" [{0}] = {1}", i, s.GetDouble(i)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The file is valid only when there is exactly one program record and it is a block
        /// record.
        /// </summary>
        bool parseBlock()
        {
            bvalid = false;
            var blks = IslRec.GetProgRecords();
            
            if (blks.Count == 1)
            {
                // Op is set whenever there is exactly one program record, even if that record then
                // fails the block cast.
                Op = OpId.ISL_VMT;
                var block = blks[0] as IIslBlockRecord;
                if (block != null)
                {
                    this.ToolName = block.Name;
                    this.Description = block.Description;
                    // A null icon name keeps the current ImageName.
                    if (block.IconName != null)
                        this.ImageName = block.IconName;

                    bvalid = true;
                }
            }
            return bvalid;
        }

        /// <summary>
        /// Sets one classification from a "name=value" string. The name picks the enum type
        /// (procedure, instrument, or one of the ramp families that set the test sub-mode), and the
        /// value is parsed as a member of it.
        /// </summary>
        void parseInstrEnum(string s)
        {
            string[] words = s.Split(parseInstrSepChars);
            // Fewer than two words, e.g. a string with no separator, leaves every field unchanged.
            if (words.Length < 2)
                return;

            string enumName = words[0];
            string value = words[1];

            // An unrecognised enum name is ignored. An unknown value makes Enum.Parse throw, and
            // the exception propagates out of the record-list constructor.
            if (enumName == typeof(ProcedureType).Name)
                procType = (ProcedureType)Enum.Parse(typeof(ProcedureType), value);
            else if (enumName == typeof(InstrumentType).Name)
                instrType = (InstrumentType)Enum.Parse(typeof(InstrumentType), value);
            else if (enumName == typeof(OscillationRampType).Name)
                this.SetTestSubMode((OscillationRampType)Enum.Parse(typeof(OscillationRampType), value));
            else if (enumName == typeof(FlowRampType).Name)
                this.SetTestSubMode((FlowRampType)Enum.Parse(typeof(FlowRampType), value));
            else if (enumName == typeof(OtherRampType).Name)
                this.SetTestSubMode((OtherRampType)Enum.Parse(typeof(OtherRampType), value));
            else if (enumName == typeof(StepRampType).Name)
                this.SetTestSubMode((StepRampType)Enum.Parse(typeof(StepRampType), value));
            else if (enumName == typeof(ConditioningCntrlType).Name)
                this.SetTestSubMode((ConditioningCntrlType)Enum.Parse(typeof(ConditioningCntrlType), value));
            else if (enumName == typeof(ScriptRampType).Name)
                this.SetTestSubMode((ScriptRampType)Enum.Parse(typeof(ScriptRampType), value));
            else if (enumName == typeof(OrthogonalOscRampType).Name)
                this.SetTestSubMode((OrthogonalOscRampType)Enum.Parse(typeof(OrthogonalOscRampType), value));
        }
        /// <summary>
        /// Walks every definition-header block and registers one procedure scalar per definition
        /// op. It also records the instrument and procedure classification, so the register maps
        /// are complete before initScalars runs.
        /// </summary>
        void buildScalars()
        {
            // Add the version guid to the procScalars
            procScalars.MainBucket.Add(ScriptVersionId);
            // Store VMT Version in main bucket
            procScalars.MainBucket[ScriptVersionId].SetValue(Version);

            var blockList = IslRec.GetBlockRecords();
            foreach (var r in blockList)
            {
                if (r.ID == OpId.ISL_DefHeader)
                {
                    var def = r as IIslBlockRecord;
                    IBinOpList opList = def.ExtractBlock();
                    foreach (var op in opList)
                    {
                        // Continuation ops hold overflow data for the op before them and are not
                        // definitions themselves.
                        if (op.IsContin)
                            continue;

                        switch (op.ID)
                        {
                            case OpId.DEF_RegNumber:
                            case OpId.DEF_ScalName:
                            case OpId.DEF_ValType:
                            case OpId.DEF_VarName:
                            case OpId.DEF_VarValue:
                            case OpId.DEF_VarNameFixed:
                            case OpId.DEF_MultipleValues:
                            case OpId.DEF_MultipleNameFixed:
                                addProcScalar(op);
                                break;
                            case OpId.DEF_InstrEnum:
                                // The text starts after the first UVar, with a length argument of
                                // twice the remaining UVar count, (Count-1)*2, the same scheme
                                // addProcScalar uses from index 5.
                                string val =
                                        op.UVars.GetString(1, op.UVars.Count*2-2);
                                parseInstrEnum(val);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills values only for scalars already registered by buildScalars; ops for unknown
        /// registers are skipped through initScalar's false result.
        /// </summary>
        void initScalars()
        {
            var blockList = IslRec.GetBlockRecords();
            foreach (var r in blockList)
            {
                if (r.ID == OpId.ISL_InitHeader)
                {
                    var init = r as IslBlock;
                    IBinOpList opList = init.ExtractBlock();
                    foreach (var op in opList)
                    {
                        if (op.IsContin)
                            continue;
                        switch (op.ID)
                        {
                            case OpId.SAV_0B:
                            case OpId.SAV_1B:
                            case OpId.SAV_Arg:     
                            case OpId.SAV_StringResult:  
                                initScalar(op);
                                break;
                        }

                    }
                }

            }
        }



        /// <summary>
        /// Storage type for a scalar created from an op. Variable ops and their definition
        /// counterparts map in pairs, and any other op, e.g. DEF_ValType, defaults to Guid.
        /// </summary>
        static ValueStorageType opVst(IBinOp op)
        {
            switch (op.ID)
            {
                case OpId.VAR_VarDbl: 
                case OpId.DEF_VarName: return ValueStorageType.Double;
                case OpId.VAR_VarInt: 
                case OpId.DEF_RegNumber: return ValueStorageType.Int;
                case OpId.VAR_VarGuid:  
                case OpId.DEF_ScalName: return ValueStorageType.Guid;
                case OpId.VAR_VarStr:   
                case OpId.DEF_MultipleValues: return ValueStorageType.String;
            }
            return ValueStorageType.Guid;
        }

        /// <summary>
        /// Op layout: UVar 0 is the register number, UVars 1 to 4 form the scalar Guid, and the
        /// rest hold the register name.
        /// </summary>
        void addProcScalar(IBinOp op)
        {
            int regNumber = op.UVars[0].I;
            Guid guid = UVar.ForceGuid(op.UVars[1], op.UVars[2], op.UVars[3], op.UVars[4]);

            string s = op.UVars.GetString(5, (op.UVars.Count-5)*2);

            // A Guid not yet known to ScalarManager2 is created there and traced as missing.
            // DEF_MultipleValues creates a ramp, anything else a single value.
            if (!ScalarManager2.Instance.Contains(guid))
            {
                Trace.WriteLine("Missing:" + guid.ToString());

                var t = op.ID == OpId.DEF_MultipleValues ? SuperValueType.Ramp : SuperValueType.Single;

                ScalarManager2.Instance.Append(guid, opVst(op), t, true);
            }

            // Each map keeps its first entry, so a repeated register number or Guid does not
            // replace the earlier registration.
            if (!procScalars.MainBucket.Contains(guid))
                procScalars.MainBucket.Add(guid);
            if (!regScalars.ContainsKey(regNumber))
                regScalars.Add(regNumber, guid);

            if (!regNames.ContainsKey(regNumber))
                regNames.Add(regNumber, s);
            
        }

            /// <summary>
            /// The register UVar packs two values: the low 16 bits are the register and the top 8
            /// bits are the element count. E.g. 0x03000007 gives register 7 with 3 values, and a
            /// count of 0 is treated as 1. Bits 16 to 23 are ignored. Returns false when the
            /// register or its scalar is not registered, or the op kind is not handled.
            /// </summary>
            bool initScalar(IBinOp op)
        {
            int reg     = op.UVars[0].I;
            int regSmall = reg & 0xFFFF;
            int cnt     = (int)((reg & 0xFF000000) >> 24);
            if (cnt <= 0)
                cnt = 1;

            if (regScalars.ContainsKey(regSmall))
            {
                Guid guid = regScalars[regSmall];
                if (procScalars.MainBucket.Contains(guid))
                {
                    Scalar sp = procScalars.MainBucket[guid];
                    
                    // The count is set before any values, so the loops below run over exactly cnt
                    // elements.
                    sp.Count = cnt;

                    switch (op.ID)
                    {
                        case OpId.SAV_0B:
                            // Integer values come from UVars 1 through cnt, passed without an
                            // index.
                            for (int i=0;i<sp.Count;i++)
                                sp.SetValue(op.UVars[i+1].I);
                            break;
                        case OpId.SAV_1B:
                            for (int i=0;i<sp.Count;i++)
                                sp.SetValue(op.UVars[i+1].F);
                            break;
                        case OpId.SAV_StringResult:
                            // Each value is rebuilt from two consecutive UVars: element 0 from
                            // UVars 2 and 3, element 1 from UVars 4 and 5.
                            for (int i=0;i<sp.Count;i++)
                                sp.SetValue(i, UVar.FromDbl(op.UVars[2*i+2],op.UVars[2*i+3]));
                            break;
                        case OpId.SAV_Arg:
                            // A single string starting at UVar 1, whatever the packed count.
                            string val = op.UVars.GetString(1);
                            sp.SetValue(val);
                            break;
                        default:
                            return false;
                    }
                    return true;
                }
            }
            return false;
        }

        #region public properties
        public IIslRecordList IslRec
        {
            get
            {
                return islRec;
            }
        }
        public string IsiFilename { get; set; }
        public string FileName { get; set; }

        public OpId Op { get; set; }
        /// <summary>
        /// True only after parseBlock found one block record, or a load read true from the file. A
        /// failed SaveFast sets it back to false.
        /// </summary>
        public bool Valid
        {
            get { return bvalid; }
        }

        public ScalarBucket ProcScalars
        {
            get { return procScalars.MainBucket; }
        }

        public ScalarPool ProcScalarPool
        {
            get { return procScalars; }
        }

        public int RegOffset
        {
            get { return regOffset; }
            set { regOffset = value; }
        }
        /// <summary>
        /// Reverse lookup by a linear scan of the register map. E.g. register 7 with RegOffset 100
        /// returns 107; a Guid that is not registered returns -1 with no offset applied.
        /// </summary>
        public int RegScalar(Guid id)
        {
            foreach (int r in regScalars.Keys)
            {
                if (regScalars[r] == id)
                    return r + regOffset;
            }
            return -1;
        }
        public int FormCntrlID { get; set; }
        public InstrumentType InstrType
        {
            get
            {
                return instrType;
            }
            set
            {
                instrType = value;
            }
        }
        public ProcedureType ProcType
        {
            get
            {
                return procType;
            }
            set
            {
                procType = value;
            }
        }
        public int TestSubMode
        {
            get
            {
                return testSubMode;
            }
        }
        public Type TestSubModeEnumType
        {
            get
            {
                return testSubModeEnumType;
            }
        }
        /// <summary>
        /// T's underlying type must be int, because unboxing the enum to int throws
        /// InvalidCastException for any other size. The enum type is kept so the integer can be
        /// written back as the right enum.
        /// </summary>
        public void SetTestSubMode<T>(T subMode)
         where T : Enum
        {
            this.testSubModeEnumType = typeof(T);
            this.testSubMode = (int)((object)subMode);
        }
        #endregion

        #region IClonable
        public override Object Clone()
        {
            return new VMTFile(this);
        }
        #endregion

        /// <summary>
        /// Stored in the version scalar by buildScalars and passed to the serialization helpers.
        /// </summary>
        public byte Version
        {
            get { return 1; }
        }

        #region IFastSerialize

        /// <summary>
        /// Reads fields in the exact order FastWriteContent writes them. Any change to one side
        /// must be matched on the other, or every later field is misread.
        /// </summary>
        public bool FastReadContent(BinaryReader r, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // Strings
            ToolName    = r.ReadString();
            ImageName   = r.ReadString();
            Description = r.ReadString();
            Op          = (OpId)r.ReadUInt32();
            bvalid      = r.ReadBoolean();

            FormCntrlID = r.ReadInt32();

            instrType   = (InstrumentType) r.ReadInt32();
            procType    = (ProcedureType)r.ReadInt32();
            testSubMode = r.ReadInt32();

            FileName    = r.ReadString();
            IsiFilename = r.ReadString();

            
            // The scalar count written only to the legacy format is read and discarded so the
            // stream stays aligned; the bucket reads its own contents.
            int i = r.ReadInt32();

            ProcScalars.FastReadContent(r, log, thisVersion, thisByteCount, o);

            // Register Scalars
            i = r.ReadInt32();
            // Both maps are cleared before filling. A register number repeated in the stream makes
            // Dictionary.Add throw, and the load fails.
            regScalars.Clear();
            for (int loop = 0; loop < i; ++loop)
            {
                int regNum  = r.ReadInt32();
                // Exactly guidSize bytes per Guid; a truncated stream makes the Guid constructor
                // throw.
                Guid guid   = new Guid(r.ReadBytes(guidSize));
                regScalars.Add(regNum, guid);
            }

            // Register Names
            i = r.ReadInt32();
            regNames.Clear();
            for (int loop = 0; loop < i; ++loop)
            {
                int regNum  = r.ReadInt32();
                string s    = r.ReadString();
                regNames.Add(regNum, s);
            }


            // The byte length written before the operations is read and unused, because
            // BinOpList.Read consumes the list itself.
            i = r.ReadInt32();
            binOps = new BinOpList();
            binOps.Read(r);
            // The record list is rebuilt from the loaded operations, so IslRec and DumpIseRecords
            // work after a load as after parsing.
            islRec = new IslRecordList(binOps);
            return true;
        }

        public void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {
            // Write the fields that should be serialized
            writer.WriteField(entityId, Fields.ToolName, this.ToolName);
            writer.WriteField(entityId, Fields.ImageName, this.ImageName);
            writer.WriteField(entityId, Fields.Description, this.Description);
            // Enum fields are written together with a second, matching enum type, so the numeric
            // value is stored as a member of that type.
            writer.WriteEnumField(entityId, Fields.ISLOpCode, typeof(OpId), typeof(ISLOpCode), (uint)this.Op);
            writer.WriteField(entityId, Fields.Valid, this.Valid);
            writer.WriteField(entityId, Fields.FormControlId, this.FormCntrlID);
            writer.WriteEnumField(entityId, Fields.InstrumentType, typeof(InstrumentType), typeof(Common.LegacyTriFileFormat.InstrumentType), (int)this.instrType);
            writer.WriteEnumField(entityId, Fields.ProcedureType, typeof(ProcedureType), typeof(Common.LegacyTriFileFormat.ProcedureType), (int)this.procType);

            // The sub-mode enum type is whatever SetTestSubMode last recorded.
            writer.WriteEnumField(entityId, Fields.TestSubMode, testSubModeEnumType, typeof(RampType), testSubMode);

            writer.WriteField(entityId, Fields.FileName, this.FileName);
            writer.WriteField(entityId, Fields.IsiFileName, this.IsiFilename);

            // the above was CFile->Write() elements.
            // The below is VMTFile Serialize elements
            writer.WriteLegacyFormatOnly(this.ProcScalars.Count);
            EntityId scalarRecordsEntityId = writer.GetNextEntityId();
            // The scalar bucket is written as its own entity first, then linked to this object by
            // its entity id.
            this.ProcScalars.FastWriteContent(writer, scalarRecordsEntityId, o);
            writer.WriteField(entityId, Fields.ScalarBucket, scalarRecordsEntityId);

            // Register Scalars
            writer.WriteLegacyFormatOnly(this.regScalars.Count);
            foreach (var item in this.regScalars)
            {
                // Each register pair becomes a child entity holding the register and Guid, linked
                // to the parent by a RegisterAndScalar field.
                EntityId registerScalarEntityId = writer.GetNextEntityId();
                writer.WriteField(registerScalarEntityId, Fields.RegisterId, item.Key);
                writer.WriteField(registerScalarEntityId, Fields.ScalarId, item.Value);
                writer.WriteField(entityId, Fields.RegisterAndScalar, registerScalarEntityId);
            }

            // Register Names
            writer.WriteLegacyFormatOnly(this.regNames.Count);
            foreach (var item in this.regNames)
            {
                EntityId registerNameEntityId = writer.GetNextEntityId();
                writer.WriteField(registerNameEntityId, Fields.RegisterId, item.Key);
                writer.WriteField(registerNameEntityId, Fields.Name, item.Value);
                writer.WriteField(entityId, Fields.RegisterAndName, registerNameEntityId);
            }

            // The operation list is stored as one byte block, its length first. The external data
            // name is a fresh Guid in "n" format, so every save gives it a new name.
            byte[] serializedBinOps = this.binOps.ToBytes();
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.BinaryOperationsLength, serializedBinOps.Length);
            writer.WriteExternalDataField<Field<IImmutableList>>(entityId, Common.LegacyTriFileFormat.Fields.BinaryOperations, serializedBinOps, Guid.NewGuid().ToString("n"));


        }

        public short ObjectTypeId
        {
            get { return 9216; }
        }

        /// <summary>
        /// The helper checks the object type id and version and then calls FastReadContent; its
        /// result is returned unchanged.
        /// </summary>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper helper = new FastSerializationReadHelper(this.ObjectTypeId,
                this.Version, this.FastReadContent);

            return helper.Read(reader, log, this);
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            return this.FastRead(reader, log, context);
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when it is given; otherwise takes the writer's next id. The id is
            // returned so a caller can link this object from a parent entity.
            EntityId objEntityId = writer.GetNextEntityId(entityIdToUse: entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, objEntityId, ObjectTypeId, Version, 
                FastWriteContent, context);
            return objEntityId;
        }

        #endregion

    }

}
