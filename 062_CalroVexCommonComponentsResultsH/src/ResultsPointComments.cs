/*
 * Serializes the per-point comment lists held by the ResultsPointDecorators base in the fast
 * binary format, under object type 0x2112 and version 1. Write and Read wrap the base state in the
 * helper's header and pass the context object straight through to the base in both directions.
 * Clone and the copy constructor both go through CopyFrom.
 */
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsPointComments : ResultsPointDecorators<CommentList>, System.ICloneable
    {
        private short ObjectTypeId { get { return 0x2112; } }
        private byte Version { get { return 1; } }

        public ResultsPointComments()
        { }

        public ResultsPointComments(ResultsPointComments source)
        {
            CopyFrom(source);
        }

        public object Clone()
        {
            ResultsPointComments copy = new ResultsPointComments(this);
            return copy;
        }

        /// <summary>
        /// Checks that o is non-null and is a ResultsPointComments before copying. It is sealed, so
        /// the constructor's virtual call cannot reach a subclass override.
        /// </summary>
        sealed public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            ResultsPointComments source = o as ResultsPointComments;
            CheckParameter.ForAsFailure(source);
            base.CopyFrom(source);
        }

        public override EntityId? Write(
            IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Gets the entity id from the writer, passing entityIdToUse through, and returns it
            // after the helper has written the object.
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

        private void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {
            base.Write(writer, o, entityId);
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // thisVersion and thisByteCount are not consulted; there is only one layout.
            return base.Read(reader, log, o);
        }
    }
}
