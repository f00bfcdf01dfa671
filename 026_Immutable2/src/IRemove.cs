/*
 * Declares removal contracts in untyped, typed-key and self-typed forms, each returning a
 * TImplementation. Untyped forms take keys as object or as IField, IField<TValue> or
 * Field<TValue>. Keys may come singly, in params arrays, or as sync or async sequences with a
 * CancellationToken. Typed-key forms accept only TKey keys and declare no field overloads.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    public interface IRemove
    {
        /// <summary>
        /// Callers must write TImplementation out, since C# does not infer from a return type.
        /// Remove&lt;TValue, TImplementation&gt; needs both arguments, because partial inference is
        /// not allowed.
        /// </summary>
        TImplementation Remove<TImplementation>(object key);
        TImplementation Remove<TImplementation>(IField field);
        TImplementation Remove<TValue, TImplementation>(IField<TValue> field);
        TImplementation Remove<TValue, TImplementation>(Field<TValue> field);
        /// <summary>
        /// An argument such as a List&lt;object&gt; binds here rather than to Remove(object), since
        /// the conversion is more specific. A string key is unaffected, because string enumerates
        /// char.
        /// </summary>
        TImplementation Remove<TImplementation>(IEnumerable<object> keys);
        ValueTask<TImplementation> RemoveAsync<TImplementation>(IAsyncEnumerable<object> keys, CancellationToken cancellationToken);

        TImplementation Remove<TImplementation>(IEnumerable<IField> fields);
        ValueTask<TImplementation> RemoveAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken);
        TImplementation Remove<TValue, TImplementation>(IEnumerable<IField<TValue>> fields);
        ValueTask<TImplementation> RemoveAsync<TValue, TImplementation>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken);
        TImplementation Remove<TValue, TImplementation>(IEnumerable<Field<TValue>> fields);
        ValueTask<TImplementation> RemoveAsync<TValue, TImplementation>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken);
        /// <summary>
        /// An argument already typed object[] binds to this overload in normal form, so the array
        /// is the keys argument rather than a single key.
        /// </summary>
        TImplementation Remove<TImplementation>(params object[] keys);
        TImplementation Remove<TImplementation>(params IField[] fields);
        TImplementation Remove<TValue, TImplementation>(params IField<TValue>[] fields);
        TImplementation Remove<TValue, TImplementation>(params Field<TValue>[] fields);
    }

    /// <summary>
    /// Unlike IDisassociativeStronglyTyped&lt;TKey&gt;, this typed-key form declares no field
    /// overloads.
    /// </summary>
    public interface IRemoveStronglyTyped<TKey>
    {
        TImplementation Remove<TImplementation>(TKey key);
        TImplementation Remove<TImplementation>(IEnumerable<TKey> keys);
        ValueTask<TImplementation> RemoveAsync<TImplementation>(IAsyncEnumerable<TKey> keys, CancellationToken cancellationToken);
        TImplementation Remove<TImplementation>(params TKey[] keys);
    }

    

    /// <summary>
    /// The constraint makes each result an IRemoveStronglyTyped&lt;TKey&gt;, so removals can chain.
    /// </summary>
    public interface IRemoveStronglyTyped<TKey, TImplementation> : IRemoveStronglyTyped<TKey>
        where TImplementation : IRemoveStronglyTyped<TKey>
    {
        new TImplementation Remove(TKey key);
        new TImplementation Remove(IEnumerable<TKey> keys);
        new ValueTask<TImplementation> RemoveAsync(IAsyncEnumerable<TKey> keys, CancellationToken cancellationToken);
        new TImplementation Remove(params TKey[] keys);
    }

    /// <summary>
    /// An implementer must supply both these new members and the hidden IRemove ones, because
    /// interface inheritance requires both.
    /// </summary>
    public interface IRemove<TImplementation> : IRemove
        where TImplementation : IRemove
    {
        new TImplementation Remove(object key);
        new TImplementation Remove(IField field);
        new TImplementation Remove<TValue>(IField<TValue> field);
        new TImplementation Remove<TValue>(Field<TValue> field);
        new TImplementation Remove(IEnumerable<object> keys);
        new ValueTask<TImplementation> RemoveAsync(IAsyncEnumerable<object> keys, CancellationToken cancellationToken);
        new TImplementation Remove(IEnumerable<IField> fields);
        new ValueTask<TImplementation> RemoveAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken);
        new TImplementation Remove<TValue>(IEnumerable<IField<TValue>> fields);
        new ValueTask<TImplementation> RemoveAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken);
        new TImplementation Remove<TValue>(IEnumerable<Field<TValue>> fields);
        new ValueTask<TImplementation> RemoveAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken);
        new TImplementation Remove(params object[] keys);
        new TImplementation Remove(params IField[] fields);
        new TImplementation Remove<TValue>(params IField<TValue>[] fields);
        new TImplementation Remove<TValue>(params Field<TValue>[] fields);
    }
}
