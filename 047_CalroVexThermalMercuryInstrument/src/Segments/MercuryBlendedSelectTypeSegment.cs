/*
 * Represents a segment that selects a gas type for an input line, adding two 32-bit values to the
 * InstrumentItemSegment fields. Values arrive from the binary stream through ReadFromBinary or by
 * name through the float-typed indexer, which converts to and from uint and the gas enum. Write
 * emits both values after the base fields under one entity id, with the gas type written as an
 * enum field. Clone builds a fresh instance and fills it through CopyFrom, and the base always
 * acts before the segment's own fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.General;
using Keyword = Immutable2.Keyword;
using MercurySourceTwoGasType = CalroVex.Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType;
using TATargetFormatFlags = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryBlendedSelectTypeSegment : InstrumentItemSegment
    {
        #region Data Members
        /// <summary>
        /// Two 4-byte values follow the base fields, matching the two ReadUInt32 calls: InputLine,
        /// then GasType.
        /// </summary>
        private const int _length = 8;

        #endregion Data Members

        #region public properties

        public override int Length
        {
            get
            {
                return base.Length + _length;

            }
        }
       
        public uint InputLine { get; set; }
        public MercurySourceTwoGasType GasType { get; set; }
        /// <summary>
        /// A new list is built on each call, and it holds exactly the two names the indexer's
        /// switch accepts.
        /// </summary>
        public override List<string> Parms
        {
            get
            {
                var retVal = new List<string>
                             {
                                 "InputLine",
                                 "GasType",
                             };

                return retVal;
            }
        }

        /// <summary>
        /// Values pass through float in both directions. On get, GasType is converted to int first.
        /// On set, a float is truncated toward zero, so 2.9f stores InputLine 2, or a GasType whose
        /// underlying value is 2.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "InputLine":
                        return InputLine;
                    case "GasType":
                        return (int)GasType;
                    default:
                        throw new ArgumentException($"MercuryBlendedSelectTypeSegment unknown parm:{index}");
                }
            }
            set
            {
                switch (index)
                {
                    case "InputLine":
                        InputLine = (uint)value;
                        break;
                    case "GasType":
                        GasType = (MercurySourceTwoGasType)value;
                        break;
                    default:
                        throw new ArgumentException($"MercuryBlendedSelectTypeSegment unknown parm:{index}");
                }
            }
        }
        #endregion public properties

        #region Constructors

        /// <summary>
        /// The base receives the numeric segment identifier, and UserName is taken from the
        /// localized resources.
        /// </summary>
        public MercuryBlendedSelectTypeSegment() : base(50528292u)
        {
            Name = nameof(MercuryBlendedSelectTypeSegment);
            UserName = Resources.BlendingGasTypeSelection;
        }
        #endregion Constructors

        #region Methods


        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The order, InputLine and then GasType, must match the stream layout. Any uint casts
            // to the enum, whether or not a named member has that value.
            InputLine = reader.ReadUInt32();
            GasType = (MercurySourceTwoGasType)reader.ReadUInt32();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The same id is shared with base.Write, so the base fields and this segment's fields
            // belong to one entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, id);

            writer.WriteField(id, Fields.InputLine, InputLine, TATargetFormatFlags.Tri | TATargetFormatFlags.SabineBin);
            // GasType is written as its raw uint value. Both the in-app enum type and the
            // LegacyTriFileFormat enum of the same name are passed with it.
            writer.WriteEnumField(id, Fields.GasType,
                                  typeof(MercurySourceTwoGasType),
                                  typeof(CalroVex.Common.LegacyTriFileFormat.MercurySourceTwoGasType), (uint)GasType,
                                  TATargetFormatFlags.Tri | TATargetFormatFlags.SabineBin);

            return id;
        }

        public override string ToString()
        {
            // With InputLine 1, this gives the Gas resource text, 1, the GasType resource text and
            // the enum name of GasType.
            return $"{Resources.Gas} {InputLine} {Resources.GasType} {GasType}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, nameof(o));

            MercuryBlendedSelectTypeSegment rhs = o as MercuryBlendedSelectTypeSegment;
            // The as cast returns null for any other type, and ForAsFailure checks that null
            // before the fields are read from rhs.
            CheckParameter.ForAsFailure(rhs, nameof(o));

            InputLine = rhs.InputLine;
            GasType = rhs.GasType;
        }

        public override object Clone()
        {
            // The constructor supplies the identifier and names, and CopyFrom then copies
            // InputLine and GasType from this instance.
            MercuryBlendedSelectTypeSegment newSegment = new MercuryBlendedSelectTypeSegment();
            newSegment.CopyFrom(this);
            return newSegment;
        }


        #endregion Methods

    }

}
