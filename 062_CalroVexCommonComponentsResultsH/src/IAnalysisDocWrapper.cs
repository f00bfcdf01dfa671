/*
 * Wraps an application document, adds analyses to it by model or by model id, and exposes its file
 * name.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IAnalysisDocWrapper
	{
		IAppDoc Doc { get;}

		bool AddAnalysis(IScriptModelInterface model);

        bool AddAnalysisFromId(IAppDoc doc, System.Guid modelId);

		string FileName {get;set;}
	}
}
