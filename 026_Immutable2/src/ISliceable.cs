/*
 * Declares slicing from a start index, with or without a length. The result type is either chosen
 * per call or fixed on the interface.
 */
namespace Immutable2
{
    public interface ISliceable
    {
        TImplementation Slice<TImplementation>(int start, int length);
        TImplementation Slice<TImplementation>(int start);
    }

    public interface ISliceable<TImplementation> : ISliceable
        where TImplementation : ISliceable
    {
        new TImplementation Slice(int start, int length);
        new TImplementation Slice(int start);
    }
}
