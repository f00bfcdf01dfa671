/*
 * Declares the base adding contract for single values, sequences, arrays and fields, with
 * synchronous and asynchronous forms. Each member takes its return type from a method type
 * argument rather than from the interface.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2;

public interface IAdd
{

    /// <summary>
    /// TImplementation appears only in the return type, so it cannot be inferred and callers must
    /// supply it, e.g. Add&lt;MyType&gt;(value).
    /// </summary>
    TImplementation Add<TImplementation>(
        object value);

    TImplementation Add<TImplementation>(
        IEnumerable<object> values);

    TImplementation Add<TImplementation>(
        params object[] values);

    TImplementation Add<TImplementation>(
        IField field);

    TImplementation Add<TImplementation>(
        IEnumerable<IField> fields);

    TImplementation Add<TImplementation>(
        params IField[] fields);

    /// <summary>
    /// Both type arguments must be named even though TValue could come from the field, as in
    /// Add&lt;int, MyType&gt;(field).
    /// </summary>
    TImplementation Add<TValue, TImplementation>(
        IField<TValue> field);

    TImplementation Add<TValue, TImplementation>(
        IEnumerable<IField<TValue>> fields);

    TImplementation Add<TValue, TImplementation>(
        params IField<TValue>[] fields);

    TImplementation Add<TValue, TImplementation>(
        Field<TValue> field);

    TImplementation Add<TValue, TImplementation>(
        IEnumerable<Field<TValue>> fields);

    TImplementation Add<TValue, TImplementation>(
        params Field<TValue>[] fields);

    ValueTask<TImplementation> AddAsync<TValue, TImplementation>(
        IAsyncEnumerable<IField<TValue>> fields,
        CancellationToken cancellationToken);

    ValueTask<TImplementation> AddAsync<TValue, TImplementation>(
        IAsyncEnumerable<Field<TValue>> fields,
        CancellationToken cancellationToken);

    ValueTask<TImplementation> AddAsync<TImplementation>(
        IAsyncEnumerable<object> values,
        CancellationToken cancellationToken);

    ValueTask<TImplementation> AddAsync<TImplementation>(
        IAsyncEnumerable<IField> fields,
        CancellationToken cancellationToken);
}
