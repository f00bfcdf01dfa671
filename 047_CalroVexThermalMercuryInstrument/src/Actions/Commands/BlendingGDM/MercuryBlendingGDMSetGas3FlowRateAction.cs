/*
 * Set command that sends a new gas 3 flow rate as a single float. CopyFrom checks the source type
 * and copies FlowRate after the base state, and Clone builds on it.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
	public class MercuryBlendingGDMSetGas3FlowRateAction : MercuryCommand
	{
		public Single FlowRate { get; set; }

		public MercuryBlendingGDMSetGas3FlowRateAction()
			: base((uint)0x03017008, InstrumentCommandType.Set, "MercuryBlendingGDMSetGas3FlowRateAction")
		{
		}

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			// This override writes only the 4-byte float, so the whole payload it adds is 4 bytes.
			writer.Write(FlowRate);
		}

		public override string ToString()
		{
			return "Gas 3 Flow Rate = " + FlowRate.ToString();
		}

		#region ICopyFrom

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);

			MercuryBlendingGDMSetGas3FlowRateAction action = o as MercuryBlendingGDMSetGas3FlowRateAction;
			// The as-cast yields null for any other type, and the check stops it before FlowRate
			// is read.
			CheckParameter.ForAsFailure(action);

			FlowRate = action.FlowRate;
		}
		#endregion

		#region IClonable Methods

		public override object Clone()
		{
			MercuryBlendingGDMSetGas3FlowRateAction action = new MercuryBlendingGDMSetGas3FlowRateAction();
			action.CopyFrom(this);

			return action;
		}
		#endregion
	}
}
