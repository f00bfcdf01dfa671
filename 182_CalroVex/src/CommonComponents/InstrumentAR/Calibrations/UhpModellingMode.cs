namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Modelling mode of the UHP.
	/// </summary>
	internal enum UhpModellingMode
	{
		/// <summary>
		/// Stored as a number, so names and values must stay as they are.
		/// </summary>
		ModellingOff = 0,

		MOdellingOn = 1,

		ModellingOffNoUts = 2,
	}
}
