/*
 * Defines immutable key/value pair structs with value equality over both parts: one holds objects
 * and one is generic. Equality compares key and value with the default comparer. The hash adds the
 * two hash codes, counting null as zero. ToString prints <key value>, with null written out. The
 * generic form also exposes its members as objects through the non-generic entry interface.
 */
using System;
using System.Collections.Generic;

namespace Immutable2
{
    public readonly struct AssociativeEntry : IAssociativeEntry, IEquatable<AssociativeEntry>
    {
        public AssociativeEntry(object key, object value)
        {
            Key = key;
            Value = value;
        }

        public object Key { get; }
        public object Value { get; }

        public override bool Equals(object? obj)
        {
            // Only another non-generic entry can match, so a generic AssociativeEntry with the
            // same key and value compares unequal.
            if (obj is AssociativeEntry entry)
            {
                return Equals(entry);
            }

            return false;
        }

        public bool Equals(AssociativeEntry other)
            => EqualityComparer<object>.Default.Equals(Key, other.Key)
               &&
               EqualityComparer<object>.Default.Equals(Value, other.Value)
            ;

        /// <summary>
        /// For boxed ints, key 2 and value 3 hash as 2 + 3 = 5, since an int hashes to itself.
        /// </summary>
        public override int GetHashCode()
            => (Key?.GetHashCode() ?? 0)
               +
               (Value?.GetHashCode() ?? 0)
            ;

        public override string ToString()
            => $"<{Key?.ToString() ?? "null"} {Value?.ToString() ?? "null"}>";
    }

    public readonly struct AssociativeEntry<TKey, TValue> : IAssociativeEntry<TKey, TValue>, IAssociativeEntry, IEquatable<AssociativeEntry<TKey, TValue>>
    {
        public AssociativeEntry(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; }
        public TValue Value { get; }

        public override bool Equals(object? obj)
        {
            if (obj is AssociativeEntry<TKey, TValue> entry)
            {
                return Equals(entry);
            }

            return false;
        }
        
        public bool Equals(AssociativeEntry<TKey, TValue> other)
            =>
                EqualityComparer<TKey>.Default.Equals(Key, other.Key)
                &&
                EqualityComparer<TValue>.Default.Equals(Value, other.Value)
            ;

        public override int GetHashCode()
            =>
                (Key?.GetHashCode() ?? 0)
                +
                (Value?.GetHashCode() ?? 0)
            ;

        public override string ToString() => $"<{Key?.ToString() ?? "null"} {Value?.ToString() ?? "null"}>";

        /// <summary>
        /// Reading through the non-generic interface boxes value-type keys and values.
        /// </summary>
        object IAssociativeEntry.Key => Key;
        object IAssociativeEntry.Value => Value;
    }
}
