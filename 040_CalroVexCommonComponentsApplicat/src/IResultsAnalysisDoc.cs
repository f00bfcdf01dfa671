using CalroVex.CommonComponents.ApplicationSupport.Results;

namespace CalroVex.CommonComponents.ApplicationSupport
{
	/// <summary>
	/// Interface implemented by results doc's which own an analysis model (e.g. Analysis Report's).
	/// </summary>
	public interface IResultsAnalysisDoc
	{
		/// <summary>
		/// Gets the analysis model (or possibly composite models) that this document owns.
		/// </summary>
		ResultsDocAnalysisModels AnalysisModels { get; }

		/// <summary>
		/// Calls <see cref="ResultsDocAnalysisModels.EnsureAllModelsReconciled"/> on <see cref="AnalysisModels"/>
		/// if this property is not null. Allows assumption via <see cref="AnalysisModels"/> being assigned. Does nothing if an error
		/// occurs just to be safe since some recon functionality for models is to be expected to fail.
		/// </summary>
		void EnsureAllModelsReconsiled();
	}
}
