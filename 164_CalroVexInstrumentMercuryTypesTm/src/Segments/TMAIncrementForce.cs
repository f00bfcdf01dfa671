/*
 * Defines an instrument segment with type code 0x00030044 that carries one float, the force
 * increment. The value is loaded from a legacy binary record by ReadFromBinary, read or changed by
 * name through the string indexer whose one key is listed in Parms, and emitted by Write as a
 * single field under the segment's entity id. Clone and CopyFrom carry over the base segment state
 * plus the float.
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
    public class TMAIncrementForce : InstrumentItemSegment
    {
        /// <summary>
        /// Bytes this segment adds to the base record: one 4-byte single read by ReadFromBinary.
        /// </summary>
        private const int _length = 4;

        /// <summary>
        /// Record size is the base size plus 4; for example a base length of 12 gives 16. It must
        /// stay in step with the number of reads below.
        /// </summary>
        public override int Length => base.Length + _length;
        public float ForceIncrement { get; set; } = 0f;
        
        public TMAIncrementForce()
            : base(0x00030044)
        {
            Name = "TMAIncrementForce";
            UserName = Resources.IncrementForce;
        }

        /// <summary>
        /// A fresh list is built on every access, so editing it does not change the segment. Its
        /// entry must match the indexer key exactly.
        /// </summary>
        public override List<string> Parms => new List<string>
                                              {
                                                  "IncrementForce"
                                              };

        /// <summary>
        /// Keys match by exact, case-sensitive comparison. Any other key, null included, throws
        /// ArgumentException with this segment's Name in the message.
        /// </summary>
        public override float this[string index] {
            get {
                if (index == "IncrementForce") {
                    return ForceIncrement;
                }
        
                throw new ArgumentException($"{Name} unknown parm:{index}");
            }
            set {
                if (index == "IncrementForce") {
                    ForceIncrement = value;
                    return;
                }
        
                throw new ArgumentException($"{Name} unknown parm:{index}");
            }
        }
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base fields come first in the record, so they are read before the float.
            base.ReadFromBinary(reader, instrumentVersion);

            ForceIncrement = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id is obtained once and shared, so the base fields and the force field land on
            // the same entity.
            EntityId nextEntityId = writer.GetNextEntityId(entityIdToUse);

            // The caller's elementKeyword is not forwarded; the base receives null.
            base.Write(writer, context, nextEntityId, null);
            writer.WriteField(nextEntityId, Fields.ForceIncrement,ForceIncrement, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);

            return nextEntityId;
        }

        public override string ToString()
        {
           return $" IncrementForce:{ForceIncrement}";
        }
        public override object Clone()
        {
            var copy = new TMAIncrementForce();
            copy.CopyFrom(this);
            return copy;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TMAIncrementForce;
            CheckParameter.ForAsFailure(source);

            ForceIncrement = source.ForceIncrement;
        }
    }
}
