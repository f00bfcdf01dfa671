namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	using System;
	using CalroVex;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;

	/// <summary>
	/// DSCCmdGetTZeroCalibrationCommand
	/// Gets the current TZero Calibration from the DSC interface.
	/// Response returns a structure indicating the TZero cal data
	/// </summary>
	public class DSCCmdGetTZeroCalibrationCommand : MercuryCommand
	{
		/// <summary>
		/// Initializes a new instance of the DSCCmdGetTZeroCalibrationCommand class.
		/// </summary>
		public DSCCmdGetTZeroCalibrationCommand()
			: base(16777218u,
				InstrumentCommandType.GetProperty,
				"DSCCmdGetTZeroCalibrationCommand")
		{
		}

		/// <summary>
		/// Returns string representation of the <see cref="Type">DSCCmdGetTZeroCalibrationCommand</see> parameter.
		/// </summary>
		/// <returns>String indicating <see cref="Type">DSCCmdGetTZeroCalibrationCommand</see></returns>
		public override string ToString()
		{
			return "DSCCmdGetTZeroCalibrationCommand";
		}

		#region Private Methods

		/// <summary>
		/// Interface IDuplicatable
		/// </summary>
		/// <returns>object</returns>
		public override object Clone()
		{
			DSCCmdGetTZeroCalibrationCommand command = new DSCCmdGetTZeroCalibrationCommand();
			// The type check runs before copying, so a subclass without its own Clone fails here.
			CheckParameter.ForMismatchedType(command, this);
			command.CopyFrom(this);
			return command;
		}

		#endregion Private Methods
	}
}
