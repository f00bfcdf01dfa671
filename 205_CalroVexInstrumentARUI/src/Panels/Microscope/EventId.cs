namespace CalroVex.InstrumentARUI.Panels.Microscope
{
	/// <summary>
	/// Notification codes of the microscope image display (values of our own choosing, after the
	/// microscope codes 35440 to 35469 of NotificationNumber).
	/// </summary>
	internal enum EventId : ushort
	{
		MedusaStoredImageLoadFailure = 35470,
		MedusaStoredImageMissing = 35471,
		MedusaDisplayLiveImageFailure = 35472,
	}
}
