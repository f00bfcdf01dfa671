/*
 * Declares a typed form of the adding contract in which every Add and AddAsync overload returns
 * the type fixed by the interface's own type argument, so no type needs naming at each call.
 * Implementers must also supply the generic-method members inherited from IAdd.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2;

/// <summary>
/// The constraint ties TImplementation back to IAdd, so the returned value itself offers the same
/// adding members.
/// </summary>
public interface IAdd<TImplementation> : IAdd
    where TImplementation : IAdd
{
    /// <summary>
    /// A call such as Add(value) with no type arguments binds here, because the inherited
    /// Add&lt;TImplementation&gt; cannot infer its type argument.
    /// </summary>
    new TImplementation Add(
        object value);

    new TImplementation Add(
        IEnumerable<object> values);

    new TImplementation Add(
        params object[] values);

    new TImplementation Add(
        IField field);

    new TImplementation Add(
        IEnumerable<IField> fields);

    new TImplementation Add(
        params IField[] fields);

    new TImplementation Add<TValue>(
        IField<TValue> field);

    new TImplementation Add<TValue>(
        IEnumerable<IField<TValue>> fields);

    new TImplementation Add<TValue>(
        params IField<TValue>[] fields);

    new TImplementation Add<TValue>(
        Field<TValue> field);

    new TImplementation Add<TValue>(
        IEnumerable<Field<TValue>> fields);

    new TImplementation Add<TValue>(
        params Field<TValue>[] fields);

    new ValueTask<TImplementation> AddAsync(
        IAsyncEnumerable<IField> fields,
        CancellationToken cancellationToken);

    new ValueTask<TImplementation> AddAsync<TValue>(
        IAsyncEnumerable<Field<TValue>> fields,
        CancellationToken cancellationToken);

    new ValueTask<TImplementation> AddAsync<TValue>(
        IAsyncEnumerable<IField<TValue>> fields,
        CancellationToken cancellationToken);

    new ValueTask<TImplementation> AddAsync(
        IAsyncEnumerable<object> values,
        CancellationToken cancellationToken);
}
