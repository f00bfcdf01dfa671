/*
 * Header and footer ribbon actions: edit or delete each part, and insert page fields.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces {
    public interface IEditDelete {
        void Edit();
        void Delete();
        bool CanDelete { get; }
    }

    public interface IHeaderFooter {
        bool IsEditing { get; }

        IEditDelete Header { get; }
        IEditDelete Footer { get; }

        /// <summary>
        /// Page numbers and totals use IInsertDelete; date and time only insert.
        /// </summary>
        IInsertDelete PageNumbers { get; }
        IInsertDelete TotalPages { get; }

        IInsert Date { get; }
        IInsert Time { get; }
    }

    /// <summary>
    /// Non-generic, so a separate type from any generic IInsert&lt;T&gt;.
    /// </summary>
    public interface IInsert {
        void Insert();
    }
}
