/*
 * Returns the underlying dictionary typed as IImmutableDictionary rather than object.
 */
namespace Immutable2
{
    public interface IImmutableDictionaryContainer
    {
        IImmutableDictionary GetUnderlyingImmutableDictionary();
    }
}
