namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
	public enum BlendingChannelSelectionEnum
	{
		/// <summary>
		/// None means no channel is selected. Channel1 to Channel4 map to the values 1 to 4.
		/// </summary>
		None = 0,
		Channel1,
		Channel2,
		Channel3,
		Channel4
	}	
}
