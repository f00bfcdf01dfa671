namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Raman
{
	/// <summary>
	/// RamanAccessoryConnectionType
	/// </summary>
	public enum RamanAccessoryConnectionType
	{
		/// <summary>
		/// The not connected
		/// </summary>
		NotConnected = -1,

		/// <summary>
		/// The multi use optics raman
		/// </summary>
		MultiUseOpticsRaman = 0,

	}


	/// <summary>
	/// Smart ids of accessories.
	/// </summary>
	public enum SmartId
	{
		/// <summary>
		/// Values are identifiers read from the accessory, so each number must stay as it is.
		/// </summary>
		Resistive = 1,

		Peltier = 2,

		ConcentricCylinder = 3,

		ETCTorsion = 4,

		ETCPlate = 5,

		ETCDoorLeft = 6,

		ETCDoorRight = 7,

		StarchCell = 8,

		Splitter = 9,

		EHPLower = 10,

		Julabo = 11,

		UV = 12,

		MultiUseOptics = 13,

		MR = 14,

		EHC = 15,

		/// <summary>
		/// The highest id in this list.
		/// </summary>
		RamanInterlock = 16,
	}


	/// <summary>
	/// Smart subids for Multi Use Optics.
	/// </summary>
	public enum SmartSubIdMultiUseOptics
	{
		/// <summary>
		/// The standard.
		/// </summary>
		Standard = 0,

		/// <summary>
		/// The raman.
		/// </summary>
		Raman = 1,
	}


}
