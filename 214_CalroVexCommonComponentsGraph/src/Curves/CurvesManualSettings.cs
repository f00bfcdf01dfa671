/*
 * Holds an ordered list of per-curve CurveSettings for a graph and saves it in two forms. Index
 * access is forgiving: reading past the end yields a fresh default entry, and writing past the end
 * pads the list with defaults. Set(CurvesManualSettings) repeats a shorter source over the
 * existing entries without changing the count. FastWrite and FastRead wrap a count and each
 * curve's own FastWrite record in the shared header helpers, while Write emits a count field plus
 * one linked entity per curve. Equality compares the entries pair by pair, and the UsingStyles
 * choice is kept only in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// 
    /// Class CurvesManualSettings defines the custom settings for all curves in a graph
    /// 
    /// </summary>
    internal class CurvesManualSettings : IEnumerable<CurveSettings>, IVeryFastSerializable, IVersionable, IWritable, ILegacyFormatReadable
    {
        #region Constructors

        public CurvesManualSettings()
        {
            _manualSettings = new List<CurveSettings>();
        }

        #endregion Constructors

        #region Constants

        private const Int32 SerializationVersion = 1;

        #endregion // Constants

        #region Public Properties

        public int Count
        {
            get { return _manualSettings.Count; }
        }

        /// <summary>
        /// Reading never grows the list. For an index at or past Count, a new default CurveSettings
        /// (black, both symbol ids -1, thin solid line, not continuous) is returned but not stored,
        /// so changes made to it are lost.
        /// </summary>
        public CurveSettings this[int index]
        {
            get
            {
                if (index < _manualSettings.Count)
                    return _manualSettings[index];
                return new CurveSettings();
            }
            // Writing past the end first pads the list with default entries so that value lands
            // exactly at index. Example: with Count 2, setting index 5 adds defaults at 2, 3 and
            // 4, then value at 5, leaving Count 6.
            set
            {
                if (index < _manualSettings.Count)
                {
                    _manualSettings[index] = value;
                }
                else
                {
                    for (int i = _manualSettings.Count; i < index; i++)
                    {
                        _manualSettings.Add(new CurveSettings());
                    }
                    _manualSettings.Add(value);
                }
            }
        }
        #endregion // Public Properties

        #region Public Members

        /// <summary>
        /// Replaces an existing entry only. Unlike the indexer setter it never grows the list, and
        /// index is checked by CheckParameter.ForOutOfRange against 0 and Count before use.
        /// </summary>
        public void Set(int index, CurveSettings curveSettings)
        {
            CheckParameter.ForOutOfRange(index, 0, _manualSettings.Count);

            _manualSettings[index] = curveSettings;
        }

        public void Add(CurveSettings curveSettings)
        {
            _manualSettings.Add(curveSettings);
        }

        public void RemoveAt(int index)
        {
            _manualSettings.RemoveAt(index);
        }

        public void Clear()
        {
            _manualSettings.Clear();
        }

        /// <summary>
        /// Overwrites each existing entry with the source's entries in turn, going back to the
        /// source's first entry when it runs out. Count is never changed. Example: with 5 entries
        /// here and 2 in source, entries 0 to 4 become source 0, 1, 0, 1, 0. An empty source, or an
        /// empty list here, leaves everything unchanged. The same CurveSettings instances end up in
        /// both lists, so a later change to one is seen through the other.
        /// </summary>
        public void Set(CurvesManualSettings source)
        {
            if (source.Count > 0)
            {
                int sourceIndex = 0;
                for (int i = 0; i < Count; i++)
                {
                    // The wrap-around happens before the read, so sourceIndex stays below
                    // source.Count and the source indexer always returns a stored entry, never a
                    // detached default.
                    if (sourceIndex >= source.Count) sourceIndex = 0;
                    this[i] = source[sourceIndex];
                    sourceIndex++;
                }
            }

        }

        #endregion // Public Members

        #region Private Class Definition

        /// <summary>
        /// Walks the live backing list by position and takes no copy, so entries added or removed
        /// during enumeration are seen by the walk.
        /// </summary>
        class CurveSettingsEnumerator : IEnumerator<CurveSettings>
        {
            #region Constructors

            public CurveSettingsEnumerator(List<CurveSettings> list)
            {
                _list = list;
            }

            #endregion Constructors

            #region Public Properties

            public CurveSettings Current
            {
                get 
                {
                    try
                    {
                        return _list[_position];
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            #endregion Public Properties

            #region Public Methods

            /// <summary>
            /// The position starts at -1, so the first call moves to entry 0. It returns false once
            /// the position reaches the count, and on the first call for an empty list.
            /// </summary>
            public bool MoveNext()
            {
                ++_position;
                return (_position < _list.Count);
            }

            /// <summary>
            /// Puts the position back before the first entry, so the next MoveNext starts at 0
            /// again.
            /// </summary>
            public void Reset()
            {
                _position = -1;
            }

            #endregion Public Methods

            #region Private Members

            private List<CurveSettings> _list;
            private int _position = -1;

            #endregion Private Members

            #region IDisposable Members

            public void Dispose()
            {
                GC.SuppressFinalize(this);
            }

            #endregion IDisposable Members

            #region IEnumerator Members

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    try
                    {
                        return _list[_position];
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            #endregion
        }

        #endregion // Private Class Definition

        #region Members for Interface IEnumerator

        public IEnumerator<CurveSettings> GetEnumerator()
        {
            // required by IEnumerable<T> interface
            return new CurveSettingsEnumerator(_manualSettings);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // required by IEnumerable interface
            return new CurveSettingsEnumerator(_manualSettings);
        }

        #endregion

        #region IVersionable and IVeryFastSerializable methods

        private List<CurveSettings> _manualSettings;
        /// <summary>
        /// Defaults to Color. Neither serializer writes it and Equals does not compare it, so it
        /// lives only in memory.
        /// </summary>
        private CurveStyleSettings _usingStyles = CurveStyleSettings.Color;
        public CurveStyleSettings UsingStyles
        {
            get { return _usingStyles; }
            // Unknown is never stored; it is turned into Color.
            set { _usingStyles = (value == CurveStyleSettings.Unknown) ? CurveStyleSettings.Color : value; }
        }

        public Int16 ObjectTypeId { get { return 0x2209; } }

        /// <summary>
        /// Private method to read the content of the object.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns>Returns true if object was fast-read successfully.</returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, Object o) {
            Boolean retVal = true;

            // The count written by FastWriteContent; it also sets the starting capacity of the new
            // list.
            int count = reader.ReadInt32();
            // The list is replaced, not appended to, so any entries held before the read are
            // dropped.
            _manualSettings = new List<CurveSettings>(count);

            for (int i = 0; i < count; i++)
            {
                CurveSettings curve = new CurveSettings();

                // Each curve reads its own header and content. On the first failure the loop
                // stops, the curves read so far are kept, and false is returned.
                if (!curve.FastRead(reader, log, o)) {
                    retVal = false;
                    break;
                }
                _manualSettings.Add(curve);
            }

            return retVal;
        }

        /// <summary>
        /// Private method to write the content of the object to the stream.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="o"></param>
        private void FastWriteContent(BinaryWriter writer, Object o) {
            // The count comes first, so FastReadContent knows how many curve records follow.
            writer.Write(Count);
            for (int i = 0; i < Count; i++)
            {
                _manualSettings[i].FastWrite(writer, o);
            }
        }

        /// <summary>
        /// Read the object from the Stream
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns>True if all went well, false otherwise</returns>
        public virtual Boolean FastRead(BinaryReader reader, IFastSerializationLog log, Object o) {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(
                ObjectTypeId, // This classes id
                SerializationVersion, // This classes version
                reader,
                log,
                this);

            Boolean retVal;
            Byte classOffSet;
            Int32 contentLength;

            /*
             * Takes care of the standard part (ObjectTypeId and content length)
             */
            retVal = helper.PreRead(out classOffSet, out contentLength);

            /*
             * Read content
             */
            if(retVal) {
                // Content is read only after the header check passes, and PostRead runs only on
                // that path.
                retVal = FastReadContent(reader, log, o);

                /*
                 * Takes care of the standard final part (Update fileposition, log updateposition etc).
                 */
                helper.PostRead();
            }

            return retVal;
        }

        /// <summary>
        /// Serialize the object to the stream
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="o"></param>
        public virtual void FastWrite(BinaryWriter writer, Object o) {
            // PreWrite, content and PostWrite must stay in this order, because the helper wraps
            // the content between its first and final parts.
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(
                ObjectTypeId, // This classes id
                SerializationVersion, // This classes version
                writer);

            /*
             * Takes care of the standard first part (ObjectTypeId, version and position in log).
             */
            helper.PreWrite();

            /*
             * Write the content
             */
            FastWriteContent(writer, o);

            /*
             * Takes care of the standard final part (contentlength etc).
             */
            helper.PostWrite();
        }

        public Byte Version {
            get { return SerializationVersion; }
        }

        /// <summary>
        /// Reads the object written by Write or FastWrite; both have the same legacy layout.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, Object o) {
            return FastRead(reader, log, o);
        }

        /// <summary>
        /// Writes the count and then each curve's settings, as FastWriteContent lays them out.
        /// </summary>
        public EntityId? Write(IWriter writer, Object o, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null) {
            // The id returned to the caller is the one this list's fields are written under.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, SerializationVersion, WriteContent, o);
            return entityId;
        }

        private void WriteContent(IWriter writer, EntityId entityId, Object o) {
            // The count goes first as its own field, then each curve follows as a separate entity.
            writer.WriteField(entityId, Fields.CountInt32, Count);
            for (int i = 0; i < Count; i++)
            {
                // Each curve is written as its own entity. CurveSettings.Write always returns an
                // id, so reading .Value does not fail.
                EntityId? itemId = _manualSettings[i].Write(writer, o);
                // Records the curve's place in the list on the curve's own entity, flagged for the
                // CSV target only.
                writer.WriteField(itemId.Value, Fields.PositionInParent, i, TargetFormatFlags.Csv);
                // Links the curve entity back to this list's entity.
                writer.WriteField(entityId, Fields.CurveSettings, itemId);
            }
        }

        #endregion IVersionable and IVeryFastSerializable methods

        #region Object Comparison

        public static bool operator ==(CurvesManualSettings left, CurvesManualSettings right)
        {
            return (object)left == null ? (object)right == null : left.Equals(right);
        }

        public static bool operator !=(CurvesManualSettings left, CurvesManualSettings right)
        {
            return (object)left == null ? (object)right != null : !left.Equals(right);
        }

        public override bool Equals(object obj)
        {
            CurvesManualSettings other = obj as CurvesManualSettings;
            if (other != null)
            {
                // Lists of different length are never equal; otherwise the entries are compared in
                // order.
                if (other.Count == Count)
                {
                    for (int i = 0; i < Count; i++)
                    {
                        // Uses the CurveSettings != operator, which compares colour, both symbol
                        // ids, line style and the continuous flag. Distinct instances with equal
                        // values therefore match. UsingStyles is not compared.
                        if (other[i] != _manualSettings[i])
                            return false;
                    }
                    return true;
                }

            }

            return false;
        }

        public override int GetHashCode()
        {
            // Uses only the count, which lists that are equal under Equals always share, so the
            // hash agrees with Equals. All lists of the same length hash alike.
            return _manualSettings.Count;
        }

        #endregion Object Comparison
    }
}
