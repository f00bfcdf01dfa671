namespace CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// In AutoPilot or other python based we would like to present some environment settings for instance, 
    /// Start Mode, and also allow them to be persisted once the customer has changed them. 
    /// These are always strings and are separated by a category.
    /// </summary>
    public static class AutoPilotEnvironmentSettingHelper
    {
        /// <summary>
        /// Create a dictionary of persistent keys to display text, by selecting those settings by category
        /// </summary>
        /// <param name="category">Category to filter by</param>
        /// <param name="settings">collection of settings to filter</param>
        /// <param name="settingsDisplayText">Returned dictionary</param>
        /// <returns>True if the dictionary is created</returns>
        public static bool TryCreateEnvironmentSettingList(string category, IReadOnlyCollection<AutoPilotEnvironmentSetting> settings, out IReadOnlyDictionary<string, string> settingsDisplayText)
        {
            // The aggregate seed is null so that a category with no matching settings leaves the
            // result null and the method returns false; a non-empty match always yields a
            // dictionary.
            settingsDisplayText = settings.Where(s => s.Category == category)
                .Aggregate((Dictionary<string, string>)null, (dict, s) =>
                {
                    // The dictionary is created lazily on the first matching setting, which is
                    // what keeps the empty case distinguishable from an empty dictionary.
                    if (dict == null)
                    {
                        dict = new Dictionary<string, string>();
                    }

                    // Keys must be unique within a category; a duplicate throws rather than
                    // silently overwriting the earlier display text.
                    if (dict.ContainsKey(s.Key))
                    {
                        // The code at fault here isn't dependent on input data, so this is a genuine fault and should be validated in a test
                        throw new ArgumentException("AutoPilot settings contain duplicate key " + s.Key + " in category " + s.Category);
                    }

                    dict[s.Key] = s.DisplayText;
                    return dict;
                });
            // False only when no setting in the collection has the requested category.
            return settingsDisplayText != null;
        }

        /// <summary>
        /// Find a setting by its key and category.
        /// </summary>
        /// <param name="category">Category to filter by</param>
        /// <param name="key">Key to filter by</param>
        /// <param name="settings">Collection of settings</param>
        /// <param name="settingValue">The value of the setting, or null if no value is found</param>
        /// <returns>True if the key is found.</returns>
        public static bool TryGetEnvironmentSetting(string category, string key, IReadOnlyCollection<AutoPilotEnvironmentSetting> settings, out string settingValue)
        {
            // The setting is a struct, so FirstOrDefault returns a default value with a null
            // Getter when nothing matches, instead of throwing; that null drives the false return
            // below.
            var getter = settings.Where(s => s.Category == category && s.Key == key).FirstOrDefault().Getter;
            settingValue = getter?.Invoke();
            // The constructor rejects a null getter, so a null here means no setting matched the
            // category and key.
            return getter != null;
        }
    }

    /// <summary>
    /// Describes a setting which the user can change, this could be the start mode, or it could be a 
    /// compiletime define.
    /// </summary>
    public struct AutoPilotEnvironmentSetting
    {
        /// <summary>
        /// The category is the group for this entry. 
        /// </summary>
        public string Category { get; }

        /// <summary>
        /// The key is a persistence key for use inside the persistence mechanism.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// The display tex is the display name of this entry.
        /// </summary>
        public string DisplayText { get; }
        
        /// <summary>
        /// This is a delegate that can be called to read the setting.
        /// </summary>
        public Func<string> Getter { get; }

        /// <summary>
        /// Constructs the value type.
        /// </summary>
        /// <param name="category">The category is the group for this entry.</param>
        /// <param name="key">The key is a persistence key for use inside the persistence mechanism.</param>
        /// <param name="displayText">The display tex is the display name of this entry.</param>
        /// <param name="getter">This is a delegate that can be called to read the setting.</param>
        public AutoPilotEnvironmentSetting(string category, string key, string displayText, Func<string> getter)
        {
            // Each argument is checked for null before the whitespace checks below, so null and
            // blank values raise different exception types.
            this.Category = category ?? throw new ArgumentNullException(nameof(category));
            this.Key = key ?? throw new ArgumentNullException(nameof(key));
            this.DisplayText = displayText ?? throw new ArgumentNullException(nameof(displayText));
            this.Getter = getter ?? throw new ArgumentNullException(nameof(getter));
            // Category and key must carry visible text because they are used for grouping and
            // lookup; display text is only required to be non-null.
            if (string.IsNullOrWhiteSpace(this.Category))
            {
                throw new ArgumentException("Category must not be empty or whitespace.");
            }

            if (string.IsNullOrWhiteSpace(this.Key))
            {
                throw new ArgumentException("Key must not be empty or whitespace.");
            }
        }
    }
}
