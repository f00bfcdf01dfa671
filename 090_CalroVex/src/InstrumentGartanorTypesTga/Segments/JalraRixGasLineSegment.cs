/*
 * Holds a gas line setting (a line number, a flow and a pressure) appended to the
 * InstrumentItemSegment base part. The binary reader, the entity writer, the name indexer and
 * CopyFrom all handle the same three values in the same order: GasLine, Flow, Pressure. Clone
 * reuses CopyFrom on a default instance.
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
	public class JalraRixGasLineSegment : InstrumentItemSegment
	{
        #region Constructors
		public JalraRixGasLineSegment() : base( 0x0003_001E )
		{
            Name = "JalraRixGasLineSegment";
            UserName = "USER.JalraRixGasLineSegment";
		}
		#endregion

		#region Parms

		/// <summary>
		/// The names must match the indexer cases; a new list is returned on each get.
		/// </summary>
		public override List<string> Parms
		{
			get
			{
                return new List<string>{ "GasLine", "Flow", "Pressure" };
			}
		}

        /// <summary>
        /// A 4-byte uint GasLine plus two 4-byte floats: 4 + 2 × 4 = 12 bytes after the base part.
        /// </summary>
        const int _length = 12;

        public override int Length
        {
            get { return base.Length + _length; }
        }

        public override float this[string index]
        {
            get
            {
                switch( index )
                {
                    case "GasLine": return GasLine;
                    case "Flow": return Flow;
                    case "Pressure": return Pressure;                  
                    // The error text uses this.Name, so it reports the name set in the
                    // constructor.
                    default: throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
                }
            }
            set
            {
                switch( index )
                {
                    case "GasLine": GasLine = (uint)value; break;
                    case "Flow": Flow = value; break;
                    case "Pressure": Pressure = value; break;
                    default: throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
                }
            }
        }

        #endregion

		#region Fields

        public uint GasLine { get; set; }

        public float Flow { get; set; }

        public float Pressure { get; set; }

		#endregion

		#region Methods


        /// <summary>
        /// Reads the base part, then uint, float, float; the 12 bytes counted in _length are taken
        /// in exactly this order.
        /// </summary>
        public override void ReadFromBinary( BinaryReader reader, int instrumentVersion )
		{
            base.ReadFromBinary(reader, instrumentVersion);
            GasLine = reader.ReadUInt32();
            Flow = reader.ReadSingle();
            Pressure = reader.ReadSingle();
		}

        public override EntityId? Write( FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
            // One id serves both the base fields and the three fields below, so they form a single
            // entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write( writer, context, id );

            writer.WriteField(id, Csf.GasLine, GasLine, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.FlowRateSingle, Flow, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.Pressure, Pressure, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
		    return id;
		}

        public override string ToString()
		{
            // Example: GasLine 2, Flow 50 and Pressure 1.5 print as "Set gasline:2 flow:50
            // pressure:1.5" under a culture that uses a dot for decimals.
            return string.Format("Set gasline:{0} flow:{1} pressure:{2}", GasLine, Flow, Pressure);
		}

		#endregion

		#region ICloneable Members

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

            // The cast result, null for another type, is handed to CheckParameter.ForAsFailure
            // before the fields are copied.
            var source = o as JalraRixGasLineSegment;
            CheckParameter.ForAsFailure(source);
            GasLine = source.GasLine;
            Flow = source.Flow;
            Pressure = source.Pressure;

		}

		public override object Clone()
		{
            // The names come from the constructor; everything else comes from CopyFrom.
            var clone = new JalraRixGasLineSegment();
			clone.CopyFrom( this );
			return clone;
		}

		#endregion
	}
}
