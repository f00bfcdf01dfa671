/*
 * Represents a high-resolution segment with four single-precision settings: resolution,
 * sensitivity, ramp rate and final temperature. Callers can reach the settings as properties or by
 * name through Parms and the string indexer, which use the same four names. ReadFromBinary reads
 * the base record and then the four floats in a fixed order, and Length reports the matching byte
 * size. Write emits the same values as named fields on the entity the base also writes, and Clone
 * builds a fresh instance and fills it through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using System.Runtime.Serialization;
using Immutable2;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    // ReSharper disable InconsistentNaming
    /// <summary>
    /// Implementation of the Mercury Hi-Res Segment.
    /// </summary>
    public class MercuryHiResSegment : InstrumentItemSegment
    {
        #region Fields
        /// <summary>
        /// Bytes this segment adds to the base record: four 4-byte floats, 16 in total, which are
        /// the four values ReadFromBinary reads.
        /// </summary>
        private const Int32 _length = 4 * 4;

        #endregion

        #region Properties

        /// <summary>
        /// See <see cref="NamedObject.Length">NamedObject.Length</see>
        /// </summary>
        public override Int32 Length
        {
            // Adds the segment's own bytes to the base size, so a base of 20 bytes gives 36.
            get { return (base.Length + _length); }
        }

        public float Resolution { get; set; }

        public float Sensitivity { get; set; }

        public float RampRate { get; set; }

        public float FinalTemperature { get; set; }

        /// <summary>
        /// Builds a new list on every call, so a caller that changes it affects neither this
        /// segment nor later calls; the names must match the indexer's cases exactly.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                List<string> result = new List<string>()
                {
                    "Resolution",
                    "Sensitivity",
                    "RampRate",
                    "FinalTemperature"
                };
                return result;
            }
        }

        /// <summary>
        /// The string switch is case-sensitive, so any other name, including null, falls to the
        /// default branch and throws ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "Resolution":
                        return Resolution;
                    case "Sensitivity":
                        return Sensitivity;
                    case "RampRate":
                        return RampRate;
                    case "FinalTemperature":
                        return FinalTemperature;
                    default:
                        throw new ArgumentException(String.Format("MercuryModulateTemperatureSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "Resolution":
                        Resolution = value;
                        break;
                    case "Sensitivity":
                        Sensitivity = value;
                        break;
                    case "RampRate":
                        RampRate = value;
                        break;
                    case "FinalTemperature":
                        FinalTemperature = value;
                        break;
                    default:
                        throw new ArgumentException(String.Format("MercuryModulateTemperatureSegment unknown parm:{0}", index));
                }
            }
        }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor for a Hi-Res segment
        /// </summary>
        public MercuryHiResSegment() : base(50528261u)
        {
            // Name is a fixed internal identifier, while UserName comes from the localized
            // resources and can differ by culture.
            Name = "MercuryHiResSegment";
            UserName = Properties.Resources.HiResolution;
        }

        #endregion

        #region Public Methods

        #region ISerializable Members

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base record is read first because its bytes come first in the stream; the four
            // floats follow in this order, so swapping two reads would load values into the wrong
            // properties.
            base.ReadFromBinary(reader, instrumentVersion);
            Resolution = reader.ReadSingle();
            Sensitivity = reader.ReadSingle();
            RampRate = reader.ReadSingle();
            FinalTemperature = reader.ReadSingle();
        }

        #endregion

        #region IWritable Members

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when supplied, otherwise a new id from the writer, and passes it
            // to base.Write so the base fields and the four fields below share one entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);
            writer.WriteField(entityId, Fields.Resolution, Resolution, TargetFormatFlags.Write);
            writer.WriteField(entityId, Fields.Sensitivity, Sensitivity, TargetFormatFlags.Write);
            writer.WriteField(entityId, Fields.RampRateSingle, RampRate, TargetFormatFlags.Write);
            writer.WriteField(entityId, Fields.FinalTemperature, FinalTemperature, TargetFormatFlags.Write);
            return entityId;
        }

        #endregion

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>String containing the data</returns>
        public override String ToString()
        {
            // Joins the display name, ramp rate, final temperature, resolution and sensitivity
            // with localized labels and unit text, separated by single spaces.
            return String.Format(
                "{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}",
                UserName,
                Properties.Resources.Ramp,
                RampRate,
                Properties.Resources.UnitDegCperMin,
                Properties.Resources.to,
                FinalTemperature,
                Properties.Resources.DegreesC,
                Properties.Resources.Res,
                Resolution,
                Properties.Resources.Sensitivity,
                Sensitivity);
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied before o is checked; the as-cast yields null when o is not a
            // MercuryHiResSegment, and ForAsFailure checks that result.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryHiResSegment segment = o as MercuryHiResSegment;
            CheckParameter.ForAsFailure(segment);
            RampRate = segment.RampRate;
            FinalTemperature = segment.FinalTemperature;
            Resolution = segment.Resolution;
            Sensitivity = segment.Sensitivity;
        }

        public override object Clone()
        {
            // Starts from a default instance and copies through CopyFrom, so the clone gets both
            // the base state and all four settings.
            MercuryHiResSegment newObject = new MercuryHiResSegment();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }
    // ReSharper restore InconsistentNaming
}
