/*
 * Positions accepted by IScripting.InsertText for placing inserted text.
 */
namespace CalroVex.PublicInterfaces.Reports.View.Enums
{
    public enum InsertTextLocation
    {
        Begining = 0,
        IP = 1,
        End = 2,
    }
}
