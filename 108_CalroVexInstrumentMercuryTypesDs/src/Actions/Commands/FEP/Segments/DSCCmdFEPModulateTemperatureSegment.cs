/*
 * Models a temperature modulation segment holding two floats, an amplitude and a period. ToString
 * labels the amplitude in degrees and the period in minutes. The two floats always keep the same
 * order: amplitude then period in Parms, in the binary read, in the field writes and in CopyFrom.
 * Every override calls its base version first, so the base data sits ahead of these values in the
 * stream and in the written entity. The indexer reads or sets either value by its exact name.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.Segments
{
    public class DSCCmdFEPModulateTemperatureSegment : InstrumentItemSegment
    {
        /// <summary>
        /// Eight bytes for the two 4-byte floats, ModulationAmplitude and ModulationPeriod.
        /// </summary>
        private const int _length = 0x08;

        public override int Length => base.Length + _length;

        /// <summary>
        /// Written to the stream and to the writer before ModulationPeriod.
        /// </summary>
        public float ModulationAmplitude { get; set; }
        public float ModulationPeriod { get; set; }

        public override List<string> Parms => new List<string>
        {
            "ModulationAmplitude", "ModulationPeriod"
        };

        /// <summary>
        /// The switch needs an exact, case-sensitive match. Null or any other string falls to
        /// default and throws ArgumentException.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "ModulationAmplitude":
                        return ModulationAmplitude;
                    case "ModulationPeriod":
                        return ModulationPeriod;
                    default:
                        throw new ArgumentException(string.Format("DSCCmdFEPModulateTemperatureSegment unknown parm:{0}", index));
                }
            }

            // Setting by name changes only the matching property and leaves the other value
            // unchanged.
            set
            {
                switch (index)
                {
                    case "ModulationAmplitude":
                        ModulationAmplitude = value;
                        break;
                    case "ModulationPeriod":
                        ModulationPeriod = value;
                        break;
                    default:
                        throw new ArgumentException(string.Format("DSCCmdFEPModulateTemperatureSegment unknown parm:{0}", index));
                }
            }
        }

        /// <summary>
        /// Passes 0x01030005 to the base constructor. Name and UserName are set after the base
        /// constructor has run.
        /// </summary>
        public DSCCmdFEPModulateTemperatureSegment()
            : base(0x01030005)
        {
            Name = nameof(DSCCmdFEPModulateTemperatureSegment);
            UserName = Resources.ModulateTemperature;
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The read order has to match the stream layout: amplitude first, then period.
            // Swapping the two lines would swap the values without any error.
            ModulationAmplitude = reader.ReadSingle();
            ModulationPeriod = reader.ReadSingle();
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // One id, shared by the base write and both field writes, ties all three to the same
            // entity.
            EntityId id = writer.GetNextEntityId(entityIdToUse);

            base.Write(writer, context, id);

            writer.WriteField(id, Fields.ModulationAmplitude, ModulationAmplitude, TargetFormatFlags.All);
            writer.WriteField(id, Fields.ModulationPeriod, ModulationPeriod, TargetFormatFlags.All);

            return id;
        }

        public override string ToString()
        {
            // With amplitude 0.5f and period 1f, the result is UserName, 0.5, the degree unit, the
            // For resource, 1 and the minutes unit, separated by spaces.
            return $"{UserName} {ModulationAmplitude} {Resources.DegreesC} {Resources.For} {ModulationPeriod} {Resources.minutes}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // `as` yields null for other types, and the check that follows guards that case before
            // either value is copied.
            var modulateTemperatureSegment = o as DSCCmdFEPModulateTemperatureSegment;
            CheckParameter.ForAsFailure(modulateTemperatureSegment);

            ModulationAmplitude = modulateTemperatureSegment.ModulationAmplitude;
            ModulationPeriod = modulateTemperatureSegment.ModulationPeriod;
        }

        public override object Clone()
        {
            // Clone goes through CopyFrom, so both modulation values and the base state reach the
            // new instance.
            DSCCmdFEPModulateTemperatureSegment dscCmdFEPModulateTemperatureSegment = new DSCCmdFEPModulateTemperatureSegment();
            dscCmdFEPModulateTemperatureSegment.CopyFrom(this);
            return dscCmdFEPModulateTemperatureSegment;
        }
    }
}
