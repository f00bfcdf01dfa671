using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks {
    /// <summary>
    /// interface for a block, which is always a table.
    /// </summary>
    public interface IBlock<TEnum> : ITableBlockDefinition<TEnum> where TEnum : struct, System.IConvertible, System.IComparable, System.IFormattable {
        /// <summary>
        /// data source for updates. This cast is not type specific, so the implementer
        /// must be properly configured as is the case with all blocks, the block creator
        /// must match the provider.
        /// </summary>
        ITableAdapter<TEnum> Source { get; set; }

        /// <summary>
        /// provides a custom column collection. See the report table definition object to
        /// determine the behavior of different representaiton values and behavior. In some
        /// cases, columns can be added during report callback, this feature provides for
        /// visibility to the report column callback.
        /// </summary>
        IList<string> DefinedColumns { get; set; }

        /// <summary>
        /// this flag is set by the implementer when the client views settings indicate that the
        /// number or identity of displayed columns, excluding data ans static, has changed. This
        /// flag must be set immediately after displaying the UI.
        /// </summary>
        bool ColumnsNeedChanging { get; set; }
    }
}
