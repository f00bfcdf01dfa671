/*
 * Represents a mass unit as a small integer code and maps each code to the abbreviation passed to
 * the state machine.
 */
using Immutable2;

namespace CalroVex.Common.MettlerToledoBalance
{
    public struct MassUnit
    {
        readonly int m_value;

        /// <summary>
        /// Private, so outside code can only get the three instances below or default(MassUnit).
        /// </summary>
        MassUnit(int value)
        {
            m_value = value;
        }

        public int Value
        {
            get { return m_value; }
        }

        /// <summary>
        /// Built with the parameterless constructor, so Value is 0, and default(MassUnit) therefore
        /// also means grams.
        /// </summary>
        public static readonly MassUnit Grams = new MassUnit();
        public static readonly MassUnit Kilograms = new MassUnit(1);
        public static readonly MassUnit Milligrams = new MassUnit(3);
    }
    
    static class UnitAbbreviations
    {
        public const string Grams = "g";
        public const string Kilograms = "kg";
        public const string Milligrams = "mg";

        /// <summary>
        /// Maps 0 to "g", 1 to "kg" and 3 to "mg".
        /// </summary>
        public static readonly IImmutableDictionary UnitStringByUnitNumber =
            ImmutableDictionary.Create(
                MassUnit.Grams.Value, Grams,
                MassUnit.Kilograms.Value, Kilograms,
                MassUnit.Milligrams.Value, Milligrams);
    }
}
