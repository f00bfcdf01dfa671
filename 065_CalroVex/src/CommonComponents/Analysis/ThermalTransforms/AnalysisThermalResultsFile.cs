/*
 * A thermal-analysis results file that supplies a thermal matrix calculator and wraps
 * ResultsFile's own serialization in a fast-serialization envelope with a fixed type id and
 * version. Write and Read both run under a lock on Key, and each passes the content step to the
 * base ResultsFile.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using System.IO;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    internal class AnalysisThermalResultsFile : ResultsFile, IWritable, ILegacyFormatReadable
    {        
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            return new AnalysisThermalMatrixCalculator(matrix);
        }

        #region IWritable

        /// <summary>
        /// Gets the entity id from the writer and writes the envelope; FastWriteContent fills it
        /// through base.Write.
        /// </summary>
        EntityId? IWritable.Write(IWriter writer, object context, EntityId? entityIdToUse, Immutable2.Keyword elementKeyword)
        {
            EntityId newEntityId = writer.GetNextEntityId(entityIdToUse);
            lock (Key)
            {
                FastSerializationWriteHelperV2.Write(writer, newEntityId, ObjectTypeId, Version, new WriteContentHandler(FastWriteContent), context);
                return newEntityId;
            }
        }

        bool ILegacyFormatReadable.Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                // Content is read only when PreRead succeeds. OnFastReadComplete runs only if the
                // content read also succeeds, while PostRead runs after any successful PreRead.
                bool result = helper.PreRead(out thisVersion, out thisByteCount);
                if (result)
                {
                    result = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    if (result)
                    {
                        OnFastReadComplete();
                    }
                    helper.PostRead();
                }
                return result;
            }
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId, null);
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            return base.Read(reader, log, o);
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Type id and version are both constants passed to the write and read helpers, so the
        /// envelopes for writing and reading always match.
        /// </summary>
        private short ObjectTypeId
        {
            get { return 12075; }
        }

        private byte Version
        {
            get { return 1; }
        }


        #endregion
    }
}
