/*
 * Fixes SetValueAt's result type on the interface, hiding the untyped method.
 */
namespace Immutable2
{
    public interface IIndexAddative<TImplementation> : IIndexAddative
        where TImplementation : IIndexAddative
    {
        new TImplementation SetValueAt(int index, object value);
    }
}
