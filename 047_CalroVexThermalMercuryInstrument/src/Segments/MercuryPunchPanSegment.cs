/*
 * Stores one integer pan location on top of InstrumentItemSegment and carries it through the
 * string-keyed float indexer, binary reading, entity writing, display text and copying. Each
 * override does the base part first. The base bytes therefore precede the location, and the
 * location is written under the base's entity id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryPunchPanSegment : InstrumentItemSegment
    {
        private const int _length = 4; // panLocation(4)
        /// <summary>
        /// Base size plus the 4-byte location that ReadFromBinary reads last.
        /// </summary>
        public override int Length => base.Length + _length;
        public int PanLocation { get; set; }


        /// <summary>
        /// The one key the indexer accepts, in a new list on each call.
        /// </summary>
        public override List<string> Parms => new List<string> { "PanLocation" };

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "PanLocation":
                        return PanLocation;

                    default:
                        // Unknown keys throw with a fixed prefix in the message rather than Name.
                        throw new ArgumentException($"MercuryPunchPan unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "PanLocation":
                        // Truncated toward zero, so 3.9f stores 3 and -1.5f stores -1.
                        PanLocation = (int)value;
                        break;

                    default:
                        throw new ArgumentException($"MercuryPunchPan unknown parm:{index}");
                }
            }
        }

        public MercuryPunchPanSegment()
            : base(0x03030016)
        {
            Name = "MercuryPunchPanSegment";
            UserName = Resources.PunchPan;
        }


        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // A signed 4-byte integer following the base fields.
            PanLocation = reader.ReadInt32();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // assing the instrumentItemSegment entityId and write it
            EntityId memberEntityId = writer.GetNextEntityId(entityIdToUse);
            // Write the instrument segment first
            base.Write(writer, context, memberEntityId);

            // Written as a plain integer field under the same id as the base data.
            writer.WriteField(memberEntityId, Fields.PanLocation, PanLocation);
            return memberEntityId;
        }

        public override string ToString()
        {
            // Shows UserName followed by the bare number, so a location of 5 appears after one
            // space.
            return string.Format("{0} {1}",
                                    UserName,
                                    PanLocation);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryPunchPanSegment from = o as MercuryPunchPanSegment;
            // Checked after base.CopyFrom has run and before PanLocation is read from the source.
            CheckParameter.ForAsFailure(from);
            PanLocation = from.PanLocation;
        }

        public override object Clone()
        {
            MercuryPunchPanSegment newSegment = new MercuryPunchPanSegment();
            newSegment.CopyFrom(this);
            return newSegment;
        }
    }
}
