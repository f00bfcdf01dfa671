/*
 * Wraps a clojure.lang transient set behind the typed ITransientSet<TKey> interface, so elements
 * can be added, removed and tested in batches before the contents are frozen into an
 * ImmutableSet<TKey>. Every edit calls the library's conj or disjoin on the held transient. Batch
 * edits thread the transient returned by each step into the next step, then pass the final one to
 * WrapSetIfNecessary. That method reuses this wrapper when the reference is unchanged. The
 * TImplementation overloads forward to the typed ones and cast the result, and
 * CreatePersistentCollection ends editing by calling persistent().
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Immutable2.Internal;

namespace Immutable2
{
    public sealed class TransientSet<TKey> : ITransientSet<TKey>
    {
        #region Fields

        /// <summary>
        /// The one clojure transient this wrapper edits; because it is readonly, a different
        /// transient returned by the library is never stored here but always gets a new wrapper.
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

        public ITransientSet<TKey> Add( TKey value )
        {
            // conj is declared to return ITransientCollection, so the cast restores the set type;
            // callers must keep the returned set, since it may be a new wrapper rather than this.
            var newSet = (clojure.lang.ITransientSet)m_set.conj( value );
            return WrapSetIfNecessary( newSet );
        }

        public ITransientSet<TKey> Add( System.Collections.Generic.IEnumerable<TKey> values )
        {
            clojure.lang.ITransientCollection set = m_set;
            // AddValues takes and returns the broader ITransientCollection, which is why the local
            // is typed that way and cast back to a set afterwards.
            set = values.AddValues( set );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        public async System.Threading.Tasks.ValueTask<ITransientSet<TKey>> AddAsync( System.Collections.Generic.IAsyncEnumerable<TKey> values, System.Threading.CancellationToken cancellationToken )
        {
            clojure.lang.ITransientCollection set = m_set;
            // ConfigureAwait(false) lets the continuation run off the captured synchronization
            // context; the token goes to the helper that enumerates the async source.
            set = await values.AddValuesAsync( set, cancellationToken ).ConfigureAwait( false );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        public ITransientSet<TKey> Add( params TKey[] values )
        {
            // The early return keeps a null array away from AddValues; for example, calling Add()
            // with no arguments returns this unchanged.
            if ( values == null || values.Length == 0 ) return this;

            clojure.lang.ITransientCollection set = m_set;
            set = values.AddValues( set );
            return WrapSetIfNecessary( (clojure.lang.ITransientSet)set );
        }

        /// <summary>
        /// Casting through object lets the generic conversion compile; it throws
        /// InvalidCastException when the returned wrapper is not a TImplementation.
        /// </summary>
        public TImplementation Add<TImplementation>( TKey value ) => (TImplementation)(object)Add( value );
        public TImplementation Add<TImplementation>( System.Collections.Generic.IEnumerable<TKey> values ) => (TImplementation)(object)Add( values );
        public async System.Threading.Tasks.ValueTask<TImplementation> AddAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<TKey> values, System.Threading.CancellationToken cancellationToken ) => (TImplementation)(object)await AddAsync( values, cancellationToken ).ConfigureAwait( false );
        public TImplementation Add<TImplementation>( params TKey[] values ) => (TImplementation)(object)Add( values );

        public ITransientSet<TKey> Remove( TKey key ) => WrapSetIfNecessary( m_set.disjoin( key ) );

        public ITransientSet<TKey> Remove( System.Collections.Generic.IEnumerable<TKey> keys )
        {
            // Each disjoin result is fed into the next call, so the loop always edits the latest
            // transient rather than the original field.
            clojure.lang.ITransientSet set = m_set;
            foreach ( var key in keys )
            {
                set = set.disjoin( key );
            }
            return WrapSetIfNecessary( set );
        }

        public async System.Threading.Tasks.ValueTask<ITransientSet<TKey>> RemoveAsync( System.Collections.Generic.IAsyncEnumerable<TKey> keys, System.Threading.CancellationToken cancellationToken )
        {
            clojure.lang.ITransientSet set = m_set;
            // The token is handed to GetAsyncEnumerator, and await using disposes the enumerator
            // even when MoveNextAsync throws or is cancelled.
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

        public ITransientSet<TKey> Remove( params TKey[] keys )
        {
            clojure.lang.ITransientSet set = m_set;
            // There is no empty-array guard here: with zero keys the loop never runs, set stays
            // equal to m_set, and WrapSetIfNecessary returns this.
            for ( int i = 0, l = keys.Length; i < l; i++ )
            {
                set = set.disjoin( keys[ i ] );
            }
            return WrapSetIfNecessary( set );
        }
        
        public TImplementation Remove<TImplementation>( TKey key ) => (TImplementation)(object)Remove( key );

        public TImplementation Remove<TImplementation>( System.Collections.Generic.IEnumerable<TKey> keys ) => (TImplementation)(object)Remove( keys );
        public async System.Threading.Tasks.ValueTask<TImplementation> RemoveAsync<TImplementation>( System.Collections.Generic.IAsyncEnumerable<TKey> keys, System.Threading.CancellationToken cancellationToken ) => (TImplementation)(object)await RemoveAsync( keys, cancellationToken ).ConfigureAwait( false );

        public TImplementation Remove<TImplementation>( params TKey[] keys ) => (TImplementation)(object)Remove( keys );

        public bool ContainsKey( TKey key ) => m_set.contains( key );
        /// <summary>
        /// The cast to TKey throws InvalidCastException when the field's KeyInstance is not a TKey;
        /// the same holds for the two overloads below.
        /// </summary>
        public bool ContainsKey( IField field ) => ContainsKey( (TKey)field.KeyInstance );
        public bool ContainsKey<TValue>( IField<TValue> field ) => ContainsKey( (TKey)field.KeyInstance );
        public bool ContainsKey<TValue>( Field<TValue> field ) => ContainsKey( (TKey)field.KeyInstance );

        [ExcludeFromCodeCoverage]
        private ITransientSet<TKey> WrapSetIfNecessary( clojure.lang.ITransientSet newSet )
        {
            // Compares by reference, not by equality: the same object means the library edited in
            // place, so this wrapper is returned instead of allocating another.
            if ( ReferenceEquals( newSet, m_set ) ) return this;
            return new TransientSet<TKey>( newSet );
        }

        /// <summary>
        /// Calling persistent() ends the transient's editing session in Clojure's transient model,
        /// so this wrapper should not be edited afterwards; the result is cast to IPersistentSet
        /// and wrapped.
        /// </summary>
        public IImmutableSet<TKey> CreatePersistentCollection() => new ImmutableSet<TKey>( (clojure.lang.IPersistentSet)m_set.persistent() );
        IEditableCollection ITransientCollection.CreatePersistentCollection() => CreatePersistentCollection();
    }
}
