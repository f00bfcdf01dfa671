/*
 * Builds the get-property request for the instrument's cell constant calibration; the base
 * constructor receives its sub-command id, command type and name, and the class adds no payload
 * fields.
 */
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This command gets the DSC cell constant calibration from the instrument.</summary>
	public class DSCCmdGetCellConstantCalibrationCommand : MercuryCommand
	{
		public DSCCmdGetCellConstantCalibrationCommand()
			: base((uint)DSCCommsSubCommandId.DSCCmdGetCellConstantCalibrationCommand, InstrumentCommandType.GetProperty, "DSCCmdGetCellConstantCalibrationCommand")
		{
		}

		public override string ToString()
		{
			return "DSCCmdGetCellConstantCalibrationCommand";
		}
		/// <summary>
		/// A fresh instance is built and the inherited CopyFrom fills it, since this class declares
		/// no state of its own.
		/// </summary>
		public override object Clone()
		{
			var copy = new DSCCmdGetCellConstantCalibrationCommand();
			CheckParameter.ForMismatchedType(copy, this);
			copy.CopyFrom(this);
			return copy;
		}
	}
}
