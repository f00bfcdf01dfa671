/*
 * Lets an options form react to Enter, optionally forcing a close, and to Cancel.
 */
namespace Trios.Analysis
{
    public interface IAutoAnalysisOptionsForm
    {
        void EnterPressed(bool forceClose);
        void CancelPressed();
    }
}
