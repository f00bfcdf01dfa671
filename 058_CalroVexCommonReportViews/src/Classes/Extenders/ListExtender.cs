/*
 * Adds each item of a sequence to any ICollection in enumeration order, one Add call per item.
 */
using System.Collections.Generic;

namespace CalroVex.Common.ReportViews.Classes.Extenders {
    static class ListExtender {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> enumerable) {
            foreach (var item in enumerable) {
                collection.Add(item);
            }
        }
    }
}
