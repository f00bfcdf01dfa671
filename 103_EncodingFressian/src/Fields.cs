/*
 * Declares the named configuration fields of the Fressian encoder and decoder as static Field
 * values. Each is built by registering a spec with Spec.Register under the declaring type and a
 * keyword interned in the Encoding.Fressian namespace. The keyword's name comes from nameof on the
 * C# field, so renaming a field also renames its keyword. The fields fall into integer limits and
 * chunk sizes, boolean switches, and tables of compiled custom encoders, decoders and cache
 * checks. For the tables, the Field type is a plain immutable dictionary or list, so the types of
 * the entries are stated only through the spec.
 */
using System;
using System.Numerics;
using System.Threading.Tasks;
using Immutable2;
using Immutable2.Specification;

namespace Fressian;

public static class Fields
{
    /// <summary>
    /// Shared namespace of every keyword below; changing it renames all of them at once.
    /// </summary>
    public const string Namespace = "Encoding.Fressian";

    /// <summary>
    /// Integer settings, like this one and the limits that follow, use a reference to the Int32
    /// predicate and pass no bound of their own.
    /// </summary>
    public static readonly Field<int> BufferLength =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(BufferLength)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    public static readonly Field<int> MaximumBigIntegerByteArrayLength =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(MaximumBigIntegerByteArrayLength)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    public static readonly Field<int> MaximumByteArrayLength =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(MaximumByteArrayLength)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    public static readonly Field<int> MaximumDoubleArrayLength =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(MaximumDoubleArrayLength)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    public static readonly Field<int> MaximumSingleArrayLength =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(MaximumSingleArrayLength)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    public static readonly Field<int> MaximumBooleanArrayLength =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(MaximumBooleanArrayLength)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    public static readonly Field<int> MaximumInt32ArrayLength =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(MaximumInt32ArrayLength)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    public static readonly Field<int> MaximumInt64ArrayLength =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(MaximumInt64ArrayLength)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    public static readonly Field<int> MaximumObjectArrayLength =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(MaximumObjectArrayLength)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    public static readonly Field<int> MaximumStringLength =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(MaximumStringLength)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    /// <summary>
    /// The boolean switches use the Boolean predicate in place of the Int32 one.
    /// </summary>
    public static readonly Field<bool> ValidateFooterChecksums =
        new Field<bool>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(ValidateFooterChecksums)),
            () => Spec.CreateReference(Spec.IsBooleanPredicate)));

    public static readonly Field<bool> CalculateChecksum =
        new Field<bool>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CalculateChecksum)),
            () => Spec.CreateReference(Spec.IsBooleanPredicate)));

    /// <summary>
    /// The spec checks only that the value is an immutable dictionary, with no rule on keys or
    /// values, unlike the per-type tables below.
    /// </summary>
    public static readonly Field<IImmutableDictionary> CompiledCustomElementEncoders =
        new Field<IImmutableDictionary>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CompiledCustomElementEncoders)),
            () => Spec.CreateReference(Spec.IsIImmutableDictionaryPredicate)));

    /// <summary>
    /// Keys must be Type instances, and values must be encoder functions that take an
    /// IFressianCustomElementEncoder and produce, asynchronously, a bool together with an object.
    /// </summary>
    public static readonly Field<IImmutableDictionary> CompiledCustomElementReferenceTypeEncodersByType =
        new Field<IImmutableDictionary>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CompiledCustomElementReferenceTypeEncodersByType)),
            () => Spec.CreateIsIImmutableDictionaryPredicate(
                Spec.CreateIsTypePredicate(typeof(Type)),
                Spec.CreateIsTypePredicate(typeof(Func<IFressianCustomElementEncoder, ValueTask<(bool, object?)>>)))));

    /// <summary>
    /// Uses the same encoder function type as the reference-type table, but holds the functions in
    /// an immutable list, so the entries carry no Type key.
    /// </summary>
    public static readonly Field<IImmutableList> CompiledCustomElementPolymorphicTypeEncoders =
        new Field<IImmutableList>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CompiledCustomElementPolymorphicTypeEncoders)),
            () => Spec.CreateIsIImmutableListPredicate(
                Spec.CreateIsTypePredicate(typeof(Func<IFressianCustomElementEncoder, ValueTask<(bool, object?)>>)))));

    /// <summary>
    /// Keys must be Type instances, as in the reference-type table, and values need only be some
    /// Delegate.
    /// </summary>
    public static readonly Field<IImmutableDictionary> CompiledCustomElementValueTypeEncodersByType =
        new Field<IImmutableDictionary>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CompiledCustomElementValueTypeEncodersByType)),
            () => Spec.CreateIsIImmutableDictionaryPredicate(Spec.CreateIsTypePredicate(typeof(Type)), Spec.CreateIsTypePredicate(typeof(Delegate)))));

    /// <summary>
    /// A single delegate with no fixed signature, checked only as being some Delegate.
    /// </summary>
    public static readonly Field<Delegate> CustomElementEncoder =
        new Field<Delegate>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CustomElementEncoder)),
            () => Spec.CreateIsTypePredicate(typeof(Delegate))));

    /// <summary>
    /// Keys are Types; values need only be a Delegate, while the reference-type table in the next
    /// field fixes them to Func&lt;object, bool&gt;.
    /// </summary>
    public static readonly Field<IImmutableDictionary> CompiledCheckIfShouldCacheValueByValueType =
        new Field<IImmutableDictionary>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CompiledCheckIfShouldCacheValueByValueType)),
            () => Spec.CreateIsIImmutableDictionaryPredicate(Spec.CreateIsTypePredicate(typeof(Type)), Spec.CreateIsTypePredicate(typeof(Delegate)))));

    public static readonly Field<IImmutableDictionary> CompiledCheckIfShouldCacheValueByReferenceType =
        new Field<IImmutableDictionary>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CompiledCheckIfShouldCacheValueByReferenceType)),
            () => Spec.CreateIsIImmutableDictionaryPredicate(Spec.CreateIsTypePredicate(typeof(Type)), Spec.CreateIsTypePredicate(typeof(Func<object, bool>)))));

    /// <summary>
    /// Its spec is a structure made of the two cache-check tables, so both must be declared above
    /// it. Static initializers run in textual order, and if Register calls the lambda at once, a
    /// field declared below would still be null.
    /// </summary>
    public static readonly Field<IImmutableDictionary> CompiledCheckIfShouldCacheValueFunctions =
        new Field<IImmutableDictionary>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CompiledCheckIfShouldCacheValueFunctions)),
            () => Spec.CreateStructure(
                CompiledCheckIfShouldCacheValueByReferenceType,
                CompiledCheckIfShouldCacheValueByValueType)));

    public static readonly Field<int> CustomElementElementCount =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CustomElementElementCount)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    /// <summary>
    /// Depth limit, declared with the same unbounded Int32 spec as the length limits.
    /// </summary>
    public static readonly Field<int> MaximumElementDepth =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(MaximumElementDepth)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    /// <summary>
    /// The chunk sizes for character and byte buffers share the same Int32 spec, with no lower
    /// bound stated here.
    /// </summary>
    public static readonly Field<int> CharacterBufferChunkSize =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CharacterBufferChunkSize)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    public static readonly Field<int> ByteBufferChunkSize =
        new Field<int>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(ByteBufferChunkSize)),
            () => Spec.CreateReference(Spec.IsInt32Predicate)));

    /// <summary>
    /// Decoder counterpart of the encoder table: the spec checks only that the value is an
    /// immutable dictionary.
    /// </summary>
    public static readonly Field<IImmutableDictionary> CompiledCustomElementDecoders =
        new Field<IImmutableDictionary>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CompiledCustomElementDecoders)),
            () => Spec.CreateReference(Spec.IsIImmutableDictionaryPredicate)));

    /// <summary>
    /// Keys may be any value. Each value must be a decoder function that takes an
    /// IFressianCustomElementDecoder and an int and produces, asynchronously, a DecodeResult
    /// together with an object.
    /// </summary>
    public static readonly Field<IImmutableDictionary> CompiledCustomElementReferenceTypeDecodersByTag =
        new Field<IImmutableDictionary>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CompiledCustomElementReferenceTypeDecodersByTag)),
            () => Spec.CreateIsIImmutableDictionaryPredicate(
                Spec.IsAnyPredicate,
                Spec.CreateIsTypePredicate(typeof(Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, object?)>>)))));

    /// <summary>
    /// Same any-key rule as the reference-type decoder table, but the values need only be some
    /// Delegate.
    /// </summary>
    public static readonly Field<IImmutableDictionary> CompiledCustomElementValueTypeDecodersByTag =
        new Field<IImmutableDictionary>(Spec.Register(
            typeof(Fields),
            Keyword.Intern(Namespace, nameof(CompiledCustomElementValueTypeDecodersByTag)),
            () => Spec.CreateIsIImmutableDictionaryPredicate(Spec.IsAnyPredicate, Spec.CreateIsTypePredicate(typeof(Delegate)))));
}
