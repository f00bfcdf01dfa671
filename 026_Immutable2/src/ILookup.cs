/*
 * Declares key presence checks and value reads keyed by object, by IField, or by a typed key.
 * Reads come in three shapes: Get, Get with a defaultValue, and TryGet with an out value and a
 * bool result. ILookup<TKey> has a different type-parameter count from System.Linq's ILookup<TKey,
 * TElement>, so both names can coexist here.
 */
using System.Linq;

namespace Immutable2
{
    public interface ILookup
    {
        bool ContainsKey(object key);
        bool ContainsKey(IField field);

        bool ContainsKey<TValue>(IField<TValue> field);

        bool ContainsKey<TValue>(Field<TValue> field);
    }

    public interface ILookupValue
    {
        /// <summary>
        /// Here TValue must be written out. With an IField&lt;TValue&gt; argument, C# can infer
        /// TValue for the next overload and prefers it when both apply, since it is more specific.
        /// </summary>
        TValue Get<TValue>(IField field);

        TValue Get<TValue>(IField<TValue> field);

        TValue Get<TValue>(Field<TValue> field);

        TValue Get<TValue>(object key);

        TValue Get<TValue>(IField field,
            TValue defaultValue);

        TValue Get<TValue>(IField<TValue> field,
            TValue defaultValue);

        TValue Get<TValue>(Field<TValue> field,
            TValue defaultValue);

        TValue Get<TValue>(object key,
            TValue defaultValue);

        bool TryGet<TValue>(IField field, out TValue value);

        bool TryGet<TValue>(IField<TValue> field, out TValue value);

        bool TryGet<TValue>(Field<TValue> field, out TValue value);

        bool TryGet<TValue>(object key, out TValue value);
    }

    /// <summary>
    /// Typed-value reads keyed by object; the second interface also types the key.
    /// </summary>
    public interface ILookupValueStronglyTyped<TValue>
    {
        TValue Get(object key);

        TValue Get(object key,
            TValue defaultValue);

        bool TryGet(object key, out TValue value);
    }

    public interface ILookupValueStronglyTyped<TKey, TValue>
    {
        TValue Get(TKey key);

        TValue Get(TKey key,
            TValue defaultValue);

        bool TryGet(TKey key, out TValue value);
    }

    /// <summary>
    /// Like ILookupValue, but plain keys must be TKey, while the field overloads still accept any
    /// IField.
    /// </summary>
    public interface ILookupValue<TKey>
    {
        TValue Get<TValue>(IField field);

        TValue Get<TValue>(IField<TValue> field);

        TValue Get<TValue>(Field<TValue> field);

        TValue Get<TValue>(TKey key);

        TValue Get<TValue>(IField field,
            TValue defaultValue);

        TValue Get<TValue>(IField<TValue> field,
            TValue defaultValue);

        TValue Get<TValue>(Field<TValue> field,
            TValue defaultValue);

        TValue Get<TValue>(TKey key,
            TValue defaultValue);

        bool TryGet<TValue>(IField field, out TValue value);

        bool TryGet<TValue>(IField<TValue> field, out TValue value);

        bool TryGet<TValue>(Field<TValue> field, out TValue value);

        bool TryGet<TValue>(TKey key, out TValue value);
    }

    public interface ILookup<TKey>
    {
        bool ContainsKey(TKey key);
        bool ContainsKey(IField field);

        bool ContainsKey<TValue>(IField<TValue> field);

        bool ContainsKey<TValue>(Field<TValue> field);
    }
}
