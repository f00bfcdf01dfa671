/*
 * Defines an instrument segment with type code 0x00030059 that holds a single float humidity
 * increment. ReadFromBinary takes the value from a legacy binary record after the base fields. The
 * indexer exposes it under the key listed in Parms, and Write emits it as the HumidityIncrement
 * field on the segment's entity. Clone builds a new instance and fills it through CopyFrom, which
 * copies base state and then the float.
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
    public class TMAIncrementHumidity : InstrumentItemSegment
    {
        /// <summary>
        /// One 4-byte single follows the base record, matching the one ReadSingle call in
        /// ReadFromBinary.
        /// </summary>
        private const int _length = 4;

        /// <summary>
        /// For example, a base length of 20 yields 24.
        /// </summary>
        public override int Length => base.Length + _length;
        public float IncrementHumidity { get; set; } = 0f;
        
        public TMAIncrementHumidity()
            : base(0x00030059)
        {
            Name = "TMAIncrementHumidity";
            UserName = "Increment Humidity";
        }

        /// <summary>
        /// A new list is returned on every call. "IncrementHumidity" is the only name the indexer
        /// accepts.
        /// </summary>
        public override List<string> Parms => new List<string>
                                              {
                                                  "IncrementHumidity"
                                              };

        /// <summary>
        /// Lookup is an exact string match. Unknown names, or null, raise ArgumentException on both
        /// get and set.
        /// </summary>
        public override float this[string index] {
            get {
                if (index == "IncrementHumidity") {
                    return IncrementHumidity;
                }
        
                throw new ArgumentException($"{Name} unknown parm:{index}");
            }
            set {
                if (index == "IncrementHumidity") {
                    IncrementHumidity = value;
                    return;
                }
        
                throw new ArgumentException($"{Name} unknown parm:{index}");
            }
        }
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // This must follow the base read, because the float sits after the base fields in the
            // binary layout.
            IncrementHumidity = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // One entity id, taken from the caller's request when given, is used for both the base
            // write and the field write below.
            EntityId nextEntityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, nextEntityId, null);
            writer.WriteField(nextEntityId, Fields.HumidityIncrement,IncrementHumidity, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);

            return nextEntityId;
        }

        public override string ToString()
        {
           return $" IncrementHumidity:{IncrementHumidity}";
        }
        public override object Clone()
        {
            var copy = new TMAIncrementHumidity();
            copy.CopyFrom(this);
            return copy;
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied before the type check, and the humidity value is copied after
            // it.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TMAIncrementHumidity;
            CheckParameter.ForAsFailure(source);

            IncrementHumidity = source.IncrementHumidity;
        }
    }
}
