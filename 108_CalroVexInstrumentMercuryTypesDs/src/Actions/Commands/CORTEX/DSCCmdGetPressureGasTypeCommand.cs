namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	using System;
	using CalroVex;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;

	/// <summary>
	/// Command that queries the pressure gas type from the interface
	/// </summary>
	public class DSCCmdGetPressureGasTypeCommand : MercuryCommand
	{
		/// <summary>
		/// This query carries no payload fields.
		/// </summary>
		public DSCCmdGetPressureGasTypeCommand()
			: base(16777235u,
				InstrumentCommandType.GetProperty,
				"DSCCmdGetPressureGasTypeCommand")
		{
		}

		/// <summary>
		/// Printable string representation
		/// </summary>
		/// <returns>String representation of the DSCCmdGetPressureGasTypeCommand instance</returns>
		public override string ToString()
		{
			return "DSCCmdGetPressureGasTypeCommand";
		}

		#region Private Methods - IDuplicateable

		/// <summary>
		/// Clones the specified parameter.
		/// </summary>
		/// <returns>An object representing a duplicate of this thing.</returns>
		public override object Clone()
		{
			DSCCmdGetPressureGasTypeCommand command = new DSCCmdGetPressureGasTypeCommand();
			// CopyFrom is not overridden here, so only base fields are copied, and no type check
			// runs.
			command.CopyFrom(this);
			return command;
		}

		#endregion Private Methods - IDuplicateable
	} //end of class DSCCmdGetPressureGasTypeCommand
} //end of the namespace
