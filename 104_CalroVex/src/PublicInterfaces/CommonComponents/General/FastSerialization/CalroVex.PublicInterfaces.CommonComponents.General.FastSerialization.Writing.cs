using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization
{
	/// <summary>
	/// Identifies one entity (an object, an attribute or a transaction) within a written file.
	/// Writers hand out ids in increasing order; a writer that has no ids returns 0.
	/// </summary>
	public enum EntityId : long
	{
	}

	/// <summary>
	/// The file formats a field is written to. Writers skip a field whose flags do not include
	/// their own format.
	/// </summary>
	[Flags]
	public enum TargetFormatFlags
	{
		/// <summary>
		/// Written to no format.
		/// </summary>
		None = 0,
		/// <summary>
		/// The legacy binary layout, read back in write order.
		/// </summary>
		LegacyFormat = 1,
		/// <summary>
		/// The entity/attribute/value format.
		/// </summary>
		Csv = 2,
		/// <summary>
		/// Both the legacy layout and the entity/attribute/value format.
		/// </summary>
		Both = LegacyFormat | Csv,
		/// <summary>
		/// Every format.
		/// </summary>
		All = Both,
		// Other names callers use for the same formats: the legacy binary layout ...
		Legacy = LegacyFormat,
		LegacyBinary = LegacyFormat,
		Binary = LegacyFormat,
		FrnTri = LegacyFormat,
		HlbFormatOnly = LegacyFormat,
		V1Format = LegacyFormat,
		// ... the entity/attribute/value format ...
		Current = Csv,
		TAIFormat2 = Csv,
		NewFormat = Csv,
		TriV2Msgpack = Csv,
		Fressian = Csv,
		Name = Csv,
		Mnt = Csv,
		// ... and both.
		BinaryAll = Both,
		Collection = Both,
		// Legacy-layout names used by the results and variables parts
		LegacyOnly = LegacyFormat,
		LegacyTriFile = LegacyFormat,
		LegacySerializationFormat = LegacyFormat,
		LegacyIdsAsText = LegacyFormat,
		Visionware17Legacy = LegacyFormat,
		Streaming = LegacyFormat,
		BackupOriginal = LegacyFormat,
		Rtf = LegacyFormat,
		Position = LegacyFormat,
		// ... entity/attribute/value names ...
		Visionware30FastFile = Csv,
		Fast = Csv,
		Mirror = Csv,
		Ascii = Csv,
		Xml = Csv,
		EavFormat = Csv,
		// ... and names for every format.
		AllFormats = Both,
		Any = Both,
		Data = Both,
		EavAndLegacy = Both,
		Optional = Both,
		LegacyRevisionAndCurrentFormat = Both,
		LegacyWriteAndReadSupported = Both,
		// Names used by the application support and report parts
		LegacyFileOnly = LegacyFormat,
		NewFilesOnly = Csv,
		FastBinary = Csv,
		TargetFormatAll = Both,
		// Names used by the thermal instrument core parts
		Tri = LegacyFormat,
		TriFile = LegacyFormat,
		LegacyFormatWritable = LegacyFormat,
		LegacyTargetFormatFlag = LegacyFormat,
		DefaultLegacyTargetFormat = LegacyFormat,
		ContainerFormat = Csv,
		FastWritable = Csv,
		TxtSummary = Csv,
		SabineBin = Csv,
		LegacyOrNew = Both,
		Write = Both,
		// Names used by the main program; EavNoWrite adds no format
		LegacyBinaryOnly = LegacyFormat,
		LegacyWrite = LegacyFormat,
		EavNoWrite = None,
		TaPortable = Csv,
		EAVFormat = Csv,
		NewestFormatOnly = Csv,
		// Names used by the graph parts; V2Tri is written to both the new and the legacy format
		BothFormats = Both,
		WriteToBothFormats = Both,
		LegacyBinaryAndNewBinary = Both,
		V2Tri = Both,
		LegacyFormatOnly = LegacyFormat,
		LegacyFormatBinary = LegacyFormat,
		InLegacyTriFile = LegacyFormat,
		LegacyFormatTri = LegacyFormat,
		LegacyTri = LegacyFormat,
		RawTri = LegacyFormat,
		FastTri = LegacyFormat,
		EAV = Csv,
		New = Csv,
		V2 = Csv,
		InCurrentFormatVersion = Csv,
		NonLegacyOnly = Csv,
		NonLegacyFormatOnly = Csv,
		Tagged = Csv,
		Higher = Csv,
		// Names used by the analysis part
		Legacy_V10 = LegacyFormat,
		Legacy_V11 = LegacyFormat,
		LegacyAndInvalidOnly = LegacyFormat,
		LT651ParserVersion = LegacyFormat,
		FilterOutCSharpFormat = LegacyFormat,
		FORMAT_FLAGS_TRIOS2009 = LegacyFormat,
		Trios120 = LegacyFormat,
		V19 = LegacyFormat,
		V1to2RiftBinaryTriF = LegacyFormat,
		V3to6RiftBinaryTriF = LegacyFormat,
		WriteToLegacyFormat = LegacyFormat,
		WriteAsBinary = Csv,
		Eav = Csv,
		EntityIdAndReadWrite = Csv,
		FORMAT_FLAGS_TRIOSLAB = Csv,
		FilterOutNonCSharpFormat = Both,
		Immutable = Csv,
		InMemory = Csv,
		Native = Csv,
		NewFormatOnly = Csv,
		NotApplicableToLegacy = Both,
		Pyris = Csv,
		SchemaOnlyDxtripod = Csv,
		Text = Csv,
		TextXml = Csv,
		AllFileFormats = Both,
		Always = Both,
		Common = Both,
		LegacyAndFast = Both,
		LegacyAndModern = Both,
		LegacyAndNew = Both,
		LegacyAndVersionHandler = Both,
		Universal = Both,
		// Names used by the thermal instrument command and type parts
		NotSet = None,
		TriFileFormat = LegacyFormat,
		FourPlusZeroFormat = LegacyFormat,
		BinaryV6 = LegacyFormat,
		Lhs = LegacyFormat,
		TriLegacyWrite = LegacyFormat,
		OutputFile = LegacyFormat,
		Mercury = LegacyFormat,
		LIMS = LegacyFormat,
		FastMemento = LegacyFormat,
		EstarCsv = Csv,
		XmlV6 = Csv,
		Modern = Csv,
		AutoSave = Csv,
		Pulsar = Csv,
		USER = Csv,
		SharePoint = Csv,
		MDIS = Both,
		HostOnly = Csv,
		EntityDataOnly = Csv,
		V1orNewer = Both,
		// Names used by the results and report parts
		ImmutableFormat = Csv,
		ThreelcFormat = Both,
		LegacyAndFastSerialization = Both,
		// Names used by the thermal test services
		Reset = Both,
		FileV12Plus = Both,
		COMPRESSED = Csv,
		DATA = LegacyFormat,
		Saved = Csv,
		BJectFormat = Both,
		MercuryProject = LegacyFormat | 4,
		TriFormat = LegacyFormat | 8,
		TriOnly = 16,
		V2AndV3 = LegacyFormat | 32,
		Verbose = LegacyFormat | 64,
		TarFile = LegacyFormat,
		// A segment's position in its procedure: an attribute of the new format; the legacy layout
		// (and the instrument's) keeps the order alone.
		LegacyFileWrite = Csv,
		LegacyManualTest = LegacyFormat,
		TriFileWithPositionInParentFormat = LegacyFormat,
		V0only = LegacyFormat,
		// Names used by the SA and TMA calibration summaries
		Mils3_4Flag = Both,
		min_max = Both,
		FastUpgradeFormat = Csv,
		legacy_format_only = LegacyFormat,
		EAVDataSet = Csv,
		// Performance alone marks a section's position in its parent, which no legacy reader reads;
		// Performance | Diagnostic marks fields the legacy readers read.
		Performance = 128,
		Diagnostic = LegacyFormat | 256,
	}

	/// <summary>
	/// Runs an action once when disposed; used to end a scope opened by a writer.
	/// </summary>
	public sealed class ActionOnDisposeScope : IDisposable
	{
		private Action m_onDispose;

		public ActionOnDisposeScope(Action onDispose)
		{
			m_onDispose = onDispose;
		}

		public void Dispose()
		{
			Action onDispose = m_onDispose;
			m_onDispose = null;
			onDispose?.Invoke();
		}
	}

	/// <summary>
	/// Writes entities as entity/attribute/value tuples, and/or the legacy binary layout, depending
	/// on the implementation and the target format flags given to each write.
	/// </summary>
	public interface IWriter : IDisposable
	{
		/// <summary>
		/// The formats that writes currently reach; None while a restriction scope excludes this
		/// writer's format.
		/// </summary>
		TargetFormatFlags CurrentTargetFormatFlags { get; }

		/// <summary>
		/// Until the returned scope is disposed, writes reach only the allowed formats.
		/// </summary>
		ActionOnDisposeScope BeginTargetFormatRestrictionScope(TargetFormatFlags allowedTargetFormats);

		long GetLegacyFormatStreamPosition();
		void SetLegacyFormatStreamPosition(long position);

		EntityId GetNextEntityId();
		/// <summary>
		/// Returns the existing id when one is given, else the next id.
		/// </summary>
		EntityId GetNextEntityId(EntityId? maybeExistingId);

		void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType, short value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType, int value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType, uint value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType, byte value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteConstantField(EntityId entityId, Field<Keyword> field, int value, Keyword keyword, TargetFormatFlags targetFormat = TargetFormatFlags.All);

		void WriteExternalDataField<T>(EntityId entityId, T field, byte[] value, string externalDataName, TargetFormatFlags targetFormat = TargetFormatFlags.All) where T : IField;
		void WriteExternalDataField<TField, TState>(EntityId entityId, TField field, string externalDataName, TState state, Action<TState, BinaryWriter> writeData, TargetFormatFlags targetFormat = TargetFormatFlags.All) where TField : IField;

		void WriteField(EntityId entityId, Field<byte> field, byte value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<bool> field, bool value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<string> field, string value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteFieldAsTicks(EntityId entityId, Field<DateTime> field, DateTime value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteFieldAsBinary(EntityId entityId, Field<DateTime> field, DateTime value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<Guid> field, Guid value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<short> field, short value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<ushort> field, ushort value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<int> field, int value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<uint> field, uint value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<long> field, long value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<double> field, double value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<float> field, float value, TargetFormatFlags targetFormat = TargetFormatFlags.All);
		void WriteField(EntityId entityId, Field<Keyword> field, Keyword value);
		/// <summary>
		/// Writes a reference to another entity; a null reference writes nothing.
		/// </summary>
		void WriteField<T>(EntityId entityId, T field, EntityId? referencedEntityId) where T : IField;

		void WriteLegacyFormatOnly(byte[] value);
		void WriteLegacyFormatOnly(char[] value);
		void WriteLegacyFormatOnly(IReadOnlyList<byte> value);
		void WriteLegacyFormatOnly(string value);
		void WriteLegacyFormatOnly(ulong value);
		void WriteLegacyFormatOnly(long value);
		void WriteLegacyFormatOnly(int value);
		void WriteLegacyFormatOnly(uint value);
		void WriteLegacyFormatOnly(byte value);
		void WriteLegacyFormatOnly(short value);
		void WriteLegacyFormatOnly(bool value);
		void WriteLegacyFormatOnly(double value);
		void WriteLegacyFormatOnly(float value);
	}

	/// <summary>
	/// An object that writes itself through an <see cref="IWriter"/>.
	/// </summary>
	public interface IWritable
	{
		/// <summary>
		/// Writes the object as the entity <paramref name="entityIdToUse"/> (or a new one) and returns
		/// the entity id it was written as.
		/// </summary>
		EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null);
	}

	/// <summary>
	/// An object that reads itself back from the legacy binary layout.
	/// </summary>
	public interface ILegacyFormatReadable
	{
		/// <summary>
		/// Returns false when the content could not be read.
		/// </summary>
		bool Read(BinaryReader reader, IFastSerializationLog log, object o);
	}
}
