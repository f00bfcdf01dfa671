/*
 * Holds a camera on/off flag and an integer frame rate on top of InstrumentItemSegment, exposing
 * both through a string-keyed float indexer and moving them through binary reading, entity
 * writing, display text and copying. Writing is the one uneven path. TurnOn is split by target
 * format: the default legacy format gets a plain 1 or 0, and any other targets get a typed field.
 * FrameRate is written once for all current targets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryCameraSegment : InstrumentItemSegment
    {
        private const int _length = 8; // bool(4) + int(4)
        /// <summary>
        /// Base size plus two 4-byte integers, TurnOn then FrameRate, in the order ReadFromBinary
        /// reads them.
        /// </summary>
        public override int Length => base.Length + _length;
        public bool TurnOn { get; set; }
        public int FrameRate { get; set; }


        public MercuryCameraSegment()
            : base(0x0003001D)
        {
            Name = "MercuryCameraSegment";
            UserName = Resources.Camera;
        }

        public override List<string> Parms => new List<string> { "TurnOn", "FrameRate" };

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "TurnOn":
                        return TurnOn ? 1 : 0;

                    case "FrameRate":
                        return FrameRate;

                    default:
                        throw new ArgumentException($"MercuryCameraSegment unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "TurnOn":
                        // Only exactly 1f turns the camera on; 0.5f and 2f both store false.
                        TurnOn = (value == 1f);
                        break;

                    case "FrameRate":
                        // Truncated toward zero, so 29.9f stores 29.
                        FrameRate = (int)value;
                        break;

                    default:
                        throw new ArgumentException($"MercuryCameraSegment unknown parm:{index}");
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Any stored integer other than 1 reads as off, so 2 gives false.
            TurnOn = reader.ReadInt32() == 1;
            FrameRate = reader.ReadInt32();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // assing the instrumentItemSegment entityId and write it
            EntityId memberEntityId = writer.GetNextEntityId(entityIdToUse);
            // Write the instrument segment first
            base.Write(writer, context, memberEntityId);

            bool tempTurnOn = TurnOn;
            int tempFrameRate = FrameRate;

            // The set of formats this write goes to; the legacy bits and the remaining targets are
            // handled separately below.
            TargetFormatFlags formats = writer.CurrentTargetFormatFlags;

            // Default legacy file format is our only target, so save out legacy only
            if ((formats & TargetFormatFlags.DefaultLegacyTargetFormat) == TargetFormatFlags.DefaultLegacyTargetFormat)
            {
                // Write out the value as a single legacy format value rather than 
                // as strongly typed V2 values.
                writer.WriteLegacyFormatOnly(tempTurnOn ? 1 : 0);
            }
            // Handle all other versions (.tri, .tsv,...)
            TargetFormatFlags remainingTargets = formats & ~TargetFormatFlags.DefaultLegacyTargetFormat;
            // With only the legacy flags set, this is None and the typed TurnOn field is skipped,
            // leaving the legacy 1 or 0 as its only output.
            if (remainingTargets != TargetFormatFlags.None)
            {
                // Limits the typed TurnOn write to the non-legacy targets; the scope ends at the
                // closing brace, before FrameRate is written.
                using (writer.BeginTargetFormatRestrictionScope(remainingTargets))
                {
                    writer.WriteField(memberEntityId, Fields.TurnOn, tempTurnOn);
                }
            }
            // Outside the restriction scope, so it goes to every current target, legacy included.
            writer.WriteField(memberEntityId, Fields.FrameRate, tempFrameRate);
            return memberEntityId;
        }

        public override string ToString()
        {
            string baseString = base.ToString();
            // Formatted with the current culture: the base text in parentheses, then UserName, the
            // ON or OFF text, and the frame rate between its two labels.
            return string.Format(CultureInfo.CurrentCulture,
                                    "({0}) {1} {2} {3} {4} {5}",
                                    baseString,
                                    UserName,
                                    TurnOn ? Resources.ON : Resources.OFF,
                                    Resources.FrameRate,
                                    FrameRate,
                                    Resources.FramesPerMinute);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryCameraSegment from = o as MercuryCameraSegment;
            // Base state is copied first; the source must then be non-null and of this type before
            // both fields are taken.
            CheckParameter.ForAsFailure(from);
            TurnOn = from.TurnOn;
            FrameRate = from.FrameRate;
        }

        public override object Clone()
        {
            MercuryCameraSegment newSegment = new MercuryCameraSegment();
            newSegment.CopyFrom(this);
            return newSegment;
        }

    }


}
