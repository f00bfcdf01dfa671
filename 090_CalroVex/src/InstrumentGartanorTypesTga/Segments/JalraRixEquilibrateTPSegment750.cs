/*
 * Holds an equilibrate step that carries only a target temperature and a target pressure, the
 * two-value counterpart of JalraRixEquilibrateTPSegment with no gas line or flow. ReadFromBinary
 * reads the two floats after the base record, Write emits them on the entity the base uses, and
 * the name indexer gives generic access through the names in Parms. Clone builds a fresh instance
 * and fills it through CopyFrom.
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
	public class JalraRixEquilibrateTPSegment750 : InstrumentItemSegment
	{
        #region Constructors
		public JalraRixEquilibrateTPSegment750() : base( 0x00030050 )
		{
            Name = "JalraRixEquilibrateTPSegment750";
            UserName = ThermalResources.Properties.Resources.Equilibrate;
		}
		#endregion

		#region Parms

		/// <summary>
		/// Only these two names are accepted by the indexer; a fresh list is made on each call.
		/// </summary>
		public override List<string> Parms
		{
			get
			{
                return new List<string>{ "EquilibrateTemperature", "EquilibratePressure" };
			}
		}

        /// <summary>
        /// Two 4-byte floats, 2 × 4 = 8 bytes beyond the base part, equal to what ReadFromBinary
        /// consumes.
        /// </summary>
        const int _length = 8;

        public override int Length
        {
            get { return base.Length + _length; }
        }

        /// <summary>
        /// in degree C. Gas Line pressure, in bar
        /// </summary>
        public override float this[string index]
        {
            get
            {
                // Names are matched exactly, so "GasLine" or "Flow", which the other equilibrate
                // segment accepts, throw ArgumentException here.
                switch( index )
                {
                    case "EquilibrateTemperature": return EquilibrateTemperature;
                    case "EquilibratePressure": return EquilibratePressure;               
                    default: throw new ArgumentException(string.Format("JalraRixEquilibrateTPSegment unknown parm:{0}", index));
                }
            }
            set
            {
                switch( index )
                {
                    case "EquilibrateTemperature": EquilibrateTemperature = value; break;
                    case "EquilibratePressure": EquilibratePressure = value; break;
                    default: throw new ArgumentException(string.Format("JalraRixEquilibrateTPSegment unknown parm:{0}", index));
                }
            }
        }

        #endregion

		#region Fields

        public float EquilibrateTemperature { get; set; }

        public float EquilibratePressure { get; set; }

		#endregion

		#region Methods


        /// <summary>
        /// Base part first, then the temperature, then the pressure; this order has to match the
        /// record layout.
        /// </summary>
        public override void ReadFromBinary( BinaryReader reader, int instrumentVersion )
		{
            base.ReadFromBinary(reader, instrumentVersion);
            EquilibrateTemperature = reader.ReadSingle();
            EquilibratePressure = reader.ReadSingle();

		}

        public override EntityId? Write( FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
            // The same id goes to the base and to both fields below, so they all land on one
            // entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write( writer, context, id );

            writer.WriteField(id, Csf.EquilibrateTemperature, EquilibrateTemperature, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.EquilibratePressure, EquilibratePressure, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
		    return id;
		}

        public override string ToString()
		{
            // A colon follows UserName, and both values carry units: the temperature is followed
            // by the degrees text, and the pressure by the bar text.
            return string.Format ("{0}: {1} {2} {3} {4}"
                , UserName
                , EquilibrateTemperature
                , ThermalResources.Properties.Resources.DegreesC
                , EquilibratePressure
                , ThermalResources.Properties.Resources.PressureBar
                );
		}

		#endregion

		#region ICloneable Members

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

            // A source of another segment type casts to null, which is passed to
            // CheckParameter.ForAsFailure before the two values are copied.
            var source = o as JalraRixEquilibrateTPSegment750;
            CheckParameter.ForAsFailure(source);
            EquilibrateTemperature = source.EquilibrateTemperature;
            EquilibratePressure = source.EquilibratePressure;

		}

		public override object Clone()
		{
            // The new instance gets its names from the constructor and the rest from this object
            // through CopyFrom.
            var clone = new JalraRixEquilibrateTPSegment750();
			clone.CopyFrom( this );
			return clone;
		}

		#endregion
	}
}
