using System;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// Occurs when list of images available for a microscope change and they need to update their window representations.
	/// </summary>
	public class ImageFileListChangedEventArgs : EventArgs
    {
		/// <summary>
		/// Gets/sets the index of the deleted file name in the file list
		/// </summary>
		public int FileDeletedIndex { get; set; }

	}
}
