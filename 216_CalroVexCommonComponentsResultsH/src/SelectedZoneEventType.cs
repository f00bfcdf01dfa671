namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// The Matrix SelectedZone is changed or replaced.
	/// </summary>
	public enum SelectedZoneEventType
	{
		/// <summary>
		/// 0x2010 keeps this id away from the file event range starting at 0x2000.
		/// </summary>
		ZoneChanged = 0x2010
	}
}
