/*
 * Models a method segment that holds an air-cool start temperature and stop temperature as two
 * floats. The values arrive from a binary instrument record through ReadFromBinary, after the base
 * segment fields. Write emits them as keyed fields under one entity id. Parms and the string
 * indexer let generic editors reach them by name. Clone and CopyFrom share one copy path.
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
    public class TMAAirCoolEnableSegment : InstrumentItemSegment
    {
        /// <summary>
        /// Two 4-byte singles follow the base record, so this adds 8 bytes to base.Length and must
        /// match what ReadFromBinary consumes.
        /// </summary>
        private const int _length = 4 + 4;

        public override int Length
        {
            get
            {
                return base.Length + _length;
            }
        }

        public float AirCoolStartTemperature { get; set; }

        /// <summary>
        /// The property is spelled StOP, and Parms and the indexer use that spelling, but Write
        /// stores it under Fields.AirCoolStopTemperature.
        /// </summary>
        public float AirCoolStOPTemperature { get; set; }

        public TMAAirCoolEnableSegment()
            : base((uint)SegmentMercuryEnum.TmaAirCoolEnable)
        {
            Name = "TMAAirCoolEnable";
            UserName = "USER.TMAAirCoolEnable";
        }

        public override List<string> Parms
        {
            // Builds a new list on each call; its names are exactly the keys the indexer accepts.
            get { return new List<string> { "AirCoolStartTemperature", "AirCoolStOPTemperature" }; }
        }

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "AirCoolStartTemperature":
                        return AirCoolStartTemperature;

                    case "AirCoolStOPTemperature":
                        return AirCoolStOPTemperature;

                    // Any other key, null included, reaches default and throws ArgumentException
                    // carrying the segment Name and the key.
                    default: throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
                }
            }
            set
            {
                switch (index)
                {
                    case "AirCoolStartTemperature":
                        AirCoolStartTemperature = value;
                        break;

                    case "AirCoolStOPTemperature":
                        AirCoolStOPTemperature = value;
                        break;

                    default: throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Order is fixed by the record layout: start first, then stop, each a 4-byte single
            // after the base fields.
            AirCoolStartTemperature = reader.ReadSingle();
            AirCoolStOPTemperature = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {

            // The one id serves base.Write and both fields, so the base data and the temperatures
            // land on the same entity, and it is returned to the caller.
            EntityId eid = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, eid);

            writer.WriteField(eid, Fields.AirCoolStartTemperature, AirCoolStartTemperature);
            writer.WriteField(eid, Fields.AirCoolStopTemperature, AirCoolStOPTemperature);

            return eid;
        }

        public override string ToString()
        {
            return string.Format(" AirCoolStartTemperature:{0} AirCoolStOPTemperature:{1}", AirCoolStartTemperature, AirCoolStOPTemperature);
        }

        public override object Clone()
        {
            TMAAirCoolEnableSegment s = new TMAAirCoolEnableSegment();
            s.CopyFrom(this);

            return s;
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying activity segment
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            TMAAirCoolEnableSegment s = o as TMAAirCoolEnableSegment;
            // The as cast yields null when o is a different segment type, and ForAsFailure checks
            // that before any field is copied.
            CheckParameter.ForAsFailure(s);

            AirCoolStartTemperature = s.AirCoolStartTemperature;
            AirCoolStOPTemperature = s.AirCoolStOPTemperature;
        }
    }
}
