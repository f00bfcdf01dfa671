using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using CalroVex.CommonComponents.Variables.Interfaces;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Pairs a display variable with preferences and at most one override. It produces the label
    /// text, the sort key and the ordering used for lists and curve labels.
    /// </summary>
    public class VariableWrapper : IComparable
    {
        #region Properties

        /// <summary>
        /// The key is resolved once and shared by all instances.
        /// </summary>
        private static readonly int StyleKey = VariablePreferences.GetKey("style");
        private readonly IVariableDisplay _variable;
        private readonly VariableOverrideCollection _variableOverrides;
        private IVariablePreferences _preferences;
        private Font _font;

        private string _nameFormatWithSymbol;
        private string _nameFormatWithoutSymbol;

        #region Constructors

        protected VariableWrapper()
        {
        }

        /// <summary>
        /// IncludeUnits keeps its default of true with this constructor.
        /// </summary>
        public VariableWrapper(IVariableDisplay variable, IVariablePreferences preferences,
            VariableOverride variableOverride)
        {
            CheckParameter.ForNull(variable, "The variable must not be null");
            CheckParameter.ForNull(preferences, "The preferences must not be null (need to be set in the graph control)");

            _variable = variable;
            _preferences = preferences;
            // A single override is put into its own collection. With no override the field stays
            // null, and null is what the variable receives.
            _variableOverrides = variableOverride != null ? new VariableOverrideCollection(variableOverride) : null;
        }

        public VariableWrapper(IVariableDisplay variable, IVariablePreferences preferences,
            VariableOverride variableOverride, bool includeUnits)
        {
            CheckParameter.ForNull(variable, "The variable must not be null");
            CheckParameter.ForNull(preferences, "The preferences must not be null (need to be set in the graph control)");

            _variable = variable;
            _preferences = preferences;
            _variableOverrides = variableOverride != null ? new VariableOverrideCollection(variableOverride) : null;
            IncludeUnits = includeUnits;
        }

        /// <summary>
        /// A null font gives plain text; any other font turns the name into rich text.
        /// </summary>
        public VariableWrapper(IVariableDisplay variable, IVariablePreferences preferences,
            VariableOverride variableOverride, bool includeUnits, Font font)
        {
            CheckParameter.ForNull(variable, "The variable must not be null");
            CheckParameter.ForNull(preferences, "The preferences must not be null (need to be set in the graph control)");

            _variable = variable;
            _preferences = preferences;
            _variableOverrides = variableOverride != null ? new VariableOverrideCollection(variableOverride) : null;
            IncludeUnits = includeUnits;
            _font = font;
        }

        #endregion

        #region Public Properties

        public IVariableDisplay Variable => _variable;

        public IVariablePreferences Preferences => _preferences;

        public VariableOverrideCollection VariableOverrides => _variableOverrides;

        /// <summary>
        ///     Gets or sets whether units should be included.
        /// </summary>
        /// <value><c>true</c> if include units; otherwise, <c>false</c>.</value>
        public bool IncludeUnits { get; set; } = true;

        public Font Font
        {
            get => _font;
            set => _font = value;
        }

        // For curve labels with subscript, superscript and symbols.
        /// <summary>
        /// Gets or sets the format of name to be shown when there is a Symbol in the variable.
        /// </summary>
        public string NameFormatWithSymbol
        {
            get => _nameFormatWithSymbol;
            set => _nameFormatWithSymbol = value;
        }
        
        /// <summary>
        /// Gets or sets the format of name to be shown when there is no Symbol in the variable.
        /// </summary>
        public string NameFormatWithoutSymbol
        {
            get => _nameFormatWithoutSymbol;
            set => _nameFormatWithoutSymbol = value;
        }

        /// <summary>
        /// Gets the name of the variable when style not include symbol.
        /// </summary>
        public string VariableNameNoSymbol
        {
            // Always includes units and never produces rich text, whatever IncludeUnits and Font
            // say. The fields are swapped while ToString runs and restored in the finally block
            // even if it throws. Other calls on this instance during that time see the swapped
            // values.
            get
            {
                Font tempFont = Font;
                bool tempShowUnits = IncludeUnits;
                IVariablePreferences tempPref = Preferences;
                
                // We need to ignore the symbol, so we temporarily use cloned preferences with the text style
                try
                {
                    Font = null;
                    IncludeUnits = true;
                    // Setting "style" on the shared preferences would change every label that uses
                    // them, which is why a copy is used.
                    _preferences = new VariablePreferences(Preferences);
                    _preferences["style"] = "text";
                    return ToString();
                }
                finally
                {
                    Font = tempFont;
                    IncludeUnits = tempShowUnits;
                    _preferences = tempPref;
                }
            }
        }


        /// <summary>
        /// Used to get the variable name for sorting purposes.
        /// </summary>
        public string CurrentNameForSorting
        {
            get
            {
                // Public constructors reject null preferences; this check covers instances made
                // with the protected constructor.
                if (Preferences != null)
                {
                    string style = Preferences.Find(StyleKey);
                    // With a text style, the displayed name also serves as the sort key. Any other
                    // style uses the variable's own sorting name.
                    if (style.StartsWith("text", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return _variable.GetCurrentName(Preferences, null, _variableOverrides);
                    }
                }
                return _variable.GetCurrentNameForSorting(_variableOverrides);
            }
        }

        #endregion Public Properties


        #endregion

        #region Overrides

        #region Core Function

        public override string ToString()
        {
            // NameFormatWithoutSymbol is used only when NameFormatWithSymbol is also set and the
            // underlying Variable has an empty symbolic name. On its own it never takes effect.
            string nameFormat = _nameFormatWithSymbol;
            if (_nameFormatWithSymbol != null && _nameFormatWithoutSymbol != null)
            {
                // One level of VariableWithOverride is unwrapped to reach the Variable. For any
                // other display type the symbol cannot be checked, and the with-symbol format is
                // kept.
                Variable variable = _variable as Variable;
                if (variable == null)
                {
                    VariableWithOverride varOverride = _variable as VariableWithOverride;
                    if (varOverride != null)
                    {
                        variable = varOverride.Variable as Variable;
                    }
                }

                // Check Symbol. If there is no symbol, use _nameFormatWithoutSymbol
                if (variable != null)
                {
                    string symbol = variable.SymbolicName;
                    if (string.IsNullOrEmpty(symbol))
                    {
                        nameFormat = _nameFormatWithoutSymbol;
                    }
                }
            }

            // For a list variable, only the first two members found in VariablesManager are shown.
            // They are joined by the culture's list separator and a space, e.g. "Speed (km/h),
            // Torque (Nm)" under en-US. Unknown ids are skipped, and with fewer than two found the
            // list variable is formatted as a single name below.
            if (_variable.IsVariableList)
            {
                List<string> itemStrings = new List<string>();
                List<Guid> ids = _variable.GetVariableIds();
                foreach (Guid id in ids)
                {
                    Variable var = VariablesManager.Instance.FindVariable(id);
                    if (var != null)
                        itemStrings.Add(FormatNameAndUnits(nameFormat, var));
                }

                if (itemStrings.Count > 1)
                {
                    StringBuilder sb = new StringBuilder(itemStrings[0]);
                    sb.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    sb.Append(" ");
                    sb.Append(itemStrings[1]);
                    return sb.ToString();
                }
            }

            return FormatNameAndUnits(nameFormat, _variable);
        }

        /// <summary>
        /// Convert name with format string and units into formated string.
        /// </summary>
        private string FormatNameAndUnits(string nameFormat, IVariableDisplay variable)
        {
            // Rich text conversion applies only to the name; the units are appended afterwards as
            // plain text.
            string name = variable.GetCurrentName(_preferences, nameFormat, _variableOverrides);

            // Convert string into rich text form (for label with format string)
            if (_font != null)
            {
                name = VariablesRichTextHelper.ExpandVariableTextToRichText(name, _font);
            }

            if (!IncludeUnits)
                return name;

            string units = variable.GetCurrentUnits(_preferences, _variableOverrides);

            // Empty units give the bare name rather than "Name ()".
            if (units.Length > 0)
                return string.Format(CultureInfo.CurrentCulture, "{0} ({1})", name, units);
            return name;
        }


        /// <summary>
        /// Null sorts before any wrapper, and a non-wrapper argument throws ArgumentException.
        /// Names compare case-insensitively in the current culture. A null or empty name sorts
        /// after any non-empty name, and two null or empty names compare equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            VariableWrapper otherWrapper = obj as VariableWrapper;
            if (otherWrapper != null)
            {
                string thisName = CurrentNameForSorting;
                string otherName = otherWrapper.CurrentNameForSorting;
                if (!string.IsNullOrEmpty(thisName))
                {
                    if (string.IsNullOrEmpty(otherName))
                        return -1;
                    return string.Compare(thisName, otherName, true,
                        CultureInfo.CurrentCulture);
                }
                return string.IsNullOrEmpty(otherName) ? 0 : 1;
            }
            throw new ArgumentException("Argument must be a VariableWrapper");
        }

        #endregion

        #region Operators

        /// <summary>
        /// Compares the two for Equality.
        /// </summary>
        public static bool operator ==(VariableWrapper left, VariableWrapper right)
        {
            // The object casts keep these null checks from calling this operator again.
            return ((object)left == null)
                ? ((object)right == null)
                : left.Equals(right);
        }


        /// <summary>
        /// Returns whether the left hand value is not EQUAL to the right hand value.
        /// </summary>
        public static bool operator !=(VariableWrapper left, VariableWrapper right)
        {
            return ((object)left == null)
                ? ((object)right != null)
                : !left.Equals(right);
        }


        /// <summary>
        /// Returns whether left hand value is less than right hand value
        /// </summary>
        public static bool operator <(VariableWrapper left, VariableWrapper right)
        {
            // Uses the overloaded == above, which handles null without recursing. Null is less
            // than any non-null wrapper.
            if (left == null)
            {
                return right != null;
            }

            // if right is null then the result is false, we can't be less than null
            if (right == null)
            {
                return false;
            }

            string leftVal = left.CurrentNameForSorting;
            string rightVal = right.CurrentNameForSorting;
            // This comparison is ordinal and case-sensitive, unlike CompareTo. "apple" against
            // "Banana" is greater here ('a' is 97, 'B' is 66) but less under CompareTo, so sorting
            // and these operators can disagree.
            return string.Compare(leftVal, rightVal, StringComparison.Ordinal) < 0;
        }


        /// <summary>
        /// Returns whether left hand value is greater than right hand value
        /// </summary>
        public static bool operator >(VariableWrapper left, VariableWrapper right)
        {
            // null is never greater than anything
            if (left == null)
            {
                return false;
            }

            // a non-null value is greater than null
            if (right == null)
            {
                return true;
            }

            string leftVal = left.CurrentNameForSorting;
            string rightVal = right.CurrentNameForSorting;
            return string.Compare(leftVal, rightVal, StringComparison.Ordinal) > 0;
        }


        /// <summary>
        /// Returns whether two VariableWrapper objects are equal
        /// </summary>
        public override bool Equals(object obj)
        {
            // Two wrappers are equal when the variable Id matches, the preferences are the same
            // instance and the override collections compare equal. IncludeUnits, Font and the name
            // formats are not compared.
            VariableWrapper otherWrapper = obj as VariableWrapper;
            if (otherWrapper != null)
            {
                return (otherWrapper.Variable.Id == this.Variable.Id &&
                        (otherWrapper.Preferences == this.Preferences) &&
                        otherWrapper.VariableOverrides == this.VariableOverrides);
            }

            return false;
        }

        public override int GetHashCode() =>
            _variable != null ? _variable.Id.GetHashCode() : 0;

        #endregion

        #endregion
    }
}
