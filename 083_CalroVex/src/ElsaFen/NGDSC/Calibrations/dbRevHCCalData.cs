using CalroVex.ThermalGeneral.ExperimentHistory;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Reversing heat capacity calibration record: rows of temperature and heat capacity
	/// calibration factor from a modulated run.
	/// </summary>
	public class dbRevHCCalData : dbBaseCalData
	{
		internal float[,] reversingHeatCapacity;

		/// <summary>
		/// Used by CalibrationAccessor when it reads a record back from the database.
		/// </summary>
		public dbRevHCCalData()
			: base(CalibrationAccessor.RevHCCal)
		{
		}

		/// <param name="tzeroguid">id of the t-zero calibration this record belongs to</param>
		public dbRevHCCalData(string tzeroguid)
			: this()
		{
			this.tzeroguid = tzeroguid;
		}
	}
}
