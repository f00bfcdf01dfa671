namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	using System;
	using CalroVex;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;
	using CalroVex.Thermal.Mercury.InstrumentSupport;

	/// <summary>
	/// DSCCmdGetEinsteinConstantsCommand.
	/// Gets the current thermal calibration (constants for heat flow)
	/// from the DSC interface.
	/// Response returns a structure of the heat flow calibration.
	/// </summary>
	public class DSCCmdGetEinsteinConstantsCommand : MercuryCommand
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the DSCCmdGetEinsteinConstantsCommand class.
		/// </summary>
		public DSCCmdGetEinsteinConstantsCommand()
			: base(16777224u,
				InstrumentCommandType.GetProperty,
				"DSCCmdGetEinsteinConstantsCommand")
		{
		}

		#endregion Construction

		/// <summary>
		/// Returns string representation of the <see cref="Type">DSCCmdGetEinsteinConstantsCommand</see> parameter.
		/// </summary>
		/// <returns>String indicating <see cref="Type">DSCCmdGetEinsteinConstantsCommand</see></returns>
		public override string ToString()
		{
			return "DSCCmdGetEinsteinConstantsCommand";
		}

		#region Private Methods

		/// <summary>
		/// Interface IDuplicatable
		/// </summary>
		/// <returns>object</returns>
		public override object Clone()
		{
			// Clone checks that the new instance and this one are the same type before copying, so
			// a subclass without its own Clone fails here rather than producing a base-class copy.
			DSCCmdGetEinsteinConstantsCommand command = new DSCCmdGetEinsteinConstantsCommand();
			CheckParameter.ForMismatchedType(command, this);
			command.CopyFrom(this);
			return command;
		}

		#endregion Private Methods
	}
}
