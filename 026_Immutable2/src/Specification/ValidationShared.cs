/*
 * Provides the leaf checks that Validation.ValidatePredicate calls, together with helpers that
 * unwrap container types into immutable dictionaries, lists and sets. Each unparameterized check
 * is an exact `is` type test with no numeric conversion, so a boxed Int32 5 fails ValidateIsInt64.
 * The parameterized checks first require that same type and then compare against optional
 * inclusive bounds read from the specification; each missing bound defaults to the full range of
 * the type.
 */
using System;
using System.Linq;

namespace Immutable2.Specification
{
    internal static class ValidationShared
    {
        public static Boolean ValidateBoolean(Object? value) => value is Boolean;
        public static Boolean ValidateGuid(Object? value) => value is Guid;
        public static Boolean ValidateKeyword(Object? value) => value is Keyword;
        public static Boolean ValidateSymbol(Object? value) => value is Symbol;
        public static Boolean ValidateDateTime(Object? value) => value is DateTime;
        /// <summary>
        /// A missing bound defaults to DateTime.MinValue or DateTime.MaxValue, so it excludes
        /// nothing.
        /// </summary>
        public static Boolean ValidateDateTimeParameterized(IImmutableDictionary specification, Object? value)
        {
            if (value is DateTime dateTime)
            {
                return Spec.MinimumDateTimeValue.Get(specification, DateTime.MinValue) <= dateTime && Spec.MaximumDateTimeValue.Get(specification, DateTime.MaxValue) >= dateTime;
            }

            return false;
        }
        public static Boolean ValidateIsCharacter(Object? value) => value is Char;
        public static Boolean ValidateIsString(Object? value) => value is String;
        /// <summary>
        /// The string must satisfy the inclusive length bounds, defaulting to 0 and Int32.MaxValue,
        /// and then match the regular expression if one is present. Regex.IsMatch succeeds on a
        /// match anywhere in the string unless the pattern is anchored, so the pattern \d accepts
        /// "a1b".
        /// </summary>
        public static Boolean ValidateIsStringParameterized(IImmutableDictionary specification, Object? value)
        {
            if (value is String asString)
            {
                Int32 length = asString.Length;

                if (Spec.MinimumLength.Get(specification, 0) <= length && Spec.MaximumLength.Get(specification, Int32.MaxValue) >= length)
                {
                    return !Spec.RegularExpression.TryGet(specification, out System.Text.RegularExpressions.Regex regex) || regex.IsMatch(asString);
                }
            }

            return false;
        }
        public static Boolean ValidateIsByte(Object? value) => value is Byte;
        /// <summary>
        /// Unsigned bounds are read as UInt64 and the byte is widened for the comparison. The
        /// default maximum is Byte.MaxValue, so with minimum 10 and maximum 20 a byte 15 passes and
        /// 25 fails. A configured maximum above 255 excludes nothing.
        /// </summary>
        public static Boolean ValidateIsByteParameterized(IImmutableDictionary specification, Object? value)
        {
            if (value is Byte byteNumber)
            {
                return Spec.MinimumUnsignedIntegerValue.Get(specification, UInt64.MinValue) <= byteNumber && Spec.MaximumUnsignedIntegerValue.Get(specification, (UInt64)Byte.MaxValue) >= byteNumber;
            }

            return false;
        }
        public static Boolean ValidateIsUInt16(Object? value) => value is UInt16;
        /// <summary>
        /// Same scheme as the byte check, with UInt16.MaxValue as the default upper bound.
        /// </summary>
        public static Boolean ValidateIsUInt16Parameterized(IImmutableDictionary specification, Object? value)
        {
            if (value is UInt16 uint16)
            {
                return Spec.MinimumUnsignedIntegerValue.Get(specification, UInt64.MinValue) <= uint16 && Spec.MaximumUnsignedIntegerValue.Get(specification, (UInt64)UInt16.MaxValue) >= uint16;
            }

            return false;
        }
        public static Boolean ValidateIsUInt32(Object? value) => value is UInt32;
        /// <summary>
        /// Same scheme as the byte check, with UInt32.MaxValue as the default upper bound.
        /// </summary>
        public static Boolean ValidateIsUInt32Parameterized(IImmutableDictionary specification, Object? value)
        {
            if (value is UInt32 uint32)
            {
                return Spec.MinimumUnsignedIntegerValue.Get(specification, UInt64.MinValue) <= uint32 && Spec.MaximumUnsignedIntegerValue.Get(specification, (UInt64)UInt32.MaxValue) >= uint32;
            }

            return false;
        }
        public static Boolean ValidateIsUInt64(Object? value) => value is UInt64;
        /// <summary>
        /// Both defaults span the whole UInt64 range, so only configured bounds can exclude a
        /// value.
        /// </summary>
        public static Boolean ValidateIsUInt64Parameterized(IImmutableDictionary specification, Object? value)
        {
            if (value is UInt64 uint64)
            {
                return Spec.MinimumUnsignedIntegerValue.Get(specification, UInt64.MinValue) <= uint64 && Spec.MaximumUnsignedIntegerValue.Get(specification, UInt64.MaxValue) >= uint64;
            }

            return false;
        }
        public static Boolean ValidateIsSByte(Object? value) => value is SByte;
        /// <summary>
        /// Signed bounds are compared as 64-bit values, with defaults -128 and SByte.MaxValue.
        /// </summary>
        public static Boolean ValidateIsSByteParameterized(IImmutableDictionary specification, Object? value)
        {
            if (value is SByte sByte)
            {
                return Spec.MinimumSignedIntegerValue.Get(specification, -128L) <= sByte && Spec.MaximumSignedIntegerValue.Get(specification, SByte.MaxValue) >= sByte;
            }

            return false;
        }
        public static Boolean ValidateIsInt16(Object? value) => value is Int16;
        /// <summary>
        /// Same signed scheme, with Int16.MinValue and Int16.MaxValue as the default bounds.
        /// </summary>
        public static Boolean ValidateIsInt16Parameterized(IImmutableDictionary specification, Object? value)
        {
            if (value is Int16 int16)
            {
                return Spec.MinimumSignedIntegerValue.Get(specification, Int16.MinValue) <= int16 && Spec.MaximumSignedIntegerValue.Get(specification, Int16.MaxValue) >= int16;
            }

            return false;
        }
        public static Boolean ValidateIsInt32(Object? value) => value is Int32;
        /// <summary>
        /// Same signed scheme, with Int32.MinValue and Int32.MaxValue as the default bounds.
        /// </summary>
        public static Boolean ValidateIsInt32Parameterized(IImmutableDictionary specification, Object? value)
        {
            if (value is Int32 int32)
            {
                return Spec.MinimumSignedIntegerValue.Get(specification, Int32.MinValue) <= int32 && Spec.MaximumSignedIntegerValue.Get(specification, Int32.MaxValue) >= int32;
            }

            return false;
        }
        public static Boolean ValidateIsInt64(Object? value) => value is Int64;
        /// <summary>
        /// Both defaults span the whole Int64 range, so only configured bounds can exclude a value.
        /// </summary>
        public static Boolean ValidateIsInt64Parameterized(IImmutableDictionary specification, Object? value)
        {
            if (value is Int64 int64)
            {
                return Spec.MinimumSignedIntegerValue.Get(specification, Int64.MinValue) <= int64 && Spec.MaximumSignedIntegerValue.Get(specification, Int64.MaxValue) >= int64;
            }

            return false;
        }
        public static Boolean ValidateIsBigInteger(Object? value) => value is System.Numerics.BigInteger;

        public static Boolean ValidateIsSingle(Object? value) => value is Single;
        public static Boolean ValidateIsDouble(Object? value) => value is Double;
        /// <summary>
        /// A container counts as a dictionary here, matching the unwrapping in
        /// TryGetValueAsIImmutableDictionary.
        /// </summary>
        public static Boolean ValidateIsIImmutableDictionary(Object? value) => value is IImmutableDictionary || value is IImmutableDictionaryContainer;
        /// <summary>
        /// A direct dictionary is returned as-is; otherwise a container is unwrapped through
        /// GetUnderlyingImmutableDictionary. A null or unrelated value returns false with the out
        /// value left null.
        /// </summary>
        public static Boolean TryGetValueAsIImmutableDictionary(Object? value, out IImmutableDictionary? immutableDictionary)
        {
            immutableDictionary = value as IImmutableDictionary;

            if (immutableDictionary != null)
            {
                return true;
            }

            if (value is IImmutableDictionaryContainer immutableDictionaryContainer)
            {
                immutableDictionary = immutableDictionaryContainer.GetUnderlyingImmutableDictionary();
                return true;
            }

            return false;
        }
        public static Boolean ValidateIsIImmutableList(Object? value) => value is IImmutableList || value is IImmutableListContainer;
        /// <summary>
        /// Same unwrapping order as the dictionary helper, using GetUnderlyingImmutableList for
        /// containers.
        /// </summary>
        public static Boolean TryGetValueAsIImmutableList(Object? value, out IImmutableList? immutableList)
        {
            immutableList = value as IImmutableList;

            if (immutableList != null)
            {
                return true;
            }

            if (value is IImmutableListContainer immutableListContainer)
            {
                immutableList = immutableListContainer.GetUnderlyingImmutableList();
                return true;
            }

            return false;
        }
        public static Boolean ValidateIsIImmutableSet(Object? value) => value is IImmutableSet || value is IImmutableSetContainer;
        /// <summary>
        /// Same unwrapping order as the dictionary helper, using GetUnderlyingImmutableSet for
        /// containers.
        /// </summary>
        public static Boolean TryGetValueAsIImmutableSet(Object? value, out IImmutableSet? immutableSet)
        {
            immutableSet = value as IImmutableSet;

            if (immutableSet != null)
            {
                return true;
            }

            if (value is IImmutableSetContainer immutableSetContainer)
            {
                immutableSet = immutableSetContainer.GetUnderlyingImmutableSet();
                return true;
            }

            return false;
        }
        /// <summary>
        /// There is no container form for linked lists, consistent with the parameterized
        /// linked-list check in Validation.
        /// </summary>
        public static Boolean ValidateIsIImmutableLinkedList(Object? value) => value is IImmutableLinkedList;
        /// <summary>
        /// Membership is decided by the AllowedValues set's Contains, and the value is passed to it
        /// even when null.
        /// </summary>
        public static Boolean ValidateIsInSet(IImmutableDictionary specification, Object? value) => Spec.AllowedValues.Get(specification).Contains(value);
        public static Boolean ValidateIsNull(Object? value) => value == null;
        /// <summary>
        /// Type.IsAssignableFrom returns false for a null argument, so null never satisfies this
        /// predicate. Values of derived types or implementing types do satisfy it.
        /// </summary>
        public static Boolean ValidateIsType(IImmutableDictionary specification, Object? value) => Spec.Type.Get(specification).IsAssignableFrom(value?.GetType());
        /// <summary>
        /// The stored delegate receives the value unchanged, null included, and its result is
        /// returned directly; any exception it throws propagates out of validation.
        /// </summary>
        public static Boolean ValidateCustom(IImmutableDictionary specification, Object? value) => Spec.CustomPredicate.Get(specification)(value);
    }
}
