/*
 * Untyped counterpart of the generic transient set: it wraps a clojure.lang transient set of plain
 * objects. It adds overloads that accept IField, IField<TValue> and Field<TValue>, using each
 * field's KeyInstance as the element. Single-value and array removals call disjoin directly.
 * Sequence removals project fields to KeyInstance and reuse the object-based loops. Every edit
 * ends in WrapSetIfNecessary, which returns this wrapper when the library returned the same
 * transient and a new wrapper otherwise. CreatePersistentCollection freezes the contents into an
 * ImmutableSet.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Immutable2.Internal;

namespace Immutable2
{
    public sealed class TransientSet : ITransientSet
    {
        #region Fields

        /// <summary>
        /// The single clojure transient this wrapper edits; it is readonly, so whenever an edit
        /// yields a different transient object, a new TransientSet is created to hold it.
        /// </summary>
        private readonly clojure.lang.ITransientSet m_set;

        #endregion

        #region Constructors

        internal TransientSet( clojure.lang.ITransientSet set )
        {
            m_set = set;
        }

        #endregion

        public int Count => m_set.count();

        public ITransientSet Add( object value )
        {
            // conj returns ITransientCollection, so the cast restores the set type before
            // wrapping; callers must use the returned set, since it may differ from this.
            var newSet = (clojure.lang.ITransientSet)m_set.conj( value );
            return WrapSetIfNecessary( newSet );
        }

        public ITransientSet Add( System.Collections.Generic.IEnumerable<object> values )
        {
            clojure.lang.ITransientCollection set = m_set;
            // AddValues works on the broader ITransientCollection, so the local is declared with
            // that type and cast back to a set once all values are in.
            set = values.AddValues( set );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        public async System.Threading.Tasks.ValueTask<ITransientSet> AddAsync( System.Collections.Generic.IAsyncEnumerable<object> values, System.Threading.CancellationToken cancellationToken )
        {
            clojure.lang.ITransientCollection set = m_set;
            // ConfigureAwait(false) avoids resuming on the captured synchronization context; the
            // cancellation token is passed on to the enumeration helper.
            set = await values.AddValuesAsync( set, cancellationToken ).ConfigureAwait( false );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        public ITransientSet Add( params object[] values )
        {
            // Null and empty arrays return this at once, so AddValues never sees a null array;
            // Add() with no arguments therefore leaves the set and wrapper unchanged.
            if ( values == null || values.Length == 0 ) return this;

            clojure.lang.ITransientCollection set = m_set;
            set = values.AddValues( set );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        /// <summary>
        /// The element stored is the field's KeyInstance, not the field object, so ContainsKey and
        /// Remove with the same field find it again.
        /// </summary>
        public ITransientSet Add( IField field ) => Add( field.KeyInstance );

        public ITransientSet Add( System.Collections.Generic.IEnumerable<IField> fields )
        {
            clojure.lang.ITransientCollection set = m_set;
            // The whole IField sequence goes to the shared AddValues helper in one call rather
            // than through Add(IField) per item.
            set = fields.AddValues( set );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        public async System.Threading.Tasks.ValueTask<ITransientSet> AddAsync( System.Collections.Generic.IAsyncEnumerable<IField> fields, System.Threading.CancellationToken cancellationToken )
        {
            clojure.lang.ITransientCollection set = m_set;
            // Same flow as the synchronous overload, but the helper awaits each field from the
            // async source and honours the token.
            set = await fields.AddValuesAsync( set, cancellationToken ).ConfigureAwait( false );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        public ITransientSet Add( params IField[] fields )
        {
            // Same null-or-empty early return as the object array overload, applied before the
            // fields reach AddValues.
            if ( fields == null || fields.Length == 0 ) return this;

            clojure.lang.ITransientCollection set = m_set;
            set = fields.AddValues( set );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        /// <summary>
        /// Like the untyped IField overload, this adds the field's KeyInstance; TValue plays no
        /// part in what is stored.
        /// </summary>
        public ITransientSet Add<TValue>( IField<TValue> field ) => Add( field.KeyInstance );

        public ITransientSet Add<TValue>( System.Collections.Generic.IEnumerable<IField<TValue>> fields )
        {
            clojure.lang.ITransientCollection set = m_set;
            // IField<TValue> sequences use their own AddValues overload, with the same cast back
            // to ITransientSet afterwards.
            set = fields.AddValues( set );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        public async System.Threading.Tasks.ValueTask<ITransientSet> AddAsync<TValue>( System.Collections.Generic.IAsyncEnumerable<IField<TValue>> fields, System.Threading.CancellationToken cancellationToken )
        {
            clojure.lang.ITransientCollection set = m_set;
            set = await fields.AddValuesAsync( set, cancellationToken ).ConfigureAwait( false );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        public ITransientSet Add<TValue>( params IField<TValue>[] fields )
        {
            // An empty or null IField<TValue> array returns this without touching the transient.
            if ( fields == null || fields.Length == 0 ) return this;

            clojure.lang.ITransientCollection set = m_set;
            set = fields.AddValues( set );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        /// <summary>
        /// Field&lt;TValue&gt; is handled separately from IField&lt;TValue&gt;, again storing only
        /// KeyInstance.
        /// </summary>
        public ITransientSet Add<TValue>( Field<TValue> field ) => Add( field.KeyInstance );

        public ITransientSet Add<TValue>( System.Collections.Generic.IEnumerable<Field<TValue>> fields )
        {
            clojure.lang.ITransientCollection set = m_set;
            set = fields.AddValues( set );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        public async System.Threading.Tasks.ValueTask<ITransientSet> AddAsync<TValue>( System.Collections.Generic.IAsyncEnumerable<Field<TValue>> fields, System.Threading.CancellationToken cancellationToken )
        {
            clojure.lang.ITransientCollection set = m_set;
            set = await fields.AddValuesAsync( set, cancellationToken ).ConfigureAwait( false );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        public ITransientSet Add<TValue>( params Field<TValue>[] fields )
        {
            // An empty or null Field<TValue> array returns this without calling AddValues.
            if ( fields == null || fields.Length == 0 ) return this;

            clojure.lang.ITransientCollection set = m_set;
            set = fields.AddValues( set );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        /// <summary>
        /// Each TImplementation overload forwards to the matching typed overload and casts through
        /// object; the cast throws InvalidCastException when the returned wrapper is not a
        /// TImplementation.
        /// </summary>
        public TImplementation Add<TImplementation>( object value ) => (TImplementation)(object)Add( value );
        public TImplementation Add<TImplementation>( System.Collections.Generic.IEnumerable<object> values ) => (TImplementation)(object)Add( values );
        public async System.Threading.Tasks.ValueTask<TImplementation> AddAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<object> values, System.Threading.CancellationToken cancellationToken ) => (TImplementation)(object)await AddAsync( values, cancellationToken ).ConfigureAwait( false );
        public TImplementation Add<TImplementation>( params object[] values ) => (TImplementation)(object)Add( values );
        /// <summary>
        /// Field variants follow the same pattern, so the element stored is still KeyInstance,
        /// chosen by the forwarded overload.
        /// </summary>
        public TImplementation Add<TImplementation>( IField field ) => (TImplementation)(object)Add( field );
        public TImplementation Add<TImplementation>( System.Collections.Generic.IEnumerable<IField> fields ) => (TImplementation)(object)Add( fields );
        public async System.Threading.Tasks.ValueTask<TImplementation> AddAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<IField> fields, System.Threading.CancellationToken cancellationToken ) => (TImplementation)(object)await AddAsync( fields, cancellationToken ).ConfigureAwait( false );
        public TImplementation Add<TImplementation>( params IField[] fields ) => (TImplementation)(object)Add( fields );
        /// <summary>
        /// Here TValue must be named explicitly alongside TImplementation, since it cannot be
        /// inferred once the return type is given as a type argument.
        /// </summary>
        public TImplementation Add<TValue, TImplementation>( IField<TValue> field ) => (TImplementation)(object)Add( field );
        public TImplementation Add<TValue, TImplementation>( System.Collections.Generic.IEnumerable<IField<TValue>> fields ) => (TImplementation)(object)Add( fields );
        public async System.Threading.Tasks.ValueTask<TImplementation> AddAsync<TValue, TImplementation>( System.Collections.Generic.IAsyncEnumerable<IField<TValue>> fields, System.Threading.CancellationToken cancellationToken ) => (TImplementation)(object)await AddAsync( fields, cancellationToken ).ConfigureAwait( false );
        public TImplementation Add<TValue, TImplementation>( params IField<TValue>[] fields ) => (TImplementation)(object)Add( fields );
        public TImplementation Add<TValue, TImplementation>( Field<TValue> field ) => (TImplementation)(object)Add( field );
        public TImplementation Add<TValue, TImplementation>( System.Collections.Generic.IEnumerable<Field<TValue>> fields ) => (TImplementation)(object)Add( fields );
        public async System.Threading.Tasks.ValueTask<TImplementation> AddAsync<TValue, TImplementation>( System.Collections.Generic.IAsyncEnumerable<Field<TValue>> fields, System.Threading.CancellationToken cancellationToken ) => (TImplementation)(object)await AddAsync( fields, cancellationToken ).ConfigureAwait( false );
        public TImplementation Add<TValue, TImplementation>( params Field<TValue>[] fields ) => (TImplementation)(object)Add( fields );

        /// <summary>
        /// Removing a key that is not present is a no-op in the clojure set, so the same transient
        /// comes back and this is returned.
        /// </summary>
        public ITransientSet Remove( object key ) => WrapSetIfNecessary( m_set.disjoin( key ) );

        /// <summary>
        /// Field removals remove the KeyInstance, matching what the field Add overloads stored.
        /// </summary>
        public ITransientSet Remove( IField field ) => Remove( field.KeyInstance );
        public ITransientSet Remove<TValue>( IField<TValue> field ) => Remove( field.KeyInstance );
        public ITransientSet Remove<TValue>( Field<TValue> field ) => Remove( field.KeyInstance );

        public ITransientSet Remove( System.Collections.Generic.IEnumerable<object> keys )
        {
            clojure.lang.ITransientSet set = m_set;
            // Each disjoin result feeds the next call, so every key is removed from the latest
            // transient; for keys {a, b}, set becomes disjoin(disjoin(m_set, a), b).
            foreach ( object key in keys )
            {
                set = set.disjoin( key );
            }
            return WrapSetIfNecessary( set );
        }

        public async System.Threading.Tasks.ValueTask<ITransientSet> RemoveAsync( System.Collections.Generic.IAsyncEnumerable<object> keys, System.Threading.CancellationToken cancellationToken )
        {
            clojure.lang.ITransientSet set = m_set;
            // The token is supplied to GetAsyncEnumerator, and await using disposes the enumerator
            // even when iteration throws or is cancelled.
            var enumerator = keys.GetAsyncEnumerator( cancellationToken );
            await using ( enumerator.ConfigureAwait( false ) )
            {
                while ( await enumerator.MoveNextAsync().ConfigureAwait( false ) )
                {
                    set = set.disjoin( enumerator.Current );
                }
            }
            return WrapSetIfNecessary( set );
        }

        /// <summary>
        /// Select projects lazily, so each field's KeyInstance is read only as the object-based
        /// Remove loop reaches it.
        /// </summary>
        public ITransientSet Remove( System.Collections.Generic.IEnumerable<IField> fields ) => Remove( fields.Select( k => k.KeyInstance ) );

        /// <summary>
        /// The async projection is likewise lazy; cancellation and disposal are handled by the
        /// object-based RemoveAsync it forwards to.
        /// </summary>
        public System.Threading.Tasks.ValueTask<ITransientSet> RemoveAsync( System.Collections.Generic.IAsyncEnumerable<IField> fields, System.Threading.CancellationToken cancellationToken ) => RemoveAsync( fields.Select( k => k.KeyInstance ), cancellationToken );

        public ITransientSet Remove<TValue>( System.Collections.Generic.IEnumerable<IField<TValue>> fields ) => Remove( fields.Select( k => k.KeyInstance ) );

        public System.Threading.Tasks.ValueTask<ITransientSet> RemoveAsync<TValue>( System.Collections.Generic.IAsyncEnumerable<IField<TValue>> fields, System.Threading.CancellationToken cancellationToken ) => RemoveAsync( fields.Select( k => k.KeyInstance ), cancellationToken );

        public ITransientSet Remove<TValue>( System.Collections.Generic.IEnumerable<Field<TValue>> fields ) => Remove( fields.Select( k => k.KeyInstance ) );

        public System.Threading.Tasks.ValueTask<ITransientSet> RemoveAsync<TValue>( System.Collections.Generic.IAsyncEnumerable<Field<TValue>> fields, System.Threading.CancellationToken cancellationToken ) => RemoveAsync( fields.Select( k => k.KeyInstance ), cancellationToken );

        /// <summary>
        /// No empty-array guard is needed: with zero keys the loop never runs, set remains m_set,
        /// and WrapSetIfNecessary returns this.
        /// </summary>
        public ITransientSet Remove( params object[] keys )
        {
            clojure.lang.ITransientSet set = m_set;
            for ( int i = 0, l = keys.Length; i < l; i++ )
            {
                set = set.disjoin( keys[ i ] );
            }
            return WrapSetIfNecessary( set );
        }

        /// <summary>
        /// Reads KeyInstance from each field in turn, so an IField array removes exactly what the
        /// IField Add overloads inserted.
        /// </summary>
        public ITransientSet Remove( params IField[] fields )
        {
            clojure.lang.ITransientSet set = m_set;
            for ( int i = 0, l = fields.Length; i < l; i++ )
            {
                set = set.disjoin( fields[ i ].KeyInstance );
            }
            return WrapSetIfNecessary( set );
        }

        /// <summary>
        /// Same loop as the IField array overload, for IField&lt;TValue&gt; elements.
        /// </summary>
        public ITransientSet Remove<TValue>( params IField<TValue>[] fields )
        {
            clojure.lang.ITransientSet set = m_set;
            for ( int i = 0, l = fields.Length; i < l; i++ )
            {
                set = set.disjoin( fields[ i ].KeyInstance );
            }
            return WrapSetIfNecessary( set );
        }

        /// <summary>
        /// Same loop again for Field&lt;TValue&gt; elements; each disjoin works on the result of
        /// the previous one.
        /// </summary>
        public ITransientSet Remove<TValue>( params Field<TValue>[] fields )
        {
            clojure.lang.ITransientSet set = m_set;
            for ( int i = 0, l = fields.Length; i < l; i++ )
            {
                set = set.disjoin( fields[ i ].KeyInstance );
            }
            return WrapSetIfNecessary( set );
        }


        public TImplementation Remove<TImplementation>( object key ) => (TImplementation)(object)Remove( key );
        /// <summary>
        /// Unlike the plain forwards, this and the next two overloads unwrap KeyInstance themselves
        /// and call Remove(object) directly.
        /// </summary>
        public TImplementation Remove<TImplementation>( IField field ) => (TImplementation)(object)Remove( field.KeyInstance );
        public TImplementation Remove<TValue, TImplementation>( IField<TValue> field ) => (TImplementation)(object)Remove( field.KeyInstance );
        public TImplementation Remove<TValue, TImplementation>( Field<TValue> field ) => (TImplementation)(object)Remove( field.KeyInstance );

        /// <summary>
        /// Sequence and async variants forward to the typed overloads above, so Field inputs are
        /// projected to KeyInstance there.
        /// </summary>
        public TImplementation Remove<TImplementation>( System.Collections.Generic.IEnumerable<object> keys ) => (TImplementation)(object)Remove( keys );
        public async System.Threading.Tasks.ValueTask<TImplementation> RemoveAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<object> keys, System.Threading.CancellationToken cancellationToken ) => (TImplementation)(object)await RemoveAsync( keys, cancellationToken ).ConfigureAwait( false );
        public TImplementation Remove<TImplementation>( System.Collections.Generic.IEnumerable<IField> fields ) => (TImplementation)(object)Remove( fields );
        public async System.Threading.Tasks.ValueTask<TImplementation> RemoveAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<IField> fields, System.Threading.CancellationToken cancellationToken ) => (TImplementation)(object)await RemoveAsync( fields, cancellationToken ).ConfigureAwait( false );
        public TImplementation Remove<TValue, TImplementation>( System.Collections.Generic.IEnumerable<IField<TValue>> fields ) => (TImplementation)(object)Remove( fields );
        public async System.Threading.Tasks.ValueTask<TImplementation> RemoveAsync<TValue, TImplementation>( System.Collections.Generic.IAsyncEnumerable<IField<TValue>> fields, System.Threading.CancellationToken cancellationToken ) => (TImplementation)(object)await RemoveAsync( fields, cancellationToken ).ConfigureAwait( false );
        public TImplementation Remove<TValue, TImplementation>( System.Collections.Generic.IEnumerable<Field<TValue>> fields ) => (TImplementation)(object)Remove( fields );
        public async System.Threading.Tasks.ValueTask<TImplementation> RemoveAsync<TValue, TImplementation>( System.Collections.Generic.IAsyncEnumerable<Field<TValue>> fields, System.Threading.CancellationToken cancellationToken ) => (TImplementation)(object)await RemoveAsync( fields, cancellationToken ).ConfigureAwait( false );

        /// <summary>
        /// Array variants forward to the typed loops, including their behaviour on empty arrays.
        /// </summary>
        public TImplementation Remove<TImplementation>( params object[] keys ) => (TImplementation)(object)Remove( keys );
        public TImplementation Remove<TImplementation>( params IField[] fields ) => (TImplementation)(object)Remove( fields );
        public TImplementation Remove<TValue, TImplementation>( params IField<TValue>[] fields ) => (TImplementation)(object)Remove( fields );
        public TImplementation Remove<TValue, TImplementation>( params Field<TValue>[] fields ) => (TImplementation)(object)Remove( fields );

        /// <summary>
        /// The lookup goes straight to the clojure transient's contains and does not change the
        /// set.
        /// </summary>
        public bool ContainsKey( object key ) => m_set.contains( key );
        /// <summary>
        /// Field lookups test the KeyInstance, matching how fields are stored by Add.
        /// </summary>
        public bool ContainsKey( IField field ) => ContainsKey( field.KeyInstance );
        public bool ContainsKey<TValue>( IField<TValue> field ) => ContainsKey( field.KeyInstance );
        public bool ContainsKey<TValue>( Field<TValue> field ) => ContainsKey( field.KeyInstance );

        /// <summary>
        /// persistent() ends the transient's editing session in Clojure's transient model, so this
        /// wrapper should not be edited after the call; the result is cast to IPersistentSet and
        /// wrapped.
        /// </summary>
        public IImmutableSet CreatePersistentCollection() => new ImmutableSet( (clojure.lang.IPersistentSet)m_set.persistent() );
        IEditableCollection ITransientCollection.CreatePersistentCollection() => CreatePersistentCollection();

        [ExcludeFromCodeCoverage]
        private ITransientSet WrapSetIfNecessary( clojure.lang.ITransientSet newSet )
        {
            // A reference check decides reuse: an in-place edit returns this, and any other
            // transient is given a fresh wrapper.
            if ( ReferenceEquals( newSet, m_set ) ) return this;
            return new TransientSet( newSet );
        }
    }
}
