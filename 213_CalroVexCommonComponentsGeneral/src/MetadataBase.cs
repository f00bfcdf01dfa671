using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// String dictionary that writes itself as a typed, versioned record. The type id and version
    /// are written to the header and checked on read, so changing either breaks existing data.
    /// </summary>
    public class MetadataBase : Dictionary<string, string>, IMetadata, IVeryFastSerializable
    {
        #region Private Properties

        private short ObjectTypeId
        {
            get { return 8212; }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        private byte Version
        {
            get { return 1; }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the data.
        /// </summary>
        public Dictionary<string, string> Data
        {
            get { return this; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Merges the specified new metadata.
        /// </summary>
        /// <param name="newMetadata">The new metadata.</param>
        public void Merge(Dictionary<string, string> newMetadata)
        {
            CheckParameter.ForNull(newMetadata, "newMetadata");

            foreach (string key in newMetadata.Keys)
            {
                // Values longer than 1990 characters are cut to their first 1990 characters.
                // Existing keys are overwritten and keys not in the new data are kept.
                string val = newMetadata[key];
                // if the metadata is too long it corrupts a archive
                this[key] = val.Length <= 1990 ? val : val.Substring(0, 1990);
            }
        }
        #endregion

        #region Private Methods

        void FastReadContent(BinaryReader reader)
        {
            // Reading replaces the contents, not merges them. Add throws on a duplicate key in the
            // stream.
            Clear();
            int numberOfTags = reader.ReadInt32();
            for (int i = 0; i < numberOfTags; i++)
            {
                string key = reader.ReadString();
                string value = reader.ReadString();
                Add(key, value);
            }
        }

        /// <summary>
        /// Writes the number of tags followed by each key and value.
        /// </summary>
        void FastWriteContent(BinaryWriter writer)
        {
            CheckParameter.ForNull(writer, "writer");

            #region Condition Serialization

            int numbertags = Count;
            // A count goes first, then key and value pairs, each written as a length-prefixed
            // string. A null value would make this write throw.
            writer.Write(numbertags);
            foreach (KeyValuePair<string, string> e in this)
            {
                writer.Write(e.Key);
                writer.Write(e.Value);
            }

            #endregion
        }


        #endregion

        #region Public Methods (2nd 'In Alphabetical Order')

        virtual public void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, "writer");

            // PreWrite must run before the content and PostWrite after it, so the helper can
            // record the length of the content.
            FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);

            writeHelper.PreWrite();

            FastWriteContent(writer);

            // Get the number of bytes written, set length, purge buffer, and do error checking
            writeHelper.PostWrite();
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            CheckParameter.ForNull(writer, "writer");

            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            // The same layout as FastWriteContent: the count, then each key and value.
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, (w, e, ctx) =>
            {
                w.WriteLegacyFormatOnly(Count);
                foreach (KeyValuePair<string, string> entry in this)
                {
                    w.WriteLegacyFormatOnly(entry.Key);
                    w.WriteLegacyFormatOnly(entry.Value);
                }
            }, context);

            return entityId;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return FastRead(reader, log, o);
        }

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, "reader");

            FastSerializationReadHelper2 readHelper =
                new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);


            byte version;
            int length;

            // this reads the pre-write info, and error checks, advances reader to proper position
            bool success = readHelper.PreRead(out version, out length);

            // Check for errors
            if (success)
            {
                // The content is read only if the header matched, and false is returned otherwise.
                FastReadContent(reader);
                // Check error condition for reading and purge read buffer        
                readHelper.PostRead();
            }
            return success;
        }
        #endregion

    }
}
