/*
 * Implements a mutable builder for a list of value-type elements, stored as a 32-way trie of leaf
 * arrays plus a separate tail array holding the last 1 to 32 elements. The add, associate and set
 * overloads convert their input to T and call AddValue, which appends, or SetValue, which
 * overwrites or appends at Count; reads go through GetArrayForIndex, which returns the tail or
 * walks the trie five index bits per level. Nodes carry the root's edit key, and EnsureEditable
 * treats a null value in that key as frozen. CreatePersistentCollection clears the key and hands
 * the trie and a trimmed tail to an ImmutableValueTypeList, after which edits and Count throw. The
 * TImplementation overloads only cast the instance returned by the matching plain call.
 */
using System.Threading.Tasks;
using Immutable2.Internal;

namespace Immutable2 {
    public sealed class TransientValueTypeList<T> : ITransientValueTypeList<T> where T : struct {
        /// <summary>
        /// Number of stored elements across trie and tail; valid indexes are 0 to m_count - 1, and
        /// GetTailOffset derives the tail's start from it.
        /// </summary>
        private int m_count;
        /// <summary>
        /// Trie root; its UniqueEditKey is the key given to nodes this transient creates, the flag
        /// EnsureEditable tests, and what CreatePersistentCollection clears.
        /// </summary>
        private Node m_root;
        /// <summary>
        /// Holds the elements from GetTailOffset() onward at slot index &amp; 31; it may be shorter
        /// than 32, and AddValue grows it to 32 when an append reaches its end.
        /// </summary>
        private T[] m_tail;
        /// <summary>
        /// Bit shift of the root level, a multiple of 5; GetArrayForIndex descends one level per 5,
        /// so at shift 5 the root's children are the leaf arrays.
        /// </summary>
        private int m_shift;

        /// <summary>
        /// Stores the parts as given without copying, so the tail array passed in is written
        /// directly; the root's edit key must hold a non-null value or every editing call throws.
        /// </summary>
        internal TransientValueTypeList( int count, Node root, T[] tail, int shift ) {
            m_count = count;
            m_root  = root;
            m_tail  = tail;
            m_shift = shift;
        }

        /// <summary>
        /// Returns the element boxed, with the same range check and IndexOutOfRangeException as
        /// GetAt.
        /// </summary>
        object IIndexLookup.this[int index] {
            get {
                return GetAt( index );
            }
        }

        /// <summary>
        /// Unlike the indexers and GetAt, this throws InvalidOperationException once
        /// CreatePersistentCollection has run.
        /// </summary>
        public int Count {
            get {
                EnsureEditable();
                return m_count;
            }
        }

        /// <summary>
        /// Throws IndexOutOfRangeException outside 0..Count-1 and does not check editability, so it
        /// still reads after the list is frozen.
        /// </summary>
        public T this[int index] {
            get {
                return GetAt( index );
            }
        }

        /// <summary>
        /// The type pattern rejects null and any other type, so those throw InvalidCastException
        /// before anything is appended.
        /// </summary>
        public ITransientValueTypeList<T> Add( object value ) {
            EnsureEditable();
            if ( value is T value_typed ) {
                AddValue( value_typed );
                return this;
            }
            else {
                throw new System.InvalidCastException();
            }
        }

        /// <summary>
        /// Each element is unboxed to T as it is reached: a wrong type throws InvalidCastException
        /// and null throws NullReferenceException, with earlier elements already appended.
        /// </summary>
        public ITransientValueTypeList<T> Add( System.Collections.Generic.IEnumerable<object> values ) {
            EnsureEditable();
            foreach ( object value in values ) {
                AddValue( (T)value );
            }
            return this;
        }

        /// <summary>
        /// A null or empty array changes nothing; otherwise values are appended in array order, and
        /// a failed unbox keeps those appended before it.
        /// </summary>
        public ITransientValueTypeList<T> Add( params object[] values ) {
            EnsureEditable();
            if ( values == null || values.Length == 0 ) {
                return this;
            }
            int dst_index = 0;
            int dst_index_max = values.Length;
            while ( dst_index < dst_index_max ) {
                AddValue( (T)values[dst_index] );
                dst_index++;
            }
            return this;
        }

        /// <summary>
        /// The field's KeyInstance is what gets stored; a null field passes null on instead.
        /// </summary>
        public ITransientValueTypeList<T> Add( IField field ) {
            return Add( field != null ? field.KeyInstance : null );
        }

        /// <summary>
        /// The projection is lazy, so each field's KeyInstance is read only as the sequence
        /// overload appends it.
        /// </summary>
        public ITransientValueTypeList<T> Add( System.Collections.Generic.IEnumerable<IField> fields ) {
            return Add( System.Linq.Enumerable.Select( fields, ( f ) => f.KeyInstance ) );
        }

        /// <summary>
        /// Same loop as the object array overload, reading each field's KeyInstance and unboxing it
        /// to T; a null element throws NullReferenceException and keeps the elements appended
        /// before it.
        /// </summary>
        public ITransientValueTypeList<T> Add( params IField[] fields ) {
            EnsureEditable();
            if ( fields == null || fields.Length == 0 ) {
                return this;
            }
            int dst_index = 0;
            int dst_index_max = fields.Length;
            while ( dst_index < dst_index_max ) {
                AddValue( (T)fields[dst_index].KeyInstance );
                dst_index++;
            }
            return this;
        }

        /// <summary>
        /// Forwards through the non-generic IField overload.
        /// </summary>
        public ITransientValueTypeList<T> Add<TValue>( IField<TValue> field ) {
            return Add( (IField)field );
        }

        public ITransientValueTypeList<T> Add<TValue>( System.Collections.Generic.IEnumerable<IField<TValue>> fields ) {
            return Add( System.Linq.Enumerable.Select( fields, ( f ) => f.KeyInstance ) );
        }

        /// <summary>
        /// Converts the array to IField[] by array covariance, so no copy is made.
        /// </summary>
        public ITransientValueTypeList<T> Add<TValue>( params IField<TValue>[] fields ) {
            return Add( (IField[])fields );
        }

        /// <summary>
        /// Field&lt;TValue&gt; gets its own overloads, which read KeyInstance directly instead of
        /// forwarding.
        /// </summary>
        public ITransientValueTypeList<T> Add<TValue>( Field<TValue> field ) {
            EnsureEditable();
            AddValue( (T)field.KeyInstance );
            return this;
        }

        public ITransientValueTypeList<T> Add<TValue>( System.Collections.Generic.IEnumerable<Field<TValue>> fields ) {
            EnsureEditable();
            foreach ( Field<TValue> field in fields ) {
                AddValue( (T)field.KeyInstance );
            }
            return this;
        }

        public ITransientValueTypeList<T> Add<TValue>( params Field<TValue>[] fields ) {
            EnsureEditable();
            if ( fields == null || fields.Length == 0 ) {
                return this;
            }
            int dst_index = 0;
            int dst_index_max = fields.Length;
            while ( dst_index < dst_index_max ) {
                AddValue( (T)fields[dst_index].KeyInstance );
                dst_index++;
            }
            return this;
        }

        /// <summary>
        /// Runs the plain Add and then casts; a TImplementation this instance doesn't convert to
        /// throws InvalidCastException only after the value has been added.
        /// </summary>
        public TImplementation Add<TImplementation>( object value ) {
            return (TImplementation)Add( value );
        }

        public TImplementation Add<TImplementation>( System.Collections.Generic.IEnumerable<object> values ) {
            return (TImplementation)Add( values );
        }

        public TImplementation Add<TImplementation>( params object[] values ) {
            return (TImplementation)Add( values );
        }

        public TImplementation Add<TImplementation>( IField field ) {
            return (TImplementation)Add( field );
        }

        public TImplementation Add<TImplementation>( System.Collections.Generic.IEnumerable<IField> fields ) {
            return (TImplementation)Add( fields );
        }

        public TImplementation Add<TImplementation>( params IField[] fields ) {
            return (TImplementation)Add( fields );
        }

        public TImplementation Add<TValue, TImplementation>( IField<TValue> field ) {
            return (TImplementation)Add( field );
        }

        public TImplementation Add<TValue, TImplementation>( System.Collections.Generic.IEnumerable<IField<TValue>> fields ) {
            return (TImplementation)Add( fields );
        }

        public TImplementation Add<TValue, TImplementation>( params IField<TValue>[] fields ) {
            return (TImplementation)Add( fields );
        }

        public TImplementation Add<TValue, TImplementation>( Field<TValue> field ) {
            return (TImplementation)Add( field );
        }

        public TImplementation Add<TValue, TImplementation>( System.Collections.Generic.IEnumerable<Field<TValue>> fields ) {
            return (TImplementation)Add( fields );
        }

        public TImplementation Add<TValue, TImplementation>( params Field<TValue>[] fields ) {
            return (TImplementation)Add( fields );
        }

        /// <summary>
        /// Overload resolution picks the strongly typed Add(T), so no boxing or unboxing happens
        /// here.
        /// </summary>
        public TImplementation Add<TImplementation>( T value ) {
            return (TImplementation)Add( value );
        }

        public TImplementation Add<TImplementation>( System.Collections.Generic.IEnumerable<T> values ) {
            return (TImplementation)Add( values );
        }

        public TImplementation Add<TImplementation>( params T[] values ) {
            return (TImplementation)Add( values );
        }

        /// <summary>
        /// Awaits the typed async add, then casts the returned instance.
        /// </summary>
        public async System.Threading.Tasks.ValueTask<TImplementation> AddAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<T> values, System.Threading.CancellationToken cancellationToken ) {
            return (TImplementation)await AddAsync( values, cancellationToken ).ConfigureAwait( false );
        }

        /// <summary>
        /// Values are appended as they arrive; cancellation or a failing source ends the loop but
        /// keeps everything appended so far. ConfigureAwait(false) lets continuations run without
        /// the captured context.
        /// </summary>
        public async System.Threading.Tasks.ValueTask<ITransientValueTypeList<T>> AddAsync( System.Collections.Generic.IAsyncEnumerable<T> values, System.Threading.CancellationToken cancellationToken ) {
            EnsureEditable();
            await foreach ( T value in values.WithCancellation( cancellationToken ).ConfigureAwait( false ) ) {
                AddValue( value );
            }
            return this;
        }

        /// <summary>
        /// Each element is unboxed to T as it arrives, with the same failure rules as the
        /// synchronous object sequence.
        /// </summary>
        public async System.Threading.Tasks.ValueTask<ITransientValueTypeList<T>> AddAsync( System.Collections.Generic.IAsyncEnumerable<object> values, System.Threading.CancellationToken cancellationToken ) {
            EnsureEditable();
            await foreach ( object value in values.WithCancellation( cancellationToken ).ConfigureAwait( false ) ) {
                AddValue( (T)value );
            }
            return this;
        }

        /// <summary>
        /// Reads each field's KeyInstance; a null field throws NullReferenceException mid-stream.
        /// </summary>
        public async System.Threading.Tasks.ValueTask<ITransientValueTypeList<T>> AddAsync( System.Collections.Generic.IAsyncEnumerable<IField> fields, System.Threading.CancellationToken cancellationToken ) {
            EnsureEditable();
            await foreach ( IField field in fields.WithCancellation( cancellationToken ).ConfigureAwait( false ) ) {
                AddValue( (T)field.KeyInstance );
            }
            return this;
        }

        public async System.Threading.Tasks.ValueTask<ITransientValueTypeList<T>> AddAsync<TValue>( System.Collections.Generic.IAsyncEnumerable<IField<TValue>> fields, System.Threading.CancellationToken cancellationToken ) {
            EnsureEditable();
            await foreach ( IField<TValue> field in fields.WithCancellation( cancellationToken ).ConfigureAwait( false ) ) {
                AddValue( (T)field.KeyInstance );
            }
            return this;
        }

        public async System.Threading.Tasks.ValueTask<ITransientValueTypeList<T>> AddAsync<TValue>( System.Collections.Generic.IAsyncEnumerable<Field<TValue>> fields, System.Threading.CancellationToken cancellationToken ) {
            EnsureEditable();
            await foreach ( Field<TValue> field in fields.WithCancellation( cancellationToken ).ConfigureAwait( false ) ) {
                AddValue( (T)field.KeyInstance );
            }
            return this;
        }

        /// <summary>
        /// Cast-only wrapper over the matching async overload, as with the ones that follow.
        /// </summary>
        public async System.Threading.Tasks.ValueTask<TImplementation> AddAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<object> values, System.Threading.CancellationToken cancellationToken ) {
            return (TImplementation)await AddAsync( values, cancellationToken ).ConfigureAwait( false );
        }

        public async System.Threading.Tasks.ValueTask<TImplementation> AddAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<IField> fields, System.Threading.CancellationToken cancellationToken ) {
            return (TImplementation)await AddAsync( fields, cancellationToken ).ConfigureAwait( false );
        }

        public async System.Threading.Tasks.ValueTask<TImplementation> AddAsync<TValue, TImplementation>( System.Collections.Generic.IAsyncEnumerable<IField<TValue>> fields, System.Threading.CancellationToken cancellationToken ) {
            return (TImplementation)await AddAsync( fields, cancellationToken ).ConfigureAwait( false );
        }

        public async System.Threading.Tasks.ValueTask<TImplementation> AddAsync<TValue, TImplementation>( System.Collections.Generic.IAsyncEnumerable<Field<TValue>> fields, System.Threading.CancellationToken cancellationToken ) {
            return (TImplementation)await AddAsync( fields, cancellationToken ).ConfigureAwait( false );
        }

        /// <summary>
        /// Single-value path with no conversion.
        /// </summary>
        public ITransientValueTypeList<T> Add( T value ) {
            EnsureEditable();
            AddValue( value );
            return this;
        }

        /// <summary>
        /// The sequence is enumerated once; an exception from it leaves earlier values appended.
        /// </summary>
        public ITransientValueTypeList<T> Add( System.Collections.Generic.IEnumerable<T> values ) {
            EnsureEditable();
            foreach ( T value in values ) {
                AddValue( value );
            }
            return this;
        }

        /// <summary>
        /// A null or empty array is a no-op.
        /// </summary>
        public ITransientValueTypeList<T> Add( params T[] values ) {
            EnsureEditable();
            if ( values == null || values.Length == 0 ) {
                return this;
            }
            int dst_index = 0;
            int dst_index_max = values.Length;
            while ( dst_index < dst_index_max ) {
                AddValue( values[dst_index] );
                dst_index++;
            }
            return this;
        }

        /// <summary>
        /// GetArrayForIndex returns the leaf or the tail, and the low five bits pick the slot, e.g.
        /// index 70 reads slot 70 &amp; 31 = 6.
        /// </summary>
        public T GetAt( int index ) {
            T[] node = GetArrayForIndex( index );
            if ( node == null ) {
                throw new System.IndexOutOfRangeException();
            }
            return node[index & 0x01f];
        }

        /// <summary>
        /// Out-of-range indexes, negatives included, return defaultValue instead of throwing.
        /// </summary>
        public T GetAt( int index, T defaultValue ) {
            T[] node = GetArrayForIndex( index );
            if ( node == null ) {
                return defaultValue;
            }
            return node[index & 0x01f];
        }

        /// <summary>
        /// The value is unboxed first, then the key must be a boxed int: an index below Count is
        /// overwritten, Count itself appends, and anything else throws ArgumentOutOfRangeException.
        /// </summary>
        public ITransientValueTypeList<T> Associate( object key, object value ) {
            EnsureEditable();
            SetValueWithKeyNullCheck( key, (T)value );
            return this;
        }

        /// <summary>
        /// An odd length is rejected before any write, so the list stays unchanged. Pairs apply
        /// left to right: [0, a, 0, b] leaves b at index 0, and on a list of 2, [2, x, 3, y]
        /// appends x then y, since the first append makes 3 a valid append index.
        /// </summary>
        public ITransientValueTypeList<T> Associate( params object[] keyValuePairs ) {
            EnsureEditable();
            int key_value_pairs_length = keyValuePairs != null ? keyValuePairs.Length : 0;
            if ( key_value_pairs_length == 0 ) {
                return this;
            }
            if ( key_value_pairs_length % 2 != 0 ) {
                throw new System.ArgumentException( "There must be an even number of elements in the array", nameof( keyValuePairs ) );
            }
            int key_value_pair_index = 0;
            while ( key_value_pair_index < key_value_pairs_length ) {
                SetValueWithKeyNullCheck( keyValuePairs[key_value_pair_index], (T)keyValuePairs[key_value_pair_index + 1] );
                key_value_pair_index += 2;
            }
            return this;
        }

        /// <summary>
        /// Key and value are read from one enumerator in turn; an odd count shows up only at the
        /// end, so [0, a, 1] writes a at index 0 and then throws.
        /// </summary>
        public ITransientValueTypeList<T> Associate( System.Collections.Generic.IEnumerable<object> keyValuePairs ) {
            EnsureEditable();
            using ( System.Collections.Generic.IEnumerator<object> key_value_pairs = keyValuePairs.GetEnumerator() ) {
                while ( key_value_pairs.MoveNext() ) {
                    object key = key_value_pairs.Current;
                    if ( !key_value_pairs.MoveNext() ) {
                        throw new System.ArgumentException( "There must be an even number of elements in the enumerable", nameof( keyValuePairs ) );
                    }
                    SetValueWithKeyNullCheck( key, (T)key_value_pairs.Current );
                }
            }
            return this;
        }

        /// <summary>
        /// Keys that Internal.Functions.CheckIfShouldSkipAssociativeEntryKey flags return at once,
        /// without the editability check; other keys go through Associate(object, object).
        /// </summary>
        public ITransientValueTypeList<T> Associate( AssociativeEntry associativeEntry ) {
            object key = associativeEntry.Key;
            if ( Internal.Functions.CheckIfShouldSkipAssociativeEntryKey( key ) ) {
                return this;
            }
            return Associate( key, associativeEntry.Value );
        }

        public ITransientValueTypeList<T> Associate( IAssociativeEntry associativeEntry ) {
            object key = associativeEntry.Key;
            if ( Internal.Functions.CheckIfShouldSkipAssociativeEntryKey( key ) ) {
                return this;
            }
            return Associate( key, associativeEntry.Value );
        }

        /// <summary>
        /// Entries are applied in order, skipping flagged keys; a failure keeps the entries already
        /// applied.
        /// </summary>
        public ITransientValueTypeList<T> Associate( System.Collections.Generic.IEnumerable<AssociativeEntry> associativeEntries ) {
            EnsureEditable();
            foreach ( AssociativeEntry associativeEntry in associativeEntries ) {
                object key = associativeEntry.Key;
                if ( !Internal.Functions.CheckIfShouldSkipAssociativeEntryKey( key ) ) {
                    SetValueWithKeyNullCheck( key, (T)associativeEntry.Value );
                }
            }
            return this;
        }

        public ITransientValueTypeList<T> Associate( System.Collections.Generic.IEnumerable<IAssociativeEntry> associativeEntries ) {
            EnsureEditable();
            foreach ( IAssociativeEntry associativeEntry in associativeEntries ) {
                object key = associativeEntry.Key;
                if ( !Internal.Functions.CheckIfShouldSkipAssociativeEntryKey( key ) ) {
                    SetValueWithKeyNullCheck( key, (T)associativeEntry.Value );
                }
            }
            return this;
        }

        /// <summary>
        /// Binds each array slot by reference rather than reading the entry into a copy; skip and
        /// apply rules match the sequence overload.
        /// </summary>
        public ITransientValueTypeList<T> Associate( params AssociativeEntry[] associativeEntries ) {
            EnsureEditable();
            if ( associativeEntries == null || associativeEntries.Length == 0 ) {
                return this;
            }
            int dst_index = 0;
            int dst_index_max = associativeEntries.Length;
            while ( dst_index < dst_index_max ) {
                ref AssociativeEntry associativeEntry = ref associativeEntries[dst_index];
                object key = associativeEntry.Key;
                if ( !Internal.Functions.CheckIfShouldSkipAssociativeEntryKey( key ) ) {
                    SetValueWithKeyNullCheck( key, (T)associativeEntry.Value );
                }
                dst_index++;
            }
            return this;
        }

        public ITransientValueTypeList<T> Associate( params IAssociativeEntry[] associativeEntries ) {
            EnsureEditable();
            if ( associativeEntries == null || associativeEntries.Length == 0 ) {
                return this;
            }
            int dst_index = 0;
            int dst_index_max = associativeEntries.Length;
            while ( dst_index < dst_index_max ) {
                IAssociativeEntry associativeEntry = associativeEntries[dst_index];
                object key = associativeEntry.Key;
                if ( !Internal.Functions.CheckIfShouldSkipAssociativeEntryKey( key ) ) {
                    SetValueWithKeyNullCheck( key, (T)associativeEntry.Value );
                }
                dst_index++;
            }
            return this;
        }

        public TImplementation Associate<TImplementation>( object key, object value ) {
            return (TImplementation)Associate( key, value );
        }

        public TImplementation Associate<TImplementation>( params object[] keyValuePairs ) {
            return (TImplementation)Associate( keyValuePairs );
        }

        public TImplementation Associate<TImplementation>( System.Collections.Generic.IEnumerable<object> keyValuePairs ) {
            return (TImplementation)Associate( keyValuePairs );
        }

        public TImplementation Associate<TImplementation>( AssociativeEntry associativeEntry ) {
            return (TImplementation)Associate( associativeEntry );
        }

        public TImplementation Associate<TImplementation>( IAssociativeEntry associativeEntry ) {
            return (TImplementation)Associate( associativeEntry );
        }

        public TImplementation Associate<TImplementation>( System.Collections.Generic.IEnumerable<AssociativeEntry> associativeEntries ) {
            return (TImplementation)Associate( associativeEntries );
        }

        public TImplementation Associate<TImplementation>( System.Collections.Generic.IEnumerable<IAssociativeEntry> associativeEntries ) {
            return (TImplementation)Associate( associativeEntries );
        }

        public TImplementation Associate<TImplementation>( params AssociativeEntry[] associativeEntries ) {
            return (TImplementation)Associate( associativeEntries );
        }

        public TImplementation Associate<TImplementation>( params IAssociativeEntry[] associativeEntries ) {
            return (TImplementation)Associate( associativeEntries );
        }

        /// <summary>
        /// The token goes to GetAsyncEnumerator, and await using disposes the enumerator even when
        /// the odd-count ArgumentException is thrown.
        /// </summary>
        public async System.Threading.Tasks.ValueTask<ITransientValueTypeList<T>> AssociateAsync( System.Collections.Generic.IAsyncEnumerable<object> keyValuePairs, System.Threading.CancellationToken cancellationToken ) {
            EnsureEditable();
            System.Collections.Generic.IAsyncEnumerator<object> key_value_pairs = keyValuePairs.GetAsyncEnumerator( cancellationToken );
            await using ( key_value_pairs.ConfigureAwait( false ) ) {
                while ( await key_value_pairs.MoveNextAsync().ConfigureAwait( false ) ) {
                    object key = key_value_pairs.Current;
                    if ( !await key_value_pairs.MoveNextAsync().ConfigureAwait( false ) ) {
                        throw new System.ArgumentException( "There must be an even number of elements in the enumerable", nameof( keyValuePairs ) );
                    }
                    SetValueWithKeyNullCheck( key, (T)key_value_pairs.Current );
                }
            }
            return this;
        }

        /// <summary>
        /// Applied as entries arrive; cancellation keeps earlier writes.
        /// </summary>
        public async System.Threading.Tasks.ValueTask<ITransientValueTypeList<T>> AssociateAsync( System.Collections.Generic.IAsyncEnumerable<AssociativeEntry> associativeEntries, System.Threading.CancellationToken cancellationToken ) {
            EnsureEditable();
            await foreach ( AssociativeEntry associativeEntry in associativeEntries.WithCancellation( cancellationToken ).ConfigureAwait( false ) ) {
                object key = associativeEntry.Key;
                if ( !Internal.Functions.CheckIfShouldSkipAssociativeEntryKey( key ) ) {
                    SetValueWithKeyNullCheck( key, (T)associativeEntry.Value );
                }
            }
            return this;
        }

        public async System.Threading.Tasks.ValueTask<ITransientValueTypeList<T>> AssociateAsync( System.Collections.Generic.IAsyncEnumerable<IAssociativeEntry> associativeEntries, System.Threading.CancellationToken cancellationToken ) {
            EnsureEditable();
            await foreach ( IAssociativeEntry associativeEntry in associativeEntries.WithCancellation( cancellationToken ).ConfigureAwait( false ) ) {
                object key = associativeEntry.Key;
                if ( !Internal.Functions.CheckIfShouldSkipAssociativeEntryKey( key ) ) {
                    SetValueWithKeyNullCheck( key, (T)associativeEntry.Value );
                }
            }
            return this;
        }

        public async System.Threading.Tasks.ValueTask<TImplementation> AssociateAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<object> keyValuePairs, System.Threading.CancellationToken cancellationToken ) {
            return (TImplementation)await AssociateAsync( keyValuePairs, cancellationToken ).ConfigureAwait( false );
        }

        public async System.Threading.Tasks.ValueTask<TImplementation> AssociateAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<AssociativeEntry> associativeEntries, System.Threading.CancellationToken cancellationToken ) {
            return (TImplementation)await AssociateAsync( associativeEntries, cancellationToken ).ConfigureAwait( false );
        }

        public async System.Threading.Tasks.ValueTask<TImplementation> AssociateAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<IAssociativeEntry> associativeEntries, System.Threading.CancellationToken cancellationToken ) {
            return (TImplementation)await AssociateAsync( associativeEntries, cancellationToken ).ConfigureAwait( false );
        }

        /// <summary>
        /// Only boxed int keys can match, so a boxed long or short with the same number returns
        /// false.
        /// </summary>
        public bool ContainsKey( object key ) {
            if ( key is int index ) {
                return CheckIfIndexIsInBounds( index );
            }
            else {
                return false;
            }
        }

        public bool ContainsKey( IField field ) {
            return ContainsKey( field.KeyInstance );
        }

        public bool ContainsKey<TValue>( IField<TValue> field ) {
            return ContainsKey( field.KeyInstance );
        }

        public bool ContainsKey<TValue>( Field<TValue> field ) {
            return ContainsKey( field.KeyInstance );
        }

        /// <summary>
        /// Freezing is one-way: after the key reset, every EnsureEditable call on this instance
        /// throws.
        /// </summary>
        public IImmutableValueTypeList<T> CreatePersistentCollection() {
            EnsureEditable();
            // Mark this as not being able to edit
            m_root.UniqueEditKey.Reset( null );
            // If the tail holds fewer than 32 values, we must pare down
            // the length of the array so that it fits the persistent list
            int tail_length = m_count - GetTailOffset();
            T[] tail;
            // Trims a partial tail to its exact length: count 40 gives offset 32 and an 8-element
            // copy, count 0 an empty array. Count 32 gives offset 0 and length 32, so the tail
            // array itself is shared.
            if ( tail_length < 32 ) {
                tail = new T[tail_length];
                System.Array.Copy( m_tail, tail, tail_length );
            }
            else {
                tail = m_tail;
            }
            // The persistent list shares this trie rather than a copy; the transient can no longer
            // change it.
            return new ImmutableValueTypeList<T>( m_count, m_root, tail, m_shift );
        }

        IEditableCollection ITransientCollection.CreatePersistentCollection() {
            return CreatePersistentCollection();
        }

        public TValue Get<TValue>( IField field ) {
            return Get<TValue>( field.KeyInstance );
        }

        public TValue Get<TValue>( IField<TValue> field ) {
            return Get<TValue>( field.KeyInstance );
        }

        public TValue Get<TValue>( Field<TValue> field ) {
            return Get<TValue>( field.KeyInstance );
        }

        /// <summary>
        /// A null key throws InvalidCastException, as does a non-int key when unboxed; an
        /// out-of-range index throws IndexOutOfRangeException.
        /// </summary>
        public TValue Get<TValue>( object key ) {
            if ( key == null ) {
                throw new System.InvalidCastException();
            }
            return GetAt<TValue>( (int)key );
        }

        public TValue Get<TValue>( IField field, TValue defaultValue ) {
            return Get( field.KeyInstance, defaultValue );
        }

        public TValue Get<TValue>( IField<TValue> field, TValue defaultValue ) {
            return Get( field.KeyInstance, defaultValue );
        }

        public TValue Get<TValue>( Field<TValue> field, TValue defaultValue ) {
            return Get( field.KeyInstance, defaultValue );
        }

        /// <summary>
        /// Non-int or out-of-range keys return defaultValue before the type is compared, so a
        /// TValue other than T throws only for an index in range.
        /// </summary>
        public TValue Get<TValue>( object key, TValue defaultValue ) {
            if ( key is int index ) {
                if ( CheckIfIndexIsInBounds( index ) ) {
                    return GetAt<TValue>( index, defaultValue );
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Non-int keys throw InvalidCastException; out-of-range ints throw
        /// IndexOutOfRangeException from GetAt.
        /// </summary>
        public T Get( object key ) {
            if ( key is int index ) {
                return GetAt( index );
            }
            throw new System.InvalidCastException();
        }

        /// <summary>
        /// Both non-int and out-of-range keys give defaultValue.
        /// </summary>
        public T Get( object key, T defaultValue ) {
            if ( key is int index ) {
                return GetAt( index, defaultValue );
            }
            return defaultValue;
        }

        /// <summary>
        /// The exact type check makes Unsafe.As a plain reinterpretation with no conversion, so a
        /// list of int read as long throws InvalidCastException.
        /// </summary>
        public TValue GetAt<TValue>( int index ) {
            if ( typeof( T ) == typeof( TValue ) ) {
                T value = GetAt( index );
                return System.Runtime.CompilerServices.Unsafe.As<T, TValue>( ref value );
            }
            throw new System.InvalidCastException();
        }

        /// <summary>
        /// The default goes through the same reinterpretation into T, so it is returned unchanged
        /// when the index is missing.
        /// </summary>
        public TValue GetAt<TValue>( int index, TValue defaultValue ) {
            if ( typeof( T ) == typeof( TValue ) ) {
                T defaultValue_T = System.Runtime.CompilerServices.Unsafe.As<TValue, T>( ref defaultValue );
                T value = GetAt( index, defaultValue_T );
                return System.Runtime.CompilerServices.Unsafe.As<T, TValue>( ref value );
            }
            throw new System.InvalidCastException();
        }

        /// <summary>
        /// The value is unboxed to T before any index check.
        /// </summary>
        public ITransientValueTypeList<T> SetValueAt( int index, object value ) {
            return SetValueAt( index, (T)value );
        }

        public TImplementation SetValueAt<TImplementation>( int index, object value ) {
            return (TImplementation)SetValueAt( index, (T)value );
        }

        /// <summary>
        /// Index rules are those of SetValue: overwrite in range, append at Count,
        /// ArgumentOutOfRangeException otherwise.
        /// </summary>
        public ITransientValueTypeList<T> SetValueAt( int index, T value ) {
            EnsureEditable();
            SetValue( index, value );
            return this;
        }

        public TImplementation SetValueAt<TImplementation>( int index, T value ) {
            return (TImplementation)SetValueAt( index, value );
        }

        public bool TryGet<TValue>( IField field, out TValue value ) {
            return TryGet( field.KeyInstance, out value );
        }

        public bool TryGet<TValue>( IField<TValue> field, out TValue value ) {
            return TryGet( field.KeyInstance, out value );
        }

        public bool TryGet<TValue>( Field<TValue> field, out TValue value ) {
            return TryGet( field.KeyInstance, out value );
        }

        /// <summary>
        /// The type is compared before the key, so a mismatched TValue throws even for a missing
        /// key, unlike Get with a default.
        /// </summary>
        public bool TryGet<TValue>( object key, out TValue value ) {
            if ( typeof( T ) == typeof( TValue ) ) {
                if ( TryGet( key, out T value_T ) ) {
                    value = System.Runtime.CompilerServices.Unsafe.As<T, TValue>( ref value_T );
                    return true;
                }
                else {
                    value = default;
                    return false;
                }
            }
            throw new System.InvalidCastException();
        }

        /// <summary>
        /// Non-int or out-of-range keys return false with value set to default.
        /// </summary>
        public bool TryGet( object key, out T value ) {
            if ( key is int index ) {
                T[] node;
                if ( ( node = GetArrayForIndex( index ) ) != null ) {
                    value = node[index & 0x01f];
                    return true;
                }
            }
            value = default;
            return false;
        }

        /// <summary>
        /// The fresh ReferenceAtom wraps a new non-null object, so EnsureEditable passes; the clone
        /// is shallow, so child nodes stay shared with the source and only the root's slots are
        /// this copy's own.
        /// </summary>
        internal static Node MakeEditableRoot( Node node ) {
            // Shallow clone of the array of node
            return new Node( new ReferenceAtom<object>( new object() ), ( (System.Array)node.Array ).Clone() );
        }

        /// <summary>
        /// The clone keeps the source length, so a trimmed tail stays short until AddValue grows it
        /// to 32.
        /// </summary>
        internal static T[] MakeEditableTail( T[] tail ) {
            // Copy of tail
            return (T[])tail.Clone();
        }

        /// <summary>
        /// The root's edit key value is the editability flag; CreatePersistentCollection sets it to
        /// null.
        /// </summary>
        private void EnsureEditable() {
            if ( m_root.UniqueEditKey.Get() == null ) {
                throw new System.InvalidOperationException( "Transient used after CreatePersistentCollection call" );
            }
        }

        /// <summary>
        /// A node already tagged with this transient's key is returned as is; any other gets a copy
        /// of its array under that key, leaving the original for whatever else shares it.
        /// </summary>
        private Node EnsureEditable( Node node ) {
            // If our edit key isnt the same, we have to clone it
            if ( node.UniqueEditKey == m_root.UniqueEditKey ) {
                return node;
            }
            return new Node( m_root.UniqueEditKey, ( (System.Array)node.Array ).Clone() );
        }

        /// <summary>
        /// Called before m_count is incremented, so m_count - 1 is the last index in the full tail.
        /// With count 64 and shift 5, subidx = (63 &gt;&gt; 5) &amp; 31 = 1, so the tail becomes
        /// leaf 1 of the copied root. Each level's array is copied, so existing nodes are never
        /// written.
        /// </summary>
        private Node AddTailNode( int level, Node parent, Node tailnode ) {
            int subidx = ( ( ( m_count - 1 ) >> level ) & 0x01f );
            Node[] arr = (Node[])( (System.Array)parent.Array ).Clone();
            Node ret = new Node( parent.UniqueEditKey, arr );
            Node nodeToAdd;
            if ( level == 5 ) // Bottom level
            {
                nodeToAdd = tailnode;
            }
            else {
                // The child comes from the original parent; an empty slot gets a new chain down to
                // the tail leaf.
                Node child = ( (Node[])parent.Array )[subidx];
                nodeToAdd = ( child != null ) ? AddTailNode( level - 5, child, tailnode ) : CreateNewPath( m_root.UniqueEditKey, level - 5, tailnode );
            }
            arr[subidx] = nodeToAdd;
            return ret;
        }

        /// <summary>
        /// Builds a chain of new nodes, each holding the next in slot 0, until level 0 returns the
        /// given node; level 10 puts two new nodes above it.
        /// </summary>
        private static Node CreateNewPath( ReferenceAtom<object> edit, int level, Node node ) {
            if ( level == 0 ) {
                return node;
            }

            Node[] arr = new Node[32];
            Node ret = new Node( edit, arr );
            arr[0] = CreateNewPath( edit, level - 5, node );

            return ret;
        }

        /// <summary>
        /// Below 32 elements everything is tail. Otherwise (count - 1) is rounded down to a
        /// multiple of 32, so the tail holds 1 to 32 elements: count 33 gives 32, count 64 gives
        /// 32, count 65 gives 64.
        /// </summary>
        private int GetTailOffset() {
            if ( m_count < 32 ) {
                return 0;
            }
            else {
                return ( ( m_count - 1 ) >> 5 ) << 5;
            }
        }

        /// <summary>
        /// Returns null for out-of-range indexes, which callers turn into an exception, a default
        /// or false. With shift 10 and index 1500, the walk takes child (1500 &gt;&gt; 10) &amp; 31
        /// = 1, then child (1500 &gt;&gt; 5) &amp; 31 = 14, then callers read slot 1500 &amp; 31 =
        /// 28.
        /// </summary>
        private T[] GetArrayForIndex( int index ) {
            if ( CheckIfIndexIsInBounds( index ) ) {
                if ( index >= GetTailOffset() ) {
                    return m_tail;
                }
                Node node = m_root;
                for ( int level = m_shift; level > 0; level -= 5 ) {
                    node = ( (Node[])node.Array )[ ( index >> level ) & 0x01f ];
                }
                return (T[])node.Array;
            }
            return null;
        }

        /// <summary>
        /// Copies each node on the path from this level down, writes the value at slot index &amp;
        /// 31 in the leaf copy, and returns the new node, which SetValue stores as m_root; siblings
        /// off the path stay shared.
        /// </summary>
        private Node ReplaceValueInTree( int level, Node node, int index, T value ) {
            node = EnsureEditable( node );
            Node ret = new Node( node.UniqueEditKey, ( (System.Array)node.Array ).Clone() );
            if ( level == 0 ) {
                ( (T[])ret.Array )[index & 0x01f] = value;
            }
            else {
                int subidx = ( index >> level ) & 0x01f;
                ( (Node[])ret.Array )[subidx] = ReplaceValueInTree( level - 5, ( (Node[])node.Array )[subidx], index, value );
            }
            return ret;
        }

        /// <summary>
        /// Appends at index m_count, into the tail if it has room, otherwise by pushing the full
        /// tail into the trie and starting a new tail with this value.
        /// </summary>
        private void AddValue( T value ) {
            int i = m_count;
            // Room in tail?
            if ( i - GetTailOffset() < 32 ) {
                T[] tail = m_tail;
                // The offset is a multiple of 32, so index & 31 equals index - offset here, e.g.
                // count 40 writes slot 8.
                int tailLen = i & 0x01f;
                int actualTailLen = m_tail.Length;
                // Simulate an extensible array by checking if we are wanting to
                // write to one past the end of the actual, allocated array.
                if ( tailLen >= actualTailLen ) {
                    // If true, allocate a new array of length 32 and copy over the
                    // old tail so that this "append at the end" is justified
                    m_tail = new T[32];
                    // Copies only the slots the short tail actually had; the rest start as
                    // default.
                    System.Array.Copy( tail, m_tail, actualTailLen );
                }
                m_tail[tailLen] = value;
                m_count++;
                return;
            }

            // Full tail, push into tree
            ReferenceAtom<object> edit = m_root.UniqueEditKey;
            // The full tail array becomes the leaf itself, not a copy, and a fresh array replaces
            // m_tail, so the leaf is never written again through m_tail.
            Node tailnode = new Node( edit, m_tail );
            m_tail = new T[32];
            m_tail[0] = value;
            int newshift = m_shift;
            // Overflow root?
            Node newroot;
            // The root is full when the trie already holds 32^(shift/5) leaves: with shift 5,
            // count 1056 gives 33 > 32, so a new root takes the old root in slot 0 and a path to
            // the tail in slot 1, and the shift becomes 10; count 1024 gives 32 > 32 false and
            // uses AddTailNode.
            if ( ( m_count >> 5 ) > ( 1 << m_shift ) ) {
                Node[] arr = new Node[32];
                newroot = new Node( edit, arr );
                arr[0] = m_root;
                arr[1] = CreateNewPath( edit, m_shift, tailnode );
                newshift += 5;
            }
            else {
                newroot = AddTailNode( m_shift, m_root, tailnode );
            }
            m_root = newroot;
            m_shift = newshift;
            m_count++;
        }

        /// <summary>
        /// Index rules: in range overwrites, exactly Count appends, anything else, including
        /// negatives, throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetValue( int index, T value ) {
            if ( CheckIfIndexIsInBounds( index ) ) {
                if ( index >= GetTailOffset() ) {
                    // The tail belongs to this transient, so it is written in place without
                    // copying.
                    m_tail[index & 0x01f] = value;
                    return;
                }
                m_root = ReplaceValueInTree( m_shift, m_root, index, value );
                return;
            }
            if ( index == m_count ) {
                AddValue( value );
                return;
            }
            throw new System.ArgumentOutOfRangeException( nameof( index ) );
        }

        /// <summary>
        /// A negative index fails the first test, so callers never use it for bit masking.
        /// </summary>
        private bool CheckIfIndexIsInBounds( int index ) {
            return index >= 0 && index < m_count;
        }

        /// <summary>
        /// Null throws InvalidCastException here; a key that is not a boxed int throws
        /// InvalidCastException when unboxed.
        /// </summary>
        private void SetValueWithKeyNullCheck( object key, T value ) {
            if ( key == null ) {
                throw new System.InvalidCastException();
            }
            SetValue( (int)key, value );
        }
    }
}
