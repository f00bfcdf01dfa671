/*
 * Reads and writes user settings in the current user's registry under one root key, and builds
 * paths from the user and shared data folders given to the constructor. Every getter and setter
 * goes through Read and Write, which open or create the key that KeyPath names. Write stores a
 * bool as a DWord 1 or 0, and Read turns it back into a bool only when the default passed is a
 * bool. Fonts are stored as invariant-culture strings made by FontConverter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using Microsoft.Win32;

namespace CalroVex.Utils
{
    /// <summary>
    /// User settings kept in the current user's registry under one root key (for example
    /// software\CalroVex\Trios\1.0), and the application's user and shared data folders.
    /// A setting named by key alone is a value of the root key; a setting named by key and subkey
    /// is the value subkey of the registry key root\key.
    /// </summary>
    public class Preferences : IPreferences
    {
        /// <summary>
        /// Registry path under the current user's hive that holds all settings; KeyPath appends a
        /// key name to it.
        /// </summary>
        private readonly string _root;
        private readonly string _userPath;
        private readonly string _dataPath;

        public Preferences(string registryRoot, string userPath, string dataPath)
        {
            _root = registryRoot;
            _userPath = userPath;
            _dataPath = dataPath;
        }

        public string ExePath
        {
            // The application's base directory; FirmwarePath is built from it.
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public string UserPath
        {
            get { return _userPath; }
        }

        public string DataPath
        {
            get { return _dataPath; }
        }

        public string FirmwarePath
        {
            get { return Path.Combine(ExePath, "Firmware"); }
        }

        public string GetApplicationDataPath(ApplicationDataScope scope, params string[] additional)
        {
            // Any scope other than CurrentUser gives the shared data folder.
            string path = scope == ApplicationDataScope.CurrentUser ? _userPath : _dataPath;
            if (additional != null)
            {
                foreach (string part in additional)
                {
                    // Null and empty parts are skipped, so (CurrentUser, null, "Logs") gives the
                    // user folder plus Logs. A rooted part replaces everything before it, as
                    // Path.Combine does.
                    if (!string.IsNullOrEmpty(part))
                        path = Path.Combine(path, part);
                }
            }
            return path;
        }

        public string GetDocumentsPath(params string[] additional)
        {
            // Built from the user's documents folder, with the same rules for parts as
            // GetApplicationDataPath.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            if (additional != null)
            {
                foreach (string part in additional)
                {
                    if (!string.IsNullOrEmpty(part))
                        path = Path.Combine(path, part);
                }
            }
            return path;
        }

        private string KeyPath(string key)
        {
            // An empty key means the root itself; "MRU" gives root\MRU.
            return string.IsNullOrEmpty(key) ? _root : _root + "\\" + key;
        }

        private static object Read(string keyPath, string name, object defValue)
        {
            // The key is opened read-only. OpenSubKey returns null for a missing key, which the
            // null-conditional call turns into the default.
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(keyPath))
            {
                object value = regKey?.GetValue(name);
                // Write stores a bool as the number 1 or 0; read with a true/false default, it is
                // true/false again, as the readers cast it.
                if (defValue is bool && value is int number)
                    return number != 0;
                // A missing value gives defValue. With the null default of the overloads below, a
                // stored bool comes back as its int 1 or 0.
                return value ?? defValue;
            }
        }

        private static bool Write(string keyPath, string name, object o)
        {
            // A null value is not stored and reports failure; any existing value is left as it is.
            if (o == null)
                return false;
            try
            {
                // CreateSubKey opens the key for writing and creates it and any missing parents.
                using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(keyPath))
                {
                    if (regKey == null)
                        return false;
                    // Ints, longs, strings, string arrays and byte arrays keep their registry
                    // type. Anything else, such as a double or an enum, is stored as its
                    // invariant-culture string, so 1.5 is stored as "1.5" in any locale and reads
                    // back as a string.
                    if (o is bool b)
                        regKey.SetValue(name, b ? 1 : 0, RegistryValueKind.DWord);
                    else if (o is int || o is long || o is string || o is string[] || o is byte[])
                        regKey.SetValue(name, o);
                    else
                        regKey.SetValue(name, Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture));
                    return true;
                }
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException || e is System.Security.SecurityException)
            {
                // Access and I/O failures report false; any other exception propagates to the
                // caller.
                return false;
            }
        }

        public object GetUserSetting(string key, object defValue)
        {
            // These single-key overloads read values of the root key itself, not of a subkey.
            return Read(_root, key, defValue);
        }

        public object GetUserSetting([Localizable(false)] string key, [Localizable(false)] string subkey, object defValue)
        {
            return Read(KeyPath(key), subkey, defValue);
        }

        public object GetUserSetting([Localizable(false)] string key)
        {
            return Read(_root, key, null);
        }

        public object GetUserSetting(string key, string subKey)
        {
            return Read(KeyPath(key), subKey, null);
        }

        public RegistryKey GetUserKey(string key)
        {
            // CreateSubKey creates the key when it is missing; the caller owns the returned key
            // and disposes it.
            return Registry.CurrentUser.CreateSubKey(KeyPath(key));
        }

        public RegistryKey GetUserKey(string key, string subkey)
        {
            return Registry.CurrentUser.CreateSubKey(KeyPath(key) + "\\" + subkey);
        }

        public bool SetUserSetting(string key, object o)
        {
            return Write(_root, key, o);
        }

        public bool SetUserSetting([Localizable(false)] string key, [Localizable(false)] string subKey, object o)
        {
            return Write(KeyPath(key), subKey, o);
        }

        public void DeleteUserSetting(string key)
        {
            // Removes root\key and everything below it; the false argument makes a missing key no
            // error. With an empty key, KeyPath gives the root, so every setting is removed.
            Registry.CurrentUser.DeleteSubKeyTree(KeyPath(key), false);
        }

        public void DeleteUserValue(string key, string value)
        {
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(KeyPath(key), true))
            {
                // Opened writable; a missing key or value is ignored.
                regKey?.DeleteValue(value, false);
            }
        }

        public Font GetUserFont(string key, string subkey)
        {
            // A missing or empty value, or a string the converter rejects with ArgumentException,
            // gives null.
            string text = GetUserSetting(key, subkey, null) as string;
            if (string.IsNullOrEmpty(text))
                return null;
            try
            {
                return new FontConverter().ConvertFromInvariantString(text) as Font;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public bool SetUserFont(string key, string subKey, Font f)
        {
            if (f == null)
                return false;
            // Stored as a string, so it goes through Write's string branch and reads back through
            // GetUserFont.
            return SetUserSetting(key, subKey, new FontConverter().ConvertToInvariantString(f));
        }

        public void RegFlush()
        {
            // CreateSubKey makes sure the root exists before Flush writes its pending changes.
            using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(_root))
            {
                regKey?.Flush();
            }
        }
    }
}
