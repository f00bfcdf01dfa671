using System.Collections;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Builds hash codes as hash = hash * 23 + partHash, starting at 17 and taking one part after
    /// another. Results rest on each part's GetHashCode, so they are not a stable value to store.
    /// </summary>
    public sealed class HashCodeHelper
    {
        #region HashCodeHelper constants

        /// <summary>
        /// Initial value (seed)
        /// </summary>
        public const int HASH_INITIAL_VALUE = 17;

        /// <summary>
        /// Hash algorithm current is based on multiplying by 23
        /// </summary>
        public const int HASH_MULTIPLIER = 23;

        #endregion HashCodeHelper constants

        #region Combine() methods

        /// <summary>
        /// Combine 10 values to create a valid hash code for this object.
        /// </summary>
        public static int Combine<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5, T6 part6, T7 part7, T8 part8, T9 part9, T10 part10)
        {
            // Every Combine overload follows this pattern; only the number of parts differs.
            // Overflow wraps silently unless the project compiles with checked arithmetic.
            int hash = HASH_INITIAL_VALUE;

            hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part4, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part5, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part6, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part7, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part8, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part9, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part10, hash, HASH_MULTIPLIER);
            return hash;
        }

        /// <summary>
        /// Combine 9 values to create a valid hash code for this object.
        /// </summary>
        public static int Combine<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5, T6 part6, T7 part7, T8 part8, T9 part9)
        {
            int hash = HASH_INITIAL_VALUE;

            hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part4, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part5, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part6, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part7, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part8, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part9, hash, HASH_MULTIPLIER);
            return hash;
        }

        /// <summary>
        /// Combine 8 values to create a valid hash code for this object.
        /// </summary>
        public static int Combine<T1, T2, T3, T4, T5, T6, T7, T8>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5, T6 part6, T7 part7, T8 part8)
        {
            int hash = HASH_INITIAL_VALUE;

            hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part4, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part5, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part6, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part7, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part8, hash, HASH_MULTIPLIER);
            return hash;
        }

        /// <summary>
        /// Combine 7 values to create a valid hash code for this object.
        /// </summary>
        public static int Combine<T1, T2, T3, T4, T5, T6, T7>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5, T6 part6, T7 part7)
        {
            int hash = HASH_INITIAL_VALUE;

            hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part4, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part5, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part6, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part7, hash, HASH_MULTIPLIER);
            return hash;
        }

        /// <summary>
        /// Combine 6 values to create a valid hash code for this object.
        /// </summary>
        public static int Combine<T1, T2, T3, T4, T5, T6>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5, T6 part6)
        {
            int hash = HASH_INITIAL_VALUE;

            hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part4, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part5, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part6, hash, HASH_MULTIPLIER);
            return hash;
        }

        /// <summary>
        /// Combine 5 values to create a valid hash code for this object.
        /// </summary>
        public static int Combine<T1, T2, T3, T4, T5>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5)
        {
            int hash = HASH_INITIAL_VALUE;

            hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part4, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part5, hash, HASH_MULTIPLIER);
            return hash;
        }

        /// <summary>
        /// Combine 4 values to create a valid hash code for this object.
        /// </summary>
        public static int Combine<T1, T2, T3, T4>(T1 part1, T2 part2, T3 part3, T4 part4)
        {
            int hash = HASH_INITIAL_VALUE;

            hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part4, hash, HASH_MULTIPLIER);
            return hash;
        }

        /// <summary>
        /// Combine 3 values to create a valid hash code for this object.
        /// </summary>
        public static int Combine<T1, T2, T3>(T1 part1, T2 part2, T3 part3)
        {
            int hash = HASH_INITIAL_VALUE;

            hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
            return hash;
        }

        /// <summary>
        /// Combine 2 values to create a valid hash code for this object.
        /// </summary>
        public static int Combine<T1, T2>(T1 part1, T2 part2)
        {
            // With ints, Combine(1, 2) = (17 * 23 + 1) * 23 + 2 = 9018, while Combine(2, 1) =
            // 9040, so the order of parts matters.
            int hash = HASH_INITIAL_VALUE;

            hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
            hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
            return hash;
        }

        /// <summary>
        /// Combine 1 value to create a valid hash code for this object.
        /// </summary>
        public static int Combine<T1>(T1 part1)
        {
            // A single part still passes through the seed: Combine(0) is 17 * 23 = 391.
            int hash = HASH_INITIAL_VALUE;

            hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
            return hash;
        }

        #endregion Combine() methods

        #region == and != helpers

        /// <summary>
        /// Null-safe equality for operator overloads. Two nulls are equal and null against non-null
        /// is not. Otherwise value1's Equals decides, so symmetry depends on that override.
        /// </summary>
        public static bool OperatorEqualOverride<T>(T value1, T value2) where T : class
        {
            if (value1 == null)
            {
                return value2 == null;
            }

            return value1.Equals(value2);
        }

        #endregion == and != helpers

        #region Implementation
        /// <summary>
        /// Special handling for strings, Enumerables, and everythign else.
        /// </summary>
        public static int GetHashCode<T>(T source, int hash, int multiplier)
        {
            // The test uses the static type T, so a string passed as T = object is enumerated and
            // hashed character by character. Other enumerables contribute their items in order, so
            // two lists with equal items in the same order hash alike. An empty collection leaves
            // hash unchanged, while null still multiplies, so the two hash differently. Items are
            // hashed directly, not recursively, so nested collections use their own GetHashCode.
            if (typeof(T) != typeof(string) && source is IEnumerable enumerable)
            {
                foreach (object item in enumerable)
                {
                    hash = Hash<object>(item, hash, multiplier);
                }
                return hash;
            }
            else
            {
                return Hash<T>(source, hash, multiplier);
            }
        }

        public static int Hash<T>(T source, int hash, int multiplier)
        {
            int partialHash = hash * multiplier;
            T s = source;
            // A null part contributes 0, but the multiplication still happens, so Combine(null, x)
            // differs from Combine(x). For non-nullable value types the null test is never true.
            return partialHash + (s == null ? 0 : s.GetHashCode());
        }
        #endregion Implementation
    }
}
