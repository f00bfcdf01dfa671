/*
 * Models a step segment with three floats: the size of each step, the dwell time per step and the
 * final temperature. ToString labels these in degrees, minutes and degrees. The same field order
 * is kept everywhere: StepSize, DwellTime, FinalTemperature in Parms, the binary read, the field
 * writes and CopyFrom. Each override defers to its base version first, so base data comes ahead of
 * these floats in the stream and in the written entity. The indexer reads or sets any of the three
 * by exact name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Immutable2;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.Segments
{
    public class DSCCmdFEPStepSegment : InstrumentItemSegment
    {
        // This is the length of all the variables in this class, ex. doubles, bools, etc.
        private const int _length = 0x0C;

        // This is the length of the base, namely the classId and version and may also include the base Item class
        public override int Length => base.Length + _length;

        #region Properties
        /// <summary>
        /// StepSize comes first in the stream, then DwellTime, then FinalTemperature.
        /// </summary>
        public float StepSize { get; set; }
        public float DwellTime { get; set; }
        public float FinalTemperature { get; set; }

        #endregion

        /// <summary>
        /// Passes 0x01030006 to the base constructor. Name and UserName are filled in after the
        /// base constructor has run.
        /// </summary>
        public DSCCmdFEPStepSegment() : base(0x01030006)
        {
            Name = nameof(DSCCmdFEPStepSegment);
            UserName = Resources.Step;
        }

        #region InstrumentItemBase overrides
        /// <summary>
        /// The indexer accepts the same three names as this list, in the same order.
        /// </summary>
        public override List<string> Parms => new List<string>{"StepSize", "DwellTime", "FinalTemperature"};

        /// <summary>
        /// The switch compares names exactly and is case-sensitive. Null or any unlisted name falls
        /// to default and throws ArgumentException.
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
                        throw new ArgumentException(string.Format("DSCCmdFEPStepSegment unknown parm:{0}", index));
                }
            }
            // A set changes only the named property. The other two keep their current values.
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
                        throw new ArgumentException(string.Format("DSCCmdFEPStepSegment unknown parm:{0}", index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The three reads must follow the stream layout. Reordering them would silently mix up
            // the values, because all three are floats of the same size.
            StepSize = reader.ReadSingle();
            DwellTime = reader.ReadSingle();
            FinalTemperature = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The base write and all three field writes share this one id, so they form a single
            // entity. The id is returned.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, id);

            writer.WriteField(id, Fields.StepSize, StepSize, TargetFormatFlags.All);
            writer.WriteField(id, Fields.DwellTime, DwellTime, TargetFormatFlags.All);
            writer.WriteField(id, Fields.FinalTemperature, FinalTemperature, TargetFormatFlags.All);

            return id;
        }

        /// <summary>
        /// The nine placeholders line up one-to-one with the nine arguments. With 5f, 10f and 100f,
        /// the result is UserName, 5, degrees, For, 10, minutes, to, 100 and degrees, separated by
        /// spaces.
        /// </summary>
        public override string ToString()
        {
            // Step 5.0°c For 10 minutes to 100°C
            return string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
                UserName, StepSize, Resources.DegreesC, Resources.For, DwellTime, Resources.minutes, Resources.to, FinalTemperature, Resources.DegreesC);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // If o is not a step segment, `as` yields null, and the next check guards that case
            // before the three values are copied.
            DSCCmdFEPStepSegment step = o as DSCCmdFEPStepSegment;
            CheckParameter.ForAsFailure(step);
            StepSize = step.StepSize;
            DwellTime = step.DwellTime;
            FinalTemperature = step.FinalTemperature;
        }

        public override object Clone()
        {
            // Clone depends on CopyFrom copying all three floats as well as the base state.
            DSCCmdFEPStepSegment dscCmdFEPStepSegment = new DSCCmdFEPStepSegment();
            dscCmdFEPStepSegment.CopyFrom(this);
            return dscCmdFEPStepSegment;
        }
        #endregion
    }
}
