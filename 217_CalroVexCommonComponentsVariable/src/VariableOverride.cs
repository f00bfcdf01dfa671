using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// An override applied to a variable by a test setup without modifying the variable's settings.
    /// </summary>
    [Serializable]
    public class VariableOverride : IVariableOverride, ISerializable, IVeryFastSerializable, IVersionable, IDeepCopyableFrom
    {
        /// <summary>
        /// Holds the setting overrides for one variable; each entry is unique by setting plus
        /// attributes or index, so adding a matching entry replaces its value rather than
        /// appending.
        /// </summary>
        private SuperList<VariableSettingOverride> _overrideSettings;

        private TAGuid _variableId;

        private const int SerializationVersion = 1;

        /// <summary>
        /// Create a new empty Override.
        /// </summary>
        public VariableOverride()
            : this(Guid.Empty)
        {
        }

        /// <summary>
        /// Create a new override and associate it with a variable. 
        /// </summary>
        public VariableOverride(Guid variableId)
        {
            // The Guid is wrapped in TAGuid here, and VariableId unwraps it on read; the
            // parameterless constructor passes Guid.Empty.
            _variableId = new TAGuid(variableId);
            _overrideSettings = new SuperList<VariableSettingOverride>();
        }

        /// <summary>
        /// Create a new override by copying an existing one. 
        /// </summary>
        public VariableOverride(VariableOverride source)
        {
            // With a null source neither field is assigned, so the list stays null; Count and
            // AddSetting on that object then throw, while FindSetting returns null.
            if (source != null)
            {
                VariableId = source.VariableId;
                _overrideSettings = new SuperList<VariableSettingOverride>();
                foreach (var setting in source._overrideSettings)
                {
                    // Each setting is copied through its copy constructor, so later changes to the
                    // source's entries do not reach this copy.
                    _overrideSettings.Add(new VariableSettingOverride(setting));
                }
            }
        }

        #region ISerializable

        /// <summary>
        /// Suport ISerializable.
        /// </summary>
        protected VariableOverride(SerializationInfo info, StreamingContext context)
        {
            // Only the null check runs here; no fields are restored, so an object built this way
            // has a null list.
            if (info == null)
            {
                throw new ArgumentNullException("info", string.Format(VariablesResources.VariableFailure, "Serialization info cannot be null"));
            }
        }

        /// <summary>
        /// Serialization.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info", string.Format(VariablesResources.VariableFailure, "Serialization info cannot be null"));
            }

            // Only the version number is written; the settings are carried by the fast
            // serialization path instead.
            info.AddValue("version", SerializationVersion);
        }

        #endregion
        #region public methods

        /// <summary>
        /// Gets or sets the variable Id.
        /// </summary>
        public Guid VariableId
        {
            get { return _variableId.Id; }
            set { _variableId = new TAGuid(value); }
        }

        /// <summary>
        /// Count of override settings.
        /// </summary>
        public int Count
        {
            get { return _overrideSettings.Count; }
        }

        /// <summary>
        /// Adds an override setting.
        /// </summary>
        public void AddSetting(OverrideSetting variableSetting, object value)
        {
            AddSetting(variableSetting, null, value);
        }

        /// <summary>
        /// Add an override setting.
        /// </summary>
        public void AddSetting(OverrideSetting variableSetting, IVariablePreferences attributes, object value)
        {
            // Validation runs before the list is touched, so a rejected value leaves the
            // collection and its listeners unchanged.
            Variable.CheckOverrideSetting(variableSetting, attributes, 0, value);    // check, and throw if appropriate

            // Replace any existing setting.
            foreach (VariableSettingOverride settingOverride in _overrideSettings)
            {
                // For settings that need attributes, the match needs ExactMatch against the stored
                // attributes; attributes must not be null when such a setting is passed.
                if (settingOverride.VariableSetting == variableSetting &&
                    (!Variable.SettingRequiresAttributes(variableSetting) || attributes.ExactMatch(settingOverride.Attributes)))
                {
                    settingOverride.OverrideValue = value;
                    OnSettingChanged();
                    return;
                }
            }

            // The index is fixed at 0 on this path, because an attribute-keyed setting is not told
            // apart by index.
            _overrideSettings.Add(new VariableSettingOverride(variableSetting, attributes, 0, value));

            OnSettingChanged();
        }

        /// <summary>
        /// Add an override setting.
        /// </summary>
        public void AddSetting(OverrideSetting variableSetting, int index, object value)
        {
            Variable.CheckOverrideSetting(variableSetting, null, index, value);    // check, and throw if appropriate

            // Replace any existing setting
            foreach (VariableSettingOverride settingOverride in _overrideSettings)
            {
                // Settings that do not need an index match on the setting alone, so any existing
                // entry for that setting is overwritten whatever its index.
                if (settingOverride.VariableSetting == variableSetting &&
                    (!Variable.SettingRequiresIndex(variableSetting) || settingOverride.Index == index))
                {
                    settingOverride.OverrideValue = value;
                    OnSettingChanged();
                    return;
                }
            }

            _overrideSettings.Add(new VariableSettingOverride(variableSetting, null, index, value));

            OnSettingChanged();
        }

        /// <summary>
        /// Add an override setting.
        /// </summary>
        public void AddSetting(VariableSettingOverride overrideSetting)
        {
            if (overrideSetting == null)
            {
                throw new ArgumentNullException("overrideSetting", "The override setting cannot be null.");
            }

            // Replace any existing setting
            foreach (VariableSettingOverride settingOverride in _overrideSettings)
            {
                // The index and, for attribute-keyed settings, the attributes are compared, so only
                // an entry with the same setting and key is replaced.
                if (settingOverride.VariableSetting == overrideSetting.VariableSetting &&
                    (!Variable.SettingRequiresIndex(overrideSetting.VariableSetting) ||
                     settingOverride.Index == overrideSetting.Index) &&
                    (!Variable.SettingRequiresAttributes(overrideSetting.VariableSetting) ||
                     (settingOverride.Attributes == null ? overrideSetting.Attributes == null : settingOverride.Attributes.ExactMatch(overrideSetting.Attributes))))
                {
                    settingOverride.OverrideValue = overrideSetting.OverrideValue;
                    OnSettingChanged();
                    return;
                }
            }

            // A copy is stored, so the caller can go on changing its own instance without
            // affecting this collection.
            _overrideSettings.Add(new VariableSettingOverride(overrideSetting));

            OnSettingChanged();
        }

        /// <summary>
        /// Clear all the settings
        /// </summary>
        public void Clear()
        {
            // The event fires even when the list was already empty.
            _overrideSettings.Clear();

            OnSettingChanged();
        }

        /// <summary>
        /// Remove an override setting.
        /// </summary>
        public void RemoveSetting(OverrideSetting variableSetting, IVariablePreferences attributes)
        {
            // Only the first matching entry is removed, and removal stops the loop straight away;
            // going on after Remove would invalidate the enumerator.
            foreach (VariableSettingOverride settingOverride in _overrideSettings)
            {
                if (settingOverride.VariableSetting == variableSetting &&
                    (!Variable.SettingRequiresAttributes(variableSetting) ||
                     settingOverride.Attributes.ExactMatch(attributes)))
                {
                    // Nothing is raised when no entry matches.
                    _overrideSettings.Remove(settingOverride);
                    OnSettingChanged();
                    return;
                }
            }
        }

        /// <summary>
        /// Remove an override setting.
        /// </summary>
        public void RemoveSetting(OverrideSetting variableSetting, int index)
        {
            foreach (VariableSettingOverride settingOverride in _overrideSettings)
            {
                if (settingOverride.VariableSetting == variableSetting &&
                    (!Variable.SettingRequiresIndex(variableSetting) || index == settingOverride.Index))
                {
                    _overrideSettings.Remove(settingOverride);
                    OnSettingChanged();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns a list of all settings.
        /// </summary>
        public List<VariableSettingOverride> ListSettings()
        {
            SuperList<VariableSettingOverride> list = new SuperList<VariableSettingOverride>();
            // The returned list is new, but it holds the same setting objects; changing an entry
            // through it changes this override without raising SettingChanged.
            list.CopyFrom(_overrideSettings);
            return list;
        }

        /// <summary>
        /// Find an override setting.
        /// </summary>
        public object FindSetting(OverrideSetting variableSetting)
        {
            // Settings that need attributes return null here, without searching the list.
            if (Variable.SettingRequiresAttributes(variableSetting))
            {
                return null;
            }
            return FindSetting(variableSetting, null, 0);
        }

        /// <summary>
        /// Find an override setting.
        /// </summary>
        public object FindSetting(OverrideSetting variableSetting, IVariablePreferences attributes, int index)
        {
            if (_overrideSettings != null)
            {
                foreach (VariableSettingOverride settingOverride in _overrideSettings)
                {
                    if (settingOverride.VariableSetting == variableSetting)
                    {
                        // An entry with null attributes matches any request for an attribute-keyed
                        // setting, so it acts as a default; the first match in list order wins.
                        if (Variable.SettingRequiresAttributes(variableSetting))
                        {
                            if (settingOverride.Attributes != null)
                            {
                                // This uses a value match through MatchAll, which is looser than
                                // the ExactMatch used when adding and removing entries.
                                if (settingOverride.Attributes.MatchAll(attributes, AttributeMatchType.MatchValue))
                                {
                                    return settingOverride.OverrideValue;
                                }
                            }
                            else
                            {
                                return settingOverride.OverrideValue;
                            }
                        }
                        else if (Variable.SettingRequiresIndex(variableSetting))
                        {
                            if (index == settingOverride.Index)
                            {
                                return settingOverride.OverrideValue;
                            }
                        }
                        else
                        {
                            return settingOverride.OverrideValue;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// return the specified override setting value as an integer if it is found in the list.
        /// </summary>
        /// <param name="setting">The setting to find</param>
        /// <param name="attributes">Attributes (null if not required)</param>
        /// <param name="index">Setting index (not required)</param>
        /// <param name="value">The value that was found</param>
        /// <returns>True, if the setting was found</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index, out int value)
        {
            object o = FindSetting(setting, attributes, index);
            if (o != null)
            {
                // The value must have been stored as an int; a value of another type makes this
                // unboxing throw instead of returning false.
                value = (int)o;
                return true;
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// return the specified override setting value as a double if it is found in the list.
        /// </summary>
        /// <param name="setting">The setting to find</param>
        /// <param name="attributes">Attributes (null if not required)</param>
        /// <param name="index">Setting index (not required)</param>
        /// <param name="value">The value that was found</param>
        /// <returns>True, if the setting was found</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index, out double value)
        {
            object o = FindSetting(setting, attributes, index);
            if (o != null)
            {
                value = (double)o;
                return true;
            }

            // NaN marks "not found", so callers should use the return value rather than compare
            // against a default.
            value = double.NaN;
            return false;
        }

        /// <summary>
        /// return the specified override setting value as a string if it is found in the list.
        /// </summary>
        /// <param name="setting">The setting to find</param>
        /// <param name="attributes">Attributes (null if not required)</param>
        /// <param name="index">Setting index (not required)</param>
        /// <param name="value">The value that was found</param>
        /// <returns>True, if the setting was found</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index, out string value)
        {
            object o = FindSetting(setting, attributes, index);
            if (o != null)
            {
                value = (string)o;
                return true;
            }

            // An empty string is returned when nothing is found, so a real empty value can only be
            // told apart by the return value.
            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Clone an existing override.
        /// </summary>
        public virtual IVariableOverride Clone()
        {
            // The new clone copies VariableId; CopyFrom on the list may share the setting
            // objects with this override.
            VariableOverride clone = new VariableOverride { VariableId = VariableId, _overrideSettings = new SuperList<VariableSettingOverride>() };
            clone._overrideSettings.CopyFrom(_overrideSettings);
            return clone;
        }

        /// <summary>
        /// Standard override of ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Variableoverride {0} count {1}", VariableId, Count);
        }

        /// <summary>
        /// Event handler for when a VariableOverride setting changes
        /// </summary>
        public event EventHandler SettingChanged;

        #endregion

        private void OnSettingChanged()
        {
            // The delegate is copied first so that a handler removed on another thread between the
            // check and the call cannot cause a null call.
            EventHandler handler = SettingChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #region IVeryFastSerializable

        /// <summary>
        /// Gets the object type ID.
        /// </summary>
        public short ObjectTypeId
        {
            // This type id is written into the stream, so it must stay unique and unchanged or
            // existing data will fail to read.
            get { return 10240; }
        }

        /// <summary>
        /// Fast Read implementation.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return _overrideSettings.FastRead(reader, log, o);
        }

        /// <summary>
        /// Fast write implementation.
        /// </summary>
        private void FastWriteContent(BinaryWriter writer, object o)
        {
            _overrideSettings.FastWrite(writer, o);
        }

        #endregion

        #region IVersionable

        /// <summary>
        /// Gets the version of this object as it is to be Serialized.
        /// </summary>
        public byte Version
        {
            get { return 1; }
        }

        #endregion

        #region IFastSerializable

        /// <summary>
        /// Fast Read.
        /// </summary>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            byte contentVersion;
            int contentLength;
            // PreRead checks the type id and version before anything is read; the content and
            // PostRead only run when that check passes.
            bool retVal = helper.PreRead(out contentVersion, out contentLength);
            if (retVal)
            {
                retVal = FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return retVal;
        }

        /// <summary>
        /// Fast write.
        /// </summary>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);

            helper.PreWrite();
            FastWriteContent(writer, o);
            helper.PostWrite();
        }

        #endregion

        #region IDeepCopyable

        /// <summary>
        /// Copy this object from another object of the same type.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            CheckParameter.ForMismatchedType(o, this, null);
            VariableOverride source = (VariableOverride)o;

            // Settings are merged through AddSetting, so existing entries are kept, matching ones
            // are replaced, and the event fires once for each setting; VariableId is not copied.
            foreach (VariableSettingOverride vso in source._overrideSettings)
            {
                AddSetting(vso);
            }
        }

        #endregion
    }
}
