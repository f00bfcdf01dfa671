/*
 * Lets clients hear RequestEdit when a report graph block asks to be edited; the args carry the
 * block and context.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Delegates;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph
{
    public interface IGraphEvents<TEnum> where TEnum : struct, IConvertible, IComparable, IFormattable {
        event GenericEventHandler<IGraphEditRequestArgs<TEnum>> RequestEdit;
    }
}
