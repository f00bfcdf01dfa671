/*
 * Bindable token tree over its element source. It raises events when a node is selected, when a
 * context menu is requested through an IRequest wrapper, or when removal is requested. It also
 * exposes drag and drop events.
 */
using System;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Utils.Interfaces;

namespace CalroVex.PublicInterfaces.Tokens.Interfaces
{
    public interface ITokenTree<TEnum> : IListSource where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        IElementSource<TEnum> Nodes { get; }

        IGenericDragDrop<object> DragDropEvents { get; }

        event EventHandler<INodeDefinition<TEnum>> OnSelected;

        event EventHandler<IRequest<INodeDefinition<TEnum>>> OnContextMenuRequested;

        event EventHandler<INodeDefinition<TEnum>> OnRemoveRequested;
    }
}
