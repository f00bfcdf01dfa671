/*
 * Serializes the per-point attachment lists held by the ResultsPointDecorators base in the fast
 * binary format, under object type 0x2111 and version 2. Write and Read hand the work to the
 * serialization helpers, which call back into FastWriteContent and FastReadContent. The base state
 * is written twice, once with the caller's context and once with the context string BACKUP, and
 * the second set is read back only from version 2 or later data.
 */
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsPointAttachments : ResultsPointDecorators<AttachmentList>, System.ICloneable
    {
        private short ObjectTypeId { get { return 0x2111; } }
        private byte Version { get { return 2; } }

        public ResultsPointAttachments()
        { }

        /// <summary>
        /// Copy constructor; it does the copy through CopyFrom.
        /// </summary>
        public ResultsPointAttachments(ResultsPointAttachments source)
        {
            CopyFrom(source);
        }

        public object Clone()
        {
            ResultsPointAttachments copy = new ResultsPointAttachments(this);
            return copy;
        }

        /// <summary>
        /// Checks that o is non-null and that the cast to ResultsPointAttachments succeeded before
        /// copying. It is sealed, so the virtual call made from the copy constructor cannot reach a
        /// subclass override.
        /// </summary>
        sealed public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            ResultsPointAttachments source = o as ResultsPointAttachments;
            CheckParameter.ForAsFailure(source);
            base.CopyFrom(source);
        }

        public override EntityId? Write(
            IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Gets the entity id from the writer, passing entityIdToUse through; the same id goes
            // into the header and is returned.
            EntityId id = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(
                writer, id, ObjectTypeId, Version, FastWriteContent, context);

            return id;
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);

            var helper = new FastSerializationReadHelper(
                ObjectTypeId, Version, FastReadContent);

            bool success = helper.Read(reader, log, this);

            return success;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);

            base.Write(writer, "BACKUP", entityId);
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // The main set is read with a null context, whatever o holds.
            bool success = base.Read(reader, log, null);

            // Version 1 data has no backup set, so the second read happens only for newer data.
            if (thisVersion >= 2)
            {
                // success is combined here, so a failure while reading the main set is kept even
                // when the backup read succeeds.
                success &= base.Read(reader, log, "BACKUP");
            }

            return success;
        }
    }
}
