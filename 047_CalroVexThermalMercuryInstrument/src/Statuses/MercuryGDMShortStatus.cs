/*
 * Decodes a short gas-module status record of 24 bytes. The sample-gas input, the gas 2 type and
 * the air-cool solenoid state come first as Int32 enum codes, followed by sample flow, base purge
 * flow and pressure as floats. ToString writes six label:value pairs after a newline, CopyFrom
 * copies all six values, and Clone builds a fresh instance through CopyFrom.
 */
using System;
using System.Text;
using System.IO;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryGDMShortStatus : CalroVex.MercuryDeviceSupport.MercuryStatus
    {
        public MercurySampleGasInputState SampleGasInput { get; set; }
        public MercurySourceTwoGasType Gas2Type { get; set; }
        public MercurySolenoidState AirCoolState { get; set; }
        public float SampleGasFlowReading { get; set; }
        public float BasePurgeFlowReading { get; set; }
        public float PressureSensorReading { get; set; }

        public MercuryGDMShortStatus()
            : base(16941056u, "MercuryGDMShortStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The three enum codes are cast without a range check, so an unknown code is kept as
            // an unnamed value and prints as its number in ToString.
            SampleGasInput = (MercurySampleGasInputState)reader.ReadInt32();
            Gas2Type = (MercurySourceTwoGasType)reader.ReadInt32();
            AirCoolState = (MercurySolenoidState)reader.ReadInt32();
            SampleGasFlowReading = reader.ReadSingle();
            BasePurgeFlowReading = reader.ReadSingle();
            PressureSensorReading = reader.ReadSingle();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine();
            // Placeholders 0 to 11 alternate between label and value, so a new property needs two
            // placeholders and two arguments.
            sb.AppendFormat("{0}:{1} {2}:{3} {4}:{5} {6}:{7} {8}:{9} {10}:{11}",
                "Sample Gas Input", SampleGasInput, "Gas 2 Type", Gas2Type, "Air Cool State", AirCoolState, "Sample Gas Flow", SampleGasFlowReading,
                "Base Purge Flow", BasePurgeFlowReading, "Pressure Sensor", PressureSensorReading);

            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The as-cast gives null when o has another type, and the check receives that result
            // before any property is copied.
            MercuryGDMShortStatus src = o as MercuryGDMShortStatus;
            CheckParameter.ForAsFailure(src);

            SampleGasInput = src.SampleGasInput;
            Gas2Type = src.Gas2Type;
            AirCoolState = src.AirCoolState;
            SampleGasFlowReading = src.SampleGasFlowReading;
            BasePurgeFlowReading = src.BasePurgeFlowReading;
            PressureSensorReading = src.PressureSensorReading;
        }

        public override object Clone()
        {
            MercuryGDMShortStatus clone = new MercuryGDMShortStatus();
            clone.CopyFrom(this);

            return clone;
        }
    }
}
