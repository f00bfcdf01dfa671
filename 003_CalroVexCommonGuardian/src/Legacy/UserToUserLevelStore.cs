/*
 * Maps user names to legacy user levels and packs two option flags into one integer. SetUser and
 * UserLevelFromUser both lower-case the name, so lookups ignore case for entries added through
 * SetUser. SetUserDictionary swaps in a whole dictionary only when its contents differ. Change
 * notices are raised for ResultsLog and UserDictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Guardian.Legacy;

namespace CalroVex.Common.Guardian.Legacy
{
    internal class UserToUserLevelStore : ILegacyUserToUserLevelStore
    {
        /// <summary>
        /// Bit values within Options; each flag property reads and writes only its own bit.
        /// </summary>
        private enum GuardianOption
        {
            Active = 0x00000001,
            ResultsLog = 0x00000002
        }

        private IGuardianLogger _logger;

        private Dictionary<string, LegacyGuardianUserLevelEnum> _userDictionary =
            new Dictionary<string, LegacyGuardianUserLevelEnum>();

        public UserToUserLevelStore(IGuardianLogger logger, bool guardianEnabled = true)
        {
            _logger = logger;
        }

        public bool Active
        {
            get => (Options & (int) GuardianOption.Active) > 0;

            // Sets or clears bit 1 alone: with Options at 3, setting Active to false gives 3 & ~1
            // = 2, which leaves ResultsLog on. Unlike ResultsLog, no change notice is raised.
            set => Options = value
                ? Options | (int) GuardianOption.Active
                : Options & ~(int) GuardianOption.Active;
        }

        public bool ResultsLog
        {
            get => (Options & (int) GuardianOption.ResultsLog) > 0;

            set
            {
                Options = value
                    ? Options | (int) GuardianOption.ResultsLog
                    : Options & ~(int) GuardianOption.ResultsLog;

                RaisePropertyChanged("ResultsLog");
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public Dictionary<string, LegacyGuardianUserLevelEnum> UserDictionary
        {
            get => _userDictionary;
            private set
            {
                _userDictionary = value;
                RaisePropertyChanged("UserDictionary");
            }
        }

        public int Options { get; set; }

        public void SetUser(string userName,
            LegacyGuardianUserLevelEnum level)
        {
            // Lower-casing makes Bob and bob the same key; an existing key has its level
            // overwritten, a new one is added, and a null name throws.
            userName = userName.ToLower();
            if (!UserDictionary.ContainsKey(userName))
            {
                UserDictionary.Add(userName, level);
            }
            else
            {
                UserDictionary[userName] = level;
            }
        }

        public void SetUserDictionary(Dictionary<string, LegacyGuardianUserLevelEnum> userDictionaryIn)
        {
            var hasChanged = false;

            // Both directions are checked: a key only in the current map, a key only in the
            // incoming one, or a different level on a shared key counts as a change. For example,
            // current {a: X} against incoming {a: X, b: Y} differs on b.
            foreach (var u in UserDictionary.Keys)
            {
                if (userDictionaryIn.ContainsKey(u))
                {
                    if (UserDictionary[u] != userDictionaryIn[u])
                    {
                        hasChanged = true;
                    }
                }
                else
                {
                    hasChanged = true;
                }
            }

            foreach (var u in userDictionaryIn.Keys)
            {
                if (!UserDictionary.ContainsKey(u))
                {
                    hasChanged = true;
                }
            }

            if (hasChanged)
            {
                // The incoming dictionary is kept by reference and its keys are not lower-cased,
                // so the caller's later edits show here.
                UserDictionary = userDictionaryIn;
            }
        }

        public LegacyGuardianUserLevelEnum UserLevelFromUser(string userName)
        {
            userName = userName.ToLower();
            // Unknown names yield None rather than throwing.
            var userLevel = LegacyGuardianUserLevelEnum.None;
            if (UserDictionary.Keys.Contains(userName))
            {
                userLevel = UserDictionary[userName];
            }

            return userLevel;
        }
    }
}
