using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>This class holds a list of IMercurySegment. Can be used, for instance, to contain the list of segments for a method or procedure.</summary>
    /// <remarks>
    ///   <para>Methods can use the IList interface to access the inner list of segments. This might be used to access various elements.</para>
    /// <para>Methods and Procedures need to know the segmentFactory in order to be able to read/write from a binary stream. Therefore a constructor has been created that includes it</para>
    /// </remarks>
    public abstract class InstrumentItemSegmentList : InstrumentItemBase, IList<IMercurySegment>, IInstrumentItemBinaryWritable, IInstrumentItemWritable, IInstrumentItemBinaryReadable, IInstrumentItemFromBinaryExceptionConfiguration
    {
        #region _segmentFactory
        /// <summary>
        /// This is the segment factory that is used to generate IMercurySegments when reading from a binary stream
        /// </summary>
        private readonly IInstrumentItemSegmentFactory _segmentFactory;
        #endregion

        #region _segmentList
        /// <summary>
        /// List of IMercurySegments that methods build off of.
        /// </summary>
        private readonly List<IMercurySegment> _segmentList = new List<IMercurySegment>();
        #endregion

        #region _length
        /// <summary>
        /// Length constant.  Yes, this is zero.  The item id and length and not semented to the group but rather each item has it's own id and length
        /// </summary>
        private const int _length = 0;
        #endregion

        #region Length
        /// <summary>
        /// The total length of the IMercurySegmentList
        /// </summary>
        public override int Length 
        {
            get
            {
                // Starts from the base item's length and adds each segment's own length, since
                // every segment carries its own id and length.
                int count = base.Length;
                _segmentList.ForEach(segment => count += segment.Length);
                return count;
            }
        }
        #endregion

        #region Constructors

        public InstrumentItemSegmentList(UInt32 id, IInstrumentItemSegmentFactory segmentFactory)
            : base(id)
        {
            _segmentFactory = segmentFactory;
        }

        public InstrumentItemSegmentList(UInt32 id, InstrumentCommandType type, string name, IInstrumentItemSegmentFactory segmentFactory)
            : base(id, type, name)
        {
            _segmentFactory = segmentFactory;
        }

        #endregion

        #region IMercuryBinaryReadableMemberFunctions

        /// <summary>
        /// Reads a mercury segment from binary.  The order of the read is important!
        /// </summary>
        /// <param name="reader">The binary reader to use for the read</param>
        /// <param name="instrumentVersion">The version to use for the read</param>
        public virtual void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The order of the reads must match the binary layout: id first, then this list's
            // length, then the segments one after another.
            InstrumentItemBase.ReadFromBinary(this, reader); //id must be read at this level
            var length = (int)reader.ReadUInt32(); //length of THIS object
            int lengthRead = 0;
            var stream = reader.BaseStream;

            // Stops once the declared length has been consumed or the stream ends, so a short
            // stream does not cause a read past its end.
            while (lengthRead < length && stream.Position != stream.Length)
            {
                // Each segment starts with three fields: id, segment type and unique tag. The type
                // chooses which segment class the factory builds.
                reader.ReadUInt32(); //Consume id, unused here
                uint mercurySegmentType = reader.ReadUInt32();
                uint uniqueTag = reader.ReadUInt32();
                // If no factory was given to the constructor, this throws on the first segment.
                var segment = _segmentFactory.CreateSegmentForId(mercurySegmentType);
                segment.UniqueTag = uniqueTag;
                segment.ReadFromBinary(reader, instrumentVersion); //read in segment contents
                Add(segment);
                // The segment's Length after reading is what counts toward the declared length, so
                // a segment that reports the wrong size shifts every later read.
                lengthRead += segment.Length;
            }
        }

        #endregion

        #region IWritable

        /// <summary>
        ///     Write this item to the given IWriter, and return the EntityId that was written with it.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context,
            EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(this, writer, id);

            // The total length goes only into the legacy format, ahead of the segments.
            writer.WriteLegacyFormatOnly(Length);

            var segments = _segmentList;
            for (int i = 0; i < segments.Count; i++)
            {
                var childId = segments[i].Write(writer, context);
                // Each child is written with its index, so the legacy file keeps the list order.
                writer.WriteField(childId.Value, Fields.PositionInParent, i, TargetFormatFlags.LegacyFileWrite);
                writer.WriteField<Field<long>>(id, Fields.Segment, childId);
            }

            return id;
        }

        #endregion

        #region IMercuryBinaryWritableMemberFunctions


        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        #endregion

        #region GetSegmentFromUniqueTag

        /// <summary>This function gets a segment in the list using its unique tag</summary>
        /// <param name="uniqueTag"> The unique tag value to use to find the segment in the list</param>
        /// <returns>The matching segment, or null if the uniqueTag can not be found in the list</returns>
        public IMercurySegment GetSegmentFromUniqueTag(UInt32 uniqueTag)
        {
            // Scans the whole list, so when tags are duplicated the last match is returned; null
            // if none match.
            IMercurySegment segment = null;

            foreach (var fatSegment in this)
            {
                if (fatSegment.UniqueTag == uniqueTag)
                    segment = fatSegment;
            }
            return segment;
        }
        #endregion

        #region custom methods to be compliant with IList
        #region CopyFrom
        /// <summary>
        /// Replaces the contents with clones of the source's segments, so both lists do not share
        /// segment objects. Throws if o is null or not a segment list.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as InstrumentItemSegmentList);

            var source = o as InstrumentItemSegmentList;

            Clear();
            foreach (var segment in source)
            {
                Add(segment.Clone() as IMercurySegment);
            }
        }
        #endregion

        #region IList
        public int IndexOf(IMercurySegment item)
        {
            // Matches by UniqueTag, not by reference, so a different segment object with the same
            // tag gives the index of the first one that matches. A null item throws.
            if (_segmentList.Any(x => x.UniqueTag == item.UniqueTag))
                return _segmentList.IndexOf(_segmentList.First(x => x.UniqueTag == item.UniqueTag));
                return -1;
        }

        public void Insert(int index, IMercurySegment item)
        {
            _segmentList.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _segmentList.RemoveAt(index);
        }

        public IMercurySegment this[int index]
        {
            get { return _segmentList[index]; }
            set { _segmentList[index] = value; }
        }

        /// <summary>
        /// Points the segment back at this list as its procedure; the value is null when this list
        /// is not an IMercuryProcedure. A null item is still added.
        /// </summary>
        public void Add(IMercurySegment item)
        {
            _segmentList.Add(item);

            if (item != null)
                item.Procedure = this as IMercuryProcedure;
        }

        public void Clear()
        {
            _segmentList.Clear();
        }

        public bool Contains(IMercurySegment item)
        {
            // Unlike IndexOf, this uses the list's default equality, not UniqueTag.
            return _segmentList.Contains(item);
        }

        public void CopyTo(IMercurySegment[] array, int arrayIndex)
        {
            _segmentList.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _segmentList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(IMercurySegment item)
        {
            return _segmentList.Remove(item);
        }

        public IEnumerator<IMercurySegment> GetEnumerator()
        {
            return _segmentList.GetEnumerator();
        }

        bool IInstrumentItemFromBinaryExceptionConfiguration.ThrowExceptions { get; } = true;

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _segmentList.GetEnumerator();
        }
        #endregion
        #endregion
    }
}
