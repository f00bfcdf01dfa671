using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Collections.ObjectModel;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using Keyword = Immutable2.Keyword;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Ordered list of attribute objects that is looked up by matching attributes. Serialization
    /// goes through the fast format and writes a legacy count followed by one entity per item, in
    /// list order.
    /// </summary>
    public class VariableAttributeObjectList<T> : IWritable, ILegacyFormatReadable, IVersionable
        where T : VariableAttributeObject, IWritable, ILegacyFormatReadable, new()
    {
        /// <summary>
        /// Returned as Version and handed to the read helper with ObjectTypeId, so data written
        /// under another version is checked against this value.
        /// </summary>
        private const int ObjectVersion = 1;

        List<T> _objects = new List<T>();

        public int Count
        {
            get
            {
                return _objects.Count;
            }
        }

        #region IVersionable Members

        public byte Version
        {
            get { return ObjectVersion; }
        }

        #endregion

        #region IWritable Members

        public short ObjectTypeId
        {
            get
            {
                // Fixed type id for this list in the serialized stream. It must stay distinct from
                // the element id (10257) and the override collection id (10241), or the reader
                // will misidentify objects.
                return 10260;
            }
        }

        #endregion

        #region Public methods
        //indexer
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

        public void Add(T objectToAdd)
        {
            _objects.Add(objectToAdd);
        }

        public void Save(XmlWriter writer)
        {
            // Items are written in list order, and each is followed by a carriage-return
            // whitespace node.
            foreach (T objectToSave in _objects)
            {
                objectToSave.Save(writer);

                //The writer was writing the <\XmlDocumentFragment> at the end of all this.
                //By forcing a cr, I got around that, but having trouble finding documentation
                //on that writing behavior.
                writer.WriteWhitespace("\r");
            }
        }

        /// <summary>
        /// Return the first match we find.
        /// </summary>
        /// <param name="attributes">Attributes used to match this object</param>
        /// <returns>Reference to the first matching object, or null if there are not matches.</returns>
        public T Find(IVariablePreferences attributes)
        {
            // A linear scan that returns the earliest match, so insertion order decides which
            // entry wins when several match partially specified attributes.
            for (int i = 0; i < _objects.Count; ++i)
            {
                if (_objects[i].Match(attributes))
                {
                    return this[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Return all matches. This is useful when attributes are partially specified.
        /// </summary>
        /// <param name="attributes">Attributes used to match this object</param>
        /// <returns>
        /// A read-only collection containing references to any matching objects, 
        /// or empty if there are no matches.
        /// </returns>
        public ReadOnlyCollection<T> FindAll(IVariablePreferences attributes)
        {
            // Always returns a fresh collection, empty when nothing matches, never null, so
            // callers can enumerate it without a null check.
            List<T> list = new List<T>();

            for (int i = 0; i < _objects.Count; ++i)
            {
                if (_objects[i].Match(attributes))
                {
                    list.Add(this[i]);
                }
            }

            return new ReadOnlyCollection<T>(list);
        }


        //This method is special case for Variables with multiple utilities such as Ps or Conductivity.
        //The FindExact method is not a solution because we don't have a specific Secondary Preference to use for the match
        //FindExact is exactly the same as Find, but will only match the first entry in the collection matching the attributes
        //Find will match the attributes for any items in the collection matching the Attribute collection (see code below)
        public T Find(int converterTypeKey, string preference)
        {
            // found records whether any entry carries the key at all. It is used to tell "key
            // present but no value matched" apart from "key absent everywhere".
            bool found = false;
            for (int i = 0; i < _objects.Count; ++i)
            {
                if (_objects[i].Attributes.Contains(converterTypeKey))
                {
                    found = true;
                    if (_objects[i].Attributes[converterTypeKey] == preference)
                    {
                        return this[i];
                    }
                }
            }
            // is there only one valid choice
            if (_objects.Count == 1 && !found)
            {
                return this[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Matches  against all of the attributes available for a variable
        /// </summary>
        /// <param name="attributes">Attributes used to match this object</param>
        /// <returns>Reference to the first matching object, or null if there are not matches.</returns>
        public T FindExact(IVariablePreferences attributes)
        {
            for (int i = 0; i < _objects.Count; ++i)
            {
                if (_objects[i].ExactMatch(attributes))
                {
                    return this[i];
                }
            }

            return null;
        }

        /// <summary>
        /// True when at least one entry's attributes contain the key, whatever its value.
        /// </summary>
        public bool Contains (int converterTypeKey)
        {
            bool found = false;
            for (int i = 0; i < _objects.Count; ++i)
            {
                if (_objects[i].Attributes.Contains(converterTypeKey))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        #endregion

        #region FastSerialization

        /// <summary>
        /// Write out the tag data, and then kick that to the attributes to finish (nested structure
        /// of IWritables).
        /// </summary>
        /// <param name="writer">Used to do the actual write</param>
        /// <param name="context">general purpose to add context to the write - not used here</param>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The count is taken once so the legacy count written first equals the number of
            // entities written after it.
            int count = Count;

            // Write legacy count of all VariableAttributeObjects,
            // and then create Entities for them all.
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; i++)
            {
                // Each child is written as its own entity. Its position index i is recorded so the
                // order can be rebuilt, and it is then linked to this list's entity.
                var entity = this[i].Write(writer, context);

                // Need to set the positions for all potential pieces coming in.
                // (We do this here since we know the context of those concepts).
                writer.WriteField(entity.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.VariableAttributeObject, entity);
            }
        }

        /// <summary>
        /// Read the expected format with the tag data.
        /// </summary>
        /// <param name="reader">Where to read from</param>
        /// <param name="log">Context for the read, not used here</param>
        /// <returns></returns>
        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            bool success = true;

            // Read the original int32 we for legacy.
            int total = reader.ReadInt32();

            // Allocate and read in all the concepts
            _objects = new List<T>();
            for (int i = 0; i < total; i++)
            {
                var obj = new T();
                success = obj.Read(reader, log, o);
                if (success)
                {
                    _objects.Add(obj);
                }
                else
                {
                    // The read stops at the first child that fails. Children read before it stay
                    // in the list, and false propagates up to the callers.
                    break;
                }
            }
            return success;
        }

        /// <summary>
        /// Serialization format of "fast" format.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            // The stored version and byte count are discarded. PostRead runs only when PreRead
            // succeeded.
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

        /// <summary>
        /// Writes us out.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // WriteObject wraps FastWriteContent with this type's id and version. elementKeyword
            // is not passed on.
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        #endregion
    }
}
