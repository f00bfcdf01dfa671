using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.Guardian.Events;
using System.Collections.Concurrent;

namespace CalroVex.Common.Guardian.Signatures
{
    /// <summary>
    /// Keeps the list of signature levels. Only a current user who has the user-settings permission
    /// may change it. Any change is copied onto the matching levels held by each user and is logged
    /// through the guardian.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    class GuardianElectronicSignatureManager : Notifyable, IElectronicSignatureManager
    {
        /// <summary>
        /// While this is null, SetSignatureLevel and RemoveSignatureLevel return false without
        /// changing anything.
        /// </summary>
        private ICurrentGuardianUser _currentUser;
        /// <summary>
        /// Every entry is a GuardianSignatureLevel made by this class, so the casts in
        /// SetSignatureLevel hold.
        /// </summary>
        private List<IGuardianSignatureLevel> _levels = new List<IGuardianSignatureLevel>();
        public IGuardian Guardian;

        /// <summary>
        /// The levels go through the Levels setter, so they are copied and a change is raised; a
        /// null list leaves the set empty.
        /// </summary>
        public GuardianElectronicSignatureManager(IGuardian guardian, List<IGuardianSignatureLevel> signatures=null)
        {
            Guardian = guardian;
            if (signatures != null)
                Levels = signatures;

        }

#nullable enable
        public void SetCurrentUser(ICurrentGuardianUser? currentUser)
        {
            _currentUser = currentUser;
        }

        /// <summary>
        /// Values are copied both ways. Changing an object returned by the getter does not change
        /// the stored level.
        /// </summary>
        [JsonProperty]
        public List<IGuardianSignatureLevel> Levels
        {
            get
            {
                var levels = new List<IGuardianSignatureLevel>();
                foreach (var item in _levels) 
                    levels.Add(new GuardianSignatureLevel(item));
 
                return levels;
            }
            set
            {
                // A null value is ignored and keeps the current levels; an empty list clears them.
                if (value != null)
                {
                    _levels.Clear();

                    foreach (var item in value)
                        _levels.Add(new GuardianSignatureLevel(item));

                    RaisePropertyChanged(nameof(Levels));
                }
            }
        }

        /// <summary>
        /// Equal levels are allowed. Current 2 and new 2 gives true, current 3 and new 1 gives
        /// false.
        /// </summary>
        public bool CanSign(int currentSignatureLevel, int newSignatureLevel)
        {
            return newSignatureLevel >= currentSignatureLevel;
        }

        /// <summary>
        /// Adds a level when its UniqueIdentifier is new, otherwise updates the stored level in
        /// place. Returns false only when no permitted current user is set.
        /// </summary>
        public bool SetSignatureLevel(IGuardianSignatureLevel level)
        {
            if (_currentUser == null || !_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettings))
                return false;

            GuardianSignatureLevel gl;
            // Matching is done only by UniqueIdentifier, so a new meaning under an existing id is
            // treated as an update, not as a second level.
            if (!_levels.Any(x => x.UniqueIdentifier == level.UniqueIdentifier))
            {
                gl = new GuardianSignatureLevel(level);
                _levels.Add(gl);
                RaisePropertyChanged(nameof(Levels));
                Guardian.LogMessage(new GuardianEventArg(NotificationMessageEnum.ElectronicSignatureAdded, gl));
                return true;
            }

            var glfound = _levels.FirstOrDefault(x => x.UniqueIdentifier == level.UniqueIdentifier);
            if (glfound == null) return false;

            // When nothing has changed it returns true, with no event and no log entry.
            if (glfound.MeaningOfSignature == level.MeaningOfSignature && glfound.SignatureLevel == level.SignatureLevel)
                return true;

            // The old values are saved before the stored level is changed, so the log entry can
            // carry both old and new values.
            var oldlevel = new GuardianSignatureLevel(glfound.UniqueIdentifier, glfound.MeaningOfSignature, glfound.SignatureLevel);
            ((GuardianSignatureLevel)glfound).MeaningOfSignature = level.MeaningOfSignature;
            ((GuardianSignatureLevel)glfound).SignatureLevel = level.SignatureLevel;
            // User copies are matched by UniqueIdentifier. They are updated only if they are
            // GuardianSignatureLevel instances; other kinds of level are left as they are.
            foreach (var user in Guardian.UserManager.Users)
                if (user.SignatureLevels.FirstOrDefault(x => x.UniqueIdentifier == level.UniqueIdentifier) is GuardianSignatureLevel ul)
                {
                    ul.MeaningOfSignature = level.MeaningOfSignature;
                    ul.SignatureLevel = level.SignatureLevel;
                }

            Guardian.LogMessage(new GuardianEventArg(NotificationMessageEnum.ElectronicSignatureModified, new SignatureLevelChangedArgs( level, oldlevel)));
            RaisePropertyChanged(nameof(Levels));
            return true;
        }

        /// <summary>
        /// Removes the level from this manager and from each user's list. The log entry and the
        /// returned result refer to the passed object, not to the removed copy.
        /// </summary>
        public bool RemoveSignatureLevel(IGuardianSignatureLevel level)
        {
            if (level == null) return false;

            if (_currentUser == null || !_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettings))
                return false;

            if (!_levels.Any(x => x.UniqueIdentifier == level.UniqueIdentifier)) return false;
            // The level is removed by id, not by reference, because the caller's object is usually
            // a copy taken from Levels.
            _levels.Remove(_levels.First(x => x.UniqueIdentifier == level.UniqueIdentifier));
            foreach (var user in Guardian.UserManager.Users)
            {
                var l = user.SignatureLevels.FirstOrDefault(x => x.UniqueIdentifier == level.UniqueIdentifier);
                if (l != null)
                    user.SignatureLevels.Remove(l);
            }
            RaisePropertyChanged(nameof(Levels));
            Guardian.LogMessage(new GuardianEventArg(NotificationMessageEnum.ElectronicSignatureRemoved, level));
            return true;

        }

        public bool RemoveSignatureLevel(Guid Id)
        {
            // An unknown id gives null, which the null check in the overload above turns into
            // false.
            return RemoveSignatureLevel(_levels.FirstOrDefault(x => x.UniqueIdentifier == Id));
        }

        public bool RemoveSignatureLevel(string name)
        {
            // When several levels share a meaning, only the first one in list order is removed.
            return RemoveSignatureLevel(_levels.FirstOrDefault(x => x.MeaningOfSignature == name));
        }
    }

    public class GuardianSignature : IGuardianSignature
    {
        /// <summary>
        /// The meaning, level number and id are wrapped into one GuardianSignatureLevel; they are
        /// not stored as separate fields.
        /// </summary>
        public GuardianSignature(string user, DateTime dateAndTime, string meaningOfSignature, string enteredFullName, string comment, int signatureLevel, Guid id)
        {
            User = user;
            DateAndTime = dateAndTime;
            EnteredFullName = enteredFullName;
            Comment = comment;
            SignatureLevel = new GuardianSignatureLevel( id, meaningOfSignature, signatureLevel);
        }

        public GuardianSignature()
        {
           
        }
       
        public string User { get; set; }
        public DateTime DateAndTime { get; set; }   
        public IGuardianSignatureLevel SignatureLevel{get;set;}
        public string EnteredFullName { get; set; }

        public string Comment {get;set;}

        /// <summary>
        /// The flag is not used. The level is shown through its own ToString, for example "Approved
        /// (2)".
        /// </summary>
        public virtual string ToString(bool v)
        {
            return string.Format("{0} {1} {2} {3} {4}", User, this.EnteredFullName, this.DateAndTime.ToString(), this.SignatureLevel, this.Comment);
        }

    }

    /// <summary>
    /// Raises a change only when a value really differs, so setting the same value again produces
    /// no notification.
    /// </summary>
    public class GuardianSignatureLevel : Notifyable, IGuardianSignatureLevel
    {
        public GuardianSignatureLevel(Guid id, string meaning, int level)
        {
            this.UniqueIdentifier = id;
            this.MeaningOfSignature = meaning;
            this.SignatureLevel = level;
        }
        /// <summary>
        /// Copies the three values, so later changes to the source do not reach this instance.
        /// </summary>
        public GuardianSignatureLevel(IGuardianSignatureLevel level)
        {
            this.UniqueIdentifier = level.UniqueIdentifier;
            this.MeaningOfSignature = level.MeaningOfSignature;
            this.SignatureLevel = level.SignatureLevel;
        }

        public GuardianSignatureLevel()
        {

        }

        public Guid UniqueIdentifier { get; set; }

        private string _meaningOfSignature;
        public string MeaningOfSignature {
            get => _meaningOfSignature;
            set
            {
                // Comparing first also avoids an event when the value is set to null while it is
                // already null.
                if (_meaningOfSignature == value) return;
                _meaningOfSignature = value;
                RaisePropertyChanged(nameof(MeaningOfSignature));
            }
        }

        private int _signaureLevel;
        public int SignatureLevel
        {
            get => _signaureLevel;
            set
            {
                if (_signaureLevel == value) return;
                _signaureLevel = value;
                RaisePropertyChanged(nameof(SignatureLevel));
            }
        }

        public override string ToString()
        {
            return String.Format("{0} ({1})", this.MeaningOfSignature, this.SignatureLevel);
        }
    }
}
