/*
 * Gives implementers a write-only IAnalysisContainingToolWindow slot; the interface offers no
 * getter.
 */
namespace CalroVex.CommonComponents.Analysis
{
	public interface IAnalysisResizingForm
	{
		IAnalysisContainingToolWindow OwningToolWindow { set; }
	}
}
