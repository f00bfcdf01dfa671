/*
 * Declares the EDN codec's settings as typed Field handles, each registered with Spec when the
 * class's static initializer runs. Each registration pairs the owning type, a keyword built from
 * the Namespace constant and the member's name, and a factory that returns the predicate values of
 * that field must satisfy. The settings cover nesting depth, tagged-element decoder and encoder
 * tables keyed by symbol or by Type, buffer sizing and output formatting strings. Static readonly
 * initializers run in textual order, so the registrations happen in the order the fields appear.
 */
#nullable disable
using Immutable2.Specification;
using System;
using System.Threading.Tasks;

namespace Immutable2.Encoding.EDN;
public static class EDNFields
{
  /// <summary>
  /// Keyword namespace shared by every field below; editing it changes the keyword of all of them
  /// at once, and it is a literal rather than derived from the C# namespace of this class.
  /// </summary>
  public const string Namespace = "Immutable.Encoding.EDN.EDNFields";

  /// <summary>
  /// Default for MaximumElementDepth; the field's own spec only requires an Int32, so neither this
  /// value nor any other range is enforced by the spec.
  /// </summary>
  public const int DefaultMaximumElementDepth = 50;

  /// <summary>
  /// The predicate is passed as a lambda, so building it is deferred until Spec invokes the
  /// factory; the Field wraps whatever Register returns for this keyword.
  /// </summary>
  public static readonly Field<int> MaximumElementDepth = new(Spec.Register(typeof(EDNFields),
                                                                            Keyword.Intern(Namespace, nameof(MaximumElementDepth)),
                                                                            () => Spec.CreateReference(Spec.IsInt32Predicate)));
  /// <summary>
  /// The spec accepts any IImmutableDictionary with no key or value constraint, unlike the two
  /// symbol-keyed decoder tables that follow.
  /// </summary>
  public static readonly Field<IImmutableDictionary> CompiledTaggedElementDecoders = new(Spec.Register(typeof(EDNFields),
                                                                                                       Keyword.Intern(Namespace, nameof(CompiledTaggedElementDecoders)),
                                                                                                       () => Spec.CreateReference(Spec.IsIImmutableDictionaryPredicate)));
  /// <summary>
  /// Keys must be Symbols and values must be functions that take a decoder and asynchronously
  /// return a success flag together with the decoded object, so a decoder can report failure
  /// through the flag.
  /// </summary>
  public static readonly Field<IImmutableDictionary> CompiledTaggedElementReferenceTypeDecodersBySymbol = new(Spec.Register(typeof(EDNFields),
                                                                                                                            Keyword.Intern(Namespace, nameof(CompiledTaggedElementReferenceTypeDecodersBySymbol)),
                                                                                                                            () => Spec.CreateIsIImmutableDictionaryPredicate(Spec.IsSymbolPredicate,
                                                                                                                                                                             Spec.CreateIsTypePredicate(typeof(Func<IEDNTaggedElementDecoder, ValueTask<(bool Success, object Value)>>)))));
  /// <summary>
  /// Values are checked only as Delegate, so any delegate signature passes this spec; code invoking
  /// an entry must know its concrete delegate type.
  /// </summary>
  public static readonly Field<IImmutableDictionary> CompiledTaggedElementValueTypeDecodersBySymbol = new(Spec.Register(typeof(EDNFields),
                                                                                                                        Keyword.Intern(Namespace, nameof(CompiledTaggedElementValueTypeDecodersBySymbol)),
                                                                                                                        () => Spec.CreateIsIImmutableDictionaryPredicate(Spec.IsSymbolPredicate,
                                                                                                                                                                         Spec.CreateIsTypePredicate(typeof(Delegate)))));
  /// <summary>
  /// Like the decoder table above, this accepts any IImmutableDictionary, while the tables after it
  /// constrain both keys and values.
  /// </summary>
  public static readonly Field<IImmutableDictionary> CompiledTaggedElementEncoders = new(Spec.Register(typeof(EDNFields),
                                                                                                       Keyword.Intern(Namespace, nameof(CompiledTaggedElementEncoders)),
                                                                                                       () => Spec.CreateReference(Spec.IsIImmutableDictionaryPredicate)));
  /// <summary>
  /// Keys must be Type instances; each value takes an encoder and yields the element's text as a
  /// ValueEnumerable of ReadOnlyMemory&lt;char&gt; chunks rather than a single string.
  /// </summary>
  public static readonly Field<IImmutableDictionary> CompiledTaggedElementReferenceTypeEncodersByType = new(Spec.Register(typeof(EDNFields),
                                                                                                              Keyword.Intern(Namespace, nameof(CompiledTaggedElementReferenceTypeEncodersByType)),
                                                                                                              () => Spec.CreateIsIImmutableDictionaryPredicate(Spec.CreateIsTypePredicate(typeof(Type)),
                                                                                                                                                         Spec.CreateIsTypePredicate(typeof(Func<IEDNTaggedElementEncoder, ValueEnumerable.ValueEnumerable<ReadOnlyMemory<char>>>)))));
  /// <summary>
  /// Uses the same encoder signature as the by-type table but is an IImmutableList, so its entries
  /// carry no Type key and any matching on type has to happen inside the functions or their caller.
  /// </summary>
  public static readonly Field<IImmutableList> CompiledTaggedElementPolymorphicTypeEncodersByType = new(Spec.Register(typeof(EDNFields),
                                                                                                                      Keyword.Intern(Namespace, nameof(CompiledTaggedElementPolymorphicTypeEncodersByType)),
                                                                                                                      () => Spec.CreateIsIImmutableListPredicate(Spec.CreateIsTypePredicate(typeof(Func<IEDNTaggedElementEncoder, ValueEnumerable.ValueEnumerable<ReadOnlyMemory<char>>>)))));
  /// <summary>
  /// Type-keyed like the reference-type encoders, but values are checked only as Delegate, so the
  /// signature is not fixed by the spec.
  /// </summary>
  public static readonly Field<IImmutableDictionary> CompiledTaggedElementValueTypeEncodersByType = new(Spec.Register(typeof(EDNFields),
                                                                                                          Keyword.Intern(Namespace, nameof(CompiledTaggedElementValueTypeEncodersByType)),
                                                                                                          () => Spec.CreateIsIImmutableDictionaryPredicate(Spec.CreateIsTypePredicate(typeof(Type)),
                                                                                                                                                         Spec.CreateIsTypePredicate(typeof(Delegate)))));
  /// <summary>
  /// The spec only requires an Int32; zero or negative lengths are not rejected here.
  /// </summary>
  public static readonly Field<int> BufferLength = new(Spec.Register(typeof(EDNFields),
                                                                     Keyword.Intern(Namespace, nameof(BufferLength)),
                                                                     () => Spec.CreateReference(Spec.IsInt32Predicate)));
  /// <summary>
  /// Also only checked as an Int32, so no minimum chunk size is enforced by this spec.
  /// </summary>
  public static readonly Field<int> CharBufferChunkSize = new(Spec.Register(typeof(EDNFields),
                                                                            Keyword.Intern(Namespace, nameof(CharBufferChunkSize)),
                                                                            () => Spec.CreateReference(Spec.IsInt32Predicate)));
  /// <summary>
  /// Boolean switch, checked only as a Boolean; it is a separate field from the Indentation string.
  /// </summary>
  public static readonly Field<bool> UseIndentation = new(Spec.Register(typeof(EDNFields),
                                                                        Keyword.Intern(Namespace, nameof(UseIndentation)),
                                                                        () => Spec.CreateReference(Spec.IsBooleanPredicate)));
  /// <summary>
  /// The spec only requires a string, so its content is not constrained here.
  /// </summary>
  public static readonly Field<string> Indentation = new(Spec.Register(typeof(EDNFields),
                                                                       Keyword.Intern(Namespace, nameof(Indentation)),
                                                                       () => Spec.CreateReference(Spec.IsStringPredicate)));
  /// <summary>
  /// Only checked as a string, so any text is accepted as the separator between collection
  /// elements.
  /// </summary>
  public static readonly Field<string> CollectionElementDelimiter = new(Spec.Register(typeof(EDNFields),
                                                                                      Keyword.Intern(Namespace, nameof(CollectionElementDelimiter)),
                                                                                      () => Spec.CreateReference(Spec.IsStringPredicate)));
  /// <summary>
  /// Like the other delimiter fields, this is validated only as a string.
  /// </summary>
  public static readonly Field<string> CollectionDelimiter = new(Spec.Register(typeof(EDNFields),
                                                                               Keyword.Intern(Namespace, nameof(CollectionDelimiter)),
                                                                               () => Spec.CreateReference(Spec.IsStringPredicate)));
  /// <summary>
  /// Validated only as a string, so any text is accepted as the separator between a key and its
  /// value.
  /// </summary>
  public static readonly Field<string> KeyValuePairDelimiter = new(Spec.Register(typeof(EDNFields),
                                                                                 Keyword.Intern(Namespace, nameof(KeyValuePairDelimiter)),
                                                                                 () => Spec.CreateReference(Spec.IsStringPredicate)));
}
