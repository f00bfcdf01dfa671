/*
 * Declares five Keyword values for sample locations, four with single-letter names plus NotSet,
 * all interned from the shared Namespace and names matching their fields.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Sample location.
    /// </summary>
    public static class SampleLocation
    {
        /// <summary>
        /// Every initializer below reads this text, so editing it changes the namespace part of all
        /// five keywords.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.SampleLocation";

        public static readonly Keyword A = Keyword.Intern(Namespace, "A");
        public static readonly Keyword B = Keyword.Intern(Namespace, "B");
        public static readonly Keyword C = Keyword.Intern(Namespace, "C");
        public static readonly Keyword R = Keyword.Intern(Namespace, "R");
        public static readonly Keyword NotSet = Keyword.Intern(Namespace, "NotSet");
    }
}
