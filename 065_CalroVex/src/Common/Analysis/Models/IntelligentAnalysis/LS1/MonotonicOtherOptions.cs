/*
 * Holds two switches for monotonic analysis, one for finding the ultimate strength and one for
 * showing tips on the graph, and round-trips them through fast serialization. Write passes
 * FastWriteContent to the write helper. Read checks the header through the read helper before
 * FastReadContent restores both flags in write order.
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
    public sealed class MonotonicOtherOptions : IEquatable<MonotonicOtherOptions>, IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        /// <summary>
        /// Records below version 2 are accepted by Read but restore nothing.
        /// </summary>
        private const byte Version = 2;

        public bool FindUltimateStrength { get; set; } = true;
        public bool ShowTipsOnGraph { get; set; } = true;

        public bool Equals(MonotonicOtherOptions other)
        {
            // A null other returns false; otherwise both flags must match.
            return ReferenceEquals(this, other) || other != null && FindUltimateStrength == other.FindUltimateStrength && ShowTipsOnGraph == other.ShowTipsOnGraph;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = default(Keyword))
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.FindUltimateStrength, FindUltimateStrength, TargetFormatFlags.AllFormats);
            // ShowTipsOnGraph is stored under the ShowTips field key, so the key and the property
            // name differ.
            writer.WriteField(entityId, Fields.ShowTips, ShowTipsOnGraph, TargetFormatFlags.AllFormats);
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisSize;

            // Content is read only after PreRead accepts the header for ObjectTypeId.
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
                FindUltimateStrength = reader.ReadBoolean();
                ShowTipsOnGraph = reader.ReadBoolean();
            }
        }

        /// <summary>
        /// Passed to both the write and read helpers so each side identifies the same record type;
        /// each of the other options classes uses a different id.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                return 12096;
            }
        }

        public void CopyFrom(object o)
        {
            // The cast throws for an argument of another type.
            var other = (MonotonicOtherOptions)o;
            FindUltimateStrength = other.FindUltimateStrength;
            ShowTipsOnGraph = other.ShowTipsOnGraph;
        }
    }
}
