/*
 * Models a segment with one float power setting. ReadFromBinary reads it after the base fields,
 * Write stores it under Fields.PowerSingle on the segment's entity, and the indexer exposes it
 * under the single name Power. Clone goes through CopyFrom.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Segments
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    using CalroVex.Thermal.Mercury.InstrumentSupport;

    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    
    using CalroVex.CommonComponents.General;
    using CalroVex.Common.LegacyTriFileFormat;

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "TMA", Justification = "This is an existing name, consistent with the instruments documentation.")]
    public class TMAFixedPowerSegment : InstrumentItemSegment
    {
        /// <summary>
        /// One 4-byte single, so Length is base.Length plus 4.
        /// </summary>
        private const int _length = 4;

        public override int Length
        {
            get { return base.Length + _length; }
        }

        public float Power { get; set; }

        public TMAFixedPowerSegment()
            : base((uint)SegmentMercuryEnum.TmaFixedPower)
        {
            Name = "TMAFixedPowerSegment";
            UserName = "USER.TMAFixedPowerSegment";
        }

        public override List<string> Parms
        {
            get { return new List<string> { "Power" }; }
        }

        public override float this[string index]
        {
            get
            {
                // The only accepted key is Power; Power is already a float, so the cast leaves the
                // value unchanged.
                if (index == "Power") return (float)Power;

                throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
            }
            set
            {
                if (index == "Power")
                {
                    Power = value;
                    return;
                }

                // Reached for any other key, including null, after the Power branch has returned.
                throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The power value sits directly after the base record as a 4-byte single.
            Power = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {

            EntityId eid = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, eid);
            // Written on the same entity id as the base fields, under the key PowerSingle rather
            // than Power.
            writer.WriteField(eid, Fields.PowerSingle, Power);

            return eid;
        }

        public override string ToString()
        {
            return string.Format(" Power:{0}", Power);
        }

        public override object Clone()
        {
            TMAFixedPowerSegment s = new TMAFixedPowerSegment();
            s.CopyFrom(this);

            return s;
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying activity segment
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            TMAFixedPowerSegment s = o as TMAFixedPowerSegment;
            // The as cast gives null if o is another segment type, and ForAsFailure checks that
            // before Power is copied.
            CheckParameter.ForAsFailure(s);

            Power = s.Power;
        }
    }
}
