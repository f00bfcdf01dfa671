/*
 * Models an isothermal segment, which holds one float duration that ToString labels in minutes, on
 * top of the base segment. The float is read from a binary stream after the base fields and
 * written to the field writer after the base fields, always under one shared entity id. Callers
 * can also reach the float by name through the indexer, using the single entry in Parms. CopyFrom
 * and Clone duplicate it along with the base state.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.Segments
{
    public class DSCCmdFEPIsothermalSegment : InstrumentItemSegment
    {
        // Length = sum of all variable lengths (4)
        private const int _length = 0x04;
        /// <summary>
        /// The base size plus 4 bytes for IsothermTime.
        /// </summary>
        public override int Length => base.Length + _length;

        // Properties
        public float IsothermTime { get; set; }

        // Parms
        public override List<string> Parms => new List<string> { "IsothermTime" };

        /// <summary>
        /// The only name accepted is IsothermTime. Any other string, null included, throws
        /// ArgumentException whether getting or setting.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                if ("IsothermTime" == index)
                {
                    return IsothermTime;
                }
                throw new ArgumentException(string.Format("DSCCmdFEPIsothermalSegment unknown parm:{0}", index));
            }
            set
            {
                if ("IsothermTime" == index)
                {
                    IsothermTime = value;
                }
                else
                {
                    throw new ArgumentException(string.Format("DSCCmdFEPIsothermalSegment unknown parm:{0}", index));
                }
            }
        }

        /// <summary>
        /// Passes 0x01030000 to the base constructor, which is the lowest of the values used by the
        /// segment classes in this folder.
        /// </summary>
        public DSCCmdFEPIsothermalSegment() : base(0x01030000)
        {
            Name = nameof(DSCCmdFEPIsothermalSegment);
            UserName = Resources.Isothermal;
        }

        #region InstrumentItemBase overrides
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Reads 4 bytes as a float. This must come after the base read, because the base data
            // comes first in the stream.
            IsothermTime = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id is fetched once and shared by the base write and the field write. The caller
            // gets that same id back.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, id);

            writer.WriteField(id, Fields.IsothermTime, IsothermTime, TargetFormatFlags.All);

            return id;
        }

        /// <summary>
        /// Unlike the temperature segments, this one appends a minutes unit. A time of 2.5f shows
        /// as 2.5 followed by that unit.
        /// </summary>
        public override string ToString()
        {
            // Isothermal 10.00 minutes
            return string.Format("{0} {1} {2}", UserName, IsothermTime, Resources.minutes);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // `as` returns null when o is some other segment type, and the following check handles
            // that before the time is copied.
            DSCCmdFEPIsothermalSegment isothermalSegment = o as DSCCmdFEPIsothermalSegment;
            CheckParameter.ForAsFailure(isothermalSegment);

            IsothermTime = isothermalSegment.IsothermTime;
        }

        public override object Clone()
        {
            // Clone relies on CopyFrom for both the base state and IsothermTime.
            DSCCmdFEPIsothermalSegment dscCmdFEPIsothermalSegment = new DSCCmdFEPIsothermalSegment();
            dscCmdFEPIsothermalSegment.CopyFrom(this);
            return dscCmdFEPIsothermalSegment;
        }
        #endregion
    }
}
