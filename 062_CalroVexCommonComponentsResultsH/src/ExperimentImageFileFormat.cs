namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Summary description for ExperimentImageFileFormat.
	/// </summary>
	public enum ExperimentImageFileFormat : int
	{
		/// <summary>
		/// JPeg is 0 and is the default; keep the explicit numbers stable for any stored values.
		/// </summary>
		JPeg = 0,
		Bitmap = 1
	}
}
