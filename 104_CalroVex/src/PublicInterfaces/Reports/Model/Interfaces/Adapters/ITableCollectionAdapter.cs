/*
 * Defines a named, enumerable group of table adapters that can be added to. UpdateContents returns
 * two lists through out parameters: the tables to add and the tables to remove.
 */
using System;
using System.Collections.Generic;
using CalroVex.PublicInterfaces.Reports.Model.Enums;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters
{
    public interface ITableCollectionAdapter<TEnum> : IReportAdapter, IEnumerable<ITableAdapter<TEnum>> where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        TEnum ElementType { get; }

        string Name { get; }

        int CountTables { get; }

        void AddTable(ITableAdapter<TEnum> adapter);

        void UpdateContents(out IList<ITableAdapter<TEnum>> tablesToAdd, out IList<ITableAdapter<TEnum>> tablesToRemove);

    }
}
