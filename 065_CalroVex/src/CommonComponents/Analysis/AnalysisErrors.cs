/*
 * Collects analysis exceptions as a list, builds one combined user message from them, and saves
 * and loads them with the fast-serialization layer. Write and Read wrap FastWriteContent and
 * FastReadContent in the shared header helpers keyed by ObjectTypeId and Version. On write each
 * error becomes a child entity linked to the list entity. On read the list is cleared and rebuilt
 * from a count and type/message pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisErrors : List<AnalysisException>, IWritable, ILegacyFormatReadable
    {
        public bool ErrorsRegistered
        {
            get
            {
                return (Count > 0);
            }
        }

        public string ErrorMessage
        {
            get
            {
                // Messages are joined with a blank line (two CRLFs) between them and none before
                // the first, and an empty list yields an empty string. For example, messages A and
                // B give A, a blank line, then B.
                StringBuilder sb = new StringBuilder();

                bool bFirst = true;
                foreach (AnalysisException e in this)
                {
                    if (!bFirst)
                    {
                        sb.Append("\r\n\r\n");
                    }
                    bFirst = false;

                    sb.Append(e.Message);
                }

                return sb.ToString();
            }
        }

        public string ErrorTitle
        {
            get
            {
                return Properties.Resources.AnalysisError;
            }
        }

        public void Add(AnalysisErrorType type, params Object[] args)
        {
            // The enum is stored as its int value, and args go to AnalysisException.CreateMessage,
            // which builds the text at once.
            Add(new AnalysisException((int)type, args));
        }

        #region IWriteable Members

        public EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var e = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(
                writer,
                e,
                ObjectTypeId,
                Version,
                FastWriteContent,
                context);

            return e;
        }
        #endregion

        #region ILegacyFormatReadable Members

        public Boolean Read(System.IO.BinaryReader reader, IFastSerializationLog log, Object o)
        {
            FastSerializationReadHelper2 fsReader = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte entityVersion;
            Int32 size;
            var ok = fsReader.PreRead(out entityVersion, out size);

            if (ok)
            {
                FastReadContent(reader);

                fsReader.PostRead();
            }

            return ok;
        }

        #endregion

        #region Fast serialization
        private void FastWriteContent(IWriter writer, EntityId entityId, Object context)
        {
            var count = Count;
            // The count goes only to the legacy output, where it comes before the per-error
            // records that FastReadContent loops over.
            writer.WriteLegacyFormatOnly(count);

            for (var i = 0; i < count; i++)
            {
                var error = this[i];
                var eId = writer.GetNextEntityId();

                // Each error becomes its own entity, linked to the list below; the position field
                // exists only in the entity/attribute/value format.
                writer.WriteEnumField(eId, Fields.AnalysisErrorType, typeof(AnalysisErrorType), typeof(Common.LegacyTriFileFormat.AnalysisErrorType), (int)error.Type, TargetFormatFlags.All);
                writer.WriteField(eId, Fields.Message, error.Message, TargetFormatFlags.All);
                writer.WriteField(eId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.AnalysisException, eId);
            }

        }

        private void FastReadContent(System.IO.BinaryReader reader)
        {
            // Clearing first makes Read replace any errors already in the list rather than append
            // to them.
            Clear();

            // The legacy body is read as a 32-bit count followed, for each error, by a 32-bit type
            // and a string message.
            var count = reader.ReadInt32();

            for (Int32 i = 0; i < count; i++)
            {
                var type = reader.ReadInt32();
                var message = reader.ReadString();

                // The (int, string) constructor is a better match than the params overload, so the
                // message is kept exactly as read and the support note is not appended a second
                // time.
                Add(new AnalysisException(type, message));
            }
        }

        private byte Version
        {
            get
            {
                return 1;
            }
        }

        private Int16 ObjectTypeId
        {
            get
            {
                return 12053; //=AnalysisErrors
            }
        }

        #endregion
    }
}
