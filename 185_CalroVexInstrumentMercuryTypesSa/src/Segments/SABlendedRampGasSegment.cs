/*
 * Represents a blended-gas ramp segment with two floats: BlendingRate, a rate shown in percent per
 * minute, and FinalPercentage, the target. Both are read from the binary form after the base
 * fields and written as entity fields under the base entity's id, rate first in both cases. They
 * are also reachable by name through Parms and the string indexer. ToString renders them as a ramp
 * description from resource strings, and CopyFrom and Clone duplicate both values.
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
    public class SABlendedRampGasSegment : InstrumentItemSegment
    {
        /// <summary>
        /// Eight bytes: the two four-byte floats added after the base record.
        /// </summary>
        private const int _length = 8;

        //------------------------------------------------------------
        public override int Length
        {
            get
            {
                // For example, a base length of 16 gives 24.
                return base.Length + _length;
            }
        }

        public float BlendingRate { get; set; }

        public float FinalPercentage { get; set; }


        //------------------------------------------------------------
        public SABlendedRampGasSegment()
            : base(196740)
        {
            this.Name = "SABlendedRampGasSegment";
            this.UserName = Resources.BlendedGasRamp;
        }
        

        //------------------------------------------------------------
        public override List<string> Parms
        {
            get
            {
                // A new list is built on each call, in the same order as the stream fields.
                return new List<string>(new string[] { "BlendingRate", "FinalPercentage" });
            }
        }

        public override float this[string index]
        {
            get
            {
                // The switch is case-sensitive; a null or unknown name matches no case and falls
                // through to the ArgumentException.
                switch (index)
                {
                    case "BlendingRate":
                        return BlendingRate;
                    case "FinalPercentage":
                        return FinalPercentage;
                }

                throw new ArgumentException(
                   String.Format(
                       "SABlendedRampGasSegment unknown parm:{0}",
                       index));
            }

            set
            {
                // A failed lookup throws before any assignment, leaving both values as they were.
                switch (index)
                {
                    case "BlendingRate":
                        BlendingRate = value;
                        return;
                    case "FinalPercentage":
                        FinalPercentage = value;
                        return;
                }

                throw new ArgumentException(
                    String.Format(
                        "SABlendedRampGasSegment unknown parm:{0}",
                        index));
            }
        }


        //------------------------------------------------------------
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The rate comes before the final percentage in the stream; reversing these reads
            // would swap the two values.
            this.BlendingRate = reader.ReadSingle();
            this.FinalPercentage = reader.ReadSingle();
        }


        //------------------------------------------------------------
        public override EntityId? Write(
            [NotNull] IWriter writer,
            [CanBeNull] object context,
            EntityId? entityIdToUse = null,
            [CanBeNull] Keyword elementKeyword = null)
        {
            // The id is obtained before base.Write so that the base fields and both ramp fields
            // share one entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId, null);

            writer.WriteField(entityId, Fields.BlendingRate, this.BlendingRate);
            writer.WriteField(entityId, Fields.FinalPercentage, this.FinalPercentage);

            return entityId;
        }


        //------------------------------------------------------------
        public override String ToString()
        {
            // For example, BlendingRate 2 and FinalPercentage 50 give the Ramp and Gas4Conc
            // strings, 2, the PercentPerMin string, the to string, 50 and the Percent string,
            // separated by single spaces.
            return String.Format("{0} {1} {2} {3} {4} {5} {6}",
                CalroVex.ThermalResources.Properties.Resources.Ramp,
                CalroVex.ThermalResources.Properties.Resources.Gas4Conc,
                this.BlendingRate,
                CalroVex.ThermalResources.Properties.Resources.PercentPerMin,
                CalroVex.ThermalResources.Properties.Resources.to,
                this.FinalPercentage,
                CalroVex.ThermalResources.Properties.Resources.Percent);
        }


        //------------------------------------------------------------
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            // Direct cast; an argument of another type throws InvalidCastException.
            var p = (SABlendedRampGasSegment)o;

            this.BlendingRate = p.BlendingRate;
            this.FinalPercentage = p.FinalPercentage;
        }


        //------------------------------------------------------------
        public override object Clone()
        {
            // The constructor sets the id and names, and CopyFrom then brings over the base state
            // and both floats.
            var copy = new SABlendedRampGasSegment();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
