namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
	using CommonComponents.General;
	using MercuryDeviceSupport;

	/// <summary>
	/// TmaHAGetHumidityAccessoryCalibrationMode
	/// </summary>
	public class TmaHAGetHumidityAccessoryCalibrationMode : MercuryCommand
	{
		/// <summary>
		/// The Constructor
		/// </summary>
		public TmaHAGetHumidityAccessoryCalibrationMode()
			: base((int)TMACommsSubCommandId.TmaHAGetHumidityAccessoryCalibrationMode, InstrumentCommandType.GetProperty, nameof(TmaHAGetHumidityAccessoryCalibrationMode))
		{
		}

		/// <summary>
		///     Format this object into a string
		/// </summary>
		public override string ToString()
		{
			// The text is the class name only, since this command carries no values.
			return $"{nameof(TmaHAGetHumidityAccessoryCalibrationMode)}";
		}

		/// <summary>
		///     Deep clone this object. If object identity is a requirement, we'll have to
		///         know more about object graphs and use the template method pattern to
		///         build clone implementations on the basis of a copy constructor.
		/// </summary>
		public override object Clone()
		{
			var clone = new TmaHAGetHumidityAccessoryCalibrationMode();
			// The type check runs before the copy, so a subclass calling this Clone fails here
			// instead of returning a base-type copy.
			CheckParameter.ForMismatchedType(clone, this);
			clone.CopyFrom(this);
			return clone;
		}
	}
}
