/*
 * Turns .NET values into Fressian-encoded bytes, produced lazily as a sequence of
 * ReadOnlyMemory<byte> chunks. FressianEncoder decides how each value is written, then passes the
 * individual tokens to a FressianTokenEncoder. A value goes through several steps in order: a
 * caching decision, a lookup in the compiled custom element encoder tables, a type switch over
 * built-in types and collections, and then back down to the token encoder. The static Compile*
 * methods build the custom encoder and should-cache tables once; the results are passed in the
 * options, and the constructor merges them over built-in vector encoders. Each instance has two
 * caches: one for struct tags and one for values. Some cache indices are assigned when a sequence
 * is built and others as it is enumerated, so chunks must be consumed once, in order, and the
 * caches reset in step with the decoder.
 */
using Immutable2;
using Immutable2.Encoding;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Numerics;
using System.Reflection;
using System.Runtime.CompilerServices;
using ROM = System.ReadOnlyMemory<byte>;
using ROME = ValueEnumerable.ValueEnumerable<System.ReadOnlyMemory<byte>>;

namespace Fressian {
   public sealed partial class FressianEncoder : IFressianEncoder {
      /// <summary>
      /// Evaluates to "Encoding.Fressian.FressianEncoder", because both nameof operands are the
      /// plain identifiers.
      /// </summary>
      public const string Namespace = "Encoding." + nameof(Fressian) + "." + nameof(FressianEncoder);

      /// <summary>
      /// Writes every primitive and framing token. It owns the work buffer that the constructor
      /// sizes from the options, and ClearForReuse resets its state.
      /// </summary>
      private readonly FressianTokenEncoder m_encoder;
      /// <summary>
      /// Adapter handed to every custom element delegate. It forwards back to this instance, so
      /// custom output shares the tag and value caches and the type dispatch.
      /// </summary>
      private readonly IFressianCustomElementEncoder m_fressianCustomElementEncoder;
      /// <summary>
      /// Keyed by exact runtime Type, never by base class or interface. Each value is a Tuple of
      /// tag, element count and a delegate that casts from object to the registered type.
      /// </summary>
      private readonly IImmutableDictionary m_compiledCustomElementReferenceTypeEncodersByType;
      /// <summary>
      /// Read as 4-tuples of tag, element count, predicate and encoder. EncodeReferenceType takes
      /// the first tuple whose predicate accepts the value, so list order decides between
      /// overlapping entries.
      /// </summary>
      private readonly IImmutableList m_compiledCustomElementPolymorphicTypeEncoders;
      /// <summary>
      /// Keyed by typeof(T). Values hold a delegate typed to T, so EncodeValueType can call it
      /// without boxing.
      /// </summary>
      private readonly IImmutableDictionary m_compiledCustomElementValueTypeEncodersByType;
      /// <summary>
      /// Typed Func&lt;T, bool&gt; checks keyed by typeof(T), consulted only on the generic
      /// value-type path.
      /// </summary>
      private readonly IImmutableDictionary m_checkIfShouldCacheValueByValueType;
      /// <summary>
      /// Boxed Func&lt;object, bool&gt; checks keyed by runtime type. Value-type checks are also
      /// here, so boxed numbers reached through object paths are checked too.
      /// </summary>
      private readonly IImmutableDictionary m_checkIfShouldCacheValueByReferenceType;
      /// <summary>
      /// Maps each tag to the index it got when first written. Indices run 0, 1, 2… in first-seen
      /// order and restart when ClearCaches runs.
      /// </summary>
      private ITransientDictionary m_indexByStructTagCache;
      /// <summary>
      /// Maps each cached value (or its wrapper key) to the index given when it was first written
      /// with an add-to-cache marker.
      /// </summary>
      private ITransientDictionary m_indexByValueCache;

      /// <summary>
      /// Takes the options described by <see cref="Fields"/>: the token encoder's buffer length and
      /// checksum flag, user custom element encoders (merged over the well-known vector encoders)
      /// and the should-cache checks. Both caches start empty.
      /// </summary>
      public FressianEncoder( IImmutableDictionary options ) {
         // With no options, the buffer is DefaultBufferLength (1024) bytes and checksums are off.
         m_encoder = new FressianTokenEncoder( new byte[ Fields.BufferLength.Get( options, DefaultBufferLength ) ], Fields.CalculateChecksum.Get( options, false ) );
         // Created with this before the remaining fields are set. That is harmless, because the
         // adapter only forwards calls made later while encoding.
         m_fressianCustomElementEncoder = new FressianCustomElementEncoder( this );
         // User encoders arrive as the dictionary that CompileCustomElementEncodersByTag returns,
         // stored under the CompiledCustomElementEncoders field of the options.
         var userProvidedCustomElementEncoders = Fields.CompiledCustomElementEncoders.Get( options, ImmutableDictionary.Empty );
         // User entries are associated onto the well-known vector encoders. A user encoder for one
         // of the ImmutableValueTypeList types therefore takes that type's slot.
         m_compiledCustomElementReferenceTypeEncodersByType = MergeUserProvidedAndWellKnownCustomElementEncoder(
            Fields.CompiledCustomElementReferenceTypeEncodersByType.Get( CompiledWellKnownTaggedElementEncoders.Data ),
            Fields.CompiledCustomElementReferenceTypeEncodersByType.Get( userProvidedCustomElementEncoders, ImmutableDictionary.Empty ) );
         // Only user encoders feed the polymorphic list; the well-known table adds none.
         m_compiledCustomElementPolymorphicTypeEncoders = Fields.CompiledCustomElementPolymorphicTypeEncoders.Get( userProvidedCustomElementEncoders, ImmutableList.Empty );
         m_compiledCustomElementValueTypeEncodersByType = MergeUserProvidedAndWellKnownCustomElementEncoder(
            Fields.CompiledCustomElementValueTypeEncodersByType.Get( CompiledWellKnownTaggedElementEncoders.Data ),
            Fields.CompiledCustomElementValueTypeEncodersByType.Get( userProvidedCustomElementEncoders, ImmutableDictionary.Empty ) );
         // Should-cache checks come as the dictionary that CompileCheckIfShouldCacheValueFunctions
         // returns; without them, no value is cached unless a caller forces it.
         var checkIfShouldCacheValueFunctions = Fields.CompiledCheckIfShouldCacheValueFunctions.Get( options, ImmutableDictionary.Empty );
         m_checkIfShouldCacheValueByReferenceType = Fields.CompiledCheckIfShouldCacheValueByReferenceType.Get( checkIfShouldCacheValueFunctions, ImmutableDictionary.Empty );
         m_checkIfShouldCacheValueByValueType = Fields.CompiledCheckIfShouldCacheValueByValueType.Get( checkIfShouldCacheValueFunctions, ImmutableDictionary.Empty );
         // Creates both caches, so a new encoder starts with no cached tags or values.
         ClearCaches();
      }

      /// <summary>
      /// The token encoder's work buffer length when the options give none.
      /// </summary>
      public const int DefaultBufferLength = 1024;

      /// <summary>
      /// Built once, on first access to Data. Registers encoders for
      /// ImmutableValueTypeList&lt;T&gt; and its SlicedList over fourteen element types; each is
      /// written as a tagged element whose one element is a Fressian list.
      /// </summary>
      private static class CompiledWellKnownTaggedElementEncoders {
         /// <summary>
         /// Returns a lazy sequence: no token is produced until the caller enumerates it. A list
         /// [true, false] gives three chunks: the list header with count 2, then one boolean token
         /// each.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<bool> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            // The local iterator takes the adapter and list as its own parameters instead of
            // capturing them, so the outer method can wrap it in a ROME without building anything
            // first.
            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<bool> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeBoolean( item );
               }
            }
         }
         /// <summary>
         /// Same shape as the boolean overload: one list header with the item count, then one sbyte
         /// token per item in list order.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<sbyte> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<sbyte> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeSByte( item );
               }
            }
         }
         /// <summary>
         /// A Fressian list of single byte tokens. The whole list is not turned into a byte array,
         /// so each element costs its own token.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<byte> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<byte> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeByte( item );
               }
            }
         }
         /// <summary>
         /// Each short is written through EncodeInt16; the header count comes from list.Count, so
         /// an empty list yields only the header.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<short> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<short> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeInt16( item );
               }
            }
         }
         /// <summary>
         /// Unsigned 16-bit elements go through EncodeUInt16; the count and order rules match the
         /// other overloads.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<ushort> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<ushort> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeUInt16( item );
               }
            }
         }
         /// <summary>
         /// Int32 elements, one EncodeInt32 token each, after the list header.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<int> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<int> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeInt32( item );
               }
            }
         }
         /// <summary>
         /// Int64 elements, one EncodeInt64 token each, after the list header.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<long> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<long> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeInt64( item );
               }
            }
         }
         /// <summary>
         /// UInt64 elements, one EncodeUInt64 token each, after the list header.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<ulong> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<ulong> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeUInt64( item );
               }
            }
         }
         /// <summary>
         /// UInt32 elements, one EncodeUInt32 token each, after the list header.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<uint> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<uint> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeUInt32( item );
               }
            }
         }
         /// <summary>
         /// Guid elements, one EncodeGuid token each; the tag registered for this list type is
         /// VectorOfUuid.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<Guid> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<Guid> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeGuid( item );
               }
            }
         }
         /// <summary>
         /// DateTime elements, one EncodeDateTime token each; this list type is registered under
         /// VectorOfInstant.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<DateTime> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<DateTime> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeDateTime( item );
               }
            }
         }
         /// <summary>
         /// EncodeBigInteger returns several chunks per value, so they are flattened into the
         /// element stream instead of being yielded as one.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<BigInteger> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<BigInteger> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  foreach ( var fressianData in _1.EncodeBigInteger( item ) ) {
                     yield return fressianData;
                  }
               }
            }
         }
         /// <summary>
         /// Float elements through EncodeSingle; this list type is registered under VectorOfSingle.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<float> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<float> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeSingle( item );
               }
            }
         }
         /// <summary>
         /// Double elements through EncodeDouble, one token per item, after the list header.
         /// </summary>
         private static ROME EncodeImmutableValueTypeList( IFressianCustomElementEncoder encoder, IImmutableValueTypeList<double> list ) {
            return new ROME( CreateEnumerable( encoder, list ) );

            IEnumerable<ROM> CreateEnumerable( IFressianCustomElementEncoder _1, IImmutableValueTypeList<double> _2 ) {
               yield return _1.EncodeListBegin( _2.Count );
               foreach ( var item in _2 ) {
                  yield return _1.EncodeDouble( item );
               }
            }
         }

         /// <summary>
         /// An identity function whose only job is its delegate type. It picks, from the overloads
         /// of EncodeImmutableValueTypeList, the one for element type T, and fixes the concrete
         /// list type as the delegate's second type argument. That argument becomes the type key in
         /// the compiled table.
         /// </summary>
         private static Func<IFressianCustomElementEncoder, ImmutableValueTypeList<T>, ROME> CreateImmutableValueTypeListCustomElementEncoderData<T>( Func<IFressianCustomElementEncoder, ImmutableValueTypeList<T>, ROME> del ) where T : struct => del;
         /// <summary>
         /// The same as the previous helper for the SlicedList type, so a slice of a list is found
         /// by its own exact runtime type and written with the same tag.
         /// </summary>
         private static Func<IFressianCustomElementEncoder, ImmutableValueTypeList<T>.SlicedList, ROME> CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<T>( Func<IFressianCustomElementEncoder, ImmutableValueTypeList<T>.SlicedList, ROME> del ) where T : struct => del;

         /// <summary>
         /// Every well-known vector is declared with element count 1: the tag is followed by
         /// exactly one element, the list that the delegate writes.
         /// </summary>
         private static AssociativeEntry CreateElementEncoder<T>( Symbol key, Func<IFressianCustomElementEncoder, T, ROME> encoder ) => FressianEncoder.CreateCustomElementEncoderForCompilation<T>( key, 1, encoder );

         /// <summary>
         /// Each vector tag appears twice, once for the full list and once for the sliced list.
         /// Compilation keys entries by type, not by tag, so both register side by side. The result
         /// is an options-shaped dictionary read by the constructor through the Fields keys.
         /// </summary>
         public static readonly IImmutableDictionary Data = FressianEncoder.CompileCustomElementEncodersByTag(
            CreateElementEncoder( TaggedElements.VectorOfBigInteger, CreateImmutableValueTypeListCustomElementEncoderData<BigInteger>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfBoolean, CreateImmutableValueTypeListCustomElementEncoderData<bool>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfByte, CreateImmutableValueTypeListCustomElementEncoderData<byte>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfDouble, CreateImmutableValueTypeListCustomElementEncoderData<Double>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfInstant, CreateImmutableValueTypeListCustomElementEncoderData<DateTime>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfInt16, CreateImmutableValueTypeListCustomElementEncoderData<short>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfInt32, CreateImmutableValueTypeListCustomElementEncoderData<int>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfInt64, CreateImmutableValueTypeListCustomElementEncoderData<long>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfSByte, CreateImmutableValueTypeListCustomElementEncoderData<sbyte>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfSingle, CreateImmutableValueTypeListCustomElementEncoderData<Single>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfUInt16, CreateImmutableValueTypeListCustomElementEncoderData<ushort>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfUInt32, CreateImmutableValueTypeListCustomElementEncoderData<uint>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfUInt64, CreateImmutableValueTypeListCustomElementEncoderData<ulong>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfUuid, CreateImmutableValueTypeListCustomElementEncoderData<Guid>( EncodeImmutableValueTypeList ) ),

            CreateElementEncoder( TaggedElements.VectorOfBigInteger, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<BigInteger>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfBoolean, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<bool>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfByte, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<byte>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfDouble, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<Double>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfInstant, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<DateTime>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfInt16, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<short>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfInt32, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<int>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfInt64, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<long>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfSByte, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<sbyte>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfSingle, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<Single>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfUInt16, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<ushort>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfUInt32, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<uint>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfUInt64, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<ulong>( EncodeImmutableValueTypeList ) ),
            CreateElementEncoder( TaggedElements.VectorOfUuid, CreateImmutableValueTypeListSlicedListCustomElementEncoderDelegate<Guid>( EncodeImmutableValueTypeList ) )
         );
      }
      /// <summary>
      /// Writes a Symbol tag on its first use; T is Symbol, so EncodeReferenceType picks the Symbol
      /// case, and no value caching is forced.
      /// </summary>
      private static readonly Func<FressianEncoder, Symbol, IEnumerable<ROM>> s_encodeTagForSymbolElement = ( w, v ) => w.EncodeReferenceTypeWithCaching( v, false );
      /// <summary>
      /// Writes an arbitrary tag on its first use. T is object here, so the tag is dispatched on
      /// its runtime type and can itself hit a custom encoder.
      /// </summary>
      private static readonly Func<FressianEncoder, object, IEnumerable<ROM>> s_encodeTagForCustomElement = ( w, v ) => w.EncodeReferenceTypeWithCaching( v, false );

      /// <summary>
      /// Each delegate must be a Func whose first type argument is IFressianCustomElementEncoder.
      /// Its second type argument becomes the lookup key. Select is lazy, so the checks and the
      /// reflection run only when CompileCustomElementEncodersByTag enumerates the entry. That is
      /// where an invalid delegate throws.
      /// </summary>
      public static AssociativeEntry CreateCustomElementEncodersForCompilation( object elementKey, int elementCount, IEnumerable<Delegate> customElementEncoders ) {
         return new AssociativeEntry( elementKey, customElementEncoders.Select( ( del ) => {
            var type = del.GetType();
            if ( !type.IsGenericType || type.GetGenericTypeDefinition() != typeof( Func<,,> ) ) {
               throw CreateInvalidCustomElementEncoderException( elementKey );
            }
            var genericArguments = type.GetGenericArguments();
            if ( genericArguments[ 0 ] != typeof( IFressianCustomElementEncoder ) ) {
               throw CreateInvalidCustomElementEncoderException( elementKey );
            }
            var actualType = genericArguments[ 1 ];
            // Every type listed in this condition is a value type, so the branch is taken exactly
            // when the delegate's value argument is a struct.
            if ( actualType.IsValueType || actualType == typeof( bool ) || actualType == typeof( double ) || actualType == typeof( sbyte ) || actualType == typeof( short ) || actualType == typeof( int ) || actualType == typeof( long )
               || actualType == typeof( byte ) || actualType == typeof( ushort ) || actualType == typeof( uint ) || actualType == typeof( ulong ) || actualType == typeof( float )
               || actualType == typeof( BigInteger ) || actualType == typeof( DateTime ) || actualType == typeof( Guid ) ) {
               // Value types keep a strongly typed delegate, so they can be encoded without
               // boxing. Every other type gets a wrapper that casts from object.
               return ImmutableDictionary.Empty.Associate( actualType, s_createValueTypeCustomElementEncoderTupleMethodInfo.MakeGenericMethod( actualType ).Invoke( null, new object[] { elementKey, elementCount, del } ) );
            } else {
               // The reference-type tuple stores a closed CreateEncodeBoxedValueCustomElement
               // wrapper, so EncodeReferenceType can call any registered encoder with a plain
               // object argument.
               return ImmutableDictionary.Empty.Associate( actualType, new Tuple<object, int, Func<IFressianCustomElementEncoder, object, ROME>>( elementKey, elementCount, (Func<IFressianCustomElementEncoder, object, ROME>) s_createEncodeBoxedValueCustomElementMethodInfo.MakeGenericMethod( actualType ).Invoke( null, new object[] { del } ) ) );
            }
         } ) );
      }
      /// <summary>
      /// One encoder for one element key; see <see cref="CreateCustomElementEncodersForCompilation"/>.
      /// </summary>
      public static AssociativeEntry CreateCustomElementEncoderForCompilation<T>( object elementKey, int elementCount, Func<IFressianCustomElementEncoder, T, ROME> customElementEncoder ) {
         // Wraps the one delegate in an array, so both paths share the validation and tuple
         // building above.
         return CreateCustomElementEncodersForCompilation( elementKey, elementCount, new Delegate[] { customElementEncoder } );
      }
      public static IImmutableDictionary CompileCustomElementEncodersByTag( params AssociativeEntry[] customElementEncoderDataByTag ) {
         // The cast picks the IEnumerable overload instead of recursing into this params method.
         return CompileCustomElementEncodersByTag( (IEnumerable<AssociativeEntry>) customElementEncoderDataByTag );
      }
      public static IImmutableDictionary CompileCheckIfShouldCacheValueFunctions( params Delegate[] checkIfShouldCacheValueFunctions ) {
         // The cast sends the array to the IEnumerable overload, which does the work.
         return CompileCheckIfShouldCacheValueFunctions( (IEnumerable<Delegate>) checkIfShouldCacheValueFunctions );
      }

      /// <summary>
      /// Folds the entries made by <see cref="CreateCustomElementEncodersForCompilation"/> into the
      /// options holding the three compiled tables under their <see cref="Fields"/> keys; an invalid
      /// entry throws and nothing is produced.
      /// </summary>
      public static IImmutableDictionary CompileCustomElementEncodersByTag( IEnumerable<AssociativeEntry> customElementEncoderDataByTag ) {
         // Threads three transient collections through every entry. For a type registered twice,
         // the later entry replaces the earlier one through Associate. The polymorphic list is
         // passed along unchanged by WrapAndAddCustomElementEncoder.
         var (referenceTypeEncoders, polymorphicTypeEncoders, valueTypeEncoders) = customElementEncoderDataByTag.Aggregate<AssociativeEntry, (ITransientDictionary, ITransientList, ITransientDictionary)>(
            (ImmutableDictionary.Empty.CreateTransientCollection(), ImmutableList.Empty.CreateTransientCollection(), ImmutableDictionary.Empty.CreateTransientCollection()),
            ( encoders, entry ) => WrapAndAddCustomElementEncoder( encoders.Item1, encoders.Item2, encoders.Item3, entry.Key, entry.Value ) );
         // The tables become persistent and are stored under the same Fields keys that the
         // constructor reads back from the options.
         return ImmutableDictionary.Create(
            Fields.CompiledCustomElementReferenceTypeEncodersByType.CreateEntry( referenceTypeEncoders.CreatePersistentCollection() ),
            Fields.CompiledCustomElementPolymorphicTypeEncoders.CreateEntry( polymorphicTypeEncoders.CreatePersistentCollection() ),
            Fields.CompiledCustomElementValueTypeEncodersByType.CreateEntry( valueTypeEncoders.CreatePersistentCollection() ) );
      }
      /// <summary>
      /// Each Func&lt;T, bool&gt; decides whether a value of type T is written once to the value
      /// cache; the result holds the reference-type and value-type tables under their
      /// <see cref="Fields"/> keys.
      /// </summary>
      public static IImmutableDictionary CompileCheckIfShouldCacheValueFunctions( IEnumerable<Delegate> checkIfShouldCacheValueFunctions ) {
         // Validates and splits each check; the first delegate that is not a Func<T, bool> throws
         // from WrapAndAddCheckIfShouldCacheFunctions.
         var (referenceTypeChecks, valueTypeChecks) = checkIfShouldCacheValueFunctions.Aggregate<Delegate, (ITransientDictionary, ITransientDictionary)>(
            (ImmutableDictionary.Empty.CreateTransientCollection(), ImmutableDictionary.Empty.CreateTransientCollection()),
            ( checks, checkIfShouldCache ) => WrapAndAddCheckIfShouldCacheFunctions( checks.Item1, checks.Item2, checkIfShouldCache ) );
         // Both tables are stored under the keys that the constructor reads from the
         // CompiledCheckIfShouldCacheValueFunctions options entry.
         return ImmutableDictionary.Create(
            Fields.CompiledCheckIfShouldCacheValueByReferenceType.CreateEntry( referenceTypeChecks.CreatePersistentCollection() ),
            Fields.CompiledCheckIfShouldCacheValueByValueType.CreateEntry( valueTypeChecks.CreatePersistentCollection() ) );
      }

      /// <summary>
      /// Uses a fresh encoder, so the caches start empty and the stream holds no reset or footer
      /// tokens. It calls EncodeReferenceType directly, so the top-level value is not run through
      /// the should-cache check; nested values still go through the caching path.
      /// </summary>
      public static async ValueTask EncodeSingleObjectAsReferenceTypeAsync<T>( Stream stream, T value, IImmutableDictionary options, CancellationToken cancellationToken ) where T : class {
         var encoder = new FressianEncoder( options );
         // Chunks are copied through this 1024-byte array in slices, so any chunk length works. A
         // 2500-byte chunk is written as 1024, 1024 and 452 bytes. Each slice is copied before the
         // await.
         var writingBuffer = new byte[1024];
         foreach ( var fressianObjectData in encoder.EncodeReferenceType( value ) ) {
            var chunkPointer = fressianObjectData;
            while ( chunkPointer.Length > 0 ) {
               var bytesToCopy = Math.Min( 1024, chunkPointer.Length );
               chunkPointer.Slice( 0, bytesToCopy ).CopyTo( writingBuffer.AsMemory() );
               // The cancellation token reaches each write. The encoder itself never checks it, so
               // cancelling stops output only at a write.
               await stream.WriteAsync( writingBuffer, 0, bytesToCopy, cancellationToken ).ConfigureAwait( false );
               chunkPointer = chunkPointer.Slice( bytesToCopy );
            }
         }
      }
      /// <summary>
      /// The value-type twin of the method above: a fresh encoder, EncodeValueType called directly
      /// without the caching step, and the same 1024-byte slicing.
      /// </summary>
      public static async ValueTask EncodeSingleObjectAsValueTypeAsync<T>( Stream stream, T value, IImmutableDictionary options, CancellationToken cancellationToken ) where T : struct {
         var encoder = new FressianEncoder( options );
         var writingBuffer = new byte[1024];
         // EncodeValueType is generic over T, so known struct types are encoded without boxing;
         // types with no matching branch throw while this sequence is being set up.
         foreach ( var fressianObjectData in encoder.EncodeValueType( value ) ) {
            var chunkPointer = fressianObjectData;
            while ( chunkPointer.Length > 0 ) {
               var bytesToCopy = Math.Min( 1024, chunkPointer.Length );
               chunkPointer.Slice( 0, bytesToCopy ).CopyTo( writingBuffer.AsMemory() );
               await stream.WriteAsync( writingBuffer, 0, bytesToCopy, cancellationToken ).ConfigureAwait( false );
               chunkPointer = chunkPointer.Slice( bytesToCopy );
            }
         }
      }

      /// <summary>
      /// Returns a lazy sequence on a throw-away encoder; enumerating it more than once would run
      /// the cache logic again on the same instance.
      /// </summary>
      public static IEnumerable<ROM> EncodeSingleObjectAsReferenceType<T>( T value, IImmutableDictionary options ) where T : class => new FressianEncoder( options ).EncodeSingleObjectAsReferenceType( value, false );
      /// <summary>
      /// Same as above for a struct: cacheValue is false, so only a registered should-cache check
      /// can put the value in the cache.
      /// </summary>
      public static IEnumerable<ROM> EncodeSingleObjectAsValueType<T>( T value, IImmutableDictionary options ) where T : struct => new FressianEncoder( options ).EncodeSingleObjectAsValueType( value, false );
      /// <summary>
      /// All values share one encoder, so a value cached by an earlier element is written as a
      /// cache reference in later ones.
      /// </summary>
      public static IEnumerable<ROM> EncodeObjects( IEnumerable<object> values, IImmutableDictionary options ) => new FressianEncoder( options ).EncodeObjects( values );

      // Called when we want to perform multiple independent serializations with the same encoder instance
      public void ClearForReuse() {
         // The token encoder and the local caches are reset together, so cache indices restart at
         // 0 for the next independent output.
         m_encoder.ClearForReuse();
         ClearCaches();
      }

      /// <summary>
      /// With cacheValue true, the value goes through the value cache even when no should-cache
      /// check is registered for its type.
      /// </summary>
      public IEnumerable<ROM> EncodeSingleObjectAsReferenceType<T>( T value, bool cacheValue ) where T : class {
         foreach ( var referenceTypeValueData in EncodeReferenceTypeWithCaching( value, cacheValue ) ) { yield return referenceTypeValueData; }
      }
      /// <summary>
      /// The struct counterpart; cacheValue true forces caching, though small integers, 0.0, 1.0
      /// and booleans are still written inline.
      /// </summary>
      public IEnumerable<ROM> EncodeSingleObjectAsValueType<T>( T value, bool cacheValue ) where T : struct {
         foreach ( var valueTypeValueData in EncodeValueTypeWithCaching( value, cacheValue ) ) { yield return valueTypeValueData; }
      }
      /// <summary>
      /// Each element is dispatched on its runtime type, so boxed numbers take the runtime-type
      /// cases of EncodeReferenceType.
      /// </summary>
      public IEnumerable<ROM> EncodeObjects( IEnumerable<object> values ) {
         foreach ( var value in values ) {
            foreach ( var valueData in EncodeReferenceTypeWithCaching( value, false ) ) { yield return valueData; }
         }
      }
      public ROM EncodeResetCaches() {
         // The reset token is built first; the local caches are cleared when this method runs, not
         // when the caller writes the token, so the two must stay in order.
         var toReturn = m_encoder.EncodeResetCaches();
         // Note: There is no validation inside the encoder to ensure that caches are not used if they are recently reset.
         //  The encoder is public, so if somebody finds this behavior useful.... they can do it I guess....
         ClearCaches();
         return toReturn;
      }
      public ROM EncodeFooter() {
         // The footer token is produced before the caches are cleared, and the caches are cleared
         // as soon as this method is called.
         var toReturn = m_encoder.EncodeFooter();
         // Note: Lazy, since it's very likely that no more serialization will occur after a footer has been written
         // Note: There is no validation inside the encoder to ensure that caches are not used after the footer has been released
         ClearCaches();
         return toReturn;
      }

      // ----- Values

      public ROM EncodeGuid( Guid value ) => m_encoder.EncodeGuid( value );
      /// <summary>
      /// This group forwards straight to the token encoder. These calls skip type dispatch, custom
      /// encoders and the value cache, so repeated values are written in full each time.
      /// </summary>
      public ROM EncodeDateTime( DateTime value ) => m_encoder.EncodeDateTime( value );
      /// <summary>
      /// BigInteger may span several chunks, hence the sequence instead of a single buffer.
      /// </summary>
      public IEnumerable<ROM> EncodeBigInteger( BigInteger value ) => m_encoder.EncodeBigInteger( value );
      public ROM EncodeBoolean( bool value ) => m_encoder.EncodeBoolean( value );
      public ROM EncodeByte( byte value ) => m_encoder.EncodeByte( value );
      public ROM EncodeSByte( sbyte value ) => m_encoder.EncodeSByte( value );
      public ROM EncodeInt16( short value ) => m_encoder.EncodeInt16( value );
      public ROM EncodeUInt16( ushort value ) => m_encoder.EncodeUInt16( value );
      public ROM EncodeInt32( int value ) => m_encoder.EncodeInt32( value );
      public ROM EncodeUInt32( uint value ) => m_encoder.EncodeUInt32( value );
      public ROM EncodeInt64( long value ) => m_encoder.EncodeInt64( value );
      public ROM EncodeUInt64( ulong value ) => m_encoder.EncodeUInt64( value );
      /// <summary>
      /// Strings, URIs and regexes take character memory and may yield several chunks.
      /// </summary>
      public IEnumerable<ROM> EncodeString( ReadOnlyMemory<char> value ) => m_encoder.EncodeString( value );
      public IEnumerable<ROM> EncodeUri( ReadOnlyMemory<char> value ) => m_encoder.EncodeUri( value );
      public IEnumerable<ROM> EncodeRegex( ReadOnlyMemory<char> value ) => m_encoder.EncodeRegex( value );
      /// <summary>
      /// Symbols and keywords written here never go through the value cache.
      /// </summary>
      public IEnumerable<ROM> EncodeSymbol( Symbol value ) => m_encoder.EncodeSymbol( value );
      public IEnumerable<ROM> EncodeKeyword( Keyword value ) => m_encoder.EncodeKeyword( value );
      /// <summary>
      /// Written in full, including 0.0 and 1.0; only the caching path treats those specially.
      /// </summary>
      public ROM EncodeDouble( double value ) => m_encoder.EncodeDouble( value );
      public ROM EncodeSingle( float value ) => m_encoder.EncodeSingle( value );
      /// <summary>
      /// Writes the null token; the caching path also uses it for null values.
      /// </summary>
      public ROM EncodeNull() => m_encoder.EncodeNull();

      // ----- Composites

      public ROM EncodeAddStructTypeToCache() => m_encoder.EncodeAddStructTypeToCache();
      /// <summary>
      /// The raw struct-cache tokens do not touch m_indexByStructTagCache; a caller who uses them
      /// directly must keep indices in step with the decoder.
      /// </summary>
      public ROM EncodeCachedStructTypeReference( int cacheIndex ) => m_encoder.EncodeCachedStructTypeReference( cacheIndex );
      public ROM EncodeAddObjectToCache() => m_encoder.EncodeAddObjectToCache();
      /// <summary>
      /// The raw object-cache tokens do not update m_indexByValueCache either, so indices assigned
      /// through the caching path do not count these.
      /// </summary>
      public ROM EncodeCachedObjectReference( int cacheIndex ) => m_encoder.EncodeCachedObjectReference( cacheIndex );
      /// <summary>
      /// Tags go through the struct-tag cache with element count 1, so a repeated tag becomes one
      /// cached reference token.
      /// </summary>
      public IEnumerable<ROM> EncodeTaggedElementTag( Symbol tag ) => EncodeStructTagCachingInfoIfNecessary( tag, s_encodeTagForSymbolElement, 1 );
      /// <summary>
      /// The element count is written only with the first occurrence of the tag; later uses emit
      /// just the cached reference.
      /// </summary>
      public IEnumerable<ROM> EncodeCustomElementTag( object tag, int elementCount ) => EncodeStructTagCachingInfoIfNecessary( tag, s_encodeTagForCustomElement, elementCount );
      /// <summary>
      /// Only the header: the caller must then write exactly keyValuePairCount keys and values,
      /// alternating.
      /// </summary>
      public ROM EncodeDictionaryBegin( int keyValuePairCount ) => m_encoder.EncodeDictionaryBegin( keyValuePairCount );
      public ROM EncodeListBegin( int elementCount ) => m_encoder.EncodeListBegin( elementCount );
      /// <summary>
      /// Open and closed lists have no count in their header and end with
      /// EncodeOpenOrClosedListEnd.
      /// </summary>
      public ROM EncodeOpenListBegin() => m_encoder.EncodeOpenListBegin();
      public ROM EncodeClosedListBegin() => m_encoder.EncodeClosedListBegin();
      public ROM EncodeOpenOrClosedListEnd() => m_encoder.EncodeOpenOrClosedListEnd();
      /// <summary>
      /// The header for a set, followed by elementCount elements written by the caller.
      /// </summary>
      public ROM EncodeSetBegin( int elementCount ) => m_encoder.EncodeSetBegin( elementCount );

      /// <summary>
      /// Typed arrays go straight to the token encoder as one framed array, not as
      /// element-by-element lists.
      /// </summary>
      public IEnumerable<ROM> EncodeByteArray( ReadOnlyMemory<byte> bytes ) => m_encoder.EncodeByteArray( bytes );
      public IEnumerable<ROM> EncodeInt32Array( ReadOnlyMemory<int> int32s ) => m_encoder.EncodeInt32Array( int32s );
      public IEnumerable<ROM> EncodeInt64Array( ReadOnlyMemory<long> int64s ) => m_encoder.EncodeInt64Array( int64s );
      public IEnumerable<ROM> EncodeDoubleArray( ReadOnlyMemory<double> doubles ) => m_encoder.EncodeDoubleArray( doubles );
      public IEnumerable<ROM> EncodeSingleArray( ReadOnlyMemory<float> floats ) => m_encoder.EncodeSingleArray( floats );
      public IEnumerable<ROM> EncodeBooleanArray( ReadOnlyMemory<bool> booleans ) => m_encoder.EncodeBooleanArray( booleans );
      /// <summary>
      /// Only the header: the caller writes count elements after it, as EncodeObjectArray does.
      /// </summary>
      public ROM EncodeObjectArrayBegin( int count ) => m_encoder.EncodeObjectArrayBegin( count );

      /// <summary>
      /// Three outcomes. If a value is cached for the first time, the add-to-cache marker is
      /// followed by the full value. If it was cached before, or is small enough to write inline,
      /// the encodedData already holds everything. Otherwise the value is written plainly. The
      /// cache decision and index assignment happen now, not when the result is enumerated.
      /// </summary>
      private ROME EncodeReferenceTypeWithCaching<T>( T value, bool cacheValue ) where T : class {
         var (encodedData, shouldCache, encodedValue) = EncodeReferenceTypeValueCachingInfoIfNecessary( value, cacheValue );
         if ( shouldCache && encodedValue ) {
            // Only the first occurrence of a cached value reaches here; later ones return a single
            // cached-reference token.
            return new ROME( EncodeCachingDataAndReferenceTypeValue( encodedData, value ) );
         } else if ( shouldCache ) {
            return encodedData;
         } else {
            // No caching applies, so encodedData is default and ignored.
            return EncodeReferenceType( value );
         }
      }
      /// <summary>
      /// Writes the marker chunks first and the value after, which is the order a decoder needs to
      /// store the value under the new index.
      /// </summary>
      private IEnumerable<ROM> EncodeCachingDataAndReferenceTypeValue<T>( ROME cacheData, T value ) where T : class {
         foreach ( var data in cacheData ) {
            yield return data;
         }
         foreach ( var data in EncodeReferenceType( value ) ) {
            yield return data;
         }
      }

      /// <summary>
      /// Dispatch order: the exact runtime type in the custom table, then the first matching
      /// polymorphic predicate, then the built-in switch, then a custom encoder registered for
      /// object. If nothing matches, it throws. A custom encoder therefore overrides built-in
      /// handling of the same exact type.
      /// </summary>
      private ROME EncodeReferenceType<T>( T value ) where T : class {
         var actualType = value?.GetType();
         Tuple<object, int, Func<object, bool>, Func<IFressianCustomElementEncoder, object, ROME>> polymorphicPair;
         // An exact-type lookup: a subclass of a registered class does not match here and needs a
         // polymorphic entry instead.
         if ( m_compiledCustomElementReferenceTypeEncodersByType.TryGet( actualType, out Tuple<object, int, Func<IFressianCustomElementEncoder, object, ROME>> dpair ) ) {
            return new ROME( EncodeCustomElement( dpair.Item1, dpair.Item2, value, dpair.Item3 ) );
         } else if ( ( polymorphicPair = m_compiledCustomElementPolymorphicTypeEncoders
                        .Cast<Tuple<object, int, Func<object, bool>, Func<IFressianCustomElementEncoder, object, ROME>>>()
                        .FirstOrDefault( t => t.Item3( value ) ) ) != null ) {
            return new ROME( EncodeCustomElement( polymorphicPair.Item1, polymorphicPair.Item2, value, polymorphicPair.Item4 ) );
         }
         // The first cases match only when the static type T is exactly that type. The later cases
         // match on the runtime type or interface, so a value typed as object reaches them.
         // Interfaces come before boxed primitives.
         switch ( value ) {
            // When T is the dictionary interface or class itself, the count is read directly and
            // the entries are written as alternating keys and values.
            case IImmutableDictionary cView when typeof( T ) == typeof( IImmutableDictionary ) || typeof( T ) == typeof( ImmutableDictionary ):
               return new ROME( EncodeDictionary( cView.Count, cView ) );
            case IImmutableList cView when typeof( T ) == typeof( IImmutableList ) || typeof( T ) == typeof( ImmutableList ):
               return new ROME( EncodeList( cView.Count, cView ) );
            case IImmutableSet cView when typeof( T ) == typeof( IImmutableSet ) || typeof( T ) == typeof( ImmutableSet ):
               return new ROME( EncodeSet( cView.Count, cView ) );
            // Keyword, Symbol and string are written directly here, not through the value cache;
            // callers that want caching go through EncodeReferenceTypeWithCaching.
            case Keyword cView when typeof( T ) == typeof( Keyword ):
               return new ROME( m_encoder.EncodeKeyword( cView ) );
            case Symbol cView when typeof( T ) == typeof( Symbol ):
               return new ROME( m_encoder.EncodeSymbol( cView ) );
            case string cView when typeof( T ) == typeof( string ):
               return new ROME( m_encoder.EncodeString( cView.AsMemory() ) );
            // Tagged elements write their tag through the struct-tag cache and then their single
            // element.
            case TaggedElement cView when typeof( T ) == typeof( TaggedElement ):
               return new ROME( EncodeTaggedElement( cView ) );
            // Arrays of primitives map to Fressian typed arrays; object[] instead writes each
            // element through full dispatch.
            case byte[] cView when typeof( T ) == typeof( byte[] ):
               return new ROME( m_encoder.EncodeByteArray( cView.AsMemory() ) );
            case int[] cView when typeof( T ) == typeof( int[] ):
               return new ROME( m_encoder.EncodeInt32Array( cView ) );
            case long[] cView when typeof( T ) == typeof( long[] ):
               return new ROME( m_encoder.EncodeInt64Array( cView ) );
            case double[] cView when typeof( T ) == typeof( double[] ):
               return new ROME( m_encoder.EncodeDoubleArray( cView ) );
            case float[] cView when typeof( T ) == typeof( float[] ):
               return new ROME( m_encoder.EncodeSingleArray( cView ) );
            case bool[] cView when typeof( T ) == typeof( bool[] ):
               return new ROME( m_encoder.EncodeBooleanArray( cView ) );
            case object[] cView when typeof( T ) == typeof( object[] ):
               return new ROME( EncodeObjectArray( cView ) );
            // Catches every other dictionary implementation, whatever the static type, once the
            // exact-type cases above have failed.
            case IImmutableDictionary cView: return new ROME( EncodeDictionary( cView.Count, cView ) );
            case IImmutableList cView: return new ROME( EncodeList( cView.Count, cView ) );
            case IImmutableSet cView: return new ROME( EncodeSet( cView.Count, cView ) );
            // Wrappers are unwrapped, and the count is taken from the underlying collection rather
            // than from the wrapper.
            case IImmutableDictionaryContainer cView:
               var boxedDictColl = cView.GetUnderlyingImmutableDictionary();
               return new ROME( EncodeDictionary( boxedDictColl.Count, boxedDictColl ) );
            case IImmutableListContainer cView:
               var boxedListColl = cView.GetUnderlyingImmutableList();
               return new ROME( EncodeList( boxedListColl.Count, boxedListColl ) );
            case IImmutableSetContainer cView:
               var boxedSetColl = cView.GetUnderlyingImmutableSet();
               return new ROME( EncodeSet( boxedSetColl.Count, boxedSetColl ) );
            // The runtime-type cases below serve values typed as object, such as collection
            // elements, where the boxed runtime type is the only guide.
            case Keyword cView when actualType == typeof( Keyword ):
               return new ROME( m_encoder.EncodeKeyword( cView ) );
            // A boxed double written here is never inlined or cached; that choice belongs to the
            // caching step.
            case double cView when actualType == typeof( double ):
               return new ROME( m_encoder.EncodeDouble( cView ) );
            case float cView when actualType == typeof( float ):
               return new ROME( m_encoder.EncodeSingle( cView ) );
            case Guid cView when actualType == typeof( Guid ):
               return new ROME( m_encoder.EncodeGuid( cView ) );
            case DateTime cView when actualType == typeof( DateTime ):
               return new ROME( m_encoder.EncodeDateTime( cView ) );
            case string cView when actualType == typeof( string ):
               return new ROME( m_encoder.EncodeString( cView.AsMemory() ) );
            case bool cView when actualType == typeof( bool ):
               return new ROME( m_encoder.EncodeBoolean( cView ) );
            case Symbol cView when actualType == typeof( Symbol ):
               return new ROME( m_encoder.EncodeSymbol( cView ) );
            case byte cView when actualType == typeof( byte ):
               return new ROME( m_encoder.EncodeByte( cView ) );
            case ushort cView when actualType == typeof( ushort ):
               return new ROME( m_encoder.EncodeUInt16( cView ) );
            case uint cView when actualType == typeof( uint ):
               return new ROME( m_encoder.EncodeUInt32( cView ) );
            case ulong cView when actualType == typeof( ulong ):
               return new ROME( m_encoder.EncodeUInt64( cView ) );
            // A boxed BigInteger may produce several chunks, like the direct EncodeBigInteger
            // path.
            case BigInteger cView when actualType == typeof( BigInteger ):
               return new ROME( m_encoder.EncodeBigInteger( cView ) );
            case sbyte cView when actualType == typeof( sbyte ):
               return new ROME( m_encoder.EncodeSByte( cView ) );
            case short cView when actualType == typeof( short ):
               return new ROME( m_encoder.EncodeInt16( cView ) );
            case int cView when actualType == typeof( int ):
               return new ROME( m_encoder.EncodeInt32( cView ) );
            case long cView when actualType == typeof( long ):
               return new ROME( m_encoder.EncodeInt64( cView ) );
            // ReadOnlyMemory boxed as object is written as the same typed array as the matching
            // plain array.
            case ReadOnlyMemory<byte> cView when actualType == typeof( ReadOnlyMemory<byte> ):
               return new ROME( m_encoder.EncodeByteArray( cView ) );
            case byte[] cView when actualType == typeof( byte[] ):
               return new ROME( m_encoder.EncodeByteArray( cView.AsMemory() ) );
            case ReadOnlyMemory<int> cView when actualType == typeof( ReadOnlyMemory<int> ):
               return new ROME( m_encoder.EncodeInt32Array( cView ) );
            case int[] cView when actualType == typeof( int[] ):
               return new ROME( m_encoder.EncodeInt32Array( cView ) );
            case ReadOnlyMemory<long> cView when actualType == typeof( ReadOnlyMemory<long> ):
               return new ROME( m_encoder.EncodeInt64Array( cView ) );
            case long[] cView when actualType == typeof( long[] ):
               return new ROME( m_encoder.EncodeInt64Array( cView ) );
            case ReadOnlyMemory<double> cView when actualType == typeof( ReadOnlyMemory<double> ):
               return new ROME( m_encoder.EncodeDoubleArray( cView ) );
            case double[] cView when actualType == typeof( double[] ):
               return new ROME( m_encoder.EncodeDoubleArray( cView ) );
            case ReadOnlyMemory<float> cView when actualType == typeof( ReadOnlyMemory<float> ):
               return new ROME( m_encoder.EncodeSingleArray( cView ) );
            case float[] cView when actualType == typeof( float[] ):
               return new ROME( m_encoder.EncodeSingleArray( cView ) );
            case ReadOnlyMemory<bool> cView when actualType == typeof( ReadOnlyMemory<bool> ):
               return new ROME( m_encoder.EncodeBooleanArray( cView ) );
            case bool[] cView when actualType == typeof( bool[] ):
               return new ROME( m_encoder.EncodeBooleanArray( cView ) );
            // Object memory and object[] both write each element through
            // EncodeReferenceTypeWithCaching.
            case ReadOnlyMemory<object> cView when actualType == typeof( ReadOnlyMemory<object> ):
               return new ROME( EncodeObjectArray( cView ) );
            case object[] cView when actualType == typeof( object[] ):
               return new ROME( EncodeObjectArray( cView ) );
            case TaggedElement cView when actualType == typeof( TaggedElement ):
               return new ROME( EncodeTaggedElement( cView ) );
            // A boxed TaggedStructure writes its tag with its element count and then each element.
            case TaggedStructure cView when actualType == typeof( TaggedStructure ):
               return new ROME( EncodeTaggedStructure( cView ) );
            // Null writes the null token; it comes after every type case, so none of them needs a
            // null guard.
            case null:
               return new ROME( m_encoder.EncodeNull() );
         }
         // A custom encoder registered for object works as a catch-all for types the switch did
         // not handle.
         if ( m_compiledCustomElementReferenceTypeEncodersByType.TryGet( typeof( object ), out Tuple<object, int, Func<IFressianCustomElementEncoder, object, ROME>> cPair ) ) {
            return new ROME( EncodeCustomElement( cPair.Item1, cPair.Item2, value, cPair.Item3 ) );
         }

         // The value cannot be null here, because the null case returned earlier, so GetType is
         // valid.
         throw new ArgumentException( $"Encountered an unsupported data type: {value.GetType().FullName}. You can provide a custom value to element conversion function in the options to change this behavior if desired." );
      }

      /// <summary>
      /// Same three-way logic as the reference-type version, with T kept generic so known structs
      /// avoid boxing up to the cache lookup.
      /// </summary>
      private ROME EncodeValueTypeWithCaching<T>( T value, bool cacheValue ) where T : struct {
         var (encodedData, shouldCache, encodedValue) = EncodeValueTypeValueCachingInfoIfNecessary( value, cacheValue );
         if ( shouldCache && encodedValue ) {
            // First time a value is cached: the add-to-cache marker, then the full encoding of the
            // value.
            return new ROME( EncodeCachingDataAndValueTypeValue( encodedData, value ) );
         } else if ( shouldCache ) {
            return encodedData;
         } else {
            return EncodeValueType( value );
         }
      }
      /// <summary>
      /// Same concatenation as the reference-type version: marker chunks first, then the value.
      /// </summary>
      private IEnumerable<ROM> EncodeCachingDataAndValueTypeValue<T>( ROME cacheData, T value ) where T : struct {
         foreach ( var data in cacheData ) {
            yield return data;
         }
         foreach ( var data in EncodeValueType( value ) ) {
            yield return data;
         }
      }

      /// <summary>
      /// A custom encoder registered for typeof(T) wins over the built-in branches below.
      /// </summary>
      private ROME EncodeValueType<T>( T value ) where T : struct {
         if ( m_compiledCustomElementValueTypeEncodersByType.TryGet( typeof( T ), out Tuple<object, int, Func<IFressianCustomElementEncoder, T, ROME>> vpair ) ) {
            return new ROME( EncodeCustomElement( vpair.Item1, vpair.Item2, value, vpair.Item3 ) );
         }
         if ( typeof( T ) == typeof( double ) ) {
            // Unsafe.As reinterprets the reference without a copy or a box; it is correct only
            // because typeof(T) was just checked to be exactly double.
            return new ROME( m_encoder.EncodeDouble( Unsafe.As<T, double>( ref value ) ) );
         } else if ( typeof( T ) == typeof( float ) ) {
            return new ROME( m_encoder.EncodeSingle( Unsafe.As<T, float>( ref value ) ) );
         } else if ( typeof( T ) == typeof( Guid ) ) {
            return new ROME( m_encoder.EncodeGuid( Unsafe.As<T, Guid>( ref value ) ) );
         } else if ( typeof( T ) == typeof( DateTime ) ) {
            return new ROME( m_encoder.EncodeDateTime( Unsafe.As<T, DateTime>( ref value ) ) );
         } else if ( typeof( T ) == typeof( bool ) ) {
            return new ROME( m_encoder.EncodeBoolean( Unsafe.As<T, bool>( ref value ) ) );
         } else if ( typeof( T ) == typeof( byte ) ) {
            return new ROME( m_encoder.EncodeByte( Unsafe.As<T, byte>( ref value ) ) );
         } else if ( typeof( T ) == typeof( ushort ) ) {
            return new ROME( m_encoder.EncodeUInt16( Unsafe.As<T, ushort>( ref value ) ) );
         } else if ( typeof( T ) == typeof( uint ) ) {
            return new ROME( m_encoder.EncodeUInt32( Unsafe.As<T, uint>( ref value ) ) );
         } else if ( typeof( T ) == typeof( ulong ) ) {
            return new ROME( m_encoder.EncodeUInt64( Unsafe.As<T, ulong>( ref value ) ) );
         } else if ( typeof( T ) == typeof( BigInteger ) ) {
            return new ROME( m_encoder.EncodeBigInteger( Unsafe.As<T, BigInteger>( ref value ) ) );
         } else if ( typeof( T ) == typeof( sbyte ) ) {
            return new ROME( m_encoder.EncodeSByte( Unsafe.As<T, sbyte>( ref value ) ) );
         } else if ( typeof( T ) == typeof( short ) ) {
            return new ROME( m_encoder.EncodeInt16( Unsafe.As<T, short>( ref value ) ) );
         } else if ( typeof( T ) == typeof( int ) ) {
            return new ROME( m_encoder.EncodeInt32( Unsafe.As<T, int>( ref value ) ) );
         } else if ( typeof( T ) == typeof( long ) ) {
            return new ROME( m_encoder.EncodeInt64( Unsafe.As<T, long>( ref value ) ) );
         } else if ( typeof( T ) == typeof( ReadOnlyMemory<byte> ) ) {
            return new ROME( m_encoder.EncodeByteArray( Unsafe.As<T, ReadOnlyMemory<byte>>( ref value ) ) );
         } else if ( typeof( T ) == typeof( ReadOnlyMemory<int> ) ) {
            return new ROME( m_encoder.EncodeInt32Array( Unsafe.As<T, ReadOnlyMemory<int>>( ref value ) ) );
         } else if ( typeof( T ) == typeof( ReadOnlyMemory<long> ) ) {
            return new ROME( m_encoder.EncodeInt64Array( Unsafe.As<T, ReadOnlyMemory<long>>( ref value ) ) );
         } else if ( typeof( T ) == typeof( ReadOnlyMemory<double> ) ) {
            return new ROME( m_encoder.EncodeDoubleArray( Unsafe.As<T, ReadOnlyMemory<double>>( ref value ) ) );
         } else if ( typeof( T ) == typeof( ReadOnlyMemory<float> ) ) {
            return new ROME( m_encoder.EncodeSingleArray( Unsafe.As<T, ReadOnlyMemory<float>>( ref value ) ) );
         } else if ( typeof( T ) == typeof( ReadOnlyMemory<bool> ) ) {
            return new ROME( m_encoder.EncodeBooleanArray( Unsafe.As<T, ReadOnlyMemory<bool>>( ref value ) ) );
         } else if ( typeof( T ) == typeof( ReadOnlyMemory<object> ) ) {
            return new ROME( EncodeObjectArray( Unsafe.As<T, ReadOnlyMemory<object>>( ref value ) ) );
         } else if ( typeof( T ) == typeof( TaggedStructure ) ) {
            return new ROME( EncodeTaggedStructure( Unsafe.As<T, TaggedStructure>( ref value ) ) );
         }

         // Reached by any struct with no custom encoder and no branch above.
         throw new ArgumentException( $"Encountered an unsupported data type: {value.GetType().FullName}. You can provide a custom value to element conversion function in the options to change this behavior if desired." );
      }

      /// <summary>
      /// The header carries the pair count. With a count of 0 the collection is not enumerated. {a:
      /// 1} gives the header with 1, then the chunks for a, then the chunks for 1.
      /// </summary>
      private IEnumerable<ROM> EncodeDictionary( int count, IImmutableDictionary dictionary ) {
         yield return m_encoder.EncodeDictionaryBegin( count );
         if ( count > 0 ) {
            // Dictionary entries are enumerated as AssociativeEntry values and written key then
            // value.
            foreach ( var romData in EncodeCollection( dictionary ) ) { yield return romData; }
         }
      }
      /// <summary>
      /// The key and the value each go through the caching path with no forcing, so should-cache
      /// checks apply to both.
      /// </summary>
      private IEnumerable<ROM> EncodeKeyValuePair( AssociativeEntry keyValuePair ) {
         foreach ( var data in EncodeReferenceTypeWithCaching( keyValuePair.Key, false ) ) {
            yield return data;
         }
         foreach ( var data in EncodeReferenceTypeWithCaching( keyValuePair.Value, false ) ) {
            yield return data;
         }
      }
      /// <summary>
      /// The count comes from the caller, which lets container wrappers pass their underlying
      /// collection's count.
      /// </summary>
      private IEnumerable<ROM> EncodeList( int count, IImmutableList enumerable ) {
         yield return m_encoder.EncodeListBegin( count );
         if ( count > 0 ) {
            foreach ( var data in EncodeCollection( enumerable ) ) { yield return data; }
         }
      }
      /// <summary>
      /// Same as lists but with the set header; elements are written in the order the set
      /// enumerates them.
      /// </summary>
      private IEnumerable<ROM> EncodeSet( int count, IImmutableSet enumerable ) {
         yield return m_encoder.EncodeSetBegin( count );
         if ( count > 0 ) {
            foreach ( var data in EncodeCollection( enumerable ) ) { yield return data; }
         }
      }
      /// <summary>
      /// A tagged element always declares one element, so the tag's first occurrence writes count
      /// 1.
      /// </summary>
      private IEnumerable<ROM> EncodeTaggedElement( TaggedElement taggedElement ) {
         foreach ( var data in EncodeTaggedElementTag( taggedElement.Tag ) ) { yield return data; }
         foreach ( var data in EncodeReferenceTypeWithCaching( taggedElement.Element, false ) ) { yield return data; }
      }
      /// <summary>
      /// The element count written with the tag comes from Elements.Count when the tag is first
      /// seen; later structures with the same tag send only the cached reference.
      /// </summary>
      private IEnumerable<ROM> EncodeTaggedStructure( TaggedStructure taggedStructure ) {
         var elements = taggedStructure.Elements;
         foreach ( var data in EncodeStructTagCachingInfoIfNecessary( taggedStructure.Tag, s_encodeTagForCustomElement, elements.Count ) ) {
            yield return data;
         }
         // Each element goes through full dispatch and the caching path, so elements may
         // themselves be cached values or nested structures.
         foreach ( var value in elements ) {
            foreach ( var data in EncodeReferenceTypeWithCaching( value, false ) ) {
               yield return data;
            }
         }
      }
      /// <summary>
      /// The tag and the count it was registered with come first, then whatever the delegate
      /// writes. The count is not checked against the number of elements the delegate actually
      /// produces.
      /// </summary>
      private IEnumerable<ROM> EncodeCustomElement<T>( object tag, int elementCount, T value, Func<IFressianCustomElementEncoder, T, ROME> encode ) {
         foreach ( var data in EncodeStructTagCachingInfoIfNecessary( tag, s_encodeTagForCustomElement, elementCount ) ) {
            yield return data;
         }
         // The delegate gets the adapter rather than this instance, so it can use only the members
         // that IFressianCustomElementEncoder exposes.
         foreach ( var data in encode( m_fressianCustomElementEncoder, value ) ) {
            yield return data;
         }
      }
      /// <summary>
      /// Pair form: each entry becomes its key then its value.
      /// </summary>
      private IEnumerable<ROM> EncodeCollection( IEnumerable<AssociativeEntry> enumerable ) {
         foreach ( var pair in enumerable ) {
            foreach ( var value in EncodeKeyValuePair( pair ) ) {
               yield return value;
            }
         }
      }
      /// <summary>
      /// Element form, used for lists and sets: each item is dispatched on its runtime type.
      /// </summary>
      private IEnumerable<ROM> EncodeCollection( IEnumerable<object> enumerable ) {
         foreach ( var item in enumerable ) {
            foreach ( var value in EncodeReferenceTypeWithCaching( item, false ) ) {
               yield return value;
            }
         }
      }

      // ----- Caching helpers

      private bool CheckIfShouldCacheReferenceType( object value ) {
         var actualType = value?.GetType();
         return m_checkIfShouldCacheValueByReferenceType.TryGet( actualType, out Func<object, bool> func ) && func( value );
      }
      /// <summary>
      /// Looks up by static T, so the check registered for that struct type decides; without one
      /// the result is false.
      /// </summary>
      private bool CheckIfShouldCacheValueType<T>( T value ) where T : struct {
         return m_checkIfShouldCacheValueByValueType.TryGet( typeof( T ), out Func<T, bool> func ) && func( value );
      }

      /// <summary>
      /// Returns (data, shouldCache, encodedValue). For the first "abc", index 0 is assigned and
      /// the add marker returned with encodedValue true, so the caller appends the string. A second
      /// "abc" returns a reference to 0 with encodedValue false. Inline cases also return false
      /// because the data already holds the value. The final (default, false, true) means "not
      /// cached".
      /// </summary>
      private (ROME EncodedData, bool ShouldCache, bool EncodedValue) EncodeReferenceTypeValueCachingInfoIfNecessary<T>( T value, bool cacheValue ) where T : class {
         // These methods should sort of always be top level calls that look plausible enough to compile into a jump table with relatively quick lookup time
         if ( cacheValue || CheckIfShouldCacheReferenceType( value ) ) {
            object indexCacheKey;
            switch ( value ) {
               // When T is string, the empty string is written inline and never takes a cache
               // index.
               case string cView when typeof( T ) == typeof( string ):
                  if ( cView.Length == 0 ) {
                     return (new ROME( m_encoder.EncodeString( cView.AsMemory() ) ), true, false);
                  }
                  // The string itself is the cache key.
                  indexCacheKey = cView;
                  break;
               default:
                  // The value is its own key unless a case below replaces it.
                  indexCacheKey = value;
                  if ( value == null ) {
                     // Generally, this is never cached
                     return (new ROME( m_encoder.EncodeNull() ), true, false);
                  }
                  var actualType = value.GetType();
                  switch ( value ) {
                     // Booleans are always written inline, even when caching is forced.
                     case bool cView when actualType == typeof( bool ):
                        // Do not need to cache boolean values
                        return (new ROME( m_encoder.EncodeBoolean( (bool) indexCacheKey ) ), true, false);
                     case string cView when actualType == typeof( string ):
                        if ( cView.Length == 0 ) {
                           return (new ROME( m_encoder.EncodeString( cView.AsMemory() ) ), true, false);
                        }
                        break;
                     // Only 0.0 and 1.0 are inlined; any other double gets a cache index.
                     case double cView when actualType == typeof( double ):
                        if ( cView == 1.0 || cView == 0.0 ) {
                           return (new ROME( m_encoder.EncodeDouble( cView ) ), true, false);
                        }
                        break;
                     case BigInteger cView when actualType == typeof( BigInteger ):
                        // A BigInteger is not used as a key directly; a BigIntegerCacheWrapper
                        // holding it is.
                        indexCacheKey = new BigIntegerCacheWrapper( cView );
                        break;
                     // sbyte and byte are always written inline, whatever the check returned.
                     case sbyte cView when actualType == typeof( sbyte ):
                        return (new ROME( m_encoder.EncodeSByte( cView ) ), true, false);
                     case byte cView when actualType == typeof( byte ):
                        return (new ROME( m_encoder.EncodeByte( cView ) ), true, false);
                     case short cView when actualType == typeof( short ):
                        // Integers whose packed-selection value is below 4096 are written inline.
                        // Anything larger goes to the cache lookup.
                        if ( FressianTokenEncoder.GetValueForPackedIntegerValueSelection( cView ) < 4096UL ) {
                           return (new ROME( m_encoder.EncodeInt16( cView ) ), true, false);
                        }
                        break;
                     case ushort cView when actualType == typeof( ushort ):
                        // For ushort the test is the plain value: 4095 is written inline, 4096 is
                        // cached.
                        if ( cView < 4096 ) {
                           return (new ROME( m_encoder.EncodeUInt16( cView ) ), true, false);
                        }
                        break;
                     case int cView when actualType == typeof( int ):
                        if ( FressianTokenEncoder.GetValueForPackedIntegerValueSelection( cView ) < 4096UL ) {
                           return (new ROME( m_encoder.EncodeInt32( cView ) ), true, false);
                        }
                        break;
                     case uint cView when actualType == typeof( uint ):
                        // The same plain-value cut-off for uint: below 4096U inline, otherwise
                        // cached.
                        if ( cView < 4096U ) {
                           return (new ROME( m_encoder.EncodeUInt32( cView ) ), true, false);
                        }
                        break;
                     case long cView when actualType == typeof( long ):
                        if ( FressianTokenEncoder.GetValueForPackedIntegerValueSelection( cView ) < 4096UL ) {
                           return (new ROME( m_encoder.EncodeInt64( cView ) ), true, false);
                        }
                        break;
                     case ulong cView when actualType == typeof( ulong ):
                        if ( FressianTokenEncoder.GetValueForPackedIntegerValueSelection( (long) cView ) < 4096UL ) {
                           return (new ROME( m_encoder.EncodeUInt64( cView ) ), true, false);
                        }
                        break;
                  }
                  break;
            }
            // A hit writes one reference token. A miss takes the current count as the new index:
            // with entries 0 and 1 present, the next new value gets 2. The decoder must number its
            // cache the same way.
            if ( m_indexByValueCache.TryGet( indexCacheKey, out int idx ) ) {
               return (new ROME( m_encoder.EncodeCachedObjectReference( idx ) ), true, false);
            } else {
               m_indexByValueCache = m_indexByValueCache.Associate( indexCacheKey, m_indexByValueCache.Count );
               return (new ROME( m_encoder.EncodeAddObjectToCache() ), true, true);
            }
         } else {
            // Not cached: the default data is ignored by the caller, which encodes the value
            // normally.
            return (default, false, true);
         }
      }
      /// <summary>
      /// Same protocol as the reference-type method, with the type tests done on static T and the
      /// value read through Unsafe.As.
      /// </summary>
      private (ROME EncodedData, bool ShouldCache, bool EncodedValue) EncodeValueTypeValueCachingInfoIfNecessary<T>( T value, bool cacheValue ) where T : struct {
         // These methods should sort of always be top level calls that look plausible enough to compile into a jump table with relatively quick lookup time
         if ( cacheValue || CheckIfShouldCacheValueType( value ) ) {
            // Booleans are inlined before any key is built.
            if ( typeof( T ) == typeof( bool ) ) {
               // Do not need to cache boolean values
               return (new ROME( m_encoder.EncodeBoolean( Unsafe.As<T, bool>( ref value ) ) ), true, false);
            } else {
               object indexCacheKey;
               // A double other than 0 or 1 falls through to the key below and is boxed as the
               // cache key.
               if ( typeof( T ) == typeof( double ) ) {
                  var tValue = Unsafe.As<T, double>( ref value );
                  if ( tValue == 0 || tValue == 1 ) {
                     return (new ROME( m_encoder.EncodeDouble( tValue ) ), true, false);
                  }
               } else if ( typeof( T ) == typeof( sbyte ) ) {
                  var cView = Unsafe.As<T, sbyte>( ref value );
                  return (new ROME( m_encoder.EncodeSByte( cView ) ), true, false);
               } else if ( typeof( T ) == typeof( byte ) ) {
                  var cView = Unsafe.As<T, byte>( ref value );
                  return (new ROME( m_encoder.EncodeByte( cView ) ), true, false);
               } else if ( typeof( T ) == typeof( short ) ) {
                  var cView = Unsafe.As<T, short>( ref value );
                  // Small short, int and long values are inlined by the same packed-selection
                  // threshold of 4096 as in the reference-type path.
                  if ( FressianTokenEncoder.GetValueForPackedIntegerValueSelection( cView ) < 4096UL ) {
                     return (new ROME( m_encoder.EncodeInt16( cView ) ), true, false);
                  }
               } else if ( typeof( T ) == typeof( ushort ) ) {
                  var cView = Unsafe.As<T, ushort>( ref value );
                  if ( cView < 4096 ) {
                     return (new ROME( m_encoder.EncodeUInt16( cView ) ), true, false);
                  }
               } else if ( typeof( T ) == typeof( int ) ) {
                  var cView = Unsafe.As<T, int>( ref value );
                  if ( FressianTokenEncoder.GetValueForPackedIntegerValueSelection( cView ) < 4096UL ) {
                     return (new ROME( m_encoder.EncodeInt32( cView ) ), true, false);
                  }
               } else if ( typeof( T ) == typeof( uint ) ) {
                  var cView = Unsafe.As<T, uint>( ref value );
                  if ( cView < 4096U ) {
                     return (new ROME( m_encoder.EncodeUInt32( cView ) ), true, false);
                  }
               } else if ( typeof( T ) == typeof( long ) ) {
                  var cView = Unsafe.As<T, long>( ref value );
                  if ( FressianTokenEncoder.GetValueForPackedIntegerValueSelection( cView ) < 4096UL ) {
                     return (new ROME( m_encoder.EncodeInt64( cView ) ), true, false);
                  }
               } else if ( typeof( T ) == typeof( ulong ) ) {
                  var cView = Unsafe.As<T, ulong>( ref value );
                  if ( FressianTokenEncoder.GetValueForPackedIntegerValueSelection( (long) cView ) < 4096UL ) {
                     return (new ROME( m_encoder.EncodeUInt64( cView ) ), true, false);
                  }
               }
               // The BigInteger key is wrapped exactly as in the reference-type path, so boxed and
               // unboxed BigIntegers share cache entries.
               if ( typeof( T ) == typeof( BigInteger ) ) {
                  indexCacheKey = new BigIntegerCacheWrapper( Unsafe.As<T, BigInteger>( ref value ) );
               } else {
                  // Other structs are boxed to become the key; a struct type with no branch above
                  // is always cached by value.
                  indexCacheKey = value;
               }
               // The lookup and index assignment are the same as in the reference-type method and
               // share the one value cache.
               if ( m_indexByValueCache.TryGet( indexCacheKey, out int idx ) ) {
                  return (new ROME( m_encoder.EncodeCachedObjectReference( idx ) ), true, false);
               } else {
                  m_indexByValueCache = m_indexByValueCache.Associate( indexCacheKey, m_indexByValueCache.Count );
                  return (new ROME( m_encoder.EncodeAddObjectToCache() ), true, true);
               }
            }
         } else {
            return (default, false, true);
         }
      }

      /// <summary>
      /// An iterator: the lookup and index assignment happen when enumeration starts, not at the
      /// call. Tag X with count 2 first gives [add-struct marker, X's chunks, int32 2] and is given
      /// the next index; later uses give a single cached-reference token.
      /// </summary>
      private IEnumerable<ROM> EncodeStructTagCachingInfoIfNecessary<T>( T tag, Func<FressianEncoder, T, IEnumerable<ROM>> encodeTag, int elementCount ) {
         // Copied to a local before any yield; later steps use this copy.
         var encoder = m_encoder;
         if ( m_indexByStructTagCache.TryGet( tag, out int idx ) ) {
            yield return encoder.EncodeCachedStructTypeReference( idx );
         } else {
            // The index is reserved before the tag is written, so a tag that is itself a custom
            // element receives a later index.
            m_indexByStructTagCache = m_indexByStructTagCache.Associate( tag, m_indexByStructTagCache.Count );
            yield return encoder.EncodeAddStructTypeToCache();
            foreach ( var romData in encodeTag( this, tag ) ) { yield return romData; }
            // The count follows the tag so the decoder knows how many elements belong to this
            // structure type.
            yield return encoder.EncodeInt32( elementCount );
         }
      }
      /// <summary>
      /// The header holds the length, then each element is dispatched on its runtime type. Span is
      /// read fresh each time around the loop, because an iterator cannot keep a Span local across
      /// a yield.
      /// </summary>
      private IEnumerable<ROM> EncodeObjectArray( ReadOnlyMemory<object> readOnlyMemory ) {
         var length = readOnlyMemory.Length;
         yield return m_encoder.EncodeObjectArrayBegin( length );
         for ( var i = 0; i < length; ++i ) {
            foreach ( var objData in EncodeReferenceTypeWithCaching( readOnlyMemory.Span[ i ], false ) ) { yield return objData; }
         }
      }

      /// <summary>
      /// New empty transient dictionaries replace the old ones, so numbering restarts at 0 for both
      /// tags and values.
      /// </summary>
      private void ClearCaches() {
         m_indexByStructTagCache = ImmutableDictionary.Empty.CreateTransientCollection();
         m_indexByValueCache = ImmutableDictionary.Empty.CreateTransientCollection();
      }

      /// <summary>
      /// A null tag throws. Each dictionary entry maps a Type to a tuple: value-type keys go to the
      /// third table and all others to the first. The tag is already inside each tuple, so this
      /// only checks it.
      /// </summary>
      private static (ITransientDictionary, ITransientList, ITransientDictionary) WrapAndAddCustomElementEncoder( ITransientDictionary referenceTypeEncoders, ITransientList polymorphicTypeEncoders, ITransientDictionary valueTypeEncoders, object tag, object encodersData ) {
         if ( tag == null ) { throw new ArgumentNullException( "Custom element tags must be non null values." ); }
         return CreateEnumerableForEncoders( encodersData ).Aggregate( (referenceTypeEncoders, polymorphicTypeEncoders, valueTypeEncoders), ( encoders, encodersByType ) => {
            foreach ( var entry in (IEnumerable<AssociativeEntry>) encodersByType ) {
               if ( ( (Type) entry.Key ).IsValueType ) {
                  encoders.Item3 = encoders.Item3.Associate( entry.Key, entry.Value );
               } else {
                  encoders.Item1 = encoders.Item1.Associate( entry.Key, entry.Value );
               }
            }
            return encoders;
         } );
      }
      private static IEnumerable<IImmutableDictionary> CreateEnumerableForEncoders( object encoderData ) {
         // Accepts the sequence of per-type dictionaries produced by
         // CreateCustomElementEncodersForCompilation, or a single dictionary; anything else fails
         // the cast.
         return encoderData is IEnumerable<IImmutableDictionary> eView ? eView : new[] { (IImmutableDictionary) encoderData };
      }
      /// <summary>
      /// Accepts only Func&lt;T, bool&gt;. Anything else, including null, throws
      /// CreateInvalidCheckIfShouldCacheException.
      /// </summary>
      private static (ITransientDictionary, ITransientDictionary) WrapAndAddCheckIfShouldCacheFunctions( ITransientDictionary referenceTypeChecks, ITransientDictionary valueTypeChecks, Delegate checkIfShouldCache ) {
         var actualType = checkIfShouldCache?.GetType();
         if ( actualType != null && actualType.IsGenericType && actualType.GetGenericTypeDefinition() == typeof( Func<,> ) ) {
            var genericArgs = actualType.GetGenericArguments();
            if ( genericArgs.Length == 2 && genericArgs[ 1 ] == typeof( bool ) ) {
               var providedType = genericArgs[ 0 ];
               // Type instances at run time have a runtime class derived from Type. GetType on
               // them returns that class, so a Func<Type, bool> is keyed by it, which is what
               // CheckIfShouldCacheReferenceType looks up.
               var effectiveType = providedType == typeof( Type ) ? typeof( Type ).GetType() : providedType;
               // Every check is added to the reference-type table, boxed through a cast wrapper,
               // so values reaching the object path are checked.
               referenceTypeChecks = referenceTypeChecks.Associate( effectiveType, s_createBoxedCheckIfShouldCacheFunctionMethodInfo.MakeGenericMethod( effectiveType ).Invoke( null, new object[] { checkIfShouldCache } ) );
               // A struct check is also kept typed for the generic value path, so the same Func
               // serves both paths.
               if ( effectiveType.IsValueType ) {
                  valueTypeChecks = valueTypeChecks.Associate( effectiveType, checkIfShouldCache );
               }
               return (referenceTypeChecks, valueTypeChecks);
            }
         }
         throw CreateInvalidCheckIfShouldCacheException();
      }

      private static ArgumentException CreateInvalidCustomElementEncoderException( object symbol ) => new ArgumentException( $"The custom element encoder with symbol {symbol.ToString()} must meet the constraints defined by the CompiledCustomElementEncoders function." );
      private static ArgumentException CreateInvalidCheckIfShouldCacheException() => new ArgumentException( $"Check if should cache fuctions must meet the constraints defined by the CompiledCheckIfShouldCacheValueFunctions function." );

      /// <summary>
      /// Casts the object back to the registered type before calling the typed delegate; a value of
      /// another type would fail that cast.
      /// </summary>
      private static Func<IFressianCustomElementEncoder, object, ROME> CreateEncodeBoxedValueCustomElement<TActual>( object customElementEncoder ) {
         var encode = (Func<IFressianCustomElementEncoder, TActual, ROME>) customElementEncoder;
         return ( encoder, value ) => encode( encoder, (TActual) value );
      }
      /// <summary>
      /// Builds a predicate that accepts any value of the given type, including subclasses and
      /// interface implementations.
      /// </summary>
      private static Func<object, bool> CreateCheckIfValueIsInterfaceType<TInterfaceType>() {
         return ( value ) => value is TInterfaceType;
      }
      /// <summary>
      /// The boxed wrapper unboxes or casts to T, so it must only be called with values whose
      /// runtime type matches the key it was stored under.
      /// </summary>
      private static Func<object, bool> CreateBoxedCheckIfShouldCacheFunction<T>( object checkIfShouldCache ) {
         var typedCheckIfShouldCache = (Func<T, bool>) checkIfShouldCache;
         return ( v ) => typedCheckIfShouldCache( (T) v );
      }
      /// <summary>
      /// Keeps the delegate in its typed form so EncodeValueType can look it up with the matching
      /// Tuple type for T and call it without boxing.
      /// </summary>
      private static Tuple<object, int, Func<IFressianCustomElementEncoder, TActual, ROME>> CreateValueTypeCustomElementEncoderTuple<TActual>( object tag, int elementCount, object customElementEncoder ) where TActual : struct => new Tuple<object, int, Func<IFressianCustomElementEncoder, TActual, ROME>>( tag, elementCount, (Func<IFressianCustomElementEncoder, TActual, ROME>) customElementEncoder );

      /// <summary>
      /// Handles to the private generic helpers, closed per type with MakeGenericMethod while
      /// encoders are compiled. nameof keeps a rename in step, but a helper that stops being static
      /// or non-public would no longer be found with these binding flags.
      /// </summary>
      static readonly MethodInfo s_createValueTypeCustomElementEncoderTupleMethodInfo = typeof( FressianEncoder ).GetMethod( nameof( CreateValueTypeCustomElementEncoderTuple ), BindingFlags.Static | BindingFlags.NonPublic );
      static readonly MethodInfo s_createEncodeBoxedValueCustomElementMethodInfo = typeof( FressianEncoder ).GetMethod( nameof( CreateEncodeBoxedValueCustomElement ), BindingFlags.Static | BindingFlags.NonPublic );
      static readonly MethodInfo s_createBoxedCheckIfShouldCacheFunctionMethodInfo = typeof( FressianEncoder ).GetMethod( nameof( CreateBoxedCheckIfShouldCacheFunction ), BindingFlags.Static | BindingFlags.NonPublic );
      static readonly MethodInfo s_createCheckIfValueIsPolymorphicTypeOpenMethodInfo = typeof( FressianEncoder ).GetMethod( nameof( CreateCheckIfValueIsInterfaceType ), BindingFlags.Static | BindingFlags.NonPublic );

      /// <summary>
      /// When the user table is empty, the well-known table is returned as is and no new dictionary
      /// is built.
      /// </summary>
      private static IImmutableDictionary MergeUserProvidedAndWellKnownCustomElementEncoder( IImmutableDictionary wellKnownCustomElementEncoders, IImmutableDictionary userProvidedCustomElementEncoders ) {
         // We need to create a new dictionary because the wellKnownCustomElementEncoders should be treated as a constant and even have the assoc function memoized for it
         return userProvidedCustomElementEncoders.Count > 0
            ? wellKnownCustomElementEncoders.Associate( userProvidedCustomElementEncoders )
            : wellKnownCustomElementEncoders;
      }
      /// <summary>
      /// Custom encoders see only this adapter. Every call forwards to the owning FressianEncoder,
      /// so the tags, nested values and cache tokens they write share that instance's caches and
      /// type dispatch.
      /// </summary>
      sealed class FressianCustomElementEncoder : IFressianCustomElementEncoder {
         private readonly FressianEncoder m_encoder;
         public FressianCustomElementEncoder( FressianEncoder encoder ) { m_encoder = encoder; }

         // ----- Values

         public ROM EncodeGuid( Guid value ) => m_encoder.EncodeGuid( value );
         public ROM EncodeDateTime( DateTime value ) => m_encoder.EncodeDateTime( value );
         public IEnumerable<ROM> EncodeBigInteger( BigInteger value ) => m_encoder.EncodeBigInteger( value );
         public ROM EncodeBoolean( bool value ) => m_encoder.EncodeBoolean( value );
         public ROM EncodeByte( byte value ) => m_encoder.EncodeByte( value );
         public ROM EncodeSByte( sbyte value ) => m_encoder.EncodeSByte( value );
         public ROM EncodeInt16( short value ) => m_encoder.EncodeInt16( value );
         public ROM EncodeUInt16( ushort value ) => m_encoder.EncodeUInt16( value );
         public ROM EncodeInt32( int value ) => m_encoder.EncodeInt32( value );
         public ROM EncodeUInt32( uint value ) => m_encoder.EncodeUInt32( value );
         public ROM EncodeInt64( long value ) => m_encoder.EncodeInt64( value );
         public ROM EncodeUInt64( ulong value ) => m_encoder.EncodeUInt64( value );
         public IEnumerable<ROM> EncodeString( ReadOnlyMemory<char> value ) => m_encoder.EncodeString( value );
         public IEnumerable<ROM> EncodeUri( ReadOnlyMemory<char> value ) => m_encoder.EncodeUri( value );
         public IEnumerable<ROM> EncodeRegex( ReadOnlyMemory<char> value ) => m_encoder.EncodeRegex( value );
         public IEnumerable<ROM> EncodeSymbol( Symbol value ) => m_encoder.EncodeSymbol( value );
         public IEnumerable<ROM> EncodeKeyword( Keyword value ) => m_encoder.EncodeKeyword( value );
         public ROM EncodeDouble( double value ) => m_encoder.EncodeDouble( value );
         public ROM EncodeSingle( float value ) => m_encoder.EncodeSingle( value );
         public ROM EncodeNull() => m_encoder.EncodeNull();

         // ----- Composites

         public IEnumerable<ROM> EncodeTaggedElementTag( Symbol tag ) => m_encoder.EncodeTaggedElementTag( tag );
         /// <summary>
         /// Custom encoders can write nested custom-element headers through the same tag cache as
         /// the owner.
         /// </summary>
         public IEnumerable<ROM> EncodeCustomElementTag( object tag, int elementCount ) => m_encoder.EncodeCustomElementTag( tag, elementCount );
         public ROM EncodeDictionaryBegin( int keyValuePairCount ) => m_encoder.EncodeDictionaryBegin( keyValuePairCount );
         public ROM EncodeListBegin( int elementCount ) => m_encoder.EncodeListBegin( elementCount );
         public ROM EncodeOpenListBegin() => m_encoder.EncodeOpenListBegin();
         public ROM EncodeClosedListBegin() => m_encoder.EncodeClosedListBegin();
         public ROM EncodeOpenOrClosedListEnd() => m_encoder.EncodeOpenOrClosedListEnd();
         public ROM EncodeSetBegin( int elementCount ) => m_encoder.EncodeSetBegin( elementCount );
         public IEnumerable<ROM> EncodeByteArray( ReadOnlyMemory<byte> bytes ) => m_encoder.EncodeByteArray( bytes );
         public IEnumerable<ROM> EncodeInt32Array( ReadOnlyMemory<int> int32s ) => m_encoder.EncodeInt32Array( int32s );
         public IEnumerable<ROM> EncodeInt64Array( ReadOnlyMemory<long> int64s ) => m_encoder.EncodeInt64Array( int64s );
         public IEnumerable<ROM> EncodeDoubleArray( ReadOnlyMemory<double> doubles ) => m_encoder.EncodeDoubleArray( doubles );
         public IEnumerable<ROM> EncodeSingleArray( ReadOnlyMemory<float> floats ) => m_encoder.EncodeSingleArray( floats );
         public IEnumerable<ROM> EncodeBooleanArray( ReadOnlyMemory<bool> booleans ) => m_encoder.EncodeBooleanArray( booleans );
         public ROM EncodeObjectArrayBegin( int count ) => m_encoder.EncodeObjectArrayBegin( count );
         /// <summary>
         /// A nested value takes full dispatch and the owner's caching path; cacheObject true
         /// forces it into the value cache.
         /// </summary>
         public IEnumerable<ROM> EncodeReferenceType<T>( T value, bool cacheObject ) where T : class => m_encoder.EncodeSingleObjectAsReferenceType( value, cacheObject );
         /// <summary>
         /// The struct form keeps T generic, so known structs are encoded without boxing.
         /// </summary>
         public IEnumerable<ROM> EncodeValueType<T>( T value, bool cacheObject ) where T : struct => m_encoder.EncodeSingleObjectAsValueType( value, cacheObject );
         /// <summary>
         /// Resetting through the owner clears its local caches along with the token, keeping
         /// indices in step with the decoder.
         /// </summary>
         public ROM EncodeResetCaches() => m_encoder.EncodeResetCaches();
         /// <summary>
         /// A footer written from inside a custom encoder also clears the owner's caches at once.
         /// </summary>
         public ROM EncodeFooter() => m_encoder.EncodeFooter();
      }
   }
}
