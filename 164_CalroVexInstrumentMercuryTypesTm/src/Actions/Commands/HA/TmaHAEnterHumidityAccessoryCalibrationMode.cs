namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
	using CommonComponents.General;
	using MercuryDeviceSupport;

	/// <summary>
	/// TmaHAEnterHumidityAccessoryCalibrationMode
	/// </summary>
	public class TmaHAEnterHumidityAccessoryCalibrationMode : MercuryCommand
	{
		/// <summary>
		/// The Constructor
		/// </summary>
		public TmaHAEnterHumidityAccessoryCalibrationMode()
			: base((int)TMACommsSubCommandId.TmaHAEnterHumidityAccessoryCalibrationMode, InstrumentCommandType.Action, nameof(TmaHAEnterHumidityAccessoryCalibrationMode))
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
			var item = o as TmaHAEnterHumidityAccessoryCalibrationMode;
			CheckParameter.ForAsFailure(item);
		}

		/// <summary>
		///     Deep clone this object. If object identity is a requirement, we'll have to
		///         know more about object graphs and use the template method pattern to
		///         build clone implementations on the basis of a copy constructor.
		/// </summary>
		public override object Clone()
		{
			// A fresh instance already carries the command's service id, so CopyFrom only has to
			// bring over the base state.
			var clone = new TmaHAEnterHumidityAccessoryCalibrationMode();
			clone.CopyFrom(this);
			return clone;
		}
	}
}
