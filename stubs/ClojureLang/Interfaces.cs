// Stand-in for the interfaces of clojure.lang (Clojure's persistent collections for .NET), which
// no package registry serves. Only the members that 026_Immutable2 calls are declared.
using System.Collections.Generic;

namespace clojure.lang
{
    /// <summary>A collection that knows its size.</summary>
    public interface Counted
    {
        int count();
    }

    /// <summary>An immutable collection: cons returns a new collection and leaves this one as it was.</summary>
    public interface IPersistentCollection : Counted
    {
        IPersistentCollection cons(object o);

        /// <summary>Value equality with another collection.</summary>
        bool equiv(object o);
    }

    /// <summary>Lookup by key, with or without a value for a missing key.</summary>
    public interface ILookup
    {
        object valAt(object key);

        object valAt(object key, object notFound);
    }

    /// <summary>A persistent collection whose values are reached by key.</summary>
    public interface Associative : IPersistentCollection, ILookup
    {
        bool containsKey(object key);

        Associative assoc(object key, object val);
    }

    /// <summary>One key and its value, as a map enumerates them.</summary>
    public interface IMapEntry
    {
        object key();

        object val();
    }

    /// <summary>A persistent map; enumerating it gives its entries.</summary>
    public interface IPersistentMap : Associative, IEnumerable<IMapEntry>
    {
        new IPersistentMap assoc(object key, object val);

        IPersistentMap without(object key);
    }

    /// <summary>A persistent set.</summary>
    public interface IPersistentSet : IPersistentCollection
    {
        IPersistentSet disjoin(object key);

        bool contains(object key);
    }

    /// <summary>Access by position.</summary>
    public interface Indexed : Counted
    {
        object nth(int i);

        object nth(int i, object notFound);
    }

    /// <summary>A sequence: its first item and the rest, or null when nothing follows.</summary>
    public interface ISeq
    {
        object first();

        ISeq next();
    }

    /// <summary>A collection that can be walked from its end.</summary>
    public interface Reversible
    {
        /// <summary>The items from last to first, or null when the collection is empty.</summary>
        ISeq rseq();
    }

    /// <summary>A persistent vector: keys are the positions 0 to count - 1.</summary>
    public interface IPersistentVector : Associative, Indexed, Reversible
    {
        new IPersistentVector cons(object o);

        /// <summary>Sets the item at i; i equal to count appends.</summary>
        IPersistentVector assocN(int i, object val);
    }

    /// <summary>A collection that can hand out a transient copy for a batch of edits.</summary>
    public interface IEditableCollection
    {
        ITransientCollection asTransient();
    }

    /// <summary>
    /// A mutable copy made for a batch of edits: the edits change it in place, and persistent()
    /// freezes it into a persistent collection, after which it cannot be used again.
    /// </summary>
    public interface ITransientCollection
    {
        ITransientCollection conj(object val);

        IPersistentCollection persistent();
    }

    public interface ITransientAssociative : ITransientCollection, ILookup
    {
        ITransientAssociative assoc(object key, object val);
    }

    /// <summary>A transient that can say whether it holds a key.</summary>
    public interface ITransientAssociative2 : ITransientAssociative
    {
        bool containsKey(object key);
    }

    public interface ITransientMap : ITransientAssociative, Counted
    {
        new ITransientMap assoc(object key, object val);

        ITransientMap without(object key);

        new IPersistentMap persistent();
    }

    public interface ITransientSet : ITransientCollection, Counted
    {
        ITransientSet disjoin(object key);

        bool contains(object key);
    }

    public interface ITransientVector : ITransientAssociative, Indexed
    {
        ITransientVector assocN(int i, object val);
    }

    /// <summary>An object that carries a metadata map.</summary>
    public interface IMeta
    {
        /// <summary>The metadata, or null when there is none.</summary>
        IPersistentMap meta();
    }

    /// <summary>An object that can be copied with other metadata.</summary>
    public interface IObj : IMeta
    {
        IObj withMeta(IPersistentMap meta);
    }
}
