/*
 * Holds X, the interval that the step reducer reads through the factory's lambda, with a factory
 * value of 10. It serializes as its own entity carrying one field. It is restored through the same
 * PreRead, content and PostRead sequence that the parent options use.
 */
using System.IO;
using Immutable2;
using CalroVex.Common.General.DataExport;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using Keyword = Immutable2.Keyword;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1.Options
{
    public sealed class EveryXthPointDataReductionOptions : IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Named bounds for X, available to other code.
        /// </summary>
        public const int MaxX = 10000;
        public const int MinX = 2;

        public int X { get; set; }

        public EveryXthPointDataReductionOptions()
        {
            ResetToFactory();
        }

        public void ResetToFactory()
        {
            X = 10;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            // Returns the entity id that the parent options store as a field.
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            if (helper.PreRead(out var version, out _))
            {
                FastReadContent(reader, log, o, version);
                helper.PostRead();
                return true;
            }
            return false;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.X, X);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o, byte thisVersion)
        {
            ResetToFactory();
            // X is reset first and then replaced by the stored 32-bit value. When PreRead
            // declines, this method is skipped entirely, so X keeps whatever value it had before.
            X = reader.ReadInt32();
        }

        private byte Version { get { return 1; } }
        private short ObjectTypeId { get { return (short)ObjectTypeIds.EveryXthPointDataReductionOptions; } }
    }
}
