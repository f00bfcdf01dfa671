/*
 * Models a jump segment holding one float target temperature, layered on the base segment. The
 * float is read from a binary stream after the base data, written as a field of the entity the
 * base writes, and exposed by name through the indexer under the one name in Parms. CopyFrom and
 * Clone carry it over along with the base state, and ToString shows it with a degree unit.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.Segments
{
    public class DSCCmdFEPJumpSegment : InstrumentItemSegment
    {
        /// <summary>
        /// The single 4-byte float, JumpTemperature, that Length adds to the base size.
        /// </summary>
        private const int _length = 0x04;

        public override int Length => base.Length + _length;

        public float JumpTemperature { get; set; }

        /// <summary>
        /// Passes 0x01030004 to the base constructor, a value no other segment class in this folder
        /// uses.
        /// </summary>
        public DSCCmdFEPJumpSegment()
            : base(0x01030004)
        {
            Name = nameof(DSCCmdFEPJumpSegment);
            UserName = Resources.Jump;
        }

        public override List<string> Parms => new List<string>
        {
            "JumpTemperature"
        };

        /// <summary>
        /// A name other than JumpTemperature throws ArgumentException. The match is exact and
        /// case-sensitive, and null is rejected too.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                if (index == "JumpTemperature")
                {
                    return JumpTemperature;
                }
                else
                {
                    throw new ArgumentException(string.Format("DSCCmdFEPJumpSegment unknown parm:{0}", index));
                }
            }

            set
            {
                if (index == "JumpTemperature")
                {
                    JumpTemperature = value;
                }
                else
                {
                    throw new ArgumentException(string.Format("DSCCmdFEPJumpSegment unknown parm:{0}", index));
                }
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The stream holds the base data first, so this 4-byte read only lines up after the
            // base read.
            JumpTemperature = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id goes to base.Write and WriteField alike, so both write to one entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, id);

            writer.WriteField(id, Fields.JumpTemperature, JumpTemperature, TargetFormatFlags.All);

            return id;
        }

        public override string ToString()
        {
            // The interpolated string formats the float in the current culture. For example, 150f
            // gives UserName, 150 and the degree unit, separated by spaces.
            return $"{UserName} {JumpTemperature} {Resources.DegreesC}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // If o is not a jump segment, `as` gives null, and the next line checks for that
            // before JumpTemperature is read.
            var jumpSegment = o as DSCCmdFEPJumpSegment;
            CheckParameter.ForAsFailure(jumpSegment);

            JumpTemperature = jumpSegment.JumpTemperature;
        }

        public override object Clone()
        {
            // The fresh instance gets its base state and temperature from CopyFrom, so it matches
            // this segment.
            DSCCmdFEPJumpSegment dscCmdFEPJumpSegment = new DSCCmdFEPJumpSegment();
            dscCmdFEPJumpSegment.CopyFrom(this);
            return dscCmdFEPJumpSegment;
        }
    }
}
