using System.Collections.Generic;

namespace CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings
{
    /// <summary>
    /// Gives read access to environment settings grouped by category. Both members follow the Try
    /// pattern: they return false instead of throwing for an unknown category.
    /// </summary>
    public interface IHasAutoPilotEnvironmentSettings
    {
        /// <summary>
        /// Enumerate the environment settings in the given category.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="settingsDisplayText">A dictionary of setting keys to display text</param>
        /// <returns></returns>
        bool TryCreateEnvironmentSettingList(string category, out IReadOnlyDictionary<string, string> settingsDisplayText);
        /// <summary>
        /// Get the value of the environment setting at the given category and key.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns>False if either the category and/or the key are not known. Otherwise, true.</returns>
        bool TryGetEnvironmentSetting(string category, string key, out string value);
    }
}
