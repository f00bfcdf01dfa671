/*
 * Represents a segment whose only value of its own is a pressure, stored as one float after the
 * fields of InstrumentItemSegment. It follows the same pattern as
 * JalraRixEquilibratePressureSegment. Binary input is read base fields first, and Write emits the
 * base fields and then the pressure under one entity id. Parms and the indexer expose the pressure
 * by name, and Clone copies through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Resources = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
    /// <summary>
    /// Same as EquilibrateP, but without the gasline and flow parameters.
    /// </summary>
    public class JalraRixEquilibratePressureSegment750 : InstrumentItemSegment
    {
        /// <summary>
        /// Four bytes for the single float read in ReadFromBinary; it must change if that read
        /// does.
        /// </summary>
        private const int _length = 4;
        public override int Length
        {
            get { return base.Length + _length; }
        }

        public float Pressure { get; set; }

        /// <summary>
        /// 196687 is the id CreateSegmentForId maps to this type, so the two must stay equal.
        /// </summary>
        public JalraRixEquilibratePressureSegment750()
            : base(196687u)
        {
            Name = "JalraRixEquilibratePressureSegment750";
            UserName = "USER.JalraRixEquilibratePressureSegment750";
        }

        public override List<string> Parms
        {
            // A single name, matching the one case the indexer accepts; any other name throws
            // ArgumentException.
            get { return new List<string> { "Pressure" }; }
        }

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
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
            // Only a float follows the base fields; there is no gas line or flow to read, unlike
            // JalraRixEquilibratePressureSegment.
            this.Pressure = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // get an id
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            // The base fields are written under the id just obtained, so the pressure field joins
            // the same entity.
            base.Write(writer, context, entityId, null);
            writer.WriteField(entityId, Fields.Pressure, Pressure, TargetFormatFlags.LIMS | TargetFormatFlags.USER);

            return entityId;
        }

        public override string ToString()
        {
            // The text puts the unit string from Resources.PressureBar after the value, so a
            // Pressure of 1.5 shows as 1.5 followed by that unit.
            return string.Format("Equilibrate pressure:{0} {1}", Pressure, Resources.PressureBar);
        }

        /// <summary>
        /// copy from.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "should not be null");
            // as yields null for any other type, including JalraRixEquilibratePressureSegment, and
            // ForAsFailure is given that null.
            JalraRixEquilibratePressureSegment750 s = o as JalraRixEquilibratePressureSegment750;
            CheckParameter.ForAsFailure(s, "expected type JalraRixEquilibratePressureSegment750");
            Pressure = s.Pressure;
        }

        public override object Clone()
        {
            JalraRixEquilibratePressureSegment750 newObject = new JalraRixEquilibratePressureSegment750();
            // CopyFrom fills the new instance from this one, base fields and pressure alike.
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
