/*
 * Interns seven instrument range keywords under one Namespace string, with Undefined first and six
 * named ranges after it.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class InstrumentRange
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.InstrumentRange";
        /// <summary>
        /// Undefined is interned like the other six, so it is a real Keyword value in this
        /// namespace, distinct by name from each named range.
        /// </summary>
        public static readonly Keyword Undefined = Keyword.Intern(Namespace, "Undefined");
        public static readonly Keyword AR = Keyword.Intern(Namespace, "AR");
        public static readonly Keyword Ares = Keyword.Intern(Namespace, "Ares");
        public static readonly Keyword Thermal = Keyword.Intern(Namespace, "Thermal");
        public static readonly Keyword Nano = Keyword.Intern(Namespace, "Nano");
        public static readonly Keyword ElectroForce = Keyword.Intern(Namespace, "ElectroForce");
        public static readonly Keyword RPA = Keyword.Intern(Namespace, "RPA");
    }
}
