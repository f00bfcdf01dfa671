/*
 * Keeps one on/off setting on top of InstrumentItemSegment and routes it through the string-keyed
 * float indexer, binary reading, entity writing, display text and copying. Each override runs the
 * base part first. Base bytes therefore precede the setting, and the setting shares the entity id
 * the base is written under.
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

    public class MercuryEvent2Segment : InstrumentItemSegment
    {
        private const int _length = 4; // onoff(4)
        /// <summary>
        /// Base size plus the single 4-byte setting ReadFromBinary reads last.
        /// </summary>
        public override int Length => base.Length + _length;
        public OnOffEnum OnOff { get; set; }

        public MercuryEvent2Segment()
            : base(0x00030015)
        {
            Name = "MercuryEvent2Segment";
            UserName = Resources.Event2;
        }


        /// <summary>
        /// The one key the indexer knows; the list is new on every call.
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
                        // The float is cut to int first, so 0.6f stores 0; the enum cast accepts
                        // any integer.
                        OnOff = (OnOffEnum)(int)value;
                        break;

                    default:
                        // Matching is exact, so "onoff" throws here with Name in the message.
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The 4-byte unsigned value after the base fields, cast through int to the enum.
            OnOff = (OnOffEnum)(int)reader.ReadUInt32();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // assing the instrumentItemSegment entityId and write it
            EntityId memberEntityId = writer.GetNextEntityId(entityIdToUse);
            // Write the instrument segment first
            base.Write(writer, context, memberEntityId);

            // Attaches the numeric setting, with TargetFormatFlags.Tri, to the id the base was
            // written under.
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
            // Base state is copied before the null and type checks on the source.
            CheckParameter.ForNull(o);
            MercuryEvent2Segment from = o as MercuryEvent2Segment;
            CheckParameter.ForAsFailure(from);
            OnOff = from.OnOff;
        }

        public override object Clone()
        {
            MercuryEvent2Segment newSegment = new MercuryEvent2Segment();
            newSegment.CopyFrom(this);
            return newSegment;
        }
    }
}
