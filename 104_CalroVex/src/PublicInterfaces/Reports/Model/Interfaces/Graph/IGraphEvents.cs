using System;
using CalroVex.PublicInterfaces.Core.Delegates;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.Graph
{
    /// <summary>
    /// Events raised by a graph block.
    /// </summary>
    public interface IGraphEvents<TEnum> where TEnum: struct, IComparable, IFormattable, IConvertible
    {

        /// <summary>
        /// Edit requested, disables itself after being called.
        /// </summary>
        event GenericEventHandler<IGraphEditRequestArgs<TEnum>> RequestEdit;
    }
}
