/*
 * Read-only view of base graph objects: enumerate them, test membership, and listen for Added and
 * Removed.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IReadOnlyGraphObjectCollection : IEnumerable<IGraphBaseObject>
    {
        bool Contains(IGraphBaseObject graphObject);

        event EventHandler Added;
        event EventHandler Removed;
    }
}
