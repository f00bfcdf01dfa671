/*
 * Kinds of break that IPageSetup.InsertBreak can insert into a report.
 */
namespace CalroVex.PublicInterfaces.Reports.View.Enums
{
    public enum BreakType
    {
        NextLine = 0,
        Column = 1,
        Page = 2,
        SectionNextPage = 3,
        SectionContinuous = 4,
    }
}
