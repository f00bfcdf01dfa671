using System;
using System.ComponentModel;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Event argument class for preference change events.
    /// </summary>
    public class VariablePreferenceEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor indicating that all preferences were replaced.
        /// </summary>
        public VariablePreferenceEventArgs()
        {
            // Marks a bulk change, so there is no single preference; the name, key and value below
            // are placeholders that handlers should not read.
            AllPreferencesReplaced = true;
            PreferenceName = string.Empty;
            // Minus one never names a defined key, since GetKey only hands out indexes from zero
            // upward.
            PreferenceKey = -1;
            PreferenceValue = string.Empty;
        }

        /// <summary>
        /// Constructor to create args with the given information.
        /// </summary>
        /// <param name="preferenceName">Preference name Name.</param>
        /// <param name="preferenceKey">Key.</param>
        /// <param name="preferenceValue">Value.</param>
        public VariablePreferenceEventArgs(string preferenceName, int preferenceKey, string preferenceValue)
        {
            // AllPreferencesReplaced keeps its default of false here, which tells handlers to read
            // the name, key and value instead.
            PreferenceName = preferenceName;
            PreferenceKey = preferenceKey;
            PreferenceValue = preferenceValue;
        }

        /// <summary>
        /// Gets name of the Preference that changed.
        /// </summary>
        public string PreferenceName { get; private set; }

        /// <summary>
        /// Gets value of the Preference that changed.
        /// </summary>
        public string PreferenceValue { get; private set; }

        /// <summary>
        /// Gets key of the Preference that changed.
        /// </summary>
        public int PreferenceKey { get; private set; }

        /// <summary>
        /// Gets a value indicating whether all preferences changed.
        /// </summary>
        public bool AllPreferencesReplaced { get; private set; }

        /// <summary>
        /// Gets the description string for the VariablePreferenceEventArgs.
        /// </summary>
        /// <returns>The Preference name, values, and keys as a single string.</returns>
        [Localizable(false)]
        public override string ToString()
        {
            // The key is left out, so two args with equal name and value print the same text.
            return "Preference name=" + PreferenceName + ",Value=" + PreferenceValue;
        }
    }
}
