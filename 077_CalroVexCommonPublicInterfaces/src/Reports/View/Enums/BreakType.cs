/*
 * Kinds of break that IPageSetup.InsertBreak can insert.
 */
namespace CalroVex.Common.PublicInterfaces.Reports.View.Enums {
    public enum BreakType {
        NextLine,
        Column,
        Page,
        SectionNextPage,
        SectionContinuous
    }
}
