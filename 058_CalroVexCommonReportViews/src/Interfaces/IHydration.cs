/*
 * Declares Hydrate overloads for a report context, a field dictionary with its own enum T, a block
 * dictionary, or a block dictionary with one table.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IHydration<TEnum, S>
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where           S : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// fullHydration defaults to false, so callers pass true explicitly for a full pass.
        /// </summary>
        void Hydrate(ICommonText txCommon, IReportContext<TEnum, S> context, bool fullHydration = false);

        void Hydrate<T>(ICommonText txCommon, IDictionary<int, IFieldBlock<T>> fieldBlocks) where T : struct, IComparable, IFormattable, IConvertible;
        void Hydrate(ICommonText txCommon, IDictionary<int, IBlock<TEnum>> dictionary, bool fullHydration = false);
        /// <summary>
        /// Here the table follows the dictionary, the reverse of the matching DeHydrate overload.
        /// </summary>
        void Hydrate(ICommonText txCommon, IDictionary<int, IBlock<TEnum>> dictionary, Table table, bool fullHydration = false);
    }
}
