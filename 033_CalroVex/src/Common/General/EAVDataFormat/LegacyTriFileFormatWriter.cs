/*
 * Writes field values to a BinaryWriter as a flat run of primitives, with no entity IDs, field
 * names or tags, so a reader must take them back in the same order and widths. Each field write
 * happens only when its targetFormat mask includes LegacyFormat and no restriction scope is open.
 * The WriteLegacyFormatOnly overloads skip the mask test but still obey the scope counter.
 * BeginTargetFormatRestrictionScope raises that shared counter for scopes that exclude
 * LegacyFormat, and disposing the scope lowers it again, so output stays off until every nested
 * excluding scope is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Common.General.EAVDataFormat
{
    public sealed class LegacyTriFileFormatWriter : IWriter
    {
        /// <summary>
        /// With leaveOpen false, Dispose also disposes the writer. With true, the caller keeps
        /// ownership of the writer.
        /// </summary>
        public LegacyTriFileFormatWriter(BinaryWriter writer, Boolean leaveOpen)
        {
            m_writer = writer;
            m_closeWriter = !leaveOpen;
        }

        public TargetFormatFlags CurrentTargetFormatFlags
        {
            get
            {
                // Reports LegacyFormat only while the counter is zero. At 1 or more it reports
                // None, because every write is then dropped.
                return m_targetFormatRestrictionCounter == 0 ? TargetFormatFlags.LegacyFormat : TargetFormatFlags.None;
            }
        }

        /// <summary>
        /// If the allowed set includes LegacyFormat, the scope changes nothing. Otherwise the
        /// counter rises now and falls when the scope is disposed. For example, two nested
        /// excluding scopes take it 0→1→2, and writes resume only once both are disposed and it is
        /// back at 0.
        /// </summary>
        public ActionOnDisposeScope BeginTargetFormatRestrictionScope(TargetFormatFlags allowedTargetFormats)
        {
            if((allowedTargetFormats & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat)
            {
                return new ActionOnDisposeScope(() => { });
            }
            else
            {
                ++m_targetFormatRestrictionCounter;

                return new ActionOnDisposeScope(() => --m_targetFormatRestrictionCounter);
            }
        }

        public void Dispose()
        {
            if(m_closeWriter)
            {
                m_writer.Dispose();
            }
        }

        /// <summary>
        /// Reads the position of BaseStream directly, outside the counter check, so it works inside
        /// an excluding scope too.
        /// </summary>
        public Int64 GetLegacyFormatStreamPosition()
        {
            return m_writer.BaseStream.Position;
        }

        /// <summary>
        /// Returns zero on every call. The write methods here ignore entityId, so the value never
        /// reaches the stream.
        /// </summary>
        public EntityId GetNextEntityId()
        {
            return (EntityId)0L;
        }

        /// <summary>
        /// Ignores maybeExistingId, even when it has a value, and also returns zero.
        /// </summary>
        public EntityId GetNextEntityId(EntityId? maybeExistingId)
        {
            return (EntityId)0L;
        }

        /// <summary>
        /// Moves the underlying stream even inside an excluding scope. Stream throws
        /// NotSupportedException here if the stream cannot seek.
        /// </summary>
        public void SetLegacyFormatStreamPosition(Int64 position)
        {
            m_writer.BaseStream.Position = position;
        }

        /// <summary>
        /// Writes only the raw number, 2 little-endian bytes for this overload (4 for Int32 and
        /// UInt32, 1 for Byte). The field, enumType and keywordContainerType are not written, so
        /// the reader must know the width from the position.
        /// </summary>
        public void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType, Int16 value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            // Both tests must pass. With targetFormat at its default All, a single open excluding
            // scope (counter 1) still drops the value, and a mask without LegacyFormat drops it
            // even at counter 0.
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType, Int32 value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType, UInt32 value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteEnumField(EntityId entityId, Field<Keyword> field, Type enumType, Type keywordContainerType, Byte value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        /// <summary>
        /// Only the Int32 goes out; the keyword is not written.
        /// </summary>
        public void WriteConstantField(EntityId entityId, Field<Keyword> field, Int32 value, Keyword keyword, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        /// <summary>
        /// BinaryWriter writes the array raw with no length prefix, so the reader must learn the
        /// length some other way. A null array makes it throw ArgumentNullException.
        /// </summary>
        public void WriteExternalDataField<T>(EntityId entityId, T field, Byte[] value, String externalDataName, TargetFormatFlags targetFormat = TargetFormatFlags.All) where T : IField
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        /// <summary>
        /// writeData gets the underlying BinaryWriter itself, so everything it writes lands
        /// directly in the stream. It is not called at all when the gate fails.
        /// </summary>
        public void WriteExternalDataField<TField, TState>(EntityId entityId, TField field, string externalDataName, TState state, Action<TState, BinaryWriter> writeData, TargetFormatFlags targetFormat = TargetFormatFlags.All) where TField : IField
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                writeData(state, m_writer);
            }
        }

        public void WriteField(EntityId entityId, Field<Byte> field, Byte value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        /// <summary>
        /// A Boolean takes one byte, 0 or 1.
        /// </summary>
        public void WriteField(EntityId entityId, Field<Boolean> field, Boolean value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        /// <summary>
        /// BinaryWriter writes a 7-bit-encoded length prefix and then the encoded characters. A
        /// null string makes it throw ArgumentNullException.
        /// </summary>
        public void WriteField(EntityId entityId, Field<String> field, String value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        /// <summary>
        /// Writes the 8-byte tick count alone, so DateTimeKind is lost.
        /// </summary>
        public void WriteFieldAsTicks(EntityId entityId, Field<DateTime> field, DateTime value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value.Ticks);
            }
        }

        /// <summary>
        /// ToBinary packs the Kind in with the ticks so DateTime.FromBinary can restore it. This
        /// layout and the one from WriteFieldAsTicks are not interchangeable for a reader.
        /// </summary>
        public void WriteFieldAsBinary(EntityId entityId, Field<DateTime> field, DateTime value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value.ToBinary());
            }
        }

        /// <summary>
        /// ToByteArray gives 16 bytes, which are written with no length prefix.
        /// </summary>
        public void WriteField(EntityId entityId, Field<Guid> field, Guid value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value.ToByteArray());
            }
        }

        public void WriteField(EntityId entityId, Field<Int16> field, Int16 value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteField(EntityId entityId, Field<UInt16> field, UInt16 value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteField(EntityId entityId, Field<Int32> field, Int32 value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteField(EntityId entityId, Field<UInt32> field, UInt32 value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteField(EntityId entityId, Field<Int64> field, Int64 value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        /// <summary>
        /// A Double goes out as 8 IEEE bytes; the Single overload below writes 4.
        /// </summary>
        public void WriteField(EntityId entityId, Field<Double> field, Double value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteField(EntityId entityId, Field<Single> field, Single value, TargetFormatFlags targetFormat = TargetFormatFlags.All)
        {
            if ((targetFormat & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat && m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        /// <summary>
        /// Writes nothing in any scope, so keyword values take no bytes in this stream.
        /// </summary>
        public void WriteField(EntityId entityId, Field<Keyword> field, Keyword value)
        {
        }

        /// <summary>
        /// Writes nothing, so entity references take no bytes in this stream either.
        /// </summary>
        public void WriteField<T>(EntityId entityId, T field, EntityId? referencedEntityId) where T : IField
        {
        }

        /// <summary>
        /// Only the scope counter gates these overloads; there is no mask to test. The bytes go out
        /// raw with no length prefix.
        /// </summary>
        public void WriteLegacyFormatOnly(Byte[] value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        /// <summary>
        /// The characters are encoded with the writer's encoding and written with no length prefix.
        /// </summary>
        public void WriteLegacyFormatOnly(Char[] value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        /// <summary>
        /// Writes the same bytes as the array overload, one per call, reading Count once before the
        /// loop.
        /// </summary>
        public void WriteLegacyFormatOnly(IReadOnlyList<Byte> value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                for(int i=0,count=value.Count;i<count;++i)
                {
                    m_writer.Write(value[i]);
                }
            }
        }

        /// <summary>
        /// Uses the same length-prefixed layout as WriteField for String.
        /// </summary>
        public void WriteLegacyFormatOnly(String value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteLegacyFormatOnly(UInt64 value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteLegacyFormatOnly(Int64 value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteLegacyFormatOnly(Int32 value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteLegacyFormatOnly(UInt32 value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteLegacyFormatOnly(Byte value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteLegacyFormatOnly(Int16 value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteLegacyFormatOnly(Boolean value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }

        public void WriteLegacyFormatOnly(Double value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }
        public void WriteLegacyFormatOnly(Single value)
        {
            if (m_targetFormatRestrictionCounter == 0)
            {
                m_writer.Write(value);
            }
        }
        /// <summary>
        /// The writer that every write and every position call goes through.
        /// </summary>
        private readonly BinaryWriter m_writer;
        /// <summary>
        /// The inverse of leaveOpen; when true, Dispose releases m_writer.
        /// </summary>
        private readonly Boolean m_closeWriter;
        /// <summary>
        /// The number of open scopes whose allowed formats exclude LegacyFormat; writes happen only
        /// at zero.
        /// </summary>
        private Int32 m_targetFormatRestrictionCounter;
    }
}
