namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// How the network address is obtained.
	/// </summary>
	public enum NetworkAddressType
	{
		/// <summary>
		/// The address is given by the network.
		/// </summary>
		Dhcp = 0,

		Fixed = 1,
	}
}
