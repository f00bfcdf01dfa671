/*
 * Models a ramp segment defined by a rate in degrees per minute and a final temperature, both
 * floats, on top of the base segment. The two values are read from a binary stream after the base
 * data and written as fields under the entity the base writes. They are reached by name through
 * the indexer and duplicated by CopyFrom and Clone. The binary and written order is
 * FinalTemperature first, which is the reverse of the order in Parms and in the indexer.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.Segments
{
    public class DSCCmdFEPRampSegment : InstrumentItemSegment
    {
        /// <summary>
        /// Eight bytes for the two floats this class adds.
        /// </summary>
        private const int _length = 0x08;
        
        public override int Length => base.Length + _length;

        // Properties
        public float DegreesPerMinute { get; set; }
        /// <summary>
        /// Although it is declared second, this value comes first in the binary stream and among
        /// the written fields.
        /// </summary>
        public float FinalTemperature { get; set; }

        /// <summary>
        /// Passes 0x01030002 to the base constructor.
        /// </summary>
        public DSCCmdFEPRampSegment() : base(0x01030002)
        {
            Name = nameof(DSCCmdFEPRampSegment);
            UserName = Resources.Ramp;
        }
        #region InstrumentItemBase overrides
        /// <summary>
        /// Lists the names in rate-then-final order. That order only matters to callers that walk
        /// this list, not to ReadFromBinary or Write.
        /// </summary>
        public override List<string> Parms => new List<string> { "DegreesPerMinute", "FinalTemperature" };

        /// <summary>
        /// Only DegreesPerMinute and FinalTemperature are accepted. Any other string, null
        /// included, throws ArgumentException in both get and set.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "DegreesPerMinute":
                        return DegreesPerMinute;
                    case "FinalTemperature":
                        return FinalTemperature;
                    default:
                        throw new ArgumentException(string.Format("DSCCmdFEPRampSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "DegreesPerMinute":
                        DegreesPerMinute = value;
                        break;
                    case "FinalTemperature":
                        FinalTemperature = value;
                        break;
                    default:
                        throw new ArgumentException(string.Format("DSCCmdFEPRampSegment unknown parm:{0}", index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // FinalTemperature is read before DegreesPerMinute to match the stream layout.
            // Changing the order would put each value into the other's property.
            FinalTemperature = reader.ReadSingle();
            DegreesPerMinute = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id is obtained once, and the base write and both fields use it. It is then
            // returned to the caller.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, id);

            // The field order here matches the read order: final temperature, then rate.
            writer.WriteField(id, Fields.FinalTemperature, FinalTemperature, TargetFormatFlags.All);
            writer.WriteField(id, Fields.DegreesPerMinute, DegreesPerMinute, TargetFormatFlags.All);

            return id;
        }

        /// <summary>
        /// With DegreesPerMinute 15f and FinalTemperature 400f, the result is UserName, 15, the
        /// degree unit, a slash, the minute unit, the "to" resource, 400 and the degree unit.
        /// </summary>
        public override string ToString()
        {
            // Ramp 15.00°C/minute to 400°C
            return $"{UserName} {DegreesPerMinute} {Resources.DegreesC}/{Resources.minute} {Resources.to} {FinalTemperature} {Resources.DegreesC}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // `as` gives null when o is not a ramp segment, and the following check deals with
            // that before either float is read.
            DSCCmdFEPRampSegment seg = o as DSCCmdFEPRampSegment;
            CheckParameter.ForAsFailure(seg);
            DegreesPerMinute = seg.DegreesPerMinute;
            FinalTemperature = seg.FinalTemperature;
        }

        public override object Clone()
        {
            // The clone gets the rate, the final temperature and the base state through CopyFrom.
            DSCCmdFEPRampSegment dscCmdFEPRampSegment = new DSCCmdFEPRampSegment();
            dscCmdFEPRampSegment.CopyFrom(this);
            return dscCmdFEPRampSegment;
        }
        #endregion
    }
}
