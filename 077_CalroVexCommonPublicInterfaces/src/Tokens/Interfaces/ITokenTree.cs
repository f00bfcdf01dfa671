namespace CalroVex.Common.PublicInterfaces.Tokens.Interfaces
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using CalroVex.Common.PublicInterfaces.Core.Delegates;
    using CalroVex.Common.PublicInterfaces.Core.Interfaces;
    using CalroVex.Common.PublicInterfaces.Utils.Interfaces;

    /// <summary>
    /// Definition of <c>IListSource</c> style tree, whose items can be checked as well.
    /// </summary>
    /// <typeparam name="TEnum">Enumeration type, which defines allowed types of elements.</typeparam>
    public interface ITokenTree<TEnum> : IListSource
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Gets the nodes.
        /// </summary>
        /// <value>The nodes.</value>
        IElementSource<TEnum> Nodes { get; }

        /// <summary>
        /// Gets the drag drop events.
        /// </summary>
        /// <value>The drag drop events.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", MessageId = "CalroVex.Common.PublicInterfaces.Utils.Interfaces.IGenericDragDrop`1<System.Object>", Justification = "This naming is generic nature of the generic framework.")]
        IGenericDragDrop<object> DragDropEvents { get; }

        /// <summary>
        /// Occurs when node in the tree was selected.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", MessageId = "CalroVex.Common.PublicInterfaces.Tokens.Interfaces.INodeDefinition`1<TEnum>", Justification = "This naming is generic nature of the generic framework.")]
        event EventHandler<INodeDefinition<TEnum>> OnSelected;

        /// <summary>
        /// Called when [context menu requested].
        /// </summary>
        event EventHandler<IRequest<INodeDefinition<TEnum>>> OnContextMenuRequested;

        /// <summary>
        /// Called when [remove event called].
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "This is clear purpose in the case of literal tree nodes which must be something.")]
        event EventHandler<INodeDefinition<TEnum>> OnRemoveRequested;
    }
}
