/*
 * Gives the display text for a results-log item's column by index.
 */
namespace Trios.ResultsLogView
{
    public interface IResultsLogItemDisplay
    {
        string GetColumnDisplayItem(int i);
    }
}
