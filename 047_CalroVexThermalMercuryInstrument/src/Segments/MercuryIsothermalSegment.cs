/*
 * Represents an isothermal hold segment with one float, IsothermTime, which the constructor
 * comments and ToString treat as minutes. Callers can reach the value as a property or by name
 * through Parms and the indexer. ReadFromBinary reads it right after the base record, and Write
 * emits it as one named field on the entity the base also writes. All three constructors pass the
 * same code to the base and set the same names, and two of them also set the time. Clone copies
 * through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources;
using Properties = CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    // ReSharper disable InconsistentNaming
    /// <summary>
    /// Implementation of the Mercury Isothermal Segment.
    /// </summary>
    public class MercuryIsothermalSegment : InstrumentItemSegment
    {
        #region Fields
        /// <summary>
        /// One 4-byte float, matching the single ReadSingle call.
        /// </summary>
        private const Int32 _length = 4*1;

        #endregion

        #region Properties

        /// <summary>
        /// See <see cref="NamedObject.Length">NamedObject.Length</see>
        /// </summary>
        public override Int32 Length
        {
            // Base size plus 4, so a base of 30 bytes gives 34.
            get { return (base.Length + _length); }
        }

        public Single IsothermTime { get; set; }

        /// <summary>
        /// Returns a new list on each call; its one name matches the indexer's case exactly.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                var result = new List<string>()
                {
                    "IsothermTime",
                };
                return result;
            }
        }

        /// <summary>
        /// The switch is case-sensitive, so any other name, including null, reaches the default
        /// branch and throws ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "IsothermTime":
                        return IsothermTime;
                    default:
                        throw new ArgumentException(String.Format("MercuryIsothermalSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "IsothermTime":
                        IsothermTime = value;
                        break;
                    default:
                        throw new ArgumentException(String.Format("MercuryIsothermalSegment unknown parm:{0}", index));
                }
            }
        }
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Constructor for a Isothermal segment
        /// </summary>
        public MercuryIsothermalSegment() : base(196612u)
        {
            Name = "MercuryIsothermalSegment";
            UserName = Properties.Resources.Isothermal;
        }

        /// <summary>
        /// Constructor for an isothermal segment
        /// </summary>
        /// <param name="isothermalTimeInMinutes"> Isothermal time in minutes</param>
        public MercuryIsothermalSegment(Single isothermalTimeInMinutes) : base(196612u)
        {
            Name = "MercuryIsothermalSegment";
            UserName = Properties.Resources.Isothermal;
            // Sets the hold time directly after the same setup as the default constructor.
            IsothermTime = isothermalTimeInMinutes;
        }

        /// <summary>
        /// Constructor for an isothermal segment
        /// </summary>
        /// <param name="isothermalTimeInMinutes"> Isothermal time in minutes</param>
        public MercuryIsothermalSegment(int isothermalTimeInMinutes) : base(196612u)
        {
            Name = "MercuryIsothermalSegment";
            UserName = Properties.Resources.Isothermal;
            // Implicit int-to-Single conversion; values beyond 16777216 in magnitude can round to
            // a nearby float.
            IsothermTime = isothermalTimeInMinutes;
        }

        #endregion

        #region Public Methods

        #region ISerializable Members

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base record is read before the hold time because its bytes precede it in the
            // stream.
            base.ReadFromBinary(reader, instrumentVersion);
            IsothermTime = reader.ReadSingle();
        }

        #endregion

        #region IWritable Members

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when given, otherwise a new id, so base.Write and the
            // IsothermTime field write to the same entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);
            writer.WriteField(entityId, Fields.IsothermTime, IsothermTime, TargetFormatFlags.Write);
            return entityId;
        }

        #endregion

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>String containing the data</returns>
        public override String ToString()
        {
            base.ToString();
            // Only the text built here is returned: display name, hold time and the localized
            // minutes label, separated by spaces.
            return String.Format("{0} {1} {2}", UserName, IsothermTime, Properties.Resources.minutes);
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied before o is checked; the as-cast gives null for anything that
            // is not a MercuryIsothermalSegment, and ForAsFailure checks that result.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryIsothermalSegment segment = o as MercuryIsothermalSegment;
            CheckParameter.ForAsFailure(segment);
            IsothermTime = segment.IsothermTime;
        }

        public override object Clone()
        {
            // A default instance filled through CopyFrom, so the base state and IsothermTime both
            // carry over.
            MercuryIsothermalSegment newObject = new MercuryIsothermalSegment();
            newObject.CopyFrom(this);
            return newObject;
        }
        #endregion
    }
    // ReSharper restore InconsistentNaming
}
