/*
 * Serializes entity/attribute/value tuples onto a stream, writing one tuple per field write, and
 * hands the byte encoding of every id, value and tuple marker to an IEAVFileFormatEncoder. The
 * constructor first writes the four base attribute definitions under transaction 4. It then takes
 * id 5 for the data transaction and stamps it with the current UTC time, and every later write is
 * recorded under that transaction. The first write of a field name gets a fresh attribute id and
 * emits that attribute's name, type and cardinality tuples before the value tuple. Restriction
 * scopes raise a shared counter that drops writes and id allocation while any scope is open, and
 * external data goes to numbered side files that are referenced from the stream by name.
 */
#region Using Declarations
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

#endregion

namespace CalroVex.Common.General.EAVDataFormat
{
  /// <summary>
  /// Writes an EAV file - an entity/attribute value sparse dataset format. The first
  /// four entity/attribute definitions are present and established in the constructor in
  /// the following order:
  /// AttributeNameAttributeEntityId - "AttributeName"
  /// AttributeDataTypeAttributeEntityId - "AttributeDataType"
  /// AttributeCardinalityAttributeEntityId - "AttributeCardinality"
  /// UTCTimestampAttributeEntityId - "UTCTimestamp"
  /// 
  /// The EntityId after those four attributes is given to the first transaction, followed
  /// by the data transaction and the EntityIds on all of the values.
  /// </summary>
  public sealed class EAVFileFormatWriter : IWriter
  {
    #region Private Storage Declarations
    /// <summary>
    /// Receives every tuple. Dispose closes it only when the constructor's leaveOpen was false.
    /// </summary>
    private readonly Stream m_destination;
    /// <summary>
    /// Turns ids, values and tuple markers into byte chunks. WriteRawBytes needs every chunk to be
    /// backed by an array.
    /// </summary>
    private readonly IEAVFileFormatEncoder m_encoder;

    /// <summary>
    /// Maps field names to attribute entity ids. An entry is added only after that attribute's
    /// name, type and cardinality tuples are written, and the constructor seeds it with the base
    /// attributes 0 to 3.
    /// </summary>
    private readonly IDictionary<Keyword, EntityId>
      m_attributeEntityIdByAttributeName;

    /// <summary>
    /// Folder where external data side files are created, each named by a running count.
    /// </summary>
    private readonly string m_externalDataFileFolderPath;

    private readonly Action<string> m_reportMissingEnumKeyword;

    /// <summary>
    /// Next id handed out by GetNextEntityId. It starts at 5 because ids 0 to 3 are the base
    /// attributes and 4 is the first transaction.
    /// </summary>
    private long m_nextEntityId;

    private bool m_disposeDestination;
    /// <summary>
    /// Immutable map from external data name to side file path. It is replaced rather than mutated
    /// on each external write, and its Count doubles as the next side file name.
    /// </summary>
    private IImmutableDictionary m_externalDataFilePathByExternalDataName;
    /// <summary>
    /// Number of open restriction scopes that exclude Csv. While it is above zero, writes are
    /// dropped and GetNextEntityId returns -1.
    /// </summary>
    private int m_targetFormatRestrictionCounter;
    #endregion

    /// <summary>
    /// Fixed ids that match the order used in WriteInitialEntities. They must all stay below the
    /// starting value of m_nextEntityId so that allocated ids never collide with them.
    /// </summary>
    public const EntityId AttributeNameAttributeEntityId = (EntityId) 0;
    public const EntityId AttributeDataTypeAttributeEntityId = (EntityId) 1;
    public const EntityId AttributeCardinalityAttributeEntityId = (EntityId) 2;
    public const EntityId UTCTimestampAttributeEntityId = (EntityId) 3;
    public const EntityId FirstTransactionEntityId = (EntityId) 4;

    /// <summary>
    /// Transaction id attached to every tuple written after construction, including the definitions
    /// of newly seen attributes.
    /// </summary>
    private readonly EntityId m_dataTransactionId;

    /// <summary>
    /// The order of these steps matters. The base attributes are written and cached first, so the
    /// timestamp write for the data transaction finds UTCTimestamp already defined as id 3 and does
    /// not define it again. Only after that does the data transaction take id 5.
    /// </summary>
    public EAVFileFormatWriter(Stream destination, IEAVFileFormatEncoder encoder,
      string externalDataFileFolderPath,
      Action<string> reportMissingEnumKeyword,
      bool leaveOpen)
    {
      m_destination = destination;
      m_encoder = encoder;
      m_attributeEntityIdByAttributeName =
        new Dictionary<Keyword, EntityId>();
      m_externalDataFilePathByExternalDataName = ImmutableDictionary.Empty;
      m_externalDataFileFolderPath = externalDataFileFolderPath;
      m_reportMissingEnumKeyword = reportMissingEnumKeyword;
      m_disposeDestination = !leaveOpen;
      m_nextEntityId = 5;
      WriteInitialEntities();
      m_dataTransactionId = GetNextEntityId();
      WriteFieldAsTicks(m_dataTransactionId, Fields.UTCTimestamp, DateTime.UtcNow,
        TargetFormatFlags.Both);
    }

    public EntityId DataTransactionId
    {
      get { return m_dataTransactionId; }
    }

    public IImmutableDictionary ExternalDataFilePathByExternalDataName
    {
      get { return m_externalDataFilePathByExternalDataName; }
    }

    /// <summary>
    /// Reports Csv when no restriction scope is open and None while at least one is, which tells
    /// callers whether writes currently reach the stream.
    /// </summary>
    public TargetFormatFlags CurrentTargetFormatFlags
    {
      get
      {
        return m_targetFormatRestrictionCounter == 0
          ? TargetFormatFlags.Csv
          : TargetFormatFlags.None;
      }
    }

    /// <summary>
    /// A scope that still allows Csv changes nothing, and its dispose action is empty. Any other
    /// scope raises the counter, and disposing it lowers the counter again. Scopes nest: with two
    /// restricting scopes open the counter is 2, and writing resumes only after both are disposed.
    /// </summary>
    public ActionOnDisposeScope BeginTargetFormatRestrictionScope(
      TargetFormatFlags allowedTargetFormats)
    {
      if ((allowedTargetFormats & TargetFormatFlags.Csv) ==
        TargetFormatFlags.Csv)
      {
        return new ActionOnDisposeScope(() => { });
      }

      m_targetFormatRestrictionCounter++;
      return new ActionOnDisposeScope(
        () => m_targetFormatRestrictionCounter--);
    }

    /// <summary>
    /// Nothing is flushed or closed apart from the destination itself. When leaveOpen was true, the
    /// caller keeps ownership of the stream.
    /// </summary>
    public void Dispose()
    {
      if (m_disposeDestination)
      {
        m_destination.Dispose();
      }
    }

    public long GetLegacyFormatStreamPosition()
    {
      // Deprecated.
      return 0L;
    }

    /// <summary>
    /// While a restriction is open, the counter is left untouched and -1 is returned, so ids stay
    /// consecutive across a restricted section. Outside one, ids come out as 5, 6, 7 in call order.
    /// </summary>
    public EntityId GetNextEntityId()
    {
      return m_targetFormatRestrictionCounter == 0
        ? (EntityId) (m_nextEntityId++)
        : unchecked((EntityId) (-1));
    }

    /// <summary>
    /// An existing id is returned unchanged, and only a null argument consumes a new id.
    /// </summary>
    public EntityId GetNextEntityId(EntityId? maybeExistingId)
    {
      return maybeExistingId ?? GetNextEntityId();
    }

    public void SetLegacyFormatStreamPosition(long position)
    {
      // Do nothing, deprecated.
    }

    #region IWriter Methods
    /// <summary>
    /// Every typed write follows the same path. It returns unless targetFormat has the Csv bit and
    /// no restriction is open, then resolves or defines the attribute id. It then writes the begin
    /// marker, entity id, attribute id, encoded value, data transaction id, assertion flag and end
    /// marker. The enum overloads differ only in the integer type of value, which is the lookup key
    /// into the keyword table obtained for enumType.
    /// </summary>
    public void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType,
      short value, TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var keywordsByEnumType = Functions.GetOrCreateEnumKeywordByEnumValueDictionary(enumType, keywordContainerType,
        m_reportMissingEnumKeyword);
      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Keyword);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(keywordsByEnumType[value]));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType,
      int value, TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }
      
      var keywordsByEnumType = Functions.GetOrCreateEnumKeywordByEnumValueDictionary(enumType, keywordContainerType,
        m_reportMissingEnumKeyword);
      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Keyword);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(keywordsByEnumType[value]));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType,
      uint value, TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }
      
      var keywordsByEnumType = Functions.GetOrCreateEnumKeywordByEnumValueDictionary(enumType, keywordContainerType,
        m_reportMissingEnumKeyword);
      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Keyword);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(keywordsByEnumType[value]));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType,
      byte value, TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var keywordsByEnumType = Functions.GetOrCreateEnumKeywordByEnumValueDictionary(enumType, keywordContainerType,
        m_reportMissingEnumKeyword);
      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Keyword);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(keywordsByEnumType[value]));
      WriteTupleEnding(m_dataTransactionId);
    }

    /// <summary>
    /// Only keyword is encoded into the tuple; the int value does not appear in the output.
    /// </summary>
    public void WriteConstantField(EntityId entityId, Field<Keyword> field, int value, Keyword keyword,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Keyword);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(keyword));
      WriteTupleEnding(m_dataTransactionId);
    }

    /// <summary>
    /// The name is checked before any file is created, so a duplicate throws ArgumentException and
    /// leaves no side file. The bytes go to a new numbered file, and the stream carries only the
    /// external data name.
    /// </summary>
    public void WriteExternalDataField<T>(EntityId entityId, T field, byte[] value,
      string externalDataName, TargetFormatFlags targetFormat = TargetFormatFlags.Both) where T : IField
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      EnsureUniqueExternalDataNameProvided(externalDataName);
      var path = CreateNextExternalFileName();
      // CreateNew makes the open fail with an IOException if a file with the counted name already
      // exists in the folder.
      using (FileStream fileStream = new FileStream(path, FileMode.CreateNew, FileAccess.Write))
        using (BufferedStream bufferedStream = new BufferedStream(fileStream))
      {
        using (var binaryWriter = new BinaryWriter(fileStream))
        {
          binaryWriter.Write(value);
        }
      }

      WriteExternalDataField(entityId, field, externalDataName, path);
    }

    /// <summary>
    /// Works like the byte array overload, except that the caller's writeData callback fills the
    /// side file through a buffered BinaryWriter and receives state back.
    /// </summary>
    public void WriteExternalDataField<TField, TState>(EntityId entityId, TField field,
      string externalDataName, TState state, Action<TState, BinaryWriter> writeData,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both) where TField : IField
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      EnsureUniqueExternalDataNameProvided(externalDataName);
      var path = CreateNextExternalFileName();
      using (FileStream fileStream = new FileStream(path, FileMode.CreateNew, FileAccess.Write))
        using (BufferedStream bufferedStream = new BufferedStream(fileStream))
      {
        using (var binaryWriter = new BinaryWriter(bufferedStream))
        {
          writeData(state, binaryWriter);
        }
      }

      // Runs only after the using blocks have closed the side file, so the tuple and the map entry
      // appear once the data has been written out.
      WriteExternalDataField(entityId, field, externalDataName, path);
    }

    public void WriteField(EntityId entityId, Field<byte> field, byte value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.UInt8);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteField(EntityId entityId, Field<bool> field, bool value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Boolean);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteField(EntityId entityId, Field<string> field, string value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.String);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    /// <summary>
    /// The field is registered with the DateTime attribute type, and the encoder decides how value
    /// is represented in bytes.
    /// </summary>
    public void WriteFieldAsTicks(EntityId entityId, Field<DateTime> field, DateTime value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.DateTime);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    /// <summary>
    /// Produces exactly the same tuple as WriteFieldAsTicks.
    /// </summary>
    public void WriteFieldAsBinary(EntityId entityId, Field<DateTime> field, DateTime value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      WriteFieldAsTicks(entityId, field, value, targetFormat);
    }

    public void WriteField(EntityId entityId, Field<Guid> field, Guid value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Guid);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteField(EntityId entityId, Field<short> field, short value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Int16);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteField(EntityId entityId, Field<ushort> field, ushort value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.UInt16);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteField(EntityId entityId, Field<int> field, int value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Int32);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteField(EntityId entityId, Field<uint> field, uint value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.UInt32);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteField(EntityId entityId, Field<long> field, long value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Int64);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteField(EntityId entityId, Field<double> field, double value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Double);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    public void WriteField(EntityId entityId, Field<float> field, float value,
      TargetFormatFlags targetFormat = TargetFormatFlags.Both)
    {
      if ((targetFormat & TargetFormatFlags.Csv) == TargetFormatFlags.None ||
        m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Single);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    /// <summary>
    /// This overload has no targetFormat parameter, so only the restriction counter can suppress
    /// it.
    /// </summary>
    public void WriteField(EntityId entityId, Field<Immutable2.Keyword> field,
      Immutable2.Keyword value)
    {
      if (m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.Keyword);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(value));
      WriteTupleEnding(m_dataTransactionId);
    }

    /// <summary>
    /// A null reference writes nothing and does not define the attribute. Otherwise the referenced
    /// id is encoded the same way as every other entity id.
    /// </summary>
    public void WriteField<T>(EntityId entityId, T field, EntityId? referencedEntityId)
      where T : IField
    {
      if (referencedEntityId == null || m_targetFormatRestrictionCounter != 0)
      {
        return;
      }

      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.EntityReference);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteEntityIdValue(referencedEntityId.Value);
      WriteTupleEnding(m_dataTransactionId);
    }

    /// <summary>
    /// Each WriteLegacyFormatOnly overload discards its argument and writes nothing to the stream.
    /// </summary>
    public void WriteLegacyFormatOnly(byte[] value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(char[] value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(IReadOnlyList<byte> value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(string value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(ulong value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(long value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(int value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(uint value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(byte value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(short value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(bool value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(double value)
    {
      // Ignored in the current Tri file format
    }

    public void WriteLegacyFormatOnly(float value)
    {
      // Ignored in the current Tri file format
    }
    #endregion

    /// <summary>
    /// Returns the cached id for the field's name, or allocates the next id and writes that
    /// attribute's definition under the data transaction. The first data type seen for a name is
    /// the one recorded, and later writes with the same name reuse its id whatever type they pass.
    /// For example, if nothing else has taken an id since construction, the first new field gets id
    /// 6. The cast throws if KeyInstance is not a Keyword.
    /// </summary>
    private EntityId GetAttributeEntityId<T>(T field, Keyword attributeType) where T : IField
    {
      var fieldName = (Keyword) field.KeyInstance;
      if (m_attributeEntityIdByAttributeName.
        TryGetValue(fieldName, out var attributeEntityId))
      {
        return attributeEntityId;
      }

      attributeEntityId = GetNextEntityId();
      WriteAttributeDefinition(attributeType, fieldName, attributeEntityId,
        m_dataTransactionId);
      return attributeEntityId;
    }

    /// <summary>
    /// Writes three tuples for attributeEntityId, keyed by base attributes 0, 1 and 2, and only
    /// then caches the name. Dictionary.Add throws on a name that is already cached. Cardinality
    /// comes from Fields.AttributeCardinalityByFieldKeyword, with One passed as the fallback value.
    /// </summary>
    private void WriteAttributeDefinition(Keyword attributeType,
      Keyword fieldName, EntityId attributeEntityId, EntityId transactionId)
    {
      WriteTupleBeginning(attributeEntityId, AttributeNameAttributeEntityId);
      WriteRawBytes(m_encoder.Encode(fieldName));
      WriteTupleEnding(transactionId);

      WriteTupleBeginning(attributeEntityId, AttributeDataTypeAttributeEntityId);
      WriteRawBytes(m_encoder.Encode(attributeType));
      WriteTupleEnding(transactionId);

      WriteTupleBeginning(attributeEntityId, AttributeCardinalityAttributeEntityId);
      WriteRawBytes(
        m_encoder.Encode(Fields.AttributeCardinalityByFieldKeyword.Get(fieldName,
          AttributeCardinality.One)));
      WriteTupleEnding(transactionId);

      m_attributeEntityIdByAttributeName.Add(fieldName, attributeEntityId);
    }

    /// <summary>
    /// Entity ids always go through the encoder's long encoding, both in tuple headers and as
    /// reference values.
    /// </summary>
    private void WriteEntityIdValue(EntityId entityId)
    {
      WriteEntityIdValue((long) entityId);
    }

    private void WriteEntityIdValue(long entityId)
    {
      WriteRawBytes(m_encoder.Encode(entityId));
    }

    /// <summary>
    /// Writes the chunks in sequence order, each through the single chunk overload.
    /// </summary>
    private void WriteRawBytes(IEnumerable<ReadOnlyMemory<byte>> data)
    {
      foreach (var memory in data)
      {
        WriteRawBytes(memory);
      }
    }

    /// <summary>
    /// Writes the array segment behind the chunk. A chunk that is not backed by an array makes
    /// TryGetArray fail, and InvalidOperationException is thrown before any of that chunk reaches
    /// the stream.
    /// </summary>
    private void WriteRawBytes(ReadOnlyMemory<byte> data)
    {
      if (!MemoryMarshal.TryGetArray(data, out var arraySegment))
      {
        throw new InvalidOperationException("Failed to get the array from the encoder.");
      }
      
      m_destination.Write(arraySegment.Array, arraySegment.Offset, arraySegment.Count);
    }

    private void WriteExternalDataField<T>(EntityId entityId, T field, string externalDataName, string path)
      where T : IField
    {
      // The attribute is registered as ExternalDataReference, and the encoded value is the
      // external data name rather than the path.
      var attributeEntityId = GetAttributeEntityId(field, AttributeDataType.ExternalDataReference);
      WriteTupleBeginning(entityId, attributeEntityId);
      WriteRawBytes(m_encoder.Encode(externalDataName));
      WriteTupleEnding(m_dataTransactionId);
      // Associate yields a new map, so the field is reassigned. The higher Count moves the next
      // side file name up by one.
      m_externalDataFilePathByExternalDataName =
        m_externalDataFilePathByExternalDataName.Associate(externalDataName,
          path);
    }

    private void EnsureUniqueExternalDataNameProvided(string externalDataName)
    {
      // Names are compared as the immutable map compares its keys. A hit throws ArgumentException
      // naming both the duplicate name and the path it already maps to.
      if (m_externalDataFilePathByExternalDataName.TryGet(externalDataName,
        out string path))
      {
        throw new ArgumentException("An external data name already exists with name '" + externalDataName +
          "' with path '" + path + "'");
      }
    }

    // Uses the number of external data files written so far as the file name.
    private string CreateNextExternalFileName()
    {
      // For example, with two side files already recorded, the next path is the folder combined
      // with "2". The invariant culture keeps the number free of locale formatting.
      return Path.Combine(m_externalDataFileFolderPath,
        m_externalDataFilePathByExternalDataName.Count.
          ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Writes the definitions of the four base attributes and the timestamp
    /// of the first transaction.
    /// </summary>
    private void WriteInitialEntities()
    {
      // All four definitions belong to the first transaction, id 4. Each call caches its name, so
      // later fields sharing these names reuse ids 0 to 3 instead of getting new ones.
      WriteAttributeDefinition(AttributeDataType.Keyword,
        (Keyword) AttributeFields.Name.KeyInstance, AttributeNameAttributeEntityId,
        FirstTransactionEntityId);
      WriteAttributeDefinition(AttributeDataType.Keyword,
        (Keyword) AttributeFields.DataType.KeyInstance, AttributeDataTypeAttributeEntityId,
        FirstTransactionEntityId);
      WriteAttributeDefinition(
        AttributeDataType.Keyword, (Keyword) AttributeFields.Cardinality.KeyInstance,
        AttributeCardinalityAttributeEntityId, FirstTransactionEntityId);
      WriteAttributeDefinition(AttributeDataType.DateTime, 
        (Keyword) Fields.UTCTimestamp.KeyInstance, UTCTimestampAttributeEntityId,
        FirstTransactionEntityId);
      // Stamps the first transaction itself with the current UTC time, using the UTCTimestamp
      // attribute defined just above.
      WriteTupleBeginning(FirstTransactionEntityId,
        UTCTimestampAttributeEntityId);
      WriteRawBytes(m_encoder.Encode(DateTime.UtcNow));
      WriteTupleEnding(FirstTransactionEntityId);
    }

    /// <summary>
    /// Opens a tuple with the encoder's begin marker, followed by the entity and attribute ids.
    /// Callers write exactly one encoded value next and must close the tuple with WriteTupleEnding.
    /// </summary>
    private void WriteTupleBeginning(EntityId entityId, EntityId attributeId)
    {
      WriteRawBytes(m_encoder.EncodeTupleBegin());
      WriteEntityIdValue(entityId);
      WriteEntityIdValue(attributeId);
    }

    /// <summary>
    /// Closes a tuple with the transaction id, the assertion flag and the end marker. Every caller
    /// in this class relies on the default of true.
    /// </summary>
    private void WriteTupleEnding(EntityId transactionId, bool isAssertion = true)
    {
      WriteEntityIdValue(transactionId);
      WriteRawBytes(m_encoder.Encode(isAssertion));
      WriteRawBytes(m_encoder.EncodeTupleEnd());
    }
  }
}
