namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Additional display items of the UHP zero heat flow calibration.
	/// </summary>
	[System.Flags]
	public enum UhpZeroHeatFlowDisplayItems
	{
		/// <summary>
		/// Values start at 256 so they do not collide with CalibrationDisplayItems.
		/// </summary>
		InsertProbe = 256,

		ReverseProbe = 512,
	}
}
