using System;
using System.Globalization;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Representa uma unidade alternativa a unidade principal (variável)
    /// </summary>
    public class AlternativeUnit
    {
        /// <summary>
        /// Unit text is fixed at construction; it is the only text used by ToString and Equals.
        /// </summary>
        private readonly string _units;

        private ValueSettings _unitSettings;

        /// <summary>
        /// Construtor que permite definir todos os parâmetros necessários para a unidade alternativa
        /// </summary>
        /// <param name="preference">preferência desta unidade</param>
        /// <param name="units">texto a utilizar como unidade</param>
        public AlternativeUnit(int preference, string units)
        {
            // The preference is stored as the settings' units index, which Preference reads back.
            _unitSettings = new ValueSettings(preference);
            _units = units;
        }

        /// <summary>
        /// Construtor que permite definir todos os parâmetros necessários para a unidade alternativa
        /// </summary>
        /// <param name="preference">preferência desta unidade</param>
        /// <param name="units">texto a utilizar como unidade</param>
        /// <param name="multiplierType">Escala a utilizar nesta unidade, por exemplo, Normal</param>
        public AlternativeUnit(int preference, string units, MultiplierType[] multiplierType)
        {
            _unitSettings = new ValueSettings(preference, multiplierType);
            _units = units;
        }

        /// <summary>
        /// Construtor que permite definir todos os parâmetros necessários para a unidade alternativa
        /// </summary>
        /// <param name="unitSettings">preferência desta unidade</param>
        /// <param name="units">texto a utilizar como unidade</param>
        public AlternativeUnit(ValueSettings unitSettings, string units)
        {
            // The settings object is stored as given, not copied, so a caller that keeps and
            // mutates it also changes this unit.
            _unitSettings = unitSettings;
            _units = units;
        }

        /// <summary>
        /// Preferência desta unidade
        /// </summary>
        public int Preference
        {
            get
            {
                return _unitSettings.UnitsIndex;
            }
        }

        /// <summary>
        /// Escala(s) desta unidade
        /// </summary>
        public MultiplierType[] MultiplierTypes
        {
            get
            {
                return _unitSettings.MultiplierTypes;
            }
        }

        /// <summary>
        /// Texto desta unidade
        /// </summary>
        public string Units
        {
            get
            {
                return _units;
            }
        }

        /// <summary>
        /// Inner settings used to determine position and scale
        /// </summary>
        public ValueSettings UnitSettings
        {
            get
            {
                return _unitSettings;
            }
        }

        /// <summary>
        /// String que representa esta instância
        /// </summary>
        /// <returns>string que representa esta instância</returns>
        public override string ToString()
        {
            return _units;
        }

        /// <summary>
        /// Cria um clone desta classe
        /// </summary>
        /// <returns>instância clone desta classe</returns>
        public AlternativeUnit Clone()
        {
            // The clone shares the same ValueSettings reference as this instance; only the wrapper
            // is new.
            return new AlternativeUnit(_unitSettings, _units);
        }

        /// <summary>
        /// Compares two variables for equality
        /// </summary>
        /// <param name="left">First instance</param>
        /// <param name="right">second instance</param>
        /// <returns>a boolean value</returns>
        public static bool operator ==(AlternativeUnit left, AlternativeUnit right)
        {
            // The casts to object make these reference checks, so they do not re-enter this
            // operator and recurse.
            if ((object)left == null)
            {
                return (object)right == null;
            }
            return left.Equals(right);
        }

        /// <summary>
        /// Compares two variables for inequality
        /// </summary>
        /// <param name="left">First instance</param>
        /// <param name="right">second instance</param>
        /// <returns>a boolean value</returns>
        public static bool operator !=(AlternativeUnit left, AlternativeUnit right)
        {
            if ((object)left == null)
            {
                // A null left is unequal only to a non-null right, mirroring the == operator.
                return (object)right != null;
            }
            return !left.Equals(right);
        }

        /// <summary>
        /// Compares with other object for equality
        /// </summary>
        /// <param name="obj">Object to compare with</param>
        /// <returns>A bool value</returns>
        public override bool Equals(object obj)
        {
            // Equality needs both a case-insensitive match of the unit text and equal settings,
            // compared with ValueSettings' own == operator.
            var unit = obj as AlternativeUnit;
            if (unit != null)
            {
                // The culture doesn't matter here, since its a case insensitive comparison
                return String.Compare(unit.Units, Units, true, CultureInfo.CurrentUICulture) == 0 && this._unitSettings == unit._unitSettings;
            }
            return false;
        }

        /// <summary>
        /// Computes an hash code
        /// </summary>
        /// <returns>An Integer value</returns>
        public override int GetHashCode()
        {
            // Hash code uses only the unit text, compared case-insensitively as in Equals, so
            // equal units always hash the same.
            return _units == null ? 0 : StringComparer.Create(CultureInfo.CurrentUICulture, true).GetHashCode(_units);
        }
    }
}
