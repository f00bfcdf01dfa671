using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// The units a value is held in: the index of the preferenced unit (packed four bits a
    /// converter) and the multiplier (milli, kilo...) applied to each part of the unit. An index of
    /// -1 means no unit was found. BaseUnitSettings stands for the base units, whose factors are
    /// already applied.
    /// </summary>
    public class ValueSettings : IEquatable<ValueSettings>
    {
        /// <summary>
        /// Settings of a value held in base units.
        /// </summary>
        public static readonly ValueSettings BaseUnitSettings = new ValueSettings(0, null, true);

        private readonly int _unitsIndex;
        private readonly bool _isBaseUnits;
        private MultiplierType[] _multiplierTypes;

        /// <summary>
        /// Settings for the preferenced unit, with no multipliers.
        /// </summary>
        public ValueSettings(int unitsIndex)
            : this(unitsIndex, null, false)
        {
        }

        /// <summary>
        /// Settings for the preferenced unit, with a multiplier for each part of the unit.
        /// </summary>
        public ValueSettings(int unitsIndex, MultiplierType[] multiplierTypes)
            : this(unitsIndex, multiplierTypes, false)
        {
        }

        private ValueSettings(int unitsIndex, MultiplierType[] multiplierTypes, bool isBaseUnits)
        {
            _unitsIndex = unitsIndex;
            _multiplierTypes = multiplierTypes ?? Array.Empty<MultiplierType>();
            _isBaseUnits = isBaseUnits;
        }

        /// <summary>
        /// Index of the preferenced unit; -1 when undefined.
        /// </summary>
        public int UnitsIndex
        {
            get { return _unitsIndex; }
        }

        /// <summary>
        /// True for the base unit settings.
        /// </summary>
        public bool IsBaseUnits
        {
            get { return _isBaseUnits; }
        }

        /// <summary>
        /// True when no unit was found.
        /// </summary>
        public bool IsUndefined
        {
            get { return _unitsIndex == -1; }
        }

        /// <summary>
        /// The multiplier of each part of the unit.
        /// </summary>
        public MultiplierType[] MultiplierTypes
        {
            get { return _multiplierTypes; }
        }

        /// <summary>
        /// The number of unit parts that carry a multiplier. Setting it keeps the multipliers
        /// already set that still fit, and gives new parts None.
        /// </summary>
        public int MultiplierCount
        {
            get { return _multiplierTypes.Length; }
            set
            {
                MultiplierType[] multiplierTypes = new MultiplierType[value];
                Array.Copy(_multiplierTypes, multiplierTypes, Math.Min(value, _multiplierTypes.Length));
                _multiplierTypes = multiplierTypes;
            }
        }

        /// <summary>
        /// Sets the multiplier of one part of the unit, growing the list when the index is past its
        /// end.
        /// </summary>
        public void SetMultiplier(int index, MultiplierType multiplierType)
        {
            if (index >= _multiplierTypes.Length)
            {
                MultiplierCount = index + 1;
            }

            _multiplierTypes[index] = multiplierType;
        }

        public bool Equals(ValueSettings other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (_unitsIndex != other._unitsIndex || _isBaseUnits != other._isBaseUnits ||
                _multiplierTypes.Length != other._multiplierTypes.Length)
            {
                return false;
            }

            for (int i = 0; i < _multiplierTypes.Length; i++)
            {
                if (_multiplierTypes[i] != other._multiplierTypes[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ValueSettings);
        }

        public override int GetHashCode()
        {
            int hash = (_unitsIndex * 397) ^ _isBaseUnits.GetHashCode();
            foreach (MultiplierType multiplierType in _multiplierTypes)
            {
                hash = (hash * 31) ^ (int)multiplierType;
            }

            return hash;
        }

        public static bool operator ==(ValueSettings left, ValueSettings right)
        {
            return left is null ? right is null : left.Equals(right);
        }

        public static bool operator !=(ValueSettings left, ValueSettings right)
        {
            return !(left == right);
        }
    }
}
