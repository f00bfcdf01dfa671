/*
 * Declares Disassociate contracts that take keys or fields and return a TImplementation. They come
 * in untyped and typed-key forms, plus self-typed forms that fix the result type on the interface
 * and hide the inherited members with new. Keys may be given directly or as IField, IField<TValue>
 * or Field<TValue>. They may come singly, in params arrays, or as sync or async sequences, and the
 * async overloads take a CancellationToken and return ValueTask.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// For Disassociate&lt;TValue, TImplementation&gt; both type arguments must be written out: C#
    /// cannot infer TImplementation from a return type and allows no partial inference. Only the
    /// result type is needed for the non-generic field overloads.
    /// </summary>
    public interface IDisassociative
    {
        /// <summary>
        /// An argument already typed object[] binds to the params overload below in normal form,
        /// because an exact array conversion beats conversion to object, so the array becomes the
        /// whole keys argument.
        /// </summary>
        TImplementation Disassociate<TImplementation>(object key);
        TImplementation Disassociate<TImplementation>(IField field);
        TImplementation Disassociate<TValue, TImplementation>(IField<TValue> field);
        TImplementation Disassociate<TValue, TImplementation>(Field<TValue> field);
        /// <summary>
        /// An argument such as a List&lt;object&gt; binds here rather than to the single-key
        /// overload, because IEnumerable&lt;object&gt; is the more specific conversion. A string
        /// key does not, since string enumerates char rather than object.
        /// </summary>
        TImplementation Disassociate<TImplementation>(IEnumerable<object> keys);
        /// <summary>
        /// The result arrives as a ValueTask, which may be awaited only once.
        /// </summary>
        ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<object> keys, CancellationToken cancellationToken);
        TImplementation Disassociate<TImplementation>(IEnumerable<IField> fields);
        ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken);
        TImplementation Disassociate<TValue, TImplementation>(IEnumerable<IField<TValue>> fields);
        ValueTask<TImplementation> DisassociateAsync<TValue, TImplementation>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken);
        TImplementation Disassociate<TValue, TImplementation>(IEnumerable<Field<TValue>> fields);
        ValueTask<TImplementation> DisassociateAsync<TValue, TImplementation>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken);
        TImplementation Disassociate<TImplementation>(params object[] keys);
        TImplementation Disassociate<TImplementation>(params IField[] fields);
        TImplementation Disassociate<TValue, TImplementation>(params IField<TValue>[] fields);
        TImplementation Disassociate<TValue, TImplementation>(params Field<TValue>[] fields);
    }

    /// <summary>
    /// Plain keys must be TKey, but the IField overloads remain, so keys given as fields are not
    /// restricted to TKey by these signatures.
    /// </summary>
    public interface IDisassociativeStronglyTyped<TKey>
    {
        TImplementation Disassociate<TImplementation>(TKey key);
        TImplementation Disassociate<TImplementation>(IField field);
        TImplementation Disassociate<TValue, TImplementation>(IField<TValue> field);
        TImplementation Disassociate<TValue, TImplementation>(Field<TValue> field);
        TImplementation Disassociate<TImplementation>(IEnumerable<TKey> keys);
        ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<TKey> keys, CancellationToken cancellationToken);
        TImplementation Disassociate<TImplementation>(IEnumerable<IField> fields);
        ValueTask<TImplementation> DisassociateAsync<TImplementation>(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken);
        TImplementation Disassociate<TValue, TImplementation>(IEnumerable<IField<TValue>> fields);
        ValueTask<TImplementation> DisassociateAsync<TValue, TImplementation>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken);
        TImplementation Disassociate<TValue, TImplementation>(IEnumerable<Field<TValue>> fields);
        ValueTask<TImplementation> DisassociateAsync<TValue, TImplementation>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken);
        /// <summary>
        /// A single TKey argument binds to the single-key overload instead, because C# prefers a
        /// candidate that applies without params expansion.
        /// </summary>
        TImplementation Disassociate<TImplementation>(params TKey[] keys);
        TImplementation Disassociate<TImplementation>(params IField[] fields);
        TImplementation Disassociate<TValue, TImplementation>(params IField<TValue>[] fields);
        TImplementation Disassociate<TValue, TImplementation>(params Field<TValue>[] fields);
    }

    

    /// <summary>
    /// The new members drop TImplementation from the method type arguments, so TValue can be
    /// inferred. For example, passing an IField&lt;int&gt; infers TValue as int.
    /// </summary>
    public interface IDisassociativeStronglyTyped<TKey, TImplementation> : IDisassociativeStronglyTyped<TKey>
        where TImplementation : IDisassociativeStronglyTyped<TKey>
    {
        new TImplementation Disassociate(TKey key);
        new TImplementation Disassociate(IField field);
        new TImplementation Disassociate<TValue>(IField<TValue> field);
        new TImplementation Disassociate<TValue>(Field<TValue> field);
        new TImplementation Disassociate(IEnumerable<TKey> keys);
        new ValueTask<TImplementation> DisassociateAsync(IAsyncEnumerable<TKey> keys, CancellationToken cancellationToken);
        new TImplementation Disassociate(IEnumerable<IField> fields);
        new ValueTask<TImplementation> DisassociateAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken);
        new TImplementation Disassociate<TValue>(IEnumerable<IField<TValue>> fields);
        new ValueTask<TImplementation> DisassociateAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken);
        new TImplementation Disassociate<TValue>(IEnumerable<Field<TValue>> fields);
        new ValueTask<TImplementation> DisassociateAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken);
        new TImplementation Disassociate(params TKey[] keys);
        new TImplementation Disassociate(params IField[] fields);
        new TImplementation Disassociate<TValue>(params IField<TValue>[] fields);
        new TImplementation Disassociate<TValue>(params Field<TValue>[] fields);
    }

    /// <summary>
    /// The constraint makes each result an IDisassociative, so removals can chain. An implementer
    /// must provide these members and the hidden IDisassociative ones, because new hides rather
    /// than replaces them.
    /// </summary>
    public interface IDisassociative<TImplementation> : IDisassociative
        where TImplementation : IDisassociative
    {
        new TImplementation Disassociate(object key);
        new TImplementation Disassociate(IField field);
        new TImplementation Disassociate<TValue>(IField<TValue> field);
        new TImplementation Disassociate<TValue>(Field<TValue> field);
        new TImplementation Disassociate(IEnumerable<object> keys);
        new ValueTask<TImplementation> DisassociateAsync(IAsyncEnumerable<object> keys, CancellationToken cancellationToken);
        new TImplementation Disassociate(IEnumerable<IField> fields);
        new ValueTask<TImplementation> DisassociateAsync(IAsyncEnumerable<IField> fields, CancellationToken cancellationToken);
        new TImplementation Disassociate<TValue>(IEnumerable<IField<TValue>> fields);
        new ValueTask<TImplementation> DisassociateAsync<TValue>(IAsyncEnumerable<IField<TValue>> fields, CancellationToken cancellationToken);
        new TImplementation Disassociate<TValue>(IEnumerable<Field<TValue>> fields);
        new ValueTask<TImplementation> DisassociateAsync<TValue>(IAsyncEnumerable<Field<TValue>> fields, CancellationToken cancellationToken);
        new TImplementation Disassociate(params object[] keys);
        new TImplementation Disassociate(params IField[] fields);
        new TImplementation Disassociate<TValue>(params IField<TValue>[] fields);
        new TImplementation Disassociate<TValue>(params Field<TValue>[] fields);
    }
}
