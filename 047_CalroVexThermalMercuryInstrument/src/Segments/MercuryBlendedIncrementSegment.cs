/*
 * Represents one method segment that adds a single float percentage to the fields
 * InstrumentItemSegment already handles. The segment is filled either from the binary stream
 * through ReadFromBinary or by name through the string indexer. Write saves it after the base
 * fields under one shared entity id, and Clone duplicates it through CopyFrom. In reading, writing
 * and copying, the base logic runs before this segment's own field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using Keyword = Immutable2.Keyword;
using TATargetFormatFlags = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryBlendedIncrementSegment : InstrumentItemSegment
    {
        #region Data Members
        /// <summary>
        /// Byte count of this segment's own payload. The single float that ReadSingle consumes
        /// takes 4 bytes, so Length matches ReadFromBinary only while the two change together.
        /// </summary>
        private const int _length = 4;
        #endregion Data Members

        #region public properties

        public override int Length
        {
            get
            {
                return base.Length + _length;

            }
        }
        public float IncrementPercent { get; set; }
        /// <summary>
        /// A new list is built on every call, so a caller can change it without affecting others.
        /// Each name in it is one the indexer accepts, and any other name makes the indexer throw
        /// ArgumentException.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                var retVal = new List<string>
                             {
                                 "IncrementPercent",
                             };

                return retVal;
            }
        }

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "IncrementPercent":
                        return IncrementPercent;
                    default:
                        throw new ArgumentException($"MercuryBlendedStepSegment unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "IncrementPercent":
                        IncrementPercent = value;
                        break;
                    default:
                        throw new ArgumentException($"MercuryBlendedStepSegment unknown parm:{index}");
                }
            }
        }
        #endregion public properties

        #region Constructors

        /// <summary>
        /// The base receives the numeric segment identifier. Name stays the fixed class name, while
        /// UserName comes from the localized resources.
        /// </summary>
        public MercuryBlendedIncrementSegment() : base(50528291u)
        {
            Name = nameof(MercuryBlendedIncrementSegment);
            UserName = Resources.BlendedGasIncrement;

        }
        #endregion Constructors

        #region Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // This runs after base.ReadFromBinary, so the reader already sits past the base fields
            // and the percentage is the next 4 bytes.
            IncrementPercent = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when one is given, otherwise a new id from the writer. The same
            // id goes to base.Write, so the base fields and this field land on one entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, id);

            // The percentage is tagged for both the Tri and SabineBin target formats.
            writer.WriteField(id, Fields.IncrementPercentage, IncrementPercent, TATargetFormatFlags.Tri | TATargetFormatFlags.SabineBin);
            return id;
        }

        public override string ToString()
        {
            // With IncrementPercent 12.5, this yields the Increment and ChannelB resource texts
            // followed by 12.5 %, formatted with the current culture.
            return $"{Resources.Increment} {Resources.ChannelB} {IncrementPercent} {"%"}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // base.CopyFrom has already received o at this point. The as cast below yields null
            // when o is another segment type, and ForAsFailure checks that result.
            CheckParameter.ForNull(o, nameof(o));

            MercuryBlendedIncrementSegment rhs = o as MercuryBlendedIncrementSegment;
            CheckParameter.ForAsFailure(rhs, nameof(o));

            IncrementPercent = rhs.IncrementPercent;
        }

        public override object Clone()
        {
            // The parameterless constructor sets the identifier and names, then CopyFrom
            // overwrites the values. The fields are value types, so the clone shares no state with
            // this instance.
            MercuryBlendedIncrementSegment newSegment = new MercuryBlendedIncrementSegment();
            newSegment.CopyFrom(this);
            return newSegment;
        }


        #endregion Methods

    }

}
