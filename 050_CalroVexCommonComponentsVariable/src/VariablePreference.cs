/*
 * Models one named choice: a key name, a display name and a description, plus an ordered list of
 * allowed values. Each value has a name and a description, kept at the same position in two
 * parallel lists. One value is marked selected by index, and SelectedValue and ToString read the
 * name or description at that index. Lookups by name ignore case, and CopyFrom replaces every
 * field with copies taken from another instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.Variables
{
    [Editor(typeof(VariablePreferenceTypeEditor), typeof(UITypeEditor))]
    public class VariablePreference : IDeepCopyableFrom
    {
        /// <summary>
        /// Parallel to _valueDescriptions: AddValue appends to both, so position i in each list
        /// describes the same value.
        /// </summary>
        private List<string> _valueNames = new List<string>();
        private List<string> _valueDescriptions = new List<string>();
        /// <summary>
        /// Starts at 0 even when there are no values, so SelectedValue and ToString throw until at
        /// least one value has been added.
        /// </summary>
        private int _selectedIndex = 0;

        public VariablePreference()
        {
        }

        public VariablePreference(string keyName, string displayName, string description)
        {
            PreferenceKeyName = keyName;
            PreferenceDisplayName = displayName;
            Description = description;
        }

        public string PreferenceKeyName
        {
            get;
            set;
        }

        public string PreferenceDisplayName
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public int ValueCount
        {
            get
            {
                return _valueNames.Count;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            // Accepts any int, but SelectedValue and ToString index the lists with it, so it must
            // lie between 0 and ValueCount - 1 whenever they are read.
            set
            {
                _selectedIndex = value;
            }
        }

        public string SelectedValue
        {
            get
            {
                return _valueNames[_selectedIndex];
            }
        }

        public void AddValue(string valueName, string valueDescription)
        {
            _valueNames.Add(valueName);
            _valueDescriptions.Add(valueDescription);
        }

        public string GetValueName(int index)
        {
            return _valueNames[index];
        }

        public string GetValueDescription(int index)
        {
            return _valueDescriptions[index];
        }

        /// <summary>
        /// Returns the position of the first name equal to selection, ignoring case under the
        /// current culture, or -1 if none matches; for values "Hz" and "kHz", "HZ" gives 0.
        /// </summary>
        public int GetSelectedIndex(string selection)
        {
            int selectedIndex = -1;

            for (int i = 0; i < _valueNames.Count; ++i)
            {
                if (String.Compare(selection, _valueNames[i], /*ignoreCase=*/true, CultureInfo.CurrentCulture) == 0)
                {
                    selectedIndex = i;
                    break;
                }
            }

            return selectedIndex;
        }

        public bool IsValidValueName(string valueName)
        {
            bool result = false;            // guilty until proven innocent:
            if (string.IsNullOrEmpty(valueName) == false)
            {
                // Stored names may hold uppercase, so case is ignored, as in GetSelectedIndex.
                string lowerValName = valueName.ToLower(CultureInfo.InvariantCulture);
                result = _valueNames.Exists(n => String.Compare(lowerValName, n, true, CultureInfo.InvariantCulture) == 0);
            }
            return result;
        }

        /// <summary>
        /// Returns the description of the selected value, not its name.
        /// </summary>
        public override string ToString()
        {
            return _valueDescriptions[_selectedIndex];
        }


        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            VariablePreference p = o as VariablePreference;
            CheckParameter.ForAsFailure(p);

            if (p != null)
            {
                this.PreferenceKeyName = p.PreferenceKeyName;
                this.PreferenceDisplayName = p.PreferenceDisplayName;
                this.Description = p.Description;
                // Building fresh lists means later AddValue calls on either instance leave the
                // other unchanged.
                this._valueNames = new List<String>();
                this._valueNames.AddRange(p._valueNames);
                this._valueDescriptions = new List<String>();
                this._valueDescriptions.AddRange(p._valueDescriptions);
                this.SelectedIndex = p.SelectedIndex;
            }
        }
    }
}
