/*
 * Keeps the Guardian's users, groups, global and string settings and signature levels in a JSON
 * file checked against a base64 SHA-256 hash file, and rebuilds its managers from that content.
 * The constructor first builds managers from the defaults, then tries the settings file. ReadFile
 * and WriteFile use either the configured paths or an explicit path whose hash file sits beside it
 * with a .hash extension. Every load goes through Apply and SetState, which replace all managers
 * and the current user together and raise PropertyChanged for each. The nested entry classes are
 * the file's JSON shape and map to and from the live interfaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CalroVex.Common.Guardian.Groups;
using CalroVex.Common.Guardian.Settings;
using CalroVex.Common.Guardian.Signatures;
using CalroVex.Common.Guardian.User;
using CalroVex.Common.PublicInterfaces.Guardian;
using Newtonsoft.Json;

namespace CalroVex.Common.Guardian
{
    /// <summary>
    /// The Guardian: users, groups, signature levels and the global settings, read from and
    /// written to a settings file whose hash is kept in a second file. A settings file whose hash
    /// does not match is not read. The Guardian is active only while it is licensed and its
    /// IsActive global setting is on. Service mode is entered with the service account name given
    /// at construction.
    /// </summary>
    public class Byalah : Notifyable, IGuardian
    {
        /// <summary>
        /// Default file names inside the folder that GetSettingsFilePaths builds; the two legacy
        /// names appear only in that list of files to delete and are never read here.
        /// </summary>
        private const string SettingsFileName = "Guardian.txt";
        private const string HashFileName = "Guardian.hash";
        private static readonly string[] LegacySettingsFileNames = { "ILULS.CSIO", "ILULS2.CSIO" };

        /// <summary>
        /// Null for the temporary instance that ReadFile builds to vet an import, so that instance
        /// neither loads nor writes a file of its own.
        /// </summary>
        private readonly string _settingsFilePath;
        private readonly string _hashFilePath;
        /// <summary>
        /// Default groups go to every GroupManager that SetState builds, alongside any groups read
        /// from a file.
        /// </summary>
        private readonly List<IGuardianGroup> _defaultGroups;
        /// <summary>
        /// Defaults for settings, string settings and signature levels; Apply falls back to them
        /// when the file has no such section.
        /// </summary>
        private readonly List<IGuardianSetting> _defaultGlobalSettings;
        private readonly List<IGuardianStringSetting> _defaultGlobalStringSettings;
        private readonly List<IGuardianSignatureLevel> _defaultSignatureLevels;
        /// <summary>
        /// The only password EnterServiceMode accepts; when it is null or empty, service mode
        /// cannot be entered.
        /// </summary>
        private readonly string _serviceAccountName;
        /// <summary>
        /// May be null, in which case SetState takes the current name from the Windows domain and
        /// user name.
        /// </summary>
        private readonly IGuardianUserResolver _userResolver;
        /// <summary>
        /// Null means not licensed, so IsGuardianLicensed and Active are both false.
        /// </summary>
        private readonly IGuardianLicensing _licensing;

        /// <summary>
        /// All six fields are replaced together by SetState on each load, which raises
        /// PropertyChanged for each so bindings pick up the new objects.
        /// </summary>
        private GuardianUserManager _userManager;
        private GuardianGroupManager _groupManager;
        private GuardianElectronicSignatureManager _signatureManager;
        private GuardianSettings _globalSettings;
        private GuardianStringSettings _globalStringSettings;
        private CurrentGuardianUser _currentUser;

        public Byalah(string settingsFilePath, string hashFilePath, List<IGuardianGroup> defaultGroups,
            List<IGuardianSetting> defaultGlobalSettings, List<IGuardianStringSetting> defaultGlobalStringSettings,
            List<IGuardianSignatureLevel> defaultSignatureLevels, string serviceAccountName,
            IGuardianUserResolver userResolver, IGuardianLicensing licensing)
        {
            _settingsFilePath = settingsFilePath;
            _hashFilePath = hashFilePath;
            _defaultGroups = defaultGroups ?? new List<IGuardianGroup>();
            _defaultGlobalSettings = defaultGlobalSettings ?? new List<IGuardianSetting>();
            _defaultGlobalStringSettings = defaultGlobalStringSettings ?? new List<IGuardianStringSetting>();
            _defaultSignatureLevels = defaultSignatureLevels ?? new List<IGuardianSignatureLevel>();
            _serviceAccountName = serviceAccountName;
            _userResolver = userResolver;
            _licensing = licensing;

            // Builds working managers from the defaults first, so the object is usable even when
            // ReadFile below finds no valid file; ReadFile's false result is ignored here.
            SetState(null, null, _defaultGlobalSettings, _defaultGlobalStringSettings, _defaultSignatureLevels);
            ReadFile();
        }

        #region Settings files

        /// <summary>
        /// The settings file, its hash file, and every Guardian settings file (including the
        /// legacy ones) that may be deleted when there is no licence.
        /// </summary>
        public static (string, string, ReadOnlyMemory<string>) GetSettingsFilePaths()
        {
            // Folder is CommonApplicationData\CalroVex\Guardian; the returned list holds four
            // paths: the settings file, the hash file, then the two legacy files.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalroVex", "Guardian");
            string settingsFile = Path.Combine(folder, SettingsFileName);
            string hashFile = Path.Combine(folder, HashFileName);
            var files = new List<string> { settingsFile, hashFile };
            files.AddRange(LegacySettingsFileNames.Select(name => Path.Combine(folder, name)));
            return (settingsFile, hashFile, new ReadOnlyMemory<string>(files.ToArray()));
        }

        /// <summary>
        /// Deletes those of the given settings files that exist.
        /// </summary>
        public static void DeleteSettingsFilesIfNecessary(ReadOnlyMemory<string> settingsFilePaths)
        {
            // Null, empty or absent paths are skipped, so calling this again after the files are
            // gone does nothing.
            foreach (string path in settingsFilePaths.ToArray())
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }

        #endregion

        #region IGuardian

        public IGuardianUserManager UserManager => _userManager;

        public IGuardianGroupManager GroupManager => _groupManager;

        public IElectronicSignatureManager ElectronicSignatureManager => _signatureManager;

        public IGuardianSettings GlobalSettings => _globalSettings;

        public IGuardianStringSettings GlobalStringSettings => _globalStringSettings;

        public ICurrentGuardianUser CurrentUser => _currentUser;

        public event EventHandler LoggingEvent;

        public bool ReadFile(string filePath = "")
        {
            return ReadFile(filePath, null);
        }

        public bool ReadFile(string filePath, IGuardianImportSupport importChecker)
        {
            // An empty filePath means the configured files; any other path is read with the hash
            // file from HashFilePathFor, e.g. D:\export\site.txt with D:\export\site.hash.
            string path = string.IsNullOrEmpty(filePath) ? _settingsFilePath : filePath;
            GuardianFile file = LoadFile(path, string.IsNullOrEmpty(filePath) ? _hashFilePath : HashFilePathFor(path));
            if (file == null)
            {
                return false;
            }

            // With an import checker, the file is first applied to a throwaway instance with null
            // paths; its own constructor's ReadFile finds nothing and leaves the defaults. That
            // instance goes to the checker and is disposed, and this instance changes only if the
            // checker agrees.
            if (importChecker != null)
            {
                var imported = new Byalah(null, null, _defaultGroups, _defaultGlobalSettings, _defaultGlobalStringSettings,
                    _defaultSignatureLevels, _serviceAccountName, _userResolver, _licensing);
                imported.Apply(file);
                bool accepted = importChecker.CanCurrentUserImportSettings(imported);
                imported.Dispose();
                if (!accepted)
                {
                    return false;
                }
            }

            // Apply replaces every manager and the current user, so edits made to the old managers
            // that were not written out are dropped from this instance.
            Apply(file);
            return true;
        }

        public bool WriteFile(string filePath = "")
        {
            string path = string.IsNullOrEmpty(filePath) ? _settingsFilePath : filePath;
            // With no argument and no configured path, as in the import-check instance, nothing is
            // written.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            string hashPath = string.IsNullOrEmpty(filePath) ? _hashFilePath : HashFilePathFor(path);

            // The hash is computed over this exact string, which is also what LoadFile reads back,
            // so a settings file changed afterward no longer matches and is not loaded.
            string text = JsonConvert.SerializeObject(CreateFile(), Formatting.Indented);
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // The settings file is written first and the hash second; until the hash is written
            // the pair does not match and LoadFile rejects it.
            File.WriteAllText(path, text, Encoding.UTF8);
            if (!string.IsNullOrEmpty(hashPath))
            {
                File.WriteAllText(hashPath, ComputeHash(text));
            }
            return true;
        }

        #endregion

        #region IGuardianOverrides

        public bool IsGuardianLicensed => _licensing != null && _licensing.IsGuardianLicensed;

        /// <summary>
        /// Needs all of these: a licensing object that reports a licence, loaded global settings,
        /// and the IsActive setting present and enabled. A file without that setting leaves the
        /// Guardian inactive.
        /// </summary>
        public bool Active => IsGuardianLicensed && _globalSettings != null &&
                              _globalSettings.SettingExists(SettingConstants.IsActiveSettingGuid) &&
                              _globalSettings.IsEnabled(SettingConstants.IsActiveSettingGuid);

        public bool IsInServiceMode { get; private set; }

        public bool EnterServiceMode(string password)
        {
            // Nothing in this class turns service mode off, so once it is on, any later call
            // returns true whatever password is given.
            if (!string.IsNullOrEmpty(_serviceAccountName) && password == _serviceAccountName)
            {
                IsInServiceMode = true;
                RaisePropertyChanged(nameof(IsInServiceMode));
            }
            return IsInServiceMode;
        }

        #endregion

        #region IGuardianLogger

        public void LogMessage(IGuardianEventArg arg)
        {
            // Handlers receive this instance as sender and the argument cast to EventArgs.
            LoggingEvent?.Invoke(this, (EventArgs)arg);
        }

        #endregion

        public void Dispose()
        {
            // Only the current user is disposed; SetState disposes the previous current user in
            // the same way before replacing it.
            _currentUser?.Dispose();
            _currentUser = null;
        }

        #region Private methods

        private static string HashFilePathFor(string settingsFilePath)
        {
            // Replaces the extension, e.g. backup.txt becomes backup.hash; a path without an
            // extension gets .hash appended.
            return Path.ChangeExtension(settingsFilePath, ".hash");
        }

        private static string ComputeHash(string text)
        {
            // SHA-256 of the UTF-8 bytes, returned as base64 text, which is what both WriteFile
            // stores and LoadFile compares.
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>
        /// The settings file's content, or null when the file is missing, unreadable or does not
        /// match its hash.
        /// </summary>
        private static GuardianFile LoadFile(string path, string hashPath)
        {
            // Both files must exist; a settings file with no hash file is treated the same as a
            // missing one.
            if (string.IsNullOrEmpty(path) || !File.Exists(path) || string.IsNullOrEmpty(hashPath) || !File.Exists(hashPath))
            {
                return null;
            }
            try
            {
                string text = File.ReadAllText(path, Encoding.UTF8);
                // The stored hash is trimmed so that a trailing newline or spaces in the hash file
                // still match.
                if (ComputeHash(text) != File.ReadAllText(hashPath).Trim())
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<GuardianFile>(text);
            }
            catch (IOException)
            {
                // Read and parse failures give null, as a missing file does; exceptions of other
                // types reach the caller.
                return null;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private void Apply(GuardianFile file)
        {
            // Users and groups stay null when the file lacks them and are passed on as null; the
            // other three sections fall back to the constructor's defaults.
            List<IGuardianUser> users = file.Users?.Select(u => u.ToUser()).ToList();
            List<IGuardianGroup> groups = file.Groups?.Select(g => g.ToGroup()).ToList();
            List<IGuardianSetting> settings = file.GlobalSettings != null
                ? file.GlobalSettings.Select(s => s.ToSetting()).ToList()
                : _defaultGlobalSettings;
            List<IGuardianStringSetting> stringSettings = file.GlobalStringSettings != null
                ? file.GlobalStringSettings.Select(s => s.ToSetting()).ToList()
                : _defaultGlobalStringSettings;
            List<IGuardianSignatureLevel> levels = file.SignatureLevels != null
                ? file.SignatureLevels.Select(l => l.ToLevel()).ToList()
                : _defaultSignatureLevels;
            SetState(users, groups, settings, stringSettings, levels);
        }

        private GuardianFile CreateFile()
        {
            // Writes every section in full, including defaults that were never changed, so a file
            // saved here has all five sections.
            return new GuardianFile
            {
                Users = _userManager.Users.Select(u => new UserEntry(u)).ToList(),
                Groups = _groupManager.Groups.Select(g => new GroupEntry(g)).ToList(),
                GlobalSettings = _globalSettings.AllSettings.Select(s => new SettingEntry(s)).ToList(),
                GlobalStringSettings = _globalStringSettings.AllSettings.Select(s => new StringSettingEntry(s)).ToList(),
                SignatureLevels = _signatureManager.Levels.Select(l => new LevelEntry(l)).ToList()
            };
        }

        /// <summary>
        /// Builds the managers from the given content (null users or groups give the defaults)
        /// and logs on the current Windows user.
        /// </summary>
        private void SetState(List<IGuardianUser> users, List<IGuardianGroup> groups, List<IGuardianSetting> settings,
            List<IGuardianStringSetting> stringSettings, List<IGuardianSignatureLevel> levels)
        {
            // The previous current user is disposed before the managers it refers to are replaced.
            _currentUser?.Dispose();

            // Managers are built before the current user because CurrentGuardianUser takes the new
            // group manager and global settings.
            _userManager = new GuardianUserManager(this, _userResolver, users);
            _groupManager = new GuardianGroupManager(this, _userResolver, _defaultGroups, groups);
            _globalSettings = new GuardianSettings(this, settings);
            _globalStringSettings = new GuardianStringSettings(this, stringSettings);
            _signatureManager = new GuardianElectronicSignatureManager(this, levels);

            string name = _userResolver != null ? _userResolver.CurrentUserName : Environment.UserDomainName + "\\" + Environment.UserName;
            // Case-insensitive match; a name not found gives a current user with group Guid.Empty
            // and no signature levels.
            IGuardianUser user = _userManager.Users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
            _currentUser = new CurrentGuardianUser(_groupManager, _globalSettings, name, this,
                user != null ? user.GroupId : Guid.Empty,
                user?.SignatureLevels ?? new List<IGuardianSignatureLevel>());

            // Each manager is given the current user only after both exist, since each needs the
            // other.
            _userManager.SetCurrentUser(_currentUser);
            _groupManager.SetCurrentUser(_currentUser);
            _globalSettings.SetCurrentUser(_currentUser);
            _globalStringSettings.SetCurrentUser(_currentUser);
            _signatureManager.SetCurrentUser(_currentUser);

            // Raised after all fields are set, so a listener that reads one manager already sees
            // the others replaced.
            RaisePropertyChanged(nameof(UserManager));
            RaisePropertyChanged(nameof(GroupManager));
            RaisePropertyChanged(nameof(GlobalSettings));
            RaisePropertyChanged(nameof(GlobalStringSettings));
            RaisePropertyChanged(nameof(ElectronicSignatureManager));
            RaisePropertyChanged(nameof(CurrentUser));
        }

        #endregion

        #region File content

        /// <summary>
        /// JSON shape of the settings file; a missing section deserializes to null and is handled
        /// in Apply.
        /// </summary>
        private class GuardianFile
        {
            public List<UserEntry> Users { get; set; }
            public List<GroupEntry> Groups { get; set; }
            public List<SettingEntry> GlobalSettings { get; set; }
            public List<StringSettingEntry> GlobalStringSettings { get; set; }
            public List<LevelEntry> SignatureLevels { get; set; }
        }

        private class LevelEntry
        {
            /// <summary>
            /// Json.NET builds entries through the parameterless constructor when reading; the
            /// other constructor copies a live object when writing.
            /// </summary>
            public LevelEntry()
            {
            }

            public LevelEntry(IGuardianSignatureLevel level)
            {
                Id = level.UniqueIdentifier;
                Meaning = level.MeaningOfSignature;
                Level = level.SignatureLevel;
            }

            public Guid Id { get; set; }
            public string Meaning { get; set; }
            public int Level { get; set; }

            public IGuardianSignatureLevel ToLevel() => InterfaceToClassFactory.CreateSignatureLevel(Id, Meaning, Level);
        }

        private class UserEntry
        {
            public UserEntry()
            {
            }

            public UserEntry(IGuardianUser user)
            {
                Name = user.Name;
                GroupId = user.GroupId;
                // A user with null signature levels is written without them and read back by
                // ToUser with an empty list.
                Levels = user.SignatureLevels?.Select(l => new LevelEntry(l)).ToList();
            }

            public string Name { get; set; }
            public Guid GroupId { get; set; }
            public List<LevelEntry> Levels { get; set; }

            public IGuardianUser ToUser() => InterfaceToClassFactory.CreateUser(Name, GroupId,
                Levels?.Select(l => l.ToLevel()).ToList() ?? new List<IGuardianSignatureLevel>());
        }

        private class SettingEntry
        {
            public SettingEntry()
            {
            }

            public SettingEntry(IGuardianSetting setting)
            {
                Id = setting.ItemId;
                Description = setting.InternalDescription;
                Enabled = setting.IsEnabled;
                ValueWhenInactive = setting.ValueWhenInactive;
            }

            public Guid Id { get; set; }
            public string Description { get; set; }
            public bool Enabled { get; set; }
            public bool ValueWhenInactive { get; set; }

            public IGuardianSetting ToSetting() => InterfaceToClassFactory.CreateSetting(Id, Description, Enabled, ValueWhenInactive);
        }

        private class StringSettingEntry
        {
            public StringSettingEntry()
            {
            }

            public StringSettingEntry(IGuardianStringSetting setting)
            {
                Id = setting.ItemId;
                Description = setting.InternalDescription;
                Value = setting.Value;
                ValueWhenInactive = setting.ValueWhenInactive;
            }

            public Guid Id { get; set; }
            public string Description { get; set; }
            public string Value { get; set; }
            public string ValueWhenInactive { get; set; }

            public IGuardianStringSetting ToSetting() => InterfaceToClassFactory.CreateSetting(Id, Description, Value, ValueWhenInactive);
        }

        private class GroupEntry
        {
            public GroupEntry()
            {
            }

            public GroupEntry(IGuardianGroup group)
            {
                Name = group.Name;
                Id = group.Id;
                // A group's settings and users are written nested in its entry; on reading,
                // missing settings become an empty list while missing users stay null.
                Settings = group.Settings?.AllSettings.Select(s => new SettingEntry(s)).ToList();
                Users = group.Users?.Select(u => new UserEntry(u)).ToList();
            }

            public string Name { get; set; }
            public Guid Id { get; set; }
            public List<SettingEntry> Settings { get; set; }
            public List<UserEntry> Users { get; set; }

            public IGuardianGroup ToGroup() => InterfaceToClassFactory.CreateGroup(Name, Id,
                Settings?.Select(s => s.ToSetting()).ToList() ?? new List<IGuardianSetting>(),
                Users?.Select(u => u.ToUser()).ToList());
        }

        #endregion
    }
}
