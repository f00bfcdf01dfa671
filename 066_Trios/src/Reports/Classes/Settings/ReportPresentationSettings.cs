/*
 * Stores the presentation part of a report's settings, a serialized text-control byte array and a
 * TokenWindowSplit value, and serializes them as object type 9225, version 1. Read and Write lock
 * Key and use the same header helpers as the other report settings chunks. In the legacy stream
 * the bytes are preceded by their length, and a null array is written as a length of 0 so the
 * reader can skip it.
 */
using System;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Utils;

namespace Trios.Reports.Classes.Settings
{
    public sealed class ReportPresentationSettings : AppViewSettingsChunkBase
    {
        public byte[] SerializedTextControlContent { get; set; }

        public double TokenWindowSplit { get; set; }

        #region IWriteable
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte version;
                int id;
                var read = helper.PreRead(out version, out id);

                if (read)
                {
                    read = FastReadContent(reader, version);
                    helper.PostRead();
                }

                return read;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                var entityId = Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
                return entityId;
            }
        }
        #endregion IWriteable

        private const short ObjectTypeId = 9225;
        private const byte Version = 1;

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // When there is content, its length is written first and the bytes follow as an
            // external data field named by a new Guid in "n" format (32 hex digits, no hyphens),
            // so each write produces a fresh name.
            var nByteData = SerializedTextControlContent;

            if (nByteData != null)
            {
                writer.WriteField(entityId, Fields.SerializedTextControlContentLength, nByteData.Length, TargetFormatFlags.LegacyFormat | TargetFormatFlags.EAVFormat);
                writer.WriteExternalDataField(entityId, Fields.SerializedTextControlContent, nByteData, Guid.NewGuid().ToString("n"), TargetFormatFlags.LegacyFormat | TargetFormatFlags.EAVFormat);
            }
            else
            {
                // A null array writes only a legacy Int32 of 0, which FastReadContent reads as
                // byteCount 0 and so reads no bytes.
                writer.WriteLegacyFormatOnly(0);
            }

            writer.WriteField(entityId, Fields.TokenWindowSplit, TokenWindowSplit, TargetFormatFlags.LegacyFormat | TargetFormatFlags.EAVFormat);
        }

        private bool FastReadContent(BinaryReader reader, byte thisVersion)
        {
            int byteCount = reader.ReadInt32();
            // Only a positive count loads bytes; for a count of 0 the property keeps its current
            // value, so a freshly created instance stays null. Example: an empty array is written
            // with length 0 and reads back as null, not as an empty array.
            if (byteCount > 0)
            {
                SerializedTextControlContent = reader.ReadBytes(byteCount);
            }

            // TokenWindowSplit follows the optional bytes in every stream, so it is read whether
            // or not content was present.
            TokenWindowSplit = reader.ReadDouble();
            return true;
        }
    }
}
