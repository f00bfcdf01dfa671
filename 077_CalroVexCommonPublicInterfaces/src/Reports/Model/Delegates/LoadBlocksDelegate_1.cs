using System;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Delegates {
    /// <summary>
    /// delegate for the LoadBlocksEvent
    /// </summary>
    /// <param name="dataSettings"> The IReportDataSettings object will provide the set of blocks to be loaded.
    /// It will also be used to provide the e.Cancel field for response to the request to save the report.
    /// The process will be query based.</param>
    [Obsolete("DEPRECATED: USE BlockLoadDelegate instead!")]
    public delegate void LoadBlocksDelegate<TEnum>(IReportDataSettings<TEnum> dataSettings) where TEnum : struct, IConvertible, IComparable, IFormattable;
}
