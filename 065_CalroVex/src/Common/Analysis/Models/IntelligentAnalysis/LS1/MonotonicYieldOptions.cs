/*
 * Holds yield settings for monotonic analysis: whether an offset from the linear region is used,
 * the offset strain, the yield type used without an offset, and a stress for extension under load.
 * Write and Read carry these four values through fast serialization under this type's id and
 * version 2. Equals and CopyFrom compare or copy the same four, so all these member lists must
 * change together.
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
    public sealed class MonotonicYieldOptions : IEquatable<MonotonicYieldOptions>, IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        /// <summary>
        /// Raising this needs a new branch in FastReadContent; records below version 2 are accepted
        /// but restore nothing.
        /// </summary>
        private const byte Version = 2;

        /// <summary>
        /// Off by default, unlike the UseAutoFoundIfPresent switches in the other options classes,
        /// which default to true.
        /// </summary>
        public bool UseOffsetFromLinearRegionIfPresent { get; set; } = false;
        public double OffsetStrain { get; set; } = 0.002;
        public MonotonicNonOffsetYieldType NonOffsetYieldType { get; set; } = MonotonicNonOffsetYieldType.FirstMaximum;
        public double ExtensionUnderLoadStress { get; set; } = 2e+6;

        public bool Equals(MonotonicYieldOptions other)
        {
            // All four properties must match, with doubles compared exactly; a null other gives
            // false.
            return ReferenceEquals(this, other) || other != null && UseOffsetFromLinearRegionIfPresent == other.UseOffsetFromLinearRegionIfPresent && OffsetStrain == other.OffsetStrain && NonOffsetYieldType == other.NonOffsetYieldType && ExtensionUnderLoadStress == other.ExtensionUnderLoadStress;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = default(Keyword))
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.UseOffsetFromLinearRegionIfPresent, UseOffsetFromLinearRegionIfPresent, TargetFormatFlags.AllFormats);
            writer.WriteField(entityId, Fields.OffsetStrain, OffsetStrain, TargetFormatFlags.AllFormats);
            // Written as an int, then read back with ReadInt32 and cast.
            writer.WriteField(entityId, Fields.NonOffsetYieldType, (int)NonOffsetYieldType, TargetFormatFlags.AllFormats);
            writer.WriteField(entityId, Fields.ExtensionUnderLoadStress, ExtensionUnderLoadStress, TargetFormatFlags.AllFormats);
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisSize;

            // On false, the method returns without touching any property.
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
            if (thisVersion >= 2)
            {
                // The read order is bool, double, int, double, mirroring FastWriteContent;
                // swapping two writes without the matching reads would misread the stream.
                UseOffsetFromLinearRegionIfPresent = reader.ReadBoolean();
                OffsetStrain = reader.ReadDouble();
                NonOffsetYieldType = (MonotonicNonOffsetYieldType)reader.ReadInt32();
                ExtensionUnderLoadStress = reader.ReadDouble();
            }
        }

        private short ObjectTypeId
        {
            get
            {
                // Also handed to the read helper, so writes and reads of this class use the same
                // id.
                return 12094;
            }
        }

        public void CopyFrom(object o)
        {
            // Throws on an argument that is not a MonotonicYieldOptions; null throws at the first
            // property read.
            var other = (MonotonicYieldOptions)o;
            UseOffsetFromLinearRegionIfPresent = other.UseOffsetFromLinearRegionIfPresent;
            OffsetStrain = other.OffsetStrain;
            NonOffsetYieldType = other.NonOffsetYieldType;
            ExtensionUnderLoadStress = other.ExtensionUnderLoadStress;
        }
    }
}
