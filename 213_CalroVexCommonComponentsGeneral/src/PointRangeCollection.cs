using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    public class PointRangeCollection : List<PointRange>, IDeepCopyableFrom, IVeryFastSerializable
    {
        public PointRangeCollection()
        {
        }

        /// <summary>
        /// The caller's list is sorted in place. A run of consecutive numbers becomes one range, so
        /// {5,1,2,3,7} gives {1,3}, {5,5} and {7,7}.
        /// </summary>
        public PointRangeCollection(List<int> itemNumbers)
        {
            CheckParameter.ForNull(itemNumbers, "itemNumbers");

            itemNumbers.Sort();

            int previousItem = -1;
            int currentItem = -1;

            foreach (int item in itemNumbers)
            {
                // Minus one marks that no run has started yet. A negative input value is treated
                // the same way and restarts the run.
                if (currentItem == -1)
                {
                    currentItem = previousItem = item;
                    continue;
                }

                // A repeated number is not consecutive, so it ends the run and starts a new range
                // at the same value.
                if (item == (previousItem + 1))
                {
                    previousItem = item;
                    continue;
                }

                Add(new PointRange(currentItem, previousItem - currentItem + 1));
                currentItem = previousItem = item;
            }

            // Writes out the last run. An empty input produces no ranges.
            if (currentItem >= 0)
            {
                Add(new PointRange(currentItem, previousItem - currentItem + 1));
            }
        }

        /// <summary>
        /// Gets the total number of points. Just the sum of (end - start + 1)
        /// for all ranges in this collection.
        /// </summary>
        public int NumberOfPoints
        {
            get
            {
                int numberOfSelectedPoints = 0;
                for (int i = 0; i < Count; i++)
                {
                    // Overlapping ranges are counted twice.
                    numberOfSelectedPoints += this[i].Count;
                }
                return numberOfSelectedPoints;
            }
        }

        public bool IsPointInRange(int pointNumber)
        {
            bool isThere = false;

            // Checks every range even after a match is found.
            foreach (PointRange range in this)
            {
                if (range.IsPointInRange(pointNumber))
                {
                    isThere = true;
                }
            }

            return isThere;
        }

        #region IDeepCopyableFrom

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, "o");
            PointRangeCollection source = o as PointRangeCollection;
            CheckParameter.ForAsFailure(source, "o");

            Clear();
            // Ranges are value types, so AddRange copies them and the two collections do not share
            // state.
            if (source != null) AddRange(source);
        }

        #endregion
        #region IVeryFastSerialization

        /// <summary>
        /// Writes this object out in the new Fast Serialization architecture.
        /// Allows us to write new version of classes where we use new methods to write out more information.
        /// Not all clients of these classes will know about the updates, but that is well defined since we write the length of our class object.
        /// The readers of this class could be updated to take advantage of the newer information
        /// </summary>
        /// <param name="writer">This class contains the open binary writer to the proper resource</param>
        /// <param name="o">Optional context object passed on to each range</param>
        public void FastWrite(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, "writer");

            FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);

            writeHelper.PreWrite();

            FastWriteContent(writer, o);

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
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, "reader");

            FastSerializationReadHelper2 readHelper =
                new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte version;
            int length;

            // this reads the pre-write info, and error checks, advances reader to proper position
            // reads the header to figure out the version for us.
            bool success = readHelper.PreRead(out version, out length);

            // Check for errors
            if (success)
            {
                FastReadContent(reader, log, o);
                // Check error condition for reading and purge read buffer        
                readHelper.PostRead();
            }

            return success;
        }

        #region IVeryFastSerialization

        void FastWriteContent(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, "writer");

            int rangeCount = Count;
            // A count goes first, then each range as its own complete record, header included.
            writer.Write(rangeCount);
            foreach (PointRange range in this)
            {
                range.FastWrite(writer,o);
            }
        }

        void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, "reader");

            Clear();

            int numberRanges = reader.ReadInt32();

            for (int i = 0; i < numberRanges; i++)
            {
                // The range is a struct, so FastRead fills this local copy before it is added to
                // the list. Each range's success result is ignored.
                PointRange range = new PointRange();
                range.FastRead(reader, log, o);
                Add(range);
            }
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
            get { return 8696; }
        }

        #endregion
        #endregion

        #endregion
    }
}
