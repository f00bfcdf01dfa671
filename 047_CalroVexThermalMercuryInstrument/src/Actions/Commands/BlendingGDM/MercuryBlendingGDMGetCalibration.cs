/*
 * Builds a Get request that carries a sensor number and a calibration gas type. The two values are
 * written after the fields the base command writes, and cloning copies them by hand because the
 * class adds no CopyFrom of its own.
 */
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMGetCalibration : MercuryCommand
	{
		public uint SensorNumber { get; set; }
		public CalibrationGasType GasType { get; set; }

		public MercuryBlendingGDMGetCalibration()
			: base(0x03007005, InstrumentCommandType.Get, "MercuryBlendingGDMGetCalibration")
		{
		}

		public override string ToString()
		{
			return "MercuryBlendingGDMGetCalibration";
		}

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
            // The base fields go first, then SensorNumber and GasType as two 4-byte unsigned
            // values, so this class adds 8 bytes.
            base.WriteToBinary(writer, instrumentVersion);
			writer.Write(SensorNumber);
			writer.Write((uint)GasType);
		}

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMGetCalibration command = new MercuryBlendingGDMGetCalibration();
			CheckParameter.ForMismatchedType(command, this);
			// CopyFrom here is the base version, so the two properties of this class are set by
			// hand afterwards; a new property needs a line here too.
			command.CopyFrom(this);
			command.SensorNumber = SensorNumber;
			command.GasType = GasType;

			return command;
		}
		#endregion
	}
}
