/*
 * Represents a blended-flow segment that sets the primary channel's flow rate as a percentage. In
 * the binary form the value sits between two integers, which ReadFromBinary discards. Write emits
 * the constants 3 and 4 through WriteLegacyFormatOnly around the field, mirroring that int, float,
 * int layout. The setting is also reachable by name through Parms and the indexer, and CopyFrom
 * and Clone duplicate it.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using Immutable2;


namespace CalroVex.InstrumentMercuryTypesSa.Segments
{
    public class SABlendedFlowSegment : InstrumentItemSegment
    {
        private const int _gas3 = 3;
        private const int _gas4 = 4;
        /// <summary>
        /// Twelve bytes: an int, the float percentage and another int, four bytes each, which is
        /// why the reader consumes three four-byte values.
        /// </summary>
        private const int _length = 3 * sizeof(int);

        //------------------------------------------------------------

        public override int Length
        {
            get
            {
                return base.Length + _length;
            }
        }

        public float PrimaryChannelFlowRatePercent { get; set; }

        public SABlendedFlowSegment()
            : base(196743)
        {
            this.Name = "SABlendedFlowSegment";
            // UserName comes from a resource string, unlike the fixed Name.
            this.UserName = Resources.StringBlendGas;
        }

        public override List<string> Parms
        {
            get { return new List<string>(new string[] { "PrimaryChannelFlowRatePercent" }); }
        }

        public override float this[string index]
        {
            get
            {
                // Only this exact, case-sensitive name is accepted; any other name throws
                // ArgumentException.
                if (index == "PrimaryChannelFlowRatePercent")
                {
                    return PrimaryChannelFlowRatePercent;
                }

                throw new ArgumentException(
                    String.Format(
                        "SABlendedFlowSegment unknown parm:{0}",
                        index));
            }

            set
            {
                if (index == "PrimaryChannelFlowRatePercent")
                {
                    PrimaryChannelFlowRatePercent = value;
                    return;
                }

                throw new ArgumentException(
                    String.Format(
                        "SABlendedFlowSegment unknown parm:{0}",
                        index));
            }

        }


        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The leading integer is read only to step past it; its value is discarded.
            reader.ReadInt32();
            this.PrimaryChannelFlowRatePercent = reader.ReadSingle();
            // The trailing integer is discarded as well, leaving the reader just past the 12 bytes
            // counted in Length.
            reader.ReadInt32();
        }

        public override EntityId? Write(
            [NotNull] IWriter writer,
            [CanBeNull] object context,
            EntityId? entityIdToUse = null,
            [CanBeNull] Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId, null);

            // The gas constants bracket the percentage field in the same int, float, int order
            // that the reader expects.
            writer.WriteLegacyFormatOnly(_gas3);
            writer.WriteField(entityId, Fields.FlowRatePercentage, this.PrimaryChannelFlowRatePercent);
            writer.WriteLegacyFormatOnly(_gas4);

            return entityId;
        }

        public override String ToString()
        {
            // For example, a percentage of 40 formats as the Set and Gas4Conc resource strings,
            // then 40 followed directly by the Percent string with no space between them.
            return String.Format(
                "{0} {1} {2}{3}",
                CalroVex.ThermalResources.Properties.Resources.Set,
                CalroVex.ThermalResources.Properties.Resources.Gas4Conc,
                this.PrimaryChannelFlowRatePercent,
                CalroVex.ThermalResources.Properties.Resources.Percent);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            // Direct cast; another type throws InvalidCastException.
            var p = (SABlendedFlowSegment)o;

            this.PrimaryChannelFlowRatePercent = p.PrimaryChannelFlowRatePercent;
        }

        public override object Clone()
        {
            var copy = new SABlendedFlowSegment();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
