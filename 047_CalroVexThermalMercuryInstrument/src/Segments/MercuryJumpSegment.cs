/*
 * Represents a jump segment with one float, JumpTemperature, which the constructor comments and
 * ToString treat as degrees Celsius. Callers can reach the value as a property or by name through
 * Parms and the indexer. ReadFromBinary reads it after the base record, and Write emits it as one
 * field on the entity the base also writes. All three constructors pass the same code to the base
 * and set the same names, and two of them also set the temperature. Clone copies through CopyFrom.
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
    /// Implementation of the Mercury Jump Segment.
    /// </summary>
    public class MercuryJumpSegment : InstrumentItemSegment
    {
        #region Fields
        /// <summary>
        /// One 4-byte float, matching the single ReadSingle call.
        /// </summary>
        private const Int32 _length = 1 * 4;

        #endregion

        #region Properties

        /// <summary>
        /// See <see cref="NamedObject.Length">NamedObject.Length</see>
        /// </summary>
        public override Int32 Length
        {
            // Base size plus 4, so a base of 20 bytes gives 24.
            get { return (base.Length + _length); }
        }

        public Single JumpTemperature { get; set; }

        /// <summary>
        /// Returns a new list on each call; the name matches the indexer's case exactly.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                List<string> result = new List<string>()
                {
                    "JumpTemperature"
                };
                return result;
            }
        }

        /// <summary>
        /// Case-sensitive lookup; any other name, including null, throws ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "JumpTemperature":
                        return JumpTemperature;
                    default:
                        throw new ArgumentException(String.Format("MercuryJumpSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "JumpTemperature":
                        JumpTemperature = value;
                        break;
                    default:
                        throw new ArgumentException(String.Format("MercuryJumpSegment unknown parm:{0}", index));
                }
            }
        }
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Constructor for a Jump segment
        /// </summary>
        public MercuryJumpSegment() : base(196616u)
        {
            Name = "MercuryJumpSegment";
            UserName = Properties.Resources.Jump;
        }

        /// <summary>
        /// Constructor for a jump segment
        /// </summary>
        /// <param name="jumpTemperatureInC"> Jump temperature in C </param>
        public MercuryJumpSegment(Single jumpTemperatureInC) : base(196616u)
        {
            Name = "MercuryJumpSegment";
            UserName = Properties.Resources.Jump;
            // Sets the temperature directly after the same setup as the default constructor.
            JumpTemperature = jumpTemperatureInC;
        }

        /// <summary>
        /// Constructor for a jump segment
        /// </summary>
        /// <param name="jumpTemperatureInC"> Jump temperature in C </param>
        public MercuryJumpSegment(int jumpTemperatureInC) : base(196616u)
        {
            Name = "MercuryJumpSegment";
            UserName = Properties.Resources.Jump;
            // The int converts implicitly to Single; magnitudes above 16777216 can lose precision.
            JumpTemperature = jumpTemperatureInC;
        }

        #endregion

        #region Public Methods

        #region ISerializable Members

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base record precedes the temperature in the stream, so it must be read first.
            base.ReadFromBinary(reader, instrumentVersion);
            JumpTemperature = reader.ReadSingle();
        }

        #endregion

        #region IWritable Members

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when given, otherwise a new id, so the base fields and
            // JumpTemperature share one entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);
            writer.WriteField(entityId, Fields.JumpTemperature, JumpTemperature, TargetFormatFlags.Write);
            return entityId;
        }

        #endregion

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>String containing the data</returns>
        public override String ToString()
        {
            // Display name, temperature and the localized degrees label, separated by spaces.
            return String.Format("{0} {1} {2}", UserName, JumpTemperature, Properties.Resources.DegreesC);
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied first; the as-cast yields null for anything that is not a
            // MercuryJumpSegment, and ForAsFailure checks that result.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryJumpSegment segment = o as MercuryJumpSegment;
            CheckParameter.ForAsFailure(segment);
            JumpTemperature = segment.JumpTemperature;
        }

        public override object Clone()
        {
            // A default instance filled through CopyFrom, so the base state and the temperature
            // carry over.
            MercuryJumpSegment newObject = new MercuryJumpSegment();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }
    // ReSharper restore InconsistentNaming
}
