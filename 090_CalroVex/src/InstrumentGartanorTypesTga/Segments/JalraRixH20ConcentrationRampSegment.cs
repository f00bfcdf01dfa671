/*
 * Holds the settings of a concentration ramp step (an enable value, a target concentration and a
 * concentration increase) placed after the InstrumentItemSegment base part. The three values
 * travel in one fixed order through ReadFromBinary, Write, the name indexer and CopyFrom. Clone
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
	public class JalraRixH20ConcentrationRampSegment : InstrumentItemSegment
	{
        #region Constructors
		public JalraRixH20ConcentrationRampSegment() : base( 0x0003_0072 )
		{
            Name = "JalraRixH20ConcentrationRampSegment";
            UserName = "USER.JalraRixH20ConcentrationRampSegment";
		}
		#endregion

		#region Parms

		/// <summary>
		/// The three names match the indexer cases; a new list is built on each get.
		/// </summary>
		public override List<string> Parms
		{
			get
			{
                return new List<string>{ "Enable", "TargetConcentration", "ConcentrationIncrease" };
			}
		}

        /// <summary>
        /// A 4-byte uint Enable plus two 4-byte floats: 4 + 2 × 4 = 12 bytes after the base.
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
                    // Enable is a uint, not a bool; it is widened to float here, so 1 reads as
                    // 1.0.
                    case "Enable": return Enable;
                    case "TargetConcentration": return TargetConcentration;
                    case "ConcentrationIncrease": return ConcentrationIncrease;                  
                    default: throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
                }
            }
            set
            {
                switch( index )
                {
                    // The float is truncated on its way to uint: 1.9 stores 1 and 0.4 stores 0,
                    // while a whole value such as 2 is kept and is not forced to 0 or 1.
                    case "Enable": Enable = (uint)value; break;
                    case "TargetConcentration": TargetConcentration = value; break;
                    case "ConcentrationIncrease": ConcentrationIncrease = value; break;
                    default: throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
                }
            }
        }

        #endregion

		#region Fields

        public uint Enable { get; set; }

        public float TargetConcentration { get; set; }

        public float ConcentrationIncrease { get; set; }

		#endregion

		#region Methods


        /// <summary>
        /// Base part first, then uint, float, float; the order must match the 12 bytes counted in
        /// _length.
        /// </summary>
        public override void ReadFromBinary( BinaryReader reader, int instrumentVersion )
		{
            base.ReadFromBinary(reader, instrumentVersion);
            Enable = reader.ReadUInt32();
            TargetConcentration = reader.ReadSingle();
            ConcentrationIncrease = reader.ReadSingle();
		}

        public override EntityId? Write( FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
            // The base and the three fields below share this id, so they are written as one
            // entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write( writer, context, id );

            // Enable is written as its uint value, with the same binary and XML version 6 flags as
            // the two floats.
            writer.WriteField(id, Csf.Enable, Enable, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.TargetConcentration, TargetConcentration, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.ConcentrationIncrease, ConcentrationIncrease, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
		    return id;
		}

        public override string ToString()
		{
            // Example: Enable 1, TargetConcentration 20 and ConcentrationIncrease 0.5 print as
            // "Equilibrate Enable:1 TargetConcentration:20 ConcentrationIncrease:0.5" under a
            // culture that uses a dot for decimals.
            return string.Format("Equilibrate Enable:{0} TargetConcentration:{1} ConcentrationIncrease:{2}", Enable, TargetConcentration, ConcentrationIncrease);
		}

		#endregion

		#region ICloneable Members

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

            // A source of another type casts to null, which is passed to
            // CheckParameter.ForAsFailure before the copy.
            var source = o as JalraRixH20ConcentrationRampSegment;
            CheckParameter.ForAsFailure(source);
            Enable = source.Enable;
            TargetConcentration = source.TargetConcentration;
            ConcentrationIncrease = source.ConcentrationIncrease;

		}

		public override object Clone()
		{
            // The constructor supplies the names; CopyFrom supplies the base state and the three
            // values.
            var clone = new JalraRixH20ConcentrationRampSegment();
			clone.CopyFrom( this );
			return clone;
		}

		#endregion
	}
}
