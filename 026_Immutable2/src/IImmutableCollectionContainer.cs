/*
 * Returns an underlying immutable collection typed only as object, so callers must cast.
 */
namespace Immutable2
{
    public interface IImmutableCollectionContainer
    {
        object GetUnderlyingImmutableCollection();
    }
}
