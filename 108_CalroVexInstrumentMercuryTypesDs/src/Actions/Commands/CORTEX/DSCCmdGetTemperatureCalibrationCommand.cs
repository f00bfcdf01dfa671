/*
 * Builds the get-property request for the instrument's temperature calibration, defined only by
 * the sub-command id, command type and name passed to the base constructor.
 */
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This command gets the DSC temperature calibration from the instrument.</summary>
	public class DSCCmdGetTemperatureCalibrationCommand : MercuryCommand
	{
		public DSCCmdGetTemperatureCalibrationCommand()
			: base((uint)DSCCommsSubCommandId.DSCCmdGetTemperatureCalibrationCommand, InstrumentCommandType.GetProperty, "DSCCmdGetTemperatureCalibrationCommand")
		{
		}

		public override string ToString()
		{
			return "DSCCmdGetTemperatureCalibrationCommand";
		}
		/// <summary>
		/// A new instance is filled by the inherited CopyFrom, as this class has no fields of its
		/// own.
		/// </summary>
		public override object Clone()
		{
			var copy = new DSCCmdGetTemperatureCalibrationCommand();
			CheckParameter.ForMismatchedType(copy, this);
			copy.CopyFrom(this);
			return copy;
		}
	}
}
