/*
 * Defines an instrument segment with type code 0x00030045 whose only parameter is a float
 * iso-strain value. The value is read after the base fields of a legacy binary record, exposed by
 * name through the indexer using the key from Parms, and written as the IsoStrain field on the
 * entity id that Write returns. CopyFrom copies base state and the float, and Clone relies on it.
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
    public class TMAIsoStrain : InstrumentItemSegment
    {
        /// <summary>
        /// Size of the added payload: one 4-byte single.
        /// </summary>
        private const int _length = 4;

        /// <summary>
        /// Base length plus 4, e.g. 8 becomes 12. This matches what ReadFromBinary consumes.
        /// </summary>
        public override int Length => base.Length + _length;
        public float IsoStrain { get; set; } = 0f;
        
        public TMAIsoStrain()
            : base(0x00030045)
        {
            Name = "TMAIsoStrain";
            UserName = Resources.IsoStrain;
        }

        public override List<string> Parms => new List<string>
                                              {
                                                  "IsoStrain"
                                              };

        /// <summary>
        /// Only "IsoStrain" is recognized. Any other string, compared case-sensitively, throws
        /// ArgumentException.
        /// </summary>
        public override float this[string index] {
            get {
                if (index == "IsoStrain") {
                    return IsoStrain;
                }
        
                throw new ArgumentException($"{Name} unknown parm:{index}");
            }
            set {
                if (index == "IsoStrain") {
                    IsoStrain = value;
                    return;
                }
        
                throw new ArgumentException($"{Name} unknown parm:{index}");
            }
        }
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // ReadSingle consumes 4 bytes as a little-endian IEEE float.
            IsoStrain = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Both the base write and the IsoStrain field are keyed by this id, which is also
            // returned to the caller.
            EntityId nextEntityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, nextEntityId, null);
            writer.WriteField(nextEntityId, Fields.IsoStrain,IsoStrain, TargetFormatFlags.Mercury|TargetFormatFlags.Pulsar);

            return nextEntityId;
        }

        public override string ToString()
        {
           return $" IsoStrain:{IsoStrain}";
        }
        public override object Clone()
        {
            var copy = new TMAIsoStrain();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// The source must be a TMAIsoStrain, since its IsoStrain value is read after the cast.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TMAIsoStrain;
            CheckParameter.ForAsFailure(source);

            IsoStrain = source.IsoStrain;
        }
    }
}
