/*
 * Loads a legacy user list and signature levels from a settings folder. The user file is Base64
 * text. Decoded, it holds '^'-separated fields: 'name|level' entries, then an optional trailing
 * bool (active flag) or int (options), then a length check. ReadSettingsFile validates this text
 * and refills UserLevelStore. Signature levels come from a separate ElectronicSignatureStore built
 * over ILULS2.CSIO in the same folder. LogMessage does nothing, so logging through this object has
 * no effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Guardian.Legacy;
using UserLevelEnum = CalroVex.Common.PublicInterfaces.Utils.Guardian.Legacy.LegacyGuardianUserLevelEnum;

namespace CalroVex.Common.Guardian.Legacy
{
    /// <summary>
    /// A simple class for maintaining who is using the software.
    /// </summary>
    internal class OldByalah : IGuardianLogger
    {
        private const char SEPARATOR = '^';
        private const char SEPARATOR2 = '|';

        private readonly string _pathToSettingsFile;

        public OldByalah(string pathToSettings, bool guardianEnabled = true)
        {
            _pathToSettingsFile = pathToSettings;
            UserLevelStore = new UserToUserLevelStore(this,guardianEnabled);
            if (guardianEnabled && File.Exists(_pathToSettingsFile))
            {
                ReadSettingsFile(_pathToSettingsFile);
            }
            SignatureLevelStore = new ElectronicSignatureStore(this, pathToSettings + "\\ILULS2.CSIO", true);
        }

        public ILegacyUserToUserLevelStore UserLevelStore
        {
            get;
            private set;
        }

        private IElectronicSignatureStore SignatureLevelStore
        {
            get;
            set;
        }

        public List<IGuardianSignatureLevel> SignatureLevels
        {
            get
            {
                return SignatureLevelStore.Levels;
            }
        }

        /// <summary>
        /// Returns true only when the file exists, decodes and passes the length check; on false
        /// the user store is left as it was.
        /// </summary>
        public bool ReadSettingsFile(string filePath = "")
        {
            if (filePath == "")
            {
                filePath = this._pathToSettingsFile + @"\ILULS.CSIO";
            }
            bool success = false;

            // standardize with logger version...
            string strSettings = string.Empty;

            if (File.Exists(filePath))
            {
                // Any exception here, such as text that is not valid Base64, is caught and leaves
                // success false.
                try
                {
                    string fileData = File.ReadAllText(filePath);
                    strSettings = System.Text.Encoding.UTF8.GetString(
                        System.Convert.FromBase64String(fileData));
                    // The text after the last '^' must equal the length of everything before that
                    // '^'. For example, "bob|Operator^True^17" has length 20 and the trailer "17"
                    // has length 2; 20 - 2 - 1 = 17, so it passes and the trailer is cut off.
                    string strHashCode =
                        strSettings.Substring(strSettings.LastIndexOf(SEPARATOR) + 1);
                    int hashCode;
                    if ((int.TryParse(strHashCode, out hashCode)) &&
                        (hashCode == strSettings.Length - strHashCode.Length - 1))
                    {
                        strSettings = strSettings.Substring(
                            0, strSettings.LastIndexOf(SEPARATOR));
                        success = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            if (success)
            {
                // Entries are cleared only after validation succeeds, so a file that fails the
                // check never empties the current users.
                UserLevelStore.UserDictionary.Clear();
                List<string> lines = new List<string>(strSettings.Split(SEPARATOR));
                if (lines.Count > 0)
                {

                    int options;
                    bool active;
                    // The last field is treated as a flag. A bool sets Active; otherwise an int
                    // sets Options. Either one is removed so it is not parsed as a user. If
                    // neither parses, the field stays and is handled like any other entry.
                    if (bool.TryParse(lines[lines.Count - 1], out active))
                    {
                        this.UserLevelStore.Active = active;
                        lines.RemoveAt(lines.Count - 1);

                    }
                    else if (int.TryParse(lines[lines.Count - 1], out options))
                    {
                        UserLevelStore.Options = options;
                        lines.RemoveAt(lines.Count - 1);
                    }
                    if (lines.Count > 0)
                    {
                        foreach (string line in lines)
                        {
                            string[] parts = line.Split(SEPARATOR2);
                            // Entries that do not split into exactly a name and a level are
                            // ignored.
                            if (parts.Length == 2)
                            {
                                UserLevelEnum level = UserLevelEnum.Operator;
                                // "User" maps to Operator; for other text, a failed Enum.TryParse
                                // leaves level at the enum's default value.
                                if (parts[1] != "User")
                                {
                                    Enum.TryParse<UserLevelEnum>(parts[1], out level);
                                }

                                // Names are stored lowercased.
                                UserLevelStore.UserDictionary.Add(parts[0].ToLower(), level);
                            }
                        }
                    }
                }
            }

            return success;
        }

        public void LogMessage(IGuardianEventArg arg)
        {
        }
    }
}
