/*
 * Builds the get-property request for the isothermal cell constant calibration; it adds no fields,
 * so the base constructor's id, type and name define the whole request.
 */
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This command gets the DSC isothermal cell constant calibration from the instrument.</summary>
	public class DSCCmdGetIsoKcellCalibrationCommand : MercuryCommand
	{
		public DSCCmdGetIsoKcellCalibrationCommand()
			: base((uint)DSCCommsSubCommandId.DSCCmdGetIsoKcellCalibrationCommand, InstrumentCommandType.GetProperty, "DSCCmdGetIsoKcellCalibrationCommand")
		{
		}

		public override string ToString()
		{
			return "DSCCmdGetIsoKcellCalibrationCommand";
		}
		/// <summary>
		/// Clone builds a new instance and copies the base state into it through CopyFrom; there
		/// are no local fields to copy.
		/// </summary>
		public override object Clone()
		{
			var copy = new DSCCmdGetIsoKcellCalibrationCommand();
			CheckParameter.ForMismatchedType(copy, this);
			copy.CopyFrom(this);
			return copy;
		}
	}
}
