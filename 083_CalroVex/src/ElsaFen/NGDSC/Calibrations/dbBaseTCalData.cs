namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Fields common to every Discovery DSC calibration record (v-struct). Each field is one column
	/// of the calibration database table; CalibrationAccessor reads and writes them by name as
	/// non-public instance fields, so they stay internal fields.
	/// </summary>
	public class dbBaseTCalData
	{
		internal string name;
		internal string description;
		internal string calibrationType;
		internal string cellSerialNumber;
		internal string coolerType;
		internal string panType;
		internal string purgeGas;
		internal float heatingRate;
		internal string heatFlowType;
		internal string material;
		internal string tzeroguid;
		internal string experimentGuid;
		internal string calibrationGuid;
		internal int instrumentID;
		internal string instrumentSerialNumber;

		/// <param name="calibrationType">the calibration type string CalibrationAccessor keeps for this class</param>
		protected dbBaseTCalData(string calibrationType)
		{
			this.calibrationType = calibrationType;
		}
	}
}
