/*
 * Sets an object at an int index, returning a caller-chosen TImplementation.
 */
namespace Immutable2
{
    public interface IIndexAddative
    {
        TImplementation SetValueAt<TImplementation>(int index, object value);
    }
}
