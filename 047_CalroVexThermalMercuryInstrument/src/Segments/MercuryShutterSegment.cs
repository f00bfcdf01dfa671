/*
 * Keeps one on/off setting on top of InstrumentItemSegment and moves it through the string-keyed
 * float indexer, binary reading, entity writing, display text and copying. Every override does the
 * base step first. The setting therefore follows the base bytes in the stream and is written under
 * the base's entity id.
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
    public class MercuryShutterSegment : InstrumentItemSegment
    {
        private const int _length = 4; // onoff(4)
        /// <summary>
        /// Base size plus the single 4-byte setting read after the base data.
        /// </summary>
        public override int Length => base.Length + _length;
        public OnOffEnum OnOff { get; set; }

        public MercuryShutterSegment()
            : base(0x00030017)
        {
            Name = "MercuryShutterSegment";
            UserName = Resources.PCAShutter;
        }


        /// <summary>
        /// The only indexer key; a fresh list is made on each call.
        /// </summary>
        public override List<string> Parms => new List<string> { "OnOff" };

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "OnOff":
                        return (int)OnOff;

                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "OnOff":
                        // The float is truncated before the enum cast, so 1.2f stores 1; the cast
                        // does not limit the number to defined members.
                        OnOff = (OnOffEnum)(int)value;
                        break;

                    default:
                        // Any key other than exactly "OnOff" throws, with Name in the message.
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Read as a 4-byte unsigned value after the base bytes and cast through int to
            // OnOffEnum.
            OnOff = (OnOffEnum)(int)reader.ReadUInt32();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // assing the instrumentItemSegment entityId and write it
            EntityId memberEntityId = writer.GetNextEntityId(entityIdToUse);
            // Write the instrument segment first
            base.Write(writer, context, memberEntityId);

            // The numeric setting goes out with TargetFormatFlags.Tri under the id the base was
            // written with.
            writer.WriteEnumField(memberEntityId, Fields.OnOff, typeof(OnOffEnum), typeof(OnOff), (uint)OnOff, TargetFormatFlags.Tri);
            return memberEntityId;
        }

        public override string ToString()
        {
            return string.Format("{0} {1}",
                                    UserName,
                                    (OnOff == OnOffEnum.On) ? Resources.ON : Resources.OFF);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // Base state is copied before the source is checked for null and for being this
            // segment type.
            CheckParameter.ForNull(o);
            MercuryShutterSegment from = o as MercuryShutterSegment;
            CheckParameter.ForAsFailure(from);
            OnOff = from.OnOff;
        }

        public override object Clone()
        {
            MercuryShutterSegment newSegment = new MercuryShutterSegment();
            newSegment.CopyFrom(this);
            return newSegment;
        }
    }
}
