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
		Channel4,
		// Other names callers give the four channels: channels 1 and 2 are internal, 3 and 4 external
		// (gas 1 to 4 for DeviceA to DeviceD).
		BlendingChannel1 = Channel1,
		BlendingChannel2 = Channel2,
		BlendingChannel3 = Channel3,
		BlendingChannel4 = Channel4,
		Input1 = Channel1,
		Input2 = Channel2,
		Input3 = Channel3,
		Input4 = Channel4,
		SourceOne = Channel1,
		SourceTwo = Channel2,
		SourceThree = Channel3,
		SourceFour = Channel4,
		DeviceA = Channel1,
		DeviceB = Channel2,
		DeviceC = Channel3,
		DeviceD = Channel4,
		InternalChannelOne = Channel1,
		InternalChannelTwo = Channel2,
		ExternalChannelOne = Channel3,
		ExternalChannelTwo = Channel4,
		B3 = 5
	}	
}
