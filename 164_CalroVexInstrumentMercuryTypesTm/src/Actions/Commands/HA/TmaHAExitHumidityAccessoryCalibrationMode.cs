namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
	using CommonComponents.General;
	using MercuryDeviceSupport;

	/// <summary>
	/// TmaHAExitHumidityAccessoryCalibrationMode
	/// </summary>
	public class TmaHAExitHumidityAccessoryCalibrationMode : MercuryCommand
	{
		/// <summary>
		/// The Constructor
		/// </summary>
		public TmaHAExitHumidityAccessoryCalibrationMode()
			: base((int)TMACommsSubCommandId.TmaHAExitHumidityAccessoryCalibrationMode, InstrumentCommandType.Action, nameof(TmaHAExitHumidityAccessoryCalibrationMode))
		{
		}

		/// <summary>
		///     Copy the contents of another object into this one
		/// </summary>
		/// <param name="o">the object with the new contents</param>
		public override void CopyFrom(object o)
		{
			// This command has no fields of its own. The checks only confirm that the source is
			// non-null and of this type after the base state is copied.
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			var item = o as TmaHAExitHumidityAccessoryCalibrationMode;
			CheckParameter.ForAsFailure(item);
		}

		/// <summary>
		///     Deep clone this object. If object identity is a requirement, we'll have to
		///         know more about object graphs and use the template method pattern to
		///         build clone implementations on the basis of a copy constructor.
		/// </summary>
		public override object Clone()
		{
			// A fresh instance already carries the exit service id, so CopyFrom only has to bring
			// over the base state.
			var clone = new TmaHAExitHumidityAccessoryCalibrationMode();
			clone.CopyFrom(this);
			return clone;
		}
	}
}
