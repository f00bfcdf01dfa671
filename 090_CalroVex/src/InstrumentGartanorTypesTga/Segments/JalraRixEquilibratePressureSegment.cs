/*
 * Represents one segment with three values of its own, a gas line number, a flow and a pressure,
 * on top of the fields InstrumentItemSegment holds. Binary input from the instrument is read base
 * fields first and then the three values in a fixed order. Write emits the base fields and then
 * the three values under one entity id. Parms and the string indexer let callers reach the values
 * by name as floats, and Clone builds a fresh instance and fills it through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
    /// <summary>
    /// This is a special JalraRix Segment that provides all the functionality of
    /// EquilibrateP plus an additional gasline and flow parameter that are only
    /// used for the TGA.
    /// </summary>
    public class JalraRixEquilibratePressureSegment : InstrumentItemSegment
    {
        /// <summary>
        /// Twelve bytes, one 4-byte uint and two 4-byte floats, matching the three reads in
        /// ReadFromBinary; it has to change whenever they do.
        /// </summary>
        private const int _length = 4 + 4 + 4;
        public override int Length
        {
            get { return base.Length + _length; }
        }

        public uint GasLine { get; set; }
        public float Flow { get; set; }
        public float Pressure { get; set; }

        /// <summary>
        /// 196659 is the id CreateSegmentForId maps back to this type, so the two must stay equal.
        /// </summary>
        public JalraRixEquilibratePressureSegment()
            : base(196659u)
        {
            Name = "JalraRixEquilibratePressureSegment";
            UserName = "USER.JalraRixEquilibratePressureSegment";
        }

        public override List<string> Parms
        {
            // These names must match the cases of the indexer, which throws ArgumentException for
            // any other name.
            get { return new List<string> { "GasLine", "Flow", "Pressure" }; }
        }

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "GasLine":
                        return GasLine;
                    case "Flow":
                        return Flow;
                    case "Pressure":
                        return Pressure;
                    default:
                        throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
                }
            }

            set
            {
                switch (index)
                {
                    case "GasLine":
                        GasLine = (uint)value;
                        break;
                    case "Flow":
                        Flow = value;
                        break;
                    case "Pressure":
                        Pressure = value;
                        break;
                    default:
                        throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The uint and two floats follow the base fields in the stream in this order, so
            // reading them in another order would mix the values up.
            this.GasLine = reader.ReadUInt32();
            this.Flow = reader.ReadSingle();
            this.Pressure = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // get an id
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            // The base fields go out under the same entity id before the three segment fields.
            base.Write(writer, context, entityId, null);
            writer.WriteField(entityId, Fields.GasLine, GasLine, TargetFormatFlags.LIMS | TargetFormatFlags.USER);
            writer.WriteField(entityId, Fields.FlowRateSingle, Flow, TargetFormatFlags.LIMS | TargetFormatFlags.USER);
            writer.WriteField(entityId, Fields.Pressure, Pressure, TargetFormatFlags.LIMS | TargetFormatFlags.USER);

            return entityId;
        }

        public override string ToString()
        {
            return string.Format("Equilibrate gasline:{0} flow:{1} pressure:{2}", GasLine, Flow, Pressure);
        }

        /// <summary>
        /// copy from.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "should not be null");
            // as gives null when o is of another type, and that null is what ForAsFailure is
            // handed.
            JalraRixEquilibratePressureSegment s = o as JalraRixEquilibratePressureSegment;
            CheckParameter.ForAsFailure(s, "expected type JalraRixEquilibratePressureSegment");
            GasLine = s.GasLine;
            Flow = s.Flow;
            Pressure = s.Pressure;
        }

        public override object Clone()
        {
            JalraRixEquilibratePressureSegment newObject = new JalraRixEquilibratePressureSegment();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
