/*
 * Declares a factory that yields a sequence of untyped immutable dictionaries.
 */
using Immutable2;

namespace CalroVex.Common.General;

public interface IComPortDescriptorEnumerableFactory
{
    System.Collections.Generic.IEnumerable<IImmutableDictionary> CreateComPortDescriptorsEnumerable();
}
