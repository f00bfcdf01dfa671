namespace CalroVex.CommonComponents.Variables
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using Immutable2;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;
    using LegacyTriFileFormat = CalroVex.Common.LegacyTriFileFormat;

    /// <summary>
    /// Stores the override settings of a variable.
    /// </summary>
    [Serializable]
    public class VariableOverride : IVariableOverride, ISerializable,
        IWritable, ILegacyFormatReadable, IVersionable, IDeepCopyableFrom
    {
        #region Private Fields
        /// <summary>
        /// Holds one entry per setting key; the add methods replace an existing entry's value
        /// instead of adding a second one with the same key.
        /// </summary>
        private SuperList<VariableSettingOverride> _overrideSettings;

        private Guid _variableId;
        #endregion

        #region Serialization Version
        private const Int32 SerializationVersion = 1;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableOverride"/> class.
        /// </summary>
        public VariableOverride()
            : this(Guid.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableOverride"/> class.
        /// </summary>
        /// <param name="variableId">The variable id the override is for.</param>
        public VariableOverride(Guid variableId)
        {
            _variableId = variableId;
            // The factory lets the list create empty items when it reads them back from a study
            // file.
            _overrideSettings = new SuperList<VariableSettingOverride>(() => new VariableSettingOverride());
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source object.</param>
        public VariableOverride(VariableOverride source)
        {
            // check constructor argument
            if (source != null)
            {
                // copy basic variables
                VariableId = source.VariableId;

                // make a copy of the collection of override settings
                _overrideSettings = new SuperList<VariableSettingOverride>(() => new VariableSettingOverride());
                // Each entry is copied with the copy constructor, so the two objects share no
                // entries and their attributes are cloned.
                foreach (VariableSettingOverride setting in source._overrideSettings)
                {
                    _overrideSettings.Add(new VariableSettingOverride(setting));
                }
            }
        }

        #region Serialization (new)
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableOverride"/> class
        /// given data that was serialized.
        /// </summary>
        /// <param name="info">A SerializationInfo containing all the data needed to deserialize
        /// the object.</param>
        /// <param name="context">A StreamingContext containing information about the source of
        /// the serialized data.</param>
        protected VariableOverride(SerializationInfo info, StreamingContext context)
        {
            // Check the argument
            if (info == null)
            {
                // The serialization constructor restores no stored fields, so a deserialized
                // instance has no variable id and starts with an empty settings list.
                throw new ArgumentNullException(
                    "info",
                    string.Format(VariablesResources.VariableFailure, "Serialization info cannot be null"));
            }

            _overrideSettings = new SuperList<VariableSettingOverride>(() => new VariableSettingOverride());
        }

        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the object.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Check the argument
            if (info == null)
            {
                // Only the version is written; the id and the settings are not part of this
                // serialized form.
                throw new ArgumentNullException(
                    "info",
                    string.Format(VariablesResources.VariableFailure, "Serialization info cannot be null"));
            }

            //Version
            info.AddValue("version", SerializationVersion);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the variable id.
        /// </summary>
        /// <value>The variable id.</value>
        public Guid VariableId
        {
            get { return _variableId; }
            set { _variableId = value; }
        }

        /// <summary>
        /// Gets the number of overrides in the object.
        /// </summary>
        /// <value>The number of overrides in the object.</value>
        public Int32 Count
        {
            get { return _overrideSettings.Count; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the setting.
        /// </summary>
        /// <param name="variableSetting">The variable setting.</param>
        /// <param name="value">The value.</param>
        public void AddSetting(OverrideSetting variableSetting, Object value)
        {
            // Passing null attributes is accepted only where the setting needs no attributes,
            // because the match below calls ExactMatch on them.
            AddSetting(variableSetting, null, value);
        }

        /// <summary>
        /// Adds the setting.
        /// </summary>
        /// <param name="variableSetting">The variable setting.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="value">The value.</param>
        public void AddSetting(OverrideSetting variableSetting, IVariablePreferences attributes, Object value)
        {
            // check the override setting type
            Variable.CheckOverrideSetting(variableSetting, attributes, 0, value);

            // check to see if the setting exists already
            foreach (VariableSettingOverride setting in _overrideSettings)
            {
                // A setting that needs attributes matches only on an exact attribute match; any
                // other setting matches on its type alone.
                if (setting.VariableSetting == variableSetting
                    && (!Variable.SettingRequiresAttributes(variableSetting)
                        || attributes.ExactMatch(setting.Attributes)))
                {
                    // The value is replaced in place, so the list keeps its order and the count
                    // does not change.
                    setting.OverrideValue = value;
                    OnSettingChanged();
                    return;
                }
            }

            // if not add it
            _overrideSettings.Add(new VariableSettingOverride(variableSetting, attributes, 0, value));

            OnSettingChanged();
        }

        /// <summary>
        /// Adds the setting.
        /// </summary>
        /// <param name="variableSetting">The variable setting.</param>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        public void AddSetting(OverrideSetting variableSetting, Int32 index, Object value)
        {
            // check the override setting type
            Variable.CheckOverrideSetting(variableSetting, null, index, value);

            // check to see if the setting exists already
            foreach (VariableSettingOverride setting in _overrideSettings)
            {
                // A setting that needs an index matches on setting and index; the others match on
                // setting alone.
                if (setting.VariableSetting == variableSetting
                    && (!Variable.SettingRequiresIndex(variableSetting) || setting.Index == index))
                {
                    setting.OverrideValue = value;
                    OnSettingChanged();
                    return;
                }
            }

            // if not add it
            _overrideSettings.Add(new VariableSettingOverride(variableSetting, null, index, value));

            OnSettingChanged();
        }

        /// <summary>
        /// Adds the setting.
        /// </summary>
        /// <param name="overrideSetting">The override setting.</param>
        /// <exception cref="ArgumentNullException">
        /// The variable setting to copy from cannot be null.
        /// </exception>
        public void AddSetting(VariableSettingOverride overrideSetting)
        {
            if (overrideSetting == null)
            {
                // The index overload of AddSetting checks the value, but this overload does not;
                // it matches on index and, for attribute-keyed settings, on attributes.
                throw new ArgumentNullException(
                    "overrideSetting",
                    "The override setting cannot be null.");
            }

            // check to see if the setting exists already
            foreach (VariableSettingOverride setting in _overrideSettings)
            {
                if (setting.VariableSetting == overrideSetting.VariableSetting
                    && (!Variable.SettingRequiresIndex(overrideSetting.VariableSetting)
                        || setting.Index == overrideSetting.Index)
                    && (!Variable.SettingRequiresAttributes(overrideSetting.VariableSetting)
                        || (setting.Attributes == null ? overrideSetting.Attributes == null : setting.Attributes.ExactMatch(overrideSetting.Attributes))))
                {
                    // The incoming object is not stored when it matches; only its value is copied,
                    // so the caller can keep using the argument.
                    setting.OverrideValue = overrideSetting.OverrideValue;
                    OnSettingChanged();
                    return;
                }
            }

            // if not add it
            _overrideSettings.Add(new VariableSettingOverride(overrideSetting));

            OnSettingChanged();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // The event is raised even when the list was already empty.
            _overrideSettings.Clear();
            OnSettingChanged();
        }

        /// <summary>
        /// Removes the setting.
        /// </summary>
        /// <param name="variableSetting">The variable setting.</param>
        /// <param name="attributes">The attributes.</param>
        public void RemoveSetting(OverrideSetting variableSetting, IVariablePreferences attributes)
        {
            // find the setting to remove and remove it
            foreach (VariableSettingOverride setting in _overrideSettings)
            {
                // Returning right after Remove keeps the foreach from going on over a list that
                // was just changed, which would throw.
                if (setting.VariableSetting == variableSetting
                    && (!Variable.SettingRequiresAttributes(variableSetting)
                        || setting.Attributes.ExactMatch(attributes)))
                {
                    _overrideSettings.Remove(setting);
                    OnSettingChanged();
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the setting.
        /// </summary>
        /// <param name="variableSetting">The variable setting.</param>
        /// <param name="index">The index.</param>
        public void RemoveSetting(OverrideSetting variableSetting, Int32 index)
        {
            // find the setting to remove and remove it
            foreach (VariableSettingOverride setting in _overrideSettings)
            {
                // Only the first match is removed; when nothing matches, no event is raised.
                if (setting.VariableSetting == variableSetting
                    && (!Variable.SettingRequiresIndex(variableSetting) || index == setting.Index))
                {
                    _overrideSettings.Remove(setting);
                    OnSettingChanged();
                    return;
                }
            }
        }

        /// <summary>
        /// Removes the first setting of the given kind, whatever its attributes or index.
        /// </summary>
        /// <param name="variableSetting">The variable setting.</param>
        public void RemoveSetting(OverrideSetting variableSetting)
        {
            foreach (VariableSettingOverride setting in _overrideSettings)
            {
                if (setting.VariableSetting == variableSetting)
                {
                    _overrideSettings.Remove(setting);
                    OnSettingChanged();
                    return;
                }
            }
        }

        /// <summary>
        /// Lists the settings.
        /// </summary>
        /// <returns>a deep copy of the variable overrides in the variable override object</returns>
        public List<VariableSettingOverride> ListSettings()
        {
            // The result is a new list holding copies made through CopyFrom, so changes to it do
            // not reach this object.
            var result = new SuperList<VariableSettingOverride>(() => new VariableSettingOverride());
            result.CopyFrom(_overrideSettings);

            return result;
        }

        /// <summary>
        /// Finds the setting.
        /// </summary>
        /// <param name="variableSetting">The variable setting.</param>
        /// <returns>The override setting if found, null otherwise</returns>
        public Object FindSetting(OverrideSetting variableSetting)
        {
            // check to see if the override setting requires attribute or index
            if (Variable.SettingRequiresAttributes(variableSetting))
            {
                // Attribute-keyed settings give null here, and only settings that need no
                // attributes are looked up with null attributes and index 0.
                return null;
            }

            return FindSetting(variableSetting, null, 0);
        }

        /// <summary>
        /// Finds the setting.
        /// </summary>
        /// <param name="variableSetting">The variable setting.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="index">The index.</param>
        /// <returns>The override setting if found, null otherwise</returns>
        public Object FindSetting(OverrideSetting variableSetting, IVariablePreferences attributes, Int32 index)
        {
            // This guard is needed because the copy constructor leaves the list null when its
            // source is null.
            if (_overrideSettings != null)
            {
                foreach (VariableSettingOverride setting in _overrideSettings)
                {
                    if (setting.VariableSetting == variableSetting)
                    {
                        // Attributes are checked before the index, so a setting that needs both is
                        // matched on attributes only.
                        if (Variable.SettingRequiresAttributes(variableSetting))
                        {
                            if (setting.Attributes != null)
                            {
                                // Matching uses MatchAll with value matching, which is looser than
                                // the ExactMatch used to add and remove; an entry with no
                                // attributes matches any request.
                                if (setting.Attributes.MatchAll(attributes, AttributeMatchType.MatchValue))
                                {
                                    return setting.OverrideValue;
                                }
                            }
                            else
                            {
                                return setting.OverrideValue;
                            }
                        }
                        else if (Variable.SettingRequiresIndex(variableSetting))
                        {
                            if (index == setting.Index)
                            {
                                return setting.OverrideValue;
                            }
                        }
                        else
                        {
                            return setting.OverrideValue;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the override setting.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        /// <returns>If the override setting exists or not</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, Int32 index, out Int32 value)
        {
            // find the setting
            object settingValue = FindSetting(setting, attributes, index);
            if (settingValue != null)
            {
                // An unboxing cast, so a stored value of another type, such as a Double, throws
                // InvalidCastException here instead of returning false.
                value = (Int32)settingValue;
                return true;
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// Gets the override setting.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        /// <returns>If the override setting exists or not</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, Int32 index, out Double value)
        {
            // find the setting
            Object settingValue = FindSetting(setting, attributes, index);
            if (settingValue != null)
            {
                value = (Double)settingValue;
                return true;
            }

            // NaN marks "not found" for doubles; callers should use the return value, since NaN
            // can also be a stored value.
            value = Double.NaN;
            return false;
        }

        /// <summary>
        /// Gets the override setting.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        /// <returns>If the override setting exists or not</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, Int32 index, out String value)
        {
            // find the setting
            Object settingValue = FindSetting(setting, attributes, index);
            if (settingValue != null)
            {
                value = (String)settingValue;
                return true;
            }

            // An empty string marks "not found"; the return value tells it apart from a stored
            // empty string.
            value = String.Empty;
            return false;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A deep clone of this instance</returns>
        public virtual IVariableOverride Clone()
        {
            // The settings and VariableId are copied; the SettingChanged subscribers are not
            // carried over to the clone.
            var newOverride = new VariableOverride { VariableId = VariableId, _overrideSettings = new SuperList<VariableSettingOverride>(() => new VariableSettingOverride()) };
            newOverride._overrideSettings.CopyFrom(_overrideSettings);

            return newOverride;
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// Overrides ToString
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override String ToString()
        {
            return String.Format("Variableoverride {0} count {1}", VariableId, Count);
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when [setting changed].
        /// </summary>
        public event EventHandler SettingChanged;

        private void OnSettingChanged()
        {
            // The delegate is copied to a local first so that a subscriber removed on another
            // thread cannot make it null between the check and the call.
            var handlers = SettingChanged;
            if (handlers != null)
            {
                handlers(this, EventArgs.Empty);
            }
        }
        #endregion

        #region IWritable Members
        /// <summary>
        /// Gets the Object type id associated with this object.
        /// </summary>
        /// <value>The Object type id associated with this object.</value>
        public Int16 ObjectTypeId
        {
            // This type id is written into study files and checked on read, so it must not change.
            get { return 0x2800; } //10240
        }

        private bool FastReadContent(
            System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            return _overrideSettings.Read(reader, log, o);
        }

        private void FastWriteContent(
            IWriter writer, EntityId entityId, object context)
        {
            // Each entry is written under the VariableSettingOverride keyword from the legacy
            // field table.
            _overrideSettings.Write(
                writer,
                context,
                entityId,
                (Keyword)(object)LegacyTriFileFormat.Fields.VariableSettingOverride.KeyInstance);
        }
        #endregion

        #region IVersionable Members
        /// <summary>
        /// Gets the version of the object instance for purposes of writing to study files.
        /// </summary>
        /// <value>The file version.</value>
        public Byte Version
        {
            get { return 1; }
        }
        #endregion

        #region ILegacyFormatReadable Members

        /// <summary>
        /// Reads specified object out of a study file.
        /// </summary>
        /// <param name="reader">The reader corresponding to the file being read</param>
        /// <param name="log">log to use for reading/writing</param>
        /// <param name="o">any additional information needed to complete the read</param>
        /// <returns>
        ///   <c>true</c> if the read was successful and the object can be used; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper checks the type id and version before the content is read; PostRead runs
            // after the content, whatever the content read returned.
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte version;
            int contentSize;
            Boolean continueRead = readHelper.PreRead(out version, out contentSize);

            if (continueRead)
            {
                continueRead = FastReadContent(reader, log, o);

                readHelper.PostRead();
            }

            return continueRead;
        }
        #endregion

        #region IWritable Members
        /// <summary>
        /// Write the file content using the given writer.  Object type id and size will be added automatically by
        /// this interface. noting that the value actually written will be this object's EntityId or an alternative
        /// if given as a parameter.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        /// <param name="context">user defined context for the write</param>
        /// <param name="entityIdToUse">specify an id to use as part of this object if possible, otherwise default</param>
        /// <param name="elementKeyword">The keyword to associate with this object when written to the output file.</param>
        public virtual EntityId? Write(
            IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Keyword elementKeyword = null)
        {
            // The id given is used where the writer allows it; otherwise it assigns the next one,
            // and the id actually used is returned.
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(
                writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }
        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// Copies all the values into this instance from another instance.
        /// </summary>
        /// <param name="o">The instance to copy the values from.</param>
        public void CopyFrom(object o)
        {
            // Entries are merged through AddSetting, so existing entries are kept, matching ones
            // get the source value, each change raises SettingChanged, and VariableId is not
            // copied.
            CheckParameter.ForNull(o, null);
            CheckParameter.ForMismatchedType(o, this, null);
            var other = (VariableOverride)o;
            //copy the override settings
            foreach (VariableSettingOverride setting in other._overrideSettings)
            {
                AddSetting(setting);
            }
        }
        #endregion
    }
}
