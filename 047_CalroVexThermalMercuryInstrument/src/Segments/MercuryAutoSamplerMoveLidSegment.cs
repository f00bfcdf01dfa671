/*
 * Stores one lid setting, CloseOpen, on top of InstrumentItemSegment and carries it through the
 * string-keyed float indexer, binary reading, entity writing, display text and copying. Each
 * override does the base step first. Base data therefore precedes the setting in the byte stream,
 * and the setting shares the base's entity id.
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
    public class MercuryAutoSamplerMoveLidSegment : InstrumentItemSegment
    {
        private const int _length = 4; // onoff(4)
        /// <summary>
        /// Base size plus one 4-byte value, the lid setting read last in ReadFromBinary.
        /// </summary>
        public override int Length => base.Length + _length;
        public MoveLidEnum CloseOpen { get; set; }

        public MercuryAutoSamplerMoveLidSegment()
            : base(0x00030012)
        {
            Name = "MercuryAutoSamplerLidSegment";
            UserName = Resources.LidString;
        }


        /// <summary>
        /// CloseOpen is the one indexer key; a new list is returned on each call.
        /// </summary>
        public override List<string> Parms => new List<string> { "CloseOpen" };

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "CloseOpen":
                        return (int)CloseOpen;

                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "CloseOpen":
                        // Truncates the float toward zero before the enum cast, so 0.9f stores 0;
                        // numbers with no matching member are kept as they are.
                        CloseOpen = (MoveLidEnum)(int)value;
                        break;

                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The 4-byte unsigned value follows the base fields and is cast through int to
            // MoveLidEnum.
            CloseOpen = (MoveLidEnum)(int)reader.ReadUInt32();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // assing the instrumentItemSegment entityId and write it
            EntityId memberEntityId = writer.GetNextEntityId(entityIdToUse);
            // Write the instrument segment first
            base.Write(writer, context, memberEntityId);

            // Written under the base's entity id as the setting's numeric value, tagged with
            // Fields.MoveLid and TargetFormatFlags.Tri.
            writer.WriteEnumField(memberEntityId, Fields.MoveLid, typeof(MoveLidEnum), typeof(MoveLid), (uint)CloseOpen, TargetFormatFlags.Tri);
            return memberEntityId;
        }

        public override string ToString()
        {
            return string.Format("{0} {1}",
                                    UserName,
                                    CloseOpen == MoveLidEnum.Open ? Resources.Open : Resources.Close);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryAutoSamplerMoveLidSegment from = o as MercuryAutoSamplerMoveLidSegment;
            // Runs after base.CopyFrom; the as-cast result is checked before CloseOpen is copied.
            CheckParameter.ForAsFailure(from);
            CloseOpen = from.CloseOpen;
        }

        public override object Clone()
        {
            MercuryAutoSamplerMoveLidSegment newSegment = new MercuryAutoSamplerMoveLidSegment();
            // CopyFrom fills both the base state and CloseOpen into the new instance, whose
            // constructor has already set Name and UserName.
            newSegment.CopyFrom(this);
            return newSegment;
        }
    }
}
