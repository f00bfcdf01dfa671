/*
 * Represents an abort segment with two float settings, a weight-change threshold and a duration.
 * The settings are exposed both as properties and by name through Parms and the string indexer,
 * which accept exactly the two names listed there. ReadFromBinary reads them after the base
 * fields, and Write stores them as entity fields after the base entity. CopyFrom and Clone
 * duplicate them.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Immutable2;


namespace CalroVex.InstrumentMercuryTypesSa.Segments
{
    public class SAAbort : InstrumentItemSegment
    {
        /// <summary>
        /// Byte size of the two floats this segment adds to the base record: 4 + 4.
        /// </summary>
        private const int _length = 8;

        //------------------------------------------------------------

        public SAAbort()
            : base(196710)
        {
            this.Name = "SAAbort";
            this.UserName = "USER.SAAbort";
        }

        //------------------------------------------------------------
        public override int Length
        {
            get
            {
                // For example, if the base record is 16 bytes, Length reports 24.
                return base.Length + _length;
            }
        }

        public float ThresholdWeightChange { get; set; }

        public float DurationWeightChange { get; set; }

        public override List<string> Parms
        {
            get
            {
                // A fresh list is built on every call, so callers may modify it without affecting
                // the segment; its names match the indexer cases exactly.
                return new List<string>
                    (new string[]
                    {
                        "ThresholdWeightChange", "DurationWeightChange"
                    });
            }
        }

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "ThresholdWeightChange":
                        return this.ThresholdWeightChange;
                    case "DurationWeightChange":
                        return this.DurationWeightChange;
                }
                // Names are case-sensitive, so "thresholdweightchange" falls through and throws,
                // with the segment Name in the message.
                throw new ArgumentException(String.Format("{0} unknown parm:{1}", this.Name, index));
            }

            set
            {
                switch (index)
                {
                    case "ThresholdWeightChange":
                        this.ThresholdWeightChange = value;
                        return;
                    case "DurationWeightChange":
                        this.DurationWeightChange = value;
                        return;
                }
                // The setter rejects unknown names the same way, so a failed set leaves both
                // values unchanged.
                throw new ArgumentException(String.Format("{0} unknown parm:{1}", this.Name, index));
            }
        }

        //------------------------------------------------------------
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Threshold comes before duration in the stream; swapping these two reads would
            // exchange the values.
            this.ThresholdWeightChange = reader.ReadSingle();
            this.DurationWeightChange = reader.ReadSingle();
        }

        //------------------------------------------------------------
        public override EntityId? Write(
            [NotNull] IWriter writer,
            [CanBeNull] object context,
            EntityId? entityIdToUse = null,
            [CanBeNull] Keyword elementKeyword = null)
        {
            // The entity id is obtained first so that the base fields and these two fields are
            // written under the same id.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId, null);

            writer.WriteField(entityId, Fields.ThresholdWeightChange, this.ThresholdWeightChange);
            writer.WriteField(entityId, Fields.DurationWeightChange, this.DurationWeightChange);

            return entityId;
        }

        //------------------------------------------------------------
        public override String ToString()
        {
            // The output begins with a space, for example " ThresholdWeightChange:0.5
            // DurationWeightChange: 10".
            return String.Format(" ThresholdWeightChange:{0} DurationWeightChange: {1}",
                   this.ThresholdWeightChange,
                   this.DurationWeightChange);
        }

        public override object Clone()
        {
            var copy = new SAAbort();
            copy.CopyFrom(this);
            return copy;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            var p = o as SAAbort;
            // Unlike a direct cast, the as conversion yields null for a wrong type, and that null
            // is then passed to this check.
            CheckParameter.ForAsFailure(p, null);

            this.ThresholdWeightChange = p.ThresholdWeightChange;
            this.DurationWeightChange = p.DurationWeightChange;
        }
    }
}
