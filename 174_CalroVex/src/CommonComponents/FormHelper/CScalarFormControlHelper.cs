using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.FormHelper.Properties;

namespace CalroVex.CommonComponents.FormHelper
{
    /// <summary>
    /// The controls of a form that are in error, by name; raises ControlsInErrorChanged when a
    /// control goes into or out of error.
    /// </summary>
    public class ControlsInErrorCollection
    {
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();

        public event EventHandler ControlsInErrorChanged;

        public bool HasControlsInError
        {
            get { return _errors.Count > 0; }
        }

        /// <summary>
        /// Records the control's error, or clears it when the error is null or empty.
        /// </summary>
        public void SetError(string controlName, string error)
        {
            bool changed;
            if (string.IsNullOrEmpty(error))
            {
                changed = _errors.Remove(controlName);
            }
            else
            {
                string oldError;
                changed = !_errors.TryGetValue(controlName, out oldError) || oldError != error;
                _errors[controlName] = error;
            }

            if (changed)
            {
                EventHandler handler = ControlsInErrorChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public void Clear()
        {
            if (_errors.Count > 0)
            {
                _errors.Clear();
                EventHandler handler = ControlsInErrorChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Common part of the helpers that link the controls of a form to the scalars of a scalar
    /// pool. A control is linked by its name, "Link_&lt;scalar name&gt;_&lt;part&gt;": part E is the
    /// scalar's value, to show and edit; U the units the value is shown in; V and P the value,
    /// shown only; a number n a choice that stands for the value n; N on a list the index of the
    /// item chosen, which is the value; D (or N, L) the scalar's description, filled in when the
    /// control has no text. Numbers are shown in the display units of the scalar's
    /// variable and checked against the limits before they are stored.
    /// </summary>
    public abstract class CScalarFormControlHelper : IDisposable
    {
        public const string LinkPrefix = "Link_";
        public const string ValuePart = "E";
        public const string UnitsPart = "U";

        private bool _disposed;

        protected CScalarFormControlHelper(ScalarPool scalars, IVariablesHandler variablesHandler, IVariablePreferences preferences,
            List<ILimitsPool> limits, IScalarsEditable scalarsEditable, int viewType)
        {
            Scalars = scalars;
            VariablesHandler = variablesHandler;
            Preferences = preferences;
            Limits = limits;
            ScalarsEditable = scalarsEditable;
            ViewType = viewType;
            IsEnabled = true;
            ControlsInError = new ControlsInErrorCollection();

            if (Scalars != null)
            {
                Scalars.Events.OnChanged += OnScalarsChanged;
            }
        }

        public ScalarPool Scalars { get; private set; }

        public IVariablesHandler VariablesHandler { get; private set; }

        public IVariablePreferences Preferences { get; private set; }

        /// <summary>
        /// The limits values are checked against.
        /// </summary>
        public List<ILimitsPool> Limits { get; set; }

        /// <summary>
        /// When set, only the scalars in this list are checked against the limits.
        /// </summary>
        public List<Guid> LimitsIdsToHandle { get; set; }

        public IScalarsEditable ScalarsEditable { get; private set; }

        /// <summary>
        /// The view type passed to IScalarsEditable.IsScalarEditable.
        /// </summary>
        public int ViewType { get; private set; }

        /// <summary>
        /// When false, every linked control is disabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        public ControlsInErrorCollection ControlsInError { get; private set; }

        public bool HasControlsInError
        {
            get { return ControlsInError.HasControlsInError; }
        }

        /// <summary>
        /// Whether the control name links the control to a scalar.
        /// </summary>
        public static bool ControlIsLinked(string controlName)
        {
            string scalarName, part;
            return ParseLinkName(controlName, out scalarName, out part);
        }

        /// <summary>
        /// Splits "Link_&lt;scalar name&gt;_&lt;part&gt;" into the scalar name and the part.
        /// </summary>
        public static bool ParseLinkName(string controlName, out string scalarName, out string part)
        {
            scalarName = null;
            part = null;
            if (string.IsNullOrEmpty(controlName) || !controlName.StartsWith(LinkPrefix, StringComparison.Ordinal))
            {
                return false;
            }

            int partSeparator = controlName.LastIndexOf('_');
            if (partSeparator <= LinkPrefix.Length - 1 || partSeparator == controlName.Length - 1)
            {
                return false;
            }

            scalarName = controlName.Substring(LinkPrefix.Length, partSeparator - LinkPrefix.Length);
            part = controlName.Substring(partSeparator + 1);
            return scalarName.Length > 0;
        }

        /// <summary>
        /// Checks a value against the limits of the scalar's range. Returns null when the value is
        /// allowed, else a text giving the allowed range; adjustedValue is the value brought
        /// within the limits, or NaN.
        /// </summary>
        public static string CheckValueInRange(double value, Scalar scalar, IVariableDisplay variable, IVariablePreferences preferences,
            List<ILimitsPool> limits, string messageFormat, out double adjustedValue)
        {
            return LimitsPool.CheckValueInRange(value, scalar, variable, preferences, limits,
                messageFormat ?? Resources.ScalarFormHelperEnterValueInRange, out adjustedValue);
        }

        public Scalar GetScalar(Guid scalarId)
        {
            Scalar scalar;
            return (Scalars != null && Scalars.TryGetScalar(scalarId, out scalar)) ? scalar : null;
        }

        /// <summary>
        /// The scalar a linked control name stands for, or null with the reason in error.
        /// </summary>
        protected Scalar FindLinkedScalar(string scalarName, out string error)
        {
            error = null;
            if (!ScalarManager2.Instance.Contains(scalarName))
            {
                error = Message(Resources.WinFormScalarFormControlHelper_InitializeControl_Unknown, scalarName);
                return null;
            }

            Scalar scalar = GetScalar(ScalarManager2.Instance.Lookup(scalarName));
            if (scalar == null)
            {
                error = Message(Resources.ControlScalarNotFoundMessage, scalarName);
            }
            return scalar;
        }

        /// <summary>
        /// Whether the scalar may be edited on this form.
        /// </summary>
        protected bool IsScalarEditable(Scalar scalar)
        {
            return IsEnabled && scalar.Editable &&
                   (ScalarsEditable == null || ScalarsEditable.IsScalarEditable(scalar.Id, ViewType));
        }

        protected IVariableDisplay GetVariable(Scalar scalar)
        {
            return (scalar.HasVariable && VariablesHandler != null) ? VariablesHandler.GetVariable(scalar.VariableId) : null;
        }

        protected static bool IsNumeric(Scalar scalar)
        {
            switch (scalar.StorageType)
            {
                case ValueStorageType.String:
                case ValueStorageType.Bool:
                case ValueStorageType.DateTime:
                case ValueStorageType.Guid:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The scalar's description: the name of its variable, or else the scalar's name.
        /// </summary>
        protected string GetDescription(Scalar scalar)
        {
            IVariableDisplay variable = GetVariable(scalar);
            if (variable != null && !string.IsNullOrEmpty(variable.Name))
            {
                return variable.Name;
            }
            ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(scalar.Id);
            return (definition != null) ? definition.Name : string.Empty;
        }

        /// <summary>
        /// The units the scalar's value is shown in; empty when it has no variable.
        /// </summary>
        protected string GetUnits(Scalar scalar)
        {
            IVariableDisplay variable = GetVariable(scalar);
            return (variable != null) ? variable.GetCurrentUnits(Preferences, null) : string.Empty;
        }

        /// <summary>
        /// The scalar's value as shown: a number in display units, or the value's text.
        /// </summary>
        protected string FormatValue(Scalar scalar)
        {
            switch (scalar.StorageType)
            {
                case ValueStorageType.String:
                    return scalar.GetString();
                case ValueStorageType.Bool:
                    return scalar.GetBool() ? Resources.YesValue ?? bool.TrueString : Resources.NoValue ?? bool.FalseString;
                case ValueStorageType.DateTime:
                    return scalar.GetDateTime().ToString(CultureInfo.CurrentCulture);
                case ValueStorageType.Guid:
                    return scalar.GetGuid().ToString();
            }

            double value = scalar.GetDouble();
            IVariableDisplay variable = GetVariable(scalar);
            return (variable != null)
                ? variable.Format(value, Preferences, null)
                : value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Stores text typed for the scalar: a number (in display units) checked against the
        /// limits, or the text itself. Returns null when stored, else the reason it was not.
        /// </summary>
        protected string StoreText(Scalar scalar, string text)
        {
            switch (scalar.StorageType)
            {
                case ValueStorageType.String:
                    scalar.SetValue(text ?? string.Empty);
                    return null;
                case ValueStorageType.Guid:
                    Guid guid;
                    if (!Guid.TryParse(text, out guid))
                    {
                        return Message(Resources.ControlInvalidNumber, text);
                    }
                    scalar.SetValue(guid);
                    return null;
                case ValueStorageType.DateTime:
                    DateTime dateTime;
                    if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
                    {
                        return Message(Resources.ControlInvalidNumber, text);
                    }
                    scalar.SetValue(dateTime);
                    return null;
                case ValueStorageType.Bool:
                    bool flag;
                    if (!bool.TryParse(text, out flag))
                    {
                        flag = string.Equals(text, Resources.YesValue, StringComparison.CurrentCultureIgnoreCase);
                    }
                    scalar.SetValue(flag);
                    return null;
            }

            double displayValue;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out displayValue))
            {
                return Message(Resources.ControlMustBeNumericMessage, text);
            }
            IVariableDisplay variable = GetVariable(scalar);
            double value = (variable != null) ? variable.ConvertFromDisplay(displayValue, Preferences, null) : displayValue;
            return StoreNumber(scalar, variable, value);
        }

        /// <summary>
        /// Stores a number (in base units) after checking it against the limits. Returns null
        /// when stored, else the allowed range.
        /// </summary>
        protected string StoreNumber(Scalar scalar, IVariableDisplay variable, double value)
        {
            if (LimitsIdsToHandle == null || LimitsIdsToHandle.Contains(scalar.Id))
            {
                double adjustedValue;
                string reason = CheckValueInRange(value, scalar, variable, Preferences, Limits, null, out adjustedValue);
                if (reason != null)
                {
                    return reason;
                }
                if (!double.IsNaN(adjustedValue))
                {
                    value = adjustedValue;
                }
            }

            scalar.SetNumericValue(value);
            return null;
        }

        protected static string Message(string format, params object[] args)
        {
            if (format == null)
            {
                return string.Join(" ", Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.CurrentCulture)));
            }
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Brings the controls of the changed scalars up to date.
        /// </summary>
        protected abstract void OnScalarsChanged(IList<Guid> changedScalarIds);

        private void OnScalarsChanged(object sender, MultipleEventArgs e)
        {
            var changed = new List<Guid>();
            for (int i = 0; i < e.Count; i++)
            {
                ScalarChangedEventArgs scalarEvent = e[i] as ScalarChangedEventArgs;
                if (scalarEvent != null && !changed.Contains(scalarEvent.ScalarId))
                {
                    changed.Add(scalarEvent.ScalarId);
                }
            }
            if (changed.Count > 0)
            {
                OnScalarsChanged(changed);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing && Scalars != null)
            {
                Scalars.Events.OnChanged -= OnScalarsChanged;
            }
            _disposed = true;
        }
    }
}
