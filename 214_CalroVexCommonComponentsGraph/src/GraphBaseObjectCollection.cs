/*
 * Stores a graph's header, footer, title, legend, annotation, inset, drawing and shading objects
 * as a list and reads and writes them in a versioned binary record. FastWrite frames the content
 * with a write helper, and FastWriteContent writes a parts value, a count and then each object
 * that passes the DoWriteObject filter. FastRead has a read helper check the frame, and
 * FastReadContent then rebuilds each entry through CreateGraphObject. New objects are built with
 * the collection's MainGraph, so how the collection was constructed affects what can be restored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    internal class GraphBaseObjectCollection : List<IGraphBaseObject>, IVeryFastSerializable, IVersionable
    {
        private const int SerializationVersion = 1;

        /// <summary>
        /// With no MainGraph, objects read back get a null graph, and inset graphs cannot be
        /// rebuilt, so their records are skipped.
        /// </summary>
        public GraphBaseObjectCollection() : this(null) {
        }

        public GraphBaseObjectCollection(MainGraph mainGraph) {
            MainGraph = mainGraph;
        }

        public MainGraph MainGraph { get; private set; }

        /// <summary>
        /// Returns the first object whose ObjectType matches, or null when none does or the list is
        /// empty.
        /// </summary>
        public IGraphBaseObject FindObject(GraphObjectType objectType) {
            foreach (IGraphBaseObject gbo in this) {
                if (gbo.ObjectType == objectType) {
                    return gbo;
                }
            }
            return null;
        }


        #region IVeryFastSerializable Members

        public short ObjectTypeId {
            get { return 0x2220; } //8736
        }


        /// <summary>
        /// The argument o is not used here; it is passed unchanged to each child's FastRead.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o) {
            bool success = true;
            // Read in and ignore the stored parts value
            reader.ReadInt32();
            // This count is the number FastWriteContent wrote after filtering, so it matches the
            // records that follow.
            int size = reader.ReadInt32();
            // The loop stops at the first child that fails to read, and that child is not added.
            // The failure is returned to FastRead, and the remaining records are left unread.
            for (int i = 0; i < size && success; i++) {
                FastSerializationHelper helper = new FastSerializationHelper();
                short id = helper.PeekObjectTypeId(reader);
                // The peeked id only chooses the type to construct, and the new object's FastRead
                // then consumes its own record.
                IVeryFastSerializable o1 = CreateGraphObject(id);
                if (o1 != null) {
                    success = o1.FastRead(reader, log, o);
                    if (success) {
                        Add(o1 as IGraphBaseObject);
                    }
                }
                else {
                    // Ids with no matching type, and ids whose object cannot be built, are skipped
                    // with SkipObject, so one unknown record does not stop the read.
                    helper.SkipObject(reader);
                }
            }
            return success;
        }

        /// <summary>
        /// Maps a stored type id to a new empty object bound to MainGraph. An unmapped id, or a
        /// built object that is not IVeryFastSerializable, gives null.
        /// </summary>
        private IVeryFastSerializable CreateGraphObject(short objectId) {
            IGraphBaseObject gbo = null;
            switch (objectId) {
                case 8728: {
                        gbo = new Legend.LegendDefinition(MainGraph);
                        break;
                    }
                case 8729: {
                        gbo = new Text.Header(MainGraph);
                        break;
                    }
                case 8730: {
                        gbo = new Text.Footer(MainGraph);
                        break;
                    }
                case 8731: {
                        gbo = new Text.Title(MainGraph);
                        break;
                    }
                case 8732: {
                        gbo = new Text.Annotation(MainGraph);
                        break;
                    }
                case 8733: {
                        // An inset graph is constructed from the parent control, so without a
                        // MainGraph and its ParentControl this case leaves gbo null.
                        if (MainGraph != null && MainGraph.ParentControl != null) {
                            gbo = new InsetGraph(MainGraph.ParentControl);
                        }
                        break;
                    }
                case 8734: {
                        gbo = new DrawingObject();
                        break;
                    }
                case 8757: {
                        gbo = new CalroVex.CommonComponents.Graph.Other.ShadingObject(MainGraph);
                        break;
                    }
            }

            return gbo as IVeryFastSerializable;
        }

        private void FastWriteContent(BinaryWriter writer, object whatToStore) {
            // A null whatToStore means every part is written.
            GraphPartsToStore partsToStore = GraphPartsToStore.All;
            if (whatToStore != null) {
                partsToStore = (GraphPartsToStore)whatToStore;
            }

            // Write content enum as type int just for orthagonality with other
            // object fast serialize function. Note that its *not* used for this purpose, it
            // is simply passed in to each objects FWC
            writer.Write((int)partsToStore);

            // The count and the write loop below use the same condition, so the written count
            // always equals the number of records that follow. The reader relies on this to know
            // how many records to read.
            int size = 0;
            // Determine if each object will be written or not.  Only those that
            // are types are written and are referenced in the enum are written.
            foreach (IGraphBaseObject gbo in this) {
                if (((gbo as IVeryFastSerializable) != null) && DoWriteObject(gbo, partsToStore)) {
                    size++;
                }
            }
            writer.Write(size);

            // Perform the actual write
            foreach (IGraphBaseObject gbo in this) {
                IVeryFastSerializable veryFastSerializable = gbo as IVeryFastSerializable;
                if ((veryFastSerializable != null) && DoWriteObject(gbo, partsToStore)) {
                    veryFastSerializable.FastWrite(writer, whatToStore);
                }
            }
        }

        /// <summary>
        /// Determines if the given objects should or should not be written based on the
        /// parts to store flags.
        /// </summary>
        /// <param name="baseObject"></param>
        /// <param name="partsToStore"></param>
        /// <returns></returns>
        bool DoWriteObject(IGraphBaseObject baseObject, GraphPartsToStore partsToStore) {

            // All short-circuits every type test. For example, with partsToStore set to only
            // Annotations and a list holding a header, an annotation and an inset graph, the
            // header passes the final default, the annotation passes its flag test and the inset
            // fails its flag test, so 2 is written as the count.
            if (partsToStore == GraphPartsToStore.All)
                return true;

            // Check for graph bitmap objects.
            Text.Annotation annotation = baseObject as Text.Annotation;
            if (annotation != null) {
                return (partsToStore & GraphPartsToStore.Annotations) == GraphPartsToStore.Annotations;
            }
            InsetGraph inset = baseObject as InsetGraph;
            if (inset != null) {
                return (partsToStore & GraphPartsToStore.InsetGraphs) == GraphPartsToStore.InsetGraphs;
            }
            DrawingObject drawingObject = baseObject as DrawingObject;
            if (drawingObject != null) {
                return (partsToStore & GraphPartsToStore.DrawingObjects) == GraphPartsToStore.DrawingObjects;
            }
            Cursor.GraphCursor cursor = baseObject as Cursor.GraphCursor;
            if (cursor != null) {
                return (partsToStore & GraphPartsToStore.Cursors) == GraphPartsToStore.Cursors;
            }
            CalroVex.CommonComponents.Graph.Other.ShadingObject shadingObject = baseObject as CalroVex.CommonComponents.Graph.Other.ShadingObject;
            if (shadingObject != null) {
                return (partsToStore & GraphPartsToStore.Shading) == GraphPartsToStore.Shading;
            }
            // Types with no flag of their own, such as headers, footers, titles and legends, are
            // written for any partsToStore value.
            return true;
        }

        public byte Version {
            get { return SerializationVersion; }
        }

        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o) {
            // Read in content version and size
            FastSerializationReadHelper2 helper2 = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte contentVersion;
            int contentSize;
            // The content version and size read here are not used further; content is read only
            // when the frame checks out, and PostRead runs only in that case.
            bool success = helper2.PreRead(out contentVersion, out contentSize);
            if (success) {
                success = FastReadContent(reader, log, o);
                helper2.PostRead();
            }
            return success;
        }

        /// <summary>
        /// PreWrite and PostWrite surround the content, matching the PreRead and PostRead pair that
        /// FastRead expects.
        /// </summary>
        public virtual void FastWrite(BinaryWriter writer, object o) {
            FastSerializationWriteHelper2 helper2 = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper2.PreWrite();
            FastWriteContent(writer, o);
            helper2.PostWrite();
        }
        #endregion
    }
}
