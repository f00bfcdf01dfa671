// Stand-in for clojure.lang's persistent map classes (APersistentMap, PersistentArrayMap and its
// transient), which no package registry serves. Copy-on-write over an insertion-ordered table:
// assoc and without return a new map and leave the old one unchanged; a transient edits its own
// copy in place until persistent() freezes it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace clojure.lang
{
    /// <summary>A key and its value.</summary>
    public sealed class MapEntry : IMapEntry
    {
        private readonly object _key;
        private readonly object _val;

        public MapEntry(object key, object val)
        {
            _key = key;
            _val = val;
        }

        public object key() => _key;

        public object val() => _val;

        public override string ToString() => "[" + _key + " " + _val + "]";
    }

    /// <summary>
    /// Entries in insertion order with an index from key to position. A table owned by a
    /// persistent map is never changed; edits work on a copy.
    /// </summary>
    internal sealed class EntryTable
    {
        // Dictionary keys cannot be null, so a null key is stored under this marker.
        private static readonly object NullKey = new object();

        private readonly List<object> _keys;
        private readonly List<object> _vals;
        private readonly Dictionary<object, int> _index;

        public EntryTable()
        {
            _keys = new List<object>();
            _vals = new List<object>();
            _index = new Dictionary<object, int>();
        }

        private EntryTable(EntryTable other)
        {
            _keys = new List<object>(other._keys);
            _vals = new List<object>(other._vals);
            _index = new Dictionary<object, int>(other._index);
        }

        public int Count => _keys.Count;

        public EntryTable Copy() => new EntryTable(this);

        public int IndexOf(object key) => _index.TryGetValue(key ?? NullKey, out int i) ? i : -1;

        public object KeyAt(int i) => _keys[i];

        public object ValueAt(int i) => _vals[i];

        /// <summary>Sets the key's value, adding the key at the end when it is new.</summary>
        public void Put(object key, object val)
        {
            int i = IndexOf(key);
            if (i >= 0)
            {
                _vals[i] = val;
            }
            else
            {
                _index[key ?? NullKey] = _keys.Count;
                _keys.Add(key);
                _vals.Add(val);
            }
        }

        /// <summary>Removes the key; later entries move down one place.</summary>
        public void Remove(object key)
        {
            int i = IndexOf(key);
            if (i < 0)
            {
                return;
            }
            _keys.RemoveAt(i);
            _vals.RemoveAt(i);
            _index.Remove(key ?? NullKey);
            for (int j = i; j < _keys.Count; j++)
            {
                _index[_keys[j] ?? NullKey] = j;
            }
        }

        public object Get(object key, object notFound)
        {
            int i = IndexOf(key);
            return i >= 0 ? _vals[i] : notFound;
        }
    }

    /// <summary>Base of the persistent maps: lookup, equality, hashing, enumeration and metadata.</summary>
    public abstract class APersistentMap : IPersistentMap, IObj, IEditableCollection,
        IEnumerable<KeyValuePair<object, object>>
    {
        internal readonly EntryTable Table;
        private readonly IPersistentMap _meta;

        internal APersistentMap(EntryTable table, IPersistentMap meta)
        {
            Table = table;
            _meta = meta;
        }

        /// <summary>Makes a map of the same kind over the given table.</summary>
        internal abstract APersistentMap Create(EntryTable table, IPersistentMap meta);

        public int count() => Table.Count;

        public object valAt(object key) => Table.Get(key, null);

        public object valAt(object key, object notFound) => Table.Get(key, notFound);

        public bool containsKey(object key) => Table.IndexOf(key) >= 0;

        public IPersistentMap assoc(object key, object val)
        {
            int i = Table.IndexOf(key);
            // The same map comes back when the key already holds this very value.
            if (i >= 0 && ReferenceEquals(Table.ValueAt(i), val))
            {
                return this;
            }
            EntryTable table = Table.Copy();
            table.Put(key, val);
            return Create(table, _meta);
        }

        Associative Associative.assoc(object key, object val) => assoc(key, val);

        public IPersistentMap without(object key)
        {
            // Removing a key that is not there changes nothing, so the same map comes back.
            if (Table.IndexOf(key) < 0)
            {
                return this;
            }
            EntryTable table = Table.Copy();
            table.Remove(key);
            return Create(table, _meta);
        }

        /// <summary>Adds an entry (an IMapEntry or a KeyValuePair) or every entry of another map.</summary>
        public IPersistentCollection cons(object o)
        {
            if (o is IMapEntry entry)
            {
                return assoc(entry.key(), entry.val());
            }
            if (o is KeyValuePair<object, object> pair)
            {
                return assoc(pair.Key, pair.Value);
            }
            if (o is IPersistentMap map)
            {
                IPersistentMap result = this;
                foreach (IMapEntry e in map)
                {
                    result = result.assoc(e.key(), e.val());
                }
                return result;
            }
            throw new ArgumentException("Only a map entry or a map can be added to a map", nameof(o));
        }

        public ITransientCollection asTransient() => new TransientArrayMap(Table.Copy(), _meta);

        public IPersistentMap meta() => _meta;

        public IObj withMeta(IPersistentMap meta) => (IObj)Create(Table, meta);

        public bool equiv(object o) => Equals(o);

        /// <summary>Equal when the other is a map with the same keys, each holding an equal value; metadata is ignored.</summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (!(obj is IPersistentMap other) || other.count() != count())
            {
                return false;
            }
            object missing = new object();
            for (int i = 0; i < Table.Count; i++)
            {
                object otherValue = other.valAt(Table.KeyAt(i), missing);
                if (ReferenceEquals(otherValue, missing) || !Equals(Table.ValueAt(i), otherValue))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Independent of entry order, so equal maps hash alike.</summary>
        public override int GetHashCode()
        {
            int hash = 0;
            for (int i = 0; i < Table.Count; i++)
            {
                hash += (Table.KeyAt(i)?.GetHashCode() ?? 0) ^ (Table.ValueAt(i)?.GetHashCode() ?? 0);
            }
            return hash;
        }

        public IEnumerator<IMapEntry> GetEnumerator()
        {
            for (int i = 0; i < Table.Count; i++)
            {
                yield return new MapEntry(Table.KeyAt(i), Table.ValueAt(i));
            }
        }

        IEnumerator<KeyValuePair<object, object>> IEnumerable<KeyValuePair<object, object>>.GetEnumerator()
        {
            for (int i = 0; i < Table.Count; i++)
            {
                yield return new KeyValuePair<object, object>(Table.KeyAt(i), Table.ValueAt(i));
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString()
        {
            var text = new System.Text.StringBuilder("{");
            for (int i = 0; i < Table.Count; i++)
            {
                if (i > 0)
                {
                    text.Append(", ");
                }
                text.Append(Table.KeyAt(i)).Append(' ').Append(Table.ValueAt(i));
            }
            return text.Append('}').ToString();
        }
    }

    /// <summary>The persistent map; entries keep the order in which their keys were first added.</summary>
    public sealed class PersistentArrayMap : APersistentMap
    {
        public static readonly PersistentArrayMap EMPTY = new PersistentArrayMap(new EntryTable(), null);

        private PersistentArrayMap(EntryTable table, IPersistentMap meta)
            : base(table, meta)
        {
        }

        internal override APersistentMap Create(EntryTable table, IPersistentMap meta) => new PersistentArrayMap(table, meta);

        internal static PersistentArrayMap FromTable(EntryTable table, IPersistentMap meta) => new PersistentArrayMap(table, meta);
    }

    /// <summary>The transient map: edits change it in place until persistent() freezes it.</summary>
    internal sealed class TransientArrayMap : ITransientMap, ITransientAssociative2
    {
        private readonly EntryTable _table;
        private readonly IPersistentMap _meta;
        private bool _editable = true;

        internal TransientArrayMap(EntryTable table, IPersistentMap meta)
        {
            _table = table;
            _meta = meta;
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
            return _table.Count;
        }

        public object valAt(object key) => valAt(key, null);

        public object valAt(object key, object notFound)
        {
            EnsureEditable();
            return _table.Get(key, notFound);
        }

        public bool containsKey(object key)
        {
            EnsureEditable();
            return _table.IndexOf(key) >= 0;
        }

        public ITransientMap assoc(object key, object val)
        {
            EnsureEditable();
            _table.Put(key, val);
            return this;
        }

        ITransientAssociative ITransientAssociative.assoc(object key, object val) => assoc(key, val);

        public ITransientMap without(object key)
        {
            EnsureEditable();
            _table.Remove(key);
            return this;
        }

        public ITransientCollection conj(object val)
        {
            if (val is IMapEntry entry)
            {
                return assoc(entry.key(), entry.val());
            }
            if (val is KeyValuePair<object, object> pair)
            {
                return assoc(pair.Key, pair.Value);
            }
            throw new ArgumentException("Only a map entry can be added to a map", nameof(val));
        }

        public IPersistentMap persistent()
        {
            EnsureEditable();
            _editable = false;
            return PersistentArrayMap.FromTable(_table, _meta);
        }

        IPersistentCollection ITransientCollection.persistent() => persistent();
    }
}
