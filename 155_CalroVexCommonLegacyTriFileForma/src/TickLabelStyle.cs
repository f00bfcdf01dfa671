/*
 * Defines three tick label styles, None, AllTicks and OuterTicksOnly, as Keyword values interned
 * from the shared Namespace and names equal to the field names.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Style for tick mark numerical labeling
    /// </summary>
    public static class TickLabelStyle
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.TickLabelStyle";

        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        public static readonly Keyword AllTicks = Keyword.Intern(Namespace, "AllTicks");
        public static readonly Keyword OuterTicksOnly = Keyword.Intern(Namespace, "OuterTicksOnly");
    }
}
