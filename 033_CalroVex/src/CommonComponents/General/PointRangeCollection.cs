using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Maintain a collection of point ranges.
    /// </summary>
    public class PointRangeCollection : List<PointRange>,
                                        IDeepCopyableFrom,
                                        IWritable,
                                        ILegacyFormatReadable
    {
        /// <summary>
        /// Create an empty PointRangeCollection
        /// </summary>
        public PointRangeCollection()
        {
        }

        /// <summary>
        /// Create a PointRangeCollection from a collection of individual points. (Ranges are then created)
        /// </summary>
        /// <param name="itemNumbers"></param>
        public PointRangeCollection(List<int> itemNumbers)
        {
            // The list passed in is sorted in place, so the caller sees its order changed.
            // Duplicates are not merged away: with input 3,3,4 the second 3 is not rangeStop + 1,
            // so ranges (3,1) and (3,2) result.
            CheckParameter.ForNull(itemNumbers);

            itemNumbers.Sort();

            // -1 marks "no range open yet", so a negative point number would be taken as that
            // marker again and restart the range rather than extend it.
            int rangeStart = -1;
            int rangeStop = -1;

            foreach (int itemNumber in itemNumbers)
            {
                if (rangeStart == -1)
                {
                    // This is our first range start and end
                    rangeStart = itemNumber;
                    rangeStop = itemNumber;
                }
                else
                {
                    // We have an existing range
                    // Are we extending it?
                    if (itemNumber == (rangeStop + 1))
                    {
                        // Yes
                        rangeStop = itemNumber;
                    }
                    else
                    {
                        // No - this must be a new range, save the last one and
                        // start a new one.
                        Add(new PointRange(rangeStart, rangeStop - rangeStart + 1));
                        // Example: sorted 1,2,3,7,8 closes (start 1, count 3) here when 7 arrives,
                        // then ends with (start 7, count 2).
                        rangeStart = itemNumber;
                        rangeStop = itemNumber;
                    }
                }
            }

            // Closes the last open range; an empty input list leaves the collection empty.
            if (rangeStart >= 0)
            {
                Add(new PointRange(rangeStart, rangeStop - rangeStart + 1));
            }
        }

        /// <summary>
        /// This is the number of points within the collection.
        /// </summary>
        public int NumberOfPoints
        {
            get
            {
                int retVal = 0;
                // Counts overlap twice, so duplicate or overlapping ranges inflate this total.
                for (int i = 0; i < Count; i++)
                {
                    retVal += this[i].Count;
                }

                return (retVal);
            }
        }

        /// <summary>
        /// This method determines if the point passed in fits within any of the ranges
        /// of points in this collection.
        /// </summary>
        /// <param name="pointNumber">
        /// The point number to check against all the ranges in this collection.
        /// </param>
        /// <returns>
        /// true - if the point number fits within 1 or more of the ranges in this collection.
        /// false - if the point number does not fit within any of the ranges in the collection.
        /// </returns>
        public bool IsPointInRange(int pointNumber)
        {
            bool retVal = false;

            // Every range is checked even after a match; the result is the same, only the loop
            // does not stop early.
            foreach (PointRange pr in this)
            {
                if (pr.IsPointInRange(pointNumber))
                {
                    retVal = true;
                }
            }

            return (retVal);
        }

        #region overrides from IDeepCopyable

        /// <summary>
        /// Make this collection now imitate the object that is passed in.
        /// </summary>
        /// <param name="o">
        /// The object to copy.
        /// </param>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            PointRangeCollection prc = o as PointRangeCollection;
            CheckParameter.ForAsFailure(prc);

            // Clear runs before the copy, so passing this same collection in would empty it and
            // AddRange would then add nothing.
            Clear();

            if (prc != null)
            {
                // The PointRange objects themselves are shared with the source, not duplicated.
                AddRange(prc);
            }
        }

        #endregion

        #region overrides from IWritable

        /// <summary>
        /// Write this collection and its point ranges.
        /// </summary>
        /// <returns></returns>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            // The entity id is taken before the content is written so child point ranges can
            // reference it as their parent.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(
                writer,
                entityId,
                ObjectTypeId,
                Version,
                FastWriteContent,
                context);

            return (entityId);
        }

        /// <summary>
        /// Read
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);

            // Wrap what we do here in the appropriate record wrapper functions to insure data is aligned correctly.
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int size;
            // PreRead checks the type id and version and returns false when the record does not
            // match; the collection is then left untouched.
            bool retVal = helper.PreRead(out version, out size);
            if (retVal)
            {
                FastReadContent(reader, log, o);
                // PostRead runs only after a successful read, keeping the reader aligned to the
                // record size given by PreRead.
                helper.PostRead();
            }

            return (retVal);
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            int count = Count;
            
            // NOTE: FAST V2 does not yet support arrays so we will write the count here
            // and the field itself (with the set of children) underneath.
            
            writer.WriteLegacyFormatOnly(count);

            for (int i = 0; i < count; i++)
            {
                EntityId? pointEntityId = this[i].Write(writer, context);
                // Position in the parent is written only for the entity/attribute/value format; legacy
                // readers keep the range order by the order of the ranges.
                writer.WriteField(pointEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.PointRange, pointEntityId);
            }
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);

            // Existing ranges are dropped, so reading replaces rather than appends.
            Clear();

            // This count must match the one written by FastWriteContent; the legacy layout is
            // count followed by each range record.
            int numberOfItems = reader.ReadInt32();
            for (int i = 0; i < numberOfItems; i++)
            {
                PointRange pr = new PointRange();
                pr.Read(reader, log, o);
                Add(pr);
            }
        }

        #endregion

        #region ILegacyFormatReader Members

        private byte Version
        {
            // Version and type id must stay equal between Write and Read or PreRead will reject
            // stored files.
            get { return (1); }
        }

        private short ObjectTypeId
        {
            get { return (8696); }
        }

        #endregion
    }
}
