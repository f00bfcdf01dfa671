/*
 * Returns metadata as the IImmutableDictionary type that IMetadataAssigner accepts.
 */
namespace Immutable2
{
    public interface IMetadataProvider
    {
        IImmutableDictionary GetMetadata();
    }
}
