/*
 * Represents a camera segment holding two capture intervals, a slow one and a fast one, as signed
 * ints stored on the wire as 32-bit unsigned values. ReadFromBinary reads them after the base
 * fields, and Write emits them after base.Write under the same entity id. The string indexer
 * exposes both intervals as floats, and ToString builds a readable line from resource labels.
 * Clone creates a new segment and routes through CopyFrom, which copies the base first and then
 * both intervals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.General;
using Keyword = Immutable2.Keyword;
using TATargetFormatFlags = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryCameraDynamicSegment : InstrumentItemSegment
    {
        #region Data Members
        /// <summary>
        /// Two 4-byte intervals follow the base fields, matching the two ReadUInt32 calls in
        /// ReadFromBinary.
        /// </summary>
        private const int _length = 8;
        #endregion Data Members

        #region public properties

        public override int Length
        {
            get
            {
                return base.Length + _length;

            }
        }
        public int SlowCaptureInterval { get; set; }
        public int FastCaptureInterval { get; set; }
        /// <summary>
        /// A new list is built on each call; its names match the two cases in the indexer.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                var retVal = new List<string>
                             {
                                 "SlowCaptureInterval",
                                 "FastCaptureInterval",
                             };

                return retVal;
            }
        }

        /// <summary>
        /// Setting truncates the float toward zero, so 12.8f stores 12. Getting converts the int to
        /// float, which is exact only up to 16777216 in magnitude.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "SlowCaptureInterval":
                        return SlowCaptureInterval;
                    case "FastCaptureInterval":
                        return FastCaptureInterval;
                    default:
                        throw new ArgumentException($"MercuryCameraDynamicSegment unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "SlowCaptureInterval":
                        SlowCaptureInterval = (int)value;
                        break;
                    case "FastCaptureInterval":
                        FastCaptureInterval = (int)value;
                        break;
                    default:
                        throw new ArgumentException($"MercuryCameraDynamicSegment unknown parm:{index}");
                }
            }
        }
        #endregion public properties

        #region Constructors

        /// <summary>
        /// The base receives the numeric segment identifier, and UserName comes from the resources,
        /// which ToString also prints.
        /// </summary>
        public MercuryCameraDynamicSegment() :base (196649u)
        {
            Name = nameof(MercuryCameraDynamicSegment);
            UserName = Resources.CameraDynamicImage;
        }

        #endregion Constructors

        #region Methods


        /// <summary>
        /// Base fields are read first, so the reader is positioned at the slow interval when this
        /// override's own reads start.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Each interval is read as uint and cast to int. This pairs with the (uint) casts in
            // Write, so the same 32 bits come back.
            SlowCaptureInterval = (int)reader.ReadUInt32();
            FastCaptureInterval = (int)reader.ReadUInt32();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Uses entityIdToUse if one is given, otherwise the next id from the writer. That id
            // is shared with base.Write so all fields land on one entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, id);

            // The slow interval is written before the fast one, both tagged for the Tri and
            // SabineBin formats.
            writer.WriteField(id, Fields.SlowCaptureInterval, (uint)SlowCaptureInterval, TATargetFormatFlags.Tri | TATargetFormatFlags.SabineBin);
            writer.WriteField(id, Fields.FastCaptureInterval, (uint)FastCaptureInterval, TATargetFormatFlags.Tri | TATargetFormatFlags.SabineBin);


            return id;
        }

        public override string ToString()
        {
            // SlowCaptureInterval 60 and FastCaptureInterval 5 produce UserName, the slow label,
            // 60, the per-image unit, the fast label, 5 and the unit again.
            return $"{UserName} {Resources.SlowImageCapture} {SlowCaptureInterval} {Resources.secperimage} {Resources.FastImageCaptureInterval} {FastCaptureInterval} {Resources.secperimage}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // base.CopyFrom has run by now. The as cast below gives null for a different type, and
            // ForAsFailure checks it.
            CheckParameter.ForNull(o, nameof(o));

            MercuryCameraDynamicSegment rhs = o as MercuryCameraDynamicSegment;
            CheckParameter.ForAsFailure(rhs, nameof(o));

            SlowCaptureInterval = rhs.SlowCaptureInterval;
            FastCaptureInterval = rhs.FastCaptureInterval;
        }

        public override object Clone()
        {
            // Built through the parameterless constructor so the identifier and names are set,
            // then filled by CopyFrom with both intervals.
            MercuryCameraDynamicSegment newSegment = new MercuryCameraDynamicSegment();
            newSegment.CopyFrom(this);
            return newSegment;
        }


        #endregion Methods
    }
}
