/*
 * Models an equilibrate segment that carries one float, a target temperature, on top of whatever
 * the base segment holds. The value can come from a binary stream (ReadFromBinary), from another
 * segment (CopyFrom or Clone), or by name through the indexer, whose only accepted name is the one
 * Parms lists. It goes out through Write to a field-based writer and through ToString for display.
 * Each override calls its base version first, so base state is handled before this class's own
 * float.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Immutable2;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.Segments
{
    public class DSCCmdFEPEquilibrateSegment : InstrumentItemSegment
    {
        // This is the length of all the variables in this class, ex. integers, doubles, bools, etc.
        private const int _length = 0x04;   // Just a float in this class
        // This is the length of the base, namely the classId and version and may also include the base Item class
        public override int Length => base.Length + _length;

        #region Properties
        /// <summary>
        /// Stored as a 4-byte float, which is exactly what _length counts.
        /// </summary>
        public float EquilibrateTemperature { get; set; }

        #endregion

        /// <summary>
        /// The value passed to the base differs for each segment class in this folder, from
        /// 0x01030000 to 0x01030007.
        /// </summary>
        public DSCCmdFEPEquilibrateSegment() : base(0x01030001)
        {
            Name = nameof(DSCCmdFEPEquilibrateSegment);
            UserName = Resources.Equilibrate;
        }

        #region InstrumentItemBase overrides

        /// <summary>
        /// A new list is built on every get, so a caller that edits it cannot change the names the
        /// indexer accepts.
        /// </summary>
        public override List<string> Parms => new List<string> { "EquilibrateTemperature" };

        /// <summary>
        /// Name matching is exact and case-sensitive. A null, empty or differently cased name makes
        /// both get and set throw ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                if ("EquilibrateTemperature" == index)
                {
                    return EquilibrateTemperature;
                }

                throw new ArgumentException(string.Format("DSCCmdFEPEquilibrateSegment unknown parm:{0}", index));
            }

            set
            {
                if ("EquilibrateTemperature" == index)
                {
                    EquilibrateTemperature = value;
                }
                else
                {
                    throw new ArgumentException(string.Format("DSCCmdFEPEquilibrateSegment unknown parm:{0}", index));
                }
            }
        }


        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // This read has to come after the base read, because the stream holds the base data
            // first. ReadSingle consumes the 4 bytes counted by _length.
            EquilibrateTemperature = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id is fetched before the base write and handed to it, so the base fields and the
            // temperature share one entity. That id is returned.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write(writer, context, id);

            writer.WriteField(id, Fields.EquilibrateTemperature, EquilibrateTemperature, TargetFormatFlags.All);

            return id;
        }

        /// <summary>
        /// Joins UserName, the value in current-culture float formatting, and the degree unit with
        /// single spaces. For example, 10.5f shows as 10.5.
        /// </summary>
        public override string ToString()
        {
            // Equilibrate to 10°C
            return string.Format("{0} {1} {2}", UserName, EquilibrateTemperature, Resources.DegreesC);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // If o is a different type, `as` yields null, and the next check guards that case
            // before the field is read.
            DSCCmdFEPEquilibrateSegment equilibrate = o as DSCCmdFEPEquilibrateSegment;
            CheckParameter.ForAsFailure(equilibrate);
            EquilibrateTemperature = equilibrate.EquilibrateTemperature;
        }

        public override object Clone()
        {
            DSCCmdFEPEquilibrateSegment dscCmdFEPEquilibrateSegment = new DSCCmdFEPEquilibrateSegment();
            dscCmdFEPEquilibrateSegment.CopyFrom(this);
            return dscCmdFEPEquilibrateSegment;
        }
        #endregion
    }
}
