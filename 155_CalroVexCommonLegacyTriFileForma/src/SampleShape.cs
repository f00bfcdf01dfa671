/*
 * Lists sample shape values as Keyword fields, each interned from the shared Namespace with a
 * string identical to the field name, including the k prefix. Fields and strings match one for
 * one, so renaming a field without changing its string leaves the two out of step.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Sample shape.
    /// </summary>
    public static class SampleShape
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.SampleShape";

        public static readonly Keyword kTmaSampleShapeUnknown = Keyword.Intern(Namespace, "kTmaSampleShapeUnknown");
        public static readonly Keyword kTmaSampleShapeRoundDisk = Keyword.Intern(Namespace, "kTmaSampleShapeRoundDisk");
        public static readonly Keyword kTmaSampleShapeSquareDisk = Keyword.Intern(Namespace, "kTmaSampleShapeSquareDisk");
        public static readonly Keyword kTmaSampleShapeRing = Keyword.Intern(Namespace, "kTmaSampleShapeRing");
        public static readonly Keyword kTmaSampleShapeGeneric = Keyword.Intern(Namespace, "kTmaSampleShapeGeneric");
        public static readonly Keyword kTmaSampleShapeRectangular = Keyword.Intern(Namespace, "kTmaSampleShapeRectangular");
        /// <summary>
        /// The interned string has the same spelling as the field, so code that matches shapes by
        /// name must use this exact text.
        /// </summary>
        public static readonly Keyword kTmaSampleShapeCyclindrical = Keyword.Intern(Namespace, "kTmaSampleShapeCyclindrical");
        public static readonly Keyword kTmaSampleShapeTubular = Keyword.Intern(Namespace, "kTmaSampleShapeTubular");
        public static readonly Keyword kTmaSampleShapeFFGeneric = Keyword.Intern(Namespace, "kTmaSampleShapeFFGeneric");
    }
}
