namespace CalroVex.CommonComponents.Graph.Interfaces
{
	/// <summary>
	/// RequireRegenerateBitmap determines if the display bitmap needs to be regenerated before painting.
	/// </summary>
	public enum RequireRegenerateBitmap
	{
		/// <summary>
		/// Yes, regenerate the bitmap because some error occurred or because this is the first time.
		/// </summary>
		Yes = 1,

		/// <summary>
		/// No, do not regenerate the bitmap, just paint with the previously generated bitmap.
		/// </summary>
		No = 0,
        
		/// <summary>
		/// Foreground refreshing only, draw in the foreground bitmap, do not optimize because we are probably
		/// just erasing something.
		/// </summary>
		Foreground = 2,

		/// <summary>
		/// An object is being moved: redraw it over the current bitmap.
		/// </summary>
		Move = 3,

		/// <summary>
		/// Only the background bitmap needs drawing again.
		/// </summary>
		Background = 4,
		// Members the main program's callers use.
		CurvesOnly = 1000,
	}
}
