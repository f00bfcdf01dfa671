/*
 * Lets callers ask an input-parameters form to refresh its displayed contents.
 */
namespace CalroVex.CommonComponents.Analysis
{
    public interface IAnalysisInputParametersForm
    {
        void RefreshContents();
    }
}
