/*
 * Keeps, for each instrument type, a map from the signal id the instrument reports to the variable
 * made for it, and serves as its own factory, formatter and converter. Each Add builds a
 * MercuryVariable through Create and stores it with Map. Find, ContainsKey, Keys and GetEnumerator
 * read the maps. Every access to the maps holds _lock, and the readers hand back copies, so
 * callers can enumerate them while other threads add. Format and the conversions use only the
 * variable passed in and take no lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.Common.PrismUtility;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonSignalsService
{
    /// <summary>
    /// The signals service: for each instrument type, the map from the signal id the instrument
    /// reports to the variable shown for it, and the factory, formatter and converter of those
    /// variables.
    /// </summary>
    public class SignalsService : SelfService<ISignalsService>, ISignalsService, IMercuryVariableFactory,
        IMercuryVariableFormatter, IMercuryVariableConverter
    {
        private readonly object _lock = new object();

        /// <summary>
        /// The inner map for an instrument type is created on that type's first Map call.
        /// </summary>
        private readonly Dictionary<MercuryInstrumentTypes, Dictionary<int, IMercuryVariable>> _signals =
            new Dictionary<MercuryInstrumentTypes, Dictionary<int, IMercuryVariable>>();

        /// <summary>
        /// These three properties return this object, so one instance fills every role.
        /// </summary>
        public IMercuryVariableFactory Factory => this;

        public IMercuryVariableFormatter Formatter => this;

        public IMercuryVariableConverter Converter => this;

        public void Add(MercuryInstrumentTypes instrumentType, int signalId, IVariablesHandler variablesHandler, Guid variableId,
                        string units = "", string description = "")
        {
            Map(instrumentType, signalId, Create(variablesHandler, variableId, units, description));
        }

        public void Add(MercuryInstrumentTypes instrumentType, int signalId, IVariablesHandler variablesHandler, Guid variableId,
                        string units, object metaData)
        {
            // The description is always empty here.
            Map(instrumentType, signalId, Create(variablesHandler, variableId, units, "", metaData));
        }

        public void Add(MercuryInstrumentTypes instrumentType, int signalId, IVariablesHandler variablesHandler, Guid variableId,
                        object metaData)
        {
            Map(instrumentType, signalId, Create(variablesHandler, variableId, "", "", metaData));
        }

        public IMercuryVariable Find(MercuryInstrumentTypes instrumentType, int signalId)
        {
            lock (_lock)
            {
                // Returns null both for an instrument type with no map and for an unknown signal
                // id.
                return _signals.TryGetValue(instrumentType, out var map) && map.TryGetValue(signalId, out var variable)
                    ? variable
                    : null;
            }
        }

        public bool ContainsKey(MercuryInstrumentTypes instrumentType, int signalId)
        {
            // Create always returns a new object, so a stored entry is never null and this matches
            // presence in the map.
            return Find(instrumentType, signalId) != null;
        }

        public ICollection<int> Keys(MercuryInstrumentTypes instrumentType)
        {
            lock (_lock)
            {
                // The copy is taken inside the lock, so later Adds do not change the returned
                // list.
                return _signals.TryGetValue(instrumentType, out var map) ? map.Keys.ToList() : new List<int>();
            }
        }

        public IEnumerable<KeyValuePair<int, IMercuryVariable>> GetEnumerator(MercuryInstrumentTypes instrumentType)
        {
            lock (_lock)
            {
                return _signals.TryGetValue(instrumentType, out var map) ? map.ToList() : new List<KeyValuePair<int, IMercuryVariable>>();
            }
        }

        public IMercuryVariable Create(IVariablesHandler variablesHandler, Guid variableId, string units = "", string description = "",
                                       object metaData = null)
        {
            // A null handler gives a variable with no display and no preferences.
            return new MercuryVariable(variablesHandler, variablesHandler?.GetVariable(variableId), units, description, metaData);
        }

        public string Format(IVariablePreferences preferences, IMercuryVariable variable, double value)
        {
            if (variable?.VariableDisplay == null)
            {
                // Without a display the raw value is written with nine significant digits in the
                // current culture, e.g. 1.23456789012 becomes 1.23456789.
                return value.ToString("G9", CultureInfo.CurrentCulture);
            }
            // User overrides come only from a MercuryVariable; other implementations format with
            // null overrides.
            return variable.VariableDisplay.Format(value, preferences, (variable as MercuryVariable)?.Overrides);
        }

        public ResultsValueStoredFlags FromDisplay(IMercuryVariable variable, ref double value)
        {
            return Convert(variable, ref value, false);
        }

        public ResultsValueStoredFlags FromDisplay(IMercuryVariable variable, ref float value)
        {
            // The float is widened to double, converted, and narrowed back, so precision beyond
            // float is lost. A NaN or infinite input comes back unchanged.
            double converted = value;
            ResultsValueStoredFlags flags = Convert(variable, ref converted, false);
            value = (float)converted;
            return flags;
        }

        public ResultsValueStoredFlags ToDisplay(IMercuryVariable variable, ref double value)
        {
            return Convert(variable, ref value, true);
        }

        /// <summary>
        /// Converts between the unit the instrument reports the signal in and the unit the results
        /// store it in; a signal without a unit of its own is reported in the stored unit. A value
        /// that is not a number is flagged out of range.
        /// </summary>
        private static ResultsValueStoredFlags Convert(IMercuryVariable variable, ref double value, bool toDisplay)
        {
            // NaN and infinite values are rejected before conversion and are not modified.
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return ResultsValueStoredFlags.OutOfRange;
            }
            // Without unit settings the value is left unchanged and still flagged OK. This happens
            // when no unit was given, when the given unit was not found, or when the variable is
            // not a MercuryVariable.
            if (variable is MercuryVariable mercuryVariable && mercuryVariable.UnitSettings != null)
            {
                IVariableDisplay display = mercuryVariable.VariableDisplay;
                ValueSettings units = mercuryVariable.UnitSettings;
                // The display cannot be null here, because UnitSettings is only set when a display
                // exists.
                value = toDisplay
                    ? display.ConvertToDisplay(value, units, mercuryVariable.Preferences)
                    : display.ConvertFromDisplay(value, units, mercuryVariable.Preferences);
            }
            return ResultsValueStoredFlags.OK;
        }

        /// <summary>
        /// Maps the signal id of the instrument type to the variable; a later Add of the same id
        /// replaces it.
        /// </summary>
        private void Map(MercuryInstrumentTypes instrumentType, int signalId, IMercuryVariable variable)
        {
            lock (_lock)
            {
                if (!_signals.TryGetValue(instrumentType, out var map))
                {
                    map = new Dictionary<int, IMercuryVariable>();
                    _signals.Add(instrumentType, map);
                }
                // The indexer overwrites any earlier variable for the same id.
                map[signalId] = variable;
            }
        }

        public override void Dispose()
        {
            lock (_lock)
            {
                // After disposal, Find returns null and Keys returns empty for every type.
                _signals.Clear();
            }
            base.Dispose();
        }

        /// <summary>
        /// A signal's variable: its display from the variables handler, the unit the instrument
        /// reports it in (the stored unit when none is given) and the unit the preferences show
        /// (the given unit when the variable has no such unit to convert from).
        /// </summary>
        private sealed class MercuryVariable : IMercuryVariable
        {
            private readonly IVariablesHandler _variablesHandler;
            private readonly string _units;

            public MercuryVariable(IVariablesHandler variablesHandler, IVariableDisplay variableDisplay, string units,
                                   string description, object metaData)
            {
                _variablesHandler = variablesHandler;
                VariableDisplay = variableDisplay;
                // Null units and descriptions become empty strings, so the Length checks below
                // work.
                _units = units ?? "";
                Description = description ?? "";
                MetaData = metaData;
                if (_units.Length != 0 && variableDisplay != null)
                {
                    // Takes the first available unit whose name matches exactly. If none matches,
                    // UnitSettings stays null and the value is passed through unconverted.
                    UnitSettings = FindUnit(u => u.Units == _units)?.UnitSettings;
                }
            }

            public IVariableDisplay VariableDisplay { get; }

            /// <summary>
            /// The given unit is shown unchanged when there is no display or no preferences, or
            /// when it was given but not found. For example, a given "degC" that is found among the
            /// units shows the preference unit instead, while one that is not found shows "degC".
            /// </summary>
            public string Units =>
                VariableDisplay == null || Preferences == null || (UnitSettings == null && _units.Length != 0)
                    ? _units
                    : VariableDisplay.GetCurrentUnits(Preferences, Overrides);

            /// <summary>
            /// With no given unit, this is the first available unit flagged as base, or empty when
            /// there is none.
            /// </summary>
            public string BaseUnits =>
                _units.Length != 0 || VariableDisplay == null
                    ? _units
                    : FindUnit(u => u.UnitSettings != null && u.UnitSettings.IsBaseUnits)?.Units ?? "";

            public string Description { get; }

            public object MetaData { get; }

            /// <summary>
            /// The settings of the unit given for the signal, or null when it takes the preferences'.
            /// </summary>
            public ValueSettings UnitSettings { get; }

            /// <summary>
            /// Read from the handler on each access, so later changes to its preferences and
            /// overrides take effect.
            /// </summary>
            public IVariablePreferences Preferences => _variablesHandler?.VariablePreferences;

            public VariableOverrideCollection Overrides => _variablesHandler?.UserOverrides;

            private AlternativeUnit FindUnit(Func<AlternativeUnit, bool> match)
            {
                return VariableDisplay.GetAvailableUnits(CultureInfo.CurrentCulture, AvailableUnitsTypes.All).FirstOrDefault(match);
            }

            public override string ToString()
            {
                // A non-empty description wins; otherwise the name comes from the preferences.
                // With no description and no display, the result is empty.
                if (Description.Length != 0 || VariableDisplay == null || Preferences == null)
                {
                    return Description;
                }
                return VariableDisplay.GetCurrentName(Preferences);
            }
        }
    }
}
