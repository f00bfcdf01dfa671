using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Globalization;

namespace CalroVex.CommonComponents.Variables
{
    using General;

    /// <summary>
    /// Used to edit variable preferences
    /// </summary>
    [Editor(typeof(VariablePreferenceTypeEditor), typeof(UITypeEditor))]
    public class VariablePreference : IDeepCopyableFrom
    {
        #region Private Members

        #region Private Data Members
        /// <summary>
        /// Index into both value lists. It is not range-checked, so SelectedValue and ToString
        /// throw ArgumentOutOfRangeException while it lies outside 0..ValueCount-1, including the
        /// default 0 when no values exist.
        /// </summary>
        private int _selectedIndex;

        /// <summary>
        /// Parallel lists: entry j of each describes the same value. AddValue is the only method
        /// that adds, and it keeps both lists the same length.
        /// </summary>
        private List<string> _valueNames = new List<string>();
        private List<string> _valueDescriptions = new List<string>();
        #endregion
        #endregion

        #region .Ctor(s)
        /// <summary>
        /// Not interested in clone. As it stands we can work with shared property description. If we need to have unique instance
        /// per property description we would have to have a way to deep serialize/deserialize the property.
        /// </summary>
        public VariablePreference()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="VariablePreference"/> class.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="displayName">Display name.</param>
        /// <param name="description">The description.</param>
        public VariablePreference(string keyName, string displayName, string description)
        {
            PreferenceKeyName = keyName;
            PreferenceDisplayName = displayName;
            Description = description;
        }
        #endregion // .Ctor(s)
 
        #region Public Properties
        /// <summary>
        /// Gets or sets the name of the description.
        /// </summary>
        /// <value>The name of the description.</value>
        public string PreferenceKeyName { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string PreferenceDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets the Value Count.
        /// </summary>
        /// <value>Count of Values.</value>
        public int ValueCount
        {
            get
            {
                return _valueNames.Count;
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected preference.
        /// </summary>
        /// <value>The index of the selected preference.</value>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
            }
        }

        /// <summary>
        /// Gets the selected value.
        /// </summary>
        /// <value>The selected value.</value>
        public string SelectedValue
        {
            get
            {
                return _valueNames[_selectedIndex];
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the value to the lists.
        /// </summary>
        /// <param name="valueName">Name of the value.</param>
        /// <param name="valueDescription">The value description.</param>
        public void AddValue(string valueName, string valueDescription)
        {
            _valueNames.Add(valueName);
            _valueDescriptions.Add(valueDescription);
        }

        /// <summary>
        /// Gets the name of the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public string GetValueName(int index)
        {
            return _valueNames[index];
        }

        /// <summary>
        /// Gets the value description.
        /// </summary>
        /// <param name="index">The index.</param>
        public string GetValueDescription(int index)
        {
            return _valueDescriptions[index];
        }

        /// <summary>
        /// Gets the selected index.
        /// </summary>
        /// <param name="selection">The selection.</param>
        public int GetSelectedIndex(string selection)
        {
            // -1 means no name matched. Case is ignored under the current culture, and the first
            // match wins.
            int selected = -1;

            for (int j = 0; j < _valueNames.Count; j++)
            {
                if (string.Compare(selection, _valueNames[j], true, CultureInfo.CurrentCulture) == 0)
                {
                    selected = j;
                    break;
                }
            }

            return selected;
        }

        /// <summary>
        /// Determines whether [is valid value name] [the specified value name].
        /// </summary>
        /// <param name="valueName">Name of the value.</param>
        /// <returns>
        /// 	<c>true</c> if [is valid value name] [the specified value name]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValidValueName(string valueName)
        {
            // Null and empty names are never valid.
            if (string.IsNullOrEmpty(valueName))
            {
                return false;
            }

            //Converts the value to lower case using the invariant culture.
            string lower = valueName.ToLower(CultureInfo.InvariantCulture);
            return _valueNames.Exists(n => string.Compare(lower, n, true, CultureInfo.InvariantCulture) == 0);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Shows the description, not the name, of the selected value.
            return _valueDescriptions[_selectedIndex];
        }

        #endregion // Public Methods

        #region IDeepCopyableFrom Members

        /// <summary>
        /// Copies the properties of <paramref name="o"/> to this instance without altering any other instance that may be sharing the values of this class
        /// </summary>
        /// <param name="o">The object to copy from.</param>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            VariablePreference source = o as VariablePreference;
            CheckParameter.ForAsFailure(source, null);
            if (source != null)
            {
                this.PreferenceKeyName = source.PreferenceKeyName;
                this.PreferenceDisplayName = source.PreferenceDisplayName;
                this.Description = source.Description;

                // New lists are made so this instance and the source never share storage, and
                // later AddValue calls on one do not show in the other.
                this._valueNames = new List<string>();
                this._valueNames.AddRange(source._valueNames);

                this._valueDescriptions = new List<string>();
                this._valueDescriptions.AddRange(source._valueDescriptions);

                // Copied last, once the lists it indexes are in place.
                this.SelectedIndex = source.SelectedIndex;
            }
        }
        #endregion
    }
}
