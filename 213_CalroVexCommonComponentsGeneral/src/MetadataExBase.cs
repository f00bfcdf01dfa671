using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Dictionary of named serializable values. Each value is rebuilt by the object factory from
    /// the type id at the start of its own record.
    /// </summary>
    public class MetadataExBase : Dictionary<string, IVeryFastSerializable>, IMetadataEx, IVeryFastSerializable
    {
        private IVeryFastSerializableObjectFactory _objectFactory; 

        #region Private Properties

        private short ObjectTypeId
        {
            get { return 8213; }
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

        /// <summary>
        /// Constructor that initializes the object factory
        /// </summary>
        /// <param name="factory"></param>
        public MetadataExBase(IVeryFastSerializableObjectFactory factory)
        {
            // The factory is needed only for reading. A null factory fails on the first entry
            // read.
            _objectFactory = factory;
        }

        #region Public Properties

        /// <summary>
        /// Gets the data.
        /// </summary>
        public Dictionary<string, IVeryFastSerializable> Data
        {
            //return a copy in case the caller plays games
            get { return new Dictionary<string, IVeryFastSerializable>(this); }
        }
        #endregion

        #region Private Methods

        void FastReadContent(BinaryReader reader)
        {
            Clear();
            int numberOfTags = reader.ReadInt32();
            for (int i = 0; i < numberOfTags; i++)
            {
                string key = reader.ReadString();
                FastSerializationHelper helper = new FastSerializationHelper();
                // The type id is peeked without consuming it, because the value's own FastRead
                // reads and checks that header again.
                short objectTypeId = helper.PeekObjectTypeId(reader);
                IVeryFastSerializable entryValue = _objectFactory.GetInstance(objectTypeId);
                // A null log and context are passed, so failures inside an entry are not logged;
                // a failed entry stops the read and is not added.
                if (!entryValue.FastRead(reader,null,null))
                {
                    throw new InvalidDataException("Metadata entry could not be read: " + key);
                }
                Add(key, entryValue);
            }
        }

        /// <summary>
        /// Writes the number of tags followed by each key and its serialized value.
        /// </summary>
        void FastWriteContent(BinaryWriter writer)
        {
            CheckParameter.ForNull(writer, "writer");

            #region Condition Serialization

            int numbertags = Count;
            writer.Write(numbertags);
            foreach (KeyValuePair<string, IVeryFastSerializable> e in this)
            {
                // Each key is followed directly by the value's complete record, header included,
                // which is what FastReadContent relies on.
                writer.Write(e.Key);
                e.Value.FastWrite(writer,null);
            }
            #endregion
        }
        #endregion

        #region Public Methods (2nd 'In Alphabetical Order')

        virtual public void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, "writer");

            FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);

            writeHelper.PreWrite();

            FastWriteContent(writer);

            // Get the number of bytes written, set length, purge buffer, and do error checking
            writeHelper.PostWrite();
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
                try
                {
                    FastReadContent(reader);
                }
                catch (InvalidDataException)
                {
                    success = false;
                }
                // Check error condition for reading and purge read buffer        
                readHelper.PostRead();
            }
            return success;
        }
        #endregion
    }
}
