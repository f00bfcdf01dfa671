/*
 * Wraps a StyleScheme of integer symbol values so that it can be saved and loaded through the fast
 * serialization framework. Write asks the writer for an entity id and hands FastWriteContent to
 * the write helper. Read lets the read helper check the header first and reads the content only
 * when that check passes. The stream holds the name, the value count, each value as a 32-bit
 * integer and then the 16 bytes of the scheme's Guid.
 */
using System;
using System.IO;

using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Curves
{
    public class SymbolSchemeWrapper : IWritable, ILegacyFormatReadable, IVersionable
    {
        private const int SerializationVersion = 1;

        public SymbolSchemeWrapper()
        {
        }

        public SymbolSchemeWrapper(StyleScheme<int> scheme)
        {
            Scheme = scheme;
        }

        public StyleScheme<int> Scheme { get; set; }

        public byte Version
        {
            get { return SerializationVersion; }
        }

        /// <summary>
        /// Object Type ID (0x222E).
        /// </summary>
        public short ObjectTypeId
        {
            get
            {
                return 8750;
            }
        }

        #region Read/Write
        #region Fast Read/Write
        private bool FastReadContent(BinaryReader reader)
        {
            // Cleared first, so a read that throws leaves no partial scheme behind.
            Scheme = null;
            string name  = reader.ReadString();
            int length   = reader.ReadInt32();
            Stream stream = reader.BaseStream;
            // Rejects a negative count, and on a seekable stream any count larger than the
            // remaining bytes can hold as 4-byte integers; for example, 40 bytes left allow at
            // most 10 values. The check runs before the array is allocated.
            if (length < 0 || (stream.CanSeek && length > (stream.Length - stream.Position) / sizeof(int)))
            {
                throw new InvalidDataException("Invalid symbol scheme value count.");
            }
            int [] array = new int [length];  
            for (int index = 0; index < length; index++)
            {
                array[index] = reader.ReadInt32();
            }
            // The Guid constructor needs exactly 16 bytes, so a truncated stream fails here.
            Guid id = new Guid(reader.ReadBytes(16));
            // The StyleScheme constructor rejects a null or empty name.
            Scheme = new StyleScheme<int>(name, array, id);  
            return true;
        }

        /// <summary>
        /// Needs Scheme to be set. Each value is written as its own child entity carrying the
        /// symbol id and, outside the legacy format, its position. The parent then records a link
        /// to each child's entity id.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.Name, Scheme.Name, TargetFormatFlags.Fast | TargetFormatFlags.LegacyTri);
            int[] values = Scheme.Values;
            int length = values.Length;
            // Need to write this for legacy format.
            writer.WriteLegacyFormatOnly(length);
            for (int index = 0; index < length; index++)
            {
                EntityId symbolId = writer.GetNextEntityId();
                writer.WriteField(symbolId, Fields.SymbolId, values[index], TargetFormatFlags.Fast | TargetFormatFlags.LegacyTri);
                writer.WriteField(symbolId, Fields.PositionInParent, index, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField<Field<long>>(entityId, Fields.SymbolSchemeValueEntityId, symbolId);
            }
            writer.WriteField(entityId, Fields.SchemeId, Scheme.Id, TargetFormatFlags.Fast | TargetFormatFlags.LegacyTri);
        }


        /// <summary>
        /// The content is read only when PreRead succeeds, and PostRead runs only in that case.
        /// </summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte v;
            int entrylength;
            bool flag = helper.PreRead(out v, out entrylength);
            if (flag)
            {
                flag = FastReadContent(reader);
                helper.PostRead();
            }
            return flag;
        }

        /// <summary>
        /// Passing entityIdToUse lets the caller choose the id; otherwise the writer allocates the
        /// next one.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }
        #endregion
        #endregion
    }
}
