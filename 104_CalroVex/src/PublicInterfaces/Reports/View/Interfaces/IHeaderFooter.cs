/*
 * Groups header and footer commands: the header and footer each support edit and delete, page
 * numbers and total pages support insert and delete, and date and time support insert.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces
{
    public interface IHeaderFooter
    {
        bool IsEditing { get; }
        IEditDelete Header { get; }
        IEditDelete Footer { get; }
        IInsertDelete PageNumbers { get; }
        IInsertDelete TotalPages { get; }
        IInsert Date { get; }
        IInsert Time { get; }
    }
}
