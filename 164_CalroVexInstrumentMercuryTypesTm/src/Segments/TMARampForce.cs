/*
 * Defines an instrument segment with type code 0x00030043 that carries a final rate and a final
 * force as floats. ReadFromBinary reads them in that order after the base fields. The indexer gets
 * and sets them by the names in Parms, and Write emits them as two fields on the segment's entity.
 * ToString combines the base text with the user name and unit words from Resources. CopyFrom
 * copies base state and both values, and Clone is built on it.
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
    public class TMARampForce : InstrumentItemSegment
    {
        /// <summary>
        /// Two floats of 4 bytes each follow the base record.
        /// </summary>
        private const int _length = 8;

        /// <summary>
        /// For example, a base length of 12 gives 20.
        /// </summary>
        public override int Length => base.Length + _length;
        public float FinalRate { get; set; } = 0f;
        public float FinalForce { get; set; } = 0f;
        
        public TMARampForce()
            : base(0x00030043)
        {
            Name = "TMARampForce";
            UserName = Resources.RampForce;
        }

        public override List<string> Parms => new List<string>
                                              {
                                                  "FinalRate",
                                                  "FinalForce",
                                              };

        /// <summary>
        /// Only "FinalRate" and "FinalForce" are accepted, matched case-sensitively. Any other key
        /// throws ArgumentException.
        /// </summary>
        public override float this[string index] {
            get {
                switch (index) {
                    case "FinalRate":
                        return FinalRate;
                    case "FinalForce":
                        return FinalForce;
                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
            set {
                switch (index) {
                    case "FinalRate":
                        FinalRate = value;
                        return;
                    case "FinalForce":
                        FinalForce = value;
                        return;
                    default:
                        throw new ArgumentException($"{Name} unknown parm:{index}");
                }
            }
        }
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Base fields come first in the binary layout, so they are read before the rate and
            // the force.
            base.ReadFromBinary(reader, instrumentVersion);

            FinalRate = reader.ReadSingle();
            FinalForce = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Both fields are written under this id, which is then returned for use by the caller.
            EntityId nextEntityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, nextEntityId, null);
            writer.WriteField(nextEntityId, Fields.FinalRate,FinalRate, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);
            writer.WriteField(nextEntityId, Fields.FinalForce,FinalForce, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);

            return nextEntityId;
        }

        public override string ToString()
        {
            // The base text is wrapped in parentheses ahead of this segment's own description.
            string baseString = base.ToString();
            // For example, FinalRate 5 and FinalForce 2 give UserName, then "5", the Newton and
            // minute resources joined by '/', the "to" resource, then "2" and the Newton resource.
            string segString = $"{UserName} {FinalRate} {Resources.Newton}/{Resources.minute} {Resources.to} " +
                $"{FinalForce} {Resources.Newton}";

            return $"({baseString}) {segString}";
        }
        /// <summary>
        /// Base state is copied first. The source must be a TMARampForce, since both floats are
        /// read from it.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TMARampForce;
            CheckParameter.ForAsFailure(source);

            FinalRate = source.FinalRate;
            FinalForce = source.FinalForce;
        }

        /// <summary>
        /// Builds a new segment and fills it through CopyFrom, so base state is carried over as
        /// well.
        /// </summary>
        public override object Clone()
        {
            var copy = new TMARampForce();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
