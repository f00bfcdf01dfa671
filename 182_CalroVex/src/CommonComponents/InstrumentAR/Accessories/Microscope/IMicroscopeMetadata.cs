using System.Collections.Generic;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// Writes the metadata that belongs to a recorded image or video.
	/// </summary>
	internal interface IMicroscopeMetadata
	{
		/// <summary>
		/// Gets or sets the settings provider.
		/// </summary>
		IMicroscopeSettingsProvider SettingsProvider { get; set; }

		/// <summary>
		/// Stores the metadata.
		/// </summary>
		string StoreMetadata(string imageFileName, string additionalFileNameText, int fileIndex);

		/// <summary>
		/// Stores the metadata including piezo positions and frame counts.
		/// </summary>
		string StoreMetadata(string imageFileName, string additionalFileNameText, int fileIndex, List<double> piezoPositions, List<int> frameCounts);
	}
}
