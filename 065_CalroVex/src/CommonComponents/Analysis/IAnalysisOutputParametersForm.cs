/*
 * Gives an output-parameters form a write-only link to its hosting IAnalysisContainingToolWindow.
 */
namespace CalroVex.CommonComponents.Analysis
{
    public interface IAnalysisOutputParametersForm
    {
        IAnalysisContainingToolWindow OwningToolWindow { set; }
    }
}
