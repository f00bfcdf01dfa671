/*
 * Holds one on/off flag with its id, internal description and the value used when the guardian is
 * inactive. Setting IsEnabled to a different value raises PropertyChanged and then SettingChanged,
 * passing copies of the setting taken before and after the change.
 */
using System;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.Guardian.Events;

namespace CalroVex.Common.Guardian.Settings
{
    /// <summary>
    /// A single setting for Guardian Settings
    /// </summary>
    internal class GuardianSetting : Notifyable, IGuardianSetting, ICloneable
    {
        #region Events
        /// <summary>
        /// Add and remove both lock objectLock, so concurrent subscribe and unsubscribe calls on
        /// the private handler list run one at a time.
        /// </summary>
        public event EventHandler<ISettingChangedArgs> SettingChanged
        {
            add
            {
                lock (objectLock)
                {
                    _settingChanged += value;
                }
            }
            remove
            {
                lock (objectLock)
                {
                    _settingChanged -= value;
                }
            }
        }

        private event EventHandler<ISettingChangedArgs> _settingChanged;
        #endregion

        /// <summary>
        /// Where the actual data is stored
        /// </summary>
        private bool _isEnabled;

        public GuardianSetting(Guid id, string internalDescription, bool isEnabled, bool valueWhenInactive = true)
        {
            ItemId = id;
            InternalDescription = internalDescription;
            // Writes the backing field directly, so constructing a setting raises no events.
            _isEnabled = isEnabled;
            ValueWhenInactive = valueWhenInactive;
        }

        /// <summary>
        /// Create a clone of the given setting
        /// </summary>
        /// <param name="setting"></param>
        public GuardianSetting(IGuardianSetting setting) : this(setting.ItemId, setting.InternalDescription, setting.IsEnabled, setting.ValueWhenInactive)
        {
            
        }

        /// <summary>
        /// Default constructor for JSON
        /// </summary>
        public GuardianSetting()
        {
            
        }
        /// <summary>
        /// Value when feature guardian is disabled
        /// </summary>
        public bool ValueWhenInactive { get; set; }

        /// <summary>
        /// Id for this setting
        /// </summary>
        public Guid ItemId { get; set; }

        public string InternalDescription { get; set; }

        /// <summary>
        /// Is the feature enabled
        /// </summary>
        public  bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Assigning the current value returns here, so no copies are made and no events
                // fire.
                if (_isEnabled == value)
                    return;

                // Separate copies taken before and after the write give handlers the old and new
                // values, and later changes to this instance don't alter them.
                var oldSetting = (GuardianSetting)Clone();
                _isEnabled = value;
                var newSetting = (GuardianSetting)Clone();
                // PropertyChanged is raised before SettingChanged, so property listeners see the
                // change first.
                RaisePropertyChanged("IsEnabled");

                // Copying the delegate to a local keeps the null check and the call on the same
                // handler list even if a handler is removed in between.
                var handler = _settingChanged;
                if (handler != null)
                {
                    var args = new SettingChangeArgs(newSetting, oldSetting);
                    handler(this, args);
                }

            }
        }

        public object Clone()
        {
            // The copy has no subscribers, and passing IsEnabled through the constructor raises no
            // event.
            return new GuardianSetting(ItemId, InternalDescription, IsEnabled, ValueWhenInactive);
        }

        /// <summary>
        /// Debugging output
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("Guardian Setting: {0} Id:{1} Value {2}, Value when inactive {3}", InternalDescription, ItemId, IsEnabled, ValueWhenInactive);
        }

        private readonly object objectLock = new object();
    }
}
