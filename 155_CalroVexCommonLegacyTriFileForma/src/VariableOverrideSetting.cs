namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;
    
    /// <summary>
    /// Defines the possible keywords for a variable override setting.
    /// </summary>
    public static class VariableOverrideSetting
    {
        /// <summary>
        /// The namespace for the defined keywords.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.VariableOverrideSetting";
        
        /// <summary>
        /// A name to identify this setting.
        /// </summary>
        public static readonly Keyword Name = Keyword.Intern(Namespace, "Name");

        /// <summary>
        /// A name used for sorting.
        /// </summary>
        public static readonly Keyword SortName = Keyword.Intern(Namespace, "SortName");

        /// <summary>
        /// The units to display for this variable.
        /// </summary>
        public static readonly Keyword Units = Keyword.Intern(Namespace, "Units");

        /// <summary>
        /// Number of decimal places to use.
        /// </summary>
        public static readonly Keyword Precision = Keyword.Intern(Namespace, "Precision");

        /// <summary>
        /// See <see cref="OutputStyleOfVariableOverrideSettings"/>.
        /// </summary>
        public static readonly Keyword OutputStyle = Keyword.Intern(Namespace, "OutputStyle");

        /// <summary>
        /// Conversion factor to apply to the variable.
        /// </summary>
        public static readonly Keyword Factor = Keyword.Intern(Namespace, "Factor");

        /// <summary>
        /// Display text for when this variable is considered turned off (switch specific).
        /// </summary>
        public static readonly Keyword SwitchText = Keyword.Intern(Namespace, "SwitchText");

        /// <summary>
        /// The supported units index value allowed for some enumerated set of units.
        /// </summary>
        public static readonly Keyword UnitsIndex = Keyword.Intern(Namespace, "UnitsIndex");

        /// <summary>
        /// Conversion multiplier to apply.
        /// </summary>
        public static readonly Keyword UnitsMultiplier = Keyword.Intern(Namespace, "UnitsMultiplier");

        /// <summary>
        /// Conversion multiplier to apply.
        /// </summary>
        public static readonly Keyword UnitsMultiplier2 = Keyword.Intern(Namespace, "UnitsMultiplier2");

        /// <summary>
        /// Conversion multiplier to apply.
        /// </summary>
        public static readonly Keyword UnitsMultiplier3 = Keyword.Intern(Namespace, "UnitsMultiplier3");

        /// <summary>
        /// Conversion multiplier to apply.
        /// </summary>
        public static readonly Keyword UnitsMultiplier4 = Keyword.Intern(Namespace, "UnitsMultiplier4");

        /// <summary>
        /// Conversion multiplier to apply.
        /// </summary>
        public static readonly Keyword UnitsMultiplier5 = Keyword.Intern(Namespace, "UnitsMultiplier5");
    }
}
