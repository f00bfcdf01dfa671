/*
 * Holds the gas 3 flow rate from the instrument's reply, read as one 4-byte float. Copying and
 * cloning share one type-checked CopyFrom.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMGetGas3FlowRateResponse : MercuryResponse
	{
		public Single FlowRate { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// The reply body read here is a single little-endian float.
			FlowRate = reader.ReadSingle();
		}

		public override string ToString()
		{
			return "Gas3 Response FlowRate = " + FlowRate.ToString();
		}

		#region ICopyFrom

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

			MercuryBlendingGDMGetGas3FlowRateResponse response = o as MercuryBlendingGDMGetGas3FlowRateResponse;
			// The as-cast yields null for any other type, and the check stops it before FlowRate
			// is read.
			CheckParameter.ForAsFailure(response);

			FlowRate = response.FlowRate;
		}
		#endregion

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMGetGas3FlowRateResponse response = new MercuryBlendingGDMGetGas3FlowRateResponse();
			response.CopyFrom(this);

			return response;
		}
		#endregion
	}
}
