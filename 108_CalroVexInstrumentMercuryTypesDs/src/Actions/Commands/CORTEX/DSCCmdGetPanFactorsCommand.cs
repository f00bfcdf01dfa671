namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	using System;
	using CalroVex;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;
	using CalroVex.Thermal.Mercury.InstrumentSupport;

	/// <summary>
	/// DSCCmdGetPanFactorsCommand
	/// Gets the current pan factors from the DSC interface.
	/// Response returns a structure of the pan factors.
	/// </summary>
	public class DSCCmdGetPanFactorsCommand : MercuryCommand
	{
		/// <summary>
		/// Initializes a new instance of the DSCCmdGetPanFactorsCommand class.
		/// </summary>
		public DSCCmdGetPanFactorsCommand()
			: base(16777223u,
				InstrumentCommandType.GetProperty,
				"DSCCmdGetPanFactorsCommand")
		{
		}

		/// <summary>
		/// Returns string representation of the <see cref="Type">DSCCmdGetPanFactorsCommand</see> parameter.
		/// </summary>
		/// <returns>String indicating <see cref="Type">DSCCmdGetPanFactorsCommand</see></returns>
		public override string ToString()
		{
			return "DSCCmdGetPanFactorsCommand";
		}

		#region Private Methods

		/// <summary>
		/// Interface IDuplicatable
		/// </summary>
		/// <returns>object</returns>
		public override object Clone()
		{
			// The type check guards against a subclass being cloned as this base type.
			DSCCmdGetPanFactorsCommand command = new DSCCmdGetPanFactorsCommand();
			CheckParameter.ForMismatchedType(command, this);
			command.CopyFrom(this);
			return command;
		}

		#endregion Private Methods
	}
}
