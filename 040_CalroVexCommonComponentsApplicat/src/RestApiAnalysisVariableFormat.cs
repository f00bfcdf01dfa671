namespace CalroVex.CommonComponents.ApplicationSupport
{
	/// <summary>
	/// Number format used for analysis variables exported through the REST API.
	/// </summary>
	public enum RestApiAnalysisVariableFormat
	{
		/// <summary>
		/// The numeric values may be persisted or exchanged, so they must stay fixed.
		/// </summary>
		Decimal = 0,
		SignificantFigures = 1,
		Engineering = 2,
		GFormat = 3,
		SciFormat = 4,
	}
}
