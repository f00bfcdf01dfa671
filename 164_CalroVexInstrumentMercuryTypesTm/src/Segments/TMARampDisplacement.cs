/*
 * Defines an instrument segment with type code 0x0003004C that holds two floats, a displacement
 * rate and a final displacement. Values arrive from a legacy binary record after the base fields,
 * can be read or set by name through the indexer using the keys in Parms, and leave through Write
 * as two fields on one entity id. The rate-then-final order is kept in every member. CopyFrom
 * copies base state and both floats, and Clone uses it.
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
    public class TMARampDisplacement : InstrumentItemSegment
    {
        /// <summary>
        /// Two 4-byte singles, 8 bytes in total.
        /// </summary>
        private const int _length = 8;

        /// <summary>
        /// For example, a base length of 10 gives 18, which covers the two ReadSingle calls.
        /// </summary>
        public override int Length => base.Length + _length;
        public float DisplacementRate { get; set; } = 0f;
        public float FinalDisplacement { get; set; } = 0f;
        
        public TMARampDisplacement()
            : base(0x0003004C)
        {
            Name = "TMARampDisplacement";
            UserName = Resources.RampDisplacement;
        }

        /// <summary>
        /// A new list is built per call, in the same order as the binary fields.
        /// </summary>
        public override List<string> Parms => new List<string>
                                              {
                                                  "DisplacementRate",
                                                  "FinalDisplacement",
                                              };

        /// <summary>
        /// Exact, case-sensitive matching on the two names. Anything else, null included, throws
        /// ArgumentException that includes Name.
        /// </summary>
        public override float this[string index] {
            get {
                switch (index) {
                    case "DisplacementRate":
                        return DisplacementRate;
                    case "FinalDisplacement":
                        return FinalDisplacement;
                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
            set {
                switch (index) {
                    case "DisplacementRate":
                        DisplacementRate = value;
                        return;
                    case "FinalDisplacement":
                        FinalDisplacement = value;
                        return;
                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
        }
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Base fields occupy the start of the record and must be consumed before the segment's
            // own floats.
            base.ReadFromBinary(reader, instrumentVersion);

            // The rate is stored before the final displacement; this order has to match the
            // record.
            DisplacementRate = reader.ReadSingle();
            FinalDisplacement = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // A single entity id ties the base data and both displacement fields together, and it
            // is returned to the caller.
            EntityId nextEntityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, nextEntityId, null);
            writer.WriteField(nextEntityId, Fields.DisplacementRate,DisplacementRate, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);
            writer.WriteField(nextEntityId, Fields.FinalDisplacement,FinalDisplacement, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);

            return nextEntityId;
        }

        public override string ToString()
        {
           // The result has a leading space, e.g. " DisplacementRate:0.1 FinalDisplacement:2".
           return $" DisplacementRate:{DisplacementRate} FinalDisplacement:{FinalDisplacement}";
        }
        public override object Clone()
        {
            var copy = new TMARampDisplacement();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// The source must be a TMARampDisplacement, because both floats are read from it after the
        /// cast.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TMARampDisplacement;
            CheckParameter.ForAsFailure(source);

            DisplacementRate = source.DisplacementRate;
            FinalDisplacement = source.FinalDisplacement;
        }
    }
}
