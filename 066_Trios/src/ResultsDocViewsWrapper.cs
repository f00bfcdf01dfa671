/*
 * Saves and loads the view settings of a results document along with the active view index, zone
 * ids, instrument type, per-view lists of library model ids, data table definitions and analysis
 * models. Write passes FastWriteContent to the shared EAV object writer, which writes each
 * collection as child entities with a position field and writes counts only in the legacy format.
 * Read checks the object header through a read helper, then FastReadContent reads values back in
 * the order they were written, with later sections depending on the stored version. Each view is
 * created by a factory chosen from its type id, asking the instrument factory before the Trios
 * one. The same lookup rebuilds views when GetClonedViews copies them by writing and then reading
 * them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.Common.General.EAVDataFormat;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;

namespace Trios
{
    /// <summary>
    /// This is the wrapper for the Views document.
    /// </summary>
    public class ResultsDocViewsWrapper : IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Type id passed, together with Version, both to the shared object writer and to the read
        /// helper.
        /// </summary>
        const short ObjectTypeId = 0x2404;
        /// <summary>
        /// Current content version. FastReadContent reads data table definitions only from version
        /// 3 and analysis models only from version 4, so older streams load with those left empty.
        /// </summary>
        const byte Version = 4;

        /// <summary>
        /// Starts as an empty list, so a new wrapper writes a zero count of definitions.
        /// </summary>
        private List<DataTableDefinition> _dataTableDefinitions = new List<DataTableDefinition>();

        /// <summary>
        /// Gets/sets the list of ViewInfos.
        /// </summary>
        public List<IAppViewSettings> Views
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets the list of Lists of ViewLibraryModelIds.
        /// These are stored as a list of lists of Guids.
        /// </summary>
        public List<List<Guid>> ViewLibraryModelIds
        {
            // Holds one inner list per entry. Writing stores each inner list as an entity with its
            // own position and one child entity per Guid.
            get;
            set;
        }

        /// <summary>
        /// Gets/sets the zero based index of the active view.
        /// </summary>
        public int ActiveView
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets the list of Zone Ids.
        /// ViewInfos refer to zones with Guids which are stored up at the
        /// document level in this list.
        /// </summary>
        public List<Guid> ZoneIds
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets the instrument type (GO, AG, MR...)
        /// </summary>
        public InstrumentType InstrumentType { get; set; }

        /// <summary>
        /// Stores any custom view factory that is required for custom instrument types.
        /// </summary>
        public IAppViewFactory InstrumentViewFactory
        {
            // Asked before TriosAppViewFactory both when reading and when cloning views. When this
            // is null, only TriosAppViewFactory is asked.
            get;
            set;
        }

        public List<DataTableDefinition> DataTableDefinitions
        {
            get
            {
                return _dataTableDefinitions;
            }
            set
            {
                _dataTableDefinitions = value;
            }
        }

        /// <summary>
        /// A null value is replaced by a new empty instance at write time. A read whose views load
        /// sets a fresh instance.
        /// </summary>
        public ResultsDocAnalysisModels AnalysisModels
        {
            get;
            set;
        }

        /// <summary>
        /// Called by the EAV writer with this wrapper's entity id, to which every child entity is
        /// linked. PositionInParent is written only in EAV format so item order survives, and
        /// counts are written only in legacy format, where the reader needs them before the items.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, Object context)
        {
            List<IAppViewSettings> views = Views;

            bool viewsExist = views != null;
            int viewCount = viewsExist ? views.Count : 0;
            writer.WriteLegacyFormatOnly(viewCount);
            if (viewsExist)
            {
                // A save context passed by the caller decides what each view writes; any other or
                // null context falls back to saving everything.
                AppViewSettingsBase.AppViewSave save = context as AppViewSettingsBase.AppViewSave ?? new AppViewSettingsBase.AppViewSave(AppViewSettingsSave.All);
                for (int ii = 0; ii < viewCount; ii++)
                {
                    IAppViewSettings viewInfo = views[ii];
                    EntityId? viewInfoEntityId = viewInfo.Write(writer, save);
                    // A view that returns no entity id is not linked to the parent.
                    if (viewInfoEntityId != null)
                    {
                        writer.WriteField(viewInfoEntityId.Value, Fields.PositionInParent, ii, TargetFormatFlags.EavFormat);
                        writer.WriteField(entityId, Fields.View, viewInfoEntityId);
                    }
                }
            }

            // The index is written as stored; bounding happens only when it is read back.
            writer.WriteField(entityId, Fields.ActiveViewIndex, ActiveView);

            List<Guid> ids = ZoneIds;
            bool idsExist = ids != null;
            int idCount = idsExist ? ids.Count : 0;
            writer.WriteLegacyFormatOnly(idCount);
            if (idsExist)
            {
                for (int ii = 0; ii < idCount; ii++)
                {
                    // Each zone Guid gets its own entity so it can carry a position; for two ids
                    // the parent links to two such entities with positions 0 and 1.
                    EntityId idEntityId = writer.GetNextEntityId();
                    writer.WriteField(idEntityId, Fields.ZoneId, ids[ii]);
                    writer.WriteField(idEntityId, Fields.PositionInParent, ii, TargetFormatFlags.EavFormat);
                    writer.WriteField(entityId, Fields.ZoneReferenceEntity, idEntityId);
                }
            }

            // Written as an enum given both the in-memory and the legacy enum type;
            // FastReadContent takes it back as a plain Int32 cast.
            writer.WriteEnumField(entityId, Fields.InstrumentType, typeof(InstrumentType), typeof(CalroVex.Common.LegacyTriFileFormat.InstrumentType), (int)InstrumentType);

            List<List<Guid>> lmIds = ViewLibraryModelIds;
            bool lmExist = lmIds != null;
            int lmIdListCount = lmExist ? lmIds.Count : 0;
            writer.WriteLegacyFormatOnly(lmIdListCount);
            if (lmExist)
            {
                for (int ii = 0; ii < lmIdListCount; ii++)
                {
                    // Two-level nesting: the entity for outer list ii gets one child per Guid with
                    // position jj, then is itself positioned and linked to the parent. For lists
                    // [[a,b],[c]] the legacy counts are 2, then 2 before the first list's ids and
                    // 1 before the second's.
                    EntityId idEntityId = writer.GetNextEntityId();
                    List<Guid> idList = lmIds[ii];
                    int idListCount = idList.Count;
                    writer.WriteLegacyFormatOnly(idListCount);
                    for (int jj = 0; jj < idListCount; jj++)
                    {
                        EntityId guidEntityId = writer.GetNextEntityId();
                        writer.WriteField(guidEntityId, Fields.ModelId, idList[jj]);
                        writer.WriteField(guidEntityId, Fields.PositionInParent, jj, TargetFormatFlags.EavFormat);
                        writer.WriteField(idEntityId, Fields.ViewLibraryModelIdEntity, guidEntityId);
                    }
                    writer.WriteField(idEntityId, Fields.PositionInParent, ii, TargetFormatFlags.EavFormat);
                    writer.WriteField(entityId, Fields.ViewLibraryModelIdsEntity, idEntityId);
                }
            }

            List<DataTableDefinition> dataTableDefinitions = DataTableDefinitions;
            int dataTableDefinitionsCount = dataTableDefinitions.Count;
            writer.WriteLegacyFormatOnly(dataTableDefinitionsCount);
            for (int ii = 0; ii < dataTableDefinitionsCount; ii++)
            {
                // Each definition writes itself with the same context and returns the id that is
                // positioned and linked here.
                EntityId? defEntityId = dataTableDefinitions[ii].Write(writer, context);
                writer.WriteField(defEntityId.Value, Fields.PositionInParent, ii, TargetFormatFlags.EavFormat);
                writer.WriteField(entityId, Fields.DataTableDefinition, defEntityId);
            }

            // Ensures the models section is always present in what is written.
            if (AnalysisModels == null)
            {
                AnalysisModels = new ResultsDocAnalysisModels();
            }
            // The models are written with this fixed string as context, not the caller's context.
            EntityId? anlysisModelsId = AnalysisModels.Write(writer, "SaveBlankOutputData");
            writer.WriteField(entityId, Fields.ResultsDocAnalysisModels, anlysisModelsId);
        }

        /// <summary>
        /// Returns false as soon as a view, a data table definition or the analysis models fail to
        /// read. If a view fails, nothing after the views is read.
        /// </summary>
        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, Object o)
        {
            bool readOk = true;

            int viewCount = reader.ReadInt32();

            Views = new List<IAppViewSettings>();
            IAppViewFactory viewFactory = new TriosAppViewFactory();
            // The loop stops at the first view whose Read fails, so Views keeps only the views
            // read before it.
            for (int ii = 0; ii < viewCount && readOk; ii++)
            {
                FastSerializationHelper helper = new FastSerializationHelper();
                // The type id is taken before any view object exists so the right settings class
                // can be created; that object's Read then reads the whole object from the same
                // position.
                short viewSettingsObject = helper.PeekObjectTypeId(reader);
                IAppViewSettings viewSettings = null;

                // look to the instrument for custom view creation.
                if (InstrumentViewFactory != null)
                {
                    viewSettings = InstrumentViewFactory.CreateViewSettings(viewSettingsObject);
                }

                // Either no instrument view factory exists or the instrument view factory didn't recognize the object id so
                // check with Trios now.
                if (viewSettings == null)
                {
                    viewSettings = viewFactory.CreateViewSettings(viewSettingsObject);
                }

                if (viewSettings != null)
                {
                    if (viewSettings.Read(reader, log, o))
                    {
                        Views.Add(viewSettings);
                    }
                    else
                    {
                        readOk = false;
                    }
                }
                else
                {
                    // We are skipping this object since the version doesn't know about it.
                    string strLog = string.Format(Properties.Resources.ResultsDocViewsWrapper_FastReadContent_View_skipped___not_supported___0__, viewSettingsObject);
                    log.Add(strLog, FastSerializationLogEventType.Warning, this, strLog);
                    // An unrecognized view is logged as a warning and skipped whole so the reader
                    // stays aligned with the rest of the stream. That view is then missing from
                    // Views.
                    helper.SkipObject(reader);
                }
            }

            if (readOk)
            {
                ActiveView = reader.ReadInt32();
                // Bound the active view index in case they messed with the values.
                if (ActiveView > Views.Count - 1)
                {
                    // An index past the last view is pulled back: 5 with three views becomes 2,
                    // and with no views it becomes 0.
                    ActiveView = Views.Count > 0 ? Views.Count - 1 : 0;
                }
                int idCount = reader.ReadInt32();

                ZoneIds = new List<Guid>();
                for (int ii = 0; ii < idCount; ii++)
                {
                    // Each Guid takes 16 raw bytes in the stream.
                    Guid id = new Guid(reader.ReadBytes(16));
                    ZoneIds.Add(id);
                }

                InstrumentType = (InstrumentType)reader.ReadInt32();
                
                int modelIdCount = reader.ReadInt32();
                ViewLibraryModelIds = new List<List<Guid>>();
                for (int ii = 0; ii < modelIdCount; ii++)
                {
                    ViewLibraryModelIds.Add(new List<Guid>());
                    int tempViewCount = reader.ReadInt32();
                    for (int jj = 0; jj < tempViewCount; jj++)
                    {
                        ViewLibraryModelIds[ii].Add(new Guid(reader.ReadBytes(16)));
                    }
                }

                DataTableDefinitions = new List<DataTableDefinition>();
                // Streams of version 2 or older hold no definitions, so the list stays empty.
                if (thisVersion > 2)
                {
                    int dataTableDefinitionsCount = reader.ReadInt32();
                    for (int ii = 0; ii < dataTableDefinitionsCount && readOk; ii++)
                    {
                        DataTableDefinition def = new DataTableDefinition();
                        readOk = def.Read(reader, log, o);
                        if (readOk)
                        {
                            DataTableDefinitions.Add(def);
                        }
                    }
                }

                // Created even for older versions, so AnalysisModels is not null after a read that
                // gets this far. From version 4 its content also comes from the stream, and its
                // result becomes the overall result.
                AnalysisModels = new ResultsDocAnalysisModels();
                if (thisVersion > 3)
                {
                    readOk = AnalysisModels.Read(reader, log, o);
                }
            }

            return readOk;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            byte thisVersion;
            int thisByteCount;

            // PreRead gives the stored version and byte count. FastReadContent and PostRead run
            // only when PreRead succeeds.
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            bool readOk = helper.PreRead(out thisVersion, out thisByteCount);
            if (readOk)
            {
                readOk = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                helper.PostRead();
            }

            return readOk;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The shared writer is given the type id, the version and FastWriteContent, which it
            // calls to write the content.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse,
                                                  ObjectTypeId, Version, FastWriteContent);
        }

        /// <summary>
        /// Before saving removes the presentation settings so the file size is smaller.
        /// </summary>
        public void RemovePresentationSettings()
        {
            // Clone the current views
            Views = GetClonedViews();

            // The views we saved need to be clensed of the presentation data.
            foreach (IAppViewSettings viewSettings in Views)
            {
                // The list being cleared holds fresh clones, so view settings objects held
                // elsewhere keep their presentation data.
                if (viewSettings != null)
                {
                    viewSettings.ClearPresentationSettings();
                }
            }
        }

        public List<IAppViewSettings> GetClonedViews()
        {
            // Null entries and views that fail to clone are left out, so the result can be shorter
            // than Views. A null Views gives an empty list.
            List<IAppViewSettings> result = new List<IAppViewSettings>();
            if (Views != null)
            {
                foreach (IAppViewSettings viewSettings in Views)
                {
                    if (viewSettings != null)
                    {
                        IAppViewSettings clonedViewSettings = CloneViewSettings(viewSettings);
                        if (clonedViewSettings != null)
                        {
                            result.Add(clonedViewSettings);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Make a copy of the IAppViewSettings - this is done through use of the persistence layer so all persistence methods must be properly implemented for view settings.
        /// </summary>
        /// <param name="viewSettings">Settings to copy</param>
        /// <returns>Copies of the settings</returns>
        private IAppViewSettings CloneViewSettings(IAppViewSettings viewSettings)
        {
            // Stays null when neither factory knows the type id or the copy fails to read back.
            IAppViewSettings result = null;

            using (MemoryStream stream = new MemoryStream())
            {
                // The writer and the reader both leave the stream open, so the written bytes stay
                // readable after the writer is disposed.
                using (BinaryWriter binaryWriter = new BinaryWriter(stream, Encoding.UTF8, true))
                {
                    using (LegacyTriFileFormatWriter writer = new LegacyTriFileFormatWriter(binaryWriter, true))
                    {
                        viewSettings.Write(writer, null);
                    }
                }

                // Rewind so reading starts at the beginning of the object just written.
                stream.Seek(0, SeekOrigin.Begin);

                var triosViewFactory = new TriosAppViewFactory();
                using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
                {
                    FastSerializationHelper helper = new FastSerializationHelper();
                    short viewSettingsObject = helper.PeekObjectTypeId(reader);
                    // Same factory order as FastReadContent: the instrument factory first, then
                    // the Trios one.
                    if (InstrumentViewFactory != null)
                    {
                        result = InstrumentViewFactory.CreateViewSettings(viewSettingsObject);
                    }
                    if (result == null)
                    {
                        result = triosViewFactory.CreateViewSettings(viewSettingsObject);
                    }
                    if (result != null)
                    {
                        // A local log that is not kept; a failed read shows only as a null result.
                        IFastSerializationLog log = new FastSerializationLog();
                        if (!result.Read(reader, log, null))
                        {
                            result = null;
                        }
                    }
                }
            }

            return result;
        }
    }
}
