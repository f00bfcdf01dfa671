namespace CalroVex.CommonComponents.Analysis
{
	public partial class AnalysisParameterLimit : IAnalysisParameterLimit
	{
	}
}
