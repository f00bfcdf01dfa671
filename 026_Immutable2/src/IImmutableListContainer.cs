/*
 * Returns the underlying list typed as IImmutableList rather than object.
 */
namespace Immutable2
{
    public interface IImmutableListContainer
    {
        IImmutableList GetUnderlyingImmutableList();
    }
}
