namespace CalroVex.InstrumentARUI.Panels.Microscope
{
	/// <summary>
	/// Notification codes of the microscope files list (values of our own choosing, after the
	/// microscope display codes of EventId).
	/// </summary>
	internal enum TriosErrorCodes : ushort
	{
		MicroscopeFailLoadBitmap = 35473,
		MicroscopeBitmapFileNotFound = 35474,
	}
}
