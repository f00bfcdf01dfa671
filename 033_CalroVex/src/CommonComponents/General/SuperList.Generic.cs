#region Using Directives

using System;
using System.Collections.Generic;

// Fully qualified to reduce clashes.
using Common = CalroVex.Common;

using IWriter = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter;
using IWritable = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable;
using EntityId = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId;
using ILegacyFormatReadable = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable;
using TargetFormatFlags = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags;
using FastSerializationReadHelper = CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper;
using FastSerializationWriteHelperV2 = CalroVex.CommonComponents.General.FastSerialization.FastSerializationWriteHelperV2;
using FastReadContentHandler = CalroVex.CommonComponents.General.FastSerialization.FastReadContentHandler;
using WriteContentHandler2 = CalroVex.CommonComponents.General.FastSerialization.WriteContentHandler2;
using Keyword = Immutable2.Keyword;

// Legacy Tri file format.
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
#endregion

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// This is a 'super' list object. That is, an object that extends the functionality of a basic type
    /// (in this case List&lt;T&gt;). As such, is both writable (as part of this framework) and cloneable.
    /// It also has an efficient CopyFrom method which can copy source indices as the source is being copied.
    /// </summary>
    /// <typeparam name="T">type of object in the list</typeparam>
    public class SuperList<T> : List<T>, ICloneable, IDeepCopyableFrom, IWritable, ILegacyFormatReadable, IEnumerable<T>, System.Collections.IEnumerable
        where T : IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        #region private fields

        /// <summary>
        /// Factory used for every new element, whether copying or reading; each copy gets a fresh
        /// instance so the lists never share element objects.
        /// </summary>
        private readonly Func<T> _createElement;

        /// <summary>
        /// Written alongside the object type id by Write and expected by Read; a stream written
        /// with another version is handled by the read helper, not by this class.
        /// </summary>
        private const byte Version = 1;
        // Backward compatible with previous SuperList serialization format.
        // NOTE: HOWEVER this is not 'correct' for the tri file format. To determine the 
        // correct answer, look up the ObjectTypeID in the object factory (or consult the 
        // Tri File Format Specification manual).
        private short _objectTypeId = 8197;

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor passed the create element function that will be used to create copies of
        /// the template object that is passed into it.
        /// </summary>
        /// <param name="createElement"></param>
        public SuperList(Func<T> createElement)
        {
            // Only the factory is stored here; the object type id keeps its default unless another
            // constructor or a CopyFrom replaces it.
            _createElement = createElement;
        }

        /// <summary>
        /// Constructor passed the object type id and the create element function that will be 
        /// used to create copies of the template object that is passed into it.
        /// </summary>
        /// <param name="objectTypeId">object type id that will be used by object factory</param>
        /// <param name="createElement"></param>
        public SuperList(short objectTypeId, Func<T> createElement)
            : this(createElement)
        {
            // Overrides the default type id; Write and Read both use it, so a reader must be built
            // with the same id as the writer.
            _objectTypeId = objectTypeId;
        }

        /// <summary>
        /// Copy constructor passed the source object that is to be copied into the newly created object as
        /// well as the create element function that will be used to create copies of the template object that 
        /// is passed into it.
        /// </summary>
        /// <param name="source">source object that is to be copied from</param>
        /// <param name="createElement"></param>
        public SuperList(SuperList<T> source, Func<T> createElement)
            : this(createElement)
        {
            // Deep copy through CopyFrom, so the new list also takes the source's object type id
            // rather than the default.
            CopyFrom(source);
        }

        /// <summary>
        /// My home brew version of a copy constructor that creates an object containing the source.
        /// </summary>
        /// <param name="source">source IEnumerable that is to be copied from.</param>
        /// <param name="createElement"></param>
        public SuperList(IEnumerable<T> source, Func<T> createElement)
            : this(createElement)
        {
            // A null source fails here, before anything is added.
            CheckParameter.ForNull(source, null);

            // Uses the factory passed in, which the chained constructor has already stored as
            // well.
            _createElement = createElement;
            // Only a SuperList carries a type id worth keeping; any other enumerable leaves the
            // default in place.
            if (source is SuperList<T> superList)
            {
                _objectTypeId = superList._objectTypeId;
            }

            // Each element is deep copied into a new instance from the factory, so the source's
            // items are never added directly.
            foreach (T element in source)
            {
                T newElement = createElement();
                newElement.CopyFrom(element);
                Add(newElement);
            }
        }

        /// <summary>
        /// Create a copy of this object by creating a new SuperList and deep copying the original into it
        /// </summary>
        /// <returns>copy of original</returns>
        public virtual object Clone()
        {
            // Built with the same type id and factory so that the clone writes and reads exactly
            // like the original.
            SuperList<T> copy = new SuperList<T>(_objectTypeId, _createElement);
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// One item deep copy implementation where it will copy all contained objects. 
        /// Assumes the T objects contained are themselves IDeepCopyableFrom elements
        /// </summary>
        /// <param name="o">SuperList object to be copied from</param>
        public void CopyFrom(object o)
        {
            // The null check and the cast check are expected to throw; the later null test only
            // guards against them returning instead.
            CheckParameter.ForNull(o, null);

            SuperList<T> superList = o as SuperList<T>;
            CheckParameter.ForAsFailure(superList, null);

            if (superList != null)
            {
                // The list is cleared first, so CopyFrom replaces the contents and never appends
                // to them.
                this.Clear();
                foreach (T element in superList)
                {
                    T newElement = _createElement();
                    newElement.CopyFrom(element);
                    Add(newElement);
                }
                // Set after the elements are copied; the copy then writes under the source's type
                // id.
                _objectTypeId = superList._objectTypeId;
            }
        }

        /// <summary>
        /// "Efficient" copy method that only copies source at indices passed in the indices list
        /// </summary>
        /// <param name="o">object to copy from</param>
        /// <param name="indices">read only collection of indices that are to be copied from the source</param>
        public void CopyFrom(object o, List<int> indices)
        {
            CheckParameter.ForNull(o, null);

            SuperList<T> superList = o as SuperList<T>;
            CheckParameter.ForAsFailure(superList, null);

            if (superList != null)
            {
                // Indices are taken in the order given, and a repeated index copies that element
                // more than once. An index outside the source throws from the list indexer after
                // Clear, leaving this list partly filled.
                this.Clear();
                foreach (int index in indices)
                {
                    T newElement = _createElement();
                    newElement.CopyFrom(superList[index]);
                    Add(newElement);
                } // end foreach
                // Set after the loop, so a failed index also leaves the old type id in place.
                _objectTypeId = superList._objectTypeId;
            }            
        }

        /// <summary>
        /// "Efficient" copy method that only copies source at point ranges passed in the indices list
        /// </summary>
        /// <param name="o">object to copy from</param>
        /// <param name="indices">read only collection of point ranges that are to be copied from the source</param>
        public void CopyFrom(object o, List<PointRange> indices)
        {
            CheckParameter.ForNull(o, null);

            SuperList<T> superList = o as SuperList<T>;
            CheckParameter.ForAsFailure(superList, null);

            if (superList != null)
            {
                Clear();
                foreach (PointRange range in indices)
                {
                    // Both ends are inclusive: a range from 2 to 4 copies three elements. A range
                    // whose End is below its Start copies nothing.
                    for (int index = range.Start; index <= range.End; index++)
                    {
                        T newElement = _createElement();
                        newElement.CopyFrom(superList[index]);
                        Add(newElement);                        
                    } // end for
                } // end foreach
                // Set only when every range has been copied without an exception.
                _objectTypeId = superList._objectTypeId;
            } // end if 
        }

        /// <summary>
        /// "Writable" so that it can, as a whole, be written.
        /// </summary>
        /// <param name="writer">writer to use for writing</param>
        /// <param name="context">caller context</param>
        /// <param name="entityIdToUse">entityId to use for writing</param>
        /// <param name="elementKeyword">optional keyword to use for writing</param>
        /// <returns>entityId to be used for future writing</returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Get the entity ID
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            // Write everything and return the entity ID for our convenience            
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version,
                new WriteContentHandler2(FastWriteContent), context, elementKeyword);

            // Returned so a parent can refer to this list by its entity id.
            return entityId;
        }

        /// <summary>
        /// Read in data from a reader into 'this'
        /// </summary>
        /// <param name="reader">reader to use for reading</param>
        /// <param name="log">log to use for reading</param>
        /// <param name="o">optional context object</param>
        /// <returns>true if it read in everything it expected; otherwise false</returns>
        public virtual bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The type id and version given here have to match the values Write used, or the
            // helper will not recognise the content.
            FastSerializationReadHelper helper = new FastSerializationReadHelper(ObjectTypeId, Version, new FastReadContentHandler(FastReadContent));

            bool result = helper.Read(reader, log, o);

            return result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Kept private; the id can only change through a constructor or a CopyFrom.
        /// </summary>
        private short ObjectTypeId => _objectTypeId;

        #endregion

        #region Protected Methods

        protected virtual void FastWriteContent(IWriter writer, EntityId entityId, object context, Keyword elementKeyword)
        {
            // Passes this list as the items, so subclasses that override the instance method can
            // still reuse the static writer.
            FastWriteContent(writer, entityId, context, this, elementKeyword);
        }

        /// <summary>
        /// Static Helper function for writing the content of a list
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="entityId">The item's entity ID</param>
        /// <param name="o">Context object for serialization</param>
        /// <param name="items">Items in this list</param>
        /// <param name="elementKeyword">optional keyword to use</param>
        protected static void FastWriteContent(IWriter writer, EntityId entityId, object o, List<T> items, Keyword elementKeyword)
        {
            // The count is taken once before the loop; the list must not change while it is being
            // written.
            int count = items.Count;

            // write out list count -- LEGACY FORMAT ONLY
            writer.WriteLegacyFormatOnly(count);

            // One field object built from the optional keyword serves every element reference
            // written below.
            Immutable2.Field<T> field = new Immutable2.Field<T>(elementKeyword);

            for (int i = 0; i < count; i++)
            {
                // Each item is written as its own entity first, and the list then records only
                // that entity's id.
                T item = items[i];
                EntityId? objectEntityId = item.Write(writer, o);

                // Write out the position in the parent field (the 'normal' way would write it out as part
                // of the subordinate field above. Here we do not write that FIRST.
                writer.WriteField(objectEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                // To save space write out the object Entity ID only.
                writer.WriteField(entityId, field, objectEntityId);
            } // end for
        }

        #endregion

        #region Private Methods

        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool ok = true;

            // empty the list of any existing data
            Clear();

            // read in the count
            int count = reader.ReadInt32();
            // A negative count can only come from bad data; the list stays empty and the read
            // reports failure.
            if (count < 0)
            {
                return false;
            }

            // reserve memory for the data to be read in, but never more than the stream can still hold.
            System.IO.Stream stream = reader.BaseStream;
            // Capacity is capped by the bytes still left, since one element takes at least a byte.
            // A count of 1,000,000 with 200 bytes left reserves 200 slots, so a corrupt count
            // cannot force a huge allocation. Streams that cannot seek get no reservation.
            if (stream != null && stream.CanSeek)
            {
                long remaining = Math.Max(0L, stream.Length - stream.Position);
                Capacity = (int)Math.Min((long)count, remaining);
            }

            // The loop always runs the full count, so a bad element does not shift the items that
            // follow it.
            for (int i = 0; i < count; i++)
            {
                // create an 'empty' T that will be read in momentarily
                T newElement = _createElement();
                // An element that fails to read is dropped, and the list comes back shorter than
                // the count.
                if (newElement.Read(reader, log, o))
                {
                    Add(newElement);
                }
                else
                {
                    // The remaining elements are still read, but the overall result reports
                    // failure.
                    ok = false;
                } // end if
            } // end for i

            // True only if the count was not negative and every element read successfully.
            return ok;
        }

        #endregion

        #region IEnumerable<T> members

        /// <summary>
        /// Both enumerator forwards go to List&lt;T&gt;'s struct enumerator, so enumerating through
        /// these interfaces behaves like the list itself.
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IEnumerable members

        /// <summary>
        /// Forwards to the same List&lt;T&gt; enumerator as the generic version.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
