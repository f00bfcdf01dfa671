using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace CalroVex.Common.PublicInterfaces.Guardian
{
    /// <summary>
    /// Interface to provide information based on Current User. Holds and represents the user logged in.
    /// </summary>
    public interface ICurrentGuardianUser : IGuardianUser, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Lookup by internal name. The Guid overload below does the same by setting id.
        /// </summary>
        bool IsEnabled(string setting);

        bool IsEnabled(Guid Id);
        /// <summary>
        /// Raised when a setting that affects this user changes, with the old and new settings.
        /// </summary>
        event EventHandler<ISettingChangedArgs> SettingChanged;
        /// <summary>
        /// All groups the user belongs to. This can be more than the single GroupId from
        /// IGuardianUser.
        /// </summary>
        IReadOnlyList<IGuardianGroup> AssociatedGroups { get; }
    }

    /// <summary>
    /// Manages signature levels and decides which level may sign over another.
    /// </summary>
    public interface IElectronicSignatureManager: INotifyPropertyChanged
    {
        /// <summary>
        /// Levels can be replaced as a whole through the setter, or changed one at a time through
        /// SetSignatureLevel and RemoveSignatureLevel.
        /// </summary>
        List<IGuardianSignatureLevel> Levels { get; set; }
        /// <summary>
        /// Returns false when the level cannot be set.
        /// </summary>
        bool SetSignatureLevel(IGuardianSignatureLevel level);
        /// <summary>
        /// Compares the level already on the item with the level being applied. The ordering rule
        /// belongs to the implementation.
        /// </summary>
        bool CanSign(int currentSignatureLevel, int newSignatureLevel);
        /// <summary>
        /// Removes by UniqueIdentifier. Returns false when nothing was removed.
        /// </summary>
        bool RemoveSignatureLevel(Guid Id);
    }

    /// <summary>
    /// Entry point for access control. It combines overrides, licensing, logging, users, groups,
    /// signatures and settings. An empty filePath in ReadFile or WriteFile means the default file.
    /// </summary>
    public interface IGuardian : IGuardianOverrides, IGuardianLicensing, IGuardianLogger, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Manages all of the users and allows login of any user in the users collection.
        /// </summary>
        IGuardianUserManager UserManager { get; }

        /// <summary>
        /// Manages the groups. 
        /// </summary>
        IGuardianGroupManager GroupManager { get; }

        /// <summary>
        /// Gives access to signature levels and the CanSign check.
        /// </summary>
        IElectronicSignatureManager ElectronicSignatureManager { get; }

        /// <summary>
        /// Provides access to the global settings and allows the user to change a setting.
        /// </summary>
        IGuardianSettings GlobalSettings { get;}

        /// <summary>
        /// String-valued global settings, kept apart from the bool settings in GlobalSettings.
        /// </summary>
        IGuardianStringSettings GlobalStringSettings { get; }

        /// <summary>
        /// Provides access to the current user settings.
        /// </summary>
        ICurrentGuardianUser CurrentUser { get; }

        /// <summary>
        /// Reads the XML file writes the FileWriteSummary
        /// </summary>
        /// <param name="filePath">if provided reads from this file else if empty will read from default file Artifacts\CalroVex\Guardian.txt. </param>
        bool ReadFile(string filePath = "");
        /// <summary>
        /// Reads the settings file like ReadFile(filePath); the import checker, when given, must
        /// accept the read settings before they replace the current ones.
        /// </summary>
        bool ReadFile(string filePath, IGuardianImportSupport importChecker);
        /// <summary>
        /// writes the Descriptions to an XML File.
        /// </summary>
        /// <param name="filePath">Writes to the  provided file location else if empty will write to default file Artifacts\CalroVex\Guardian.txt. </param>
        bool WriteFile(string filePath = "");

        /// <summary>
        /// Raised on Guardian log events. It carries no data, so handlers must query the state
        /// themselves.
        /// </summary>
        event EventHandler LoggingEvent;
    }

    /// <summary>
    /// An interface that when implemented indicates that the IGuardianEventArg object that it is subscribed to will provide ChangeEventArgs with a before and after.
    /// </summary>
    /// <seealso cref="IGuardianEventArg" />
    public interface IGuardianChangeEventArg : IGuardianEventArg
    {
        /// <summary>
        /// Key holds the original object and Value holds the changed one.
        /// </summary>
        KeyValuePair<object, object> OriginalAndChangedObjects { get; }
    }

    /// <summary>
    /// An interface that contains the display information for log entries.
    /// </summary>
    /// <seealso cref="ISettingChangedArgs" />
    public interface IGuardianEventArg
    {
        /// <summary>
        /// Lowercase name. It is part of the public contract, so renaming it breaks implementers.
        /// </summary>
        NotificationMessageEnum messageNumber { get; }
        /// <summary>
        /// Extra data for the message. It may be null, and its type depends on messageNumber.
        /// </summary>
        object OptionalObject { get; }
    }

    /// <summary>
    /// Represents a user group.
    /// </summary>
    /// <seealso cref="INotifyPropertyChanged" />
    public interface IGuardianGroup : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets the Id of the group that is not dependent on the group name being constant.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets the users.
        /// </summary>
        IReadOnlyList<IGuardianUser> Users { get; }

        /// <summary>
        /// Adds the user.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        bool AddUser(IGuardianUser user);

        /// <summary>
        /// Adds the user.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="id">The Id.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        bool AddUser(string name, Guid id);

        /// <summary>
        /// Removes the user.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        bool RemoveUser(string name);

        /// <summary>
        /// Gets the settings.
        /// </summary>
        IGuardianSettings Settings { get; }
    }

    /// <summary>
    /// Manages the groups and provides access to each group's settings.
    /// </summary>
    /// <seealso cref="INotifyPropertyChanged" />
    public interface IGuardianGroupManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the <see cref="IGuardianGroup" /> with the specified unique identifier.
        /// </summary>
        /// <value>The <see cref="IGuardianGroup" />.</value>
        /// <param name="id">The unique identifier.</param>
        /// <returns>A Group or null.</returns>
        IGuardianGroup this[Guid id] { get; }

        /// <summary>
        /// List of Groups.
        /// </summary>
        IReadOnlyList<IGuardianGroup> Groups { get; }

        /// <summary>
        /// Adds the group with the specified name, identifier, and settings. 
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="users">Any users to assign to the group.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        bool AddGroup(string name, Guid id, List<IGuardianSetting> settings, List<IGuardianUser> users = null);

        /// <summary>
        /// Removes the group
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        bool RemoveGroup(IGuardianGroup group);

        /// <summary>
        /// Returns the users of the group that the user resolver links to the current user.
        /// </summary>
        List<IGuardianUser> ReturnUsersOfAssociatedGroup(IGuardianGroup group);

        /// <summary>
        /// Gets the default groups.
        /// </summary>
        /// <value>The default groups.</value>
        List<IGuardianGroup> DefaultGroups { get; }

        /// <summary>
        /// Determines whether current running user is in the specified group
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns><c>true</c> if the group contains the logged in Windows user, <c>false</c> otherwise.</returns>
        bool DoesGroupContainLoggedInWindowsUser(IGuardianGroup group);
    }

    /// <summary>
    /// Determines if Guardian is Licensed for all features.
    /// </summary>
    public interface IGuardianLicensing
    {
        /// <summary>
        /// Gets a value indicating whether [Guardian application is Licensed.
        /// </summary>
        bool IsGuardianLicensed { get; }
    }

    /// <summary>
    /// Provides logging of Guardian events.
    /// </summary>
    public interface IGuardianLogger
    {
        /// <summary>
        /// Records a Guardian event. The message text comes from arg.messageNumber.
        /// </summary>
        void LogMessage(IGuardianEventArg arg);
    }

    /// <summary>
    /// The interface that allows a user to set a password and check settings which minimizes user control of those settings via Guardian.
    /// </summary>
    /// <seealso cref="IGuardianLicensing" />
    public interface IGuardianOverrides : IGuardianLicensing
    {
        /// <summary>
        /// Enters the service mode.
        /// </summary>
        /// <param name="password">The password.</param>
        bool EnterServiceMode(string password);

        /// <summary>
        /// Indicates whether  [is in service mode].
        /// </summary>
        bool IsInServiceMode { get; }

        /// <summary>
        /// Gets a value indicating whether [Guardian is Active].
        /// </summary>
        bool Active { get; }
    }

    /// <summary>
    /// Provides Read-only access to Guardian Settings.
    /// </summary>
    public interface IGuardianReadOnlySettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets all settings.
        /// </summary>
        /// <value>All settings.</value>
        IReadOnlyList<IGuardianSetting> AllSettings { get; }

        /// <summary>
        /// Determines whether the specified setting Id is enabled.
        /// </summary>
        /// <param name="id">The setting ID.</param>
        /// <returns><c>true</c> if the specified setting ID is enabled; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentException">id</exception>
        bool  IsEnabled(Guid id);
        /// <summary>
        /// Determines whether the specified internal name is enabled.
        /// </summary>
        /// <param name="internalName">Name of the internal.</param>
        /// <returns><c>true</c> if the specified internal name is enabled; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentException">internalName</exception>
        bool IsEnabled(string internalName);
    }

    /// <summary>
    /// Settings currently allowed in Guardian.
    /// </summary>
    public interface IGuardianSetting : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Matches one of the Guid values in SettingConstants.
        /// </summary>
        Guid ItemId { get; }
        /// <summary>
        /// Matches one of the string names in SettingConstants.
        /// </summary>
        string InternalDescription { get; }
        bool IsEnabled { get; }
        /// <summary>
        /// The value reported while Guardian is not active, in place of IsEnabled.
        /// </summary>
        bool ValueWhenInactive { get; }

        /// <summary>
        /// Raised when this single setting changes.
        /// </summary>
        event EventHandler<ISettingChangedArgs> SettingChanged;
    }

    /// <summary>
    /// Accessor and notifier to Guardian Settings.
    /// </summary>
    public interface IGuardianSettings : IGuardianReadOnlySettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Changes the value of a setting.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="value">New Value for Setting enum</param>
        /// <returns>true if successful and triggers all settings changed event(s).</returns>
        bool ModifySetting(Guid id, bool value);
        /// <summary>
        /// Changes the value of a setting.
        /// </summary>
        /// <param name="internalDescription">Enum string for the setting to change.</param>
        /// <param name="value">New Value for Setting enum</param>
        /// <returns>
        /// <c>true</c> if successful, <c>false</c> otherwise.
        /// </returns>
        bool ModifySetting(string internalDescription, bool value);
        
        /// <summary>
        /// Determines whether [contains setting] [the specified name].
        /// </summary>
        /// <param name="internalName">The name.</param>
        /// <returns>
        ///   <c>true</c> if [contains setting] [the specified settings]; otherwise, <c>false</c>.
        /// </returns>
        bool SettingExists(string internalName);
        /// <summary>
        /// Determines whether [contains setting] [the specified settings].
        /// </summary>
        /// <param name="id">The setting id.</param>
        /// <returns>
        ///   <c>true</c> if [contains setting] [the specified settings]; otherwise, <c>false</c>.
        /// </returns>
        bool SettingExists(Guid id);
        /// <summary>
        /// Hides the inherited INotifyPropertyChanged members but not PropertyChanged. This event
        /// carries the old and new setting.
        /// </summary>
        event EventHandler<ISettingChangedArgs> SettingChanged;
    }

    /// <summary>
    /// An interface for signable objects.
    /// </summary>
    public interface IGuardianSignable
    {
        /// <summary>
        /// Gets a value indicating whether this <see cref="IGuardianSignable"/> is signed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if signed; otherwise, <c>false</c>.
        /// </value>
        bool Signed { get; }
        /// <summary>
        /// Gets the signature of an object if exists.
        /// </summary>
        /// <value>
        /// The signature.
        /// </value>
        IGuardianSignature Signature { get; }
        /// <summary>
        /// Signs an object.
        /// </summary>
        /// <param name="signature">The signature.</param>
        void Sign(IGuardianSignature signature);
        /// <summary>
        /// Unsigns an object.
        /// </summary>
        void Unsign();
    }

    /// <summary>
    /// Information about an electonic signature.
    /// </summary>
    public interface IGuardianSignature
    {
        /// <summary>
        /// The User.
        /// </summary>
        string User { get; }
        /// <summary>
        /// The DateAndTime.
        /// </summary>
        DateTime DateAndTime { get; }
        /// <summary>
        /// The SignatureLevel.
        /// </summary>
        IGuardianSignatureLevel SignatureLevel { get; }

        /// <summary>
        /// The full name typed in when signing. It may differ from User.
        /// </summary>
        string EnteredFullName { get; }

        /// <summary>
        /// The comment entered when signing.
        /// </summary>
        string Comment { get;}
        /// <summary>
        /// The meaning of the bool flag is set by the implementation.
        /// </summary>
        string ToString(bool v);
    }

    /// <summary>
    /// A named level of signature. SignatureLevel is the number used by
    /// IElectronicSignatureManager.CanSign.
    /// </summary>
    public interface IGuardianSignatureLevel : INotifyPropertyChanged
    {
        /// <summary>
        /// A stable id that does not depend on MeaningOfSignature. RemoveSignatureLevel uses it.
        /// </summary>
        Guid UniqueIdentifier { get; }
        string MeaningOfSignature { get; }
        int SignatureLevel { get; }
    }

    /// <summary>
    /// A Guardian setting of type string.
    /// </summary>
    public interface IGuardianStringSetting : INotifyPropertyChanged, ICloneable
    {
        Guid ItemId { get; }
        string InternalDescription { get; }
        string Value { get; }
        /// <summary>
        /// The value returned while Guardian is not active.
        /// </summary>
        string ValueWhenInactive { get; }
        /// <summary>
        /// Raised with the old and new copies when Value changes.
        /// </summary>
        event EventHandler<IGuardianStringSettingChanged> SettingChanged;
    }

    /// <summary>
    /// Old and new copies of a string setting around one change.
    /// </summary>
    public interface IGuardianStringSettingChanged
    {
        IGuardianStringSetting NewSetting { get; }
        IGuardianStringSetting OldSetting { get; }
    }

    /// <summary>
    /// Accessor and notifier to Guardian Settings of type string.
    /// </summary>
    public interface IGuardianStringSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Changes the value of a setting.
        /// </summary>
        /// <param name="id">The setting id.</param>
        /// <param name="value">New Value for Setting(s)</param>
        /// <returns>true if successful and triggers all settings changed event(s).</returns>
        bool ModifySetting(Guid id, string value);
        /// <summary>
        /// Changes the value of a setting.
        /// </summary>
        /// <param name="internalDescription">The setting internal name.</param>
        /// <param name="value">New Value for Setting(s)</param>
        /// <returns>true if successful and triggers all settings changed event(s).</returns>
        bool ModifySetting(string internalDescription, string value);
        /// <summary>
        /// Gets the value of a setting.
        /// </summary>
        /// <param name="internalName">The setting internal name.</param>
        /// <returns>Setting Value (string) or null</returns>
        string GetValue(string internalName);
        /// <summary>
        /// Gets the value of a setting.
        /// </summary>
        /// <param name="Id">The setting id.</param>
        /// <returns>Setting Value (string) or null</returns>
        string GetValue(Guid Id);
        /// <summary>
        /// Determines whether [contains setting] [the specified name].
        /// </summary>
        /// <param name="internalName">The setting internal name.</param>
        /// <returns>
        ///   <c>true</c> if exists; otherwise, <c>false</c>.
        /// </returns>
        bool SettingExists(string internalName);
        /// <summary>
        /// Determines whether [contains setting] [the specified id.].
        /// </summary>
        /// <param name="id">The setting id.</param>
        /// <returns>
        ///   <c>true</c> if exists; otherwise, <c>false</c>.
        /// </returns>
        bool SettingExists(Guid id);
        /// <summary>
        /// Raised for any string setting that changes, with old and new copies.
        /// </summary>
        event EventHandler<IGuardianStringSettingChanged> SettingChanged;
    }

    /// <summary>
    /// A user with a name and the group Id that restricts their usage.
    /// </summary>
    public interface IGuardianUser

    {
        /// <summary>
        /// Read-only. Moving a user changes GroupId, not Name.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Settable, so a user can move to another group. The Guid should match an
        /// IGuardianGroup.Id.
        /// </summary>
        Guid GroupId { get; set; }
        /// <summary>
        /// The signature levels the user may sign at.
        /// </summary>
        List<IGuardianSignatureLevel> SignatureLevels { get; set; }
    }

    /// <summary>
    /// Manages the users.
    /// </summary>
    public interface IGuardianUserManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the users.
        /// </summary>
        IReadOnlyList<IGuardianUser> Users { get; }

        /// <summary>
        /// Adds the user.
        /// </summary>
        /// <param name="name">The name of the user.</param>
        /// <param name="groupId">The group identifier for the user.</param>
        /// <returns><c>true</c> if the add was successful.</returns>
        bool AddUser(string name, Guid groupId);

        /// <summary>
        /// Adds the user with the given signature levels.
        /// </summary>
        bool AddUser(string name, Guid groupId, List<IGuardianSignatureLevel> signatureLevels);

        /// <summary>
        /// Removes the user.
        /// </summary>
        /// <param name="name">The name of the user.</param>
        /// <returns><c>true</c> if the remove was successful.</returns>
        bool RemoveUser(string name);

        /// <summary>
        /// Determines whether [is valid credentials] [the specified user name].
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <returns><c>true</c> if [is valid credentials] [the specified user name]; otherwise, <c>false</c>.</returns>
        bool IsValidCredentials(string userName, string password);


    }

    /// <summary>
    /// Provides resolution of user account credentials.
    /// </summary>
    public interface IGuardianUserResolver : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the name of the current user.
        /// </summary>
        /// <value>The name of the current user.</value>
        string CurrentUserName { get; }
        /// <summary>
        /// Determines whether [is current user in group] [the specified group].
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>
        ///   <c>true</c> if [is current user in group] [the specified group]; otherwise, <c>false</c>.
        /// </returns>
        bool IsCurrentUserInGroup(IGuardianGroup group);
        /// <summary>
        /// Returns the users of the group that are linked to the current user.
        /// </summary>
        List<IGuardianUser> UsersLinkedToCurrentUser(IGuardianGroup group);
        /// <summary>
        /// Determines whether [is valid credentials] [the specified user name].
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <returns><c>true</c> if [is valid credentials] [the specified user name]; otherwise, <c>false</c>.</returns>
        bool IsValidCredentials(string userName, string password);
    }

    /// <summary>
    /// A summary of the change made to a Setting.
    /// </summary>
    public interface ISettingChangedArgs
    {
        /// <summary>
        /// The setting after the change.
        /// </summary>
        IGuardianSetting NewSetting { get; }
        /// <summary>
        /// The setting before the change. Compare it with NewSetting to find what changed.
        /// </summary>
        IGuardianSetting OldSetting { get; }
    }

    /// <summary>
    /// A summary of change made to a Setting.
    /// </summary>
    public interface ISignatureLevelChangedArgs
    {
        /// <summary>
        /// Despite the names, these hold signature levels, not settings.
        /// </summary>
        IGuardianSignatureLevel NewSetting { get; }
        IGuardianSignatureLevel OldSetting { get; }
    }
}
