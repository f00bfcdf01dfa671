/*
 * Holds the parameters of one equilibrate step (a gas line number, a flow, a target temperature
 * and a target pressure) after the fields kept by InstrumentItemSegment. ReadFromBinary fills the
 * four values from the binary record after the base part. Write emits them as fields of the same
 * entity the base writes to. The string indexer lets generic code get and set them by the names
 * that Parms lists. Clone makes a default instance and fills it through CopyFrom, so both ways of
 * copying bring over the same values.
 */
#region Using directives

using System;
using Immutable2;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using FastSerialization = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using EntityId = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId;
using Csf = CalroVex.Common.LegacyTriFileFormat.Fields;

#endregion     

namespace CalroVex.InstrumentGartanorTypesTga.Segments
{
	public class JalraRixEquilibrateTPSegment : InstrumentItemSegment
	{
        #region Constructors
        public JalraRixEquilibrateTPSegment() : base(0x0003_0032)
		{
            Name = "JalraRixEquilibrateTPSegment";
            UserName = ThermalResources.Properties.Resources.Equilibrate;
		}
		#endregion

		#region Parms

		/// <summary>
		/// A new list is built on every get, so a caller that edits it changes nothing here; its
		/// names must stay in step with the indexer cases below.
		/// </summary>
		public override List<string> Parms
		{
			get
			{
                return new List<string>{ "GasLine", "Flow", "EquilibrateTemperature", "EquilibratePressure" };
			}
		}

        /// <summary>
        /// Byte count of this class's own part of the record: GasLine as a 4-byte uint plus three
        /// 4-byte floats, 4 + 3 × 4 = 16, which is exactly what ReadFromBinary consumes after the
        /// base.
        /// </summary>
        const int _length = 16;

        public override int Length
        {
            get { return base.Length + _length; }
        }

        /// <summary>
        /// Only the four names in Parms are matched, exactly and case-sensitively; any other name
        /// throws ArgumentException on both get and set.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch( index )
                {
                    case "GasLine": return GasLine;
                    case "Flow": return Flow;
                    case "EquilibrateTemperature": return EquilibrateTemperature;
                    case "EquilibratePressure": return EquilibratePressure;               
                    default: throw new ArgumentException(string.Format("JalraRixEquilibrateTPSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch( index )
                {
                    // The float is converted to uint, so a fractional part is cut off: setting 2.7
                    // stores 2, and reading it back gives 2.
                    case "GasLine": GasLine = (uint)value; break;
                    case "Flow": Flow = value; break;
                    case "EquilibrateTemperature": EquilibrateTemperature = value; break;
                    case "EquilibratePressure": EquilibratePressure = value; break;
                    default: throw new ArgumentException(string.Format("JalraRixEquilibrateTPSegment unknown parm:{0}", index));
                }
            }
        }

        #endregion

		#region Fields
        public uint GasLine { get; set; }

        public float Flow { get; set; }

        public float EquilibrateTemperature { get; set; }

        public float EquilibratePressure { get; set; }
		#endregion

		#region Methods


        /// <summary>
        /// The base part is read first, then uint, float, float, float in this fixed order;
        /// swapping any two reads would shift every later value. instrumentVersion is only passed
        /// on to the base.
        /// </summary>
        public override void ReadFromBinary( BinaryReader reader, int instrumentVersion )
		{
            base.ReadFromBinary(reader, instrumentVersion);
            GasLine = reader.ReadUInt32();
            Flow = reader.ReadSingle();
            EquilibrateTemperature = reader.ReadSingle();
            EquilibratePressure = reader.ReadSingle();
		}

        public override EntityId? Write( FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
            // One id is obtained here, with entityIdToUse passed to the writer, and handed to the
            // base, so the base fields and the four fields below are written under the same
            // entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write( writer, context, id );

            // Every field is flagged for both the binary and the XML version 6 targets.
            writer.WriteField(id, Csf.GasLine, GasLine, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.FlowRateSingle, Flow, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.EquilibrateTemperature, EquilibrateTemperature, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.EquilibratePressure, EquilibratePressure, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
		    return id;
		}

        public override string ToString()
		{
            // The degrees text follows the temperature; the pressure is printed last, with no unit
            // after it.
            return string.Format ("{0} {1} {2} {3} {4} {5}"
                , UserName
                , GasLine
                , Flow
                , EquilibrateTemperature
                , ThermalResources.Properties.Resources.DegreesC
                , EquilibratePressure
                );
		}

		#endregion

		#region ICloneable Members

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

            // The as cast yields null when o is a different type; that result goes to
            // CheckParameter.ForAsFailure before any field is read from it.
            var source = o as JalraRixEquilibrateTPSegment;
            CheckParameter.ForAsFailure(source);
            GasLine = source.GasLine;
            Flow = source.Flow;
            EquilibrateTemperature = source.EquilibrateTemperature;
            EquilibratePressure = source.EquilibratePressure;

		}

		public override object Clone()
		{
            // The default constructor sets Name and UserName; CopyFrom then brings over the base
            // state and the four values.
            var clone = new JalraRixEquilibrateTPSegment();
			clone.CopyFrom( this );
			return clone;
		}

		#endregion
	}
}
