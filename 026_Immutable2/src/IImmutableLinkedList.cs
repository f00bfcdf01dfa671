/*
 * Declares a node type that yields its value, untyped or as a requested type, and the next node.
 * It is also counted, enumerable as objects, addable and reducible. AddWithoutReverse accepts
 * sequences of objects or fields and returns an IImmutableLinkedList.
 */
using System.Collections.Generic;

namespace Immutable2
{
    public interface IImmutableLinkedList : ICounted, IEnumerable<object>, IAdd<IImmutableLinkedList>, IAdd, IReducible<object>, IReducible
    {
        TValue GetValue<TValue>();
        object GetValue();
        IImmutableLinkedList GetNextNode();
        IImmutableLinkedList AddWithoutReverse(IEnumerable<object> values);
        IImmutableLinkedList AddWithoutReverse(IEnumerable<IField> values);
        IImmutableLinkedList AddWithoutReverse<TValue>(IEnumerable<IField<TValue>> values);
        IImmutableLinkedList AddWithoutReverse<TValue>(IEnumerable<Field<TValue>> values);
    }
}
