/*
 * A token tree node holding its long id, its parent's id, element type, Guid, text, visibility and
 * children. The tree is therefore expressed both by ParentId and by Children.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.PublicInterfaces.Tokens.Interfaces
{
    public interface INodeDefinition<TEnum> where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        long Id { get; set; }
        long ParentId { get; set; }
        TEnum ElementType { get; set; }
        Guid Guid { get; set; }
        string Text { get; set; }
        bool IsVisible { get; set; }

        IList<INodeDefinition<TEnum>> Children { get; }
    }
}
