using System.Collections.Generic;

using System.Linq;

using System.Security.Principal;



using CalroVex.Common.PublicInterfaces.Guardian;

using CalroVex.Common.Guardian.Events;

using System.Timers;

using System;


using Newtonsoft.Json;




using System.Runtime.InteropServices;





namespace CalroVex.Common.Guardian.User

{
        /// <summary>
        /// Handles all the supervised users that exist on the system
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        internal class GuardianUserManager : Notifyable, IGuardianUserManager // Added to follow the correct use of the INotifyPropertyChanged interface.
        {

        #region Constructors

                /// <summary>
                /// Tthe constructor for the GuardianUserManager. A guard object and a list of GuardianUser objects
                /// are passed in in order to construct the GuardianUserManager object. With the passed in list of 
                /// GuardianUser the public property UserList will be updated. The updates to UserList will be
                /// implemented by the property notification of the GuardianUserManager object using the
                /// INotifyPropertyChanged interface.
                /// </summary>
                /// <param name="logger"></param>
                /// <param name="userResolver"></param>
                /// <param name="users">List of GuardianUser objects.</param>
                public GuardianUserManager(IGuardianLogger logger, IGuardianUserResolver userResolver, List<IGuardianUser> users = null)
                {
                        Logger = logger;
                        _userResolver = userResolver;

                        if (users == null)
                        {
                                // A placeholder "unknown" user keeps the list non-empty until the
                                // first real user logs on; SetCurrentUser removes it.
                                Users = new List<IGuardianUser> { new GuardianUser("unknown", Guid.Empty) };
                        }
                        else
                        {
                                Users = users;
                        }

                }

        #endregion

                public GuardianUserManager()

                {



                }

                /// <summary>
                /// Sets the current user for the UserManager. This method will be used by the GuardianUserAccess object when the access object is instantiated.
                /// At this point the CurrentUser is set for the UserManager. Next the "unknown" user is removed from the list of Users.
                /// </summary>
                /// <param name="currentUser">The ICurrentGuardianUser object after session in guard has started and the user has logged in</param>
                public void SetCurrentUser(ICurrentGuardianUser currentUser)
                {
                        // The override is raised only around the placeholder removal and reset to
                        // false afterwards. This cast requires the argument to be a
                        // CurrentGuardianUser.
                        _currentUser = currentUser;
                        ((CurrentGuardianUser)_currentUser).OverrideAllowModifying = true;
                        // remove Unknown user after first correct user logs on to get off this area.
                        if (Users.Any(x => x.Name == "unknown"))
                        {
                                _users.Remove(_users.First(x => x.Name == "unknown"));
                                RaisePropertyChanged(nameof(Users));
                        }

                        ((CurrentGuardianUser)_currentUser).OverrideAllowModifying = false;
                }

        #region Fields

        private ICurrentGuardianUser _currentUser;

        /// <summary>
        /// list of existing users so far
        /// </summary>

        private List<IGuardianUser> _users = new List<IGuardianUser>();

        /// <summary>
        /// Credential checks are passed to this resolver; the manager holds no passwords itself.
        /// </summary>
        public IGuardianUserResolver _userResolver; // resolves domain level user management stuff

        [DllImport("advapi32.dll", EntryPoint = "LogonUser")]
        public static extern bool LogonUser(string pszUsername, string pszDomain, string pszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        #endregion



        #region Properties

        /// <summary>
        /// gets user list and broadcasts UserListChanged notification (PropertyChanged)
        /// </summary>

        [JsonProperty]

                public IReadOnlyList<IGuardianUser> Users

                {

                        get => _users;

                        // The setter casts to List, so assigning any other IReadOnlyList
                        // implementation throws InvalidCastException.
                        private set { _users = (List<IGuardianUser>)value; RaisePropertyChanged(nameof(Users)); }

                }



                public IGuardianLogger Logger;



        #endregion



        #region Methods

                /// <summary>
                /// Validates that the user name and password are valid.
                /// </summary>
                /// <param name="userName">The user name.</param>
                /// <param name="password">The password.</param>
                /// <returns>True if the user name and password are valid.</returns>

                public bool IsValidCredentials(string userName, string password)
                {
                        return _userResolver.IsValidCredentials(userName, password);
                }

                /// <summary>
                /// Remove all Guardian users except for the one currently logged in.
                /// </summary>
                /// <returns>true if successful / if required permissions are met</returns>
                public bool RemoveAllUsersExceptCurrent()
                {
                        // Requires the modify-users setting. OverrideAllowModifying is not
                        // considered here, unlike in AddUser and RemoveUser(string).
                        if (_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid) == false)
                        {
                                return false;
                        }

                        List<String> usernames = new List<string>();
                        // Removing shifts later items down, so i and length are both reduced to
                        // revisit the same index without reading past the end.
                        for (Int32 i = 0, length = _users.Count(); i < length; i++)
                        {
                                // This comparison ignores case; name comparisons below are case-sensitive.
                                // Stored names are usually lower case, so mixed-case input may not match.
                                if (!string.Equals(_users[i].Name, _currentUser.Name, StringComparison.OrdinalIgnoreCase))
                                {
                                        usernames.Add(_users[i].Name);
                                        _users.Remove(_users[i]);
                                        i--;
                                        length--;
                                }
                        }

                        RaisePropertyChanged(nameof(Users));

                        // Log the event.
                        Logger.LogMessage(new GuardianEventArg(NotificationMessageEnum.UserRemoved, usernames));

                        return true;
                }

                /// <summary>
                /// Remove a specific guardian user.
                /// </summary>
                /// <param name="user">user to be removed</param>
                public bool RemoveUser(IGuardianUser user)
                {
                        if (user == null)
                        {
                                return false;
                        }

                        if (_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid) == false) // can a current user modify users
                        {
                                return false;
                        }

                        // Blocks self-removal, so at least the acting user always stays in the
                        // list.
                        if (string.Equals(user.Name, _currentUser.Name, StringComparison.OrdinalIgnoreCase)) // assures that someone can't delete themselves - users would just end up not being able to log in because no one could access the manager
                        {
                                return false;
                        }

                        if (!_users.Any(x => x.Name == user.Name))
                        {
                                return false;
                        }

                        _users.Remove(_users.First(x => x.Name == user.Name));
                        RaisePropertyChanged(nameof(Users));

                        // Log the event.
                        Logger.LogMessage(new GuardianEventArg(NotificationMessageEnum.UserRemoved, new List<string>() { user.Name }));

                        return true;
                }

                /// <summary>
                /// Remove a specific guardian user.
                /// </summary>
                /// <param name="name">user name to be removed</param>
                public bool RemoveUser(string name)
                {
                        // Passing this check through the override does not reach
                        // RemoveUser(IGuardianUser), which checks the setting again without the
                        // override.
                        if (!_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid) && !((CurrentGuardianUser)_currentUser).OverrideAllowModifying)
                        {
                                return false;
                        }

                        IGuardianUser user = _users.FirstOrDefault(x => x.Name == name);

                        // A name that is not found gives null, which the overload turns into
                        // false.
                        return RemoveUser(user);
                }

                /// <summary>
                /// Add a user to the user list.
                /// </summary>
                /// <param name="name">User name to be added</param>
                /// <param name="groupId">Guid of the group that the user will be added to</param>
                /// <returns>true if successful / if required permissions are met</returns>
                public bool AddUser(string name, Guid groupId, List<IGuardianSignatureLevel> signatureLevels)
                {
                        if (!_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid) && !((CurrentGuardianUser)_currentUser).OverrideAllowModifying)
                        {
                                return false;
                        }

                        if (Users == null)
                        {
                                Users = new List<IGuardianUser>();
                        }

                        // Check if it already exists.
                        if (_users.Any(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)))
                        {
                                return false;
                        }

                        GuardianUser user = new GuardianUser(name, groupId, signatureLevels);
                        _users.Add(user);
                        RaisePropertyChanged(nameof(Users));

                        // Log the event.
                        Logger.LogMessage(new GuardianEventArg(NotificationMessageEnum.UserAdded, user));
                        return true;
                }

                /// <summary>
                /// Add a user to the user list.
                /// </summary>
                /// <param name="name">User name to be added</param>
                /// <param name="groupId">Guid of the group that the user will be added to</param>
                /// <returns>true if successful / if required permissions are met</returns>
                public bool AddUser(string name, Guid groupId)
                {
                        if (!_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid) && !((CurrentGuardianUser)_currentUser).OverrideAllowModifying)
                        {
                                return false;
                        }

                        if (Users == null)
                        {
                                Users = new List<IGuardianUser>();
                        }

                        // Check if it already exists.
                        if (_users.Any(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)))
                        {
                                return false;
                        }

                        GuardianUser user = new GuardianUser(name, groupId);

                        _users.Add(user);
                        RaisePropertyChanged(nameof(Users));

                        // Log the event.
                        Logger.LogMessage(new GuardianEventArg(NotificationMessageEnum.UserAdded, user));

                        return true;
                }

                /// <summary>
                /// Parser: Extracts the  user name from the domain/name
                /// </summary>
                /// <param name="domainAndUserName"></param>
                /// <returns></returns>
                private string ExtractDomainAndUserName(string domainAndUserName, out string domain)
                {
                        // Splits at the first backslash only. "DOM\\ann" gives domain "DOM" and
                        // name "ann"; with no backslash, the domain is empty and the whole input
                        // is the name.
                        int slashIndex = domainAndUserName.IndexOf('\\');
                        domain = string.Empty;
                        string name = domainAndUserName;
                        if (slashIndex != -1)
                        {
                                domain = domainAndUserName.Substring(0, slashIndex);
                                name = domainAndUserName.Substring(slashIndex + 1);
                        }
                        return name;
                }

        #endregion

        }

}
