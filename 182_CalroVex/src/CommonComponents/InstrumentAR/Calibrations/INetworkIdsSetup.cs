namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Setup of the network ids.
	/// </summary>
	public interface INetworkIdsSetup
	{
		/// <summary>
		/// Gets or sets the stage.
		/// </summary>
		NetworkIdsSetupStage Stage { get; set; }

		/// <summary>
		/// Gets the addressing type.
		/// </summary>
		NetworkAddressType AddressingType { get; }
	}
}
