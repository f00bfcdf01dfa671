using CalroVex.ThermalGeneral.ExperimentHistory;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Temperature calibration record: reference and measured melt temperatures of up to five
	/// standards for each heat flow type.
	/// </summary>
	public class dbTempCalData : dbBaseCalData
	{
		/// <summary>
		/// Number of heat flow types (TempCalType values 1 to 3) and of standards in the table.
		/// </summary>
		private const int heatFlows = 3;
		private const int standards = 5;

		/// <summary>
		/// The temperature table, stored as one blob column. standardNames is indexed
		/// [heat flow, standard]; tempValues [heat flow, standard, 0] holds the reference and
		/// [heat flow, standard, 1] the measured temperature.
		/// </summary>
		public class tempTableStruct
		{
			internal string[,] standardNames = new string[heatFlows, standards];
			internal float[,,] tempValues = new float[heatFlows, standards, 2];
		}

		internal tempTableStruct temperatureTable = new tempTableStruct();

		/// <summary>
		/// Used by CalibrationAccessor when it reads a record back from the database.
		/// </summary>
		public dbTempCalData()
			: base(CalibrationAccessor.TempCal)
		{
		}

		/// <param name="tzeroguid">id of the t-zero calibration this record belongs to</param>
		public dbTempCalData(string tzeroguid)
			: this()
		{
			this.tzeroguid = tzeroguid;
		}
	}
}
