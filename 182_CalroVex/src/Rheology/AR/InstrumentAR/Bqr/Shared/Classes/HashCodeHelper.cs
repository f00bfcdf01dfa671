/*
 * Builds hash codes from one to ten values with a fixed seed-and-multiply scheme, and compares two
 * references for use in equality operators. Each Combine overload starts from 17 and folds each
 * argument in order through GetHashCode. That method expands any IEnumerable argument into its
 * elements before Hash mixes each one in. The result therefore depends on argument order and on
 * collection contents rather than on which collection instance is passed.
 */
using System.Collections;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
  public sealed class HashCodeHelper
  {
    /// <summary>
    /// These are the seed and multiplier of the fold: each step computes hash * 23 + elementHash,
    /// starting from 17.
    /// </summary>
    const int HASH_INITIAL_VALUE = 17;
    const int HASH_MULTIPLIER = 23;

    /// <summary>
    /// Every overload runs the same steps and differs only in argument count. For two parts with
    /// hash codes 5 and 7, the result is 17 * 23 + 5 = 396, then 396 * 23 + 7 = 9115. Swapping the
    /// parts gives 398, then 9159, so argument order matters.
    /// </summary>
    public static int Combine<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5, T6 part6, T7 part7, T8 part8, T9 part9, T10 part10)
    {
      // Overflow from the repeated multiplication wraps around instead of throwing. Because
      // unchecked applies only to code written inside the block, Hash repeats it for its own
      // arithmetic.
      unchecked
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
        hash = GetHashCode(part10, hash, HASH_MULTIPLIER);
        return hash;
      }
    }

    public static int Combine<T1, T2, T3, T4, T5, T6, T7, T8>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5, T6 part6, T7 part7, T8 part8)
    {
      unchecked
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
    }

    public static int Combine<T1, T2, T3, T4, T5, T6, T7>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5, T6 part6, T7 part7)
    {
      unchecked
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
    }

    public static int Combine<T1, T2, T3, T4, T5, T6>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5, T6 part6)
    {
      unchecked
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
    }

    public static int Combine<T1, T2, T3, T4, T5>(T1 part1, T2 part2, T3 part3, T4 part4, T5 part5)
    {
      unchecked
      {
        int hash = HASH_INITIAL_VALUE;
        hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
        hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
        hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
        hash = GetHashCode(part4, hash, HASH_MULTIPLIER);
        hash = GetHashCode(part5, hash, HASH_MULTIPLIER);
        return hash;
      }
    }

    public static int Combine<T1, T2, T3, T4>(T1 part1, T2 part2, T3 part3, T4 part4)
    {
      unchecked
      {
        int hash = HASH_INITIAL_VALUE;
        hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
        hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
        hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
        hash = GetHashCode(part4, hash, HASH_MULTIPLIER);
        return hash;
      }
    }

    public static int Combine<T1, T2, T3>(T1 part1, T2 part2, T3 part3)
    {
      unchecked
      {
        int hash = HASH_INITIAL_VALUE;
        hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
        hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
        hash = GetHashCode(part3, hash, HASH_MULTIPLIER);
        return hash;
      }
    }

    public static int Combine<T1, T2>(T1 part1, T2 part2)
    {
      unchecked
      {
        int hash = HASH_INITIAL_VALUE;
        hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
        hash = GetHashCode(part2, hash, HASH_MULTIPLIER);
        return hash;
      }
    }

    /// <summary>
    /// The single-argument form still expands a collection, so Combine of an int array holding 1
    /// and 2 equals Combine(1, 2), since an int hashes to itself.
    /// </summary>
    public static int Combine<T1>(T1 part1)
    {
      unchecked
      {
        int hash = HASH_INITIAL_VALUE;
        hash = GetHashCode(part1, hash, HASH_MULTIPLIER);
        return hash;
      }
    }

    /// <summary>
    /// Provides null-safe equality for operator overloads. Two nulls are equal, and a null first
    /// argument equals only null. Otherwise the first value's Equals decides, including when the
    /// second argument is null.
    /// </summary>
    public static bool OperatorEqualOverride<T>(T value1, T value2) where T : class
    {
        if (ReferenceEquals(value1, null))
            return ReferenceEquals(value2, null);

        return value1.Equals(value2);
    }

    /// <summary>
    /// Any IEnumerable, including a string, is hashed element by element, so a string contributes
    /// its characters' hashes instead of its own hash code. An empty collection leaves the hash
    /// unchanged. A null argument is not IEnumerable and goes to Hash, which still multiplies, so
    /// null and empty give different results. Nested collections are not expanded further, because
    /// each element uses its own GetHashCode.
    /// </summary>
    private static int GetHashCode<T>(T source, int hash, int multiplier)
    {
      IEnumerable sourceAsEnumerable = source as IEnumerable;
      if (sourceAsEnumerable != null)
      {
        foreach (object element in sourceAsEnumerable)
        {
          hash = Hash(element, hash, multiplier);
        }
      }
      else
      {
        hash = Hash(source, hash, multiplier);
      }
      return hash;
    }

    /// <summary>
    /// Performs one fold step: a null value adds 0 but still advances the hash through the
    /// multiplication.
    /// </summary>
    private static int Hash<T>(T source, int hash, int multiplier)
    {
      unchecked
      {
        return hash * multiplier + (source != null ? source.GetHashCode() : 0);
      }
    }
  }
}
