/*
 * Takes metadata as an IImmutableDictionary and returns a TContainer.
 */
namespace Immutable2
{
    public interface IMetadataAssigner<TContainer>
    {
        TContainer AssignMetadata(IImmutableDictionary metadata);
    }
}
