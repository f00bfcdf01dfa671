/*
 * Decodes the cell information reply into four properties. ReadFromBinary lets the base read
 * first, then takes an Int32 cell type, a 20-character serial field and two Int32 thermocouple
 * types, in the order DSCCmdSetFEPCellInfoCommand writes them. CopyFrom and Clone duplicate the
 * four values along with the base state.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
	public class DSCCmdGetFEPCellInfoResponse : MercuryResponse
	{
		public DSCCmdGetFEPCellInfoResponse()
		{

		}
		public CellTypes CellType { get; set; }
		public string CellSerialNumber { get; set; }
		public ThermocoupleType ThermocoupleType { get; set; }
		public ThermocoupleType HeaterTcType { get; set; }

		public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);
			CellType = (CellTypes)reader.ReadInt32();
			// The serial takes a fixed 20-character field. Read may return fewer characters at the
			// end of the stream, and any slot it does not fill stays '\0'.
			char[] _temporaryCellSerial = new char[20];
			reader.Read(_temporaryCellSerial, 0, 20);
			// Every '\0' is removed, not just the trailing ones, so "AB12" followed by 16 nulls
			// becomes "AB12".
			CellSerialNumber = new string(_temporaryCellSerial).Replace("\0", "");
			
			ThermocoupleType = (ThermocoupleType)reader.ReadInt32();
			HeaterTcType = (ThermocoupleType)reader.ReadInt32();
		}

		public override String ToString() => "DSCCmdGetFEPCellTypeResponse";
		public override void CopyFrom(Object objectToCopy)
		{
			base.CopyFrom(objectToCopy);
			CheckParameter.ForNull(objectToCopy);
			// The as cast gives null for an object of another type, and that result goes to
			// CheckParameter.ForAsFailure before any field is read from it.
			DSCCmdGetFEPCellInfoResponse getCmd = objectToCopy as DSCCmdGetFEPCellInfoResponse;
			CheckParameter.ForAsFailure(getCmd);
			CellType = getCmd.CellType;
			CellSerialNumber = getCmd.CellSerialNumber;
			ThermocoupleType = getCmd.ThermocoupleType;
			HeaterTcType = getCmd.HeaterTcType;
		}
		public override Object Clone()
		{
			DSCCmdGetFEPCellInfoResponse retval = new DSCCmdGetFEPCellInfoResponse();
			retval.CopyFrom(this);
			return retval;
		}
	}

}
