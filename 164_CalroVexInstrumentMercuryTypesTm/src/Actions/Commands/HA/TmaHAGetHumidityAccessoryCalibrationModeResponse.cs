namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
	using System.IO;
	using System.Text;
	using CommonComponents.General;
	using Common.LegacyTriFileFormat;
	using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
	using Thermal.Mercury.InstrumentSupport;
	using MercuryDeviceSupport;

	/// <summary>
	/// TmaHAGetHumidityAccessoryCalibrationModeResponse
	/// </summary>
	public class TmaHAGetHumidityAccessoryCalibrationModeResponse : MercuryResponse
	{
		/// <summary>
		/// CalibrationMode
		/// </summary>
		public uint CalibrationMode { get; set; }

		/// <summary>
		///     Read the object state from the reader
		/// </summary>
		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// CalibrationMode is read as the 4-byte unsigned value that follows the base response
			// fields.
			base.ReadFromBinary(reader, instrumentVersion);
			CalibrationMode = reader.ReadUInt32();
		}

		/// <summary>
		///     Format this object into a string
		/// </summary>
		public override string ToString()
		{
			var buff = new StringBuilder();
			// The output ends with a line break, so the string is not a single line.
			buff.AppendFormat("Get {0}: {1}", nameof(CalibrationMode), CalibrationMode);
			buff.AppendLine();

			return buff.ToString();
		}

		/// <summary>
		///     Copy the contents of another object into this one
		/// </summary>
		/// <param name="o">the object with the new contents</param>
		public override void CopyFrom(object o)
		{
			// The base copy runs before the null and type checks on the argument.
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			var item = o as TmaHAGetHumidityAccessoryCalibrationModeResponse;
			CheckParameter.ForAsFailure(item);
			CalibrationMode = item.CalibrationMode;
		}

		/// <summary>
		///     Deep clone this object. If object identity is a requirement, we'll have to
		///         know more about object graphs and use the template method pattern to
		///         build clone implementations on the basis of a copy constructor.
		/// </summary>
		public override object Clone()
		{
			// The clone gets its values only through CopyFrom, including CalibrationMode.
			var clone = new TmaHAGetHumidityAccessoryCalibrationModeResponse();
			clone.CopyFrom(this);
			return clone;
		}
	}
}
