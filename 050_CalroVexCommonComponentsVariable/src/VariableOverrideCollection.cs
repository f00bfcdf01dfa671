using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using Keyword = Immutable2.Keyword;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;


namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Serializable classes that contain override widgets.
    /// </summary>
    public class VariableOverrideCollection : IWritable, ILegacyFormatReadable, IVersionable, IEnumerable<VariableOverride>
    {
        /// <summary>
        /// This object wasn't the first SList, but was the first one allowed entries in method files
        /// saved to customers. Thus the old version was left in for now since there is code to handle
        /// the previous version. We may move to version up all the other ones, and then update this code
        /// to read the new version.
        /// </summary>
        private const int SerializationVersion = 1;

        /// <summary>
        /// The factory gives SuperList a way to create blank VariableOverride instances when it
        /// reads them back from a stream.
        /// </summary>
        private readonly SuperList<VariableOverride> _overrides = new SuperList<VariableOverride>(() => new VariableOverride());

        #region Events
        public event EventHandler<VariableOverrideEventArgs> OverrideAdded;
        public event EventHandler<VariableOverrideEventArgs> OverrideRemoved;

        private void OnOverrideAdded(VariableOverrideEventArgs e)
        {
            // The delegate is copied to a local first, so a handler unsubscribing on another
            // thread between the check and the call cannot cause a null call.
            EventHandler<VariableOverrideEventArgs> handler = OverrideAdded;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnOverrideRemoved(VariableOverrideEventArgs e)
        {
            EventHandler<VariableOverrideEventArgs> handler = OverrideRemoved;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor to create an empty instance of this class.
        /// </summary>
        public VariableOverrideCollection()
        {
        }

        /// <summary>
        /// Constructor that builds this collection with a single VariableOverride in it.
        /// </summary>
        /// <param name="variableOverride">The variable override to add to this collection.</param>
        public VariableOverrideCollection(VariableOverride variableOverride)     
        {
            // A null argument gives an empty collection rather than an exception.
            if (variableOverride != null)
            {
                _overrides.Add(variableOverride);
            }
        }

        /// <summary>
        /// Constructor that initializes this class with a given source of variable overrides then
        /// optionally adds another variable override to the list. 
        /// </summary>
        /// <param name="overrides">Collection of variable overrides to add to the collection.</param>
        /// <param name="variableOverride">Null or a variable override to additionally add to the collection.</param>
        public VariableOverrideCollection(IEnumerable<VariableOverride> overrides, VariableOverride variableOverride)
        {
            if (overrides == null)
            {
                throw new ArgumentNullException("overrides", "The overrides should not be null.");
            }

            // Source items are copied as given, duplicate VariableIds included, and no
            // OverrideAdded events are raised. Only the optional extra override goes through
            // AddOverride.
            foreach(var vo in overrides)
            {
                _overrides.Add(vo);
            }

            if (variableOverride != null)
            {
                // AllowDuplicateIds.No means the extra override replaces any copied entry with the
                // same VariableId, and OverrideAdded is raised for it.
                this.AddOverride(variableOverride, AllowDuplicateIds.No);
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The size of the list.
        /// </summary>
        public int Count
        {
            get
            {
                return _overrides.Count;
            }
        }

        /// <summary>
        /// An indexer for this object.
        /// </summary>
        public VariableOverride this[int index]
        {
            get
            {
                return _overrides[index];
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Add an override to this collection.  It is possible to allow duplicate 
        /// published IDs or not based on the allowDuplicateIds argument.
        /// </summary>
        /// <param name="variableOverride">The variable override to add to this collection.</param>
        /// <param name="allowDuplicateIds">Can be yes for legacy reasons if allowing multiple
        /// overrides for the same publish ID or no if only one override should be allowed
        /// for each publish ID.</param>
        public void AddOverride(VariableOverride variableOverride, AllowDuplicateIds allowDuplicateIds)
        {
            // Enum values outside No and Yes are rejected explicitly, because a cast can produce
            // any integer value.
            if (allowDuplicateIds != AllowDuplicateIds.No && allowDuplicateIds != AllowDuplicateIds.Yes)
            {
                throw new ArgumentOutOfRangeException("allowDuplicateIds", allowDuplicateIds, "Invalid AllowDuplicateIds value.");
            }

            if (variableOverride == null)
            {
                throw new ArgumentNullException("variableOverride", "The variable override cannot be null.");
            }

            VariableOverride vo = this.Find(variableOverride.VariableId);            
            
            // Remove existing entry if there is one for legacy reasons, otherwise there will be
            // past version when overriding this variable.
            if (vo != null && allowDuplicateIds == AllowDuplicateIds.No)
            {
                _overrides.Remove(vo);
            }
            
            // The new override always goes at the end, so in the GetOverrideSetting scans it ranks
            // below the older entries that remain.
            _overrides.Add(variableOverride);
            
            // OverrideAdded is always raised with type User, whatever the override is.
            this.OnOverrideAdded(new VariableOverrideEventArgs(VariableOverrideType.User, variableOverride.VariableId));
        }

        /// <summary>
        /// Remove a variable override from the collection.
        /// </summary>
        /// <param name="variableOverride">The variable override to remove.</param>
        public void RemoveOverride(VariableOverride variableOverride)
        {
            if (variableOverride == null)
            {
                throw new ArgumentNullException("variableOverride", "The variable override cannot be null.");
            }
            
            // The event fires only when something was actually removed. An override not in the
            // collection is a silent no-op.
            if (_overrides.Contains(variableOverride))
            {
                _overrides.Remove(variableOverride);
                this.OnOverrideRemoved(new VariableOverrideEventArgs(
                    VariableOverrideType.User, variableOverride.VariableId));
            }
        }

        /// <summary>
        /// This method searches through the known VariableOverrides to see if there is an override for the input setting,
        /// and if it exists, it returns the value to be overridden and the method returns true.  If there is not a valid
        /// override, the method returns false.
        /// </summary>
        /// <param name="setting">used to search for specific settings in each override</param>
        /// <param name="attributes">An object that the overrides can use to check against an object where a 
        /// value is required.</param>
        /// <param name="index">position in each section to check for the override that will be applied
        /// can be -1 to indicate a section level set (as opposed to a Guid level set)</param>
        /// <param name="id">The ID of the object, if any, being checked for an override, or Guid.Emtpy if 
        /// there is none.</param>
        /// <param name="value">The values to be sent back. For multiple dimension values the array must
        /// be set in the correct order for all the dimensions that were published.</param>
        /// <returns>true if the setting is overriden and the value is valid, false if not set
        /// and value will be the default input value</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index,
            Guid id, out int value)
        {
            foreach (VariableOverride vo in _overrides)
            {
                // An override with Guid.Empty as its VariableId applies to every id. The first
                // override in list order that yields a value wins, whether it is id-specific or
                // global.
                if (vo.VariableId == id || vo.VariableId == Guid.Empty)
                {
                    int data;
                    if (vo.GetOverrideSetting(setting, attributes, index, out data))
                    {
                        value = data;
                        return true;
                    }
                }
            }
            // On a miss the out value is 0. The double overload gives NaN and the string overload
            // gives string.Empty.
            value = 0;
            return false;
        }

        /// <summary>
        /// This method searches through the known VariableOverrides to see if there is an override for the input setting,
        /// and if it exists, it returns the value to be overridden and the method returns true.  If there is not a valid
        /// override, the method returns false.
        /// </summary>
        /// <param name="setting">used to search for specific settings in each override</param>
        /// <param name="attributes">An object that the overrides can use to check against an object where a 
        /// value is required.</param>
        /// <param name="index">position in each section to check for the override that will be applied
        /// can be -1 to indicate a section level set (as opposed to a Guid level set)</param>
        /// <param name="value">The values to be sent back. For multiple dimension values the array must
        /// be set in the correct order for all the dimensions that were published.</param>
        /// <returns>true if the setting is overriden and the value is valid, false if not set
        /// and value will be the default input value</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index, out int value)
        {
            // No id filter here: every override is consulted in list order and the first hit wins.
            foreach (VariableOverride vo in _overrides)
            {
                int data;
                if (vo.GetOverrideSetting(setting, attributes, index, out data))
                {
                    value = data;
                    return true;
                }
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// This method searches through the known VariableOverrides to see if there is an override for the input setting,
        /// and if it exists, it returns the value to be overridden and the method returns true.  If there is not a valid
        /// override, the method returns false.
        /// </summary>
        /// <param name="setting">used to search for specific settings in each override</param>
        /// <param name="attributes">An object that the overrides can use to check against an object where a 
        /// value is required.</param>
        /// <param name="index">position in each section to check for the override that will be applied
        /// can be -1 to indicate a section level set (as opposed to a Guid level set)</param>
        /// <param name="value">The values to be sent back. For multiple dimension values the array must
        /// be set in the correct order for all the dimensions that were published.</param>
        /// <returns>true if the setting is overriden and the value is valid, false if not set
        /// and value will be the default input value</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index, out double value)
        {
            foreach (VariableOverride vo in _overrides)
            {
                double data;
                if (vo.GetOverrideSetting(setting, attributes, index, out data))
                {
                    value = data;
                    return true;
                }
            }
            value = double.NaN;
            return false;
        }

        /// <summary>
        /// This method searches through the known VariableOverrides to see if there is an override for the input setting,
        /// and if it exists, it returns the value to be overridden and the method returns true.  If there is not a valid
        /// override, the method returns false.
        /// </summary>
        /// <param name="setting">used to search for specific settings in each override</param>
        /// <param name="attributes">An object that the overrides can use to check against an object where a 
        /// value is required.</param>
        /// <param name="index">position in each section to check for the override that will be applied
        /// can be -1 to indicate a section level set (as opposed to a Guid level set)</param>
        /// <param name="value">The values to be sent back. For multiple dimension values the array must
        /// be set in the correct order for all the dimensions that were published.</param>
        /// <returns>true if the setting is overriden and the value is valid, false if not set
        /// and value will be the default input value</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index, out string value)
        {
            foreach (VariableOverride vo in _overrides)
            {
                string data;
                if (vo.GetOverrideSetting(setting, attributes, index, out data))
                {
                    value = data;
                    return true;
                }
            }
            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Find a VariableOverride by Guid.
        /// </summary>
        /// <param name="id">ID of the variable override to find</param>
        /// <returns>The VariableOverride with the given ID or null</returns>
        public VariableOverride Find(Guid id)
        {
            // Returns the first entry with this id. Guid.Empty finds a global override if there is
            // one.
            foreach (VariableOverride vo in _overrides)
            {
                if (vo.VariableId == id)
                {
                    return vo;
                }
            }

            return null;
        }

        /// <summary>
        ///  Adds the overrides from an input collection into this collection
        /// </summary>
        /// <param name="source">source of the describing input persistent settings
        /// to be applied to this collection.</param>
        public void Append (VariableOverrideCollection source)
        {
            // Appended without duplicate checks and without OverrideAdded events.
            _overrides.AddRange(source);
        }
        #endregion
        #region Override
        /// <summary>
        /// Override the object's ToString method so that the number of entries gets displayed.
        /// </summary>
        /// <returns>A string representing this object.</returns>
        public override string ToString()
        {
            return string.Format("VariableOverrideCollection contains {0} entries.", _overrides.Count);
        }
        #endregion


        #region IWritable Members

        /// <summary>
        /// Uniquely identifies the object for
        /// serialization and deserialization purposes.
        /// </summary>
        public short ObjectTypeId
        {
            // Fixed type id for this collection in the serialized stream. It must not collide with
            // the attribute object id (10257) or the list id (10260).
            get { return 10241; }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            return _overrides.Read(reader, log, o);
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The item count, the item entities and their linkage are left to SuperList.Write,
            // under the VariableOverride keyword.
            _overrides.Write(writer, context, entityId, Fields.VariableOverride.GetKeyInstanceAs<Immutable2.Keyword>());
        }

        #endregion

        #region IVersionable Members

        /// <summary>
        /// Access to the version number for this type
        /// </summary>
        public byte Version
        {
            get { return SerializationVersion; }
        }

        #endregion

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            bool success = helper.PreRead(out _, out _);

            // NOTE: If not successful, it's because this object is bigger than expected. We go ahead and
            // read it in just to make sure we are at the right offset for the next object.
            // Some cases are because this is too old of an entry to work with any way.
            if (success)
            {
                success = FastReadContent(reader, log, o);
                helper.PostRead();
            }

            // Caller could continue to read, just go for it, but we will now fail any outer objects
            return success;
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The entity id is reserved before writing so it can be returned to the caller. An id
            // supplied by the caller is passed to GetNextEntityId.
            var entityIdToes = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityIdToes, ObjectTypeId, Version, FastWriteContent, context);
            return entityIdToes;
        }

        #region IEnumerable<VariableOverride> Members

        public IEnumerator<VariableOverride> GetEnumerator()
        {
            return _overrides.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return _overrides.GetEnumerator();
        }
        #endregion
    }
}
