/*
 * Represents a blended-gas increment segment that holds one float, IncrementPercent. It is read
 * from the binary form after the base fields, written as an entity field sharing the base entity's
 * id, and exposed by name through Parms and the string indexer. ToString builds a readable line
 * from resource strings, and CopyFrom and Clone duplicate the value.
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
    public class SABlendedIncrementSegment : InstrumentItemSegment
    {
        /// <summary>
        /// Four bytes for the single float added after the base record.
        /// </summary>
        private const int _length = 4;

        //------------------------------------------------------------
        public override int Length
        {
            get
            {
                // For example, if the base reports 16 bytes, this reports 20.
                return base.Length + _length;
            }
        }

        public float IncrementPercent { get; set; }


        //------------------------------------------------------------
        public SABlendedIncrementSegment()
            : base(196742)
        {
            this.Name = "SABlendedIncrementSegment";
            this.UserName = Resources.BlendedGasIncrement;
        }


        //------------------------------------------------------------
        public override List<string> Parms
        {
            get
            {
                // A new list is built on each call; its one name matches the indexer check
                // exactly.
                return new List<string>(new string[] { "IncrementPercent" });
            }
        }

        public override float this[string index]
        {
            get
            {
                // The match is case-sensitive; any other name throws ArgumentException naming this
                // segment type.
                if (index == "IncrementPercent")
                {
                    return IncrementPercent;
                }

                throw new ArgumentException(
                    String.Format(
                        "SABlendedIncrementSegment unknown parm:{0}",
                        index));
            }

            set
            {
                // An unknown name throws before any assignment, so the value is left untouched.
                if (index == "IncrementPercent")
                {
                    IncrementPercent = value;
                    return;
                }

                throw new ArgumentException(
                    String.Format(
                        "SABlendedIncrementSegment unknown parm:{0}",
                        index));
            }
        }


        //------------------------------------------------------------
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Reads the four bytes after the base fields, the only extra data counted by Length.
            this.IncrementPercent = reader.ReadSingle();
        }


        //------------------------------------------------------------
        public override EntityId? Write(
            [NotNull] IWriter writer,
            [CanBeNull] object context,
            EntityId? entityIdToUse = null,
            [CanBeNull] Keyword elementKeyword = null)
        {
            // The id is obtained first and passed to base.Write, so the base fields and
            // IncrementPercentage are recorded under one entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId, null);

            writer.WriteField(entityId, Fields.IncrementPercentage, IncrementPercent);


            return entityId;
        }


        //------------------------------------------------------------
        public override String ToString()
        {
            // For example, an IncrementPercent of 5 yields the Increment and Gas4Conc resource
            // strings, then 5, then the Percent string, each separated by a single space.
            return String.Format("{0} {1} {2} {3}",
                   CalroVex.ThermalResources.Properties.Resources.Increment,
                   CalroVex.ThermalResources.Properties.Resources.Gas4Conc,
                   this.IncrementPercent,
                   CalroVex.ThermalResources.Properties.Resources.Percent);
        }


        //------------------------------------------------------------
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            // Direct cast; a different type throws InvalidCastException.
            var p = (SABlendedIncrementSegment)o;

            this.IncrementPercent = p.IncrementPercent;
        }


        //------------------------------------------------------------
        public override object Clone()
        {
            // The constructor gives the new instance its id and names, and CopyFrom then brings
            // over the base state and IncrementPercent.
            var copy = new SABlendedIncrementSegment();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
