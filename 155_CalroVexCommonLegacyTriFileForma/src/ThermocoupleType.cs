/*
 * Names the supported thermocouple types, TypeR, Platinel and Unknown, as Keyword values interned
 * from the shared Namespace and matching names.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Supported thermocouple types.
    /// </summary>
    public static class ThermocoupleType
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ThermocoupleType";

        public static readonly Keyword TypeR = Keyword.Intern(Namespace, "TypeR");
        public static readonly Keyword Platinel = Keyword.Intern(Namespace, "Platinel");
        /// <summary>
        /// This Unknown is interned under a different namespace string than
        /// StandardMaterialType.Unknown.
        /// </summary>
        public static readonly Keyword Unknown = Keyword.Intern(Namespace, "Unknown");
    }
}
