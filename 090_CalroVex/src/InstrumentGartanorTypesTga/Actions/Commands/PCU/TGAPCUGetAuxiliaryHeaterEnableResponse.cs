/*
 * Decodes a one-integer reply into the Enabled flag, and supports copying, cloning and printing
 * that flag.
 */
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using System.IO;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU
{
	public class TGAPCUGetAuxiliaryHeaterEnableResponse : MercuryResponse
	{
		public bool Enabled { get; set; }

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// Only the value 1 reads as true; 0, 2 or -1 all give false.
			// TGAPCUSetAuxiliaryHeaterEnableCommand writes 1 or 0.
			this.Enabled = (reader.ReadInt32() == 1);
		}

		public override string ToString()
		{
			return "Auxilliary Heater Get Enabled = " + this.Enabled.ToString();
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o, null);
			// o must be this response type; ForAsFailure receives the result of the as cast.
			TGAPCUGetAuxiliaryHeaterEnableResponse rtn = o as TGAPCUGetAuxiliaryHeaterEnableResponse;
			CheckParameter.ForAsFailure(rtn, null);
			this.Enabled = rtn.Enabled;
		}

		public override object Clone()
		{
			TGAPCUGetAuxiliaryHeaterEnableResponse rtn = new TGAPCUGetAuxiliaryHeaterEnableResponse();
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
