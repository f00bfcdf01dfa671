/*
 * Typed index setting: values must be TValue. The second interface fixes the result type, and its
 * constraint makes each result accept further typed SetValueAt calls.
 */
namespace Immutable2
{
    public interface IIndexAddativeStronglyTyped<TValue>
    {
        TImplementation SetValueAt<TImplementation>(int index, TValue value);
    }

    public interface IIndexAddativeStronglyTyped<TValue, TImplementation>
        : IIndexAddativeStronglyTyped<TValue>
        where TImplementation : IIndexAddativeStronglyTyped<TValue>
    {
        new TImplementation SetValueAt(int index, TValue value);
    }
}
