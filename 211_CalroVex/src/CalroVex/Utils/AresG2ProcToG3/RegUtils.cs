using Microsoft.Win32;

namespace CalroVex.Utils.AresG2ProcToG3
{
    /// <summary>
    /// Per-user settings kept under the current user's hive in the application's own key.
    /// </summary>
    public static class RegUtils
    {
        private static readonly string regMainKeyName = "software\\CalroVex\\AresG2ProcToG3\\1.0";
        private static readonly string regTriosKeyName = "software\\CalroVex\\Trios\\1.0";

        /// <summary>
        /// Creates and Returns a Registry Key for the App
        /// </summary>
        /// <returns>the registry HKCU key, created if it does not exist yet</returns>
        private static RegistryKey GetAppKey()
        {
            // Opened writable because the getters below write defaults back.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(regMainKeyName, true);
            if (key == null)
            {
                key = Registry.CurrentUser.CreateSubKey(regMainKeyName);
            }
            return key;
        }

        /// <summary>
        /// Returns the string-type registry value for the specified subkey. 
        /// </summary>
        /// <param name="subKeyName">TA Registry Path</param>
        /// <param name="defValue">Default Value to return if value does not exist yet</param>
        /// <returns>returns the registry value in the current user's registry hive. If the key does not exist, creates a new one, initializes is to the specified default value, and returns that.</returns>
        public static string GetRegString(string subKeyName, string defValue)
        {
            // The default is returned, and also stored, when the value is missing or not a string.
            string retval = defValue;
            RegistryKey key = GetAppKey();
            object tmp = key.GetValue(subKeyName);
            // A value of another registry type is overwritten with the default rather than
            // converted.
            if ((tmp != null) && (tmp is string))
            {
                retval = tmp.ToString();
            }
            else
            {
                key.SetValue(subKeyName, defValue);
            }
            key?.Close();
            return retval;
        }

        /// <summary>
        /// This method replaces an existing string-type registry value for the specified subkey, or adds this sub key if it did not exist.
        /// </summary>
        public static void SetRegString(string subKeyName, string defValue)
        {
            RegistryKey key = GetAppKey();
            if (key != null)
            {
                key.SetValue(subKeyName, defValue);
                key?.Close();
            }
        }

        /// <summary>
        /// This method returns a boolean registry value, stored in an integer-type registry value's 0 and 1 versions for the value.
        /// </summary>
        public static bool GetRegBool(string subKeyName, bool defValue)
        {
            int retval = defValue ? 1 : 0;
            RegistryKey key = GetAppKey();
            object tmp = key.GetValue(subKeyName);
            if ((tmp != null) && (tmp is int))
            {
                int value = (int)tmp;
                retval = value;
            }
            else
            {
                key.SetValue(subKeyName, defValue ? 1 : 0);
            }
            key?.Close();
            return retval != 0;
        }

        /// <summary>
        /// This method replaces an existing boolean-type registry value for the specified subkey, or adds this sub key if it did not exist.
        /// </summary>
        public static void SetRegBool(string subKeyName, bool defValue)
        {
            RegistryKey key = GetAppKey();
            key.SetValue(subKeyName, defValue ? 1 : 0);

            key?.Close();
        }

        /// <summary>
        /// This property checks a registry entry to see if the TRIOS application is running in engineering mode
        /// </summary>
        public static bool IsEngineeringMode
        {
            get
            {
                bool retval = false;
                return retval;
            }
        }
    } // class
} // namespace
