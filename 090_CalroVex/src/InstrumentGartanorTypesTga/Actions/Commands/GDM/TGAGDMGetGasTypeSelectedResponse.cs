/*
 * Decodes a reply of three fixed-size text records into GasLine1, GasLine2 and GasLine3, then
 * copies or formats those strings. Every record is read the same way, and CopyFrom copies the
 * three string references from the source.
 */
using System.IO;
using System.Text;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
	public class TGAGDMGetGasTypeSelectedResponse : MercuryResponse
	{
		public string GasLine1 { get; set; }

		public string GasLine2 { get; set; }

		public string GasLine3 { get; set; }

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// Each record is a discarded 4-byte integer followed by 50 text bytes, so the whole
			// reply consumes 162 bytes.
			reader.ReadInt32();
			byte[] bytes = reader.ReadBytes(50);
			string text = System.Text.Encoding.Default.GetString(bytes);
			// new char[1] holds a single '\0', so TrimEnd strips the trailing zero padding. For
			// example, "N2" followed by 48 zero bytes becomes "N2".
			this.GasLine1 = text.TrimEnd(new char[1]);
			reader.ReadInt32();
			bytes = reader.ReadBytes(50);
			text = System.Text.Encoding.Default.GetString(bytes);
			this.GasLine2 = text.TrimEnd(new char[1]);
			reader.ReadInt32();
			bytes = reader.ReadBytes(50);
			text = System.Text.Encoding.Default.GetString(bytes);
			this.GasLine3 = text.TrimEnd(new char[1]);
		}

		public override string ToString()
		{
			return "Line 1 Gas Type = " + this.GasLine1 + ", Line 2 Gas Type = " + this.GasLine2 + ", Line 3 Gas Type = " + this.GasLine3;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o, null);
			// o must be this response type. The as cast yields null for any other type, and that
			// result is handed to ForAsFailure.
			TGAGDMGetGasTypeSelectedResponse rtn = o as TGAGDMGetGasTypeSelectedResponse;
			CheckParameter.ForAsFailure(rtn, null);
			this.GasLine1 = rtn.GasLine1;
			this.GasLine2 = rtn.GasLine2;
			this.GasLine3 = rtn.GasLine3;
		}

		public override object Clone()
		{
			TGAGDMGetGasTypeSelectedResponse rtn = new TGAGDMGetGasTypeSelectedResponse();
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
