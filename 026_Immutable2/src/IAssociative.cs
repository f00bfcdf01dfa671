/*
 * Defines association contracts in four interfaces. There is an untyped form whose methods take
 * the result type as a method type argument, and a self-typed form that fixes that type at the
 * interface level, plus the same pair for typed keys and values. Each form accepts one key and
 * value, flat key/value arrays or sequences, single entries, and sync or async sequences of
 * entries. In the self-typed forms the constraint makes the result associative itself, so calls
 * can be chained. Async overloads take a CancellationToken and return ValueTask.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Callers must write TImplementation out, as in Associate&lt;T&gt;(key, value), because C#
    /// cannot infer a type argument from the return type alone.
    /// </summary>
    public interface IAssociative
    {
        TImplementation Associate<TImplementation>(object key, object value);
        /// <summary>
        /// A call with exactly two arguments binds to the key/value overload above rather than to
        /// this params form, because C# prefers a candidate that applies without params expansion.
        /// </summary>
        TImplementation Associate<TImplementation>(params object[] keyValuePairs);
        TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs);
        ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken);
        /// <summary>
        /// Accepts the AssociativeEntry that IField&lt;TValue&gt;.CreateEntry returns, so a field
        /// and a value can be associated through that entry.
        /// </summary>
        TImplementation Associate<TImplementation>(AssociativeEntry associativeEntry);
        TImplementation Associate<TImplementation>(IAssociativeEntry associativeEntry);
        TImplementation Associate<TImplementation>(IEnumerable<AssociativeEntry> associativeEntries);
        ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken);
        TImplementation Associate<TImplementation>(IEnumerable<IAssociativeEntry> associativeEntries);
        ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken);
        TImplementation Associate<TImplementation>(params AssociativeEntry[] associativeEntries);
        TImplementation Associate<TImplementation>(params IAssociativeEntry[] associativeEntries);
    }

    /// <summary>
    /// Declares only getters, so the interface itself offers no way to change an entry's key or
    /// value.
    /// </summary>
    public interface IAssociativeEntry
    {
        object Key { get; }
        object Value { get; }
    }

    /// <summary>
    /// Does not inherit IAssociativeEntry, so a typed entry fits the untyped overloads only if its
    /// concrete type implements both interfaces.
    /// </summary>
    public interface IAssociativeEntry<TKey, TValue>
    {
        TKey Key { get; }
        TValue Value { get; }
    }

    /// <summary>
    /// The new members hide the inherited ones with versions whose result type comes from the
    /// interface argument. Because this interface inherits IAssociative, an implementer must still
    /// provide both sets.
    /// </summary>
    public interface IAssociative<TImplementation> : IAssociative
        where TImplementation : IAssociative
    {
        new TImplementation Associate(object key, object value);
        new TImplementation Associate(params object[] keyValuePairs);
        new TImplementation Associate(IEnumerable<object> keyValuePairs);
        new ValueTask<TImplementation> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken);
        new TImplementation Associate(AssociativeEntry associativeEntry);
        new TImplementation Associate(IAssociativeEntry associativeEntry);
        new TImplementation Associate(IEnumerable<AssociativeEntry> associativeEntries);
        new ValueTask<TImplementation> AssociateAsync(IAsyncEnumerable<AssociativeEntry> associativeEntries, CancellationToken cancellationToken);
        new TImplementation Associate(IEnumerable<IAssociativeEntry> associativeEntries);
        new ValueTask<TImplementation> AssociateAsync(IAsyncEnumerable<IAssociativeEntry> associativeEntries, CancellationToken cancellationToken);
        new TImplementation Associate(params AssociativeEntry[] associativeEntries);
        new TImplementation Associate(params IAssociativeEntry[] associativeEntries);
    }

    /// <summary>
    /// Typed form that does not inherit IAssociative; its flat keyValuePairs overloads still take
    /// object, so those items are not checked against TKey or TValue at compile time.
    /// </summary>
    public interface IAssociative<TKey, TValue>
    {
        TImplementation Associate<TImplementation>(TKey key, TValue value);
        TImplementation Associate<TImplementation>(params object[] keyValuePairs);
        TImplementation Associate<TImplementation>(IEnumerable<object> keyValuePairs);
        ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken);
        TImplementation Associate<TImplementation>(AssociativeEntry<TKey, TValue> associativeEntry);
        TImplementation Associate<TImplementation>(IAssociativeEntry<TKey, TValue> associativeEntry);
        TImplementation Associate<TImplementation>(IEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries);
        ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken);
        TImplementation Associate<TImplementation>(IEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries);
        ValueTask<TImplementation> AssociateAsync<TImplementation>(IAsyncEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken);
        TImplementation Associate<TImplementation>(params AssociativeEntry<TKey, TValue>[] associativeEntries);
        TImplementation Associate<TImplementation>(params IAssociativeEntry<TKey, TValue>[] associativeEntries);
    }


    /// <summary>
    /// The constraint requires each TImplementation result to implement IAssociative&lt;TKey,
    /// TValue&gt;, so a result accepts further typed associations.
    /// </summary>
    public interface IAssociative<TKey, TValue, TImplementation> : IAssociative<TKey, TValue>
        where TImplementation : IAssociative<TKey, TValue>
    {
        new TImplementation Associate(TKey key, TValue value);
        new TImplementation Associate(params object[] keyValuePairs);
        new TImplementation Associate(IEnumerable<object> keyValuePairs);
        new ValueTask<TImplementation> AssociateAsync(IAsyncEnumerable<object> keyValuePairs, CancellationToken cancellationToken);
        new TImplementation Associate(AssociativeEntry<TKey, TValue> associativeEntry);
        new TImplementation Associate(IAssociativeEntry<TKey, TValue> associativeEntry);
        new TImplementation Associate(IEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries);
        new ValueTask<TImplementation> AssociateAsync(IAsyncEnumerable<AssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken);
        new TImplementation Associate(IEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries);
        new ValueTask<TImplementation> AssociateAsync(IAsyncEnumerable<IAssociativeEntry<TKey, TValue>> associativeEntries, CancellationToken cancellationToken);
        new TImplementation Associate(params AssociativeEntry<TKey, TValue>[] associativeEntries);
        new TImplementation Associate(params IAssociativeEntry<TKey, TValue>[] associativeEntries);
    }
}
