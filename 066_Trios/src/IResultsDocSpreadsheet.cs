/*
 * Declares a contract for a read-write flag controlling whether graph variables go into a
 * spreadsheet.
 */
namespace Trios
{
    public interface IResultsDocSpreadsheet
    {
        bool PreventAddingGraphVariablesToSpreadsheet { get; set; }
    }
}
