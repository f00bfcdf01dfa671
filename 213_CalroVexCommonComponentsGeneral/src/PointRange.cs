using System;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// PointRange is a simple range type. It defines the range of points 
    /// in a sequence by its starting and ending index.
    /// </summary>
    public struct PointRange : IVeryFastSerializable
    {

        #region Private Fields

        private int _startIndex;
        private int _endIndex;

        #endregion

        #region Public Properties Exposed

        /// <summary>
        /// Gets or sets the index of the start of the range.
        /// </summary>
        public int Start
        {
            get { return _startIndex; }
            set { _startIndex = value; }
        }

        /// <summary>
        /// Gets or sets the index of the end of the range.
        /// </summary>
        public int End
        {
            get { return _endIndex; }
            set { _endIndex = value; }
        }


        /// <summary>
        /// Gets or sets the number of points in the range.
        /// </summary>
        public int Count
        {
            // End is inclusive. For example, Start 3 and End 5 give a Count of 3. An End one below
            // Start gives 0.
            get { return _endIndex - _startIndex + 1; }
            set { _endIndex = _startIndex + value - 1; }
        }

        #endregion

        #region Constructors

        public PointRange(int index)
            : this(index, 1)
        {
        }

        public PointRange(int startIndex, int number)
        {
            // Only the start is checked. A number of zero or less makes End lower than Start,
            // which gives an empty range.
            CheckParameter.ForMinimum(startIndex, 0, "startIndex");
            _startIndex = startIndex;
            _endIndex = startIndex + number - 1;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Checks whether a point index is within this range.
        /// </summary>
        /// <returns></returns>
        public bool IsPointInRange(int index)
        {
            // Inclusive at both ends.
            return index >= _startIndex && index <= _endIndex;
        }


        /// <summary>
        /// Returns the start and end of the range as text.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "{Start=" + Start.ToString(CultureInfo.CurrentCulture) +
                ", End=" + End.ToString(CultureInfo.CurrentCulture) + "}";
        }

        /// <summary>
        /// Returns true of this range fist entirely within the given range.
        /// </summary>
        public bool Includes(PointRange range)
        {
            // Checks only the bounds. An empty range given as an argument can still fail this
            // check.
            return range._startIndex >= _startIndex &&
                   range._endIndex <= _endIndex;
        }

        #endregion

        #region IFastSerialization

        /// <summary>
        /// Writes this object out in the new Fast Serialization architecture.
        /// Allows us to write new version of classes where we use new methods to write out more information.
        /// Not all clients of these classes will know about the updates, but that is well defined since we write the length of our class object.
        /// The readers of this class could be updated to take advantage of the newer information
        /// </summary>
        /// <param name="writer">This class contains the open binary writer to the proper resource</param>
        /// <param name="o">Can contain an optional object if needed to pass down stream</param>
        public void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, "writer");

            FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            
            writeHelper.PreWrite();
            
            FastWriteContent(writer);

            // Get the number of bytes written, set length, purge buffer, and do error checking
            writeHelper.PostWrite();
        }

        /// <summary>
        /// This method reads this object in from the new Fast Serialization architecture.  The new data will
        /// be read from the passed in stream.  This will remove the data from the stream.
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        /// <param name="log">An open log</param>
        /// <param name="o">Optional context object</param>
        /// <returns>True if successful</returns>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            CheckParameter.ForNull(writer, "writer");

            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            int startIndex = _startIndex;
            int endIndex = _endIndex;

            // The same layout as FastWriteContent: the start index, then the end index.
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, (w, e, ctx) =>
            {
                w.WriteLegacyFormatOnly(startIndex);
                w.WriteLegacyFormatOnly(endIndex);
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
                FastReadContent(reader);
                // Check error condition for reading and purge read buffer        
                readHelper.PostRead();
            }

            return success;
        }
        #region IVeryFastSerialization

        void FastWriteContent(BinaryWriter writer)
        {
            CheckParameter.ForNull(writer, "writer");

            writer.Write(_startIndex);
            writer.Write(_endIndex);
        }

        void FastReadContent(BinaryReader reader)
        {
            CheckParameter.ForNull(reader, "reader");

            // A bad record is read as is, with no check that End is at least Start.
            _startIndex = reader.ReadInt32();
            _endIndex = reader.ReadInt32();
        }


        #region Private Properties for IVeryFastSerializable

        /// <summary>
        /// Gets the version of the serialized format.
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets the type Id of this type.
        /// </summary>
        private short ObjectTypeId
        {
            get { return 8695; }
        }

        #endregion
        #endregion

        #endregion
    }
}
