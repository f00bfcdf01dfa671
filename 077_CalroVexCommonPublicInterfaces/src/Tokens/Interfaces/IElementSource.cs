namespace CalroVex.Common.PublicInterfaces.Tokens.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Element source definition that drives the tree.
    /// </summary>
    /// <typeparam name="TEnum">Type of element enumeration type</typeparam>
    public interface IElementSource<TEnum> : IListSource
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();

        /// <summary>
        /// Adds the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        void Add(INodeDefinition<TEnum> node);

        /// <summary>
        /// Removes the specified element.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void Remove(long id);

        /// <summary>
        /// Finds the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Founded node.</returns>
        INodeDefinition<TEnum> Find(long id);

        /// <summary>
        /// Finds all elements with the GUID.
        /// </summary>
        /// <param name="guid">The unique identifier.</param>
        /// <returns>List of elements.</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", MessageId = "System.Collections.Generic.IList`1<CalroVex.Common.PublicInterfaces.Tokens.Interfaces.INodeDefinition`1<TEnum>>", Justification = "This naming is generic nature of the generic framework.")]
        IList<INodeDefinition<TEnum>> Find(Guid guid);

        /// <summary>
        /// Replaces the text in the element.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="text">The text.</param>
        void ReplaceText(long id, string text);
    }
}
