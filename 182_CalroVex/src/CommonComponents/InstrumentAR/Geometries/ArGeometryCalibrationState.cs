namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	///	Calibrations done on a geometry.
	/// </summary>
	[System.Flags]
	public enum ArGeometryCalibrationState
	{
		/// <summary>
		/// Bit flags, so one geometry can record several calibrations at once.
		/// </summary>
		None = 0,

		Inertia = 1,

		BearingFriction = 2,

		Compliance = 4,

		GapTemperatureCompensation = 8,

		FrictionAdjustment = 16,

		LinearCompliance = 32,
		Friction = BearingFriction,
	}
}
