namespace CalroVex.Common.PublicInterfaces.Tokens.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Tree node.
    /// </summary>
    /// <typeparam name="TEnum">Type of <c>ElementType</c> enumerator.</typeparam>
    public interface INodeDefinition<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        long Id { get; set; }

        /// <summary>
        /// Gets or sets the parent identifier.
        /// </summary>
        /// <value>The parent identifier.</value>
        long ParentId { get; set; }

        /// <summary>
        /// Gets or sets the type of the element.
        /// </summary>
        /// <value>The type of the element.</value>
        TEnum ElementType { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier, preferably persistent between
        /// individual sessions.
        /// </summary>
        /// <value>The unique identifier.</value>
        Guid Guid { get; set; }

        /// <summary>
        /// Gets or sets the text displayed in the tree.
        /// </summary>
        /// <value>The text.</value>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this node is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets the child nodes.
        /// </summary>
        /// <value>The children.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", MessageId = "System.Collections.Generic.IList`1<CalroVex.Common.PublicInterfaces.Tokens.Interfaces.INodeDefinition`1<TEnum>>", Justification = "This naming is generic nature of the generic framework.")]
        IList<INodeDefinition<TEnum>> Children { get; }
    }
}
