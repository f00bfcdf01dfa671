using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Throws an <see cref="ArgumentNullException"/> if the target parameter is a null reference. Otherwise, returns the parameter.
        /// </summary>
        /// <typeparam name="T">The type to check for <see langword="null"/>.</typeparam>
        /// <param name="target">A reference type to check for <see langword="null"/>.</param>
        /// <param name="name">The name of the parameter being checked; used in the exception message.</param>
        /// <exception cref="ArgumentNullException">Thrown if the target is a <see langword="null"/> reference.</exception>
        /// <returns>The checked parameter, or else never returns.</returns>
        public static T ThrowIfNull<T>(this T target, string name)
        {
            if (ReferenceEquals(target, null))
            {
                throw new ArgumentNullException(name);
            }

            return target;
        }

        /// <summary>
        /// Throws an <see cref="ArgumentOutOfRangeException"/> if the parameter is less than the value.
        /// </summary>
        /// <typeparam name="T">The type to check.</typeparam>
        /// <param name="obj">The object being tested.</param>
        /// <param name="value">The value of the passed parameter is compared to this value.</param>
        /// <param name="name">The name of the parameter being checked (used in the exception)</param>
        /// <returns>The checked parameter, or else never returns.</returns>
        public static T ThrowIfLessThan<T>(this T obj, T value, string name) where T : IComparable
        {
            // CompareTo takes object, so a value of another type may throw instead of comparing.
            if (obj.CompareTo(value) < 0)
            {
                throw new ArgumentOutOfRangeException(name);
            }

            return obj;
        }

        /// <summary>
        /// Throws an <see cref="ArgumentOutOfRangeException"/> if the parameter is not exactly the provided value.
        /// </summary>
        /// <typeparam name="T">The type to check.</typeparam>
        /// <param name="obj">The object being tested.</param>
        /// <param name="value">The value of the passed parameter is compared to this value.</param>
        /// <param name="name">The name of the parameter being checked (used in the exception)</param>
        /// <returns>The checked parameter, or else never returns.</returns>
        public static T ThrowIfNotExactly<T>(this T obj, T value, string name) where T : IComparable
        {
            // Equality here is by CompareTo, not Equals.
            if (obj.CompareTo(value) != 0)
            {
                throw new ArgumentOutOfRangeException(name);
            }

            return obj;
        }

        /// <summary>
        /// On a tie the argument is returned rather than the receiver.
        /// </summary>
        public static T Min<T>(this T obj, T value) where T : IComparable
        {
            var relationship = obj.CompareTo(value);
            return relationship >= 0 ? value : obj;
        }

        /// <summary>
        /// On a tie the receiver is returned.
        /// </summary>
        public static T Max<T>(this T obj, T value) where T : IComparable
        {
            var relationship = obj.CompareTo(value);
            return relationship >= 0 ? obj : value;
        }
    }
}
