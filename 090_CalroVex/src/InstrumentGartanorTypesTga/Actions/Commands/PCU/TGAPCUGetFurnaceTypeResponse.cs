/*
 * Decodes a one-integer reply into a TgaFurnaceTypes value, and supports copying, cloning and
 * printing it.
 */
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using System.IO;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU
{
	public class TGAPCUGetFurnaceTypeResponse : MercuryResponse
	{
		public TgaFurnaceTypes FurnaceType { get; set; }

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// The integer is cast with no range check. A value not defined in TgaFurnaceTypes is
			// kept as is, and ToString then prints it as a number.
			this.FurnaceType = (TgaFurnaceTypes)reader.ReadInt32();
		}

		public override string ToString()
		{
			return "Furnace selection = " + this.FurnaceType.ToString();
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o, null);
			// o must be this response type; ForAsFailure receives the result of the as cast.
			TGAPCUGetFurnaceTypeResponse rtn = o as TGAPCUGetFurnaceTypeResponse;
			CheckParameter.ForAsFailure(rtn, null);
			this.FurnaceType = rtn.FurnaceType;
		}

		public override object Clone()
		{
			TGAPCUGetFurnaceTypeResponse rtn = new TGAPCUGetFurnaceTypeResponse();
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
