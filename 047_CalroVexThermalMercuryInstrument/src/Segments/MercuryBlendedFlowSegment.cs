/*
 * Models a gas-blending segment that holds a primary channel, the primary channel's flow percent
 * and a secondary channel. The same three values move through four paths: the string indexer for
 * generic editing, ReadFromBinary for the legacy binary layout, Write for the field-based writer,
 * and CopyFrom/Clone for duplication. Each path handles the base segment's data first and then the
 * three values in one fixed order, and ReadFromBinary and Length depend on that order.
 */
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
    public class MercuryBlendedFlowSegment : InstrumentItemSegment
    {
        private const int _length = 4 * 3;
        /// <summary>
        /// Adds 12 bytes to the base size, 4 bytes each for the two Int32 channel values and the
        /// one Single percent, matching what ReadFromBinary consumes.
        /// </summary>
        public override int Length
        {
            get { return base.Length + _length; }
        }

        public BlendingChannelSelectionEnum PrimaryChannel { get; set; }
        public float PrimaryChannelFlowRatePercent { get; set; }
        public BlendingChannelSelectionEnum SecondaryChannel { get; set; }
        
        /// <summary>
        /// Returns a new list on every call, and its names are exactly the keys the indexer
        /// accepts.
        /// </summary>
        public override List<string> Parms
        {
            get { return new List<string>(new string[] { "PrimaryChannel", "PrimaryChannelFlowRatePercent", "SecondaryChannel" }); }
        }

        /// <summary>
        /// Exposes every value as a float, with the channel enums carried as their integer values.
        /// The setter casts the float back to the enum, so a fractional value such as 1.7 truncates
        /// to 1. Any name outside Parms throws ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "PrimaryChannel":
                        return (int)PrimaryChannel;
                    case "PrimaryChannelFlowRatePercent":
                        return PrimaryChannelFlowRatePercent;
                    case "SecondaryChannel":
                        return (int)SecondaryChannel;
                    default:
                        throw new ArgumentException(string.Format("MercuryBlendedFlowSegment unknown parm:{0}", index));
                }

            }
            set
            {
                switch (index)
                {
                    case "PrimaryChannel":
                        PrimaryChannel = (BlendingChannelSelectionEnum)value;
                        break;
                    case "PrimaryChannelFlowRatePercent":
                        PrimaryChannelFlowRatePercent = value;
                        break;
                    case "SecondaryChannel":
                        SecondaryChannel = (BlendingChannelSelectionEnum)value;
                        break;
                    default:
                        throw new ArgumentException(string.Format("MercuryBlendedFlowSegment unknown parm:{0}", index));
                }
            }
        }
        public MercuryBlendedFlowSegment()
            : base(50528288)
        {
            Name = "MercuryBlendedFlowSegment";
            UserName = Resources.StringBlendGas;
        }

        /// <summary>
        /// The base fields must be read first, then channel, percent and channel in this order;
        /// changing the order or a type would misread every byte that follows.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            PrimaryChannel = (BlendingChannelSelectionEnum)reader.ReadInt32();
            PrimaryChannelFlowRatePercent = reader.ReadSingle();
            SecondaryChannel = (BlendingChannelSelectionEnum)reader.ReadInt32();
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
            // One entity id is taken here and passed to base.Write, so the base fields and the
            // three fields below are written under the same entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);

            writer.WriteEnumField(entityId, Fields.PrimaryBlendingChannel, typeof(BlendingChannelSelectionEnum), typeof(BlendingChannelSelection), (int)PrimaryChannel);
            writer.WriteField(entityId, Fields.FlowRatePercentage, PrimaryChannelFlowRatePercent);
            writer.WriteEnumField(entityId, Fields.SecondaryBlendingChannel, typeof(BlendingChannelSelectionEnum), typeof(BlendingChannelSelection), (int)SecondaryChannel);

            return entityId;
        }

        public override string ToString()
        {
            // The percent shown is derived rather than stored: with PrimaryChannelFlowRatePercent
            // at 70 the text carries 30 followed directly by "%", then the With and ChannelA
            // resource strings.
            return string.Format("{0} {1} {2} {3}{4} {5} {6}",
                                 Resources.Blend, 
                                 Resources.ChannelB, 
                                 Resources.at, 
                                 100.0f-PrimaryChannelFlowRatePercent,
                                 "%",
                                 Resources.With, 
                                 Resources.ChannelA);
        }

        public override void CopyFrom(object o)
        {
            // Copies the inherited state first, then checks that o is non-null and a
            // MercuryBlendedFlowSegment before taking its three values.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryBlendedFlowSegment src = o as MercuryBlendedFlowSegment;
            CheckParameter.ForAsFailure(src);
            PrimaryChannel = src.PrimaryChannel;
            PrimaryChannelFlowRatePercent = src.PrimaryChannelFlowRatePercent;
            SecondaryChannel = src.SecondaryChannel;
        }

        public override object Clone()
        {
            MercuryBlendedFlowSegment clone = new MercuryBlendedFlowSegment();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
