/*
 * Sends cell information to the instrument. After the base header, WriteToBinary appends an Int32
 * cell type, a 20-byte ASCII serial and two Int32 thermocouple types, which is the layout
 * DSCCmdGetFEPCellInfoResponse reads back. With a serial of at most 20 characters the payload is 4
 * + 20 + 4 + 4 = 32 bytes.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
	public class DSCCmdSetFEPCellInfoCommand : MercuryCommand
	{
		public DSCCmdSetFEPCellInfoCommand() : base(0x01016008, InstrumentCommandType.Action, "DSCCmdSetFEPCellTypeCommand")
		{
			// Starting with an empty string lets WriteToBinary call PadRight on a new command, and
			// the serial field then goes out as 20 zero bytes.
			CellSerialNumber = "";
		}

		public CellTypes CellType { get; set; }
		public string CellSerialNumber
		{
			get
			{
				return _cellSerial;
			}
			set
			{
				_cellSerial = value;
			}
		}
		public ThermocoupleType ThermocoupleType { get; set; }
		public ThermocoupleType HeaterTcType { get; set; }

		public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
		{
			base.WriteToBinary(writer, instrumentVersion);
			writer.Write((Int32)CellType);
			// PadRight only lengthens a string, so the field is exactly 20 bytes only for serials
			// of at most 20 characters. "AB12" becomes AB12 plus 16 zero bytes, and ASCII encoding
			// turns any non-ASCII character into '?'.
			writer.Write(System.Text.Encoding.ASCII.GetBytes(CellSerialNumber.PadRight(20, '\0')));
			writer.Write((Int32)ThermocoupleType);
			writer.Write((Int32)HeaterTcType);
		}
		public override string ToString() => "DSCCmdSetFEPCellTypeCommand";

		public override void CopyFrom(Object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			DSCCmdSetFEPCellInfoCommand setCmd = o as DSCCmdSetFEPCellInfoCommand;
			CheckParameter.ForAsFailure(setCmd);
			CellType = setCmd.CellType;
			CellSerialNumber = setCmd.CellSerialNumber;
			ThermocoupleType = setCmd.ThermocoupleType;
			HeaterTcType = setCmd.HeaterTcType;
		}
		public override Object Clone()
		{
			DSCCmdSetFEPCellInfoCommand retVal = new DSCCmdSetFEPCellInfoCommand();
			retVal.CopyFrom(this);
			return retVal;
		}
		private string _cellSerial;
		
	}
}
