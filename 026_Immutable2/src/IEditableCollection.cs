/*
 * Pairs with ITransientCollection: an editable collection creates a transient one, and the generic
 * form narrows that result through its constraint.
 */
namespace Immutable2
{
    public interface IEditableCollection
    {
        ITransientCollection CreateTransientCollection();
    }

    public interface IEditableCollection<TTransientCollection>
        : IEditableCollection
        where TTransientCollection : ITransientCollection
    {
        new TTransientCollection CreateTransientCollection();
    }
}
