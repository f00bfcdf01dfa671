namespace CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;

	/// <summary>
	/// command for asking if Inert pan is enabled
	/// </summary>
	public class TGACmdGetInertPanEnabledCommand : MercuryCommand
	{
		/// <summary>
		/// Fixed command id and Get type; a Get carries no payload beyond what the base command
		/// writes.
		/// </summary>
		public TGACmdGetInertPanEnabledCommand()
			: base(33554456u, InstrumentCommandType.GetProperty, "TGACmdGetInertPanEnabledCommand")
		{
		}

		/// <summary>
		/// Clones the command. creates a new one of the same type and copies from this
		/// </summary>
		public override object Clone()
		{
			// Clone builds the concrete type first so the type check and CopyFrom act on a
			// matching object.
			var cloned = new TGACmdGetInertPanEnabledCommand();
			CheckParameter.ForMismatchedType(cloned, this);
			cloned.CopyFrom(this);
			return cloned;
		}
	}
}
