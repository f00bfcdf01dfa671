namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Stages of the network ids setup.
	/// </summary>
	public enum NetworkIdsSetupStage
	{
		/// <summary>
		/// Stages run in numeric order.
		/// </summary>
		Idle = 0,

		Read = 1,

		Enter = 2,

		Write = 3,

		Completed = 4,
	}
}
