/*
 * Models a blended-gas step segment defined by a percent step change, a dwell time and a final
 * percent, all floats. The values pass through the string indexer for generic editing,
 * ReadFromBinary for the legacy binary layout, Write for the field-based writer, and
 * CopyFrom/Clone for duplication. Each path handles the base segment first and then the three
 * values in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryBlendedStepSegment : InstrumentItemSegment
    {
        private const int _length = 4 * 3;
        /// <summary>
        /// Adds 12 bytes to the base size, one 4-byte Single for each of the three values
        /// ReadFromBinary reads.
        /// </summary>
        public override int Length
        {
            get { return base.Length + _length; }
        }

        public float PercentStepChange { get; set; }
        public float DwellTime { get; set; }
        public float FinalPercent { get; set; }
        /// <summary>
        /// Builds a new list on each call, and its names match the indexer keys one for one.
        /// </summary>
        public override List<string> Parms
        {
            get { return new List<string>(new string[] { "PercentStepChange", "DwellTime", "FinalPercent" }); }
        }

        /// <summary>
        /// Passes floats straight through with no range checks; a name not in Parms throws
        /// ArgumentException naming the segment and the bad key.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "PercentStepChange":
                        return PercentStepChange;
                    case "DwellTime":
                        return DwellTime;
                    case "FinalPercent":
                        return FinalPercent;
                    default:
                        throw new ArgumentException(string.Format("MercuryBlendedStepSegment unknown parm:{0}", index));
                }

            }
            set
            {
                switch (index)
                {
                    case "PercentStepChange":
                        PercentStepChange = value;
                        break;
                    case "DwellTime":
                        DwellTime = value;
                        break;
                    case "FinalPercent":
                        FinalPercent = value;
                        break;
                    default:
                        throw new ArgumentException(string.Format("MercuryBlendedStepSegment unknown parm:{0}", index));
                }
            }
        }

        public MercuryBlendedStepSegment()
            : base(50528290)
        {
            Name = "MercuryBlendedStepSegment";
            UserName = Resources.BlendedGasStep;
        }

        /// <summary>
        /// Order matters: base fields, then step change, dwell time and final percent. Because all
        /// three are Singles, reading them in another order would swap values silently.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            PercentStepChange = reader.ReadSingle();
            DwellTime = reader.ReadSingle();
            FinalPercent = reader.ReadSingle();
        }

        /// <param name="writer">The writer.</param>
        /// <param name="context">
        /// a state object to have access to (needed in some cases)
        /// </param>
        /// <param name="entityIdToUse">
        /// Null if you want the method to determine the next id.
        /// Non-null if you want specific control (only for use by the class itself, or things overriding this method).
        /// </param>
        /// <param name="elementKeyword">
        /// null if should use default, otherwise uses this keyword.
        /// null always allowed (results in default keyword being used).
        /// Non-null only allowed from derived classes.
        /// </param>
        /// <returns>Entity ID we used to write the object.</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The same entity id goes to base.Write and to each field below, which keeps the base
            // values and the step values on one entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, entityId);

            writer.WriteField(entityId, Fields.PercentStepChange, PercentStepChange);
            writer.WriteField(entityId, Fields.DwellTime, DwellTime);
            writer.WriteField(entityId, Fields.FinalPercentage, FinalPercent);

            return entityId;
        }

        public override string ToString()
        {
            // Nine placeholders are joined by spaces. For example, step 5, dwell 2 and final 50
            // yield the Step and ChannelB texts, then "5", For, "2", min, to, "50" and a separate
            // "%".
            return String.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
                                 Resources.Step,
                                 Resources.ChannelB,
                                 PercentStepChange,
                                 Resources.For,
                                 DwellTime,
                                 Resources.min,
                                 Resources.to,
                                 FinalPercent,
                                 "%");
        }

        public override void CopyFrom(object o)
        {
            // Copies the inherited state first, then checks o through CheckParameter and casts it
            // before the three values are taken.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryBlendedStepSegment src = o as MercuryBlendedStepSegment;
            CheckParameter.ForAsFailure(src);
            PercentStepChange = src.PercentStepChange;
            DwellTime = src.DwellTime;
            FinalPercent = src.FinalPercent;
        }

        public override object Clone()
        {
            // Uses the default constructor so the code and names are set, then copies the base
            // state and the three values through CopyFrom.
            MercuryBlendedStepSegment clone = new MercuryBlendedStepSegment();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
