/*
 * Returns the underlying set typed as IImmutableSet rather than object.
 */
namespace Immutable2
{
    public interface IImmutableSetContainer
    {
        IImmutableSet GetUnderlyingImmutableSet();
    }
}
