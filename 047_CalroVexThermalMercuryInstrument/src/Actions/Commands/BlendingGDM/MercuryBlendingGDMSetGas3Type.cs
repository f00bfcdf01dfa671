/*
 * Set command that sends a gas 3 type as one 4-byte value. CopyFrom checks the source type and
 * copies GasType after the base state, and Clone builds on it.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMSetGas3Type : MercuryCommand
	{
		public MercurySourceTwoGasType GasType { get; set; }

		public MercuryBlendingGDMSetGas3Type()
			: base(0x03017003, InstrumentCommandType.Set, "MercuryBlendingGDMSetGas3Type")
		{
		}

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			// The enum is written as an unsigned 4-byte value.
			// MercuryBlendingGDMGetGas3TypeResponse reads the same enum back as a signed Int32,
			// which gives the same number for any value from 0 to int.MaxValue.
			writer.Write((uint)GasType);
		}

		public override string ToString()
		{
			// For a value the enum does not define, Enum.GetName returns null and the text ends
			// right after the equals sign.
			return "Gas 3 Gas Type = " + Enum.GetName(typeof(MercurySourceTwoGasType), GasType);
		}
		#region ICopyFrom

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

			MercuryBlendingGDMSetGas3Type action = o as MercuryBlendingGDMSetGas3Type;
			CheckParameter.ForAsFailure(action);

			GasType = action.GasType;
		}
		#endregion

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMSetGas3Type action = new MercuryBlendingGDMSetGas3Type();
			action.CopyFrom(this);

			return action;
		}
		#endregion
	}
}
