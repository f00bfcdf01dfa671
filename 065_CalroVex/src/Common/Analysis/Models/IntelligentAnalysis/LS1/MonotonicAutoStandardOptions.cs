/*
 * Bundles the settings for one analysis standard mode into six sub-option objects, each created
 * once and never replaced, so reading and copying update them in place. Equality, Write, Read and
 * CopyFrom all visit the mode first and then the sub-options in one fixed order: linear auto-find,
 * toe compensation, modulus, yield, break, other. MonotonicAutoStandardOptionsFactory builds an
 * instance for a given mode by starting from each freshly constructed sub-option and overriding a
 * few values for that mode.
 */
using System;
using System.IO;
using CalroVex.Common.Analysis.Models.LS1;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1
{
    public sealed class MonotonicAutoStandardOptions : IEquatable<MonotonicAutoStandardOptions>, IWritable, ILegacyFormatReadable, IDeepCopyableFrom, ICloneable
    {
        const byte Version = 5;

        public MonotonicAutoStandardOptions(MonotonicStandardMode mode)
        {
            Mode = mode;
        }

        /// <summary>
        /// The private setter means only the constructor, Read and CopyFrom change the mode. This
        /// matters because MonotonicAutoOptions keys its dictionary by this value.
        /// </summary>
        public MonotonicStandardMode Mode { get; private set; }

        /// <summary>
        /// The six sub-option properties are get-only and initialised inline, so they are never
        /// null and the same instances live as long as the object.
        /// </summary>
        public MonotonicLinearAutoFindOptions LinearAutoFindOptions { get; } = new MonotonicLinearAutoFindOptions();

        public MonotonicToeCompensationOptions ToeCompensationOptions { get; } = new MonotonicToeCompensationOptions();

        public MonotonicModulusOptions ModulusOptions { get; } = new MonotonicModulusOptions();

        public MonotonicYieldOptions YieldOptions { get; } = new MonotonicYieldOptions();

        public MonotonicBreakOptions BreakOptions { get; } = new MonotonicBreakOptions();

        public MonotonicOtherOptions OtherOptions { get; } = new MonotonicOtherOptions();

        public bool Equals(MonotonicAutoStandardOptions other)
        {
            // Short-circuits on the first differing part, checking the mode first and then each
            // sub-option's Equals in the fixed order.
            return ReferenceEquals(this, other) || (other != null && Mode == other.Mode &&
                LinearAutoFindOptions.Equals(other.LinearAutoFindOptions) &&
                ToeCompensationOptions.Equals(other.ToeCompensationOptions) &&
                ModulusOptions.Equals(other.ModulusOptions) &&
                YieldOptions.Equals(other.YieldOptions) &&
                BreakOptions.Equals(other.BreakOptions) &&
                OtherOptions.Equals(other.OtherOptions));
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The mode goes first because FastReadContent reads it with ReadInt32 before any
            // sub-option.
            writer.WriteEnumField(entityId, Fields.MonotonicAutoStandardMode, typeof(MonotonicStandardMode), typeof(Common.LegacyTriFileFormat.MonotonicStandardMode), (int)Mode,
                TargetFormatFlags.Binary | TargetFormatFlags.Text);

            // Each sub-option is written as its own entity and linked by id. The order here must
            // match FastReadContent, since the binary reader consumes the sub-options in sequence.
            var id = LinearAutoFindOptions.Write(writer, context);
            writer.WriteField(entityId, Fields.MonotonicLinearAutoFindOptions, id);
            id = ToeCompensationOptions.Write(writer, context);
            writer.WriteField(entityId, Fields.MonotonicToeCompensationOptions, id);
            id = ModulusOptions.Write(writer, context);
            writer.WriteField(entityId, Fields.MonotonicModulusOptions, id);
            id = YieldOptions.Write(writer, context);
            writer.WriteField(entityId, Fields.MonotonicYieldOptions, id);
            id = BreakOptions.Write(writer, context);
            writer.WriteField(entityId, Fields.MonotonicBreakOptions, id);
            id = OtherOptions.Write(writer, context);
            writer.WriteField(entityId, Fields.MonotonicOtherOptions, id);
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            var result = helper.PreRead(out var version, out _);
            if (result)
            {
                FastReadContent(reader, log, o, version);
                helper.PostRead();
            }

            return result;
        }

        void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o, byte thisVersion)
        {
            // Streams older than version 5 are ignored, leaving the current mode and sub-option
            // values untouched.
            if (thisVersion >= 5)
            {
                Mode = (MonotonicStandardMode) reader.ReadInt32();
                // Reads into the existing sub-option instances rather than creating new ones.
                LinearAutoFindOptions.Read(reader, log, o);
                ToeCompensationOptions.Read(reader, log, o);
                ModulusOptions.Read(reader, log, o);
                YieldOptions.Read(reader, log, o);
                BreakOptions.Read(reader, log, o);
                OtherOptions.Read(reader, log, o);
            }
        }

        // ReSharper disable once InconsistentNaming
        short ObjectTypeId => 12089;

        public void CopyFrom(object o)
        {
            // An argument of another type throws InvalidCastException here, before anything
            // changes. A null argument passes the cast and fails on the next line.
            MonotonicAutoStandardOptions source = (MonotonicAutoStandardOptions)o;
            Mode = source.Mode;
            // The target keeps its own sub-option instances and copies values into them, so no
            // sub-option object is shared with the source.
            LinearAutoFindOptions.CopyFrom(source.LinearAutoFindOptions);
            ToeCompensationOptions.CopyFrom(source.ToeCompensationOptions);
            ModulusOptions.CopyFrom(source.ModulusOptions);
            YieldOptions.CopyFrom(source.YieldOptions);
            BreakOptions.CopyFrom(source.BreakOptions);
            OtherOptions.CopyFrom(source.OtherOptions);
        }

        public object Clone()
        {
            // The constructor already sets the mode, and CopyFrom then copies it again along with
            // every sub-option.
            var clone = new MonotonicAutoStandardOptions(Mode);
            clone.CopyFrom(this);
            return clone;
        }
    }

    public static class MonotonicAutoStandardOptionsFactory
    {
        /// <summary>
        /// Each case only overrides values, so anything a case does not set keeps whatever the
        /// freshly constructed sub-option holds.
        /// </summary>
        public static MonotonicAutoStandardOptions Create(MonotonicStandardMode mode)
        {
            var standardOptions = new MonotonicAutoStandardOptions(mode);
            var findOptions = standardOptions.LinearAutoFindOptions;
            var toeOptions = standardOptions.ToeCompensationOptions;
            var modulusOptions = standardOptions.ModulusOptions;
            var yieldOptions = standardOptions.YieldOptions;
            var breakOptions = standardOptions.BreakOptions;
            var otherOptions = standardOptions.OtherOptions;
            switch (mode)
            {
                case MonotonicStandardMode.ASTME8:
                {
                    modulusOptions.NonAutoModulusType = MonotonicAutoFallbackModulusType.TangentStrain;
                    yieldOptions.UseOffsetFromLinearRegionIfPresent = true;
                    // 0.2/100 = 0.002, the offset written as a fraction rather than a percentage.
                    yieldOptions.OffsetStrain = 0.2/100;
                    yieldOptions.NonOffsetYieldType = MonotonicNonOffsetYieldType.None;
                    break;
                }
                case MonotonicStandardMode.ASTMD638:
                {
                    // Turns off the ASTM acceptance criteria and sets the minimum Y range
                    // percentage to 20. AutoFind itself stays at its default here.
                    findOptions.UseASTMSpecifiedAcceptanceCriteria = false;
                    findOptions.MinimumYRangePercentage = 20;
                    modulusOptions.NonAutoModulusType = MonotonicAutoFallbackModulusType.None;
                    break;
                }
                case MonotonicStandardMode.ASTMD790:
                {
                    // Disables auto-find and sets ChordStrain as the non-auto modulus type.
                    findOptions.AutoFind = false;
                    modulusOptions.NonAutoModulusType = MonotonicAutoFallbackModulusType.ChordStrain;
                    yieldOptions.UseOffsetFromLinearRegionIfPresent = false;
                    yieldOptions.NonOffsetYieldType = MonotonicNonOffsetYieldType.None;
                    break;
                }
                case MonotonicStandardMode.ISO527:
                {
                    findOptions.AutoFind = false;
                    modulusOptions.NonAutoModulusType = MonotonicAutoFallbackModulusType.ChordStrain;
                    // The two chord points are 0.0005 and 0.0025, which are 0.05% and 0.25% as
                    // percentages.
                    modulusOptions.Strain1 = 0.0005D;    //strain 1
                    modulusOptions.Strain2 = 0.0025D;    //strain 2
                    yieldOptions.NonOffsetYieldType = MonotonicNonOffsetYieldType.None;
                    break;
                }
                case MonotonicStandardMode.ISO37:
                {
                    findOptions.AutoFind = false;
                    modulusOptions.NonAutoModulusType = MonotonicAutoFallbackModulusType.SecantStrain;
                    yieldOptions.NonOffsetYieldType = MonotonicNonOffsetYieldType.None;
                    break;
                }
                // Custom1, Custom2, Unknown and any other mode return the unchanged defaults, with
                // only Mode set.
                case MonotonicStandardMode.Custom1:
                    break;
                case MonotonicStandardMode.Custom2:
                    break;
                default:
                    break;
            }

            return standardOptions;
        }

    }
}
