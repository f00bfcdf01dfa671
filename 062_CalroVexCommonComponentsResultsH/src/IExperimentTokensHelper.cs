using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Supplies the sample and procedure parameters of one results file for experiment tokens.
	/// </summary>
	public interface IExperimentTokensHelper : IExperimentSampleParameters, IExperimentProcedureParameters
	{
	}
}
