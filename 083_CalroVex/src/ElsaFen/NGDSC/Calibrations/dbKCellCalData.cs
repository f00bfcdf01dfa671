using CalroVex.ThermalGeneral.ExperimentHistory;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Cell constant calibration record: one cell constant per heat flow type.
	/// </summary>
	public class dbKCellCalData : dbBaseCalData
	{
		/// <summary>
		/// Indexed by heat flow type: entry i holds the constant of TempCalType value i + 1.
		/// </summary>
		internal float[] cellConstant;

		/// <summary>
		/// Used by CalibrationAccessor when it reads a record back from the database.
		/// </summary>
		public dbKCellCalData()
			: base(CalibrationAccessor.KCellCal)
		{
		}

		/// <param name="tzeroguid">id of the t-zero calibration this record belongs to</param>
		public dbKCellCalData(string tzeroguid)
			: this()
		{
			this.tzeroguid = tzeroguid;
		}
	}
}
