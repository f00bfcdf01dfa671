/*
 * Lets callers ask a limit-parameters form to refresh its displayed contents.
 */
namespace CalroVex.CommonComponents.Analysis
{
    public interface IAnalysisLimitParametersForm
    {
        void RefreshContents();
    }
}
