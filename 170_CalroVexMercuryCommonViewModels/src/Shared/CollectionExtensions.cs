using System.Collections.Generic;

namespace CalroVex.MercuryCommonViewModels.Shared
{
    /// <summary>
    /// Adds a sequence to a collection one item at a time, in order, so an observable collection
    /// reports each addition.
    /// </summary>
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
