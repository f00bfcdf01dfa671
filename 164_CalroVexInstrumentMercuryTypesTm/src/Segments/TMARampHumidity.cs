/*
 * Models a humidity ramp segment: a rate and a target humidity, both floats. ReadFromBinary reads
 * them after the base fields, and Write stores them on one entity. Parms and the indexer expose
 * them by name. ToString composes a readable line from the base text, the UserName and resource
 * strings. Clone fills a fresh instance through CopyFrom.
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
    public class TMARampHumidity : InstrumentItemSegment
    {
        /// <summary>
        /// Two 4-byte singles, so Length is base.Length plus 8, matching ReadFromBinary.
        /// </summary>
        private const int _length = 4 + 4;

        public override int Length
        {
            get { return base.Length + _length; }
        }

        /// <summary>
        /// Read first, and listed first in Parms.
        /// </summary>
        public float HumidityRate { get; set; }

        /// <summary>
        /// Gets or sets the Final Humidity for this segment.
        /// </summary>
        public float FinalHumidity { get; set; }

        public TMARampHumidity()
            : base((uint)SegmentMercuryEnum.TmarampHumidity)
        {
            Name = "TMARampHumidity";
            UserName = "USER.TMARampHumidity";
        }

        public override List<string> Parms
        {
            get
            {
                // A new list per call, naming exactly the keys the indexer switch accepts.
                return new List<string> { "HumidityRate", "FinalHumidity" };
            }
        }

        public override float this[string index]
        {
            get
            {
                switch(index)
                {
                    case "HumidityRate":
                    return HumidityRate;

                    case "FinalHumidity":
                    return FinalHumidity;

                    default:
                    // Unrecognised or null keys throw with the segment Name in the message.
                    throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
                }
            }
            set
            {
                switch(index)
                {
                    case "HumidityRate":
                    HumidityRate = value;
                    break;

                    case "FinalHumidity":
                    FinalHumidity = value;
                    break;

                    default:
                    throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Rate comes before final humidity in the record, each a 4-byte single after the base
            // fields.
            HumidityRate = reader.ReadSingle();
            FinalHumidity = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {

            // The entity id is shared by base.Write and both humidity fields, then returned.
            EntityId eid = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, eid);

            writer.WriteField(eid, Fields.HumidityRate, HumidityRate);
            writer.WriteField(eid, Fields.FinalHumidity, FinalHumidity);

            return eid;
        }

        public override string ToString()
        {
            // With a rate of 5 and a final humidity of 80, the result reads as the base text in
            // parentheses, then UserName, 5, the percent and minute resources around a slash, the
            // to resource, 80 and the percent resource.
            string baseText = base.ToString();
            return string.Format("({0}) {1} {2} {3}/{4} {5} {6} {7}", baseText, this.UserName, this.HumidityRate, Resources.Percent, Resources.minute, Resources.to, FinalHumidity,
                    Resources.Percent);
        }

        public override object Clone()
        {
            TMARampHumidity n = new TMARampHumidity();
            n.CopyFrom(this);
            return n;
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying activity segment
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            TMARampHumidity s = o as TMARampHumidity;
            // The as cast gives null for another segment type, and ForAsFailure checks that before
            // fields are copied.
            CheckParameter.ForAsFailure(s);

            HumidityRate = s.HumidityRate;
            FinalHumidity = s.FinalHumidity;
        }

    }
}
