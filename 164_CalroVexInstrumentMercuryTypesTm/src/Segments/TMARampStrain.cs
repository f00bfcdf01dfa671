/*
 * Defines an instrument segment with type code 0x0003004B that holds a strain rate and a final
 * strain as two floats. ReadFromBinary reads them in that order after the base fields. The indexer
 * and Parms expose them by name, and Write emits them as two fields on one entity id. ToString
 * puts the base text in parentheses and follows it with the user name and both values, using unit
 * words from Resources. CopyFrom copies base state and both floats, and Clone relies on it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Segments
{
    public class TMARampStrain : InstrumentItemSegment
    {
        /// <summary>
        /// 8 bytes: two 4-byte singles after the base record.
        /// </summary>
        private const int _length = 8;

        /// <summary>
        /// For example, a base length of 4 gives 12.
        /// </summary>
        public override int Length => base.Length + _length;
        public float StrainRate { get; set; } = 0f;
        public float FinalStrain { get; set; } = 0f;
        
        public TMARampStrain()
            : base(0x0003004B)
        {
            Name = "TMARampStrain";
            UserName = Resources.RampStrain;
        }

        /// <summary>
        /// A new list on each access, listing the names in the same order as the binary fields.
        /// </summary>
        public override List<string> Parms => new List<string>
                                              {
                                                  "StrainRate",
                                                  "FinalStrain",
                                              };

        /// <summary>
        /// Keys are compared exactly and case-sensitively. Null or unknown keys throw
        /// ArgumentException that contains Name.
        /// </summary>
        public override float this[string index] {
            get {
                switch (index) {
                    case "StrainRate":
                        return StrainRate;
                    case "FinalStrain":
                        return FinalStrain;
                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
            set {
                switch (index) {
                    case "StrainRate":
                        StrainRate = value;
                        return;
                    case "FinalStrain":
                        FinalStrain = value;
                        return;
                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
        }
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base portion of the record must be consumed first so that the reader is
            // positioned at the strain rate.
            base.ReadFromBinary(reader, instrumentVersion);

            // The rate is read before the final strain; this order matches Write and Parms.
            StrainRate = reader.ReadSingle();
            FinalStrain = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // One id is shared by the base entity and both strain fields, and it is returned to
            // the caller.
            EntityId nextEntityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, nextEntityId, null);
            writer.WriteField(nextEntityId, Fields.StrainRate,StrainRate, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);
            writer.WriteField(nextEntityId, Fields.FinalStrain,FinalStrain, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);

            return nextEntityId;
        }

        public override string ToString()
        {
            // Same layout as the force ramp: the base text in parentheses, then this segment's
            // description.
            string baseString = base.ToString();
            string segString = $"{UserName} {StrainRate} {Resources.Newton}/{Resources.minute} {Resources.to} " +
                               $"{FinalStrain} {Resources.Newton}";

            return $"({baseString}) {segString}";
        }
        public override object Clone()
        {
            var copy = new TMARampStrain();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Base state is copied first, then both floats. The source must be a TMARampStrain.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TMARampStrain;
            CheckParameter.ForAsFailure(source);

            StrainRate = source.StrainRate;
            FinalStrain = source.FinalStrain;
        }
    }
}
