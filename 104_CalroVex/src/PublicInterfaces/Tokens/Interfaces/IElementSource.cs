/*
 * Element list behind ITokenTree.Nodes, bindable as an IListSource. Nodes are added, found,
 * removed and have their text replaced by long id, while a Guid lookup returns a list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalroVex.PublicInterfaces.Tokens.Interfaces
{
    public interface IElementSource<TEnum> : IListSource where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        void Clear();
        void Add(INodeDefinition<TEnum> node);
        void Remove(long id);

        INodeDefinition<TEnum> Find(long id);
        IList<INodeDefinition<TEnum>> Find(Guid guid);
        void ReplaceText(long id, string text);
    }
}
