/*
 * Wraps one variable object and stacks up to three override layers (system, user and local) on top
 * of it. The object must also serve as the settings, parser and relationship source. Each layer
 * setter detaches the old layer's change handler, rebuilds the combined collection in local, user,
 * system order, attaches the new handler and raises VariableChanged. Many display, settings and
 * parse calls forward to the wrapped object but pass the combined collection in place of the
 * caller's argument, so callers get the layered result whatever they supply. Changes in the
 * wrapped variable or in any layer come out as this object's VariableChanged event until Dispose
 * removes the handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using CalroVex.CommonComponents.Variables.Interfaces;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Implements each listed interface by forwarding to one wrapped object. The wrapper can
    /// therefore be passed wherever the plain variable is expected, with the override layers
    /// applied on top.
    /// </summary>
    public class VariableWithOverride : IVariableDisplay, IVariableSettings, IVariableWithOverride, IVariableParse,
        IDisposable, IVariable, IVariableRelationships, ICloneable, IVariableParseWithOverrides, IVariableDefine
    {
        #region Properties

        /// <summary>
        /// All six interface fields refer to the same wrapped object, each typed as one interface,
        /// so calls need no cast where they are used. The copy constructor copies the source's
        /// references, so those fields also point at a single shared object.
        /// </summary>
        private readonly IVariable _variable;
        private readonly IVariableDisplay _variableDisplay;
        private readonly IVariableSettings _variableSettings;
        private readonly IVariableParse _variableParse;
        private readonly IVariableParseWithOverrides _variableParseOverride;
        private readonly IVariableRelationships _variableRelationships;
        /// <summary>
        /// The three override layers, any of which may be null. Assign them only through their
        /// properties, so that the change handlers stay attached and _overrides stays in step.
        /// </summary>
        private VariableOverride _systemOverride;
        private VariableOverride _userOverride;
        private VariableOverride _localOverride;
        /// <summary>
        /// Combined view of the non-null layers. UpdateOverrides replaces it with a new collection
        /// after every layer change, so a reference taken earlier by a caller goes stale.
        /// </summary>
        private VariableOverrideCollection _overrides;

        /// <summary>
        /// Guards Dispose so the handlers are removed only once.
        /// </summary>
        private bool _alreadyDisposed;

        /// <summary>
        /// Copy constructor used by Clone. The copy shares the source's wrapped variable and its
        /// system and user layer instances, so edits to those sets are seen by both objects. Only
        /// the local layer is copied.
        /// </summary>
        public VariableWithOverride(VariableWithOverride source)
        {
            CheckParameter.ForNull(source, nameof(source));

            _variable = source._variable;
            _variableDisplay = source._variableDisplay;
            _variableSettings = source._variableSettings;
            _variableParse = source._variableParse;
            _variableParseOverride = source._variableParseOverride;
            _variableRelationships = source._variableRelationships;

            // Subscribing here means changes in the shared wrapped variable are re-raised from
            // this copy too. The field assignments above must come before the property setters
            // below, because those setters read Id through _variableDisplay.
            _variableDisplay.VariableChanged += VariableVariableChanged;

            // Going through the setters attaches this copy's own SettingChanged handlers. The
            // VariableChanged event they raise reaches no listener yet, because nothing outside
            // can subscribe before construction ends.
            SystemOverride = source._systemOverride;
            UserOverride = source._userOverride;

            //clone because the source's local override could still be changed by its owner
            if (source._localOverride != null)
                LocalOverride = new VariableOverride(source._localOverride);

            // This call builds _overrides even when the setters above skipped their body because
            // the value did not change. Without it, _overrides could stay null and
            // AnyOverridesDefined would fail in its foreach.
            UpdateOverrides();
        }

        #endregion

        #region Constructors

        #region Code

        /// <summary>
        /// Wraps a variable with no layers. _overrides ends up as an empty collection, and
        /// AnyOverridesDefined returns false.
        /// </summary>
        public VariableWithOverride(Variable variable) : this(variable, null, null, null)
        {
        }

        /// <summary>
        /// Sets the system and user layers and leaves the local layer empty.
        /// </summary>
        public VariableWithOverride(Variable variable, VariableOverride systemOverride, VariableOverride userOverride) :
            this(variable, systemOverride, userOverride, null)
        {
        }

        /// <summary>
        /// Main constructor. The object is accepted as IVariableDisplay but must also implement
        /// IVariable, IVariableSettings, IVariableParse, IVariableParseWithOverrides and
        /// IVariableRelationships. Each cast result goes to CheckParameter.ForAsFailure before any
        /// field is set or any handler is attached.
        /// </summary>
        public VariableWithOverride(IVariableDisplay variable, VariableOverride systemOverride,
            VariableOverride userOverride, VariableOverride localOverride)
        {
            CheckParameter.ForNull(variable, null);
            CheckParameter.ForAsFailure(variable as IVariable, null);
            CheckParameter.ForAsFailure(variable as IVariableSettings, null);
            CheckParameter.ForAsFailure(variable as IVariableParse, null);
            CheckParameter.ForAsFailure(variable as IVariableParseWithOverrides, null);
            CheckParameter.ForAsFailure(variable as IVariableRelationships, null);

            _variable = variable as IVariable;
            _variableDisplay = variable;
            _variableSettings = variable as IVariableSettings;
            _variableParse = variable as IVariableParse;
            _variableParseOverride = variable as IVariableParseWithOverrides;
            _variableRelationships = variable as IVariableRelationships;

            // Relays the wrapped variable's own changes through OnVariableChanged, so listeners
            // see this wrapper as the sender. From here on, the wrapped variable's event holds a
            // reference to this wrapper until Dispose detaches it.
            variable.VariableChanged += VariableVariableChanged;

            // These setters read Id for their event arguments, so the display field must already
            // be set. The local layer is stored as given here, not copied as in the copy
            // constructor.
            SystemOverride = systemOverride;
            UserOverride = userOverride;
            LocalOverride = localOverride;

            UpdateOverrides();
        }

        #endregion

        #endregion

        #region Overrides

        #region RegularOverrides

        /// <summary>
        ///     The system overrides
        /// </summary>
        public VariableOverride SystemOverride
        {
            get => _systemOverride;
            // The steps run in a fixed order. First the old layer's handler is detached so its
            // later edits stop raising events here, then the new layer is stored. Next _overrides
            // is rebuilt so listeners woken below already see it, then the new handler is attached
            // and VariableChanged is raised with the System tag. Assigning a value equal to the
            // current one does nothing and raises no event.
            set
            {
                if (_systemOverride != value)
                {
                    //remove the old ones
                    if (_systemOverride != null)
                    {
                        _systemOverride.SettingChanged -= SystemOverrideSettingChanged;
                    }

                    _systemOverride = value;

                    UpdateOverrides();

                    //attach the events
                    if (_systemOverride != null)
                    {
                        _systemOverride.SettingChanged += SystemOverrideSettingChanged;
                    }

                    OnVariableChanged(new VariableEventArgs(Id, VariableOverrideType.System));
                }
            }
        }

        /// <summary>
        ///     The user overrides
        /// </summary>
        public VariableOverride UserOverride
        {
            get => _userOverride;
            set
            {
                // Same steps as SystemOverride, with the User tag.
                if (_userOverride != value)
                {
                    //remove the old ones
                    if (_userOverride != null)
                    {
                        _userOverride.SettingChanged -= UserOverrideSettingChanged;
                    }

                    _userOverride = value;

                    UpdateOverrides();

                    //attach the events
                    if (_userOverride != null)
                    {
                        _userOverride.SettingChanged += UserOverrideSettingChanged;
                    }

                    OnVariableChanged(new VariableEventArgs(Id, VariableOverrideType.User));
                }
            }
        }

        /// <summary>
        ///     The local cycle overrides
        /// </summary>
        public VariableOverride LocalOverride
        {
            get => _localOverride;
            set
            {
                // Same steps as SystemOverride, with the Local tag. This layer is placed first in
                // _overrides.
                if (_localOverride != value)
                {
                    //remove the old ones
                    if (_localOverride != null)
                    {
                        _localOverride.SettingChanged -= LocalOverrideSettingChanged;
                    }

                    _localOverride = value;

                    UpdateOverrides();

                    //attach the events
                    if (_localOverride != null)
                    {
                        _localOverride.SettingChanged += LocalOverrideSettingChanged;
                    }

                    OnVariableChanged(new VariableEventArgs(Id, VariableOverrideType.Local));
                }
            }
        }

        /// <summary>
        ///     Find out if any overrides have been defined for this variable
        /// </summary>
        public bool AnyOverridesDefined
        {
            // Returns true as soon as any layer in the combined collection holds at least one
            // setting. Example: local null, user set with 0 settings and system set with 2
            // settings gives true. A layer object that exists but is empty does not count.
            get
            {
                var result = false;
                foreach (var o in _overrides)
                {
                    if (o.Count > 0)
                    {
                        result = true;
                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        ///     Get the current list of overrides.
        /// </summary>
        public VariableOverrideCollection Overrides => _overrides;

        /// <summary>
        /// Edits made inside a layer, rather than replacing it, arrive here and are re-raised as
        /// VariableChanged with the System tag. This handler does not rebuild _overrides.
        /// </summary>
        private void SystemOverrideSettingChanged(object sender, EventArgs e)
        {
            OnVariableChanged(new VariableEventArgs(Id, VariableOverrideType.System));
        }

        private void UserOverrideSettingChanged(object sender, EventArgs e)
        {
            OnVariableChanged(new VariableEventArgs(Id, VariableOverrideType.User));
        }

        private void LocalOverrideSettingChanged(object sender, EventArgs e)
        {
            OnVariableChanged(new VariableEventArgs(Id, VariableOverrideType.Local));
        }

        /// <summary>
        /// Builds a fresh collection on every call instead of editing the old one. Layers are added
        /// from highest to lowest priority, local then user then system, and null layers are
        /// skipped. Example: with only a system layer set, the collection holds one entry.
        /// </summary>
        private void UpdateOverrides()
        {
            _overrides = new VariableOverrideCollection();

            //local override - but order from highest to lowest
            if (_localOverride != null)
            {
                _overrides.AddOverride(_localOverride, AllowDuplicateIds.Yes);
            }

            if (_userOverride != null)
            {
                _overrides.AddOverride(_userOverride, AllowDuplicateIds.Yes);
            }

            if (_systemOverride != null)
            {
                _overrides.AddOverride(_systemOverride, AllowDuplicateIds.Yes);
            }
        }

        /// <summary>
        /// Returns the stored layer itself, which may be null. Any type other than System, User or
        /// Local throws ArgumentOutOfRangeException.
        /// </summary>
        public VariableOverride GetOverride(VariableOverrideType overrideType)
        {
            if (overrideType != VariableOverrideType.System &&
                overrideType != VariableOverrideType.User &&
                overrideType != VariableOverrideType.Local)
            {
                throw new ArgumentOutOfRangeException(nameof(overrideType),
                    string.Format(VariablesResources.VariableFailure, "Invalid override type."));
            }

            // System gives the system layer and User gives the user layer. The only remaining
            // valid value, Local, gives the local layer.
            return overrideType == VariableOverrideType.System
                ? _systemOverride
                : (overrideType == VariableOverrideType.User ? _userOverride : _localOverride);
        }

        /// <summary>
        /// Routes to the matching property setter, so the handler swap, the rebuild of _overrides
        /// and the change event all happen just as with direct assignment. Passing null removes
        /// that layer.
        /// </summary>
        public void SetOverride(VariableOverrideType overrideType, VariableOverride variableOverride)
        {
            if (overrideType != VariableOverrideType.System &&
                overrideType != VariableOverrideType.User &&
                overrideType != VariableOverrideType.Local)
            {
                throw new ArgumentOutOfRangeException(nameof(overrideType),
                    string.Format(VariablesResources.VariableFailure, "Invalid override type."));
            }

            if (overrideType == VariableOverrideType.System)
            {
                SystemOverride = variableOverride;
            }
            else if (overrideType == VariableOverrideType.User)
            {
                UserOverride = variableOverride;
            }
            else
            {
                LocalOverride = variableOverride;
            }
        }

        /// <summary>
        /// Removes one setting from one layer. If the chosen layer is already null, nothing
        /// happens.
        /// </summary>
        public void ClearOverride(VariableOverrideType overrideType, OverrideSetting setting)
        {
            if (overrideType != VariableOverrideType.System &&
                overrideType != VariableOverrideType.User &&
                overrideType != VariableOverrideType.Local)
            {
                throw new ArgumentOutOfRangeException(nameof(overrideType),
                    string.Format(VariablesResources.VariableFailure, "Invalid override type."));
            }

            if (overrideType == VariableOverrideType.System)
            {
                if (SystemOverride != null)
                {
                    SystemOverride.RemoveSetting(setting);
                    // Count is checked after the removal. A layer left with no settings is set to
                    // null through its property, which detaches its handler, rebuilds _overrides
                    // and raises VariableChanged. Example: a user layer holding one setting,
                    // cleared of that setting, ends with UserOverride null and GetOverride(User)
                    // returning null.
                    if (SystemOverride.Count == 0)
                    {
                        SystemOverride = null;
                    }
                }
            }
            else if (overrideType == VariableOverrideType.User)
            {
                if (UserOverride != null)
                {
                    UserOverride.RemoveSetting(setting);
                    if (UserOverride.Count == 0)
                    {
                        UserOverride = null;
                    }
                }
            }
            else if (LocalOverride != null)
            {
                LocalOverride.RemoveSetting(setting);
                if (LocalOverride.Count == 0)
                {
                    LocalOverride = null;
                }
            }
        }

        #endregion

        #endregion

        #region Convenience routines

        /// <summary>
        /// Passes the wrapped variable's event arguments on unchanged, but with this wrapper as the
        /// sender.
        /// </summary>
        private void VariableVariableChanged(object sender, VariableEventArgs e)
        {
            OnVariableChanged(e);
        }

        /// <summary>
        /// Builds the name from the wrapped variable with null preferences, format and overrides,
        /// so the override layers do not affect this text.
        /// </summary>
        public override string ToString()
        {
            return _variableDisplay.GetCurrentName(null, null, null);
        }

        #endregion

        #region IVariable

        public event EventHandler<VariableEventArgs> VariableChanged;

        private void OnVariableChanged(VariableEventArgs args)
        {
            // Uses a null-conditional invoke, so nothing happens when there are no subscribers, as
            // is always the case during construction.
            VariableChanged?.Invoke(this, args);
        }

        #endregion

        #region IVariableDisplay

        #region Properties

        public bool HasConverter => _variableDisplay.HasConverter;

        /// <summary>
        /// The identity is the wrapped variable's, so a wrapper and its clone report the same Id.
        /// </summary>
        public Guid Id => _variableDisplay.Id;

        #endregion

        #region Function calls - passed off to actual object

        /// <summary>
        /// The caller's override collection is ignored here, and the combined _overrides is passed
        /// instead.
        /// </summary>
        public string GetCurrentName(IVariablePreferences preferences, string format,
            VariableOverrideCollection variableOverrides)
        {
            return _variableDisplay.GetCurrentName(preferences, format, _overrides);
        }

        public string GetCurrentNameForSorting(VariableOverrideCollection variableOverride)
        {
            return _variableDisplay.GetCurrentNameForSorting(_overrides);
        }

        public string GetCurrentUnits(IVariablePreferences preferences, VariableOverrideCollection variableOverride)
        {
            return _variableDisplay.GetCurrentUnits(preferences, _overrides);
        }

        /// <summary>
        /// Takes no overrides, so the export units come from the wrapped variable and the
        /// preferences alone.
        /// </summary>
        public (string tag, string unit)
            GetCurrentUnitsForStronglyTypedDataExport(IVariablePreferences preferences)
        {
            return _variableDisplay.GetCurrentUnitsForStronglyTypedDataExport(preferences);
        }

        /// <summary>
        /// Convert the given value into the display unit and return it as a formatted string. If remove trailing
        /// zeros is set, they will be dropped from the string.
        /// </summary>
        /// <param name="value">the value to convert for display</param>
        /// <param name="preferences">the source with which to access formatting information</param>
        /// <param name="variableOverride">optional container with overridden settings</param>
        /// <param name="removeTrailingZeroes">if true, remove all the trailing zeros after the decimal point</param>
        /// <param name="width">if not zero, this indicates the width of the resulting string</param>
        /// <param name="useInvariantCulture">if true, use the InvariantCulture instead of the current culture</param>
        /// <returns>A string respresenting the passed in value in the requested format</returns>
        public string Format(double value, IVariablePreferences preferences, VariableOverrideCollection variableOverride,
            bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false)
        {
            // Converts and formats using the combined layers, whatever is passed as
            // variableOverride.
            return _variableDisplay.Format(value, preferences, _overrides, removeTrailingZeroes, width,
                useInvariantCulture);
        }

        public string Format(double value, IVariablePreferences preferences, VariableOverrideCollection variableOverride,
            DoubleFormatter.DoubleFormat format, int precision, bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false)
        {
            return _variableDisplay.Format(value, preferences, _overrides, format, precision, removeTrailingZeroes,
                width, useInvariantCulture);
        }

        /// <summary>
        /// Unlike the overload below it, this overload passes the caller's variableOverrides
        /// through, so the wrapper's own layers apply only if the caller supplies them.
        /// </summary>
        public string FormatWithoutConvert(double value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverrides, DoubleFormatter.DoubleFormat format, int precision,
            bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false)
        {
            return _variableDisplay.FormatWithoutConvert(value, preferences, variableOverrides, format, precision,
                removeTrailingZeroes, width, useInvariantCulture);
        }

        public string FormatFullPrecision(double value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverride, bool removeTrailingZeroes = false, int width = 0,
            bool useInvariantCulture = false)
        {
            return _variableDisplay.FormatFullPrecision(value, preferences, _overrides, removeTrailingZeroes, width,
                useInvariantCulture);
        }

        public string FormatWithoutConvert(double value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverride, bool removeTrailingZeroes = false, int width = 0,
            bool useInvariantCulture = false)
        {
            return _variableDisplay.FormatWithoutConvert(value, preferences, _overrides, removeTrailingZeroes, width,
                useInvariantCulture);
        }

        /// <summary>
        /// Convert the given value from the internal unit into the display unit.
        /// Returns a double (a straight conversion - no formatting utilized).
        /// </summary>
        /// <param name="value">the value to convert to the given value</param>
        /// <param name="preferences">The source of the units to convert the value to</param>
        /// <param name="variableOverride">optional container with overridden settings</param>
        /// <returns>the converted value</returns>
        public double ConvertToDisplay(double value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverride)
        {
            return _variableDisplay.ConvertToDisplay(value, preferences, _overrides);
        }

        /// <summary>
        /// Overloads that take explicit displayUnits involve no override collection, so the given
        /// units alone decide the conversion.
        /// </summary>
        public double ConvertToDisplay(double value, ValueSettings displayUnits, IVariablePreferences preferences)
        {
            return _variableDisplay.ConvertToDisplay(value, displayUnits, preferences);
        }

        public void ConvertToDisplay(double[] values, int count, IVariablePreferences preferences,
            VariableOverrideCollection variableOverride)
        {
            _variableDisplay.ConvertToDisplay(values, count, preferences, _overrides);
        }

        /// <summary>
        /// The given value is converted from the DisplayUnits into the internal units and returned. 
        /// </summary>
        /// <param name="value">the value to convert</param>
        /// <param name="preferences">the preferences to use for the conversion</param>
        /// <param name="variableOverride">optional container with overridden settings</param>
        /// <returns>the converted value</returns>
        public double ConvertFromDisplay(double value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverride)
        {
            return _variableDisplay.ConvertFromDisplay(value, preferences, _overrides);
        }

        public double ConvertFromDisplay(double value, ValueSettings displayUnits, IVariablePreferences preferences)
        {
            return _variableDisplay.ConvertFromDisplay(value, displayUnits, preferences);
        }

        public void ConvertFromDisplay(double[] values, int count, IVariablePreferences preferences,
            VariableOverrideCollection variableOverride)
        {
            _variableDisplay.ConvertFromDisplay(values, count, preferences, _overrides);
        }

        public void ConvertFromDisplay(double[] values, int count, ValueSettings displayUnits,
            IVariablePreferences preferences)
        {
            _variableDisplay.ConvertFromDisplay(values, count, displayUnits, preferences);
        }

        /// <summary>
        /// The list of available units depends only on culture and unit kind; the layers play no
        /// part.
        /// </summary>
        public ReadOnlyCollection<AlternativeUnit> GetAvailableUnits(CultureInfo cultureInfo,
            AvailableUnitsTypes whichUnits)
        {
            return _variableDisplay.GetAvailableUnits(cultureInfo, whichUnits);
        }

        public bool IsSwitchText => _variableDisplay.IsSwitchText;

        public bool IsVariableList => _variableDisplay.IsVariableList;

        public object MinRange => _variableDisplay.MinRange;

        public object MaxRange => _variableDisplay.MaxRange;

        public string[] GetSwitchText(IVariablePreferences preferences, VariableOverrideCollection variableOverrides)
        {
            return _variableDisplay.GetSwitchText(preferences, _overrides);
        }

        public List<Guid> GetVariableIds()
        {
            return _variableDisplay.GetVariableIds();
        }

        #endregion

        #endregion

        #region IVariableDisplayDefine

        /// <summary>
        /// These setters write through to the shared wrapped variable, so a rename shows in every
        /// wrapper and clone around that variable.
        /// </summary>
        public string Name
        {
            get => _variableDisplay.Name;
            set => _variableDisplay.Name = value;
        }

        public string SymbolicName
        {
            get => _variableDisplay.SymbolicName;
            set => _variableDisplay.SymbolicName = value;
        }

        public string ShortName
        {
            get => _variableDisplay.ShortName;
            set => _variableDisplay.ShortName = value;
        }

        public string GetEnglishName()
        {
            return _variableDisplay.GetEnglishName();
        }

        public string[] GetEnglishSwitchText()
        {
            return _variableDisplay.GetEnglishSwitchText();
        }

        public string GetSwitchText(int value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverrides)
        {
            return _variableDisplay.GetSwitchText(value, preferences, _overrides);
        }

        #endregion

        #region IVariableSettings

        public FormatType FormatType
        {
            get => _variableSettings.FormatType;
            set => _variableSettings.FormatType = value;
        }

        /// <summary>
        /// Output style, precision and multipliers are all resolved against the combined layers,
        /// not against the overridesToUse argument.
        /// </summary>
        public DoubleFormatter.DoubleFormat GetOutputStyle(IVariablePreferences preferences,
            VariableOverrideCollection overridesToUse)
        {
            return _variableSettings.GetOutputStyle(preferences, _overrides);
        }

        public int GetPrecision(IVariablePreferences preferences, VariableOverrideCollection overridesToUse)
        {
            return _variableSettings.GetPrecision(preferences, _overrides);
        }

        public MultiplierType[] GetMultiplier(IVariablePreferences preferences, VariableOverrideCollection overridesToUse)
        {
            return _variableSettings.GetMultiplier(preferences, _overrides);
        }

        public IVariablePreferences GetCurrentUnitAttribute(IVariablePreferences preferences)
        {
            return _variableSettings.GetCurrentUnitAttribute(preferences);
        }

        public bool AllowMultipliers => _variableSettings.AllowMultipliers;

        /// <summary>
        /// Passes the caller's variableOverrides unchanged rather than _overrides, so the units
        /// index reflects only what the caller supplies.
        /// </summary>
        public int GetUnitsIndex(IVariablePreferences preferences, VariableOverrideCollection variableOverrides)
        {
            return _variableSettings.GetUnitsIndex(preferences, variableOverrides);
        }

        public bool ConverterAddsOffset => _variableSettings.ConverterAddsOffset;

        #endregion

        #region IDisposable

        /// <summary>
        /// Standard dispose pattern: the public call does the cleanup and tells the runtime that no
        /// finalization is needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With isDisposing false, only the flag is set. With true, every handler this wrapper
        /// attached is removed, so the wrapped variable and any shared layers stop holding
        /// references to it.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            // A second Dispose returns here, so the handlers are not removed twice.
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                _variableDisplay.VariableChanged -= VariableVariableChanged;
                //kill the overrides
                if (_systemOverride != null)
                {
                    _systemOverride.SettingChanged -= SystemOverrideSettingChanged;
                }

                if (_userOverride != null)
                {
                    _userOverride.SettingChanged -= UserOverrideSettingChanged;
                }

                if (_localOverride != null)
                {
                    _localOverride.SettingChanged -= LocalOverrideSettingChanged;
                }
            }

            // Set on both paths, so any later Dispose call does nothing.
            _alreadyDisposed = true;
        }

        #endregion

        #region IVariableParse

        #region Overridden calls

        /// <summary>
        /// These overloads take a single VariableOverride but do not use it. They parse with the
        /// combined layers through the IVariableParseWithOverrides view.
        /// </summary>
        public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
            out double result, out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, _overrides, out result, out errorCode);
        }

        public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
            ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, _overrides, returnValueUnits, out result,
                out errorCode);
        }

        public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
            out ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, _overrides, out returnValueUnits, out result,
                out errorCode);
        }

        public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
            IFormatProvider provider, out double result, out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, _overrides, provider, out result, out errorCode);
        }

        public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
            ValueSettings returnValueUnits, IFormatProvider provider, out double result,
            out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, _overrides, returnValueUnits, provider, out result,
                out errorCode);
        }

        public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
            IFormatProvider provider, out ValueSettings returnValueUnits, out double result,
            out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, _overrides, provider, out returnValueUnits,
                out result, out errorCode);
        }

        /// <summary>
        /// Looks up units from text through the plain parse interface, with no overrides.
        /// </summary>
        public ValueSettings GetUnitsSettings(string unitsString)
        {
            return _variableParse.GetUnitsSettings(unitsString);
        }

        #endregion

        #region Implemented calls

        /// <summary>
        /// These overloads pass the caller's collection straight through, so the wrapper's own
        /// layers take part only if the caller passes them in.
        /// </summary>
        public bool TryParse(string value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverrides, out double result, out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, variableOverrides, out result, out errorCode);
        }

        public bool TryParse(string value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverrides, ValueSettings returnValueUnits, out double result,
            out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, variableOverrides, returnValueUnits, out result,
                out errorCode);
        }

        public bool TryParse(string value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverrides, out ValueSettings returnValueUnits, out double result,
            out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, variableOverrides, out returnValueUnits, out result, out errorCode);
        }

        public bool TryParse(string value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverrides, IFormatProvider provider, out double result,
            out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, variableOverrides, provider, out result,
                out errorCode);
        }

        public bool TryParse(string value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverrides,
            ValueSettings returnValueUnits, IFormatProvider provider, out double result,
            out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, variableOverrides, returnValueUnits, provider,
                out result, out errorCode);
        }

        public bool TryParse(string value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverrides, IFormatProvider provider, out ValueSettings returnValueUnits,
            out double result, out NumberParseErrorCode errorCode)
        {
            return _variableParseOverride.TryParse(value, preferences, variableOverrides, provider, out returnValueUnits,
                out result, out errorCode);
        }
        #endregion

        #endregion

        #region IVariable

        #region Properties

        /// <summary>
        /// Explicit IVariable implementation that returns the same value as the public Id.
        /// </summary>
        Guid IVariable.Id => _variableDisplay.Id;

        public string TypeId => _variable.TypeId;

        public string Description => _variable.Description;

        public VariableType Type => _variable.Type;

        /// <summary>
        /// Exposes the wrapped object through its IVariable view, giving callers the unwrapped
        /// variable.
        /// </summary>
        public IVariable Variable => _variable;

        #endregion

        /// <summary>
        /// These flag setters change the shared wrapped variable, which affects every wrapper
        /// around it.
        /// </summary>
        public bool IsGlobal
        {
            get => _variable.IsGlobal;
            set => _variable.IsGlobal = value;
        }

        public bool IsCalculated
        {
            get => _variable.IsCalculated;
            set => _variable.IsCalculated = value;
        }

        public bool IsModified
        {
            get => _variable.IsModified;
            set => _variable.IsModified = value;
        }

        public bool EngineeringModeOnly
        {
            get => _variable.EngineeringModeOnly;
            set => _variable.EngineeringModeOnly = value;
        }

        public UnitType UnitType => _variable.UnitType;

        #endregion

        #region IVariableRelationships

        /// <summary>
        /// Relationship queries take no overrides and are forwarded unchanged.
        /// </summary>
        public bool HasRelationship(Guid relationshipType)
        {
            return _variableRelationships.HasRelationship(relationshipType);
        }

        public bool HasAnyRelationship => _variableRelationships.HasAnyRelationship;

        public int GetVariableRelationshipIndex(Guid relationshipType)
        {
            return _variableRelationships.GetVariableRelationshipIndex(relationshipType);
        }

        public List<Guid> GetRelatedVariables()
        {
            return _variableRelationships.GetRelatedVariables();
        }

        public List<Guid> GetRelatedVariables(Guid relationshipType)
        {
            return _variableRelationships.GetRelatedVariables(relationshipType);
        }

        public int RelationshipCount => _variableRelationships.RelationshipCount;

        public Guid GetRelationshipType(int index)
        {
            return _variableRelationships.GetRelationshipType(index);
        }

        public string GetRelationshipSubType(Guid relationshipType)
        {
            return _variableRelationships.GetRelationshipSubType(relationshipType);
        }

        /// <summary>
        /// Acts only when the wrapped object also implements IVariableDefine. Otherwise the call
        /// returns with no effect and no error.
        /// </summary>
        public void SetVariableIds(List<Guid> variableIds)
        {
            (_variable as IVariableDefine)?.SetVariableIds(variableIds);
        }
        #endregion

        #region ICloneable

        /// <summary>
        /// Returns a wrapper that shares the wrapped variable and the system and user layers, and
        /// has its own copy of the local layer. Its VariableChanged starts with no subscribers.
        /// </summary>
        public object Clone()
        {
            return new VariableWithOverride(this);
        }

        #endregion
    }
}
