/*
 * Exposes the text an action writes to the results log.
 */
namespace Trios.Spreadsheet
{
    public interface ILogAction
    {
        string ResultsLogText { get; }
    }   
}
