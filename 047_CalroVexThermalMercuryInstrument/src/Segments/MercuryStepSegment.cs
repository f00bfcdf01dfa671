/*
 * Represents a step segment with three floats: step size, dwell time and final temperature, which
 * ToString labels in degrees Celsius, minutes and degrees Celsius. Callers can reach the values as
 * properties or by name through Parms and the indexer. ReadFromBinary reads the three values after
 * the base record in that order, and Length counts the same 12 bytes. Write emits them as named
 * fields on the entity the base also writes. Clone fills a default instance through CopyFrom.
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
    /// Implementation of the Mercury Step Segment.
    /// </summary>
    public class MercuryStepSegment : InstrumentItemSegment
    {
        #region Fields
        /// <summary>
        /// Three 4-byte floats, 12 bytes, matching the three ReadSingle calls.
        /// </summary>
        private const Int32 _length = 3 * 4;

        #endregion

        #region Properties

        /// <summary>
        /// See <see cref="NamedObject.Length">NamedObject.Length</see>
        /// </summary>
        public override Int32 Length
        {
            // Base size plus 12, so a base of 20 bytes gives 32.
            get { return (base.Length + _length); }
        }

        public float StepSize { get; set; }
        public float DwellTime { get; set; }
        public float FinalTemperature { get; set; }
        /// <summary>
        /// Returns a new list on each call, in the same order as the binary fields; the names match
        /// the indexer cases exactly.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                List<string> result = new List<string>()
                {
                    "StepSize",
                    "DwellTime",
                    "FinalTemperature"
                };
                return result;
            }
        }

        /// <summary>
        /// Case-sensitive lookup by name; any other name, including null, reaches the default
        /// branch and throws ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "StepSize":
                        return StepSize;
                    case "DwellTime":
                        return DwellTime;
                    case "FinalTemperature":
                        return FinalTemperature;
                    default:
                        throw new ArgumentException(String.Format("MercuryStepSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "StepSize":
                        StepSize = value;
                        break;
                    case "DwellTime":
                        DwellTime = value;
                        break;
                    case "FinalTemperature":
                        FinalTemperature = value;
                        break;
                    default:
                        throw new ArgumentException(String.Format("MercuryStepSegment unknown parm:{0}", index));
                }
            }
        }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor for a Step segment
        /// </summary>
        public MercuryStepSegment() : base(196618u)
        {
            Name = "MercuryStepSegment";
            // Name stays fixed, while UserName is the localized display text.
            UserName = Properties.Resources.Step;
        }

        #endregion

        #region Public Methods

        #region ISerializable Members

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base bytes come first, then step size, dwell time and final temperature; the
            // read order must match the stream or the values land in the wrong properties.
            base.ReadFromBinary(reader, instrumentVersion);
            StepSize = reader.ReadSingle();
            DwellTime = reader.ReadSingle();
            FinalTemperature = reader.ReadSingle();
        }

        #endregion

        #region IWritable Members

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when given, otherwise a new id from the writer, so base.Write and
            // the three fields below target one entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);
            writer.WriteField(entityId, Fields.StepSize, StepSize, TargetFormatFlags.Write);
            writer.WriteField(entityId, Fields.DwellTime, DwellTime, TargetFormatFlags.Write);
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
            // Builds the step size with the degrees label, the dwell time with the minutes label,
            // then the final temperature with the degrees label, joined by localized connecting
            // words and spaces.
            return String.Format(
                "{0} {1} {2} {3} {4} {5} {6} {7} {8}",
                UserName,
                StepSize,
                Properties.Resources.DegreesC,
                Properties.Resources.For,
                DwellTime,
                Properties.Resources.minutes,
                Properties.Resources.to,
                FinalTemperature,
                Properties.Resources.DegreesC);
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied before o is checked; the as-cast yields null when o is not a
            // MercuryStepSegment, and ForAsFailure checks that result.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryStepSegment segment = o as MercuryStepSegment;
            CheckParameter.ForAsFailure(segment);
            StepSize = segment.StepSize;
            DwellTime = segment.DwellTime;
            FinalTemperature = segment.FinalTemperature;
        }

        public override object Clone()
        {
            // A default instance filled through CopyFrom, so the base state and all three values
            // carry over.
            MercuryStepSegment newObject = new MercuryStepSegment();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }
    // ReSharper restore InconsistentNaming
}
