/*
 * Writes instrument items for IWriter targets and plain BinaryWriters. The legacy form is the
 * string "VERSIONED", then the item's version, the byte count of its binary form, and those bytes,
 * in the order MercuryInstrumentItemBinaryReader reads the version, length and data. Write emits
 * that legacy block when the writer targets Legacy, and then writes the item again for any other
 * target formats that remain.
 */
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.MercuryDeviceSupport
{
    public static class MercuryInstrumentItemBinaryWriter
    {
        /// <summary>
        /// Writes the InstrumentItem using Legacy TRI format to facilitate common analysis software
        /// </summary>
        /// <param name="instrumentItem"></param>
        /// <param name="writer"></param>
        public static void WriteToBinary(IInstrumentItemBinaryWritable instrumentItem, BinaryWriter writer)
        {
            // The caller's BinaryWriter is wrapped so the legacy block can be written through the
            // IWriter calls.
            using (var legacyTriFileFormatWriter = new LegacyTriFileFormatWriter(writer, true))
            {
                WriteInstrumentItemInLegacyFormat(instrumentItem, legacyTriFileFormatWriter);
            }
        }

        public static EntityId? Write(IInstrumentItemWritableAndBinaryWritable instrumentItem, IWriter writer)
        {
            TargetFormatFlags originalTargetFormatFlags = writer.CurrentTargetFormatFlags;
            // The legacy block goes out first and only when the Legacy flag is set.
            if ((originalTargetFormatFlags & TargetFormatFlags.Legacy) == TargetFormatFlags.Legacy)
            {
                WriteInstrumentItemInLegacyFormat(instrumentItem, writer);
            }

            TargetFormatFlags newTargetFormatFlags = originalTargetFormatFlags & ~TargetFormatFlags.Legacy; //Don't include the 'Legacy' flag

            // If Legacy was the only flag, nothing more is written and EntityId 0 is returned; for
            // example, Legacy alone gives the legacy block and then 0.
            if (newTargetFormatFlags != 0)
            {
                // The restriction scope applies only during the item's own Write and ends when the
                // using block disposes it.
                using (var actionOnDisposeScope = writer.BeginTargetFormatRestrictionScope(newTargetFormatFlags))
                {
                    return instrumentItem.Write(writer, instrumentItem.Version);
                }
            }
            else
            {
                return (EntityId)0L;
            }       
        }

        private static void WriteInstrumentItemInLegacyFormat(IInstrumentItemBinaryWritable instrumentItem, IWriter writer)
        {
            var instrumentItemVersion = instrumentItem.Version;
            writer.WriteLegacyFormatOnly("VERSIONED");
            writer.WriteLegacyFormatOnly(instrumentItemVersion);
            // The bytes are produced with the same version just written, so the length prefix
            // equals the exact byte count that follows.
            var bytes = InstrumentItemBase.ToBinary(instrumentItem, instrumentItemVersion).ToArray();
            writer.WriteLegacyFormatOnly(bytes.Length);
            writer.WriteLegacyFormatOnly(bytes);
        }

        /// <summary>
        /// Writes the raw item bytes only, with no marker, version or length prefix.
        /// </summary>
        public static void WriteToInstrument(IInstrumentItemBinaryWritable instrumentItem, BinaryWriter writer)
        {
            instrumentItem.WriteToBinary(writer, instrumentItem.Version);
        }
    }
}
