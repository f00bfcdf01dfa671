/*
 * Holds a growable list of ResultsValueFlags and moves it to and from the fast serialization
 * format. Writing emits a count field and then the elements as an external data block. Reading
 * takes a count and then loads the elements, either as one raw memory block from a FileStream or
 * one by one. The static s_canBulkWriteResultsValueFlags, computed once per process, gates both
 * raw-memory paths and the int reinterpretation used by the two flag checks at the end. The copy
 * methods rebuild the list from another instance, either whole, by an index list or by inclusive
 * ranges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsValueFlagsList : IEnumerable<ResultsValueFlags>, IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        //Any changes made to ResultsValueFlags in the future will have to make it so it itself and all its fields are bulk compatible (eg no reference fields).
        private static readonly bool s_canBulkWriteResultsValueFlags =
            Marshal.SizeOf(typeof(ResultsValueFlags)) == 4 && CheckIfCanBulkWriteType(typeof(ResultsValueFlags));

        public const short ObjectTypeId = 8464;    // Enforcing size
        public const byte Version = 1;

        /// <summary>
        /// Backing store that every member delegates to; it also exposes the raw buffer used by the
        /// bulk and unsafe paths.
        /// </summary>
        private readonly ListWithBulkOperations<ResultsValueFlags> _values;

        public ResultsValueFlagsList()
        {
            this._values = new ListWithBulkOperations<ResultsValueFlags>();
        }

        public int Capacity { get => this._values.Capacity; set => this._values.Capacity = value; }

        public int Count => this._values.Count;

        public void RemoveRange(int index, int numberToRemove)
        {
            this._values.RemoveRange(index, numberToRemove);
        }

        public void Insert(int index, ResultsValueFlags value)
        {
            this._values.Insert(index, value);
        }

        public void SetValue(int index, ResultsValueFlags value)
        {
            this._values[index] = value;
        }

        public void Add(ResultsValueFlags value)
        {
            this._values.Add(value);
        }

        /// <summary>
        /// Hands FastReadContent to the helper along with this type's id and version, and returns
        /// the helper's success flag.
        /// </summary>
        public bool Read(
            BinaryReader reader, IFastSerializationLog log, object context)
        {
            var readHelper = new FastSerializationReadHelper(
                ObjectTypeId, Version, this.FastReadContent);
            bool readSucceeded = readHelper.Read(reader, log, this);
            return readSucceeded;
        }

        /// <summary>
        /// Reached through Read's helper. The list is cleared before the count is validated, so a
        /// negative count leaves it empty and returns false.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log,
                                                   byte thisVersion, int thisByteCount, object o)
        {
            bool succeeded = true;
            var count = reader.ReadInt32();
            var sourceList = this._values;
            sourceList.Clear();

            if (count < 0)
            {
                return false;
            }

            Stream stream = reader.BaseStream;
            // The raw path needs a FileStream. The remaining-bytes check uses long arithmetic so a
            // huge count cannot overflow; for example, count 1000 needs 4000 bytes (4 per element)
            // before any capacity is reserved.
            if (s_canBulkWriteResultsValueFlags && stream is FileStream fs)
            {
                long requiredBytes = (long)count * Marshal.SizeOf(typeof(ResultsValueFlags));
                if (requiredBytes > fs.Length - fs.Position)
                {
                    return false;
                }

                sourceList.Capacity = count;
                ListWithBulkOperations.UnsafeBulkLoadDataFromFile(sourceList, fs, count);
                return true;
            }

            // Capacity is capped by the bytes left in a seekable stream, so a corrupt count cannot
            // force a huge allocation. For example, count 1,000,000 with 200 bytes remaining
            // reserves 200 slots. A non-seekable stream trusts the count.
            sourceList.Capacity = stream.CanSeek
                ? (int)Math.Max(0L, Math.Min(count, stream.Length - stream.Position))
                : count;

            // A failed element read is skipped but the loop keeps going, so the list can end
            // shorter than count while the method returns false.
            for (int i = 0; i < count; i++)
            {
                ResultsValueFlags readFlags = new ResultsValueFlags();
                if (readFlags.FastRead(reader, log, o))
                {
                    sourceList.Add(readFlags);
                }
                else
                {
                    succeeded = false;
                }
            }

            return succeeded;
        }

        /// <summary>
        /// Scans public and non-public instance fields. Primitives and enums pass, nested structs
        /// are checked recursively, and any reference-type field makes the whole type ineligible.
        /// </summary>
        private static bool CheckIfCanBulkWriteType(Type type)
        {
            return type.GetMembers(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .OfType<FieldInfo>()
                .All(member =>
                {
                    Type fieldType = member.FieldType;

                    if (fieldType.IsPrimitive || fieldType.IsEnum)
                    {
                        return true;
                    }

                    if (fieldType.IsValueType)
                    {
                        return CheckIfCanBulkWriteType(fieldType);
                    }

                    return false;
                });
        }

        /// <summary>
        /// Takes entityIdToUse or the writer's next id, writes the record with this type's id and
        /// version through FastWriteContent, and returns that id so callers can reference it.
        /// </summary>
        public EntityId? Write(IWriter writer, object context,
                                EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId,
                ObjectTypeId, Version, this.FastWriteContent, context
            );
            return entityId;
        }

        /// <summary>
        /// The count goes into a regular field and the elements go into an external data field
        /// named by a fresh GUID in "n" form (32 hex digits), so every write uses a new name.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            var values = this._values;
            writer.WriteField(entityId, Fields.ResultsValuesFlagsCount,
                values.Count, TargetFormatFlags.LegacyRevisionAndCurrentFormat);

            writer.WriteExternalDataField<Immutable2.Field<long>, ListWithBulkOperations<ResultsValueFlags>>(entityId,
                Fields.ResultsValuesFlags, Guid.NewGuid().ToString("n"),
                values, (v, w) =>
                {
                    // Raw block copy only for a FileStream with a bulk-eligible layout; any other
                    // stream gets per-element FastWrite with a null context.
                    if (s_canBulkWriteResultsValueFlags && w.BaseStream is FileStream fs)
                    {
                        ListWithBulkOperations.UnsafeBulkWriteDataToFile(v, fs);
                    }
                    else
                    {
                        for (int i = 0, c = v.Count; i < c; ++i)
                        {
                            v[i].FastWrite(w, null);
                        }
                    }
                },
                TargetFormatFlags.LegacyRevisionAndCurrentFormat
            );
        }

        /// <summary>
        /// Replaces the whole contents via the backing list's CopyFrom. Nothing is copied unless o
        /// is a ResultsValueFlagsList.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            var from = o as ResultsValueFlagsList;
            CheckParameter.ForAsFailure(from, null);

            if (from != null)
            {
                _values.CopyFrom(from._values);
            }
        }

        public ResultsValueFlags this[int index] => this._values[index];

        /// <summary>
        /// Clears this list and copies source elements in the order given by indices. Duplicates
        /// are copied each time, so indices [4,1,4] yield three elements. Capacity is preset to the
        /// index count.
        /// </summary>
        public void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o, null);
            var from = o as ResultsValueFlagsList;
            CheckParameter.ForAsFailure(from, null);
            if (from != null)
            {
                var destinationList = this._values;
                destinationList.Clear();
                destinationList.Capacity = indices.Count;
                foreach (int i in indices)
                {
                    ResultsValueFlags value = new ResultsValueFlags();
                    value.CopyFrom(from[i]);
                    destinationList.Add(value);
                }

            }
        }

        /// <summary>
        /// Each range is inclusive at both ends: Start 2, End 4 copies elements 2, 3 and 4. A range
        /// whose End is below Start copies nothing.
        /// </summary>
        public void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o, null);
            var from = o as ResultsValueFlagsList;
            CheckParameter.ForAsFailure(from, null);

            if (from != null)
            {
                var destinationList = this._values;
                destinationList.Clear();
                foreach (var range in indices)
                {
                    for (int i = range.Start; i <= range.End; i++)
                    {
                        ResultsValueFlags value = new ResultsValueFlags();
                        value.CopyFrom(from[i]);
                        destinationList.Add(value);
                    }
                }
            }
        }

        public void CopyTo(int index, ResultsValueFlags[] array, int arrayIndex, int count)
        {
            this._values.CopyTo(index, array, arrayIndex, count);
        }

        public IEnumerator<ResultsValueFlags> GetEnumerator()
        {
            return this._values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Appends every element of other through the backing list's bulk operation.
        /// </summary>
        internal void AddAllValuesFrom(ResultsValueFlagsList other)
        {
            this._values.AddAllValuesFrom(other._values);
        }

        /// <summary>
        /// Restores this list's contents from a backup list through the backing list's operation.
        /// </summary>
        internal void ReinstateBackupFrom(ResultsValueFlagsList other)
        {
            this._values.ReinstateBackupFrom(other._values);
        }

        /// <summary>
        /// Fills the backing list with count copies of flags through its bulk operation.
        /// </summary>
        internal void InitializeWithDefaultValues(ResultsValueFlags flags, int count)
        {
            this._values.InitializeWithDefaultValues(flags, count);
        }

        /// <summary>
        /// The backup must hold exactly one more element than the source. Backup element 0 is
        /// skipped and backup[i+1] is compared with source[i], looking only at UndefinedFlagBitMask
        /// bits. For example, a 3-element source needs a 4-element backup.
        /// </summary>
        internal unsafe bool CheckIfBackupUndefinedFlagsEqualSourceUndefinedFlags(ResultsValueFlagsList sourceFlags)
        {
            var backup = this._values;
            var source = sourceFlags._values;

            int expectedCount = source.Count;

            if (backup.Count - 1 != expectedCount)
            {
                return false;
            }

            // Because we're restoring based on a block copy to * thePtrToBackup++, we don't need to calculate the index in the backup
            // store that maps to a value index in the source list
            if (!s_canBulkWriteResultsValueFlags)
            {
                // Reading elements as ints is only valid for the 4-byte, field-only layout that
                // the static flag confirms.
                throw new NotSupportedException("The current implementation cannot be used due to assumptions no longer being true");
            }

            var backupBuffer = backup.UnsafeGetUnderlyingBuffer();
            var sourceBuffer = source.UnsafeGetUnderlyingBuffer();
            int flagsAndFlags = ResultsValueFlags.UndefinedFlagBitMask;

            // Pins both buffers so the garbage collector cannot move them while raw pointers walk
            // them; the backup pointer starts at index 1.
            fixed (ResultsValueFlags* thePtrToBackup = &backupBuffer[1], thePtrTothesource = sourceBuffer)
            {
                int* backupInt = (int*)thePtrToBackup;
                int* sourceInt = (int*)thePtrTothesource;

                for (int i = 0; i < expectedCount; ++i, ++backupInt, ++sourceInt)
                {
                    if (((*backupInt) & flagsAndFlags) != ((*sourceInt) & flagsAndFlags))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true as soon as any element within Count differs from a default-constructed
        /// ResultsValueFlags. Loops stop at Count because the underlying buffer can be longer, up
        /// to capacity.
        /// </summary>
        internal bool CheckIfAnyFlagsSet()
        {
            var values = this._values;

            if (s_canBulkWriteResultsValueFlags)
            {
                // With the 4-byte layout, a default value is all zero bits, so any nonzero int
                // marks a set flag.
                ReadOnlySpan<int> valuesAsInts = MemoryMarshal.Cast<ResultsValueFlags, int>(
                    values.UnsafeGetUnderlyingBuffer());

                for (int i = 0, c = this._values.Count; i < c; ++i)
                {
                    if (valuesAsInts[i] != 0)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Fallback when the layout check fails: compares each struct with a default
                // instance using the type's inequality operator.
                ReadOnlySpan<ResultsValueFlags> valuesAsFlags = values.UnsafeGetUnderlyingBuffer();
                ResultsValueFlags defaultFlags = new ResultsValueFlags();
                for (int i = 0, c = this._values.Count; i < c; ++i)
                {
                    if (valuesAsFlags[i] != defaultFlags)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
