/*
 * Holds an on/off state and a float Percent on top of InstrumentItemSegment, carrying them through
 * the string-keyed float indexer, binary reading, entity writing, display text and copying. Every
 * override does the base part first. Base data therefore precedes OnOff and then Percent in the
 * bytes, and both fields are written under the base's entity id.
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
    public class MercuryElectroMagnetSegment : InstrumentItemSegment
    {
        private const int _length = 8; // onoff(4) + float(4)
        /// <summary>
        /// Base size plus the 4-byte OnOff and the 4-byte float Percent.
        /// </summary>
        public override int Length => base.Length + _length;
        public OnOffEnum OnOff { get; set; }
        public float Percent { get; set; }

        public MercuryElectroMagnetSegment()
            : base(0x03030017)
        {
            Name = "MercuryElectroMagnetSegment";
            UserName = Resources.Electromagnet;
        }

        public override List<string> Parms => new List<string> { "OnOff", "Percent" };

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "OnOff":
                        return (int)OnOff;

                    case "Percent":
                        // Percent goes in and out unchanged; no rounding or range limit is applied
                        // here.
                        return Percent;

                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "OnOff":
                        // Truncated to int before the enum cast, so 1.4f stores 1.
                        OnOff = (OnOffEnum)(int)value;
                        break;

                    case "Percent":
                        Percent = value;
                        break;

                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Read after the base bytes in fixed order: a 4-byte unsigned OnOff, then a 4-byte
            // float.
            OnOff = (OnOffEnum)(int)reader.ReadUInt32();
            Percent = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // assing the instrumentItemSegment entityId and write it
            EntityId memberEntityId = writer.GetNextEntityId(entityIdToUse);
            // Write the instrument segment first
            base.Write(writer, context, memberEntityId);

            // OnOff goes out as its numeric value with TargetFormatFlags.Tri; Percent follows as a
            // plain field under the same id.
            writer.WriteEnumField(memberEntityId, Fields.OnOff, typeof(OnOffEnum), typeof(OnOff), (uint)OnOff, TargetFormatFlags.Tri);
            writer.WriteField(memberEntityId, Fields.Percentage, Percent);
            return memberEntityId;
        }

        public override string ToString()
        {
            // Percent.ToString() uses the current culture, so 12.5 may print as 12,5; the percent
            // sign follows after a space.
            return string.Format("{0} {1} {2} {3}",
                                    UserName,
                                    (OnOff == OnOffEnum.On) ? Resources.ON : Resources.OFF,
                                    Percent.ToString(),
                                    "%");
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryElectroMagnetSegment from = o as MercuryElectroMagnetSegment;
            // Checked after base.CopyFrom has run, before OnOff and Percent are read from the
            // source.
            CheckParameter.ForAsFailure(from);
            OnOff = from.OnOff;
            Percent = from.Percent;
        }

        public override object Clone()
        {
            MercuryElectroMagnetSegment newSegment = new MercuryElectroMagnetSegment();
            newSegment.CopyFrom(this);
            return newSegment;
        }
    }
}
