/*
 * Returns a T; IAtom<T> builds on this with Swap, Reset and hooks.
 */
namespace Immutable2
{
    public interface IReference<T>
    {
        T Get();
    }
}
