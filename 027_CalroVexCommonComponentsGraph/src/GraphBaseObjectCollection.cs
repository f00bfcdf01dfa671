using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// This object is used to collect the graph base objects in one place.
    /// </summary>
    public class GraphBaseObjectCollection : List<IGraphBaseObject>, IWritable, ILegacyFormatReadable, IVersionable // Since the GraphBaseObjectCollection is a non trivail collections, we need it to implement both savers and loaders
    {
        /// <summary>
        /// The latest serialization version for the GraphBaseObject object
        /// </summary>
        private const int SerializationVersion = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        public GraphBaseObjectCollection() : this(null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GraphBaseObjectCollection(MainGraph mainGraph)
        {
            MainGraph = mainGraph;
        }

        /// <summary>
        /// Called to access the main graph associated with this collection
        /// </summary>
        public MainGraph MainGraph { get; private set; }

        /// <summary>
        /// Function to find a graph object by type
        /// </summary>
        public IGraphBaseObject FindObject(GraphObjectType objectType)
        {
            // Returns the first element whose ObjectType matches, in list order; a later element
            // of the same type is never returned. Null means no element of that type is present,
            // including when the collection is empty.
            foreach (IGraphBaseObject graphBaseObject in this)
            {
                if (graphBaseObject.ObjectType == objectType)
                {
                    return graphBaseObject;
                }
            }
            return null;
        }
        #region Serialization methods

        /// <summary>
        /// Type id of this class/object
        /// </summary>
        public short ObjectTypeId => (short)GraphObjectTypeId.BaseObjectCollection;

        /// <summary>
        /// Returns true if the data was successfully read from the reader
        /// </summary>
        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool bSuccess = true;
            // This leading Int32 is the parts mask that FastWriteContent writes first, so it must
            // be consumed here to keep the stream aligned before the element count is read.
            reader.ReadInt32();// We ignore the reading of the context byte (4 bytes because old c++ format does not use 64 bits ints);
            int iCount = reader.ReadInt32();
            // The loop stops at the first element that fails to read, so elements after a failure
            // are not read and the stream position is left wherever that failed read ended.
            for (int i = 0; i < iCount && bSuccess; i++)
            {
                // The type id is peeked, not consumed, so the element's own Read or SkipObject
                // still sees the full record from its start.
                FastSerializationHelper helper = new FastSerializationHelper(); // We need a new helper to preread again without interfering with the parents
                short objectId = helper.PeekObjectTypeId(reader);
                // A null result covers both unknown ids and known types that could not be built,
                // so both are skipped the same way without failing the whole load.
                ILegacyFormatReadable newObject = CreateGraphObject(objectId);
                if (newObject != null)
                {
                    if ((bSuccess = newObject.Read(reader, log, o)) == true)
                    {
                        // Only elements that read successfully are added, so a partially read
                        // element never reaches the list.
                        Add(newObject as IGraphBaseObject);
                    }
                }
                else
                {
                    // We want to skip this object since it is of unknown type
                    helper.SkipObject(reader);
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// This method returns a new graph object (if the type is known by the main graph)
        /// </summary>
        private ILegacyFormatReadable CreateGraphObject(short objectId)
        {
            IGraphBaseObject graphBaseObject = null;
            switch (objectId)
            {
                case (short)GraphObjectTypeId.Legend:
                    graphBaseObject = new CalroVex.CommonComponents.Graph.Legend.LegendDefinition(MainGraph);
                    break;
                case (short)GraphObjectTypeId.Header:
                    graphBaseObject = new CalroVex.CommonComponents.Graph.Text.Header(MainGraph);
                    break;
                case (short)GraphObjectTypeId.Footer:
                    graphBaseObject = new CalroVex.CommonComponents.Graph.Text.Footer(MainGraph);
                    break;
                case (short)GraphObjectTypeId.Title:
                    graphBaseObject = new CalroVex.CommonComponents.Graph.Text.Title(MainGraph);
                    break;
                case (short)GraphObjectTypeId.Annotation:
                    graphBaseObject = new CalroVex.CommonComponents.Graph.Text.Annotation(MainGraph);
                    break;
                case (short)GraphObjectTypeId.InsetGraph:
                    // An inset graph needs the parent control; without one the record is skipped,
                    // not loaded.
                    if (MainGraph != null && MainGraph.ParentControl != null)
                    {
                        graphBaseObject = new InsetGraph(MainGraph.ParentControl); 
                    }
                    break;
                case (short)GraphObjectTypeId.DrawingObject:
                    graphBaseObject = new DrawingObject();
                    break;
                case (short)GraphObjectTypeId.ShadingObject:
                    graphBaseObject = new ShadingObject(MainGraph);
                    break;
            }

            // A type built above that does not implement ILegacyFormatReadable is treated as
            // unknown and its record gets skipped.
            if (graphBaseObject is ILegacyFormatReadable readable)
            {
                return readable;
            }

            return null;
        }

        /// <summary>
        /// Write everything here.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object whatToStore)
        {
            GraphPartsToStore partsToStore = GraphPartsToStore.All;

            // A null context means everything is stored; any other context must be a
            // GraphPartsToStore value or the cast throws.
            if (whatToStore != null)
            {
                partsToStore = (GraphPartsToStore)whatToStore;
            }

            // The mask goes out ahead of the count, matching the order FastReadContent expects on
            // load.
            writer.WriteLegacyFormatOnly((int)partsToStore);

            var toWrite = this.OfType<IWritable>().Where(o => CheckIfShouldWriteObject((IGraphBaseObject)o, partsToStore));

            // The count is taken from the filtered sequence, so it matches the number of elements
            // written after it.
            int count = toWrite.Count();
            writer.WriteLegacyFormatOnly(count);
            // The index i is the position among the written elements, not in the full list, so
            // filtered-out elements leave no gaps in PositionInParent.
            foreach (var (w, i) in toWrite.Select((w, i) => (w, i)))
            {
                EntityId? subEntityId = ((IWritable)w).Write(writer, whatToStore);
                // Value is taken without a check, so every element's Write has to return an id
                // here.
                writer.WriteField(subEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.GraphBaseObject, subEntityId);
            }
        }

        private bool CheckIfShouldWriteObject(IGraphBaseObject baseObject, GraphPartsToStore partsToStore)
        {
            // All short-circuits the bit tests, so every element type is written.
            if (partsToStore == GraphPartsToStore.All)
            {
                return true;
            }

            // Each listed type is stored only when its own flag bit is fully set in the mask; for
            // example, a mask holding only Annotations keeps annotations and drops inset graphs,
            // drawings, cursors and shading.
            if (baseObject is Text.Annotation)
            {
                return (partsToStore & GraphPartsToStore.Annotations) == GraphPartsToStore.Annotations;
            }
            
            if (baseObject is InsetGraph)
            {
                return (partsToStore & GraphPartsToStore.InsetGraphs) == GraphPartsToStore.InsetGraphs;
            }
            
            if (baseObject is DrawingObject)
            {
                return (partsToStore & GraphPartsToStore.DrawingObjects) == GraphPartsToStore.DrawingObjects;
            }
            
            if (baseObject is Cursor.GraphCursor)
            {
                return (partsToStore & GraphPartsToStore.Cursors) == GraphPartsToStore.Cursors;
            }
            
            if (baseObject is ShadingObject)
            {
                return (partsToStore & GraphPartsToStore.Shading) == GraphPartsToStore.Shading;
            }

            // if not a specific type save it
            return true;
        }

        /// <summary>
        /// Returns the GraphBaseObject version
        /// </summary>
        public byte Version
        {
            get { return SerializationVersion; }
        }

        /// <summary>
        /// This is called to read a legacy behavior objects from file
        /// </summary>
        /// <param name="reader">The reader to use to decode from</param>
        /// <param name="log">The log for reporting status during read/write</param>
        /// <param name="o">Object to use by the reading class</param>
        /// <returns>True if successful</returns>
        /// 
        public virtual bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            bool bSuccess = readHelper.PreRead(out _ /* byte contextByte */, out _ /* int legacyDataLength */);
            if (bSuccess)
            {
                bSuccess = FastReadContent(reader, log, o);
                readHelper.PostRead();
            }
            return bSuccess;
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Immutable2.Keyword elementKeyword = null)
        {
            var retVal = Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            return retVal;
        }
        #endregion
    }
}
