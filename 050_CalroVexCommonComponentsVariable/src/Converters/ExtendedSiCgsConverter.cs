namespace CalroVex.CommonComponents.Variables.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Converts using external factors between SI and CGS units.
    /// </summary>
    public class ExtendedSiCgsConverter : FactorConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedSiCgsConverter"/> class.
        /// </summary>
        public ExtendedSiCgsConverter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedSiCgsConverter"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="valueNames">The value names.</param>
        /// <param name="factors">The factors.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ExtendedSiCgsConverter(string name, string description, String[] valueNames, double[] factors)
            : base(name, new LanguageToStringDictionary() { {"en", description} }, valueNames, factors)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance uses external factors.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance uses external factors; otherwise, <c>false</c>.
        /// </value>
        public override bool UsesExternalFactors
        {
            // Always true for this type; the flag tells callers the factors come from outside the
            // definitions.
            get { return true; }
        }
    }
}
