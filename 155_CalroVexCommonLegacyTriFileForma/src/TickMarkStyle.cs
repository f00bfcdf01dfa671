/*
 * Defines four tick mark styles, None, Outside, Through and Inside, as Keyword values interned
 * from the shared Namespace and names equal to their fields.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Tick mark style
    /// </summary>
    public static class TickMarkStyle
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.TickMarkStyle";

        /// <summary>
        /// Several of these classes declare None, each one under its own namespace string.
        /// </summary>
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        public static readonly Keyword Outside = Keyword.Intern(Namespace, "Outside");
        public static readonly Keyword Through = Keyword.Intern(Namespace, "Through");
        public static readonly Keyword Inside = Keyword.Intern(Namespace, "Inside");
    }
}
