/*
 * Holds one double per analysis axis, each starting at 1.0, and stores them through the
 * fast-serialization layer. Write gets an entity id and lets the shared helper emit a header built
 * from ObjectTypeId and Version before it calls FastWriteContent for the body. Read hands the same
 * id and version to the read helper and reads the body through FastReadContent only when PreRead
 * succeeds. The body order is axis type, item count, then the doubles, and FastReadContent
 * consumes it in that order.
 */
using System.Collections.Generic;

using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisAxesFactors : AnalysisAxesAttributes<double>,
                                       IWritable, ILegacyFormatReadable
    {
        public AnalysisAxesFactors() : this(AnalysisAxesType.SingleY) { }
        public AnalysisAxesFactors(AnalysisAxesType type) : base(type)
        {
            // Every one of the AxisCount slots the base class provides is set to 1.0, so a newly
            // built object has a defined value on each axis.
            for (int i = 0; i < AxisCount; i++)
            {
                TheItems[i] = 1.0;
            }
        }

        public AnalysisAxesFactors(AnalysisAxesFactors source) : base(source) { }
        public AnalysisAxesFactors(double xFactor, List<double> yFactors) : base(xFactor, yFactors) { }

        #region IWriteable Members
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id comes from the writer, which is handed entityIdToUse; it is returned so
            // callers can refer to this entity.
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
        public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 fsReader = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte entityVersion;
            int size;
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
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteEnumField(entityId, Fields.AnalysisAxesType, typeof(AnalysisAxesType), typeof(Common.LegacyTriFileFormat.AnalysisAxesType), (int)Type, TargetFormatFlags.All);
            var count = TheItems.Count;
            writer.WriteField(entityId, Fields.CountInt32, count, TargetFormatFlags.All);
            writer.WriteExternalDataField(
                entityId,
                Fields.DoubleValues,
                System.Guid.NewGuid().ToString("n"),
                TheItems,
                (s, w) =>
                {
                    foreach (var i in s)
                    {
                        w.Write(i);
                    }
                },
                TargetFormatFlags.All);

        }

        private void FastReadContent(System.IO.BinaryReader reader)
        {
            Type = (AnalysisAxesType)reader.ReadInt32();

            var count = reader.ReadInt32();

            for (var i = 0; i < count; i++)
            {
                // The count comes from the stream, and each value overwrites the slot at the same
                // index, so item i written is item i read.
                TheItems[i] = reader.ReadDouble();
            }

        }

        private byte Version
        {
            get
            {
                return 1;
            }
        }

        private System.Int16 ObjectTypeId
        {
            get
            {
                return 12051; //=AnalysisAxesFactors
            }
        }
        #endregion
    }
}
