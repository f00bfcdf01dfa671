namespace CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
	using System.IO;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;

	/// <summary>
	/// Command to tell if the Inert Pan is connected, followed by a few data that are relevant to the Inert Pan
	/// </summary>
	public class TGACmdSetInertPanDataCommand : MercuryCommand
	{
		/// <summary>
		/// constructor
		/// </summary>
		public TGACmdSetInertPanDataCommand()
			: base(33619987u, InstrumentCommandType.Action, "TGACmdSetInertPanDataCommand")
		{
		}

		/// <summary>
		/// 0 indicated Inert Pan is not inserted, anything else is true
		/// </summary>
		public int IsInertPanEnabled { get; set; }

		/// <summary>
		/// Purge flow rate to be used during runs that UtilizeInertPan, keep the oxygen rate at default for the Inert pan
		/// </summary>
		public float PurgeFlowRate { get; set; }

		/// <summary>
		/// Amount of time in Minutes to run at end of each run ( loading and unloading sample) 
		/// </summary>
		public float PurgeTimeInMinutes { get; set; }

		/// <summary>
		/// Must mirror the layout the instrument expects and the Get response reads: enabled int,
		/// flow rate float, purge minutes float.
		/// </summary>
		public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			base.WriteToBinary(writer, instrumentVersion);
			// Writes the 4-byte int as is; 0 turns the inert pan off and any other value turns it
			// on.
			writer.Write(this.IsInertPanEnabled);
			writer.Write(this.PurgeFlowRate);
			writer.Write(this.PurgeTimeInMinutes);
		}

		/// <summary>
		/// Clones the command. creates a new one of the same type and copies from this
		/// </summary>
		public override object Clone()
		{
			var cloned = new TGACmdSetInertPanDataCommand();
			CheckParameter.ForMismatchedType(cloned, this);
			cloned.CopyFrom(this);
			return cloned;
		}

		/// <summary>
		/// Copy from the specified object
		/// </summary>
		public override void CopyFrom(object o)
		{
			// Base state is copied first; the type check then guards the three inert pan fields.
			base.CopyFrom(o);

			CheckParameter.ForNull(o);
			var command = o as TGACmdSetInertPanDataCommand;

			CheckParameter.ForAsFailure(command);
			IsInertPanEnabled = command.IsInertPanEnabled;
			PurgeFlowRate = command.PurgeFlowRate;
			PurgeTimeInMinutes = command.PurgeTimeInMinutes;
		}
	}
}
