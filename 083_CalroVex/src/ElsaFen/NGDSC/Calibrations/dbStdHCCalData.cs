using CalroVex.ThermalGeneral.ExperimentHistory;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Standard (direct) heat capacity calibration record: rows of temperature and heat capacity
	/// calibration factor.
	/// </summary>
	public class dbStdHCCalData : dbBaseCalData
	{
		internal float[,] directHeatCapacity;

		/// <summary>
		/// Used by CalibrationAccessor when it reads a record back from the database.
		/// </summary>
		public dbStdHCCalData()
			: base(CalibrationAccessor.StdHCCal)
		{
		}

		/// <param name="tzeroguid">id of the t-zero calibration this record belongs to</param>
		public dbStdHCCalData(string tzeroguid)
			: this()
		{
			this.tzeroguid = tzeroguid;
		}
	}
}
