// Stand-in for clojure.lang's persistent vectors (APersistentVector, its SubVector,
// PersistentVector and its transient), which no package registry serves. Copy-on-write over a
// list: cons and assocN return a new vector and leave the old one unchanged; a transient edits its
// own copy in place until persistent() freezes it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace clojure.lang
{
    /// <summary>Base of the persistent vectors: positional access, equality, hashing and enumeration.</summary>
    public abstract class APersistentVector : IPersistentVector, IEditableCollection, IEnumerable<object>
    {
        // Never changed once the vector is made.
        internal readonly List<object> Items;

        internal APersistentVector(List<object> items)
        {
            Items = items;
        }

        public int count() => Items.Count;

        public object nth(int i)
        {
            if (i < 0 || i >= Items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(i));
            }
            return Items[i];
        }

        public object nth(int i, object notFound) => i >= 0 && i < Items.Count ? Items[i] : notFound;

        public object valAt(object key) => valAt(key, null);

        public object valAt(object key, object notFound) =>
            VectorKeys.TryIndex(key, Items.Count, out int i) ? Items[i] : notFound;

        public bool containsKey(object key) => VectorKeys.TryIndex(key, Items.Count, out _);

        /// <summary>
        /// Every item is copied into a new list, so adding one costs time in proportion to the
        /// length; Clojure's vector shares structure with the old one instead.
        /// </summary>
        public IPersistentVector cons(object o)
        {
            var items = new List<object>(Items);
            items.Add(o);
            return new PersistentVector(items);
        }

        IPersistentCollection IPersistentCollection.cons(object o) => cons(o);

        public IPersistentVector assocN(int i, object val)
        {
            if (i == Items.Count)
            {
                return cons(val);
            }
            if (i < 0 || i > Items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(i));
            }
            var items = new List<object>(Items);
            items[i] = val;
            return new PersistentVector(items);
        }

        public Associative assoc(object key, object val) => assocN(VectorKeys.ToIndex(key), val);

        public ISeq rseq() => Items.Count == 0 ? null : new ReverseSeq(Items, Items.Count - 1);

        public ITransientCollection asTransient() => new TransientVector(new List<object>(Items));

        /// <summary>
        /// equiv here is plain Equals, which compares items with object.Equals, so a boxed int 1
        /// and a boxed long 1 differ; Clojure's equiv treats numbers of the same category as equal.
        /// </summary>
        public bool equiv(object o) => Equals(o);

        /// <summary>Equal when the other is a vector with equal items in the same order.</summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Only another IPersistentVector can be equal here; Clojure's vectors also compare
            // equal to lists and other sequential collections holding equal items in order.
            if (!(obj is IPersistentVector other) || other.count() != Items.Count)
            {
                return false;
            }
            for (int i = 0; i < Items.Count; i++)
            {
                if (!Equals(Items[i], other.nth(i)))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 1;
            foreach (object item in Items)
            {
                hash = unchecked(31 * hash + (item?.GetHashCode() ?? 0));
            }
            return hash;
        }

        public IEnumerator<object> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => "[" + string.Join(" ", Items) + "]";

        /// <summary>The items from start up to, not including, end of another vector.</summary>
        public sealed class SubVector : APersistentVector, IObj
        {
            private readonly IPersistentMap _meta;

            /// <summary>
            /// The slice is copied when the vector is made, and the inherited cons and assocN give
            /// a plain PersistentVector without the meta, whereas Clojure's SubVector keeps the
            /// source vector with offsets and returns a SubVector that keeps its meta.
            /// </summary>
            public SubVector(IPersistentMap meta, IPersistentVector v, int start, int end)
                : base(Slice(v, start, end))
            {
                _meta = meta;
            }

            private SubVector(List<object> items, IPersistentMap meta)
                : base(items)
            {
                _meta = meta;
            }

            private static List<object> Slice(IPersistentVector v, int start, int end)
            {
                if (start < 0 || end > v.count() || start > end)
                {
                    throw new ArgumentOutOfRangeException(nameof(start));
                }
                var items = new List<object>(end - start);
                for (int i = start; i < end; i++)
                {
                    items.Add(v.nth(i));
                }
                return items;
            }

            public IPersistentMap meta() => _meta;

            public IObj withMeta(IPersistentMap meta) => new SubVector(Items, meta);
        }
    }

    /// <summary>The persistent vector.</summary>
    public sealed class PersistentVector : APersistentVector
    {
        public static readonly PersistentVector EMPTY = new PersistentVector(new List<object>());

        internal PersistentVector(List<object> items)
            : base(items)
        {
        }
    }

    /// <summary>The transient vector: edits change it in place until persistent() freezes it.</summary>
    internal sealed class TransientVector : ITransientVector, ITransientAssociative2
    {
        private readonly List<object> _items;
        private bool _editable = true;

        internal TransientVector(List<object> items)
        {
            _items = items;
        }

        private void EnsureEditable()
        {
            if (!_editable)
            {
                throw new InvalidOperationException("Transient used after persistent! call");
            }
        }

        public int count()
        {
            EnsureEditable();
            return _items.Count;
        }

        public object nth(int i)
        {
            EnsureEditable();
            if (i < 0 || i >= _items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(i));
            }
            return _items[i];
        }

        public object nth(int i, object notFound)
        {
            EnsureEditable();
            return i >= 0 && i < _items.Count ? _items[i] : notFound;
        }

        public object valAt(object key) => valAt(key, null);

        public object valAt(object key, object notFound)
        {
            EnsureEditable();
            return VectorKeys.TryIndex(key, _items.Count, out int i) ? _items[i] : notFound;
        }

        public bool containsKey(object key)
        {
            EnsureEditable();
            return VectorKeys.TryIndex(key, _items.Count, out _);
        }

        public ITransientCollection conj(object val)
        {
            EnsureEditable();
            _items.Add(val);
            return this;
        }

        public ITransientVector assocN(int i, object val)
        {
            EnsureEditable();
            if (i == _items.Count)
            {
                _items.Add(val);
            }
            else if (i >= 0 && i < _items.Count)
            {
                _items[i] = val;
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(i));
            }
            return this;
        }

        public ITransientAssociative assoc(object key, object val) => assocN(VectorKeys.ToIndex(key), val);

        public IPersistentCollection persistent()
        {
            EnsureEditable();
            _editable = false;
            return new PersistentVector(_items);
        }
    }

    /// <summary>A vector's items walked from position index down to 0.</summary>
    internal sealed class ReverseSeq : ISeq
    {
        private readonly List<object> _items;
        private readonly int _index;

        internal ReverseSeq(List<object> items, int index)
        {
            _items = items;
            _index = index;
        }

        public object first() => _items[_index];

        public ISeq next() => _index == 0 ? null : new ReverseSeq(_items, _index - 1);
    }

    /// <summary>Vector keys are integer positions.</summary>
    internal static class VectorKeys
    {
        /// <summary>True when key is an integer of any integral type in 0 to count - 1.</summary>
        public static bool TryIndex(object key, int count, out int index)
        {
            index = -1;
            long value;
            switch (key)
            {
                case int i: value = i; break;
                case long l: value = l; break;
                case short s: value = s; break;
                case byte b: value = b; break;
                case sbyte sb: value = sb; break;
                case ushort us: value = us; break;
                case uint ui: value = ui; break;
                case ulong ul when ul <= long.MaxValue: value = (long)ul; break;
                default: return false;
            }
            if (value < 0 || value >= count)
            {
                return false;
            }
            index = (int)value;
            return true;
        }

        /// <summary>The position a key names; any key that is not an integer is refused.</summary>
        public static int ToIndex(object key)
        {
            if (TryIndex(key, int.MaxValue, out int index))
            {
                return index;
            }
            throw new ArgumentException("Key must be integer", nameof(key));
        }
    }
}
