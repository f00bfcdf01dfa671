/*
 * Holds toe compensation settings for monotonic analysis: whether an auto-found result is used,
 * the NonAutoToeCompensationType, and a linear initial-climb percentage. The same three properties
 * pass through Equals, FastWriteContent, FastReadContent and CopyFrom, so adding one means
 * updating all four. Write and Read wrap the content methods in the fast serialization helpers
 * with this type's id and version.
 */
using System;
using System.IO;
using Immutable2;
using CalroVex.Common.Analysis.Models.LS1;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1
{
    public sealed class MonotonicToeCompensationOptions : IEquatable<MonotonicToeCompensationOptions>, IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        /// <summary>
        /// Read restores fields only for version 2 or later; an older record leaves the defaults or
        /// prior values in place.
        /// </summary>
        private const byte Version = 2;

        public bool UseAutoFoundIfPresent { get; set; } = true;
        public MonotonicToeCompensationType NonAutoToeCompensationType { get; set; } = MonotonicToeCompensationType.InflectionPoint;
        /// <summary>
        /// 10 is stored as a plain number, and the shown code applies no range check.
        /// </summary>
        public double LinearInitialClimbPercentage { get; set; } = 10;

        public bool Equals(MonotonicToeCompensationOptions other)
        {
            // The percentage is compared exactly as a double, and a null other gives false.
            return ReferenceEquals(this, other) || other != null && UseAutoFoundIfPresent == other.UseAutoFoundIfPresent && NonAutoToeCompensationType == other.NonAutoToeCompensationType && LinearInitialClimbPercentage == other.LinearInitialClimbPercentage;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = default(Keyword))
        {
            // The returned id is the one every field of this record is written under.
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.UseAutoFoundIfPresent, UseAutoFoundIfPresent, TargetFormatFlags.AllFormats);
            // Stored as an int; FastReadContent casts it back with no check that it names a
            // defined member.
            writer.WriteField(entityId, Fields.NonAutoToeCompensationType, (int)NonAutoToeCompensationType, TargetFormatFlags.AllFormats);
            writer.WriteField(entityId, Fields.LinearInitialClimbPercentage, LinearInitialClimbPercentage, TargetFormatFlags.AllFormats);
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisSize;

            var didPreRead = helper.PreRead(out thisVersion, out thisSize);

            if (didPreRead)
            {
                // Runs only when PreRead accepted the header, and PostRead is called only after
                // the content has been read.
                FastReadContent(reader, log, o, thisVersion);
                helper.PostRead();
            }
            return didPreRead;
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o, byte thisVersion)
        {
            if (thisVersion >= 2)
            {
                UseAutoFoundIfPresent = reader.ReadBoolean();
                // The read order of bool, int, then double matches the write order.
                NonAutoToeCompensationType = (MonotonicToeCompensationType)reader.ReadInt32();
                LinearInitialClimbPercentage = reader.ReadDouble();
            }
        }

        private short ObjectTypeId
        {
            get
            {
                return 12092;
            }
        }

        public void CopyFrom(object o)
        {
            // Copies values field by field; the cast throws for any other type.
            var other = (MonotonicToeCompensationOptions)o;
            UseAutoFoundIfPresent = other.UseAutoFoundIfPresent;
            NonAutoToeCompensationType = other.NonAutoToeCompensationType;
            LinearInitialClimbPercentage = other.LinearInitialClimbPercentage;
        }
    }
}
