namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Calibration record measured on a sample: the common fields plus the sample mass (ug).
	/// </summary>
	public class dbBaseCalData : dbBaseTCalData
	{
		internal float mass;

		protected dbBaseCalData(string calibrationType)
			: base(calibrationType)
		{
		}
	}
}
