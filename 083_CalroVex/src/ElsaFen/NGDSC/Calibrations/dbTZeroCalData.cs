using CalroVex.ThermalGeneral.ExperimentHistory;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// T-zero calibration record: temperature range, delta T slopes and offsets, and the t-zero
	/// sensor calibration blob.
	/// </summary>
	public class dbTZeroCalData : dbBaseTCalData
	{
		internal float mass;
		internal float lowerTemp;
		internal float upperTemp;
		internal float deltaT_Slope;
		internal float deltaT_Offset;
		internal float deltaT0_Slope;
		internal float deltaT0_Offset;
		internal float[,] csrs;

		/// <summary>
		/// Used by CalibrationAccessor when it reads a record back from the database.
		/// </summary>
		public dbTZeroCalData()
			: base(CalibrationAccessor.TZeroCal)
		{
		}

		/// <param name="tzeroguid">id of the t-zero calibration this record belongs to</param>
		public dbTZeroCalData(string tzeroguid)
			: this()
		{
			this.tzeroguid = tzeroguid;
		}
	}
}
