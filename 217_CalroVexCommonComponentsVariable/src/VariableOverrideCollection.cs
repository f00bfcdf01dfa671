using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Represent a collection of variable overrides.
    /// </summary>
    public class VariableOverrideCollection : IVeryFastSerializable, IVersionable, IEnumerable<VariableOverride>
    {
        #region Private Members

        private const int SerializationVersion = 1;

        /// <summary>
        /// Order matters: every GetOverrideSetting returns the first override in list order that
        /// answers, so earlier entries take priority over later ones.
        /// </summary>
        private readonly SuperList<VariableOverride> _overrides = new SuperList<VariableOverride>();

        #endregion // Private Members
        
        #region .Ctor's

        public VariableOverrideCollection()
        {
        }

        public VariableOverrideCollection(VariableOverride variableOverride)
        {
            //This call is validate, it allows the user to be null
            // to simplify some calling code. Do no change.
            if (variableOverride != null)
            {
                // Added directly, without raising OverrideAdded; no handler can be attached yet.
                _overrides.Add(variableOverride);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableOverrideCollection"/> class.
        /// </summary>
        /// <param name="overrides">The overrides.</param>
        /// <param name="variableOverride">The variable override.</param>
        public VariableOverrideCollection(IEnumerable<VariableOverride> overrides, VariableOverride variableOverride)
        {
            if (overrides == null)
            {
                throw new ArgumentNullException("overrides", "The overrides should not be null.");
            }

            foreach (VariableOverride onepiece in overrides)
            {
                // Copied as given, duplicates and all, with no events. Only the extra override
                // goes through AddOverride and its replace rule.
                _overrides.Add(onepiece);
            }
            
            //This call is validate, it allows the user to be null
            // to simplify some calling code. Do no change.
            if (variableOverride != null)
            {
                AddOverride(variableOverride, AllowDuplicateIds.No);
            }
        }

        #endregion // .Ctor's

        #region Public Methods

        /// <summary>
        /// Gets the number of overrides in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _overrides.Count;
            }
        }

        /// <summary>
        /// Retrieves the override at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public VariableOverride this[int index]
        {
            get
            {
                return _overrides[index];
            }
        }

        public void AddOverride(VariableOverride variableOverride, AllowDuplicateIds allowDuplicateIds)
        {
            // Rejects any value outside the two defined members, such as a cast integer.
            if (allowDuplicateIds != AllowDuplicateIds.Yes && allowDuplicateIds != AllowDuplicateIds.No)
            {
                throw new ArgumentOutOfRangeException("allowDuplicateIds", allowDuplicateIds, "Invalid AllowDuplicateIds value.");
            }

            if (variableOverride == null)
            {
                throw new ArgumentNullException("variableOverride", "The variable override cannot be null.");
            }

            // Only the first override with the same id is removed, and the new one is appended at
            // the end, so a replacement drops to the lowest lookup priority. Example: [A(id1),
            // B(id2)] plus A2(id1) gives [B, A2].
            VariableOverride existingOverride = Find(variableOverride.VariableId);
            if (existingOverride != null && allowDuplicateIds == AllowDuplicateIds.No)
            {
                _overrides.Remove(existingOverride);
            }
            _overrides.Add(variableOverride);
            // OverrideAdded is raised on every add, always with type User. Replacing an existing
            // entry raises no OverrideRemoved.
            OnOverrideAdded(new VariableOverrideEventArgs(VariableOverrideType.User, variableOverride.VariableId));
        }

        public void RemoveOverride(VariableOverride variableOverride)
        {
            if (variableOverride == null)
            {
                throw new ArgumentNullException("variableOverride", "The variable override cannot be null.");
            }

            // An override not in the list is ignored: nothing is removed and no event is raised.
            if (_overrides.Contains(variableOverride))
            {
                _overrides.Remove(variableOverride);
                OnOverrideRemoved(new VariableOverrideEventArgs(VariableOverrideType.User, variableOverride.VariableId));
            }
        }

        /// <summary>
        /// Locates the first override that can provide an override for the specified variable
        /// id, setting, attributes and index and returns the override output.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="index">The index.</param>
        /// <param name="id">The variable id.</param>
        /// <param name="value">The value of the setting, if found.</param>
        /// <returns><c>true</c> if a supporting override has been found; otherwise <c>false</c>.</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index, Guid id, out int value)
        {
            foreach (VariableOverride onepiece in _overrides)
            {
                // An override with Guid.Empty as its id applies to every variable.
                if (onepiece.VariableId == id || onepiece.VariableId == Guid.Empty)
                {
                    int result;
                    if (onepiece.GetOverrideSetting(setting, attributes, index, out result))
                    {
                        value = result;
                        return true;
                    }

                }
            }
            // On a miss the out value is 0. Use the return value to tell a miss apart, since 0 can
            // also be a real setting.
            value = 0;
            return false;
        }

        /// <summary>
        /// Locates the first override that can provide an override for the specified variable
        /// setting, attributes and index and returns the override output.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="index">The index.</param>
        /// <param name="value">The value of the setting, if found.</param>
        /// <returns><c>true</c> if a supporting override has been found; otherwise <c>false</c>.</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index, out int value)
        {
            // Variable ids are not checked here, so any override in the list may answer.
            foreach (VariableOverride onepiece in _overrides)
            {
                int result;
                if (onepiece.GetOverrideSetting(setting, attributes, index, out result))
                {
                    value = result;
                    return true;
                }
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Locates the first override that can provide an override for the specified variable
        /// setting, attributes and index and returns the override output.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="index">The index.</param>
        /// <param name="value">The value of the setting, if found.</param>
        /// <returns><c>true</c> if a supporting override has been found; otherwise <c>false</c>.</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index, out double value)
        {
            foreach (VariableOverride onepiece in _overrides)
            {
                double result;
                if (onepiece.GetOverrideSetting(setting, attributes, index, out result))
                {
                    value = result;
                    return true;
                }
            }
            // NaN is the out value on a miss for this overload.
            value = double.NaN;
            return false;
        }

        /// <summary>
        /// Locates the first override that can provide an override for the specified variable
        /// setting, attributes and index and returns the override output.
        /// </summary>
        /// <param name="setting">The setting.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="index">The index.</param>
        /// <param name="value">The value of the setting, if found.</param>
        /// <returns><c>true</c> if a supporting override has been found; otherwise <c>false</c>.</returns>
        public bool GetOverrideSetting(OverrideSetting setting, IVariablePreferences attributes, int index, out string value)
        {
            foreach (VariableOverride onepiece in _overrides)
            {
                string result;
                if (onepiece.GetOverrideSetting(setting, attributes, index, out result))
                {
                    value = result;
                    return true;
                }
            }
            // On a miss the string is empty, never null.
            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Locates the first override with the given id and returns it.
        /// </summary>
        /// <param name="id">The variable id.</param>
        /// <returns>Returns an override if one can be found, otherwise null.</returns>
        public VariableOverride Find(Guid id)
        {
            foreach (VariableOverride onepiece in _overrides)
            {
                if (onepiece.VariableId == id)
                {
                    return onepiece;
                }
            }
            return null;
        }

        /// <summary>
        /// Appends the overrides from another collection.
        /// </summary>
        /// <param name="source">The source.</param>
        public void Append(VariableOverrideCollection source)
        {
            // Appends as is: overrides whose ids already exist are not replaced, and OverrideAdded
            // is not raised.
            _overrides.AddRange(source);
        }

        /// <summary>
        /// Occurs when an override has been added to the collection.
        /// </summary>
        public event EventHandler<VariableOverrideEventArgs> OverrideAdded;

        /// <summary>
        /// Occurs when an override has been removed from the collection.
        /// </summary>
        public event EventHandler<VariableOverrideEventArgs> OverrideRemoved;

        /// <summary>
        /// Called when [override added].
        /// </summary>
        /// <param name="e">The <see cref="CalroVex.CommonComponents.Variables.VariableOverrideEventArgs"/> instance containing the event data.</param>
        private void OnOverrideAdded(VariableOverrideEventArgs e)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // handler unsubscribes in between.
            EventHandler<VariableOverrideEventArgs> handler = OverrideAdded;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called when [override removed].
        /// </summary>
        /// <param name="e">The <see cref="CalroVex.CommonComponents.Variables.VariableOverrideEventArgs"/> instance containing the event data.</param>
        private void OnOverrideRemoved(VariableOverrideEventArgs e)
        {
            EventHandler<VariableOverrideEventArgs> handler = OverrideRemoved;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("VariableOverrideCollection contains {0} entries.", _overrides.Count);
        }
        #endregion

        #region IFastSerializable Members

        /// <summary>
        /// Gets the object type id.
        /// </summary>
        /// <value>The object type id.</value>
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public short ObjectTypeId
        {
            get
            {
                return 10241;
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
           // The whole content is the list's own serialized form, so reading and writing must both
           // go through _overrides.
           return _overrides.FastRead(reader, log, o);
        }
        private void FastWriteContent(BinaryWriter writer, object o)
        {
            _overrides.FastWrite(writer, o);
        }


        /// <summary>
        /// Gets the object version.
        /// </summary>
        /// <value>The object version.</value>
        public byte Version
        {
            get { return SerializationVersion; }
        }

        /// <summary>
        /// Tries to read the passed in sequence and initialize the object.
        /// </summary>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(this.ObjectTypeId, Version, reader, log, this);
            byte readVersion;
            int readLength;
            bool success = helper.PreRead(out readVersion, out readLength);

            if (success)
            {
                // Content is read only when the header check succeeds.
                success = FastReadContent(reader, log, o);
                helper.PostRead();

            }

            return success;

        }

        /// <summary>
        /// Writes the object to the writer.
        /// </summary>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            // Content must sit between PreWrite and PostWrite, mirroring PreRead and PostRead in
            // FastRead.
            helper.PreWrite();

            //This is where all the work is done.
            FastWriteContent(writer, o);

            helper.PostWrite();
        }

        #endregion
        #region IEnumerable<VariableOverride> Members

        public IEnumerator<VariableOverride> GetEnumerator()
        {
            return _overrides.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _overrides.GetEnumerator();
        }

        #endregion
    }
}
