/*
 * Returns an IEnumerable<TElement> from GetReverseEnumerable.
 */
using System.Collections.Generic;

namespace Immutable2
{
    public interface IReversible<TElement>
    {
        IEnumerable<TElement> GetReverseEnumerable();
    }
}
