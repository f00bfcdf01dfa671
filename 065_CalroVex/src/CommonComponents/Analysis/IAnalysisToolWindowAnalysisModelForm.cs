/*
 * Exposes a read-only AnalysisModel through the Model property, with no setter.
 */
namespace CalroVex.CommonComponents.Analysis
{
	public interface IAnalysisToolWindowAnalysisModelForm
	{
		AnalysisModel Model { get; }
	}
}
