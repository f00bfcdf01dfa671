using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Alternative units for variable
    /// </summary>
    public class AlternativeUnit
    {
        private readonly string _units;
        /// <summary>
        /// Holds the preference index and multipliers; equality compares these with the
        /// ValueSettings == operator.
        /// </summary>
        private ValueSettings _unitSettings;
        /// <summary>
        /// Creates an object for alternative unit. There is no multiplier data, the scalar data is shown without multipliers or prefixed
        /// </summary>
        /// <param name="preference">Index of the preferenced unit for this variable</param>
        /// <param name="units">units for this plottable</param>
        public AlternativeUnit(int preference, string units)
        {
            // No multipliers are given here, so values are shown without prefixes.
            _unitSettings = new ValueSettings(preference);

            _units = units;
        }

        /// <summary>
        /// Creates an object for alternative unit.
        /// </summary>
        /// <param name="preference">Index of the preferenced unit for this variable</param>
        /// <param name="units">Units for this plottable</param>
        /// <param name="multiplierType">Multiplier type used. The index in the array corresponds to the multiplier index for the preferenced unit.If there is a value than there is a multiplier else there is no multiplier for that unit</param>
        public AlternativeUnit(int preference, string units, MultiplierType[] multiplierType)
        {
            _unitSettings = new ValueSettings(preference, multiplierType);
            _units = units;
        }

        /// <summary>
        /// Creates an object for alternative unit.
        /// </summary>
        /// <param name="unitSettings">Alternative unit and multipliers used</param>
        /// <param name="units">Units for this plottable</param>
        public AlternativeUnit(ValueSettings unitSettings, string units)
        {
            _unitSettings = unitSettings;
            _units = units;
        }

        /// <summary>
        /// Preferenced index
        /// </summary>
        public int Preference
        {
            get { return _unitSettings.UnitsIndex; }
        }

        /// <summary>
        /// Multiplier type used on this unit
        /// </summary>
        public MultiplierType[] MultiplierTypes
        {
            get { return _unitSettings.MultiplierTypes; }
        }

        /// <summary>
        /// Unit
        /// </summary>
        public string Units
        {
            get { return _units; }
        }

        /// <summary>
        /// Unit and multipliers
        /// </summary>
        public ValueSettings UnitSettings
        {
            get { return _unitSettings; }
        }

        /// <summary>
        /// Override the display unit
        /// </summary>
        /// <returns>Unit</returns>
        public override string ToString()
        {
            return _units;
        }

        /// <summary>
        /// Create a shallow copy
        /// </summary>
        public AlternativeUnit Clone()
        {
            // The settings object itself is passed on, not copied, so the clone shares it with the
            // original.
            return new AlternativeUnit(_unitSettings, _units);
        }

        public static bool operator ==(AlternativeUnit left, AlternativeUnit right)
        {
            return left is null ? right is null : left.Equals(right);
        }

        public static bool operator !=(AlternativeUnit left, AlternativeUnit right)
        {
            return left is null ? right is not null : !left.Equals(right);
        }
        public override bool Equals(object? obj)
        {
            if (obj is AlternativeUnit alternativeUnit)
            {
                // Units compare case-insensitively under the current UI culture, so the result
                // depends on that culture.
                return string.Compare(alternativeUnit.Units, Units, true, System.Globalization.CultureInfo.CurrentUICulture) == 0 && _unitSettings == alternativeUnit._unitSettings;
            }
            return false;
        }
        /// <summary>
        /// Hashes the units text case-insensitively under the current UI culture, as Equals compares
        /// it, so equal units hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return _units == null ? 0 : StringComparer.Create(System.Globalization.CultureInfo.CurrentUICulture, true).GetHashCode(_units);
        }
    }
}
