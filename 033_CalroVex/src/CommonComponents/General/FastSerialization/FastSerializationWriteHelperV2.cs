/*
 * Frames an object the same way as the binary helpers. All header, count and end-tag writes and
 * all position moves go through the writer's legacy-format calls, while the content handler
 * receives the whole writer and the entity id. The first overload adapts a handler that also needs
 * an element keyword: it captures the keyword in a lambda and forwards to the second overload.
 */
using Immutable2;

using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>
    /// Simple version of Write that has conversion of WriteContentHandler2 to WriteContentHandler
    /// No need for conversion or Element keyword because this has already been established.
    /// </summary>
    public static class FastSerializationWriteHelperV2
    {
        public static void Write(IWriter writer, EntityId entityId, short objectTypeId, byte version,
            WriteContentHandler2 writeContent, object context, Keyword elementKeyword)
        {
            Write(writer, entityId, objectTypeId, version, (w, e, ctx) =>
                writeContent(w, e, ctx, elementKeyword), context);
        }

        public static void Write(IWriter writer, EntityId entityId, short objectTypeId, byte version,
            WriteContentHandler writeContent, object context)
        {
            writer.WriteLegacyFormatOnly(objectTypeId);
            writer.WriteLegacyFormatOnly(version);
            long startPosition = writer.GetLegacyFormatStreamPosition();
            writer.WriteLegacyFormatOnly((int)0);
            writeContent(writer, entityId, context);
            writer.WriteLegacyFormatOnly((short)1);
            long endPosition = writer.GetLegacyFormatStreamPosition();
            // The positions come from the legacy-format stream, so the count covers only the bytes
            // written to that stream while the handler ran.
            int objectByteCount = (int)(endPosition - startPosition - 4 - 2);
            writer.SetLegacyFormatStreamPosition(startPosition);
            writer.WriteLegacyFormatOnly(objectByteCount);
            writer.SetLegacyFormatStreamPosition(endPosition);
        }
    }
}
