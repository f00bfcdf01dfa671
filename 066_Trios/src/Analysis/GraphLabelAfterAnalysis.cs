/*
 * Two-valued setting, Never or Always, for labelling a graph after analysis.
 */
namespace Trios.Analysis
{
    public enum GraphLabelAfterAnalysis
    {
        Never,
        Always
    }
}
