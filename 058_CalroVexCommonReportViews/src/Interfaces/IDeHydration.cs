/*
 * Declares DeHydrate overloads for a whole report context, a field dictionary with its own enum T,
 * a block dictionary, or one table with a block dictionary. These mirror the dictionary shapes of
 * the Hydrate overloads in IHydration.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IDeHydration<TEnum, S>
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where           S : struct, IComparable, IFormattable, IConvertible
    {
        void DeHydrate(ICommonText txCommon, IReportContext<TEnum, S> context);

        void DeHydrate<T>(ICommonText txCommon, IDictionary<int, IFieldBlock<T>> dictionary) where T : struct, IComparable, IFormattable, IConvertible;
        void DeHydrate(ICommonText txCommon, IDictionary<int, IBlock<TEnum>> dictionary);
        void DeHydrate(ICommonText txCommon, Table table, IDictionary<int, IBlock<TEnum>> dictionary);
    }
}
