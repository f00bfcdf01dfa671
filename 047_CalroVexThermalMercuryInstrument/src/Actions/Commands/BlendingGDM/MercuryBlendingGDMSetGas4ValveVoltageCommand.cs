/*
 * Set command that sends a valve voltage for gas 4 as a single float. CopyFrom checks the source
 * type and copies Voltage after the base state, and Clone builds on it.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMSetGas4ValveVoltageCommand : MercuryCommand
	{
		public Single Voltage { get; set; }

		public MercuryBlendingGDMSetGas4ValveVoltageCommand()
			: base((uint)0x03017002, InstrumentCommandType.Set, "MercuryBlendingGDMSetGas4ValveVoltageCommand")
		{
		}

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			// This override writes only the 4-byte float voltage, so the payload it adds is 4
			// bytes.
			writer.Write(Voltage);
		}

		public override string ToString()
		{
			return "Gas4 Voltage = " + Voltage.ToString();
		}

		#region ICopyFrom

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

			MercuryBlendingGDMSetGas4ValveVoltageCommand action = o as MercuryBlendingGDMSetGas4ValveVoltageCommand;
			// The as-cast yields null for any other type, and the check stops it before Voltage is
			// read.
			CheckParameter.ForAsFailure(action);

			Voltage = action.Voltage;
		}
		#endregion

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMSetGas4ValveVoltageCommand action = new MercuryBlendingGDMSetGas4ValveVoltageCommand();
			action.CopyFrom(this);

			return action;
		}
		#endregion
	}
}
