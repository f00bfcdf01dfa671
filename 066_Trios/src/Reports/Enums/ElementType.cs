/*
 * Kinds of report element, with explicit values running from None = 0 to ResultsLogField = 17. The
 * list includes special time, date and results-log fields.
 */
namespace Trios.Reports.Enums
{
    public enum ElementType
    {
        None = 0,
        Field = 1,
        Sample = 2,
        Procedure = 3,
        Geometry = 4,
        Experiment = 5,
        Spreadsheet = 6,
        Graph = 7,        
        Document = 8,
        Analysis = 9,
        Parameters = 10,
        ResultsLog = 11,
        Section = 12,
        AnalysisSummary = 13,
        File = 14,
        SpecialTimeField = 15,
        SpecialDateField = 16,
        ResultsLogField = 17
    }
}
