using System;
using System.Collections.Generic;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters
{
    /// <summary>
    /// interface for a collection of tables. Each adapter must support a collection
    /// of tables, even if it is a collection of only one element.
    /// </summary>
    public interface ITableCollectionAdapter<TEnum> : IReportAdapter, IEnumerable<ITableAdapter<TEnum>> where TEnum : struct, IConvertible, IComparable, IFormattable {
        /// <summary>
        /// ElementType and Name describe the collection as a whole, not its individual tables.
        /// </summary>
        TEnum ElementType { get; }

        string Name { get; }

        int CountTables { get; }

        /// <summary>
        /// CountTables should agree with the number of tables the enumerator returns.
        /// </summary>
        void AddTable(ITableAdapter<TEnum> adapter);

        /// <summary>
        /// Returns the tables gained and lost since the last call, so the report can add and remove
        /// blocks without rebuilding the whole collection.
        /// </summary>
        void UpdateContents(out IList<ITableAdapter<TEnum>> tablesToAdd, out IList<ITableAdapter<TEnum>> tablesToRemove);
    }
}
