/*
 * Writes an instrument item to an IWriter in up to two forms. When Legacy is targeted, the item is
 * first serialized into a private buffer and written as a byte count followed by the bytes,
 * legacy-only. The item is then written again with Legacy masked out, and the value its Write
 * returns is stored in instrumentItemField on entityId.
 */
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.MercuryDeviceSupport
{
    public static class MercuryInstrumentItemResultsFileWriter
    {
        public static void Write<T>(IWriter writer, EntityId entityId, object context, T instrumentItem, Immutable2.Field<long> instrumentItemField) where T : IWritable
        {
            TargetFormatFlags originalTargetFormatFlags = writer.CurrentTargetFormatFlags;
            if ((originalTargetFormatFlags & TargetFormatFlags.Legacy) == TargetFormatFlags.Legacy)
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // The item's legacy bytes go into their own MemoryStream first, so the total
                    // length is known before anything reaches the main writer.
                    using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream, new UTF8Encoding(), true))	// working MemoryStream, don't close parent stream
                    using (LegacyTriFileFormatWriter lftWriter = new LegacyTriFileFormatWriter(binaryWriter, false))
                    {
                        // Both writers are disposed at the end of this using block, before ToArray
                        // reads the buffer.
                        instrumentItem.Write(lftWriter, context);
                    }
                    var instrumentDataBuffer = memoryStream.ToArray();
                    // The length comes before the bytes, so a reader can take exactly this block.
                    writer.WriteLegacyFormatOnly(instrumentDataBuffer.Length);
                    writer.WriteLegacyFormatOnly(instrumentDataBuffer);
                }
            }

            var newTargetFormatFlags = originalTargetFormatFlags & ~TargetFormatFlags.Legacy; //Don't include the 'Legacy' flag
            // Unlike MercuryInstrumentItemBinaryWriter.Write, this begins the scope even when no
            // flags remain after Legacy is removed.
            using (var actionOnDisposeScope = writer.BeginTargetFormatRestrictionScope(newTargetFormatFlags))
            {
                var instrumentVersion = instrumentItem.Write(writer, context);
                // Whatever Write returns is stored in the field, under the caller's entity id.
                writer.WriteField(entityId, instrumentItemField, instrumentVersion);
            }
        }
    }
}
