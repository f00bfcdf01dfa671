/*
 * Holds a data table's parameters, the ids of the zones it generated and a graph view index, and
 * saves and loads them in the fast serialization format. Write hands FastWriteContent to the
 * shared write helper, which writes the parameters as their own entity and then the zone id list
 * and the index. Read checks the header through PreRead, reads the same content back in that order
 * and finishes with PostRead. AdjustZoneIds remaps zone ids both here and in the parameters.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.Guardian;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ApplicationSupport.Results
{
	public class DataTableDefinition : IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Stays -1 until a read or a subclass sets it, and is stored as a plain Int32.
        /// </summary>
        private int _graphViewIndex = -1;

        /// <summary>
        /// Passed with Version to both serialization helpers to identify this type in the stream.
        /// </summary>
        private short ObjectTypeId => 9224;

        private byte Version => 1;

        public DataTableParameters Parameters { get; set; }
        public List<Guid> GeneratedZones { get; set; }

        public int GraphViewIndex {
            get => _graphViewIndex;
            protected set => _graphViewIndex = value;
        }

        /// <summary>
        /// Ids are matched by position, so an id found at index k of oldZoneIds becomes
        /// newZoneIds[k] and ids that are not found stay as they are. For example, old [A,B] and
        /// new [C,D] turn [B,X] into [D,X]. GeneratedZones and Parameters must not be null.
        /// </summary>
        public void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds)
        {
            // Update the GeneratedZones ids.
            for (int i = 0; i < GeneratedZones.Count; i++) {
                int index = oldZoneIds.IndexOf(GeneratedZones[i]);
                if (index >= 0) {
                    GeneratedZones[i] = newZoneIds[index];
                }
            }

            // Update the source zone ids in the data table parameters
            Parameters.AdjustZoneIds(oldZoneIds, newZoneIds);
        }

        #region FastSerialization

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // PreRead must succeed before any content is read, and PostRead then runs after the
            // content read whether or not that read succeeded.
            FastSerializationReadHelper2 readData = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int contentByteLen;
            bool readOK = readData.PreRead(out thisVersion, out contentByteLen);
            if (readOK) {
                // The result of the content read becomes the result of the whole read.
                readOK = FastReadContent(reader, log, o);
                readData.PostRead();
            }

            return readOK;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            // The id comes from the writer, with entityIdToUse passed on, and is returned so a
            // parent can link to this entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }

        /// <summary>
        /// Fast write content of this object.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="entityId"></param>
        /// <param name="context"></param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The parameters are written first as a separate entity, and only their id is stored
            // in this entity's field, so Parameters must not be null here.
            EntityId? parameterId = Parameters.Write(writer, context);
            writer.WriteField(entityId, Fields.DataTableParameters, parameterId);

            WriteGuidList(GeneratedZones, writer, entityId);

            writer.WriteField(entityId, Fields.IndexInt32, GraphViewIndex);
        }

        /// <summary>
        /// The count is written before the ids, and the ids go to an external data block named by a
        /// fresh 32-digit hex guid, at 16 raw bytes per id.
        /// </summary>
        private void WriteGuidList(List<Guid> ids, IWriter writer, EntityId entityId)
        {
            writer.WriteField(entityId, Fields.CountInt32, ids.Count);
            writer.WriteExternalDataField(entityId, Fields.GuidValues, Guid.NewGuid().ToString("n"), ids,
                delegate(List<Guid> s, BinaryWriter w)
                {
                    foreach (Guid guid in s) {
                        w.Write(guid.ToByteArray());
                    }
                });
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // A fresh parameters object replaces any earlier one on each read, and the zone list
            // and index are only read when the parameters read succeeds.
            Parameters = new DataTableParameters();
            bool readOK = Parameters.Read(reader, log, o);

            if (readOK) {
                GeneratedZones = ReadGuidList(reader);
                // This must follow the write order: parameters, then zone list, then index.
                GraphViewIndex = reader.ReadInt32();
            }

            return readOK;
        }

        private Guid ReadGuid(BinaryReader reader)
        {
            // Reads the 16-byte layout produced by Guid.ToByteArray. At the end of the stream
            // fewer bytes come back and the Guid constructor throws.
            return new Guid(reader.ReadBytes(16));
        }

        private List<Guid> ReadGuidList(BinaryReader reader)
        {
            List<Guid> guidList = new List<Guid>();
            // A count of zero gives an empty list, otherwise exactly that many 16-byte ids follow.
            int guidCount = reader.ReadInt32();
            for (int i = 0; i < guidCount; i++) {
                guidList.Add(ReadGuid(reader));
            }

            return guidList;
        }

        #endregion
    }
}
