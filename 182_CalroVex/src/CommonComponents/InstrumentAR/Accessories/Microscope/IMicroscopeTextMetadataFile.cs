namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// IMicroscopeTextMetadataFile
	/// </summary>
	public interface IMicroscopeTextMetadataFile
	{
		/// <summary>
		/// Gets the type of the recording.
		/// </summary>
		/// <value>The type of the recording.</value>
		MicroscopeVideoRecordingType RecordingType { get; }

		/// <summary>
		/// Gets the frame rate.
		/// </summary>
		/// <value>The frame rate.</value>
		double FrameRate { get; }

		/// <summary>
		/// Finds the item.
		/// </summary>
		/// <param name="itemName">The name of the item.</param>
		/// <returns>Requested item. Returns empty string if not found.</returns>
		string FindItem(string itemName);
	}
}
