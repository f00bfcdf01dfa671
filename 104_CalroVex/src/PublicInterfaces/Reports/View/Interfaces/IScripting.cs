/*
 * Inserts into a report either an element given by long id or text at an InsertTextLocation.
 */
using CalroVex.PublicInterfaces.Reports.View.Enums;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces
{
    public interface IScripting
    {
        void InsertElement(long id);

        void InsertText(string text, InsertTextLocation location);
    }
}
