namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Used as a parameter of the zone insertion methods in IResultsFileMain; No is 0.
	/// </summary>
	public enum FromExperiment : int
	{
		No = 0,
		Yes = 1,
		False = No,
		True = Yes
	}
}
