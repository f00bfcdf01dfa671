/*
 * Models a segment holding a displace time and a recover time as two floats. ReadFromBinary reads
 * them after the base fields, Write emits them under a single entity id, and Parms with the
 * indexer expose them by name. Clone builds an empty instance and fills it through CopyFrom.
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
    public class TMADisplaceRecover : InstrumentItemSegment
    {
        /// <summary>
        /// Two 4-byte singles, so Length is base.Length plus 8, matching the two reads in
        /// ReadFromBinary.
        /// </summary>
        private const int _length = 4 + 4;

        public override int Length
        {
            get { return base.Length + _length; }
        }

        /// <summary>
        /// First value in both the binary layout and Parms order.
        /// </summary>
        public float DisplaceTime { get; set; }

        /// <summary>
        /// Gets or sets the recover time for this segment.
        /// </summary>
        public float RecoverTime { get; set; }

        public TMADisplaceRecover()
            : base((uint)SegmentMercuryEnum.TmaDisplaceRecover)
        {
            // Name keeps the spelling TMADisplaceRcover; it is the text shown in the indexer's
            // error messages.
            Name = "TMADisplaceRcover";
            UserName = Resources.DisplaceRecover;
        }

        public override List<string> Parms
        {
            // A new list per call, listing exactly the keys the indexer's switch handles.
            get { return new List<string> { "DisplaceTime", "RecoverTime" }; }
        }

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "DisplaceTime":
                        return DisplaceTime;

                    case "RecoverTime":
                        return RecoverTime;

                    default:
                        // Unknown or null keys throw, so callers should take names from Parms.
                        throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
                }
            }
            set
            {
                switch (index)
                {
                    case "DisplaceTime":
                        DisplaceTime = value;
                        break;

                    case "RecoverTime":
                        RecoverTime = value;
                        break;

                    default:
                        throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Displace time precedes recover time in the record; swapping these reads would
            // silently exchange the two values.
            DisplaceTime = reader.ReadSingle();
            RecoverTime = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The id from GetNextEntityId is shared by base.Write and both fields, then returned.
            EntityId eid = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, eid);

            writer.WriteField(eid, Fields.DisplaceTime, DisplaceTime);
            writer.WriteField(eid, Fields.RecoverTime, RecoverTime);

            return eid;
        }

        public override string ToString()
        {
            return string.Format(" DisplaceTime:{0} RecoverTime:{1}", DisplaceTime, RecoverTime);
        }

        public override object Clone()
        {
            TMADisplaceRecover t = new TMADisplaceRecover();
            // All copying happens in CopyFrom, so a new field only needs adding there to be
            // cloned.
            t.CopyFrom(this);

            return t;
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying activity segment
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            TMADisplaceRecover s = o as TMADisplaceRecover;
            // o of another type makes s null; ForAsFailure tests that before the fields are read
            // from s.
            CheckParameter.ForAsFailure(s);

            DisplaceTime = s.DisplaceTime;
            RecoverTime = s.RecoverTime;
        }
    }
}
