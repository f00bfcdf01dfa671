/*
 * Set command for the blended sample flow: the total flow rate, the primary and secondary channels
 * and the primary gas percentage. WriteToBinary packs the four values in a fixed order, and
 * CopyFrom copies all four so that Clone returns a full copy.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMSetSampleFlowRateAction : MercuryCommand
	{
		public Single FlowRate { get; set; }
		public BlendingChannelSelectionEnum PrimaryChannel { get; set; }
		public Single PrimaryGasPercent { get; set; }
		public BlendingChannelSelectionEnum SecondaryChannel { get; set; }
		
		public MercuryBlendingGDMSetSampleFlowRateAction()
			: base((uint)0x03017000, InstrumentCommandType.Set, "MercuryBlendingGDMSetSampleFlowRateAction")
		{
		}

        /// <summary>
        /// Writes 16 bytes: the flow rate, the primary channel as Int32, the primary percent, and
        /// the secondary channel as Int32. MercuryBlendingGDMGetSampleFlowRateResponse reads fields
        /// in this same order.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			writer.Write(FlowRate);
			// The channel enums are cast to Int32 so that each takes exactly 4 bytes and matches
			// the reader's ReadInt32.
			writer.Write((Int32)PrimaryChannel);
			writer.Write(PrimaryGasPercent);
			writer.Write((Int32)SecondaryChannel);
		}

		public override string ToString()
		{
			return String.Format("Blending Set Sample Flow: Flow Rate: {0} Primary Gas: {1} Primary Percent: {2} Secondary Gas: {3}", FlowRate, PrimaryChannel, PrimaryGasPercent, SecondaryChannel);
		}
		#region ICopyFrom

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

			MercuryBlendingGDMSetSampleFlowRateAction action = o as MercuryBlendingGDMSetSampleFlowRateAction;
			CheckParameter.ForAsFailure(action);

			// All four fields must be copied here; Clone gets nothing else from this class, so a
			// new field that is left out would be lost in copies.
			FlowRate = action.FlowRate;
			PrimaryChannel = action.PrimaryChannel;
			PrimaryGasPercent = action.PrimaryGasPercent;
			SecondaryChannel = action.SecondaryChannel;
		}
		#endregion

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMSetSampleFlowRateAction action = new MercuryBlendingGDMSetSampleFlowRateAction();
			action.CopyFrom(this);

			return action;
		}
		#endregion
	}
}
