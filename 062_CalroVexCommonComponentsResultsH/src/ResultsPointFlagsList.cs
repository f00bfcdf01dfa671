/*
 * Holds one ResultsPointFlags per point in a list that supports bulk operations, and reads and
 * writes that list in the fast binary format under object type 0x2109, version 1. The indexer,
 * Insert, RemoveAt and the range methods pass straight through to the inner list. Write emits a
 * count field and then the flag values as an external data field filled by a delegate. Read goes
 * through FastSerializationReadHelper, which calls FastReadContent to refill the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ResultsHandler;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Data structure for saving results flags
    /// </summary>
    public sealed class ResultsPointFlagsList :
        IEnumerable<ResultsPointFlags>
    {
        #region Constants

        public const short ObjectTypeId = 0x2109;
        public const byte Version = 1;

        #endregion Constants

        #region Members

        /// <summary>
        /// The only storage; it is readonly, so Read refills it in place rather than replacing it.
        /// </summary>
        readonly ListWithBulkOperations<ResultsPointFlags> _values;

        #endregion Members

        #region Constructors

        public ResultsPointFlagsList()
        {
            _values = new ListWithBulkOperations<ResultsPointFlags>();
        }

        #endregion Constructors

        #region Properties

        public ResultsPointFlags this[int index]
        {
            get { return _values[index]; }
            set { _values[index] = value; }
        }

        #endregion Properties

        #region Methods

        public void Add(ResultsPointFlags value)
        {
            _values.Add(value);
        }

        public void CopyTo(
            int index,
            ResultsPointFlags[] array,
            int arrayIndex,
            int count)
        {
            _values.CopyTo(index, array, arrayIndex, count);
        }

        public void Insert(int index, ResultsPointFlags value)
        {
            _values.Insert(index, value);
        }

        public void RemoveAt(int index)
        {
            _values.RemoveAt(index);
        }

        public void RemoveRange(int index, int count)
        {
            _values.RemoveRange(index, count);
        }

        public void Clear()
        {
            _values.Clear();
        }

        public void AddRange(IEnumerable<ResultsPointFlags> values)
        {
            _values.AddRange(values);
        }

        /// <summary>
        /// Appends all values of other by using the inner list's bulk copy.
        /// </summary>
        internal void AddAllFrom(ResultsPointFlagsList other)
        {
            _values.AddAllValuesFrom(other._values);
        }

        #endregion Methods

        #region Read

        public bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            var helper = new FastSerializationReadHelper(
                ObjectTypeId, Version, FastReadContent);

            // Hands this, rather than the context argument, to the helper as the object to read
            // into.
            bool success = helper.Read(reader, log, this);

            return success;
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log,
            byte thisVersion, int thisByteCount, object o)
        {
            bool retVal = true;

            ListWithBulkOperations<ResultsPointFlags> list = _values;
            // Clears first, so a read replaces any earlier contents.
            list.Clear();

            int count = reader.ReadInt32();
            // A negative count is rejected with false, leaving the list empty.
            if (count < 0)
            {
                return false;
            }

            // Capacity is bounded by the payload byte count, so a corrupt count cannot force a
            // huge allocation. A count of 1,000,000 with 400 bytes reserves 400 slots, and a
            // negative byte count reserves none.
            list.Capacity = Math.Min(count, Math.Max(thisByteCount, 0));
            for (int i = 0; i < count; i++)
            {
                ResultsPointFlags flags = new ResultsPointFlags();
                // A flag that fails to read is skipped and the loop continues. The result is then
                // false, and the later flags shift down by one index.
                if (flags.FastRead(reader, log, o))
                {
                    list.Add(flags);
                }
                else
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        #endregion Read

        #region Write

        public EntityId? Write(
            IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId id = writer.GetNextEntityId(entityIdToUse);

            // The helper writes the header with the type id and version, then calls
            // FastWriteContent with the chosen id.
            FastSerializationWriteHelperV2.Write(
                writer, id, ObjectTypeId, Version, FastWriteContent, context);

            return id;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The count goes out as its own field ahead of the values.
            writer.WriteField(
                entityId,
                Fields.ResultsValuesFlagsCount,
                _values.Count,
                TargetFormatFlags.Legacy);

            // The external data is named with a fresh Guid in "n" format (32 hex digits, no
            // dashes), so the name differs on every save.
            writer.WriteExternalDataField(
                entityId,
                Fields.ResultsValuesFlags,
                Guid.NewGuid().ToString("n"),
                _values,
                delegate(ListWithBulkOperations<ResultsPointFlags> s, BinaryWriter w)
                {
                    // Writes every flag in list order with a null context.
                    for (int i = 0, count = s.Count; i < count; i++)
                    {
                        s[i].FastWrite(w, null);
                    }
                },
                TargetFormatFlags.Legacy);
        }

        #endregion Write

        /// <summary>
        /// Enumerates the inner list directly.
        /// </summary>
        public IEnumerator<ResultsPointFlags> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
