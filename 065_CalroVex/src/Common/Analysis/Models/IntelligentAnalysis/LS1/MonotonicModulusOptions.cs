/*
 * Holds the modulus settings for monotonic analysis: whether an auto-found value is used, a
 * fallback modulus type, and two strain and two stress points. Write and Read round-trip these
 * values through fast serialization under this type's id and version 2. Equals and CopyFrom cover
 * the same six properties.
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
    public sealed class MonotonicModulusOptions : IEquatable<MonotonicModulusOptions>, IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        /// <summary>
        /// Version 2 is the only layout FastReadContent knows; a stored record with a lower version
        /// is accepted but leaves every property unchanged.
        /// </summary>
        private const byte Version = 2;

        public bool UseAutoFoundIfPresent { get; set; } = true;
        public MonotonicAutoFallbackModulusType NonAutoModulusType { get; set; } = MonotonicAutoFallbackModulusType.LinearStrain;
        /// <summary>
        /// The defaults put Strain1 below Strain2 and Stress1 below Stress2, but nothing here
        /// enforces that order.
        /// </summary>
        public double Strain1 { get; set; } = 0.01;
        public double Strain2 { get; set; } = 0.02;
        public double Stress1 { get; set; } = 1e+6;
        public double Stress2 { get; set; } = 2e+6;

        public bool Equals(MonotonicModulusOptions other)
        {
            // All four doubles are compared exactly, and a null other yields false because && is
            // evaluated before ||.
            return ReferenceEquals(this, other) || other != null && UseAutoFoundIfPresent == other.UseAutoFoundIfPresent && NonAutoModulusType == other.NonAutoModulusType && Strain1 == other.Strain1 && Strain2 == other.Strain2 && Stress1 == other.Stress1 && Stress2 == other.Stress2;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = default(Keyword))
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.UseAutoFoundIfPresent, UseAutoFoundIfPresent, TargetFormatFlags.AllFormats);
            // The enum is written as its int value and cast back in FastReadContent, so
            // renumbering the enum's members changes the meaning of stored data.
            writer.WriteField(entityId, Fields.NonAutoModulusType, (int)NonAutoModulusType, TargetFormatFlags.AllFormats);
            writer.WriteField(entityId, Fields.Strain1, Strain1, TargetFormatFlags.AllFormats);
            writer.WriteField(entityId, Fields.Strain2, Strain2, TargetFormatFlags.AllFormats);
            writer.WriteField(entityId, Fields.Stress1, Stress1, TargetFormatFlags.AllFormats);
            writer.WriteField(entityId, Fields.Stress2, Stress2, TargetFormatFlags.AllFormats);
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisSize;

            // When PreRead fails, FastReadContent and PostRead are both skipped and false is
            // returned to the caller.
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
                UseAutoFoundIfPresent = reader.ReadBoolean();
                // The int is cast without a range check, so an unknown stored number becomes an
                // undefined enum value.
                NonAutoModulusType = (MonotonicAutoFallbackModulusType)reader.ReadInt32();
                // The order must mirror FastWriteContent: a bool, an int, then four doubles.
                Strain1 = reader.ReadDouble();
                Strain2 = reader.ReadDouble();
                Stress1 = reader.ReadDouble();
                Stress2 = reader.ReadDouble();
            }
        }

        private short ObjectTypeId
        {
            get
            {
                return 12093;
            }
        }

        public void CopyFrom(object o)
        {
            // Copies all six properties; an argument of the wrong type or null throws at the cast
            // or at the first property access.
            var other = (MonotonicModulusOptions)o;
            UseAutoFoundIfPresent = other.UseAutoFoundIfPresent;
            NonAutoModulusType = other.NonAutoModulusType;
            Strain1 = other.Strain1;
            Strain2 = other.Strain2;
            Stress1 = other.Stress1;
            Stress2 = other.Stress2;
        }
    }
}
