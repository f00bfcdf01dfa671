/*
 * Lets callers tell an analysis labels form that visibility has changed.
 */
namespace CalroVex.CommonComponents.Analysis
{
    public interface IAnalysisLabelsForm
    {
        void VisibilityChanged();
    }
}
