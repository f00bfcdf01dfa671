namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	using System;
	using CalroVex;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;

	/// <summary>
	/// gets (a request for) the current EXO direction from the interface
	/// </summary>
	public class DSCCmdGetExothermDownCommand : MercuryCommand
	{
		/// <summary>
		/// Initializes a new instance of the DSCCmdGetExothermDownCommand class.
		/// </summary>
		public DSCCmdGetExothermDownCommand()
			: base(16777225u,
				InstrumentCommandType.GetProperty,
				"DSCCmdGetExothermDownCommand")
		{
		}

		/// <summary>
		/// Returns string representation of the <see cref="Type">DSCCmdGetExothermDownCommand</see> parameter.
		/// </summary>
		/// <returns>String indicating <see cref="Type">DSCCmdGetExothermDownCommand</see></returns>
		public override string ToString()
		{
			return "DSCCmdGetExothermDownCommand";
		}

		/// <summary>
		/// Interface IDuplicatable
		/// </summary>
		/// <returns>object</returns>
		public override object Clone()
		{
			// Clone builds a fresh instance and copies the base fields into it, so the clone keeps
			// the same command id, type and name.
			DSCCmdGetExothermDownCommand command = new DSCCmdGetExothermDownCommand();
			CheckParameter.ForMismatchedType(command, this);
			// CopyFrom is the base implementation because this query adds no fields of its own.
			command.CopyFrom(this);
			return command;
		}
	}
}
