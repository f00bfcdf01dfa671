/*
 * Holds a report's shared state. This covers blocks keyed by integer id, a list of closed ids,
 * field blocks for TEnum and for the special enum S, table lists, images, graph adapters and a
 * dirty flag. Images is the only settable member; ClearDictionaries resets the keyed collections.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IReportContext<TEnum, S>
          where TEnum : struct, IComparable, IFormattable, IConvertible
          where S : struct, IComparable, IFormattable, IConvertible
    {

        IDictionary<int, IBlock<TEnum>> Dictionary { get; }
        IList<int> DictionaryClosed { get; }
        IDictionary<int, IFieldBlock<TEnum>> FieldDictionary { get; }
        IDictionary<int, IFieldBlock<S>> SpecialFieldDictionary { get; }
        IList<ITableListBlock<TEnum>> TableLists { get; }

        IReportDocumentImages<TEnum> Images { get; set; }
        IList<IGraphAdapter<TEnum>> GraphAdapters { get; }

        void ClearDictionaries();

        INotifyingAccessor<bool> IsDirty { get; }
    }
}
