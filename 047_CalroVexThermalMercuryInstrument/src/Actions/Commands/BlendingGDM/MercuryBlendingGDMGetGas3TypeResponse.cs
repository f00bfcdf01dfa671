/*
 * Holds the gas 3 type from the instrument's reply as a MercurySourceTwoGasType value read from 4
 * bytes. Copying and cloning share one type-checked CopyFrom.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMGetGas3TypeResponse : MercuryResponse
	{
		public MercurySourceTwoGasType GasType { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// The signed 4-byte value is cast to the enum with no range check, so numbers the enum
			// does not define are kept as read.
			GasType = (MercurySourceTwoGasType)reader.ReadInt32();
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

			MercuryBlendingGDMGetGas3TypeResponse response = o as MercuryBlendingGDMGetGas3TypeResponse;
			CheckParameter.ForAsFailure(response);

			GasType = response.GasType;
		}
		#endregion
		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMGetGas3TypeResponse response = new MercuryBlendingGDMGetGas3TypeResponse();
			response.CopyFrom(this);

			return response;
		}
		#endregion
	}
}
