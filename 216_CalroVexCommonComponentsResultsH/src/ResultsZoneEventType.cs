namespace CalroVex.CommonComponents.ResultsHandler
{
	#region Zone events

	/// <summary>
    /// Fired when the name of the zone is changed or hardware geometry  is changed for this zone.
	/// </summary>
	public enum ResultsZoneEventType
	{
		/// <summary>
		/// Zone event values are implicit, starting at 0 for NewInstrumentEventsMatrix.
		/// </summary>
		NewInstrumentEventsMatrix,
		/// <summary>
		/// Fired when the zone name is changed
		/// </summary>
		NameChanged

    }

	#endregion
}
