/*
 * Holds one set of automatic-analysis standard options per MonotonicStandardMode, filled from
 * MonotonicAutoStandardOptionsFactory on construction, plus a DefaultMode that picks which set
 * GetOptions returns. SetOptions replaces the set stored under that set's own Mode. Write emits
 * DefaultMode and then each stored set as a separate entity linked by a field. Read consumes the
 * matching binary sequence: mode, count, then that many nested option sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1
{
    public sealed class MonotonicAutoOptions : IEquatable<MonotonicAutoOptions>, IWritable, ILegacyFormatReadable
    {
        const byte Version = 7;

        /// <summary>
        /// Keyed by mode, and each value's own Mode matches its key, because the constructor,
        /// SetOptions and Read all store a set under the mode it carries.
        /// </summary>
        readonly Dictionary<MonotonicStandardMode, MonotonicAutoStandardOptions> _options = new Dictionary<MonotonicStandardMode, MonotonicAutoStandardOptions>();

        public MonotonicAutoOptions()
        {
            DefaultMode = MonotonicStandardMode.ASTME8;
            // Enumerates every member of the enum, so the dictionary starts with one entry per
            // mode. That includes Unknown, which the factory leaves at plain defaults.
            foreach (MonotonicStandardMode mode in Enum.GetValues(typeof(MonotonicStandardMode)))
                _options[mode] = MonotonicAutoStandardOptionsFactory.Create(mode);
        }

        public MonotonicStandardMode DefaultMode { get; set; }

        public bool Equals(MonotonicAutoOptions other)
        {
            // Compares the stored key/value pairs one by one in dictionary enumeration order.
            // DefaultMode is not part of the comparison.
            return ReferenceEquals(this, other) ||
                   (other != null && _options.SequenceEqual(other._options));
        }

        public MonotonicAutoStandardOptions GetOptions()
        {
            // Throws KeyNotFoundException if DefaultMode has no entry. This can happen after Read
            // has rebuilt the dictionary from a stream that lacks that mode.
            return _options[DefaultMode];
        }

        public void SetOptions(MonotonicAutoStandardOptions standardOptions)
        {
            // Adds or overwrites by the argument's Mode, not by DefaultMode. With DefaultMode at
            // ASTME8, storing ISO527 options leaves the result of GetOptions unchanged.
            _options[standardOptions.Mode] = standardOptions;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteEnumField(entityId, Fields.DefaultMode, typeof(MonotonicStandardMode), typeof(Common.LegacyTriFileFormat.MonotonicStandardMode), (int)DefaultMode,
                TargetFormatFlags.Binary | TargetFormatFlags.Text);
            // The count is emitted only for the legacy layout, where FastReadContent needs it to
            // know how many nested option sets follow.
            writer.WriteLegacyFormatOnly(_options.Count);
            foreach (var standardOptions in _options.Values)
            {
                // Each set becomes its own entity, and its returned id is recorded as a repeated
                // field on this entity.
                var optionId = standardOptions.Write(writer, context);
                writer.WriteField(entityId, Fields.MonotonicAutoStandardOptions, optionId);
            }
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            var result = (helper.PreRead(out var version, out _));
            if (result)
            {
                FastReadContent(reader, log, o, version);
                helper.PostRead();
            }

            return result;
        }

        void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o, byte thisVersion)
        {
            // Streams older than version 7 are skipped entirely, leaving the constructor's
            // defaults in place.
            if (thisVersion >= 7)
            {
                DefaultMode = (MonotonicStandardMode)reader.ReadInt32();
                // Clearing first means modes absent from the stream are dropped rather than kept
                // at their factory defaults.
                _options.Clear();
                var count = reader.ReadInt32();
                for (var i = 0; i < count; i++)
                {
                    // Unknown is only a placeholder, because so.Read overwrites it with the mode
                    // stored in the stream, which then becomes the key. If a mode appears twice,
                    // the later set wins.
                    MonotonicAutoStandardOptions so = new MonotonicAutoStandardOptions(MonotonicStandardMode.Unknown);
                    so.Read(reader, log, o);
                    _options[so.Mode] = so;
                }
            }
        }

        // ReSharper disable once InconsistentNaming
        short ObjectTypeId => 12089;
    }
}
