/*
 * Enumerates standard materials as Keyword values, each interned from the shared Namespace string
 * and a name spelled exactly like its field. The set mixes metals, alloys, salts and organic
 * compounds with the placeholders Custom, None and Unknown. Static readonly fields are assigned
 * once during type initialization in declaration order, and because Namespace is const, no
 * initializer depends on another field being set first.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Standard material types.
    /// </summary>
    public static class StandardMaterialType
    {
        /// <summary>
        /// All 31 keywords below are interned under this text, so changing it changes every one of
        /// them at once.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.StandardMaterialType";

        public static readonly Keyword Indium = Keyword.Intern(Namespace, "Indium");
        public static readonly Keyword Mercury = Keyword.Intern(Namespace, "Mercury");
        public static readonly Keyword Water = Keyword.Intern(Namespace, "Water");
        public static readonly Keyword Tin = Keyword.Intern(Namespace, "Tin");
        public static readonly Keyword Lead = Keyword.Intern(Namespace, "Lead");
        public static readonly Keyword Zinc = Keyword.Intern(Namespace, "Zinc");
        public static readonly Keyword Aluminum = Keyword.Intern(Namespace, "Aluminum");
        public static readonly Keyword Adamantane = Keyword.Intern(Namespace, "Adamantane");
        public static readonly Keyword Cyclopentane = Keyword.Intern(Namespace, "Cyclopentane");
        public static readonly Keyword Sapphire = Keyword.Intern(Namespace, "Sapphire");
        public static readonly Keyword Polystyrene = Keyword.Intern(Namespace, "Polystyrene");
        public static readonly Keyword Alumel = Keyword.Intern(Namespace, "Alumel");
        public static readonly Keyword Nickel = Keyword.Intern(Namespace, "Nickel");
        /// <summary>
        /// Names that contain digits, such as Ni83Co17, keep them in both the field and the
        /// interned string, so any lookup by text must use the same digits.
        /// </summary>
        public static readonly Keyword Ni83Co17 = Keyword.Intern(Namespace, "Ni83Co17");
        public static readonly Keyword Ni63Co37 = Keyword.Intern(Namespace, "Ni63Co37");
        public static readonly Keyword Ni37Co63 = Keyword.Intern(Namespace, "Ni37Co63");
        public static readonly Keyword Cobalt = Keyword.Intern(Namespace, "Cobalt");
        /// <summary>
        /// Custom, None and Unknown are three separate keywords, and nothing here maps one to
        /// another.
        /// </summary>
        public static readonly Keyword Custom = Keyword.Intern(Namespace, "Custom");
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        public static readonly Keyword Unknown = Keyword.Intern(Namespace, "Unknown");
        /// <summary>
        /// Silver through Platinum come after the placeholders, so the list is not grouped by kind;
        /// values are identified by name, not by position.
        /// </summary>
        public static readonly Keyword Silver = Keyword.Intern(Namespace, "Silver");
        public static readonly Keyword Gold = Keyword.Intern(Namespace, "Gold");
        public static readonly Keyword Copper = Keyword.Intern(Namespace, "Copper");
        public static readonly Keyword Platinum = Keyword.Intern(Namespace, "Platinum");
        public static readonly Keyword LithiumChloride = Keyword.Intern(Namespace, "LithiumChloride");
        public static readonly Keyword MagnesiumChloride = Keyword.Intern(Namespace, "MagnesiumChloride");
        public static readonly Keyword SodiumBromide = Keyword.Intern(Namespace, "SodiumBromide");
        public static readonly Keyword PotassiumIodide = Keyword.Intern(Namespace, "PotassiumIodide");
        public static readonly Keyword PotassiumNitrate = Keyword.Intern(Namespace, "PotassiumNitrate");
        public static readonly Keyword SodiumChloride = Keyword.Intern(Namespace, "SodiumChloride");
        public static readonly Keyword PotassiumChloride = Keyword.Intern(Namespace, "PotassiumChloride");
    }
}
