/*
 * Creates a new analysis document wrapper, or loads one from a file name.
 */
using CalroVex.Utils;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IAnalysisDocFactory : IAnalysisDocBaseHandler
	{
		IAnalysisDocWrapper Create();
		IAnalysisDocWrapper Load(string fileName);
	}
}
