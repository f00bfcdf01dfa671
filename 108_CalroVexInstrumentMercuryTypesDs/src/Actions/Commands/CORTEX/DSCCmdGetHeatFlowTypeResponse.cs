/*
 * Holds the instrument's reply with the heat flow type: ReadFromBinary parses it after the base
 * fields, and CopyFrom and Clone carry the value between instances.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This response contains the DSC normalization type.</summary>
	public class DSCCmdGetHeatFlowTypeResponse : MercuryResponse
	{
		public DSCCmdGetHeatFlowTypeResponse()
		{
		}
		public MercuryHeatFlowType HeatFlowType { get; set; }

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);

			// The value is read as a 4-byte unsigned integer; the enum cast does not reject
			// numbers outside the defined members, so an unknown value is kept as it is.
			HeatFlowType = (MercuryHeatFlowType)reader.ReadUInt32();
		}

		public override string ToString()
		{
			return "DSCCmdGetHeatFlowTypeResponse";
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			DSCCmdGetHeatFlowTypeResponse compSrc = o as DSCCmdGetHeatFlowTypeResponse;
			CheckParameter.ForAsFailure(compSrc);

			HeatFlowType = compSrc.HeatFlowType;
		}

		public override object Clone()
		{
			var copy = new DSCCmdGetHeatFlowTypeResponse();
			copy.CopyFrom(this);

			return copy;
		}
	}
}
