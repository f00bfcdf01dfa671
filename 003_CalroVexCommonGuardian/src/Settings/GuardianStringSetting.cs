/*
 * A single string setting with an id, a description, a value and a value for when it is inactive,
 * which raises notifications when its values change. Setting Value compares ordinally, snapshots
 * the setting before and after the change with Clone, raises PropertyChanged and then raises
 * SettingChanged carrying both snapshots. SettingChanged subscriptions go through a lock-guarded
 * custom event. ItemId and InternalDescription are plain properties that raise nothing.
 */
using System;
using CalroVex.Common.PublicInterfaces.Guardian;
namespace CalroVex.Common.Guardian.Settings
{
    internal class GuardianStringSetting : Notifyable,
        IGuardianStringSetting
    {
        private string _valueWhenInactive = "";
        private string _value = "";

        /// <summary>
        /// Construct a Guardian String Setting.
        /// </summary>
        /// <param name="id">Long setting id (example -> SettingConstants.IsActiveSettingGuid)</param>
        /// <param name="internalDescription">Internal description of the setting</param>
        /// <param name="value">Actual value of the setting.</param>
        /// <param name="valueWhenInactive">Value when inactive.</param>
        public GuardianStringSetting(Guid id,
            string internalDescription,
            string value,
            string valueWhenInactive = "")
        {
            ItemId = id;
            InternalDescription = internalDescription;
            _value = value;
            _valueWhenInactive = valueWhenInactive;
        }
        /// <summary>
        /// Copies the four data members of any IGuardianStringSetting; event handlers on the source
        /// are not carried over.
        /// </summary>
        public GuardianStringSetting(IGuardianStringSetting setting)
            : this(setting.ItemId, setting.InternalDescription, setting.Value, setting.ValueWhenInactive)
        {
        }

        public GuardianStringSetting() 
        {
        }
        #region IGuardianStringSetting Members
        public string ValueWhenInactive
        {
            get
            {
                return _valueWhenInactive;
            }
            set
            {
                // Changing the inactive value raises only PropertyChanged, never SettingChanged.
                if (_valueWhenInactive == value)
                {
                    return;
                }
                _valueWhenInactive = value;
                RaisePropertyChanged("ValueWhenInactive");
            }
        }

        public Guid ItemId
        {
            get;set;
        }

        public string InternalDescription
        {
            get;set;
        }
        private object objectLock = new object();
        public event EventHandler<IGuardianStringSettingChanged> SettingChanged
        {
            add
            {
                // Add and remove take objectLock so that concurrent subscribers do not overwrite
                // each other's changes to the delegate.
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
        private event EventHandler<IGuardianStringSettingChanged> _settingChanged = null;
        #endregion

        #region IGuardianSetting Members
        /// <summary>
        /// Value for the setting.
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // An equal value returns early, so a write that changes nothing fires no events.
                if (string.Equals(_value, value))
                {
                    return;
                }
                // Snapshots are taken on both sides of the assignment, so listeners get separate
                // old and new copies that later writes do not alter.
                var oldSetting = (IGuardianStringSetting)this.Clone();
                _value = value;
                var newSetting = (IGuardianStringSetting)this.Clone();
                RaisePropertyChanged("Value");
                // Copying the delegate to a local keeps the null check and the call on the same
                // handler list, even if a handler is removed in between.
                var handler = _settingChanged;
                if (handler != null)
                {
                    var args = new CalroVex.Common.Guardian.Events.StringSettingChangeArgs
                        (newSetting, oldSetting);
                    handler(this, args);
                }
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Builds the copy through the constructor, so only the data members are copied and the
        /// clone has no subscribers.
        /// </summary>
        public object Clone()
        {
            return new GuardianStringSetting(this.ItemId,
             this.InternalDescription,
             this.Value,
             this.ValueWhenInactive);
        }

        #endregion

        #region Overrides
        public override string ToString()
        {
            return string.Format(
                "Guardian String Setting: {0} Id:{1} Value {2}, Value when inactive {3}",
                InternalDescription, ItemId, Value, ValueWhenInactive);
        }
        #endregion
    }
}
