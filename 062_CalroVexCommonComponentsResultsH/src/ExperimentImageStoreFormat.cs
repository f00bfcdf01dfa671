namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Summary description for ExperimentImageStoreFormat.
	/// </summary>
	public enum ExperimentImageStoreFormat : int
	{
		/// <summary>
		/// GreyScale8Bit is 0 and is the default value of an unset field of this type.
		/// </summary>
		GreyScale8Bit = 0,
		Color24Bit = 1
	}
}
