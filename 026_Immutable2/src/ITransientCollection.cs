/*
 * Creates an IEditableCollection back from a transient one, completing the pair with
 * CreateTransientCollection. The generic form narrows the result to TPersistentCollection.
 */
namespace Immutable2
{
    public interface ITransientCollection
    {
        IEditableCollection CreatePersistentCollection();
    }

    public interface ITransientCollection<TPersistentCollection>
        : ITransientCollection
        where TPersistentCollection : IEditableCollection
    {
        new TPersistentCollection CreatePersistentCollection();
    }
}
