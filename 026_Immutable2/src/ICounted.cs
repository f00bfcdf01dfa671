/*
 * Exposes a read-only int Count to callers of any implementer.
 */
namespace Immutable2
{
    public interface ICounted
    {
        int Count { get; }
    }
}
