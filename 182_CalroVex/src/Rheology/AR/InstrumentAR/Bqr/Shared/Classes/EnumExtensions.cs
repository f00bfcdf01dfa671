/*
 * Checks that an enum value is a declared member of its type and throws
 * ArgumentOutOfRangeException with the given name otherwise. An undeclared combination of flags
 * counts as a non-member.
 */
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public static class EnumExtensions
    {
        public static T ThrowIfNotMember<T>(this T value, string name) where T : Enum
        {
            if (!value.IsMember())
                throw new ArgumentOutOfRangeException(name);

            return value;
        }

        public static bool IsMember<T>(this T value) where T : Enum
        {
            return Enum.IsDefined(typeof(T), value);
        }
    }
}
