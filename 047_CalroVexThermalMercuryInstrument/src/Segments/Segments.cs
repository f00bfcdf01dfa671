/*
 * Defines the segment types of a temperature program: equilibrate, ramp, data mark, sample
 * interval, data on/off and repeat. Each type's Length adds the size of its own payload to the
 * base size. ReadFromBinary reads that payload after the base part, and Write writes it as fields
 * under the same entity id the base was written with. Parms lists the names that the string
 * indexer accepts, so callers can get and set values generically as floats; any other name throws
 * ArgumentException. The data mark has no payload and overrides only Length and Clone.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using System.Collections.Generic;
using OldSchoolFields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    /// <summary>
    /// Payload is one float, the equilibrate temperature, which ToString labels in degrees C.
    /// </summary>
    public class MercuryEquilibrateSegment : InstrumentItemSegment
    {
        #region Public Properties

        /// <summary>
        /// The 4 added bytes match the one Single that ReadFromBinary reads after the base part.
        /// </summary>
        public override int Length
        {
            get { return base.Length + _length; }
        }

        public float EquilibrateTemperature { get; set; }

        #endregion Public Properties

        #region Private Constants

        private const int _length = 4;

        #endregion Private Constants

        #region Public Constructors

        /// <summary>
        /// Name is a fixed identifier, while UserName is the resource text that ToString displays.
        /// </summary>
        public MercuryEquilibrateSegment() : base(InstrumentMercuryType.MercuryEquilibrateSegment)
        {
            Name = "MercuryEquilibrateSegment";
            UserName = Resources.Equilibrate;
        }

        public MercuryEquilibrateSegment(float equilibrateTemperatureInC) : base(InstrumentMercuryType.MercuryEquilibrateSegment)
        {
            Name = "MercuryEquilibrateSegment";
            UserName = Resources.Equilibrate;
            EquilibrateTemperature = equilibrateTemperatureInC;
        }

        /// <summary>
        /// Lets an integer temperature be passed directly; it is converted to float and chained to
        /// the float constructor, so both constructors set Name and UserName the same way.
        /// </summary>
        public MercuryEquilibrateSegment(int equilibrateTemperatureInC) : this((float)equilibrateTemperatureInC)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// A new list is built on every call, so a caller can change it without affecting the
        /// segment; its names are exactly the ones the indexer accepts.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                return new List<string>()
                    {
                        "EquilibrateTemperature"
                    };
            }
        }

        /// <summary>
        /// Names are compared with ==, which is case-sensitive, so "equilibratetemperature" throws
        /// ArgumentException like any other unknown name.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                if (index == "EquilibrateTemperature") return EquilibrateTemperature;
                throw new System.ArgumentException(string.Format("MercuryEquilibrateSegment unknown parm:{0}", index));
            }
            set
            {
                if (index == "EquilibrateTemperature") { EquilibrateTemperature = value; return; }
                throw new System.ArgumentException(string.Format("MercuryEquilibrateSegment unknown parm:{0}", index));
            }
        }

        /// <summary>
        /// The base part is read first; the temperature follows as a 4-byte float.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            EquilibrateTemperature = reader.ReadSingle();
        }

        /// <summary>
        /// One entity id is obtained and shared: the base writes its fields under it, the
        /// temperature is added to that same entity, and the id is returned to the caller.
        /// </summary>
        public override EntityId? Write(IWriter writer,
            object context,
            EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, entityId);

            writer.WriteField(
                entityId,
                OldSchoolFields.EquilibrateTemperature,
                EquilibrateTemperature);

            return entityId;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", UserName, EquilibrateTemperature, Resources.DegreesC);
        }

        /// <summary>
        /// Base state is copied first, then the as-cast result is passed to
        /// CheckParameter.ForAsFailure before the temperature is taken from it.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            MercuryEquilibrateSegment cs = o as MercuryEquilibrateSegment;
            CheckParameter.ForAsFailure(cs);

            EquilibrateTemperature = cs.EquilibrateTemperature;
        }

        /// <summary>
        /// The copy is filled through CopyFrom, so it holds both the base state and the
        /// temperature.
        /// </summary>
        public override System.Object Clone()
        {
            MercuryEquilibrateSegment cs = new MercuryEquilibrateSegment();
            cs.CopyFrom(this);
            return cs;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Payload is two floats: a rate in degrees per minute and a final temperature.
    /// </summary>
    public class MercuryRampSegment : InstrumentItemSegment
    {
        #region Public Properties

        /// <summary>
        /// The 8 added bytes are the two Singles read in ReadFromBinary.
        /// </summary>
        public override int Length
        {
            get { return base.Length + _length; }
        }

        public float DegreesPerMinute { get; set; }

        public float FinalTemperature { get; set; }

        #endregion Public Properties

        #region Private Constants

        private const int _length = 8;

        #endregion Private Constants

        #region Public Constructors

        public MercuryRampSegment()  : base(InstrumentMercuryType.MercuryRampSegment)
        {
            Name = "MercuryRampSegment";
            UserName = Resources.Ramp;
        }

        public MercuryRampSegment(float degreesPerMinute, float finalTemperature) : base(InstrumentMercuryType.MercuryRampSegment)
        {
            Name = "MercuryRampSegment";
            UserName = Resources.Ramp;
            DegreesPerMinute = degreesPerMinute;
            FinalTemperature = finalTemperature;
        }

        #endregion Public Constructors

        #region Public Methods

        public override List<string> Parms
        {
            get
            {
                return new List<string>()
                    {
                        "DegreesPerMinute",
                        "FinalTemperature"
                    };
            }
        }

        /// <summary>
        /// Both get and set switch over the two names from Parms; any other name throws
        /// ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "DegreesPerMinute":
                        return DegreesPerMinute;
                    case "FinalTemperature":
                        return FinalTemperature;
                    default:
                        throw new System.ArgumentException(string.Format("MercuryRampSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "DegreesPerMinute": DegreesPerMinute = value; break;
                    case "FinalTemperature": FinalTemperature = value; break;
                    default:
                        throw new System.ArgumentException(string.Format("MercuryRampSegment unknown parm:{0}", index));

                }
            }
        }

        /// <summary>
        /// The byte order is FinalTemperature then DegreesPerMinute, the reverse of the constructor
        /// and Parms order; swapping these two reads would exchange the values.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            FinalTemperature = reader.ReadSingle();
            DegreesPerMinute = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer,
            object context,
            EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, entityId);

            // Fields are written in the same order ReadFromBinary reads them, final temperature
            // first.
            writer.WriteField(entityId, OldSchoolFields.FinalTemperature, FinalTemperature);
            writer.WriteField(entityId, OldSchoolFields.DegreesPerMinute, DegreesPerMinute);

            return entityId;
        }

        /// <summary>
        /// The base text goes in parentheses ahead of the rate and target; a rate of 10 and a final
        /// temperature of 300 give "(base) Ramp 10 DegreesC/minute to 300 DegreesC", with each word
        /// taken from its resource.
        /// </summary>
        public override string ToString()
        {
            string s = base.ToString();
            return string.Format("({0}) {1} {2} {3}/{4} {5} {6} {7}", s, UserName, DegreesPerMinute, Resources.DegreesC, Resources.minute, Resources.to, FinalTemperature, Resources.DegreesC);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            MercuryRampSegment cs = o as MercuryRampSegment;
            CheckParameter.ForAsFailure(cs);

            DegreesPerMinute = cs.DegreesPerMinute;
            FinalTemperature = cs.FinalTemperature;
        }

        public override System.Object Clone()
        {
            MercuryRampSegment cs = new MercuryRampSegment();
            cs.CopyFrom(this);
            return cs;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Carries no payload: _length is 0, so Length equals the base size, and reading, writing,
    /// copying and the parameter members all come from the base class.
    /// </summary>
    public class MercuryDataMarkSegment : InstrumentItemSegment
    {
        #region Public Properties

        public override int Length
        {
            get { return base.Length + _length; }
        }

        #endregion Public Properties

        #region Private Constants

        private const int _length = 0;

        #endregion Private Constants

        #region Public Constructors

        public MercuryDataMarkSegment()  : base(InstrumentMercuryType.MercuryDataMarkSegment)
        {
            Name = "MercuryDataMarkSegment";
            UserName = Resources.MarkEnd;
        }

        #endregion Public Constructors

        #region Public Methods

        #region ICloneable Members

        /// <summary>
        /// Relies on the inherited CopyFrom, since this class adds no state.
        /// </summary>
        public override System.Object Clone()
        {
            MercuryDataMarkSegment cs = new MercuryDataMarkSegment();
            cs.CopyFrom(this);
            return cs;
        }

        #endregion ICloneable Members

        #endregion Public Methods
    }

    /// <summary>
    /// Payload is one float interval, which ToString follows with the SecondsPoint resource text.
    /// </summary>
    public class MercurySampleIntervalSegment : InstrumentItemSegment
    {
        #region Public Properties

        public override int Length
        {
            get { return base.Length + _length; }
        }

        public float Interval { get; set; }

        #endregion Public Properties

        #region Private Constants

        private const int _length = 4;

        #endregion Private Constants

        #region Public Constructors

        public MercurySampleIntervalSegment()  : base(InstrumentMercuryType.MercurySampleIntervalSegment)
        {
            Name = "MercurySampleIntervalSegment";
            UserName = Resources.SamplingInterval;
        }

        #endregion Public Constructors

        #region Public Methods

        public override List<string> Parms
        {
            get
            {
                return new List<string>()
                    {
                        "Interval",
                    };
            }
        }

        /// <summary>
        /// Errors for unknown names include the segment's Name, whereas the equilibrate, ramp and
        /// repeat segments write their class name into the message text.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                if (index == "Interval")
                {
                    return Interval;
                }
                else
                {
                    throw new System.ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
                }
            }
            set
            {
                if (index == "Interval") { Interval = value; return; }
                throw new System.ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The interval is the 4-byte float counted by _length.
            Interval = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer,
            object context,
            EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, entityId);

            writer.WriteField(entityId, OldSchoolFields.Interval, Interval);

            return entityId;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", UserName, Interval, Resources.SecondsPoint);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            MercurySampleIntervalSegment cs = o as MercurySampleIntervalSegment;
            CheckParameter.ForAsFailure(cs);

            Interval = cs.Interval;
        }

        public override System.Object Clone()
        {
            MercurySampleIntervalSegment cs = new MercurySampleIntervalSegment();
            cs.CopyFrom(this);
            return cs;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Holds an OnOffEnum that is carried as a 4-byte uint32 in the binary form.
    /// </summary>
    public class MercuryDataOnOffSegment : InstrumentItemSegment
    {
        #region Public Properties

        public override int Length
        {
            get { return base.Length + _length; }
        }

        public OnOffEnum OnOff { get; set; }

        #endregion Public Properties

        #region Private Constants

        private const int _length = 4;

        #endregion Private Constants

        #region Public Constructors

        public MercuryDataOnOffSegment()  : base(InstrumentMercuryType.MercuryDataOnOffSegment)
        {
            Name = "MercuryDataOnOffSegment";
            UserName = Resources.Data;
        }

        #endregion Public Constructors

        #region Public Methods

        public override List<string> Parms
        {
            get
            {
                return new List<string>()
                    {
                        "OnOff",
                    };
            }
        }

        /// <summary>
        /// The enum passes through the float indexer as its integer value; setting casts the float
        /// back, so 1.0f becomes (OnOffEnum)1 and any fraction is truncated toward zero.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                if (index == "OnOff")
                {
                    return (int)OnOff;
                }
                else
                {
                    throw new System.ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
                }
            }
            set
            {
                if (index == "OnOff") { OnOff = (OnOffEnum)value; return; }
                throw new System.ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The uint is not checked against the defined members; any value is kept exactly as
            // read.
            OnOff = (OnOffEnum)reader.ReadUInt32();
        }

        public override EntityId? Write(IWriter writer,
            object context,
            EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, entityId);

            // Stored as an enum field: the two types are passed along with the raw value converted
            // to uint.
            writer.WriteEnumField(entityId,
                OldSchoolFields.OnOff,
                typeof(OnOffEnum),
                typeof(OnOff),
                (uint)OnOff);

            return entityId;
        }

        public override string ToString()
        {
            // Any value other than OnOffEnum.On, including an undefined one, is displayed as OFF.
            return string.Format("{0} {1}", UserName, (OnOff == OnOffEnum.On ? Resources.ON : Resources.OFF));
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            MercuryDataOnOffSegment cs = o as MercuryDataOnOffSegment;
            CheckParameter.ForAsFailure(cs);

            OnOff = cs.OnOff;
        }

        public override System.Object Clone()
        {
            MercuryDataOnOffSegment cs = new MercuryDataOnOffSegment();
            cs.CopyFrom(this);
            return cs;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Holds a segment index and a repeat count, each a uint32 in the binary form, 8 bytes in all.
    /// </summary>
    public class MercuryRepeatSegment : InstrumentItemSegment
    {
        #region Public Properties

        public override int Length
        {
            get { return base.Length + _length; }
        }

        public uint RepeatIndex { get; set; }

        public uint Count { get; set; }

        #endregion Public Properties

        #region Private Constants

        private const int _length = 8;

        #endregion Private Constants

        #region Public Constructors

        public MercuryRepeatSegment()  : base(InstrumentMercuryType.MercuryRepeatSegment)
        {
            Name = "MercuryRepeatSegment";
            UserName = Resources.Repeat;
        }

        #endregion Public Constructors

        #region Public Methods

        public override List<string> Parms
        {
            get
            {
                return new List<string>()
                    {
                        "RepeatIndex",
                        "Count"
                    };
            }
        }

        /// <summary>
        /// Values cross the float indexer with conversions: reading turns a uint into a float,
        /// which is exact only up to 16777216, and setting casts the float back to uint and drops
        /// the fraction, so 3.9f stores 3.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "RepeatIndex":
                        return RepeatIndex;
                    case "Count":
                        return Count;
                    default:
                        throw new System.ArgumentException(string.Format("MercuryRepeatSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "RepeatIndex": RepeatIndex = (uint)value; break;
                    case "Count": Count = (uint)value; break;
                    default:
                        throw new System.ArgumentException(string.Format("MercuryRepeatSegment unknown parm:{0}", index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // RepeatIndex comes before Count, the same order Write uses.
            RepeatIndex = reader.ReadUInt32();
            Count = reader.ReadUInt32();
        }

        public override EntityId? Write(IWriter writer,
            object context,
            EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, entityId);

            writer.WriteField(entityId, OldSchoolFields.RepeatIndex, RepeatIndex);
            writer.WriteField(entityId, OldSchoolFields.CountUInt32, Count);

            return entityId;
        }

        public override string ToString()
        {
            // An index of 2 and a count of 5 give "Repeat Segment 2 5 times ", with each word from
            // its resource and a trailing space.
            return string.Format("{0} {1} {2} {3} {4} ", UserName, Resources.Segment, RepeatIndex, Count, Resources.times); 
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            MercuryRepeatSegment cs = o as MercuryRepeatSegment;
            CheckParameter.ForAsFailure(cs);

            RepeatIndex = cs.RepeatIndex;
            Count = cs.Count;
        }

        public override System.Object Clone()
        {
            MercuryRepeatSegment cs = new MercuryRepeatSegment();
            cs.CopyFrom(this);
            return cs;
        }

        #endregion Public Methods
    }
}
