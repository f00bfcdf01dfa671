/*
 * Holds the gas settings of a four-line gas segment: for each of gases 1 to 4 an enabled flag, a
 * flow and a value named Slop, plus one pressure. ReadFromBinary, Write and CopyFrom handle all
 * thirteen values, while Parms, the indexer and ToString cover only gases 2 to 4 and the pressure.
 * The indexer exchanges every value as a float, so the enabled flags pass through BoolToFloat and
 * FloatToBool at the end of the class. Clone reuses CopyFrom on a default instance.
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
	public class JalraRixGasLineSegment750 : InstrumentItemSegment
	{
        #region Constructors
		public JalraRixGasLineSegment750() : base( 0x00030051 )
		{
            Name = "JalraRixGasLineSegment750";
            UserName = "USER.JalraRixGasLineSegment750";
		}
		#endregion

		#region Parms

		/// <summary>
		/// Ten names: three for each of gases 2 to 4, then Pressure. The Gas1 values have no entry,
		/// so code that reads or writes by name never reaches them.
		/// </summary>
		public override List<string> Parms
		{
			get
			{
                return new List<string>{ "Gas2Enabled", "Gas2Flow", "Gas2Slop" 
                    , "Gas3Enabled", "Gas3Flow", "Gas3Slop"
                    , "Gas4Enabled", "Gas4Flow", "Gas4Slop"
                    , "Pressure"
                };
			}
		}

        /// <summary>
        /// Each gas takes a 1-byte bool from BinaryReader.ReadBoolean plus two 4-byte floats, 9
        /// bytes; four gases make 36, and the pressure float brings the total to 40.
        /// </summary>
        const int _length = 40;

        public override int Length
        {
            get { return base.Length + _length; }
        }

        /// <summary>
        /// Flags are returned as exactly 1 or 0; flows, slops and pressure pass through unchanged.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch( index )
                {
                    case "Gas2Enabled": return BoolToFloat(Gas2Enabled);
                    case "Gas2Flow": return Gas2Flow;
                    case "Gas2Slop": return Gas2Slop;

                    case "Gas3Enabled": return BoolToFloat(Gas3Enabled);
                    case "Gas3Flow": return Gas3Flow;
                    case "Gas3Slop": return Gas3Slop;

                    case "Gas4Enabled": return BoolToFloat(Gas4Enabled);
                    case "Gas4Flow": return Gas4Flow;
                    case "Gas4Slop": return Gas4Slop;
                    
                    case "Pressure": return Pressure;

                    // Any name outside the ten in Parms, including the Gas1 names, throws
                    // ArgumentException carrying this.Name.
                    default: throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
                }
            }
            set
            {
                switch( index )
                {
                    // Setting a flag stores a bool through FloatToBool, so a later get returns 1
                    // or 0 rather than the float that was given.
                    case "Gas2Enabled": Gas2Enabled = FloatToBool(value); break;
                    case "Gas2Flow": Gas2Flow = value; break;
                    case "Gas2Slop": Gas2Slop = value; break;

                    case "Gas3Enabled": Gas3Enabled = FloatToBool(value); break;
                    case "Gas3Flow": Gas3Flow = value; break;
                    case "Gas3Slop": Gas3Slop = value; break;

                    case "Gas4Enabled": Gas4Enabled = FloatToBool(value); break;
                    case "Gas4Flow": Gas4Flow = value; break;
                    case "Gas4Slop": Gas4Slop = value; break;
                    
                    case "Pressure": Pressure = value; break;

                    default: throw new ArgumentException(string.Format("{0} unknown parm:{1}", this.Name, index));
                }
            }
        }

        #endregion

		#region Fields

        /// <summary>
        /// Gas1 values are read from binary data and written to the file. CopyFrom copies them
        /// as well.
        /// </summary>
        public bool Gas1Enabled { get; set; }
        public float Gas1Flow { get; set; }
        public float Gas1Slop { get; set; }

        public bool Gas2Enabled { get; set; }
        public float Gas2Flow { get; set; }
        public float Gas2Slop { get; set; }

        public bool Gas3Enabled { get; set; }
        public float Gas3Flow { get; set; }
        public float Gas3Slop { get; set; }
 
        public bool Gas4Enabled { get; set; }
        public float Gas4Flow { get; set; }
        public float Gas4Slop { get; set; }

        public float Pressure { get; set; }
		#endregion

		#region Methods


        /// <summary>
        /// Reads the base part, then four groups of bool, float, float for gases 1 to 4 in order,
        /// then the pressure; any change to this sequence shifts every later value in the 40-byte
        /// part.
        /// </summary>
        public override void ReadFromBinary( BinaryReader reader, int instrumentVersion )
		{
            base.ReadFromBinary(reader, instrumentVersion);
		    Gas1Enabled = reader.ReadBoolean();
		    Gas1Flow = reader.ReadSingle();
		    Gas1Slop = reader.ReadSingle();

		    Gas2Enabled = reader.ReadBoolean();
		    Gas2Flow = reader.ReadSingle();
		    Gas2Slop = reader.ReadSingle();

		    Gas3Enabled = reader.ReadBoolean();
		    Gas3Flow = reader.ReadSingle();
		    Gas3Slop = reader.ReadSingle();

		    Gas4Enabled = reader.ReadBoolean();
		    Gas4Flow = reader.ReadSingle();
		    Gas4Slop = reader.ReadSingle();

		    Pressure = reader.ReadSingle();
		}

        public override EntityId? Write( FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
            // The id is shared with the base so that all thirteen fields below join the base
            // fields on one entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            base.Write( writer, context, id );

            // Fields go out gas by gas in the same order as the binary read, Gas1 included, each
            // flagged for the binary and XML version 6 targets.
            writer.WriteField(id, Csf.Gas1Enabled, Gas1Enabled, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.Gas1Flow, Gas1Flow, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.Gas1Slop, Gas1Slop, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);

            writer.WriteField(id, Csf.Gas2Enabled, Gas2Enabled, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.Gas2Flow, Gas2Flow, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.Gas2Slop, Gas2Slop, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);

            writer.WriteField(id, Csf.Gas3Enabled, Gas3Enabled, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.Gas3Flow, Gas3Flow, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.Gas3Slop, Gas3Slop, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);

            writer.WriteField(id, Csf.Gas4Enabled, Gas4Enabled, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.Gas4Flow, Gas4Flow, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
            writer.WriteField(id, Csf.Gas4Slop, Gas4Slop, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);

            writer.WriteField(id, Csf.Pressure, Pressure, FastSerialization.TargetFormatFlags.BinaryV6 | FastSerialization.TargetFormatFlags.XmlV6);
		    return id;
		}

        public override string ToString()
		{
            // Bools print through their default string form, True or False, not as the 1 or 0 the
            // indexer returns; Gas1 is left out.
            return string.Format("GasSegment750: gas2Enabled:{0} gas2Flow:{1} gas2Slop:{2}; gas3Enabled:{3} gas3Flow:{4} gas3Slop:{5};gas4Enabled:{6} gas4Flow:{7} gas4Slop:{8}; pressure:{9}",
                Gas2Enabled, Gas2Flow, Gas2Slop, Gas3Enabled, Gas3Flow, Gas3Slop, Gas4Enabled, Gas4Flow, Gas4Slop, Pressure);

		}

		#endregion

		#region ICloneable Members

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

            // A null cast result, from a source of another type, goes to
            // CheckParameter.ForAsFailure before any gas value is read.
            var source = o as JalraRixGasLineSegment750;
            CheckParameter.ForAsFailure(source);
            // The Gas1 fields are copied along with the others.
            Gas1Enabled = source.Gas1Enabled;
            Gas1Flow = source.Gas1Flow;
            Gas1Slop = source.Gas1Slop;
            Gas2Enabled = source.Gas2Enabled;
            Gas2Flow = source.Gas2Flow;
            Gas2Slop = source.Gas2Slop;
            Gas3Enabled = source.Gas3Enabled;
            Gas3Flow = source.Gas3Flow;
            Gas3Slop = source.Gas3Slop;
            Gas4Enabled = source.Gas4Enabled;
            Gas4Flow = source.Gas4Flow;
            Gas4Slop = source.Gas4Slop;
            Pressure = source.Pressure;

		}

		public override object Clone()
		{
            // The new instance gets its names from the constructor and all thirteen values through
            // CopyFrom.
            var clone = new JalraRixGasLineSegment750();
			clone.CopyFrom( this );
			return clone;
		}

        #endregion


        /// <summary>
        /// Turns a flag into the indexer's float form: true gives 1, false gives 0.
        /// </summary>
        float BoolToFloat(bool b)
        {
            return b ? 1 : 0;
        }

        /// <summary>
        /// Used by the indexer setter: a value that IsZeroish accepts as zero gives false, and
        /// anything else gives true. This makes BoolToFloat followed by FloatToBool return the
        /// original flag in both cases.
        /// </summary>
        bool FloatToBool(float f)
        {
            return !f.IsZeroish();
        }
        
    }
}
