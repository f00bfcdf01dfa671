namespace CalroVex.Asphalt
{
	/// <summary>
	/// Event codes of fatal asphalt application events, passed with notifications.
	/// </summary>
	public enum EventTypeFatal : ushort
	{
		/// <summary>
		/// An exception or failure with no more specific code.
		/// </summary>
		EXCEPTION_UNSPECIFIED = 1,
	}
}
