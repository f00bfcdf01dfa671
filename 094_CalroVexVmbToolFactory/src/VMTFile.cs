/*
 * Builds and stores a tool description, either from a parsed ISL record list or from a .vmb binary
 * file. When it is built from records, the constructor first checks that the programming section
 * is a single block. It then collects the scalar-creating ops of ParamBlock records into a
 * procedure scalar bucket, along with register-to-GUID and register-to-name maps. Next it applies
 * InitBlock set-if ops: those before the first EndOfFunc go to the procedure bucket, and those
 * after it go to an Express child bucket seeded from the procedure scalars. Comment ops set the
 * instrument, procedure and sub-mode enums. Save writes everything through the legacy tri-file
 * writer, and the file-name constructor reads it back in the same field order through
 * FastReadContent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ISLCode;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.Utils;

namespace CalroVex.Vmb.ToolFactory
{
    /// <summary>
    /// Used to support the getting of VMT information out of an ISE file
    /// </summary>
    public class VMTFile : VMToolBase, IVMTFile, IVMTool, IVersionable
    {
        /// <summary>
        /// Extensions swapped in with Path.ChangeExtension; VmbFileExt names the binary file that
        /// SaveFast writes and LoadFast opens.
        /// </summary>
        public const string IsiFileExt = ".isi";
        public const string VmbFileExt = ".vmb";

        /// <summary>
        /// Codes passed to MainAppNotify.NotifyNoDialog, so that each load, save and deserialize
        /// failure path is reported under its own code.
        /// </summary>
        const ushort vmtLoadFileBinaryNotify = 29600;
        const ushort vmtSaveFileBinaryNotify = 29601;

        const ushort vmtSaveFastNotify = 29602;
        const ushort vmtLoadFastNotify = 29603;
        const ushort vmtFastDeserializeNotify = 29604;
        /// <summary>
        /// Key of the procedure scalar whose value buildProcedureScalars sets to Version; it is
        /// added before any register scalar.
        /// </summary>
        private static Guid ScriptVersionId = new Guid( "761D4CBC-85AA-4cf6-8482-E2874DB8A9F9" );
        /// <summary>
        /// Key of the child bucket in procScalars that ExpressScalars returns; the private
        /// constructor creates it empty.
        /// </summary>
        private static Guid ExpressBucketId = new Guid( "0B7F0F29-E03D-4287-8010-2C083F2E36AA" );

        #region constructor

        // NOTE -- the guidSize is always assumed to be 16 (sizeof(Guid))
        readonly int guidSize;
        /// <summary>
        /// Backing field for FormCntrlID; it is serialized directly in both FastReadContent and
        /// FastWriteContent.
        /// </summary>
        private int _formCntrlID = 0;

        /// <summary>
        /// Integer value of whichever sub-mode enum SetTestSubMode last received;
        /// testSubModeEnumType records that enum's type for the writer.
        /// </summary>
        private int testSubMode;
        private Type testSubModeEnumType;

        /// <summary>
        /// Split characters for comment text in parseInstrEnum, so both "Name Value" and
        /// "Name=Value" are accepted.
        /// </summary>
        readonly char[] parseInstrSepChars;
        /// <summary>
        /// Pool whose main bucket holds the procedure scalars and whose ExpressBucketId child holds
        /// the Express scalars.
        /// </summary>
        readonly ScalarPool procScalars;              // replacement for scalars
        /// <summary>
        /// Maps an ISE register number to the GUID of its scalar in ProcScalars; overrideScalar
        /// uses it to find the scalar that a set-if op targets.
        /// </summary>
        readonly Dictionary<int, Guid> regScalars;        // replacement for regScalarDic
        /// <summary>
        /// Maps the same register numbers to the names read from the create op; the dump and write
        /// methods look up regScalars with these keys.
        /// </summary>
        readonly Dictionary<int, string> regNames;         // replacement for regNameDic
        /// <summary>
        /// Op list of the record list, or the list rebuilt from the file in FastReadContent;
        /// FastWriteContent serializes it as raw bytes.
        /// </summary>
        IBinOpList binOps;
        /// <summary>
        /// Written into every serialized header; FastReadContent reads the Express bucket only when
        /// the stored version is 2 or higher.
        /// </summary>
        const int version = 2;
        /// <summary>
        /// Shared setup for both public constructors. It leaves Valid false, so nothing can be
        /// saved until parseBlock succeeds or a file supplies Valid.
        /// </summary>
        private VMTFile()
        {
            Guid dummy = Guid.Empty;
            // Yields 16, the byte count that FastReadContent reads for each stored register GUID.
            guidSize = dummy.ToByteArray().Length;

            _formCntrlID = 0;
            parseInstrSepChars = new char[] { ' ', '=' };

            procScalars = new ScalarPool( ScalarBucketIdsInstrument.Procedure );

            regScalars = new Dictionary<int, Guid>();
            regNames = new Dictionary<int, string>();

            InstrType = InstrumentType.Undefined;
            ProcType = ProcedureType.Undefined;
            testSubMode = 0;

            Valid = false;

            // Creates the Express child bucket up front, so ExpressScalars never returns a missing
            // bucket, even for files without Express data.
            procScalars.AddBucket( ExpressBucketId );
        }

        /// <summary> parse from IslRecordList </summary>
        public VMTFile(IIslRecordList r) : this()
        {
            // The order below matters. overrideScalar only changes scalars that
            // buildProcedureScalars has already added and registered in regScalars.
            IslRec = r;
            binOps = r.Ops;

            IsiFilename = r.FileName;
            // The tool is saved next to the source, for example a.isi becomes a.vmb.
            FileName = Path.ChangeExtension( IsiFilename, VmbFileExt );

            parseBlock();
            buildProcedureScalars();
            overrideProcedureScalars();

            // Express is seeded only after the procedure overrides, so it starts from those values
            // before its own overrides apply.
            foreach ( Scalar scalar in ProcScalars )
                ExpressScalars.Add( scalar );

            overrideExpressScalars();
        }

        /// <summary> parse from Fast File </summary>
        public VMTFile(string fileName) : this()
        {
            // If the file cannot be opened, LoadFast reports it and returns false, which is not
            // kept here; Valid then stays false, so Save writes nothing.
            FileName = fileName;
            LoadFast();
        }

        #endregion constructor

        #region Properties

        /// <summary> ISL Records that this Tool is constructed from </summary>
        public IIslRecordList IslRec { get; private set; }

        /// <summary> persistent scalars assigned to this instance. Includes scalars for express. </summary>
        public ScalarPool ProcScalarPool { get { return procScalars; } }

        /// <summary>
        /// The scalars of procedure
        /// Output registers for register operations are also scalars,
        /// plus fixed comment, otion scalars
        /// </summary>
        public ScalarBucket ProcScalars { get { return procScalars.MainBucket; } }

        /// <summary>
        /// The scalars used in Express
        /// </summary>
        public ScalarBucket ExpressScalars { get { return procScalars.GetChildBucket( ExpressBucketId ); } }

        /// <summary> sample characterization type </summary>
        public InstrumentType InstrType { get; set; }

        /// <summary> procedure type </summary>
        public ProcedureType ProcType { get; set; }

        /// <summary> original File Name - either .isi or .vmb </summary>
        public string FileName { get; set; }

        /// <summary> WPF Control Id </summary>
        public int FormCntrlID {
            // Property kept over a plain field so the value can be read and set from outside; the
            // same field is serialized.
            get { return _formCntrlID; }
            set { _formCntrlID = value; }
        }

        /// <summary> Original .isi file (if it exists) </summary>
        public string IsiFilename { get; set; }

        /// <summary>
        /// Set to OpId.Block by parseBlock when there is exactly one programming record; it is
        /// serialized as a uint enum field.
        /// </summary>
        private OpId Op { get; set; }

        // Will be false if any validation fails
        private bool Valid { get; set; }

        /// <summary> Derived from {Ramp, Stress Ramp, etc.} </summary>
        public int TestSubMode { get { return testSubMode; } }

        /// <summary> Derived from {Ramp, Stress Ramp, etc.} </summary>
        public Type TestSubModeEnumType { get { return testSubModeEnumType; } }

        /// <summary> TestSubMode Enum is derived from Procedure Type, so to 
        /// make this strongly typed, we have to set TestSubMode AND
        /// TestSubModeEnumType, which are not expected to change after this initialization </summary>
        /// <param name="subMode"></param>
        public void SetTestSubMode<T>(T subMode) where T : Enum
        {
            // The enum type is recorded so FastWriteContent can map the stored integer into the
            // legacy RampType field.
            testSubModeEnumType = typeof( T );
            // Unboxing to int only succeeds for enums with an int underlying type; any other
            // underlying type throws InvalidCastException.
            testSubMode = (int)(object)subMode;
        }
        #endregion Properties

        #region Methods

        /// <summary> returns -1, if no match found </summary>
        public int RegScalar(Guid id)
        {
            // Reverse lookup by scanning values. If several registers share one GUID, the first
            // key in dictionary enumeration order is returned.
            foreach ( int key in regScalars.Keys ) {
                if ( regScalars[key] == id )
                    return key;
            }

            return -1;
        }

        /// <summary>
        /// Load a .vmb (binary) file support
        /// </summary>
        /// <param name="fileName"></param>
        public static VMTFile LoadFileBinary(string fileName)
        {
            // Any exception thrown while building the object is reported and turns into a null
            // return instead of propagating.
            try {
                VMTFile objToCreate = new VMTFile( fileName );
                return objToCreate;
            } 
            catch ( Exception e ) {
                string text = "VMT file load failed: " + fileName;
                CalroVex.Utils.MainAppNotify.NotifyNoDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Failure,
                    vmtLoadFileBinaryNotify, text, e, ensureControlVisible: false );
            }
            return null;
        }

        /// <summary>
        /// Save .vmb (binary version)
        /// </summary>
        public bool Save()
        {
            // Saving is only possible when Valid is true; otherwise SaveFast returns false without
            // touching the file.
            return SaveFast();
        }

        /// <summary>
        /// Format Name string
        /// </summary>
        public override string ToString()
        {
            // TestSubMode is printed as its integer value under the RampType label.
            string returnString = string.Format( "ToolName: <{0}> File: <{1}> ProcType: {2} RampType: {3} >", ToolName, FileName, ProcType, TestSubMode );
            return returnString;
        }

        /// <summary>
        /// Display the variable scalars
        /// </summary>
        public void Dump()
        {
            Trace.WriteLine( this.ToString() );
            Trace.WriteLine( " ****** ProcScalars **** " );
            foreach ( Scalar s in ProcScalars ) 
                Trace.WriteLine( dumpScalar( s ) );
            Trace.WriteLine( " ***** RegScalarDic ***** " );

            // Lists the register-to-GUID map first and the register-to-name map second, so entries
            // can be matched by register key.
            foreach ( int key in regScalars.Keys ) 
                Trace.WriteLine( string.Format( "[{0}] = {1}", key, regScalars[key] ) );

            Trace.WriteLine( " ****** RegNameDic ****** " );
            foreach ( int key in regNames.Keys ) 
                Trace.WriteLine( string.Format( "[{0}] = {1}", key, regNames[key] ) );
        }

        /// <summary>
        /// Display the actual ISL records
        /// </summary>
        public void DumpIseRecords()
        {
            Trace.WriteLine( " ****** ISE Records **** " );
            // Prints the records first and then the op list stored in binOps.
            foreach ( IIslRecord r in IslRec as IslRecordList )
                Trace.WriteLine( r );

            Trace.WriteLine( " ******** ISE Ops ****** " );
            foreach ( IBinOp op in binOps )
                Trace.WriteLine( op );
        }

        /// <summary>
        /// Dump out the show values of all of the parameters setup by the form fill operation
        /// in a friendly way
        /// </summary>
        public void DumpParameters()
        {
            // Expects every register in regNames to also be in regScalars; addProcScalar keeps
            // this by adding both entries for the same register.
            foreach ( int index in regNames.Keys ) {
                StringBuilder sb = new StringBuilder();
                Guid id = regScalars[index];
                string s = string.Format( "[{0}] = {1} ", index, regNames[index] );
                // Padding to 45 characters lines up the scalar details in a column after the
                // register label.
                sb.Append( s.PadRight( 45 ) );
                Scalar scalar = ProcScalars[id];
                sb.Append( dumpScalar( scalar ) );
                Trace.WriteLine( sb.ToString() );
            }
        }

        /// <summary>
        /// Write out the show values of all of the parameters setup by the form fill operation
        /// in a friendly way
        /// </summary>
        public string WriteParameters()
        {
            // Same output as DumpParameters, but collected into one newline-separated string
            // instead of traced.
            StringBuilder sBuilder = new StringBuilder();
            foreach ( int index in regNames.Keys ) {
                Guid id = regScalars[index];
                string s = string.Format( "[{0}] = {1} ", index, regNames[index] );
                sBuilder.Append( s.PadRight( 45 ) );
                Scalar scalar = ProcScalars[id];
                sBuilder.Append( dumpScalar( scalar ) );
                sBuilder.Append( "\n" );
            }
            return sBuilder.ToString();
        }

        private string dumpScalar(Scalar s)
        {
            // The variable name is only for display; "<unknown>" is shown when VariablesManager
            // has no variable for this scalar id.
            Variable v = VariablesManager.Instance.FindVariable( s.Id );
            string varName = ( v == null ) ? "<unknown>" : v.VariableText.Name;
            StringBuilder sBuilder = new StringBuilder();
            // The header holds the id, name, storage type and element count, padded to 70
            // characters before the per-element values.
            string tmpStr = string.Format( "{0} <{1}>({2}:{3})", s.Id, varName, s.StorageType, s.Count );
            sBuilder.Append( tmpStr.PadRight( 70 ) );

            // String scalars are listed through GetString and all other storage types through
            // GetDouble, one "[i] = value" per element.
            if ( s.StorageType == ValueStorageType.String ) {
                for ( int i = 0; i < s.Count; i++ )
                    sBuilder.Append( string.Format( " [{0}] = {1}", i, s.GetString( i ) ) );
            } 
            else {
                for ( int i = 0; i < s.Count; i++ )
                    sBuilder.Append( string.Format( " [{0}] = {1}", i, s.GetDouble( i ) ) );
            }

            return sBuilder.ToString();
        }

        /// <summary>
        /// Check whether the block is complete and has all of the properties specified
        /// </summary>
        private bool parseBlock()
        {
            // By default, assume that we are not a valid parse
            Valid = false;

            // Get the list of programming records from the loaded ISL block
            IList<IIslRecord> recList = IslRec.GetProgRecords();

            // Make the following checks
            // 1. There is only one entry in the list
            // 2. The entry is a block record
            if ( recList.Count == 1 ) {
                // Set whenever there is exactly one record, even if it then turns out not to be a
                // block record.
                Op = OpId.Block;
                IIslBlockRecord blockRec = recList[0] as IIslBlockRecord;
                if ( blockRec != null ) {
                    // We have been passed a valid block card, extract out a usable entry point for extracting out the
                    // rest of the information
                    ToolName = blockRec.Name;
                    Description = blockRec.Description;
                    if ( blockRec.IconName != null )
                        ImageName = blockRec.IconName;
                    // Only reached when the single record is a block record; in every other case
                    // Valid stays false and SaveFast refuses to write.
                    Valid = true;
                }
            }

            // Return the result of the parse
            return Valid;
        }

        /// <summary>
        /// This function contains some hackish code that is used to parse out well known instrumentEnums
        /// It currently works only for INT based enums (and it is riddled with a bunch of typeinfo based
        /// casting and parsing
        /// </summary>
        private void parseInstrEnum(string s)
        {
            // Text must hold the enum type name and the value name separated by exactly one space
            // or '='. Split keeps empty pieces, so doubled separators leave pieces[1] empty.
            string[] pieces = s.Split( parseInstrSepChars );
            if ( pieces.Length < 2 )
                return;

            string enumName = pieces[0];
            string enumValueStr = pieces[1];
            // Names are matched against the enum type names themselves; Enum.Parse throws on a
            // value name that the enum does not define.
            if ( enumName == typeof( ProcedureType ).Name )
                ProcType = (ProcedureType)Enum.Parse( typeof( ProcedureType ), enumValueStr );
            else if ( enumName == typeof( InstrumentType ).Name )
                InstrType = (InstrumentType)Enum.Parse( typeof( InstrumentType ), enumValueStr );
            else if ( enumName == typeof( OscillationRampType ).Name )
                SetTestSubMode( (OscillationRampType)Enum.Parse( typeof( OscillationRampType ), enumValueStr ) );
            else if ( enumName == typeof( FlowRampType ).Name )
                SetTestSubMode( (FlowRampType)Enum.Parse( typeof( FlowRampType ), enumValueStr ) );
            else if ( enumName == typeof( OtherRampType ).Name )
                SetTestSubMode( (OtherRampType)Enum.Parse( typeof( OtherRampType ), enumValueStr ) );
            else if ( enumName == typeof( StepRampType ).Name )
                SetTestSubMode( (StepRampType)Enum.Parse( typeof( StepRampType ), enumValueStr ) );
            else if ( enumName == typeof( ConditioningCntrlType ).Name )
                SetTestSubMode( (ConditioningCntrlType)Enum.Parse( typeof( ConditioningCntrlType ), enumValueStr ) );
            else if ( enumName == typeof( ScriptRampType ).Name )
                SetTestSubMode( (ScriptRampType)Enum.Parse( typeof( ScriptRampType ), enumValueStr ) );
            else if ( enumName == typeof( OrthogonalOscRampType ).Name )
                SetTestSubMode( (OrthogonalOscRampType)Enum.Parse( typeof( OrthogonalOscRampType ), enumValueStr ) );
        }

        /// <summary>
        /// look through the ise statements and add everything we need
        /// to ProcScalars.</summary>
        ///
        private void buildProcedureScalars()
        {
            // The version scalar is added before any register scalar and holds Version, which is
            // 2.
            ProcScalars.Add( ScriptVersionId );
            ProcScalars[ScriptVersionId].SetValue( Version );

            // Only ParamBlock records are read here; InitBlock records are handled by the two
            // override methods.
            IList<IIslBlockRecord> recList = IslRec.GetBlockRecords();
            foreach ( IIslRecord rec in recList ) {
                // Lookfor block records
                switch ( rec.ID ) {
                    case OpId.ParamBlock:
                        IIslBlockRecord paramBlockRecord = (IIslBlockRecord)rec;
                        IBinOpList opList = paramBlockRecord.ExtractBlock();

                        // dictionary maps from scalars ISE register to GUID used for ProcScalars.
                        // it may be needed later for ISE execution

                        foreach ( var op in opList ) {
                            // Continuation ops carry data for the op before them and are not
                            // separate operations, so they are skipped.
                            if ( op.IsContin )
                                continue;

                            switch ( op.ID ) {
                                case OpId.CreateScalar:
                                case OpId.CreateStrScalar:
                                case OpId.CreateVector:
                                case OpId.CreateStrVector:
                                case OpId.FormDblScalar:
                                case OpId.FormIntScalar:
                                case OpId.FormDblVector:
                                case OpId.FormIntVector:
                                    addProcScalar( op );
                                    break;

                                case OpId.Comment:
                                    // Reads the comment text from UVar 1 to the end. The length
                                    // passed is twice the remaining UVar count, for example 10
                                    // when Count is 6.
                                    string commentString = op.UVars.GetString( 1, ( ( op.UVars.Count * 2 ) - 2 ) );
                                    parseInstrEnum( commentString );
                                    break;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// look through the ise statements in the second block.
        /// update the value of corresponding elements in the 
        /// allocated ProcScalars. 
        /// </summary>
        private void overrideProcedureScalars()
        {
            // Applies each InitBlock's set-if ops to ProcScalars, stopping at that block's first
            // EndOfFunc.
            IList<IIslBlockRecord> recList = IslRec.GetBlockRecords();
            foreach ( IIslRecord rec in recList ) {
                // Lookfor block records
                switch ( rec.ID ) {
                    case OpId.InitBlock:
                        IslBlock pblockRecord = rec as IslBlock;
                        IBinOpList opList = pblockRecord.ExtractBlock();
                        foreach ( var op in opList ) {
                            if ( op.IsContin )
                                continue;

                            switch ( op.ID ) // get vector indexed operation
                            {
                                case OpId.ScalarSetIfInt:
                                case OpId.ScalarSetIfFlt:
                                case OpId.VectorSetIfFlt:
                                case OpId.VectorSetIfStr:
                                    overrideScalar( ProcScalars, op );
                                    break;
                            }
                            // Ops after EndOfFunc belong to Express and are applied by
                            // overrideExpressScalars instead.
                            if ( op.ID == OpId.EndOfFunc )
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// look through the ise statements in the second block.
        /// update the value of corresponding elements in the 
        /// allocated ExpressScalars. 
        /// </summary>
        private void overrideExpressScalars()
        {
            // Mirrors overrideProcedureScalars but only acts on set-if ops that come after the
            // first EndOfFunc of each InitBlock.
            IList<IIslBlockRecord> recList = IslRec.GetBlockRecords();
            foreach ( IIslRecord rec in recList ) {
                // Lookfor block records
                switch ( rec.ID ) {
                    case OpId.InitBlock:
                        IslBlock pblockRecord = rec as IslBlock;
                        IBinOpList opList = pblockRecord.ExtractBlock();
                        bool start = false;
                        foreach ( var op in opList ) {
                            if ( op.IsContin )
                                continue;

                            switch ( op.ID ) // get vector indexed operation
                            {
                                case OpId.EndOfFunc:
                                    // Once set, start stays true for the rest of this block's ops;
                                    // it is reset for the next InitBlock.
                                    start = true;
                                    break;
                                case OpId.ScalarSetIfInt:
                                case OpId.ScalarSetIfFlt:
                                case OpId.VectorSetIfFlt:
                                case OpId.VectorSetIfStr:
                                    if ( start )
                                        overrideScalar( ExpressScalars, op );
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// We need to figure out the value storage type based on the opcode
        /// because it is no longer in scalar.
        /// </summary>
        private static ValueStorageType opVst(IBinOp op)
        {
            // Only consulted when ScalarManager2 does not know the GUID yet. Form ops fall to the
            // default and get None.
            switch ( op.ID ) {
                case OpId.AllocVector:
                case OpId.CreateVector:
                    return ValueStorageType.Float;

                case OpId.AllocScalar:
                case OpId.CreateScalar:
                    return ValueStorageType.Double;

                case OpId.AllocStrScalar:
                case OpId.CreateStrScalar:
                    return ValueStorageType.None;

                case OpId.AllocStrVector:
                case OpId.CreateStrVector:
                    return ValueStorageType.String;

                default:
                    return ValueStorageType.None;
            }
        }

        /// <summary>
        /// Add a new necessary ProcScalar.
        /// </summary>
        private void addProcScalar(IBinOp op)
        {
            // extract data
            int yyreg = op.UVars[0].I;
            // UVar 0 holds the register number, UVars 1 through 4 hold the scalar GUID, and the
            // remaining UVars hold the name.
            Guid yyguid = UVar.ForceGuid( op.UVars[1], op.UVars[2], op.UVars[3], op.UVars[4] );
            // The length argument is twice the number of UVars after index 4; for example, Count 9
            // gives 8.
            string name = op.UVars.GetString( 5, ( op.UVars.Count - 5 ) * 2 );

            // If yyscalars does not yet contain the new ProcScalar, create it.
            if ( !ScalarManager2.Instance.Contains( yyguid ) ) {
                Trace.WriteLine( "Missing:" + yyguid );

                // CreateStrVector is registered as SuperValueType.Scalar; every other op uses
                // Default.
                SuperValueType svt2 = ( op.ID == OpId.CreateStrVector ) ? SuperValueType.Scalar : SuperValueType.Default;
                // The global registration happens before the bucket add below, so ProcScalars.Add
                // can resolve this GUID.
                ScalarManager2.Instance.Append( yyguid, opVst( op ), svt2, true );
            }

            // Assign a copy of the scalar to the persistent ProcScalars.
            if ( !ProcScalars.Contains( yyguid ) )
                ProcScalars.Add( yyguid );

            // Update the regscalar and regname
            if ( !regScalars.ContainsKey( yyreg ) )
                regScalars.Add( yyreg, yyguid );
            // For duplicate registers the first op wins, both for the GUID and for the name; later
            // ops for the same register are ignored.
            if ( !regNames.ContainsKey( yyreg ) )
                regNames.Add( yyreg, name );
        }

        private bool overrideScalar(ScalarBucket sb, IBinOp op)
        {
            // The low 16 bits select the register and the top byte gives the element count; bits
            // 16 to 23 are not used.
            int yyReg = op.UVars[0].I;
            int yyRegLo = yyReg & 0xFFFF;
            // Example: 0x03000007 gives register 7 and count 3. The mask promotes to long, so the
            // count stays between 0 and 255.
            int yyStart = (int)( ( yyReg & 0xFF000000 ) >> 24 );

            // A count of 0 is treated as a single element.
            if ( yyStart == 0 )
                yyStart = 1;

            // Ops for registers that no create op registered, or whose scalar is not in this
            // bucket, change nothing and return false.
            if ( regScalars.ContainsKey( yyRegLo ) ) {
                Guid scalarId = regScalars[yyRegLo];
                if ( sb.Contains( scalarId ) ) {
                    Scalar s = sb[scalarId];
                    // The element count is set from the op before values are written, so the loops
                    // below run exactly yyStart times.
                    s.Count = yyStart;

                    switch ( op.ID ) {
                        case OpId.ScalarSetIfInt:
                            for ( int i = 0; i < s.Count; i++ )
                                s.SetValue( op.UVars[i + 1].I );
                            break;

                        case OpId.ScalarSetIfFlt:
                            for ( int i = 0; i < s.Count; i++ )
                                s.SetValue( op.UVars[i + 1].F );
                            break;

                        case OpId.VectorSetIfFlt:
                            for ( int i = 0; i < s.Count; i++ )
                                s.SetValue( i, UVar.FromDbl( op.UVars[2 * i + 2], op.UVars[2 * i + 3] ) );
                            break;

                        case OpId.VectorSetIfStr:
                            // The string value is read from UVar 1 onward; it does not depend on
                            // the element count.
                            string tmp = op.UVars.GetString( 1 );
                            s.SetValue( tmp );
                            break;

                        default:
                            return false;
                    }

                    return true;
                }
            }

            return false;
        }

        private string BinaryFilename {
            // Derived from FileName each time, so a FileName ending in .isi still loads and saves
            // the sibling .vmb.
            get { return Path.ChangeExtension( FileName, VmbFileExt ); }
        }

        private bool SaveFast()
        {
            if ( !Valid ) return false;

            try {
                // FileMode.Create truncates an existing file. The stream, binary writer and legacy
                // writer are disposed in reverse order of creation.
                using ( Stream stream = new FileStream( BinaryFilename, FileMode.Create, FileAccess.Write, FileShare.None ) ) {
                    using ( BinaryWriter bw = new BinaryWriter( stream, Encoding.UTF8 ) ) {
                        using ( LegacyTriFileFormatWriter writer = new LegacyTriFileFormatWriter( bw, true ) ) {
                            // Write adds the object header and then calls FastWriteContent for the
                            // body.
                            Write( writer, null );
                        }
                    }
                }
            } 
            catch ( Exception e ) {
                MainAppNotify.NotifyNoDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Failure,
                    vmtSaveFastNotify, "VMT SaveFast failed", e, ensureControlVisible: false );
                // A failed write clears Valid, so later Save calls return false until the object
                // is rebuilt or reloaded.
                Valid = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Load a .vmb (binary) file support
        /// </summary>
        public bool LoadFast()
        {
            bool result = true;

            try {
                // Open failures are caught by the outer handler and deserialize failures by the
                // inner one, so each is reported under its own code.
                using ( Stream stream = new FileStream( BinaryFilename, FileMode.Open, FileAccess.Read, FileShare.None ) ) {
                    using ( BinaryReader br = new BinaryReader( stream, Encoding.UTF8 ) ) {
                        try {
                            // Deserialize exceptions are reported separately from open failures.
                            // In that case result becomes false.
                            result = FastRead( br, null, null ); // here to make sure that we catch fast deserialize exceptions
                        } 
                        catch ( Exception e ) {
                            MainAppNotify.NotifyNoDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Failure,
                                vmtFastDeserializeNotify, "VMT FastDeserialize failed", e, ensureControlVisible: false );
                            result = false;
                        }
                    }
                }
            } 
            catch ( Exception e ) {
                MainAppNotify.NotifyNoDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Failure,
                    vmtLoadFastNotify, "VMT LoadFast failed", e, ensureControlVisible: false );
                return false;
            }

            // Returns the outcome of FastRead, or false if the inner handler caught a deserialize
            // failure.
            return result;
        }

        #endregion Methods

        #region IFastSerializable METHODS

        /// <summary>
        /// Shared by the serialized header and FastRead, so both directions use the same version.
        /// </summary>
        public byte Version { get { return version; } }

        /// <summary>
        /// Reads fields in exactly the order the legacy writer stores them; changing either side
        /// means changing the other to match.
        /// </summary>
        public bool FastReadContent(BinaryReader r, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // read from fast serialization
            ToolName = r.ReadString();
            ImageName = r.ReadString();
            Description = r.ReadString();
            Op = (OpId)r.ReadUInt32();
            Valid = r.ReadBoolean();
            _formCntrlID = r.ReadInt32();
            InstrType = (InstrumentType)r.ReadInt32();
            ProcType = (ProcedureType)r.ReadInt32();
            // Only the integer sub-mode is restored, so TestSubModeEnumType stays null after a
            // load unless SetTestSubMode is called.
            testSubMode = r.ReadInt32();
            FileName = r.ReadString();
            IsiFilename = r.ReadString();

            // Discards the element count written by WriteLegacyFormatOnly before the bucket
            // content.
            r.ReadInt32();
            ProcScalars.FastReadContent( r, log, thisVersion, thisByteCount, o );

            // The dictionaries are cleared first, so the loaded pairs replace anything already
            // present; a duplicate key in the file makes Add throw.
            int count = r.ReadInt32();
            regScalars.Clear();
            for ( int i = 0; i < count; i++ ) {
                int key = r.ReadInt32();
                Guid value = new Guid( r.ReadBytes( guidSize ) );
                regScalars.Add( key, value );
            }

            count = r.ReadInt32();
            regNames.Clear();
            for ( int i = 0; i < count; i++ ) {
                int key = r.ReadInt32();
                string value = r.ReadString();
                regNames.Add( key, value );
            }

            // The stored length is read to keep the stream position in step; BinOpList.Read then
            // consumes the op bytes.
            int opListLen = r.ReadInt32();
            binOps = new BinOpList();
            binOps.Read( r );
            // The record list is rebuilt from the loaded ops, so DumpIseRecords and IslRec work
            // after a load.
            IslRec = new IslRecordList( binOps );

            // Files written before version 2 have no Express section; for them the Express bucket
            // stays empty.
            if ( thisVersion >= 2 ) {
                r.ReadInt32();
                ExpressScalars.FastReadContent( r, log, thisVersion, thisByteCount, o );
            }

            return true;
        }

        /// <summary>
        /// Each pair of the two dictionaries becomes its own child entity holding RegisterId and
        /// ScalarId or Name, which is then linked to this entity.
        /// </summary>
        public void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ToolName, ToolName );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ImageName, ImageName );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.Description, Description );
            writer.WriteEnumField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ISLOpCode, typeof( OpId ), typeof( CalroVex.Common.LegacyTriFileFormat.ISLOpCode ), (uint)Op );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.Valid, Valid );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.FormControlId, _formCntrlID );
            writer.WriteEnumField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.InstrumentType, typeof( InstrumentType ), typeof( CalroVex.Common.LegacyTriFileFormat.InstrumentType ), (int)InstrType );
            writer.WriteEnumField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ProcedureType, typeof( ProcedureType ), typeof( CalroVex.Common.LegacyTriFileFormat.ProcedureType ), (int)ProcType );
            writer.WriteEnumField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.TestSubMode, testSubModeEnumType, typeof( CalroVex.Common.LegacyTriFileFormat.RampType ), TestSubMode );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.FileName, FileName );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.IsiFileName, IsiFilename );

            // The count is written only in the legacy format, matching the ReadInt32 that
            // FastReadContent discards before each bucket.
            writer.WriteLegacyFormatOnly( ProcScalars.Count );
            EntityId procScalarsEntity = writer.GetNextEntityId();
            ProcScalars.FastWriteContent( writer, procScalarsEntity, o );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ScalarBucket, procScalarsEntity );

            writer.WriteLegacyFormatOnly( regScalars.Count );
            foreach ( KeyValuePair<int, Guid> kv in regScalars ) {
                EntityId lhKvEntity = writer.GetNextEntityId();
                writer.WriteField( lhKvEntity, CalroVex.Common.LegacyTriFileFormat.Fields.RegisterId, kv.Key );
                writer.WriteField( lhKvEntity, CalroVex.Common.LegacyTriFileFormat.Fields.ScalarId, kv.Value );
                writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.RegisterAndScalar, lhKvEntity );
            }

            writer.WriteLegacyFormatOnly( regNames.Count );
            foreach ( KeyValuePair<int, string> kv in regNames ) {
                EntityId lhKvEntity = writer.GetNextEntityId();
                writer.WriteField( lhKvEntity, CalroVex.Common.LegacyTriFileFormat.Fields.RegisterId, kv.Key );
                writer.WriteField( lhKvEntity, CalroVex.Common.LegacyTriFileFormat.Fields.Name, kv.Value );
                writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.RegisterAndName, lhKvEntity );
            }

            byte[] operationsBuffer = binOps.ToBytes();
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.BinaryOperationsLength, operationsBuffer.Length );
            // The op bytes are stored as external data under a fresh random 32-hex-digit key
            // generated on every save.
            writer.WriteExternalDataField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.BinaryOperations, operationsBuffer, Guid.NewGuid().ToString( "n" ) );

            // The Express section comes last, matching the version-gated read at the end of
            // FastReadContent.
            writer.WriteLegacyFormatOnly( ExpressScalars.Count );
            EntityId expressScalarsEntity = writer.GetNextEntityId();
            ExpressScalars.FastWriteContent( writer, expressScalarsEntity, o );
            writer.WriteField( entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ExpressScalarBucket, expressScalarsEntity );
        }

        #endregion IFastSerializable METHODS

        #region IFastSerializable METHODS

        /// <summary>
        /// Passed to both the read helper and the write helper, so a stored object is only read
        /// back under this same type id.
        /// </summary>
        public short ObjectTypeId { get { return 9248; } }

        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper is given the type id, the current version and FastReadContent as its
            // callback for the object body.
            FastSerializationReadHelper helper = new FastSerializationReadHelper( ObjectTypeId, Version, FastReadContent );
            return helper.Read( reader, log, this );
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Immutable2.Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when one is given; otherwise the writer supplies the next id,
            // which is returned to the caller.
            EntityId entityId = writer.GetNextEntityId( entityIdToUse );
            FastSerializationWriteHelperV2.Write( writer, entityId, ObjectTypeId, Version, FastWriteContent, context );
            return entityId;
        }

        #endregion IFastSerializable METHODS
    }
}
