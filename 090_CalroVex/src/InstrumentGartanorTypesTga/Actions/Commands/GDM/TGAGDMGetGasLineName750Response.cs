/*
 * Decodes a reply made of fixed-size text records into the GasLineNames array, and copies or
 * prints that array. ReadFromBinary fills the array, CopyFrom and Clone duplicate it into a new
 * four-slot array, and ToString prints its first four entries.
 */
using System.IO;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
	public class TGAGDMGetGasLineName750Response : MercuryResponse
	{
		public string[] GasLineNames { get; set; }

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// If an array is already set, it is reused and its length decides how many records are
			// read; otherwise four are read.
			if (this.GasLineNames == null)
			{
				this.GasLineNames = new string[4];
			}
			for (int i = 0; i < this.GasLineNames.Length; i++)
			{
				// Each record is 54 bytes: a 4-byte prefix that is skipped, then 50 text bytes.
				// Four records therefore consume 216 bytes.
				reader.ReadBytes(4);
				byte[] bytes = reader.ReadBytes(50);
				// The bytes are decoded with the platform default encoding and not trimmed, so any
				// padding bytes stay in the name.
				string text = System.Text.Encoding.Default.GetString(bytes);
				this.GasLineNames[i] = text;
			}
		}

		public override string ToString()
		{
			// Expects at least four entries, which is what ReadFromBinary with the default array
			// and CopyFrom leave behind.
			return string.Format("Gas 1 {0}, Gas 2 {1}, Gas 3 {2}, Gas 4 {3}", new object[]
			{
				this.GasLineNames[0],
				this.GasLineNames[1],
				this.GasLineNames[2],
				this.GasLineNames[3]
			});
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o, null);
			TGAGDMGetGasLineName750Response rtn = o as TGAGDMGetGasLineName750Response;
			CheckParameter.ForAsFailure(rtn, null);
			// A new array is built, so this instance never shares the source's array. The source
			// must hold at least four entries.
			this.GasLineNames = new string[4];
			for (int i = 0; i < this.GasLineNames.Length; i++)
			{
				this.GasLineNames[i] = rtn.GasLineNames[i];
			}
		}

		public override object Clone()
		{
			TGAGDMGetGasLineName750Response rtn = new TGAGDMGetGasLineName750Response();
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
