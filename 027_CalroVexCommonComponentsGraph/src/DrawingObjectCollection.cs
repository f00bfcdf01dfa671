namespace CalroVex.CommonComponents.Graph
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Resources;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.Common.General.EAVDataFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;

    /// <summary>
    /// Used to define a collection of drawing objects
    /// </summary>
    public class DrawingObjectCollection : IWritable, ILegacyFormatReadable, IVersionable
    {
        /// <summary>
        /// Reported through Version and checked by FastSerializationReadHelper2 when the collection
        /// is read back.
        /// </summary>
        private const Int32 SerializationVersion = 1;

        #region Private
        /// <summary>
        /// Backing list that keeps insertion order. List&lt;T&gt; also accepts duplicates and null
        /// entries.
        /// </summary>
        private readonly List<DrawingObject> _drawingObjects = new List<DrawingObject>();
        #endregion Private

        #region Properties
        /// <summary>
        /// Gets or sets the drawing object at the specified index
        /// </summary>
        /// <param name="index">The index to get or set the item</param>
        public DrawingObject this[Int32 index]
        {
            get { return _drawingObjects[index]; }
            // Replacing an entry raises neither DrawingObjectAdded nor DrawingObjectRemoved, and
            // the replaced object is not invalidated.
            set { _drawingObjects[index] = value; }
        }

        /// <summary>
        /// Gets the number of <see cref="DrawingObject"/>s within the collection
        /// </summary>
        public Int32 Count
        {
            get { return _drawingObjects.Count; }
        }
        #endregion Properties

        #region public methods

        /// <summary>
        /// Adds a drawing object 
        /// </summary>
        /// <param name="value">The drawing object to add</param>
        public void Add(DrawingObject value)
        {
            // The event is raised after the object is in the list, so handlers already see it in
            // Count and Contains.
            _drawingObjects.Add(value);
            OnDrawingObjectAdded(value);
        }

        /// <summary>
        /// Finds the zero based index of a <see cref="DrawingObject"/>, an index of -1 specifies the drawingObject was not found.
        /// </summary>
        /// <param name="value">The <see cref="DrawingObject"/> that we need to find</param>
        /// <returns>The zero index of the drawingObject within the collection</returns>
        public int IndexOf(DrawingObject value)
        {
            return _drawingObjects.IndexOf(value);
        }

        /// <summary>
        /// Inserts a DrawingObject at a specific index
        /// </summary>
        /// <param name="index">The index to insert the value at</param>
        /// <param name="value">The <see cref="DrawingObject"/> that we are adding.</param>
        public void Insert(int index, DrawingObject value)
        {
            // Unlike Add, Insert raises no DrawingObjectAdded event.
            _drawingObjects.Insert(index, value);
        }

        /// <summary>
        /// Removes the specified <see cref="DrawingObject"/> from the collection.
        /// </summary>
        /// <param name="objectToRemove">The <see cref="DrawingObject"/> to remove from the collection.</param>
        public void Remove(DrawingObject objectToRemove)
        {
            // The object is invalidated before it leaves the list. An object that is not in the
            // list is still invalidated and still raises DrawingObjectRemoved. A null argument
            // throws here.
            objectToRemove.Invalidate(ForceUpdate.No);
            _drawingObjects.Remove(objectToRemove);
            OnDrawingObjectRemoved(objectToRemove);
        }

        /// <summary>
        /// Removes all the items within the collection.
        /// </summary>
        public void Clear()
        {
            // Items are removed one at a time through Remove so that each one is invalidated and
            // raises DrawingObjectRemoved. Index 0 is always the entry List.Remove takes out, even
            // with duplicates, so the loop ends.
            while (_drawingObjects.Count > 0)
            {
                DrawingObject drawingObject = _drawingObjects[0];
                Remove(drawingObject);
            }

            // The list is already empty once the loop ends.
            _drawingObjects.Clear();
        }

        /// <summary>
        /// Determines whether <see cref="DrawingObjectCollection"/> contains the specified value.
        /// </summary>
        /// <param name="value">A <see cref="DrawingObject"/>.</param>
        public Boolean Contains(DrawingObject value)
        {
            return _drawingObjects.Contains(value);
        }

        /// <summary>
        /// Copies the elements of the collection to an array, starting
        /// at a particular array index.
        /// </summary>
        /// <param name="array">The array that is the destination of the elements copied 
        /// from collection. The array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(DrawingObject[] array, Int32 index)
        {
            _drawingObjects.CopyTo(array, index);
        }

        /// <summary>
        /// Overriden to return a more meaningful string.
        /// </summary>
        /// <returns>A string that represents the current Object.</returns>
        [Localizable(false)]
        public override String ToString()
        {
            // The count is formatted with the current culture, so the digits can vary by locale.
            String contentsString = "DrawingObjectCollection contains " + Count.ToString(CultureInfo.CurrentCulture) + " entries";
            return contentsString;
        }

        /// <summary>
        /// Adds the contents of this collection to the provided collection.
        /// </summary>
        /// <param name="collection">The collection to add to.</param>
        public void AddTo(GraphBaseObjectCollection collection)
        {
            // Objects already in the target are skipped, so calling AddTo twice adds nothing the
            // second time.
            foreach (DrawingObject drawingObject in _drawingObjects)
            {
                if (!collection.Contains(drawingObject))
                {
                    collection.Add(drawingObject);
                }
            }
        }

        #endregion public methods

        #region Events

        /// <summary>
        /// Called when an DrawingObject is added.
        /// </summary>
        public event EventHandler DrawingObjectAdded;

        /// <summary>
        /// Called when the drawing object is removed
        /// </summary>
        public event EventHandler DrawingObjectRemoved;

        /// <summary>
        /// Called when an drawing object is added to the list
        /// </summary>
        /// <param name="drawingObject">The new drawing object</param>
        protected internal void OnDrawingObjectAdded(DrawingObject drawingObject)
        {
            // The delegate is copied first so that a handler unsubscribing between the null check
            // and the call cannot leave a null delegate to invoke.
            EventHandler eventHandler = DrawingObjectAdded;

            if (eventHandler != null)
            {
                // The sender is the drawing object, not the collection. The event arguments carry
                // nothing.
                eventHandler(drawingObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when a drawing object is removed from the list
        /// </summary>
        /// <param name="drawingObject">The drawing object being removed</param>
        void OnDrawingObjectRemoved(DrawingObject drawingObject)
        {
            EventHandler eventHandler = DrawingObjectRemoved;

            if (eventHandler != null)
            {
                eventHandler(drawingObject, EventArgs.Empty);
            }
        }
        #endregion Events

        #region IWritable, ILegacyFormatReadable Members

        /// <summary>
        /// Gets an identifier to distinguish the type of object the implementor is serializing.
        /// </summary>
        public Int16 ObjectTypeId
        {
            // This type id is written in the object header and compared on read. It must stay
            // stable, or stored data no longer matches this type.
            get { return 8730; }
        }

        /// <summary>
        /// A private constant indicating the version of this object's binary serialization.
        /// Each successive version should add 10 to this constant.
        /// </summary>
        public Byte Version
        {
            get { return SerializationVersion; }
        }

        /// <summary>
        /// Reads the object contents from the stream.  Derived classes should override this function and first call the base implementation.
        /// </summary>
        /// <param name="reader">The input stream, it is positioned at the beginning of this object.</param>
        /// <param name="log">Stream that holds the log information.</param>
        /// <param name="o">The o.</param>
        public virtual Boolean Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            Byte objectsVersion;
            Int32 objectsLength;

            // PreRead reports whether a matching header was found. The version and length it
            // returns are not needed, because the collection stores no body.
            Boolean shouldRead = helper.PreRead(out objectsVersion, out objectsLength);

            if (shouldRead)
            {
                // PostRead runs only when PreRead accepted the header.
                helper.PostRead();
            }

            return shouldRead;
        }

        /// <summary>
        /// Writes out the interval to the stream.
        /// </summary>
        /// <param name="writer">Stream used to write out the object.</param>
        /// <param name="context">Used to pass information during the serialization process.  Usually just passed to the Write
        /// routine of the objects being serialized.  It could be null when called from a framework level context.</param>
        /// <param name="entityIdToUse">The explicit ID to use for this object. If this is null, a new ID will be generated
        /// for this object. This is mainly useful for legacy format support.</param>
        /// <param name="elementKeyword">If != null, an element tag is created in the EavFile with this keyword for this object.</param>
        public virtual EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // This function must be implemented as part of the IWritable interface; it only writes the legacy
            // object header and footer.
            return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
        }
        #endregion
    }
}
