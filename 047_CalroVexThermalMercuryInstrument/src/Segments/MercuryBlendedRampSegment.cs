using System;
using System.Collections.Generic;
using System.IO;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    /// <summary>
    /// Blended-gas ramp segment that moves the channel B percentage at BlendingRate percent per
    /// minute until FinalPercent.
    /// </summary>
    public class MercuryBlendedRampSegment : InstrumentItemSegment
    {
        /// <summary>
        /// Two 4-byte floats follow the base record, giving 8 extra bytes.
        /// </summary>
        private const int _length = 2 * 4;
        public override int Length
        {
            get { return base.Length + _length; }
        }

        public float BlendingRate { get; set; }
        public float FinalPercent { get; set; }

        public override List<string> Parms
        {
            // These names must match the indexer cases exactly, or lookups by these names throw.
            get { return new List<string>(new string[] { "BlendingRate", "FinalPercent" }); }
        }

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "BlendingRate":
                        return BlendingRate;
                    case "FinalPercent":
                        return FinalPercent;
                    default:
                        throw new ArgumentException(string.Format("MercuryBlendedRampSegment unknown parm:{0}", index));
                }

            }
            set
            {
                switch (index)
                {
                    case "BlendingRate":
                        BlendingRate = value;
                        break;
                    case "FinalPercent":
                        FinalPercent = value;
                        break;
                    default:
                        throw new ArgumentException(string.Format("MercuryBlendedRampSegment unknown parm:{0}", index));
                }
            }
        }

        /// <summary>
        /// The base type code identifies this segment in stored data and must not change.
        /// </summary>
        public MercuryBlendedRampSegment()
            : base(50528289)
        {
            Name = "MercuryBlendedRampSegment";
            UserName = Resources.BlendedGasRamp;
        }

        /// <summary>
        /// Base fields come first, then BlendingRate and FinalPercent in this fixed order.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            BlendingRate = reader.ReadSingle();
            FinalPercent = reader.ReadSingle();
        }

        /// <param name="writer">The writer.</param>
        /// <param name="context">
        /// a state object to have access to (needed in some cases)
        /// </param>
        /// <param name="entityIdToUse">
        /// Null if you want the method to determine the next id.
        /// Non-null if you want specific control (only for use by the class itself, or things overriding this method).
        /// </param>
        /// <param name="elementKeyword">
        /// null if should use default, otherwise uses this keyword.
        /// null always allowed (results in default keyword being used).
        /// Non-null only allowed from derived classes.
        /// </param>
        /// <returns>Entity ID we used to write the object.</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // A single entity id is shared by the base fields and the ramp fields.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);

            writer.WriteField(entityId, Fields.BlendingRate, BlendingRate);
            writer.WriteField(entityId, Fields.FinalPercentage, FinalPercent);

            return entityId;
        }

        public override string ToString()
        {
            // Example: a rate of 10 and a final value of 80 read as "Ramp Channel B 10 %/min to 80
            // %", depending on the resource text.
            return string.Format("{0} {1} {2} {3} {4} {5} {6}",
                                 Resources.Ramp,
                                 Resources.ChannelB,
                                 BlendingRate,
                                 Resources.PercentPerMin,
                                 Resources.to,
                                 FinalPercent,
                                 "%");
        }

        public override void CopyFrom(object o)
        {
            // The base is copied before the source type is checked.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryBlendedRampSegment src = o as MercuryBlendedRampSegment;
            CheckParameter.ForAsFailure(src);
            BlendingRate = src.BlendingRate;
            FinalPercent = src.FinalPercent;
        }

        public override object Clone()
        {
            MercuryBlendedRampSegment clone = new MercuryBlendedRampSegment();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
