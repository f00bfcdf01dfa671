/*
 * Models a segment with one float force value. It is read from the binary record after the base
 * fields and written under Fields.Force on the segment's entity. The indexer exposes it by the
 * single name Force, and Clone fills a fresh instance through CopyFrom.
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
    using CalroVex.ThermalResources.Properties;

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "TMA", Justification = "This is an existing name, consistent with the instruments documentation.")]
    public class TMAForce : InstrumentItemSegment
    {
        /// <summary>
        /// One 4-byte single after the base record, giving Length = base.Length + 4.
        /// </summary>
        private const int _length = 4;

        public override int Length
        {
            get { return base.Length + _length; }
        }

        public float Force { get; set; }

        public TMAForce()
            : base((uint)SegmentMercuryEnum.TmaForce)
        {
            Name = "TMAForce";
            UserName = Resources.Force;
        }

        public override List<string> Parms
        {
            get { return new List<string> { "Force" }; }
        }

        public override float this[string index]
        {
            get
            {
                // Force is the only recognised key; the float cast does not change the value.
                if (index == "Force") return (float)Force;

                throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
            }
            set
            {
                if (index == "Force")
                {
                    Force = value;
                    return;
                }

                // Any other key, null included, ends here with an ArgumentException naming the
                // segment.
                throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Force is read as a 4-byte single right after base.ReadFromBinary has consumed the
            // base fields.
            Force = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {

            // One entity id is used for the base fields and the force field, and that id is
            // returned.
            EntityId eid = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, eid);
            writer.WriteField(eid, Fields.Force, Force);

            return eid;
        }

        public override string ToString()
        {
            return string.Format(" Force:{0}", Force);
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying activity segment
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            TMAForce s = o as TMAForce;
            // If o is a different type, s is null here and ForAsFailure checks it before Force is
            // read.
            CheckParameter.ForAsFailure(s);

            Force = s.Force;
        }

        public override object Clone()
        {
            TMAForce s = new TMAForce();
            s.CopyFrom(this);

            return s;
        }
    }
}
