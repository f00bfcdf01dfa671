/*
 * An immutable list backed by a Clojure persistent vector, where every operation that looks like a
 * change returns another ImmutableList and leaves the current one untouched. Bulk builds and edits
 * follow one pattern: take a transient from the vector, fill it through the Internal.Functions
 * helpers, freeze it with persistent(), and wrap the result. Some Add and Associate overloads
 * return the current instance when nothing changed, so callers can detect a no-op by reference.
 * Field overloads use a field's KeyInstance as the stored value or lookup key. The TImplementation
 * overloads run the plain overload and cast its result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using clojure.lang;

namespace Immutable2 {
    
    /// <summary>
    /// Keys are vector indexes, so lookup, ContainsKey and Associate treat an integer key as a
    /// position in the list, not as a stored value.
    /// </summary>
    public sealed class ImmutableList : IImmutableList
    {

        /// <summary>
        /// Shared empty instance wrapping PersistentVector.EMPTY; Slice also returns it for
        /// zero-length results, so empty slices compare equal to it by reference.
        /// </summary>
        public static readonly IImmutableList Empty = new ImmutableList(PersistentVector.EMPTY);

        /// <summary>
        /// The only state; readonly, so an instance's contents never change, and every derived list
        /// gets its own vector reference.
        /// </summary>
        private readonly IPersistentVector m_list;

        /// <summary>
        /// A single value is added with cons directly, which skips the cost of creating and
        /// freezing a transient.
        /// </summary>
        public static IImmutableList Create(object value) { return new ImmutableList(PersistentVector.EMPTY.cons(value)); }

        // The array is just used to seed the initial structure
        // and is not added to so does not have to be safe for consumption elsewhere
        public static IImmutableList Create(params object[] values) {
            // The transient is filled in place and then frozen, so the seed array is only read and
            // never kept.
            var transientVector = PersistentVector.EMPTY.asTransient();
            // The helper's return value is kept because it is the transient to continue with,
            // which is the usual Clojure pattern for transient calls.
            transientVector = Internal.Functions.AddValues(values, transientVector);
            // persistent() ends the transient; after this call it must not be used again, and the
            // frozen vector becomes the new list's storage.
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public static IImmutableList Create(IEnumerable<object> values) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = Internal.Functions.AddValues(values, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        /// <summary>
        /// The source is consumed as it arrives; ConfigureAwait(false) means the rest of the method
        /// does not resume on the caller's synchronization context.
        /// </summary>
        public static async ValueTask<IImmutableList> CreateAsync(IAsyncEnumerable<object> values, CancellationToken cancellationToken) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = await Internal.Functions.AddValuesAsync(values, transientVector, cancellationToken).ConfigureAwait(false);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }
        
        /// <summary>
        /// The field's KeyInstance is stored rather than the field object itself, matching how the
        /// field overloads of Get and ContainsKey look it up.
        /// </summary>
        public static IImmutableList Create(IField value) { return new ImmutableList(PersistentVector.EMPTY.cons(value.KeyInstance)); }

        public static IImmutableList Create(params IField[] values) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = Internal.Functions.AddValues(values, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public static IImmutableList Create(IEnumerable<IField> values) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = Internal.Functions.AddValues(values, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public static async ValueTask<IImmutableList> CreateAsync(IAsyncEnumerable<IField> values, CancellationToken cancellationToken) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = await Internal.Functions.AddValuesAsync(values, transientVector, cancellationToken).ConfigureAwait(false);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public static IImmutableList Create<TValue>(IField<TValue> value) { return new ImmutableList(PersistentVector.EMPTY.cons(value.KeyInstance)); }

        public static IImmutableList Create<TValue>(params IField<TValue>[] values) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = Internal.Functions.AddValues(values, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public static IImmutableList Create<TValue>(IEnumerable<IField<TValue>> values) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = Internal.Functions.AddValues(values, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public static async ValueTask<IImmutableList> CreateAsync<TValue>(IAsyncEnumerable<IField<TValue>> values, CancellationToken cancellationToken) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = await Internal.Functions.AddValuesAsync(values, transientVector, cancellationToken).ConfigureAwait(false);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public static IImmutableList Create<TValue>(Field<TValue> value) { return new ImmutableList(PersistentVector.EMPTY.cons(value.KeyInstance)); }

        public static IImmutableList Create<TValue>(params Field<TValue>[] values) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = Internal.Functions.AddValues(values, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public static IImmutableList Create<TValue>(IEnumerable<Field<TValue>> values) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = Internal.Functions.AddValues(values, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public static async ValueTask<IImmutableList> CreateAsync<TValue>(IAsyncEnumerable<Field<TValue>> values, CancellationToken cancellationToken) {
            var transientVector = PersistentVector.EMPTY.asTransient();
            transientVector = await Internal.Functions.AddValuesAsync(values, transientVector, cancellationToken).ConfigureAwait(false);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        /// <summary>
        /// Stores the given vector reference as-is, with no copy; this relies on persistent vectors
        /// never changing once built.
        /// </summary>
        internal ImmutableList(IPersistentVector vector) { m_list = vector; }

        /// <summary>
        /// Delegates to the vector's count.
        /// </summary>
        public int Count { get { return m_list.count(); } }

        #region Associative

        /// <summary>
        /// On a Clojure vector, assoc treats the key as an integer index. An index equal to Count
        /// appends, so assoc(3, x) on a 3-element list gives 4 elements; a non-integer key or an
        /// index out of range throws.
        /// </summary>
        public IImmutableList Associate(object key, object value) { return new ImmutableList(m_list.assoc(key, value) as IPersistentVector); }

        public IImmutableList Associate(AssociativeEntry associativeEntry) {
            var key = associativeEntry.Key;
            // When the helper reports the key should be skipped, the list comes back unchanged as
            // the same instance.
            if (Internal.Functions.CheckIfShouldSkipAssociativeEntryKey(key)) { return this; }
            return Associate(key, associativeEntry.Value);
        }

        public IImmutableList Associate(IAssociativeEntry associativeEntry) {
            var key = associativeEntry.Key;
            if (Internal.Functions.CheckIfShouldSkipAssociativeEntryKey(key)) { return this; }
            return Associate(key, associativeEntry.Value);
        }

        public IImmutableList Associate(params object[] keyValuePairs) {
            // A transient is taken from the current vector, so the edits below do not touch
            // m_list.
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient() as clojure.lang.ITransientAssociative;
            transientVector = Internal.Functions.AssociateKeyValuePairs(keyValuePairs, transientVector);
            // Returns this when the frozen result equals the current vector, so setting values
            // that are already present costs no new wrapper.
            return WrapVectorIfNecessary(transientVector);
        }

        public IImmutableList Associate(params AssociativeEntry[] associativeEntries) {
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient() as clojure.lang.ITransientAssociative;
            transientVector = Internal.Functions.AssociateEntries(associativeEntries, transientVector);
            return WrapVectorIfNecessary(transientVector);
        }

        public IImmutableList Associate(params IAssociativeEntry[] associativeEntries) {
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient() as clojure.lang.ITransientAssociative;
            transientVector = Internal.Functions.AssociateEntries(associativeEntries, transientVector);
            return WrapVectorIfNecessary(transientVector);
        }

        public IImmutableList Associate(IEnumerable<object> keyValuePairs) {
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient() as clojure.lang.ITransientAssociative;
            transientVector = Internal.Functions.AssociateKeyValuePairs(keyValuePairs, transientVector);
            return WrapVectorIfNecessary(transientVector);
        }

        /// <summary>
        /// Pairs are read from the async source as they arrive, and the token is handed to the
        /// helper; the result is wrapped the same way as the synchronous overloads.
        /// </summary>
        public async ValueTask<IImmutableList> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken) {
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient() as clojure.lang.ITransientAssociative;
            transientVector = await Internal.Functions.AssociateKeyValuePairsAsync(keyValuePairs, transientVector, cancellationToken).ConfigureAwait(false);
            return WrapVectorIfNecessary(transientVector);
        }

        public IImmutableList Associate(IEnumerable<AssociativeEntry> associativeEntries) {
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient() as clojure.lang.ITransientAssociative;
            transientVector = Internal.Functions.AssociateEntries(associativeEntries, transientVector);
            return WrapVectorIfNecessary(transientVector);
        }

        public async ValueTask<IImmutableList> AssociateAsync(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken) {
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient() as clojure.lang.ITransientAssociative;
            transientVector = await Internal.Functions.AssociateEntriesAsync(associativeEntries, transientVector, cancellationToken).ConfigureAwait(false);
            return WrapVectorIfNecessary(transientVector);
        }

        public IImmutableList Associate(IEnumerable<IAssociativeEntry> associativeEntries) {
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient() as clojure.lang.ITransientAssociative;
            transientVector = Internal.Functions.AssociateEntries(associativeEntries, transientVector);
            return WrapVectorIfNecessary(transientVector);
        }

        public async ValueTask<IImmutableList> AssociateAsync(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken) {
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient() as clojure.lang.ITransientAssociative;
            transientVector = await Internal.Functions.AssociateEntriesAsync(associativeEntries, transientVector, cancellationToken).ConfigureAwait(false);
            return WrapVectorIfNecessary(transientVector);
        }
        
        /// <summary>
        /// The cast throws InvalidCastException unless TImplementation is a type ImmutableList can
        /// be cast to; the same holds for every generic overload below.
        /// </summary>
        public TImplementation Associate<TImplementation>(object key, object value) { return (TImplementation)Associate(key, value); }

        public TImplementation Associate<TImplementation>(AssociativeEntry associativeEntry) { return (TImplementation)Associate(associativeEntry); }

        public TImplementation Associate<TImplementation>(IAssociativeEntry associativeEntry) { return (TImplementation)Associate(associativeEntry); }

        public TImplementation Associate<TImplementation>(params object[] keyValuePairs) { return (TImplementation)Associate(keyValuePairs); }

        public TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs) { return (TImplementation)Associate(keyValuePairs); }

        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken) { return (TImplementation)(await AssociateAsync(keyValuePairs, cancellationToken).ConfigureAwait(false)); }

        public TImplementation Associate<TImplementation>(IEnumerable<AssociativeEntry> associativeEntries) { return (TImplementation)Associate(associativeEntries); }

        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken) { return (TImplementation)(await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false)); }

        public TImplementation Associate<TImplementation>(IEnumerable<IAssociativeEntry> associativeEntries) { return (TImplementation)Associate(associativeEntries); }

        public async ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken) { return (TImplementation)(await AssociateAsync(associativeEntries, cancellationToken).ConfigureAwait(false)); }

        public TImplementation Associate<TImplementation>(params AssociativeEntry[] associativeEntries) { return (TImplementation)Associate(associativeEntries); }

        public TImplementation Associate<TImplementation>(params IAssociativeEntry[] associativeEntries) { return (TImplementation)Associate(associativeEntries); }

        #endregion

        #region IAdd

        /// <summary>
        /// cons appends at the end; a new list is always returned, even for a null value.
        /// </summary>
        public IImmutableList Add(object value) { return new ImmutableList(m_list.cons(value)); }

        /// <summary>
        /// The count comparison detects that nothing was added. For example, a 3-element list given
        /// an empty sequence leaves the transient at count 3, which equals 3, so this is returned
        /// and the unfrozen transient is dropped.
        /// </summary>
        public IImmutableList Add(IEnumerable<object> values) {
            var vector = m_list;
            var transientVector = Internal.Functions.AddValues(values, (vector as clojure.lang.IEditableCollection).asTransient());
            // check to see if anything was added (ugly...if there were a union/merge function would be better)
            if ((transientVector as Counted).count() == vector.count()) { return this; }
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        /// <summary>
        /// Same unchanged-count check as the synchronous overload, made after the whole async
        /// source has been read.
        /// </summary>
        public async ValueTask<IImmutableList> AddAsync(IAsyncEnumerable<object> values, CancellationToken cancellationToken) {
            var pvector = m_list;
            var transientVector = await Internal.Functions.AddValuesAsync(values, (pvector as clojure.lang.IEditableCollection).asTransient(), cancellationToken).ConfigureAwait(false);
            // check to see if anything was added (ugly...if there were a union/merge function would be better)
            if ((transientVector as Counted).count() == pvector.count()) { return this; }
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public IImmutableList Add(params object[] values) {
            // A null or empty array returns this at once, so no transient is created at all.
            if (values == null || values.Length == 0) { return this; }
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient();
            transientVector = Internal.Functions.AddValues(values, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }
        
        /// <summary>
        /// Forwards to Add(object) with the field's KeyInstance, always producing a new list.
        /// </summary>
        public IImmutableList Add(IField field) { return Add(field.KeyInstance); }
        
        /// <summary>
        /// Like Add(IEnumerable&lt;object&gt;), an empty sequence returns this because the
        /// transient's count stays at the original count.
        /// </summary>
        public IImmutableList Add(IEnumerable<IField> fields) {
            var vector = m_list;
            var transientVector = Internal.Functions.AddValues(fields, (vector as clojure.lang.IEditableCollection).asTransient());
            // check to see if anything was added (ugly...if there were a union/merge function would be better)
            if ((transientVector as Counted).count() == vector.count()) { return this; }
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public async ValueTask<IImmutableList> AddAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken) {
            var pvector = m_list;
            var transientVector = await Internal.Functions.AddValuesAsync(fields, (pvector as clojure.lang.IEditableCollection).asTransient(), cancellationToken).ConfigureAwait(false);
            // check to see if anything was added (ugly...if there were a union/merge function would be better)
            if ((transientVector as Counted).count() == pvector.count()) { return this; }
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public IImmutableList Add(params IField[] fields) {
            if (fields == null || fields.Length == 0) { return this; }
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient();
            transientVector = Internal.Functions.AddValues(fields, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }
        
        public IImmutableList Add<TValue>(IField<TValue> field) { return Add(field.KeyInstance); }

        public IImmutableList Add<TValue>(IEnumerable<IField<TValue>> fields) {
            var vector = m_list;
            var transientVector = Internal.Functions.AddValues(fields, (vector as clojure.lang.IEditableCollection).asTransient());
            // check to see if anything was added (ugly...if there were a union/merge function would be better)
            if ((transientVector as Counted).count() == vector.count()) { return this; }
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public async ValueTask<IImmutableList> AddAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken) {
            var pvector = m_list;
            var transientVector = await Internal.Functions.AddValuesAsync(fields, (pvector as clojure.lang.IEditableCollection).asTransient(), cancellationToken).ConfigureAwait(false);
            // check to see if anything was added (ugly...if there were a union/merge function would be better)
            if ((transientVector as Counted).count() == pvector.count()) { return this; }
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public IImmutableList Add<TValue>(params IField<TValue>[] fields) {
            if (fields == null || fields.Length == 0) { return this; }
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient();
            transientVector = Internal.Functions.AddValues(fields, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }
        
        public IImmutableList Add<TValue>(Field<TValue> field) { return Add(field.KeyInstance); }

        public IImmutableList Add<TValue>(IEnumerable<Field<TValue>> fields) {
            var vector = m_list;
            var transientVector = Internal.Functions.AddValues(fields, (vector as clojure.lang.IEditableCollection).asTransient());
            // check to see if anything was added (ugly...if there were a union/merge function would be better)
            if ((transientVector as Counted).count() == vector.count()) { return this; }
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public async ValueTask<IImmutableList> AddAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken) {
            var pvector = m_list;
            var transientVector = await Internal.Functions.AddValuesAsync(fields, (pvector as clojure.lang.IEditableCollection).asTransient(), cancellationToken).ConfigureAwait(false);
            // check to see if anything was added (ugly...if there were a union/merge function would be better)
            if ((transientVector as Counted).count() == pvector.count()) { return this; }
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }

        public IImmutableList Add<TValue>(params Field<TValue>[] fields) {
            if (fields == null || fields.Length == 0) { return this; }
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient();
            transientVector = Internal.Functions.AddValues(fields, transientVector);
            return new ImmutableList(transientVector.persistent() as IPersistentVector);
        }
        
        /// <summary>
        /// Cast wrappers for the Add overloads above; they keep the no-op behaviour of the
        /// overloads they call, including returning this.
        /// </summary>
        public TImplementation Add<TImplementation>(IField field) { return (TImplementation)(Add(field)); }

        public TImplementation Add<TImplementation>(IEnumerable<IField> fields) { return (TImplementation)(Add(fields)); }

        public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken) { return (TImplementation)(await AddAsync(fields, cancellationToken).ConfigureAwait(false)); }

        public TImplementation Add<TImplementation>(params IField[] fields) { return (TImplementation)(Add(fields)); }

        public TImplementation Add<TValue, TImplementation>(IField<TValue> field) { return (TImplementation)(Add<TValue>(field)); }

        public TImplementation Add<TValue, TImplementation>(IEnumerable<IField<TValue>> fields) { return (TImplementation)(Add<TValue>(fields)); }

        public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken) { return (TImplementation)(await AddAsync<TValue>(fields, cancellationToken).ConfigureAwait(false)); }

        public TImplementation Add<TValue, TImplementation>(params IField<TValue>[] fields) { return (TImplementation)(Add<TValue>(fields)); }

        public TImplementation Add<TValue, TImplementation>(Field<TValue> field) { return (TImplementation)(Add<TValue>(field)); }

        public TImplementation Add<TValue, TImplementation>(IEnumerable<Field<TValue>> fields) { return (TImplementation)(Add<TValue>(fields)); }

        public async ValueTask<TImplementation> AddAsync<TValue, TImplementation>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken) { return (TImplementation)(await AddAsync<TValue>(fields, cancellationToken).ConfigureAwait(false)); }

        public TImplementation Add<TValue, TImplementation>(params Field<TValue>[] fields) { return (TImplementation)(Add<TValue>(fields)); }

        public TImplementation Add<TImplementation>(object value) { return (TImplementation)Add(value); }

        public TImplementation Add<TImplementation>(IEnumerable<object> values) { return (TImplementation)Add(values); }

        public async ValueTask<TImplementation> AddAsync<TImplementation>(IAsyncEnumerable<object> values, CancellationToken cancellationToken) { return (TImplementation)(await AddAsync(values, cancellationToken).ConfigureAwait(false)); }

        public TImplementation Add<TImplementation>(params object[] values) { return (TImplementation)Add(values); }


        #endregion // IAdd
        
        #region ILookup
        /// <summary>
        /// Each field form looks up by the field's KeyInstance, the same value the field Add and
        /// Create overloads store.
        /// </summary>
        public TValue Get<TValue>(IField field) { return Get<TValue>(field.KeyInstance); }
        public TValue Get<TValue>(IField<TValue> field) { return Get<TValue>(field.KeyInstance); }
        public TValue Get<TValue>(Field<TValue> field) { return Get<TValue>(field.KeyInstance); }

        /// <summary>
        /// Constants.Default is a sentinel for "not found", which tells a missing index apart from
        /// a stored null. For example, on a 2-element list, Get&lt;string&gt;(5) gets the sentinel
        /// back and throws KeyNotFoundException, while a stored null is returned as null.
        /// </summary>
        public TValue Get<TValue>(object key) {
            var s = Constants.Default;
            var value = (m_list as clojure.lang.ILookup).valAt(key, s);
            if (value == s) { throw new KeyNotFoundException("No entry was found for key: " + (key?.ToString() ?? "<null>")); }
            // The cast throws InvalidCastException if the element is not a TValue.
            return (TValue)value;
        }

        public TValue Get<TValue>(IField field, TValue defaultValue) { return Get<TValue>(field.KeyInstance, defaultValue); }
        
        public TValue Get<TValue>(IField<TValue> field, TValue defaultValue) { return Get<TValue>(field.KeyInstance, defaultValue); }
        
        public TValue Get<TValue>(Field<TValue> field, TValue defaultValue) { return Get<TValue>(field.KeyInstance, defaultValue); }
        
        /// <summary>
        /// defaultValue is passed as valAt's not-found value, so a missing key returns it
        /// unchanged; there is no sentinel, so a stored null and a missing key cannot be told apart
        /// here.
        /// </summary>
        public TValue Get<TValue>(object key, TValue defaultValue) { return (TValue) (m_list as clojure.lang.ILookup).valAt(key, defaultValue); }
        
        public bool TryGet<TValue>(IField field, out TValue value) { return TryGet<TValue>(field.KeyInstance, out value); }
        
        public bool TryGet<TValue>(IField<TValue> field, out TValue value) { return TryGet<TValue>(field.KeyInstance, out value); }
        
        public bool TryGet<TValue>(Field<TValue> field, out TValue value) { return TryGet<TValue>(field.KeyInstance, out value); }
        
        /// <summary>
        /// Uses the same sentinel test as Get, but reports a missing key by returning false with
        /// value set to default(TValue) instead of throwing.
        /// </summary>
        public bool TryGet<TValue>(object key, out TValue value) {
            var s = Constants.Default;
            var test = (m_list as clojure.lang.ILookup).valAt(key, s);
            if (test == s) {
                value = default(TValue);
                return false;
            }
            // A stored element of the wrong type still throws InvalidCastException rather than
            // returning false.
            value = (TValue)test;
            return true;
        }
        #endregion //ILookup

        #region Equality, Hash and so on
        /// <summary>
        /// Any object that is not an IImmutableList becomes null and so compares unequal.
        /// </summary>
        public override bool Equals(object obj) {
            return Equals(obj as IImmutableList);
        }

        public bool Equals(IImmutableList other) {
            // With interface-typed operands, == is reference equality, a quick path for the same
            // instance.
            if (this == other) { return true; }
            if (other == null) { return false; }

            var otherImmutableList = other as ImmutableList;
            // When both sides are ImmutableList, the Clojure equiv comparison of the two vectors
            // decides.
            if (otherImmutableList != null) { return (m_list as clojure.lang.IPersistentCollection).equiv(otherImmutableList.m_list); }

            // Any other IImmutableList is compared element by element with the default object
            // comparer. Lists [1,2] and [1,3] fail at index 1, and lists of different counts are
            // unequal without a loop.
            int count =  m_list.count();
            if (other.Count == count) {
                var comparer = EqualityComparer<object>.Default;
                for (int i = 0; i < count; i++) {
                    if (! comparer.Equals(((Indexed)m_list).nth(i), other[i])) { return false; }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The hash comes from the vector's value-based hash, so ImmutableLists equal through equiv
        /// hash alike.
        /// </summary>
        public override int GetHashCode() { return m_list.GetHashCode(); }

        /// <summary>
        /// The vector is enumerated through IEnumerable&lt;object&gt;, in index order.
        /// </summary>
        public IEnumerator<object> GetEnumerator() { return (m_list as IEnumerable<object>).GetEnumerator(); }
        
        /// <summary>
        /// rseq yields a sequence from the last element to the first. For an empty vector it gives
        /// null, so the loop yields nothing; the walk is lazy and runs only as the caller
        /// enumerates.
        /// </summary>
        public IEnumerable<object> GetReverseEnumerable() {
            var rseq = (m_list as Reversible).rseq();
            while (rseq != null) {
                yield return rseq.first();
                rseq = rseq.next();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        #endregion //Equality, hash and so on

        #region IIndexAddititve
        /// <summary>
        /// assocN accepts an index from 0 to Count, where Count appends, so SetValueAt(2, x) on a
        /// 2-element list grows it to 3; any other index throws.
        /// </summary>
        public IImmutableList SetValueAt(int index, object value) { return new ImmutableList(m_list.assocN(index, value)); }

        public TImplementation SetValueAt<TImplementation>(int index, object value) { return (TImplementation)SetValueAt(index, value); }
        #endregion //IIndexAddititve

        #region IIndexLookup
        public object this[int index] {
            get {
                // The explicit range check makes out-of-range access throw
                // IndexOutOfRangeException before nth is reached.
                if (index < 0 || index >= m_list.count()) { throw new IndexOutOfRangeException(); }
                return (m_list as Indexed).nth(index);
            }
        }

        /// <summary>
        /// Has no bounds check of its own; an invalid index fails inside nth.
        /// </summary>
        public TValue GetAt<TValue>(int index) { return (TValue)(m_list as Indexed).nth(index); }

        /// <summary>
        /// nth with a not-found value returns defaultValue for an index outside the list instead of
        /// throwing.
        /// </summary>
        public TValue GetAt<TValue>(int index, TValue defaultValue) { return (TValue)(m_list as Indexed).nth(index, defaultValue); }

        #endregion //IIndexLookup

        #region IContainsKey

        /// <summary>
        /// On a vector, containsKey is true only for an integer key within 0 to Count-1, so
        /// ContainsKey(0) on a non-empty list is true whatever the stored values are.
        /// </summary>
        public bool ContainsKey(object key) { return (m_list as Associative).containsKey(key); }
        
        public bool ContainsKey(IField field) { return ContainsKey(field.KeyInstance); }
        
        public bool ContainsKey<TValue>(IField<TValue> field) { return ContainsKey(field.KeyInstance); }
        
        public bool ContainsKey<TValue>(Field<TValue> field)  { return ContainsKey(field.KeyInstance); }
        
        #endregion // IContainsKey
        
        #region IEditableCollection

        /// <summary>
        /// The transient starts from this list's vector and is wrapped in a TransientList; edits
        /// made through it leave this list unchanged.
        /// </summary>
        public ITransientList CreateTransientCollection() {
            var transientVector = (m_list as clojure.lang.IEditableCollection).asTransient();
            return new TransientList(transientVector as clojure.lang.ITransientVector);
        }

        /// <summary>
        /// Explicit interface form that returns the same TransientList typed as the base transient
        /// interface.
        /// </summary>
        ITransientCollection IEditableCollection.CreateTransientCollection() { return CreateTransientCollection(); }
        #endregion // IEditableCollection

        #region ISliceable

        /// <summary>
        /// The range checked is [start, start+length). For example, on 5 elements, Slice(2, 3)
        /// gives end 5 and covers indexes 2 to 4, while Slice(3, 3) gives end 6 and throws.
        /// </summary>
        public IImmutableList Slice(int start, int length) {
            if (start < 0) { throw new ArgumentOutOfRangeException("start", "cannot be less than zero"); }
            var end = start + length;
            if (end > m_list.count()) { throw new ArgumentOutOfRangeException("length", "cannot be past the end of the vector"); }
            if (length == 0) { return Empty; }
            // SubVector shares the source vector instead of copying it; the null argument is its
            // metadata.
            return new ImmutableList(new APersistentVector.SubVector(null, m_list, start, end));
        }

        /// <summary>
        /// start may equal Count, which yields an empty SubVector rather than Empty, unless the
        /// list itself is empty.
        /// </summary>
        public IImmutableList Slice(int start) {
            if (start < 0) { throw new ArgumentOutOfRangeException("start", "cannot be less than zero"); }
            var vectorLength = m_list.count();
            if (start > vectorLength) { throw new ArgumentOutOfRangeException("start", "cannot be past the end of the collection"); }
            // An empty source list returns the shared Empty instance, since start was already
            // forced to 0 by the checks above.
            if (vectorLength == 0) { return Empty; }
            return new ImmutableList(new APersistentVector.SubVector(null, m_list, start, vectorLength));
        }

        public TImplementation Slice<TImplementation>(int start, int length) { return (TImplementation)Slice(start, length); }

        public TImplementation Slice<TImplementation>(int start) { return (TImplementation)Slice(start); }
        #endregion // ISliceable

        #region Helpers
        /// <summary>
        /// Freezes the transient and compares it by value with the current vector. Assigning index
        /// 0 the value it already holds gives an equal vector, so this is returned and no new
        /// wrapper is made.
        /// </summary>
        private IImmutableList WrapVectorIfNecessary(clojure.lang.ITransientAssociative vector) {
            var newVector = vector.persistent() as IPersistentVector;
            return (m_list.Equals(newVector)) ? this : new ImmutableList(newVector);
        }

        #endregion //Helpers

        #region ToString()

        /// <summary>
        /// Formats the whole list as EDN through the shared helper.
        /// </summary>
        public override string ToString() { return Internal.Functions.ConvertObjectToEDNString(this); }

        #endregion // ToString()

        #region IReducible

        /// <summary>
        /// The transform returns a stop flag and the new accumulator, and the first true flag ends
        /// the loop. For example, summing [1,2,3] and stopping once the sum reaches 3 returns
        /// (true, 3) after two items; an empty list returns (false, initialValue).
        /// </summary>
        public (bool, TResult) Reduce<TResult>(TResult initialValue, Func<TResult, object, (bool, TResult)> transform) {
            var value = initialValue;
            var exit = false;
            foreach(var item in this as IEnumerable<object>) {
                (exit, value) = transform(value, item);
                if (exit) { break; }
            }
            return (exit, value);
        }

        /// <summary>
        /// Each step is awaited in order; the token is only handed to transformAsync, and the loop
        /// itself does not check it between items.
        /// </summary>
        public async ValueTask<(bool, TResult)> ReduceAsync<TResult>(TResult initialValue, Func<TResult, object, CancellationToken, ValueTask<(bool, TResult)>> transformAsync, CancellationToken cancellationToken) {
            var value = initialValue;
            var exit = false;
            foreach (var item in this as IEnumerable<object>) {
                (exit, value) = await transformAsync(value, item, cancellationToken).ConfigureAwait(false);
                if (exit) { break; }
            }
            return (exit, value);
        }

        /// <summary>
        /// foreach with a TValue loop variable casts each element explicitly, so an element of
        /// another type throws InvalidCastException partway through the reduction.
        /// </summary>
        public (bool, TResult) Reduce<TResult, TValue>(TResult initialValue, Func<TResult, TValue, (bool, TResult)> transform) {
            var value = initialValue;
            var exit = false;
            foreach(TValue item in this as IEnumerable<object>) {
                (exit, value) = transform(value, item);
                if (exit) { break; }
            }
            return (exit, value);
        }

        /// <summary>
        /// Combines the per-element TValue cast with awaited, strictly sequential steps; as in
        /// ReduceAsync, only the transform sees the token.
        /// </summary>
        public async ValueTask<(bool, TResult)> ReduceAsync<TResult, TValue>(TResult initialValue, Func<TResult, TValue, CancellationToken, ValueTask<(bool, TResult)>> transformAsync, CancellationToken cancellationToken) {
            var value = initialValue;
            var exit = false;
            foreach(TValue item in this as IEnumerable<object>) {
                (exit, value) = await transformAsync(value, item, cancellationToken).ConfigureAwait(false);
                if (exit) { break; }
            }
            return (exit, value);
        }

        #endregion // IReducible
    }
}
