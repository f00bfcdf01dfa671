/*
 * Adds Fressian tagged-element support for CLR values the core format lacks: narrow and unsigned
 * integers, DateTime and System.Type. Both tables are keyed by the same TaggedElements tags, and
 * each decoder reads back exactly the token sequence its encoder writes. Integer types travel as
 * one integer token. DateTime travels as its ToBinary Int64. A Type travels as three fields:
 * assembly simple name, full type name, then either null or a list of generic argument types.
 * Decoders report failure through DecodeResult paired with a zero or default value.
 */
using Immutable2;


using Immutable2.Encoding;


using System;

using System.Collections;

using System.Collections.Generic;

using System.Linq;

using System.Reflection;


using System.Threading.Tasks;

using ValueEnumerable;



namespace Fressian;



public static class FressianClrRoundTripConversion
{
	/// <summary>
	/// Yields the three fields of a non-generic or open generic type, matching the field count 3
	/// registered for Type and the three reads in the Type decoder.
	/// </summary>
	static IEnumerable<ReadOnlyMemory<byte>> CreateTypeEncodingEnumerable(IFressianCustomElementEncoder encoder, Type type)
	{
		foreach (var tokenElement in encoder.EncodeReferenceType<string>(type.Assembly.GetName().Name!, false))
		{
			yield return tokenElement;
		}

		foreach (var tokenElement in encoder.EncodeReferenceType<string>(type.FullName!, false))
		{
			yield return tokenElement;
		}

		// The third field is null here because there are no type arguments, and the decoder
		// returns the resolved type unchanged when it reads null.
		yield return encoder.EncodeNull();
	}

	/// <summary>
	/// Each entry pairs a tag, a field count and a lambda that turns the writer and the value into
	/// token buffers. The count is 1 for the scalar types because each writes a single integer
	/// token.
	/// </summary>
	public static readonly IImmutableDictionary CompiledCustomElementEncoders = FressianEncoder.CompileCustomElementEncodersByTag
	(
		FressianEncoder.CreateCustomElementEncoderForCompilation<byte>
		(
			Immutable2.Encoding.TaggedElements.Byte,
			1,
			static (w, v) => new(w.EncodeByte(v))
		),
		FressianEncoder.CreateCustomElementEncoderForCompilation<short>
		(
			Immutable2.Encoding.TaggedElements.Int16,
			1,
			static (w, v) => new(w.EncodeInt16(v))
		),
		FressianEncoder.CreateCustomElementEncoderForCompilation<int>
		(
			Immutable2.Encoding.TaggedElements.Int32,
			1,
			static (w, v) => new(w.EncodeInt32(v))
		),
		FressianEncoder.CreateCustomElementEncoderForCompilation<sbyte>
		(
			Immutable2.Encoding.TaggedElements.SByte,
			1,
			static (w, v) => new(w.EncodeSByte(v))
		),
		FressianEncoder.CreateCustomElementEncoderForCompilation<ushort>
		(
			Immutable2.Encoding.TaggedElements.UInt16,
			1,
			static (w, v) => new(w.EncodeUInt16(v))
		),
		FressianEncoder.CreateCustomElementEncoderForCompilation<uint>
		(
			Immutable2.Encoding.TaggedElements.UInt32,
			1,
			static (w, v) => new(w.EncodeUInt32(v))
		),
		FressianEncoder.CreateCustomElementEncoderForCompilation<ulong>
		(
			Immutable2.Encoding.TaggedElements.UInt64,
			1,
			static (w, v) => new(w.EncodeUInt64(v))
		),
		FressianEncoder.CreateCustomElementEncoderForCompilation<DateTime>
		(
			Immutable2.Encoding.TaggedElements.Instant,
			1,
			static (w, v) => new(w.EncodeInt64(v.ToBinary()))
		),
		FressianEncoder.CreateCustomElementEncoderForCompilation<Type>
		(
			Immutable2.Encoding.TaggedElements.Type,
			3,
			static (w, v) =>
			{
				// Non-generic types and open definitions such as List<> take the null path. Only
				// constructed types such as List<int> fall through to the next line.
				if (v.IsGenericTypeDefinition || !v.IsGenericType)
				{
					return new(CreateTypeEncodingEnumerable(w, v));
				}


				// For List<int> this writes the assembly name of List<int>, the full name of its
				// definition List`1, and an immutable list holding typeof(int). The decoder then
				// looks up the definition in that assembly and closes it over the decoded
				// arguments.
				return new(w.EncodeReferenceType<string>(v.Assembly.GetName().Name!, false).Concat(w.EncodeReferenceType<string>(v.GetGenericTypeDefinition().FullName!, false)).Concat(w.EncodeReferenceType<IImmutableList>(ImmutableList.Create(v.GetGenericArguments()!), false)));
			}
		)
	);


	/// <summary>
	/// Each decoder is an async function of the decoder and an int, which these lambdas ignore. It
	/// returns the outcome together with the value.
	/// </summary>
	public static readonly IImmutableDictionary CompiledCustomElementDecoders = FressianDecoder.CompileCustomElementDecodersByTag
	(
		new AssociativeEntry
		(
           Immutable2.Encoding.TaggedElements.Byte,
			new Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, byte)>>(async static (d, _) =>
			{
				// Exactly one token is read, and its kind is checked before the typed getter below
				// reads its value.
				var (result, type) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				switch (result)
				{
					case DecodeResult.Succeeded:
					{
						// Only an Integer token is accepted. Anything else, such as a string
						// token, is a type mismatch rather than a conversion.
						if (type is TokenType.Integer)
						{
							return (result, d.GetByte());
						}



						// On a token of the wrong kind the result becomes UnexpectedType and the
						// value falls back to zero.
						return (DecodeResult.UnexpectedType, (byte)0);
					}



					// Any other outcome from reading the token is passed to the caller unchanged,
					// again with a zero value.
					default:
					{
						return (result, (byte)0);
					}
				}
			})
		),
		new AssociativeEntry
		(
           Immutable2.Encoding.TaggedElements.Int16,
			new Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, short)>>(async static (d, _) =>
			{
				var (result, type) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				switch (result)
				{
					case DecodeResult.Succeeded:
					{
						if (type is TokenType.Integer)
						{
							// Same check-then-get shape as the Byte decoder, using the Int16
							// getter.
							return (result, d.GetInt16());
						}



						return (DecodeResult.UnexpectedType, (short)0);
					}



					default:
					{
						return (result, (short)0);
					}
				}
			})
		),
		new AssociativeEntry
		(
           Immutable2.Encoding.TaggedElements.Int32,
			new Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, int)>>(async static (d, _) =>
			{
				var (result, type) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				switch (result)
				{
					case DecodeResult.Succeeded:
					{
						if (type is TokenType.Integer)
						{
							return (result, d.GetInt32());
						}



						return (DecodeResult.UnexpectedType, (int)0);
					}



					default:
					{
						return (result, (int)0);
					}
				}
			})
		),
		new AssociativeEntry
		(
           Immutable2.Encoding.TaggedElements.SByte,
			new Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, sbyte)>>(async static (d, _) =>
			{
				var (result, type) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				switch (result)
				{
					case DecodeResult.Succeeded:
					{
						if (type is TokenType.Integer)
						{
							return (result, d.GetSByte());
						}



						return (DecodeResult.UnexpectedType, (sbyte)0);
					}



					default:
					{
						return (result, (sbyte)0);
					}
				}
			})
		),
		new AssociativeEntry
		(
           Immutable2.Encoding.TaggedElements.UInt16,
			new Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, ushort)>>(async static (d, _) =>
			{
				var (result, type) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				switch (result)
				{
					case DecodeResult.Succeeded:
					{
						if (type is TokenType.Integer)
						{
							return (result, d.GetUInt16());
						}



						return (DecodeResult.UnexpectedType, (ushort)0);
					}



					default:
					{
						return (result, (ushort)0);
					}
				}
			})
		),
		new AssociativeEntry
		(
           Immutable2.Encoding.TaggedElements.UInt32,
			new Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, uint)>>(async static (d, _) =>
			{
				var (result, type) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				switch (result)
				{
					case DecodeResult.Succeeded:
					{
						if (type is TokenType.Integer)
						{
							return (result, d.GetUInt32());
						}



						return (DecodeResult.UnexpectedType, (uint)0);
					}



					default:
					{
						return (result, (uint)0);
					}
				}
			})
		),
		new AssociativeEntry
		(
           Immutable2.Encoding.TaggedElements.UInt64,
			new Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, ulong)>>(async static (d, _) =>
			{
				var (result, type) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				switch (result)
				{
					case DecodeResult.Succeeded:
					{
						if (type is TokenType.Integer)
						{
							// Same check-then-get shape as the Byte decoder, using the UInt64
							// getter.
							return (result, d.GetUInt64());
						}



						return (DecodeResult.UnexpectedType, (ulong)0);
					}



					default:
					{
						return (result, (ulong)0);
					}
				}
			})
		),
		new AssociativeEntry
		(
           Immutable2.Encoding.TaggedElements.Instant,
			new Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, DateTime)>>(async static (d, _) =>
			{
				var (result, type) = await d.TryDecodeNextTokenAsync().ConfigureAwait(false);
				switch (result)
				{
					case DecodeResult.Succeeded:
					{
						if (type is TokenType.Integer)
						{
							// FromBinary reverses the ToBinary call in the encoder, so the Kind
							// stored in the Int64 comes back with the ticks.
							return (result, DateTime.FromBinary(d.GetInt64()));
						}



						return (DecodeResult.UnexpectedType, default(DateTime));
					}



					default:
					{
						return (result, default(DateTime));
					}
				}
			})
		),
		new AssociativeEntry
		(
           Immutable2.Encoding.TaggedElements.Type,
			new Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, Type)>>(async static (d, _) =>
			{
				// The fields are read in the order the encoder writes them: assembly name, then
				// type name, then the argument list.
				var (result, assemblyName) = await d.TryDecodeSingleObjectAsReferenceTypeAsync<string>().ConfigureAwait(false);
				if (result is not (DecodeResult.Succeeded))
				{
					return (result, default(Type));
				}

				// Only assemblies already loaded into the current AppDomain are searched, matching
				// simple names ordinally and case-sensitively. No assembly is loaded here, so a
				// name that is not yet loaded yields TypeNotFound.
				var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(w => string.Equals(w.GetName().Name!, assemblyName, StringComparison.Ordinal));
				if (assembly is null)
				{
					return (DecodeResult.TypeNotFound, default(Type));
				}


				var (result2, typeName) = await d.TryDecodeSingleObjectAsReferenceTypeAsync<string>().ConfigureAwait(false);
				if (result2 is not (DecodeResult.Succeeded))
				{
					return (result2, default(Type));
				}

				// throwOnError is false, so a missing name returns null instead of throwing.
				// ignoreCase is false, so the name must match exactly.
				var type = assembly.GetType(typeName, false,false);
				if (type is null)
				{
					return (DecodeResult.TypeNotFound, default(Type));
				}


				// The third field is either the null written by CreateTypeEncodingEnumerable or
				// the argument list written for constructed generics.
				var (result3, typeArgumentsUntyped) = await d.TryDecodeSingleObjectAsReferenceTypeAsync<IImmutableList>().ConfigureAwait(false);
				if (result3 is not (DecodeResult.Succeeded))
				{
					return (result3, default(Type));
				}
				
				
				// Null means a non-generic type or an open definition, and the resolved type is
				// already the final answer.
				if (typeArgumentsUntyped is null)
				{
					return (DecodeResult.Succeeded, type);

				}

				// Cast<Type> throws InvalidCastException if any element is not a Type.
				// MakeGenericType closes the definition, so List`1 with [Int32] becomes List<int>.
				return (DecodeResult.Succeeded, type.MakeGenericType(typeArgumentsUntyped.Cast<Type>().ToArray()));
			})
		)
	);
}
