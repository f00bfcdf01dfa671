/*
 * Represents an increment segment that carries one float, IncrementAmount, which the constructor
 * comments describe as degrees Celsius. Callers can reach the value as a property or by name
 * through Parms and the indexer. ReadFromBinary reads it after the base record, and Write emits it
 * as one named field on the entity the base also writes. All three constructors pass the same code
 * to the base and set the same names, and two of them also set the amount. Clone copies through
 * CopyFrom.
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
    /// Implementation of the Mercury Increment Segment.
    /// </summary>
    public class MercuryIncrementSegment : InstrumentItemSegment
    {
        #region Fields
        /// <summary>
        /// One 4-byte float, matching the single ReadSingle call in ReadFromBinary.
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

        public Single IncrementAmount { get; set; }

        /// <summary>
        /// Returns a fresh one-item list on each call; the name must match the indexer's case
        /// exactly.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                var result = new List<string>()
                {
                    "IncrementAmount",
                };
                return result;
            }
        }

        /// <summary>
        /// Case-sensitive lookup by name; anything other than IncrementAmount, including null,
        /// throws ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "IncrementAmount":
                        return IncrementAmount;
                    default:
                        throw new ArgumentException(String.Format("MercuryIncrementSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "IncrementAmount":
                        IncrementAmount = value;
                        break;
                    default:
                        throw new ArgumentException(String.Format("MercuryIncrementSegment unknown parm:{0}", index));
                }
            }
        }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor for a Increment segment
        /// </summary>
        public MercuryIncrementSegment() : base(196619u)
        {
            Name = "MercuryIncrementSegment";
            UserName = Properties.Resources.Increment;
        }

        /// <summary>
        /// Constructor for an increment segment
        /// </summary>
        /// <param name="incrementAmountInC"> Increment amount in C degrees</param>
        public MercuryIncrementSegment(Single incrementAmountInC) : base(196619u)
        {
            // Same setup as the default constructor, with the amount set directly.
            Name = "MercuryIncrementSegment";
            UserName = Properties.Resources.Increment;
            IncrementAmount = incrementAmountInC;
        }

        /// <summary>
        /// Constructor for an increment segment
        /// </summary>
        /// <param name="incrementAmountInC"> Increment amount in C degrees</param>
        public MercuryIncrementSegment(int incrementAmountInC) : base(196619u)
        {
            Name = "MercuryIncrementSegment";
            UserName = Properties.Resources.Increment;
            // The int is converted implicitly to Single, so integers above 16777216 in magnitude
            // can lose precision; for example, 16777217 becomes 16777216.
            IncrementAmount = incrementAmountInC;
        }

        #endregion

        #region Public Methods

        #region ISerializable Members

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base bytes come first in the stream, so the base must read before the amount.
            base.ReadFromBinary(reader, instrumentVersion);
            IncrementAmount = reader.ReadSingle();
        }

        #endregion

        #region IWritable Members

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Reuses entityIdToUse when given, otherwise takes a new id, so the base fields and
            // IncrementAmount share one entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);
            writer.WriteField(entityId, Fields.IncrementAmount, IncrementAmount, TargetFormatFlags.Write);
            return entityId;
        }

        #endregion

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>String containing the data</returns>
        public override String ToString()
        {
            // Display name, amount and the localized degrees label, separated by spaces.
            return String.Format("{0} {1} {2}", UserName, IncrementAmount, Properties.Resources.DegreesC);
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied first; the as-cast yields null for any object that is not a
            // MercuryIncrementSegment, and ForAsFailure then checks that result.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryIncrementSegment segment = o as MercuryIncrementSegment;
            CheckParameter.ForAsFailure(segment);
            IncrementAmount = segment.IncrementAmount;
        }

        public override object Clone()
        {
            // A default instance filled through CopyFrom, so the base state and the amount both
            // carry over.
            MercuryIncrementSegment newObject = new MercuryIncrementSegment();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }
    // ReSharper restore InconsistentNaming
}
