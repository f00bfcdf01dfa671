/*
 * Holds the instrument's reply about the blended sample flow: the total flow rate, the primary and
 * secondary channels and the primary gas percentage. ReadFromBinary reads four 4-byte fields in a
 * fixed order, and CopyFrom copies all four, which Clone relies on.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMGetSampleFlowRateResponse : MercuryResponse
	{
		public Single FlowRate { get; set; }
		public BlendingChannelSelectionEnum PrimaryChannel { get; set; }
		public Single PrimaryGasPercent { get; set; }
		public BlendingChannelSelectionEnum SecondaryChannel { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// Reads float, int, float, int, 16 bytes in all. This is the order in which
			// MercuryBlendingGDMSetSampleFlowRateAction writes them, so the two must change
			// together.
			FlowRate = reader.ReadSingle();
			PrimaryChannel = (BlendingChannelSelectionEnum)reader.ReadInt32();
			PrimaryGasPercent = reader.ReadSingle();
			SecondaryChannel = (BlendingChannelSelectionEnum)reader.ReadInt32();
		}

		public override string ToString()
		{
			// An enum value that is defined is shown by its name; any other value is shown as its
			// number.
			return String.Format("Blending Set Sample Flow: Flow Rate: {0} Primary Gas: {1} Primary Percent: {2} Secondary Gas: {3}", FlowRate, PrimaryChannel, PrimaryGasPercent, SecondaryChannel);
		}
		#region ICopyFrom

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

			MercuryBlendingGDMGetSampleFlowRateResponse response = o as MercuryBlendingGDMGetSampleFlowRateResponse;
			CheckParameter.ForAsFailure(response);

			FlowRate = response.FlowRate;
			PrimaryChannel = response.PrimaryChannel;
			PrimaryGasPercent = response.PrimaryGasPercent;
			SecondaryChannel = response.SecondaryChannel;
		}
		#endregion

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMGetSampleFlowRateResponse response = new MercuryBlendingGDMGetSampleFlowRateResponse();

			response.CopyFrom(this);
			return response;
		}
		#endregion

	}
}
