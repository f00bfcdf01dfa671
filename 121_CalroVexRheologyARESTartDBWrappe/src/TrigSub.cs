namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
	/// <summary>
	/// Update periods a timed subscription asks the instrument for; the numbers are the ones the
	/// G2 wrapper passes for the same subscriptions.
	/// </summary>
	public enum TrigSub
	{
		/// <summary>
		/// No timed update: the object arrives only when pushed.
		/// </summary>
		Aperiodic = 0,
		Period0300 = 4
	}
}
