using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;

namespace CalroVex.Common.Guardian.Groups
{
	using AppDefaults;
	using PublicInterfaces.Guardian;
	using Events;

	///<summary>
	/// Takes care of which listed groups the user is part of.
	///</summary>
	[JsonObject(MemberSerialization.OptIn)]
	internal class GuardianGroupManager : Notifyable, IGuardianGroupManager, IGuardianGroupsDefaults
	{
		#region Private fields

		private List<IGuardianGroup> _groups = new List<IGuardianGroup>();

		public List<IGuardianGroup> _defaults;

		private ICurrentGuardianUser _currentUser;

		public IGuardianUserResolver _userResolver;

		private IGuardianLogger _logger;


		#endregion Private fields

		#region Constructors
		/// <summary>
		/// Builds the working list from wrapped copies of the given groups; when initialGroups is
		/// null the working list starts out holding the same wrapped default instances, so changes
		/// to those groups also change DefaultGroups.
		/// </summary>
		public GuardianGroupManager(IGuardianLogger logger,IGuardianUserResolver userResolver, List<IGuardianGroup> defaultList, List<IGuardianGroup> initialGroups = null)
		{
			Logger = logger;
			_userResolver = userResolver;
			_defaults = new List<IGuardianGroup>();
			if (defaultList != null)
			{
				foreach (IGuardianGroup group in defaultList)
				{
				_defaults.Add(new GuardianGroup(logger,group));	
				}
			}
			// A non-null initialGroups, even an empty one, replaces the defaults entirely; an
			// empty list gives a manager with no groups.
			if (initialGroups != null)
			{
				List<IGuardianGroup> groups = new List<IGuardianGroup>();
				foreach (IGuardianGroup group in initialGroups)
				{
					groups.Add(new GuardianGroup(logger, group));
				}
				_groups.AddRange(groups);
				return;
			}
			_groups.AddRange(_defaults);
		}

		/// <summary>
		/// Leaves the logger, resolver, defaults and current user null; calls that read them fail
		/// until they are set.
		/// </summary>
		public GuardianGroupManager() { }
		#endregion Constructors

		#region Public methods
		/// <summary>Returns whether the input group contains the windows user logged in</summary>
		/// <param name="group"></param>
		public bool DoesGroupContainLoggedInWindowsUser(IGuardianGroup group)
		{
			return _userResolver.IsCurrentUserInGroup(group);
		}

		public List<IGuardianUser> ReturnUsersOfAssociatedGroup(IGuardianGroup group)
		{
			return _userResolver.UsersLinkedToCurrentUser(group);
		}
		#endregion Public methods

		#region Properties

		public IGuardianLogger Logger
		{
			get
			{
				return _logger;
			}
			set
			{
				_logger = value;
				// Setting a null logger keeps the groups' existing loggers. The cast requires
				// every listed group to be a GuardianGroup.
				if (_logger != null)
				{
					foreach (GuardianGroup group in Groups)
					{
						group.Logger = _logger;
				}
				}
			}
		}

		/// <summary>
		/// Must be called before ResetAllGroups, AddGroup or RemoveGroup(string), which read the
		/// current user's permission without a null check.
		/// </summary>
		public void SetCurrentUser(ICurrentGuardianUser currentUser)
		{
			_currentUser = currentUser;
			foreach (GuardianGroup group in _groups)
			{
				group.SetCurrentUser(_currentUser);
			}
		}

		public IGuardianGroup this [Guid id]
		{
			get { return _groups.FirstOrDefault(x => x.Id == id); }
		}

		///<summary>The list groups that the user is potentially associated with.</summary>
		[JsonProperty]
		public IReadOnlyList<IGuardianGroup> Groups
		{
			get { return _groups; }
			// The cast requires the assigned list to be a List of IGuardianGroup, as when Json
			// deserializes it; any other IReadOnlyList throws InvalidCastException.
			set { _groups = (List<IGuardianGroup>)value; }
		}

		///<summary> List of the default groups </summary>
		public List<IGuardianGroup> DefaultGroups => _defaults;
		#endregion Properties



		#region IGuardianGroupsManager

		/// <summary>
		/// Removes the specified user group from the application (based on id).
		/// </summary>
		/// <param name="group">The specific user group</param>
		public bool RemoveGroup(IGuardianGroup group)
		{
			if (group == null)
			{
				return false;
			}
			else
			{
				return RemoveGroup(group.Id);
			}
		}

		/// <summary>
		/// Resets the currently available user groups to the default.
		/// </summary>
		public bool ResetAllGroups()
		{
			if (!_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid))
			{
				return false;
			}

			// Only the list is new; it holds the same default instances, so later edits to a group
			// also change the default. Unlike add and remove, nothing is logged here.
			List<IGuardianGroup> copies = new List<IGuardianGroup>();
			foreach (IGuardianGroup item in _defaults)
			{
				copies.Add(item);
			}
			this._groups = copies;
			RaisePropertyChanged(nameof(Groups));
			return true;
		}

		/// <summary>
		/// Adds a new group to the application if the specified group id does not already exist. Optional parameters provide for overriding default settings for the group and
		/// for overriding the default users associated with the group.
		/// </summary>
		/// <param name="name">The name of the group to add.</param>
		/// <param name="id">The unique id of the group</param>
		/// <param name="settings">The settings for the group to add.</param>
		/// <param name="users">The list of users for the group to add.</param>
		/// <returns>True if the group was added; false otherwise.</returns>
		public bool AddGroup(string name, Guid id, List<IGuardianSetting> settings, List<IGuardianUser> users = null)
		{
			if (!_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid))
			{
				return false;
			}
			// Duplicate ids are refused, but names are not checked, so two groups can share a
			// name.
			if (_groups.Any(x => x.Id == id))
			{
				return false;
			}

			var newGroup = new GuardianGroup(Logger, name, id, settings, users);
			// The new group gets the current user before it is listed, matching the groups set up
			// through SetCurrentUser.
			newGroup.SetCurrentUser(_currentUser);
			_groups.Add(newGroup);
			Logger.LogMessage(new GuardianEventArg(NotificationMessageEnum.LevelAdded, name));
			RaisePropertyChanged(nameof(Groups));
			return true;
		}

		/// <summary>
		/// Removes the specified group from the application.
		/// </summary>
		/// <param name="name">The group to remove.</param>
		/// <returns>true if the group was removed; false otherwise.</returns>
		public bool RemoveGroup(string name)
		{
			if (!_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid))
			{
				return false;
			}
			// Matching is by exact name; with duplicate names only the first match is removed.
			if (!_groups.Any(x => x.Name == name))
			{
				return false;
			}
			_groups.Remove(_groups.First(x => x.Name == name));
			Logger.LogMessage(new GuardianEventArg(NotificationMessageEnum.LevelRemoved, name));
			RaisePropertyChanged(nameof(Groups));

			return true;
		}

		/// <summary>
		/// Removes the specified group from the application.
		/// </summary>
		/// <param name="id">The id of the group to remove.</param>
		/// <returns>true if the group was removed; false otherwise.</returns>
		public bool RemoveGroup(Guid id)
		{
			// Returns false when the id is absent without checking permission; otherwise the
			// permission is checked and the group with that id is removed.
			if (!_groups.Any(x => x.Id == id))
			{
				return false;
			}
			if (!_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid))
			{
				return false;
			}
			int index = _groups.FindIndex(x => x.Id == id);
			string name = _groups[index].Name;
			_groups.RemoveAt(index);
			Logger.LogMessage(new GuardianEventArg(NotificationMessageEnum.LevelRemoved, name));
			RaisePropertyChanged(nameof(Groups));
			return true;
		}


		#endregion IGuardianGroupsManager

	}


}
