/*
 * Stores the break-point settings for monotonic analysis and carries them through fast
 * serialization. Write hands FastWriteContent to a helper along with this type's id and version.
 * Read lets a read helper check the header, then FastReadContent fills the properties. Equals and
 * CopyFrom cover the same four properties, so a new property must be added to Equals, both content
 * methods and CopyFrom.
 */
using System;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1
{
    public sealed class MonotonicBreakOptions : IEquatable<MonotonicBreakOptions>, IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        /// <summary>
        /// Written with each record and returned by PreRead as thisVersion; raising it needs a
        /// matching branch in FastReadContent.
        /// </summary>
        private const byte Version = 1;

        public bool FindBreakPoint { get; set; } = true;
        public bool MarkAtPercentageOfMaximumStressIfNotFound { get; set; } = false;
        public double PercentageOfMaximumStress { get; set; } = 90;
        public bool SuppressPostBreakData { get; set; } = true;

        public bool Equals(MonotonicBreakOptions other)
        {
            // Because && binds tighter than ||, a null other gives false. The double is compared
            // exactly, so values that differ only by rounding are unequal.
            return ReferenceEquals(this, other) || other != null && FindBreakPoint == other.FindBreakPoint && MarkAtPercentageOfMaximumStressIfNotFound == other.MarkAtPercentageOfMaximumStressIfNotFound && PercentageOfMaximumStress == other.PercentageOfMaximumStress && SuppressPostBreakData == other.SuppressPostBreakData;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = default(Keyword))
        {
            // The id comes from the writer with entityIdToUse passed through, and the same id tags
            // every field FastWriteContent writes.
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.FindBreakPoint, FindBreakPoint, TargetFormatFlags.AllFormats);
            writer.WriteField(entityId, Fields.MarkAtPercentageOfMaximumStressIfNotFound, MarkAtPercentageOfMaximumStressIfNotFound, TargetFormatFlags.AllFormats);
            writer.WriteField(entityId, Fields.PercentageOfMaximumStress, PercentageOfMaximumStress, TargetFormatFlags.AllFormats);
            writer.WriteField(entityId, Fields.SuppressPostBreakData, SuppressPostBreakData, TargetFormatFlags.AllFormats);
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisSize;

            // PreRead reports the stored version and size. When it returns false, nothing is read
            // and the properties keep their current values.
            var didPreRead = helper.PreRead(out thisVersion, out thisSize);

            if (didPreRead)
            {
                FastReadContent(reader, log, o, thisVersion);
                helper.PostRead();
            }
            return didPreRead;
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o, byte thisVersion)
        {
            // A version below 1 skips every read and leaves the properties as they were.
            if (thisVersion >= 1)
            {
                // Reads in the same order FastWriteContent writes, which the binary layout depends
                // on.
                FindBreakPoint = reader.ReadBoolean();
                MarkAtPercentageOfMaximumStressIfNotFound = reader.ReadBoolean();
                PercentageOfMaximumStress = reader.ReadDouble();
                SuppressPostBreakData = reader.ReadBoolean();
            }
        }

        private short ObjectTypeId
        {
            get
            {
                return 12095;
            }
        }

        /// <summary>
        /// An argument of another type throws InvalidCastException at the cast, and null throws
        /// NullReferenceException at the first property read.
        /// </summary>
        public void CopyFrom(object o)
        {
            var other = (MonotonicBreakOptions)o;
            FindBreakPoint = other.FindBreakPoint;
            MarkAtPercentageOfMaximumStressIfNotFound = other.MarkAtPercentageOfMaximumStressIfNotFound;
            PercentageOfMaximumStress = other.PercentageOfMaximumStress;
            SuppressPostBreakData = other.SuppressPostBreakData;
        }
    }
}
