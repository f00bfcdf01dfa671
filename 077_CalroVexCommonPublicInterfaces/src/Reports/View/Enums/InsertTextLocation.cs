/*
 * Places IScripting.InsertText can put text relative to the report.
 */
namespace CalroVex.Common.PublicInterfaces.Reports.View.Enums {
    public enum InsertTextLocation {
        Begining,
        IP,
        End
    }
}
