/*
 * Defines an instrument segment with type code 0x00030048 that carries two floats, a force
 * amplitude and a modulation frequency. The same order, amplitude first and frequency second, is
 * used in Parms, in the binary read, in the two fields emitted by Write, and in ToString. The
 * string indexer maps each of the two names to its property. Clone produces a new segment filled
 * through CopyFrom, which copies base state and both values.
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
    public class TMAModulateForce : InstrumentItemSegment
    {
        /// <summary>
        /// Two 4-byte singles, so 8 bytes beyond the base record.
        /// </summary>
        private const int _length = 8;

        /// <summary>
        /// For example, a base length of 16 gives 24.
        /// </summary>
        public override int Length => base.Length + _length;
        public float ForceAmplitude { get; set; } = 0f;
        public float ModulationFrequency { get; set; } = 0f;
        
        public TMAModulateForce()
            : base(0x00030048)
        {
            Name = "TMAModulate";
            UserName = Resources.ModulateForce;
        }

        /// <summary>
        /// A new two-item list on each access. The names must match the indexer's case labels
        /// exactly.
        /// </summary>
        public override List<string> Parms => new List<string>
                                              {
                                                  "ForceAmplitude",
                                                  "ModulationFrequency",
                                              };

        /// <summary>
        /// The switch compares strings exactly and case-sensitively. A null or unknown key falls to
        /// default and throws ArgumentException on both get and set.
        /// </summary>
        public override float this[string index] {
            get {
                switch (index) {
                    case "ForceAmplitude":
                        return ForceAmplitude;
                    case "ModulationFrequency":
                        return ModulationFrequency;
                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
            set {
                switch (index) {
                    case "ForceAmplitude":
                        ForceAmplitude = value;
                        return;
                    case "ModulationFrequency":
                        ModulationFrequency = value;
                        return;
                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
        }
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Base fields precede the two floats in the record, so they are read first.
            base.ReadFromBinary(reader, instrumentVersion);

            // Amplitude is read before frequency; swapping these lines would exchange the two
            // values from every record.
            ForceAmplitude = reader.ReadSingle();
            ModulationFrequency = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id is used for the base entity and both fields, and it is returned so that
            // callers can refer to this segment.
            EntityId nextEntityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, nextEntityId, null);
            writer.WriteField(nextEntityId, Fields.ForceAmplitude,ForceAmplitude, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);
            writer.WriteField(nextEntityId, Fields.ModulationFrequency,ModulationFrequency, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);

            return nextEntityId;
        }

        public override string ToString()
        {
           // Produces text with a leading space, e.g. " ForceAmplitude:0.5 ModulationFrequency:1".
           return $" ForceAmplitude:{ForceAmplitude} ModulationFrequency:{ModulationFrequency}";
        }
        public override object Clone()
        {
            var copy = new TMAModulateForce();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Copies base state first, then both floats from the source, which must be a
        /// TMAModulateForce.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TMAModulateForce;
            CheckParameter.ForAsFailure(source);

            ForceAmplitude = source.ForceAmplitude;
            ModulationFrequency = source.ModulationFrequency;
        }
    }
}
