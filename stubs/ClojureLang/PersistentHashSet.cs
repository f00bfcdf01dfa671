// Stand-in for clojure.lang's PersistentHashSet and its transient, which no package registry
// serves. Copy-on-write over a HashSet: cons and disjoin return a new set and leave the old one
// unchanged; a transient edits its own copy in place until persistent() freezes it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace clojure.lang
{
    /// <summary>The persistent set.</summary>
    public sealed class PersistentHashSet : IPersistentSet, IEditableCollection, IEnumerable<object>
    {
        public static readonly PersistentHashSet EMPTY = new PersistentHashSet(new HashSet<object>());

        // Never changed once the set is made.
        private readonly HashSet<object> _items;

        private PersistentHashSet(HashSet<object> items)
        {
            _items = items;
        }

        internal static PersistentHashSet FromItems(HashSet<object> items) => new PersistentHashSet(items);

        public int count() => _items.Count;

        public bool contains(object key) => _items.Contains(key);

        public IPersistentCollection cons(object o)
        {
            // Adding an item that is already there changes nothing, so the same set comes back.
            if (_items.Contains(o))
            {
                return this;
            }
            var items = new HashSet<object>(_items);
            items.Add(o);
            return new PersistentHashSet(items);
        }

        public IPersistentSet disjoin(object key)
        {
            if (!_items.Contains(key))
            {
                return this;
            }
            var items = new HashSet<object>(_items);
            items.Remove(key);
            return new PersistentHashSet(items);
        }

        public ITransientCollection asTransient() => new TransientHashSet(new HashSet<object>(_items));

        public bool equiv(object o) => Equals(o);

        /// <summary>Equal when the other is a set with the same items.</summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (!(obj is IPersistentSet other) || other.count() != count())
            {
                return false;
            }
            foreach (object item in _items)
            {
                if (!other.contains(item))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Independent of item order, so equal sets hash alike.</summary>
        public override int GetHashCode()
        {
            int hash = 0;
            foreach (object item in _items)
            {
                hash += item?.GetHashCode() ?? 0;
            }
            return hash;
        }

        public IEnumerator<object> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => "#{" + string.Join(" ", _items) + "}";
    }

    /// <summary>The transient set: edits change it in place until persistent() freezes it.</summary>
    internal sealed class TransientHashSet : ITransientSet
    {
        private readonly HashSet<object> _items;
        private bool _editable = true;

        internal TransientHashSet(HashSet<object> items)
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

        public bool contains(object key)
        {
            EnsureEditable();
            return _items.Contains(key);
        }

        public ITransientCollection conj(object val)
        {
            EnsureEditable();
            _items.Add(val);
            return this;
        }

        public ITransientSet disjoin(object key)
        {
            EnsureEditable();
            _items.Remove(key);
            return this;
        }

        public IPersistentCollection persistent()
        {
            EnsureEditable();
            _editable = false;
            return PersistentHashSet.FromItems(_items);
        }
    }
}
