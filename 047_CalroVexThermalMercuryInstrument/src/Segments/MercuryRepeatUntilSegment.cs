/*
 * Represents a repeat-until segment that holds an unsigned RepeatIndex and a float
 * ThresholdTemperature. Callers can reach both as properties or by name through Parms and the
 * float-typed indexer, which converts RepeatIndex to and from float. ReadFromBinary reads the base
 * record, then a UInt32 and a float, and Length counts those 8 bytes. Write emits both values as
 * named fields on the entity the base also writes. Clone copies through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using System.Runtime.Serialization;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources;
using CalroVex.CommonComponents.General;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    // ReSharper disable InconsistentNaming
    /// <summary>
    /// Implementation of the Mercury Repeat Until Segment.
    /// </summary>
    public class MercuryRepeatUntilSegment : InstrumentItemSegment
    {
        #region Fields
        /// <summary>
        /// One 4-byte UInt32 plus one 4-byte float, 8 bytes, matching the two reads in
        /// ReadFromBinary.
        /// </summary>
        private const Int32 _length = 1 * 4 + 1 * 4;

        #endregion

        #region Properties

        /// <summary>
        /// See <see cref="NamedObject.Length">NamedObject.Length</see>
        /// </summary>
        public override Int32 Length
        {
            // Base size plus 8, so a base of 20 bytes gives 28.
            get { return (base.Length + _length); }
        }

        public UInt32 RepeatIndex { get; set; }

        public Single ThresholdTemperature { get; set; }

        /// <summary>
        /// Returns a new list on each call; the names match the indexer's case-sensitive cases
        /// exactly.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                List<string> parms = new List<string>()
                {
                    "RepeatIndex",
                    "ThresholdTemperature"
                };
                return parms;
            }
        }

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "RepeatIndex":
                        // The index is widened to float for the shared indexer type; indexes above
                        // 16777216 may round.
                        return (float)RepeatIndex;
                    case "ThresholdTemperature":
                        return ThresholdTemperature;
                    default:
                        throw new ArgumentException(String.Format("MercuryRepeatUntilSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "RepeatIndex":
                        // The cast truncates toward zero, so 3.9 becomes 3.
                        RepeatIndex = (UInt32)value;
                        break;
                    case "ThresholdTemperature":
                        ThresholdTemperature = value;
                        break;
                    // Any other name, including null, throws ArgumentException.
                    default:
                        throw new ArgumentException(String.Format("MercuryRepeatUntilSegment unknown parm:{0}", index));
                }
            }
        }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor for a Repeat Until segment
        /// </summary>
        public MercuryRepeatUntilSegment() : base(196627u)
        {
            Name = "MercuryRepeatUntilSegment";
            // UserName here comes from the thermalString resources rather than Resources.
            UserName = Properties.thermalString.RepeatUntil;
        }

        #endregion

        #region Public Methods

        #region ISerializable Members

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The base is read first, then the index as UInt32 and the threshold as Single, in
            // stream order.
            RepeatIndex = reader.ReadUInt32();
            ThresholdTemperature = reader.ReadSingle();
        }

        #endregion

        #region IWritable Members

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when given, otherwise a new id, so the base fields and both
            // values share one entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);
            writer.WriteField(entityId, Fields.RepeatIndex, RepeatIndex, TargetFormatFlags.Write);
            writer.WriteField(entityId, Fields.ThresholdTemperature, ThresholdTemperature, TargetFormatFlags.Write);
            return entityId;
        }

        #endregion

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>String containing the data</returns>
        public override String ToString()
        {
            // The localized UserName text is the format string, so RepeatIndex fills {0} and
            // ThresholdTemperature fills {1} wherever that text places them.
            return String.Format(UserName, RepeatIndex, ThresholdTemperature);
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied first; the as-cast yields null when o is not a
            // MercuryRepeatUntilSegment, and ForAsFailure checks that result.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryRepeatUntilSegment segment = o as MercuryRepeatUntilSegment;
            CheckParameter.ForAsFailure(segment);
            RepeatIndex = segment.RepeatIndex;
            ThresholdTemperature = segment.ThresholdTemperature;
        }

        public override object Clone()
        {
            // A default instance filled through CopyFrom, so the base state, the index and the
            // threshold all carry over.
            MercuryRepeatUntilSegment newObject = new MercuryRepeatUntilSegment();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }
    // ReSharper restore InconsistentNaming
}
