/*
 * Reads and writes the settings recorded before and after a Mercury procedure.
 * MercuryProcedureEpilogue carries only the versioned item header and relies on the shared
 * InstrumentItemBase helpers to read and write it. MercuryProcedurePreamble writes its fields
 * through an IWriter that can target a legacy binary layout, a container format, or both in one
 * pass, and its Version number decides which trailing blocks are emitted. ReadFromBinary reads the
 * legacy layout back in the same order, stops after the header for an empty preamble, and clears
 * the newer fields when the record ends early. Test definitions go into the legacy layout as
 * length-prefixed byte blobs, while the container format stores them as separate entities linked
 * by id.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.MercuryCommonTestService;
using Immutable2;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.Mercury.General
{
    #region Budget MercuryProcedureEpilogue
    /// <summary>
    /// Budget MercuryProcedureEpilogue - holds only the versioned instrument item header.
    /// </summary>
    public class MercuryProcedureEpilogue : InstrumentItemBase, IInstrumentItemBinaryReadable, IInstrumentItemWritable
    {

        #region Methods
        /// <summary>
        /// Builds a fresh epilogue, runs the type check between the new instance and this one, and
        /// then copies the base item state into it.
        /// </summary>
        public override object Clone()
        {
            var ret = new MercuryProcedureEpilogue();
            CheckParameter.ForMismatchedType( ret, this );
            ret.CopyFrom( this );
            return ret;
        }

        #endregion Methods

        #region Serialization

        /// <summary>
        /// The epilogue has no fields of its own, so the header written by the static
        /// InstrumentItemBase.Write is the whole record.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return InstrumentItemBase.Write((IInstrumentItemWritable)this, writer, entityIdToUse);
        }

        #endregion Serialization

        #region ProjectFileImporterV3 BinaryReader Deserialization
        /// <summary>
        /// Reads only the versioned header, which matches what Write emits.
        /// </summary>
        public void ReadFromBinary( BinaryReader reader, int instrumentVersion )
        {
            ReadFromBinary( (IMercuryVersionable)this, reader );
        }
        #endregion ProjectFileImporterV3 BinaryReader Deserialization



    }
    #endregion Budget MercuryProcedureEpilogue


    #region MercuryProcedurePreamble
    /// <summary>
    /// MercuryProcedurePreamble holds the test settings written before a procedure, including the test definitions.
    /// </summary>
    public class MercuryProcedurePreamble : InstrumentItemBase, IInstrumentItemBinaryWritable, IInstrumentItemWritable
    {
        #region Properties
        /// <summary>
        /// The current test definition. From Version 102 on it is written as a blob in legacy
        /// output and as a linked entity in container output.
        /// </summary>
        public ITest Test;
		
        /// <summary>The test as it existed before any changes after it was first read from file, or it was created</summary>
        public ITest OriginalTest;
		/// <summary>
		/// The version stamped on every non-empty preamble during Write. Derived types can raise
		/// it, and ReadFromBinary reads CheckBox4 only from Version 104 on.
		/// </summary>
		protected virtual int FormatVersion => 103;

        /// <summary>
        /// Passing empty=true sets Version to -1, which is what IsEmpty tests. Write then emits
        /// only the header, and ReadFromBinary stops after the header. The strings start as empty
        /// instead of null because Write takes AbsoluteFilePath.Length.
        /// </summary>
        public MercuryProcedurePreamble(bool empty = false)
        {
            if (empty)
            {
                Version = -1;
            }
            else
            {
                Version = 103;
            }

            AbsoluteFilePath = string.Empty;

            Test_Name = string.Empty;
            Test_SampleName = string.Empty;
            Test_ProcedureName = string.Empty;
        }

        public bool IsEmpty => Version == -1;

        #region Data

        public MercuryTemperatureKCellStandard Test_TemperatureStandard { get; set; }
        public MercuryProcedureType Test_TestType { get; set; }
        public MercuryTestMode Test_TestMode { get; set; }
        public MercuryPanTypesEnum Test_PanType { get; set; }
        public MercuryStandard Test_Standard { get; set; }
        public string Test_Name { get; set; }
        public string Test_SampleName { get; set; }
        public string Test_ProcedureName { get; set; }
        public uint Test_Id { get; set; }

        /// <summary>
        /// Read only from files with Version 104 or later. The base Write never emits it; only a
        /// derived WriteOptionalUiCheckBoxes override can.
        /// </summary>
        public bool CheckBox1 { get; set; }
        public bool CheckBox2 { get; set; }
        public bool CheckBox3 { get; set; }
        public bool CheckBox4 { get; set; }
        public string AbsoluteFilePath { get; set; }

        #endregion

        #endregion Properties

        #region Serialization

        public override bool IsVersioned => true;

        /// <summary>
        /// Derived types override to add additional boolean UI property blocks supported by their format version.
        /// </summary>
        protected virtual void WriteOptionalUiCheckBoxes( IWriter writer, EntityId entityId ) { }

        /// <summary>
        /// Gets an entity id, stamps the version and writes the header, then writes the fields in a
        /// fixed order. ReadFromBinary reads the legacy layout in that same order, so reordering or
        /// dropping a write here shifts every later field for the reader.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId ret = writer.GetNextEntityId( entityIdToUse );

            // An empty preamble keeps Version -1, so it still reads back as empty after the header
            // is written.
            if( !IsEmpty )
            {
                Version = FormatVersion;
            }

            Write((IInstrumentItemWritable)this, writer, ret);

            if( IsEmpty )
            {
                return ret;
            }

            writer.WriteEnumField( ret, Fields.ProcedureType, typeof( MercuryProcedureType ), typeof( CalroVex.Common.LegacyTriFileFormat.MercuryProcedureType ),
                (uint)Test_TestType, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            writer.WriteEnumField( ret, Fields.MercuryTestMode, typeof( MercuryTestMode ), typeof( CalroVex.Common.LegacyTriFileFormat.MercuryTestMode ),
                (uint)Test_TestMode, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            // A null temperature standard is written as None with zero temperature and enthalpy.
            // This keeps the legacy layout the same size, because the reader reads these three
            // values with no presence flag.
            if( Test_TemperatureStandard != null )
            {
                writer.WriteEnumField( ret, Fields.MercuryDefaultStandard,
                    typeof( DefaultStandardsEnum ), typeof( CalroVex.Common.LegacyTriFileFormat.StandardMaterialType ),
                    ( uint )( ( MercuryStandard )Test_TemperatureStandard ).Standard, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
                writer.WriteField( ret, Fields.UserTemperature, Test_TemperatureStandard.UserTemperature, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
                writer.WriteField( ret, Fields.UserEnthalpy, Test_TemperatureStandard.UserEnthalpy, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            }
            else
            {
                writer.WriteEnumField( ret, Fields.MercuryDefaultStandard,
                    typeof( DefaultStandardsEnum ), typeof( CalroVex.Common.LegacyTriFileFormat.StandardMaterialType ),
                    (uint)DefaultStandardsEnum.None, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
                writer.WriteField( ret, Fields.UserTemperature, 0f, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
                writer.WriteField( ret, Fields.UserEnthalpy, 0f, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            }

            writer.WriteField( ret, Fields.CheckBox1Checked, CheckBox1, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            writer.WriteField( ret, Fields.CheckBox2Checked, CheckBox2, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            writer.WriteField( ret, Fields.CheckBox3Checked, CheckBox3, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            // The hook runs right after the three checkboxes, so a derived CheckBox4 lands where
            // the reader expects it for Version 104 and later.
            WriteOptionalUiCheckBoxes( writer, ret );

            // Example: with Legacy|ContainerFormat both flags below come out true. With Legacy
            // alone, removing the Legacy bit leaves None, so only the legacy branches run.
            TargetFormatFlags tff = writer.CurrentTargetFormatFlags;
            bool assemblingLegacyFile = (tff & TargetFormatFlags.Legacy) == TargetFormatFlags.Legacy;
            TargetFormatFlags containerFormatTargetFormatFlags = (tff & ~TargetFormatFlags.Legacy);
            bool buildingContainerFormatFile = containerFormatTargetFormatFlags != TargetFormatFlags.None;

            // The Int32 length comes first, followed by the characters. The reader reads that
            // count and then that many characters.
            if( assemblingLegacyFile )
            {
                // Things written here are only for the legacy format.
                // First we write the legacy filename length - since we need this, but it is calculated in base class.
                writer.WriteLegacyFormatOnly( AbsoluteFilePath.Length );
                writer.WriteLegacyFormatOnly( AbsoluteFilePath.ToCharArray() );
            }
            if( buildingContainerFormatFile )
            {
                writer.WriteField( ret, Fields.AbsoluteFilePath, AbsoluteFilePath, TargetFormatFlags.ContainerFormat );
            }

            // A leading bool tells the reader whether a standard follows. The standard type comes
            // before the standard's body, so CreateStandardForType can pick the right class before
            // reading it.
            if( Test_Standard is not null )
            {
                writer.WriteLegacyFormatOnly( true );
                writer.WriteEnumField( ret, Fields.MercuryStandardType, typeof( MercuryStandardType ), typeof( CalroVex.Common.LegacyTriFileFormat.MercuryStandardType ),
                    (int)Test_Standard.StandardType, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
                // The standard is written as its own entity, and this record refers to it by the
                // returned id.
                var entityId = Test_Standard.Write( writer, 0  );
                writer.WriteField<Field<long>>( ret, Fields.MercuryStandard, entityId );
            }
            else
            {
                writer.WriteLegacyFormatOnly( false );
            }

            writer.WriteEnumField( ret, Fields.PanType, typeof( MercuryPanTypesEnum ), typeof( CalroVex.Common.LegacyTriFileFormat.MercuryPanType ),
                (int)Test_PanType, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            writer.WriteField( ret, Fields.TestName, Test_Name, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            writer.WriteField( ret, Fields.SampleName, Test_SampleName, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            writer.WriteField( ret, Fields.ProcedureName, Test_ProcedureName, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );
            writer.WriteField( ret, Fields.MercuryTestId, Test_Id, TargetFormatFlags.Legacy | TargetFormatFlags.ContainerFormat );

            // For a null test in legacy output, an empty blob still writes the Int32 count that
            // the reader reads unconditionally for Version 102 and later.
            if( Version >= 102 )
            {
                if( Test is not null )
                {
                    if( assemblingLegacyFile )
                    {
                        WriteITestInLegacyFormat( Test, writer, "DoNotAllowInstrumentValuesToOverrideProvidedValues" );
                    }
                    if( buildingContainerFormatFile )
                    {
                        // The restriction scope keeps the test entity's writes out of the legacy
                        // stream, which carries the test only as the blob written above.
                        using( writer.BeginTargetFormatRestrictionScope( containerFormatTargetFormatFlags ) )
                        {
                            EntityId? testEntityId = ( ( IWritable )Test ).Write( writer, context );
                            writer.WriteField<Field<long>>( ret, Fields.Test, testEntityId ); // Only write this to the container format file, because the instrument file (legacy) does not support it.
                        }
                    }
                }
                else // Pointer is null
                {
                    if( assemblingLegacyFile )
                    {
                        // The instrument file (legacy) does not support Test objects - so we write an "empty blob".
                        WriteEmptyLegacyITestBlob( writer );
                    }
                    // Container format does not write a Test as it will be null later when it is read back.
                }
            }

            // Same scheme as the Test block, applied to OriginalTest from Version 103 on. The
            // reader expects this count immediately after the Test blob.
            if( Version >= 103 )
            {
                if( OriginalTest is not null )
                {
                    if( assemblingLegacyFile )
                    {
                        WriteITestInLegacyFormat( OriginalTest, writer, "DoNotAllowInstrumentValuesToOverrideProvidedValues" );
                    }
                    if( buildingContainerFormatFile )
                    {
                        using( writer.BeginTargetFormatRestrictionScope( containerFormatTargetFormatFlags ) )
                        {
                            EntityId? originalTestEntityId = ( ( IWritable )OriginalTest ).Write( writer, context );
                            writer.WriteField<Field<long>>( ret, Fields.OriginalTest, originalTestEntityId ); // Only write this to the container format file, because the instrument file (legacy) does not support it.
                        }
                    }
                }
                else // Pointer is null
                {
                    if( assemblingLegacyFile )
                    {
                        // The instrument file (legacy) does not support Test objects - so we write an "empty blob".
                        WriteEmptyLegacyITestBlob( writer );
                    }
                    // Container format does not write a Test as it will be null later when it is read back.
                }
            }

            return ret;
        }

        /// <summary>
        /// Serializes the test into memory through a LegacyTriFileFormatWriter and then writes the
        /// byte length followed by the bytes. That lets ReadTest read exactly this many bytes and
        /// parse them from a separate stream.
        /// </summary>
        private static void WriteITestInLegacyFormat( ITest test, IWriter writer, object context )
        {
            byte[] definitionBytes;
            using( MemoryStream ms = new() )
            {
                using( BinaryWriter binaryWriter = new( ms, new UTF8Encoding(), leaveOpen: true ) )
                using( LegacyTriFileFormatWriter legacyTriFileFormatWriter = new( binaryWriter, true ) )
                {
                    _ = ( ( IWritable )test ).Write( legacyTriFileFormatWriter, context );
                }
                // ToArray runs only after the inner writers are disposed, so their buffered output
                // has reached the memory stream. leaveOpen keeps the stream usable at that point.
                definitionBytes = ms.ToArray();
            }

            writer.WriteLegacyFormatOnly( definitionBytes.Length );
            writer.WriteLegacyFormatOnly( definitionBytes );
        }

        /// <summary>
        /// Writes a zero count and no bytes, so ReadTest gets count 0 and reads an empty buffer.
        /// </summary>
        private static void WriteEmptyLegacyITestBlob( IWriter writer )
        {
            writer.WriteLegacyFormatOnly( 0 );
            writer.WriteLegacyFormatOnly( Array.Empty<byte>() );
        }

        /// <summary>
        /// Sends binary output through the shared WriteToBinaryUsingIWriter helper, so the bytes
        /// come from the same Write path as the other formats.
        /// </summary>
        public void WriteToBinary( BinaryWriter writer, int resultsFileVersion )
        {
            WriteToBinaryUsingIWriter( (IInstrumentItemWritable)this, writer, resultsFileVersion );
        }

        /// <summary>
        /// Reads the header and then the fields in the order Write emits them.
        /// createTestToDeserializeTo supplies the objects that Test and OriginalTest are parsed
        /// into; when it is null, both stay null.
        /// </summary>
        public void ReadFromBinary( BinaryReader reader, int resultsFileVersion, Func<ITest> createTestToDeserializeTo )
        {
            ReadFromBinary( (IMercuryVersionable)this, reader );
            if( IsEmpty )
            {
                return;
            }

            // Example: a file with Version 3 has no stored procedure type, so Test_TestType
            // becomes (MercuryProcedureType)3 and the next UInt32 is read as the test mode.
            if( Version >= 100 )
            {
                Test_TestType = ( MercuryProcedureType )reader.ReadUInt32();
            }
            else
            {
                Test_TestType = ( MercuryProcedureType )Version;
            }
            Test_TestMode = ( MercuryTestMode )reader.ReadUInt32();
            // A new standard is created on every non-empty read, so Test_TemperatureStandard is
            // never null afterwards, even when the file stored None.
            Test_TemperatureStandard = new MercuryTemperatureKCellStandard( DefaultStandardsEnum.None, string.Empty, 0, 0 );
            ( ( MercuryStandard )Test_TemperatureStandard ).Standard = ( DefaultStandardsEnum )reader.ReadUInt32();
            Test_TemperatureStandard.UserTemperature = reader.ReadSingle();
            Test_TemperatureStandard.UserEnthalpy = reader.ReadSingle();
            CheckBox1 = reader.ReadBoolean();
            CheckBox2 = reader.ReadBoolean();
            CheckBox3 = reader.ReadBoolean();
            if( Version >= 104 )
            {
                CheckBox4 = reader.ReadBoolean();
            }
            // Files before Version 100 hold no path, so AbsoluteFilePath keeps the empty string
            // set by the constructor.
            if( Version >= 100 )
            {
                int absoluteFilePathLength = reader.ReadInt32();
                char[] absoluteFilePathChars = reader.ReadChars( absoluteFilePathLength );
                AbsoluteFilePath = new string( absoluteFilePathChars );
            }

            // Fields from Version 101 on are read inside this try. Any EndOfStreamException clears
            // them, including those thrown on purpose for an unknown standard type or a bad test
            // count. Values read before this point stay as read.
            try
            {
                ReadVersionedPreambleFields( reader, resultsFileVersion, createTestToDeserializeTo );
            }
            catch( EndOfStreamException )
            {
                // The file record was truncated -- treat the trailing fields as absent.
                ClearVersionedPreambleFieldsAfterTruncation();
            }
        }

        /// <summary>
        /// Resets every field that ReadVersionedPreambleFields can set, so a partly read record
        /// does not mix values from the file with stale ones.
        /// </summary>
        private void ClearVersionedPreambleFieldsAfterTruncation()
        {
            Test_Standard = null;
            Test_PanType = default;
            Test_Name = string.Empty;
            Test_SampleName = string.Empty;
            Test_ProcedureName = string.Empty;
            Test_Id = 0;
            Test = null;
            OriginalTest = null;
        }

        /// <summary>
        /// Maps a stored standard type to an unread instance of the matching class. Unknown types
        /// return null, which the caller turns into an EndOfStreamException.
        /// </summary>
        private static MercuryStandard CreateStandardForType( MercuryStandardType standardType )
        {
            switch( standardType )
            {
                case MercuryStandardType.KCellAndTemp:
                    return new MercuryTemperatureKCellStandard();
                case MercuryStandardType.CpAndEnthalpy:
                    return new MercuryHeatCpStandard();
                case MercuryStandardType.RuboTemp:
                    return new MercuryRuboTemperatureStandard();
                case MercuryStandardType.Cte:
                    return new MercuryCTEStandard();
                case MercuryStandardType.HumidityOptimization:
                    return new MercuryHumidityStandard();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads the fields in the same order Write emits them, and each block is gated by the same
        /// version threshold used there.
        /// </summary>
        private void ReadVersionedPreambleFields( BinaryReader reader, int resultsFileVersion, Func<ITest> createTestToDeserializeTo )
        {
            if( Version >= 101 )
            {
                var hasStandard = reader.ReadBoolean();
                if( hasStandard )
                {
                    MercuryStandardType standardType = ( MercuryStandardType )reader.ReadInt32();
                    Test_Standard = CreateStandardForType( standardType );
                    if( Test_Standard is null )
                    {
                        // Thrown as EndOfStreamException so that the truncation handler in
                        // ReadFromBinary clears the fields instead of letting the error escape.
                        throw new EndOfStreamException( $"Unknown MercuryStandardType in procedure preamble: {(int)standardType}" );
                    }
                    Test_Standard.ReadFromBinary( reader, resultsFileVersion );
                }

                Test_PanType = ( MercuryPanTypesEnum )reader.ReadInt32();
                Test_Name = reader.ReadString();
                Test_SampleName = reader.ReadString();
                Test_ProcedureName = reader.ReadString();
                Test_Id = reader.ReadUInt32();
            }

            if( Version >= 102 )
            {
                int testCount = reader.ReadInt32();
                Test = ReadTest( reader, testCount, createTestToDeserializeTo );
            }

            if( Version >= 103 )
            {
                int originalTestCount = reader.ReadInt32();
                OriginalTest = ReadTest( reader, originalTestCount, createTestToDeserializeTo );
            }
        }

        /// <summary>
        /// Consumes exactly count bytes before trying to build a test, so the outer stream stays at
        /// the next field even when the test is skipped or fails to parse. A negative count or a
        /// short read throws EndOfStreamException. A null factory, a throwing factory, a null test
        /// or a failed parse returns null.
        /// </summary>
        private static ITest ReadTest( BinaryReader reader, int count, Func<ITest> createTestToDeserializeTo )
        {
            if( count < 0 )
            {
                throw new EndOfStreamException();
            }

            // ReadBytes returns fewer bytes than requested at the end of the stream, so a length
            // mismatch means the record was truncated.
            byte[] buffer = reader.ReadBytes( count );
            if( buffer.Length != count )
            {
                throw new EndOfStreamException();
            }

            if( createTestToDeserializeTo is null )
            {
                return null;
            }

            ITest test;
            try
            {
                test = createTestToDeserializeTo();
            }
            catch( Exception )
            {
                return null;
            }

            if( test is null )
            {
                return null;
            }

            try
            {
                // Parsing from a MemoryStream over the buffer means a test reader that reads too
                // little or too much cannot move the outer stream.
                using( var ms = new MemoryStream( buffer ) )
                using( var binaryReader = new BinaryReader( ms, new UTF8Encoding(), leaveOpen: true ) )
                {
                    ( ( ILegacyFormatReadable )test ).Read( binaryReader, null, null );
                }
                return test;
            }
            catch( Exception )
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Derived types override this so that Clone returns an instance of their own type.
        /// </summary>
        protected virtual MercuryProcedurePreamble CreateCloneInstance() => new MercuryProcedurePreamble();

        public override object Clone()
        {
            MercuryProcedurePreamble ret = CreateCloneInstance();
            ret.CopyFrom( this );
            return ret;
        }
        /// <summary>
        /// The explicit cast throws when o is not a preamble. The standards are taken through Clone
        /// and the tests through ClonePreserveGuid instead of assigning the source references.
        /// </summary>
        public override void CopyFrom( object o )
        {
            base.CopyFrom( o );
            MercuryProcedurePreamble src = ( MercuryProcedurePreamble )o;

            AbsoluteFilePath = src.AbsoluteFilePath;
            CheckBox1 = src.CheckBox1;
            CheckBox2 = src.CheckBox2;
            CheckBox3 = src.CheckBox3;
            CheckBox4 = src.CheckBox4;
            Test_Id = src.Test_Id;
            Test_Name = src.Test_Name;
            Test_PanType = src.Test_PanType;
            Test_ProcedureName = src.Test_ProcedureName;
            Test_SampleName = src.Test_SampleName;
            Test_Standard = src.Test_Standard is not null ? ( MercuryStandard )( src.Test_Standard as InstrumentItemBase ).Clone() : null;
            Test_TemperatureStandard = src.Test_TemperatureStandard is not null ? ( src.Test_TemperatureStandard as InstrumentItemBase ).Clone() as MercuryTemperatureKCellStandard : null;
            Test = ( ITest )src.Test?.ClonePreserveGuid();
            OriginalTest = ( ITest )src.OriginalTest?.ClonePreserveGuid();
            Test_TestMode = src.Test_TestMode;
            Test_TestType = src.Test_TestType;
        }
    }
    #endregion MercuryProcedurePreamble





}
