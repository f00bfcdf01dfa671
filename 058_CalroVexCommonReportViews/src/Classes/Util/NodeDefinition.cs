/*
 * Mutable tree node data whose child list comes from the Unity container's registration for that
 * list type.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    using Unity;

    using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;

    class NodeDefinition<TEnum> : INodeDefinition<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        public NodeDefinition(IUnityContainer container)
        {
            // The container is used only for the null check and the child list; reassigning the
            // parameter has no effect outside this constructor.
            container = container ?? throw new ArgumentNullException();
            Children = container.Resolve<IList<INodeDefinition<TEnum>>>();
            // Both ids start at -1 and IsVisible at true; Guid, Text and ElementType keep their
            // type defaults until set.
            Id = ParentId = -1;
            IsVisible = true;
        }

        public long Id { get; set; }

        public long ParentId { get; set; }

        public TEnum ElementType { get; set; }

        public Guid Guid { get; set; }

        public string Text { get; set; }

        public bool IsVisible { get; set; }

        public IList<INodeDefinition<TEnum>> Children { get; }
    }
}
