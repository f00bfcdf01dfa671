namespace CalroVex.CommonComponents.Variables
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Used when notifying that a preference has been changed.
    /// </summary>
    public class VariablePreferenceEventArgs : EventArgs
    {
        /// <summary>
        /// Default ctor the says all (User) variable preferences have been changed.
        /// </summary>
        public VariablePreferenceEventArgs()
        {
            // Marks a bulk change. A key of -1 and empty strings say that no single preference is
            // named.
            AllPreferencesReplaced = true;
            PreferenceName = string.Empty;
            this.PreferenceKey = -1;
            PreferenceValue = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariablePreferenceEventArgs"/> class.
        /// </summary>
        /// <param name="preferenceName">Name of the preference.</param>
        /// <param name="preferenceKey">the preference key.</param>
        /// <param name="preferenceValue">The preference value.</param>
        public VariablePreferenceEventArgs(string preferenceName, int preferenceKey, string preferenceValue)
        {
            // AllPreferencesReplaced stays false here. The values are stored unchecked, so null
            // names or values pass straight through.
            PreferenceName = preferenceName;
            PreferenceKey = preferenceKey;
            this.PreferenceValue = preferenceValue;
        }

        /// <summary>
        /// Gets the name of the preference.
        /// </summary>
        /// <value>The name of the preference.</value>
        public string PreferenceName 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets the preference value.
        /// </summary>
        /// <value>The preference value.</value>
        public string PreferenceValue 
        { 
            get;
            private set; 
        }

        /// <summary>
        /// Gets the preference key.
        /// </summary>
        /// <value>The preference key.</value>
        public int PreferenceKey 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Gets a value indicating whether [all preferences replaced].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [all preferences replaced]; otherwise, <c>false</c>.
        /// </value>
        public bool AllPreferencesReplaced
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        [Localizable(false)]
        public override string ToString()
        {
            // The key and AllPreferencesReplaced are not included.
            return "Preference name=" + PreferenceName + ",Value=" + this.PreferenceValue;
        }
    }
}
