/*
 * Builds two lookup tables that let EDN encode and decode CLR values as tagged elements: small and
 * unsigned integers, single-precision floats, URIs and runtime types. Each table is compiled once,
 * at type initialization, keyed by the tag symbols from TaggedElements, so the encoder and decoder
 * entries for one symbol must agree on the payload shape. Encoders write the payload through the
 * IEDNTaggedElementEncoder they receive. Decoders read one token from the
 * IEDNTaggedElementDecoder, or for Type one whole list, and report a mismatched token as (false,
 * default).
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Immutable2.Encoding.EDN {
	/**
		Provides parameters for round-trip conversion of some CLR values to and from EDN via the IEDNTaggedElementEncoder and IEDNTaggedElementDecoder interfaces.
	**/
	public static class EDNClrRoundTripConversion {
		/// <summary>
		/// Each encoder delegate takes the encoder and a typed value and wraps the encoder's output
		/// in a ValueEnumerable of character chunks. A Uri is written as the string of its
		/// OriginalString. A plain type or open generic definition becomes a two-item list of the
		/// assembly's simple name and the type's full name. A closed generic type instead gets its
		/// generic definition's name plus a third item listing its type arguments, e.g.
		/// List&lt;int&gt; yields [assembly name, "System.Collections.Generic.List`1",
		/// [typeof(int)]].
		/// </summary>
		public static readonly IImmutableDictionary CompiledTaggedElementEncoders = EDNEncoder.CompileTaggedElementEncodersBySymbol(new AssociativeEntry[] {
			new AssociativeEntry(TaggedElements.Byte, new Func<IEDNTaggedElementEncoder, byte, ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>>((IEDNTaggedElementEncoder e, byte v) => new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>(e.EncodeByte(v)))),
			new AssociativeEntry(TaggedElements.Int16, new Func<IEDNTaggedElementEncoder, short, ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>>((IEDNTaggedElementEncoder e, short v) => new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>(e.EncodeInt16(v)))),
			new AssociativeEntry(TaggedElements.Int32, new Func<IEDNTaggedElementEncoder, int, ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>>((IEDNTaggedElementEncoder e, int v) => new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>(e.EncodeInt32(v)))),
			new AssociativeEntry(TaggedElements.SByte, new Func<IEDNTaggedElementEncoder, sbyte, ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>>((IEDNTaggedElementEncoder e, sbyte v) => new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>(e.EncodeSByte(v)))),
			new AssociativeEntry(TaggedElements.Single, new Func<IEDNTaggedElementEncoder, float, ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>>((IEDNTaggedElementEncoder e, float v) => new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>(e.EncodeSingle(v)))),
			new AssociativeEntry(TaggedElements.UInt16, new Func<IEDNTaggedElementEncoder, ushort, ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>>((IEDNTaggedElementEncoder e, ushort v) => new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>(e.EncodeUInt16(v)))),
			new AssociativeEntry(TaggedElements.UInt32, new Func<IEDNTaggedElementEncoder, uint, ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>>((IEDNTaggedElementEncoder e, uint v) => new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>(e.EncodeUInt32(v)))),
			new AssociativeEntry(TaggedElements.UInt64, new Func<IEDNTaggedElementEncoder, ulong, ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>>((IEDNTaggedElementEncoder e, ulong v) => new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>(e.EncodeUInt64(v)))),
			new AssociativeEntry(TaggedElements.Uri, new Func<IEDNTaggedElementEncoder, System.Uri, ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>>((IEDNTaggedElementEncoder e, System.Uri v) => new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>(e.EncodeString(v.OriginalString)))),
			new AssociativeEntry(TaggedElements.Type, new Func<IEDNTaggedElementEncoder, System.Type, ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>>((IEDNTaggedElementEncoder e, System.Type v) => (v.IsGenericTypeDefinition || (! v.IsGenericType)) ? new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>> (
				e.EncodeReferenceType<IImmutableList>(ImmutableList.Create(new object[] {
					v.Assembly.GetName().Name,
					v.FullName
					})))
				: new ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<char>>(
					e.EncodeReferenceType<IImmutableList>(ImmutableList.Create(new object[] {
						v.Assembly.GetName().Name,
						v.GetGenericTypeDefinition().FullName,
						ImmutableList.Create(v.GetGenericArguments())
					})))
			))
		});

		/// <summary>
		/// Each decoder first advances with TryDecodeNextTokenAsync and checks the reported token
		/// kind, and only then calls the typed getter that reads the current token's value.
		/// </summary>
		public static readonly IImmutableDictionary CompiledTaggedElementDecoders = EDNDecoder.CompileTaggedElementDecodersBySymbol(new AssociativeEntry[] {
			new AssociativeEntry(TaggedElements.Byte, new Func<IEDNTaggedElementDecoder, ValueTask<(bool, byte)>>(async (IEDNTaggedElementDecoder d) => {
				var (ok, token) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				return ((ok && (token == TokenType.Integer))
					? (true, d.GetByte())
					: (false, default(byte))
				);
			})),
			new AssociativeEntry(TaggedElements.Int16, new Func<IEDNTaggedElementDecoder, ValueTask<(bool, short)>>(async (IEDNTaggedElementDecoder d) => {
				var (ok, token) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				return ((ok && (token == TokenType.Integer))
					? (true, d.GetInt16())
					: (false, default(short))
				);
			})),
			new AssociativeEntry(TaggedElements.Int32, new Func<IEDNTaggedElementDecoder, ValueTask<(bool, int)>>(async (IEDNTaggedElementDecoder d) => {
				var (ok, token) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				return ((ok && (token == TokenType.Integer))
					? (true, d.GetInt32())
					: (false, default(int))
				);
			})),
			new AssociativeEntry(TaggedElements.SByte, new Func<IEDNTaggedElementDecoder, ValueTask<(bool, sbyte)>>(async (IEDNTaggedElementDecoder d) => {
				var (ok, token) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				return ((ok && (token == TokenType.Integer))
					? (true, d.GetSByte())
					: (false, default(sbyte))
				);
			})),
			new AssociativeEntry(TaggedElements.Single, new Func<IEDNTaggedElementDecoder, ValueTask<(bool, float)>>(async (IEDNTaggedElementDecoder d) => {
				var (ok, token) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				// Single accepts only a FloatingPoint token, so a payload tokenized as Integer is
				// rejected rather than widened.
				return ((ok && (token == TokenType.FloatingPoint))
					? (true, d.GetSingle())
					: (false, default(float))
				);
			})),
			new AssociativeEntry(TaggedElements.UInt16, new Func<IEDNTaggedElementDecoder, ValueTask<(bool, ushort)>>(async (IEDNTaggedElementDecoder d) => {
				var (ok, token) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				return ((ok && (token == TokenType.Integer))
					? (true, d.GetUInt16())
					: (false, default(ushort))
				);
			})),
			new AssociativeEntry(TaggedElements.UInt32, new Func<IEDNTaggedElementDecoder, ValueTask<(bool, uint)>>(async (IEDNTaggedElementDecoder d) => {
				var (ok, token) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				return ((ok && (token == TokenType.Integer))
					? (true, d.GetUInt32())
					: (false, default(uint))
				);
			})),
			new AssociativeEntry(TaggedElements.UInt64, new Func<IEDNTaggedElementDecoder, ValueTask<(bool, ulong)>>(async (IEDNTaggedElementDecoder d) => {
				var (ok, token) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				// Unlike the other integer types, UInt64 is accepted only when the token kind is
				// BigInteger; an Integer token yields (false, 0).
				return ((ok && (token == TokenType.BigInteger))
					? (true, d.GetUInt64())
					: (false, default(ulong))
				);
			})),
			new AssociativeEntry(TaggedElements.Uri, new Func<IEDNTaggedElementDecoder, ValueTask<(bool, System.Uri)>>(async (IEDNTaggedElementDecoder d) => {
				var (ok, token) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				// Parsing with RelativeOrAbsolute lets a relative URI written from OriginalString
				// come back as relative; a string the Uri constructor cannot parse throws rather
				// than returning false.
				return ((ok && (token == TokenType.String))
					? (true, new System.Uri(d.GetString(), System.UriKind.RelativeOrAbsolute))
					: (false, default(System.Uri))
				);
			})),
			new AssociativeEntry(TaggedElements.Type, new Func<IEDNTaggedElementDecoder, ValueTask<(bool, System.Type)>>(async (IEDNTaggedElementDecoder d) => {
				var (ok, token) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				// A Type payload must start with a list; any other token fails before anything
				// further is read.
				if ((! ok) || (token != TokenType.ListBegin))
					return (false, default(System.Type));

				// The ListBegin token already consumed is handed on so the rest of the list is
				// decoded as an IImmutableList.
				var (listOk, list) = await d.TryDecodeObjectAsReferenceTypeForTokenAsync<IImmutableList>(token).ConfigureAwait(false);
				if (listOk) {
					// Two items mean a plain type or open generic definition, three a closed
					// generic type, matching the two shapes the encoder writes.
					if ((list.Count == 2) || (list.Count == 3)) {
						if (list[0] is string assemblyName) {
							if (list[1] is string typeName) {
								// Only assemblies already loaded into the current AppDomain are
								// searched, by ordinal match on the simple name, and the first
								// match wins; a type from an assembly that is not loaded decodes
								// as (false, null).
								var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, assemblyName, System.StringComparison.Ordinal));
								if (assembly != default(Assembly)) {
									// throwOnError and ignoreCase are both false, so an unknown or
									// differently cased name gives null instead of throwing.
									var t = assembly.GetType(typeName, false, false);
									if (t != default(System.Type)) {
										if (list.Count == 3) {
											// Each argument is cast to Type, so a non-Type item
											// throws InvalidCastException, and MakeGenericType
											// throws if the argument count does not fit the
											// definition.
											if (t.IsGenericTypeDefinition) {
												if (list[2] is IImmutableList arguments)
													return (true, t.MakeGenericType(arguments.Cast<System.Type>().ToArray()));
											}
										} else {
											// A two-item list returns the type as found, which may
											// itself be an open generic definition.
											return (true, t);
										}
									}
								}
							}
						}
					}
				}

				// Every failed shape check falls through to here.
				return (false, default(System.Type));
			}))
		});
	}
}
