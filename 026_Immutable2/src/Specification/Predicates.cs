
/*
 * Declares a fixed set of Keyword values, one per predicate name. Each is made by Keyword.Intern
 * from a shared namespace string and the field's own name. All are static readonly fields, set
 * once when the class is initialized, so callers can use them like constants.
 */
namespace Immutable2.Specification
{
    public static class Predicates
    {
        /// <summary>
        /// This string is the namespace part of every keyword below. It is separate from the C#
        /// namespace of the class, so changing it changes every keyword while leaving the class
        /// where it is.
        /// </summary>
        public const string Namespace = "Immutable.Specification.Predicates";

        /// <summary>
        /// nameof makes the keyword's name the field's name, here IsBoolean. Renaming a field
        /// therefore renames its keyword too.
        /// </summary>
        public static readonly Keyword IsBoolean = Keyword.Intern(Namespace, nameof(IsBoolean));
        public static readonly Keyword IsGuid = Keyword.Intern(Namespace, nameof(IsGuid));
        public static readonly Keyword IsKeyword = Keyword.Intern(Namespace, nameof(IsKeyword));
        public static readonly Keyword IsSymbol = Keyword.Intern(Namespace, nameof(IsSymbol));
        public static readonly Keyword IsDateTime = Keyword.Intern(Namespace, nameof(IsDateTime));
        public static readonly Keyword IsCharacter = Keyword.Intern(Namespace, nameof(IsCharacter));
        public static readonly Keyword IsString = Keyword.Intern(Namespace, nameof(IsString));
        public static readonly Keyword IsByte = Keyword.Intern(Namespace, nameof(IsByte));
        public static readonly Keyword IsUInt16 = Keyword.Intern(Namespace, nameof(IsUInt16));
        public static readonly Keyword IsUInt32 = Keyword.Intern(Namespace, nameof(IsUInt32));
        public static readonly Keyword IsUInt64 = Keyword.Intern(Namespace, nameof(IsUInt64));
        public static readonly Keyword IsSByte = Keyword.Intern(Namespace, nameof(IsSByte));
        public static readonly Keyword IsInt16 = Keyword.Intern(Namespace, nameof(IsInt16));
        public static readonly Keyword IsInt32 = Keyword.Intern(Namespace, nameof(IsInt32));
        public static readonly Keyword IsInt64 = Keyword.Intern(Namespace, nameof(IsInt64));
        public static readonly Keyword IsBigInteger = Keyword.Intern(Namespace, nameof(IsBigInteger));
        public static readonly Keyword IsSingle = Keyword.Intern(Namespace, nameof(IsSingle));
        public static readonly Keyword IsDouble = Keyword.Intern(Namespace, nameof(IsDouble));
        public static readonly Keyword IsIImmutableDictionary = Keyword.Intern(Namespace, nameof(IsIImmutableDictionary));
        public static readonly Keyword IsIImmutableList = Keyword.Intern(Namespace, nameof(IsIImmutableList));
        public static readonly Keyword IsIImmutableSet = Keyword.Intern(Namespace, nameof(IsIImmutableSet));
        public static readonly Keyword IsIImmutableLinkedList = Keyword.Intern(Namespace, nameof(IsIImmutableLinkedList));

        /// <summary>
        /// The names from here on do not take the form Is plus one type name like the fields above.
        /// </summary>
        public static readonly Keyword IsInSet = Keyword.Intern(Namespace, nameof(IsInSet));

        public static readonly Keyword IsAny = Keyword.Intern(Namespace, nameof(IsAny));

        public static readonly Keyword IsNull = Keyword.Intern(Namespace, nameof(IsNull));

        public static readonly Keyword IsType = Keyword.Intern(Namespace, nameof(IsType));

        /// <summary>
        /// Custom is the only field without the Is prefix, so its keyword name is just Custom.
        /// </summary>
        public static readonly Keyword Custom = Keyword.Intern(Namespace, nameof(Custom));
    }
}
