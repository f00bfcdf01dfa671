using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
	/// <summary>
	/// Stops the Motors
	/// </summary>
	public class SAASStopMotionCommand : MercuryCommand
	{
		#region Construction
		/// <summary>
		/// Instantiate a Stop Motion Command
		/// </summary>
		public SAASStopMotionCommand()
			: base(0x03013002u, InstrumentCommandType.Action, null)
		{

		}

		#endregion

		#region Overrides

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{

			// This is the only command here whose constructor passes null as the name, so the
			// clone carries no name either.
			SAASStopMotionCommand clone = new SAASStopMotionCommand();
			clone.CopyFrom(this);
			return clone;

		}
		#endregion
	}
}
