using System;
using System.IO;
using System.Text;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph;
using CalroVex.Utils;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace Trios.Graph
{
    /// <summary>
    /// Holds a graph view's presentation as two opaque binary snapshots, one for general graph
    /// settings and one for graph objects. Each buffer is null until something has been serialized
    /// into it or read into it.
    /// </summary>
    public sealed class GraphPresentationSettings : AppViewSettingsChunkBase
    {
        /// <summary>
        /// Mask of the graph parts that count as graph objects. Settings are always stored with
        /// these bits cleared and objects with only these bits kept, so the two buffers never hold
        /// the same part.
        /// </summary>
        private const GraphPartsToStore ObjectParts = (GraphPartsToStore)14816;

        private byte[] _localData = null;
        private GraphPartsToStore _localDataGraphPartsToStore;

        private byte[] _objectsLocalData = null;
        private GraphPartsToStore _objectsLocalDataGraphPartsToStore;

        #region Public graph handling

        public void DeserializeSettingsIntoGraph(ElteVan graph, object context)
        {
            DeserializeDataIntoGraph(_localData, graph, context);
        }

        public void SerializeGraphSettings(ElteVan graph, GraphPartsToStore partsToStore)
        {
            (byte[] data, GraphPartsToStore serializedParts) = SerializeGraph(graph, partsToStore & ~ObjectParts);
            _localData = data;
            _localDataGraphPartsToStore = serializedParts;
        }

        public void DeserializeObjectsIntoGraph(ElteVan graph, object context)
        {
            DeserializeDataIntoGraph(_objectsLocalData, graph, context);
        }

        public void SerializeGraphObjects(ElteVan graph, GraphPartsToStore partsToStore)
        {
            (byte[] data, GraphPartsToStore serializedParts) = SerializeGraph(graph, partsToStore & ObjectParts);
            _objectsLocalData = data;
            _objectsLocalDataGraphPartsToStore = serializedParts;
        }

        public void ClearGraphObjects()
        {
            _objectsLocalData = null;
            _objectsLocalDataGraphPartsToStore = 0;
        }

        /// <summary>
        /// Expects data in the legacy binary layout that SerializeGraph produces. A null buffer
        /// makes the MemoryStream constructor throw, so callers should check HasData or
        /// HasObjectsData first.
        /// </summary>
        private static void DeserializeDataIntoGraph (byte[] data, ElteVan graph, object context)
        {
            using (MemoryStream memStream = new MemoryStream(data))
            {
                using (BinaryReader reader = new BinaryReader(memStream, new UTF8Encoding(), true))
                {
                    graph.Read(reader, null, context);
                }
            }
        }

        private static (byte[] serializedData, GraphPartsToStore serializedGraphParts) SerializeGraph(ElteVan graph, GraphPartsToStore graphPartsToStore)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(memStream, new UTF8Encoding(), leaveOpen: true))
                {
                    using (LegacyTriFileFormatWriter legacyWriter = new LegacyTriFileFormatWriter(writer, leaveOpen: true))
                    {
                        graph.Write(legacyWriter, graphPartsToStore);
                    }
                }

                // ToArray is read after the writers are disposed, so whatever they buffered has
                // already been flushed into the stream. leaveOpen keeps the stream usable at this
                // point.
                return (memStream.ToArray(), graphPartsToStore);
            }
        }

        #endregion

        public bool HasData
        {
            get { return _localData != null; }
        }

        public bool HasObjectsData
        {
            get { return _objectsLocalData != null; }
        }

        public bool IsDefault { get; set; }

        /// <summary>
        /// Moves the buffers instead of sharing them, leaving the source without data. The parts
        /// masks are copied along with the buffers, so a later entity-format write of this instance
        /// uses the masks the data was serialized with.
        /// </summary>
        public void CopySettingsFrom(GraphPresentationSettings source)
        {
            _localData = source._localData;
            _localDataGraphPartsToStore = source._localDataGraphPartsToStore;
            source._localData = null;

            _objectsLocalData = source._objectsLocalData;
            _objectsLocalDataGraphPartsToStore = source._objectsLocalDataGraphPartsToStore;
            source._objectsLocalData = null;

            this.IsDefault = source.IsDefault;
        }


        public override bool Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                bool success = readHelper.PreRead(out byte thisVersion, out int _);
                if (success)
                {
                    success = FastReadContent(reader, thisVersion);
                    readHelper.PostRead();
                }

                return success;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private short ObjectTypeId
        {
            get { return 8747; }
        }

        private byte Version
        {
            // Version 2 adds the objects buffer after the settings buffer. FastReadContent skips
            // that buffer for version 1 data.
            get { return 2; } // version changed starting v6.1.0.47, since graph object locals have been added.
        }

        /// <summary>
        /// Settings are written first and objects second. FastReadContent reads them back in this
        /// same order.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            TargetFormatFlags currentTargetFormatFlags = writer.CurrentTargetFormatFlags;
            TargetFormatFlags nonLegacyFlags = (currentTargetFormatFlags & ~TargetFormatFlags.LegacyFormat);

            WriteSerializedData(writer, entityId, currentTargetFormatFlags, nonLegacyFlags, _localData, _localDataGraphPartsToStore, Fields.GraphSettings);
            WriteSerializedData(writer, entityId, currentTargetFormatFlags, nonLegacyFlags, _objectsLocalData, _objectsLocalDataGraphPartsToStore, Fields.GraphObjects);
        }

        /// <summary>
        /// Writes either the legacy format or the new format, or both, given the input data, following the input flags, hopefully
        /// into the same writers (which may be almost the same writer instance, according to the current pattern).
        /// The data has attributes/parts that need to be added to the graph before writing it out.
        /// </summary>
        private static void WriteSerializedData(IWriter writer, EntityId entityId, TargetFormatFlags currentTargetFormatFlags, TargetFormatFlags nonLegacyFlags, byte[] data, GraphPartsToStore graphPartsToStore, Field<long> fieldToUse)
        {
            // A missing buffer is written as a length of zero so the legacy reader sees an empty
            // block. Nothing is written in the entity format.
            if (data == null)
            {
                writer.WriteLegacyFormatOnly(0L);
            }
            else
            {
                // The length comes before the bytes, matching the Int64 that FastReadContent reads
                // ahead of each block.
                if ((currentTargetFormatFlags & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat) // added this if statement in v6.1.0.4
                {
                    writer.WriteLegacyFormatOnly((long)data.Length);
                    writer.WriteLegacyFormatOnly(data);
                }

                // The entity format cannot hold the raw bytes. The snapshot is loaded into a
                // temporary graph, which then writes itself with the stored parts mask, and the
                // result is linked through fieldToUse.
                if (nonLegacyFlags != TargetFormatFlags.None)
                {
                    // Limits the writer to the non-legacy formats, so the temporary graph's output
                    // never reaches the legacy stream.
                    using (ActionOnDisposeScope scope = writer.BeginTargetFormatRestrictionScope(nonLegacyFlags))
                    {
                        // This call does not work when DataFormat is LegacyTriFileFormat (we want that behavior).
                        // We need to deserialize the graph, to be able to save annotations and objects, written in copies.
                        // This code deserializes the data into a temp graph, which also contains copies of graph objects and annotation.
                        using (ElteVan tempGraph = new ElteVan())
                        {
                            DeserializeDataIntoGraph(data, tempGraph, null);

                            EntityId? tempGraphEntityId = tempGraph.Write(writer, graphPartsToStore);
                            writer.WriteField(entityId, fieldToUse, tempGraphEntityId);
                        }
                    }
                }
            }
        }

        private bool FastReadContent(BinaryReader reader, byte thisVersion)
        {
            long length = reader.ReadInt64();
            // A length of zero or less leaves the existing buffer unchanged rather than clearing
            // it. The cast to int assumes no block reaches 2 GB.
            if (length > 0)
            {
                _localData = reader.ReadBytes((int)length);
            }

            if (thisVersion > 1)
            {
                length = reader.ReadInt64();
                if (length > 0)
                {
                    _objectsLocalData = reader.ReadBytes((int)length);
                }
            }
            else
            {
                // Version 1 data has no objects block, so any earlier objects are dropped.
                _objectsLocalData = null;
            }
            return true;
        }
    }
}
