namespace CalroVex.CommonComponents.Variables
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Xml;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;

    /// <summary>
    /// List of AttributeObjects.
    /// </summary>
    internal class VariableAttributeObjectList<T> : IVeryFastSerializable, IVersionable 
        where T : VariableAttributeObject, IVeryFastSerializable, new()
    {
        #region Private Variables

        /// <summary>
        /// Objects keep insertion order and duplicates are allowed. Every Find walks them from
        /// index 0, so an earlier entry wins over later ones that also match.
        /// </summary>
        private List<T> _objects = new List<T>();

        private const int ObjectVersion = 1;

        #endregion

        #region Public Properties

        public int Count
        {
            //This should not be deep copyable, since it is only internal.
            //Plus, deep copyable would fail if there were no objects.

            get { return _objects.Count; }
        }

        public byte Version
        {
            get { return ObjectVersion; }
        }

        public short ObjectTypeId
        {
            get { return 10260; }
        }

        #endregion

        #region Public Indexer
        /// <summary>
        /// Gets or sets the given attribute.
        /// </summary>
        /// <value>The attribute at the index.</value>
        public T this[int index]
        {
            get
            {
                return _objects[index];
            }
            set
            {
                _objects[index] = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds the object.
        /// </summary>
        public void Add(T objectToAdd)
        {
            // Nothing is checked here, not null and not an object with the same attributes. Find
            // and FindExact return whichever was added first.
            _objects.Add(objectToAdd);
        }

        public void Save(XmlWriter writer)
        {
            foreach (VariableAttributeObject attributesObject in _objects)
            {
                attributesObject.Save(writer);
                // A carriage return separates one object's XML from the next. It is written after
                // every object, the last one included.
                writer.WriteWhitespace("\r");
            }
        }

        /// <summary>
        /// Finds the given MPropertyAttributesObject based on the attributes given. 
        /// </summary>
        /// <param name="attributes">The attributes to use to search for the MPropertyAttributesObject</param>
        /// <returns>
        /// The MPropertyAttributesObject that has all the given attributes, or null if none
        /// was found. In the case where there are several that match, only the first one is returned
        /// </returns>
        public T Find(IVariablePreferences attributes)
        {
            // Match treats the stored attributes as a subset of the passed ones, so an object with
            // fewer attributes matches more queries.
            for (int j = 0; j < _objects.Count; j++)
            {
                if (((VariableAttributeObject)_objects[j]).Match(attributes))
                {
                    return this[j];
                }
            }
            return null;
        }

        /// <summary>
        /// Finds all MPropertyAttributesObject objects based on the attributes given. 
        /// </summary>
        /// <param name="attributes">The attributes to use to search for the MPropertyAttributesObject</param>
        public ReadOnlyCollection<T> FindAll(IVariablePreferences attributes)
        {
            List<T> list = new List<T>();

            for (int j = 0; j < _objects.Count; j++)
            {
                if (((VariableAttributeObject)_objects[j]).Match(attributes))
                {
                    list.Add(this[j]);
                }
            }

            // Never null. With no match the result is an empty read-only collection, and it is a
            // snapshot that later adds do not change.
            return new ReadOnlyCollection<T>(list);
        }

        /// <summary>
        /// Finds the given MPropertyAttributesObject based on the converter type and preferences given. 
        /// </summary>
        /// <param name="converterTypeKey">The type of converter (length, pressure, etc.)</param>
        /// <param name="preference">The preference (the specific length, degree of pressure, etc.)</param>
        /// <returns>
        /// The MPropertyAttributesObject that has all the given attributes, or null if none
        /// was found. In the case where there are several that match, only the first one is returned
        /// </returns>
        public T Find(int converterTypeKey, string preference)
        {
            // found records whether any object carries the key at all, even with a different
            // value.
            bool found = false;
            
            for (int j = 0; j < _objects.Count; j++)
            {
                if (((VariableAttributeObject)_objects[j]).Attributes.Contains(converterTypeKey))
                {
                    found = true;

                    if (((VariableAttributeObject)_objects[j]).Attributes[converterTypeKey] == preference)
                    {
                        return this[j];
                    }
                }
            }
            // A single object that lacks the key is the fallback. Example: one object without key
            // 3, Find(3, "bar") returns it; if that one object has key 3 set to "psi", the result
            // is null.
            if (_objects.Count == 1 && !found)
            {
                return this[0];
            }
            return null;
        }

        /// <summary>
        /// Finds the the object that matches the attributes exactly.
        /// </summary>
        /// <param name="attributes">The attributes.</param>
        public T FindExact(IVariablePreferences attributes)
        {
            for (int j = 0; j < _objects.Count; j++)
            {
                if (((VariableAttributeObject)_objects[j]).ExactMatch(attributes))
                {
                    return this[j];
                }
            }
            return null;
        }

        /// <summary>
        /// True when at least one object has an attribute for the key, whatever its value.
        /// </summary>
        public bool Contains(int converterTypeKey)
        {
            bool found = false;

            for (int j = 0; j < _objects.Count; j++)
            {
                if (((VariableAttributeObject)_objects[j]).Attributes.Contains(converterTypeKey))
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        #endregion

        #region IFastSerializable Members

        /// <summary>
        /// The count goes first as an Int32 and FastReadContent reads it back as the loop bound, so
        /// the two must stay in step.
        /// </summary>
        private void FastWriteContent(BinaryWriter writer, object o)
        {
            //Write out the number of attributes objects.
            writer.Write(Count);

            //Write out the attributes objects.
            for (int j = 0; j < Count; j++)
            {
                this[j].FastWrite(writer, o);
            }
        }

        /// <summary>
        /// The existing list is replaced, not appended to, so reading into a used instance drops
        /// its old objects. A count of zero or less leaves the list empty.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool success = true;

            //Read the count;
            int count = reader.ReadInt32();

            //Create an array.
            _objects = new List<T>();

            //Read them back.
            for (int j = 0; j < count; j++)
            {
                // The new() constraint lets each item be built empty and then filled from the
                // stream.
                T attributesObject = new T();
                success = attributesObject.FastRead(reader, log, o);
                if (success)
                {
                    _objects.Add(attributesObject);
                }
                else
                {
                    // Reading stops at the first failure. The list then holds only the objects
                    // read before it, and false is returned.
                    break;
                }
            }
            return success;

        }

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(this.ObjectTypeId, ObjectVersion, reader, log, this);
            byte readVersion;
            int readLength;
            bool success = helper.PreRead(out readVersion, out readLength);

            if (success)
            {
                // Content is read only when the header check passed.
                success = this.FastReadContent(reader, log, o);
                helper.PostRead();                
            }

            return success;

        }

        public void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(this.ObjectTypeId, ObjectVersion, writer);
            // Content is written between PreWrite and PostWrite; FastRead uses the same bracketing
            // with PreRead and PostRead.
            helper.PreWrite();

            //Do the actual writing.
            this.FastWriteContent(writer, o);
            helper.PostWrite();
        }

        #endregion
    }
}
