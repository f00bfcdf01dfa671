/*
 * Holds the settings of one report view and serializes them as object type 9224, version 3. It
 * keeps the list of results documents it references, a report number, an analysis-template flag,
 * and nested data, data-procedure and presentation settings. The constructor passes 69 to the base
 * constructor and creates fresh data and presentation settings. On write, UpdateSettings first
 * lets an attached ReportTab push its state into the settings; then each nested chunk is written
 * behind a presence flag, followed by the report number and template flag. FastReadContent reads
 * in the same order and uses the stored version to decide which trailing fields exist.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Reports.Enums;
using System.Collections.Generic;
using Trios.Spreadsheet;
using CalroVex.Common.General.EAVDataFormat;

namespace Trios.Reports.Classes.Settings
{
    public sealed class ReportViewSettings : AppViewSettingsBase, IDeferLoadViewSettings
    {
        public ReportViewSettings()
            : base(69)
        {
            ResultsDocuments = new List<IResultsDoc>();

            PresentationSettings = new ReportPresentationSettings();
            DataSettings = new ReportDataSettings();
        }

        #region Special to this view settings type

        /// <summary>
        /// Documents referenced by this report.
        /// </summary>
        public List<IResultsDoc> ResultsDocuments { get; private set; }

        #endregion

        #region IAppViewSettings

        public override bool HandlesResultsZones
        {
            get
            {
                return true;
            }
        }

        public bool Modified { get; set; }

        public int ReportNumber { get; set; }
        public bool IsAnalysisTemplate { get; set; }

        #endregion

        #region IWriteable

        private short ObjectTypeId
        {
            get
            {
                return 9224;
            }
        }

        /// <summary>
        /// Per FastReadContent, streams above version 1 carry ReportNumber, and streams above
        /// version 2 also carry IsAnalysisTemplate.
        /// </summary>
        private byte Version
        {
            get
            {
                return 3;
            }
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte version;
                int id;
                var read = helper.PreRead(out version, out id);

                if (read)
                {
                    // The result of FastReadContent is returned, so Read reports failure if a
                    // nested read failed.
                    read = FastReadContent(reader, log, version, o);
                    helper.PostRead();
                }

                return read;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                var entityId = Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
                return entityId;
            }
        }
        #endregion IWriteable

        /// <summary>
        /// A null list is ignored and documents already in ResultsDocuments are skipped, using
        /// Contains equality. Example: current [A] plus [A, B] adds only B and raises one Changed
        /// event; adding [A] alone raises none.
        /// </summary>
        public void AddResultsDocuments(List<IResultsDoc> documents)
        {
            if (documents == null)
            {
                return;
            }

            bool addedCount = false;

            // Skip documents that are already referenced
            foreach (IResultsDoc doc in documents)
            {
                if (!ResultsDocuments.Contains(doc))
                {
                    ResultsDocuments.Add(doc);
                    addedCount = true;
                }
            }

            // The change event fires once per call, only if at least one document was added.
            if (addedCount == true)
                Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.ViewSettings, this));
        }

        /// <summary>
        /// Mirrors AddResultsDocuments: List.Remove drops the first matching entry per document,
        /// and one Changed event fires only if something was removed.
        /// </summary>
        public void RemoveResultsDocuments(List<IResultsDoc> documents)
        {
            if (documents == null)
            {
                return;
            }

            bool removedCount = false;
            foreach (IResultsDoc doc in documents)
            {
                if (ResultsDocuments.Contains(doc))
                {
                    ResultsDocuments.Remove(doc);
                    removedCount = true;
                }
            }

            if (removedCount == true)
                Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.ViewSettings, this));
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Pulls the live tab's state into the settings before anything is written, so the
            // stream reflects what is on screen.
            UpdateSettings();

            bool hasDataSettings = HasDataSettings;
            // The presence flag goes only to the legacy stream, where the reader reads a Boolean
            // before each nested chunk; in the EAV form a present chunk is linked by its field
            // instead.
            writer.WriteLegacyFormatOnly(hasDataSettings);
            if (hasDataSettings)
            {
                var dataEntityId = DataSettings.Write(writer, context);
                writer.WriteField(entityId, Fields.DataSettings, dataEntityId);
            }

            bool hasProcedureSettings = HasDataProcedureSettings;
            writer.WriteLegacyFormatOnly(hasProcedureSettings);
            if (hasProcedureSettings)
            {
                var procedureEntityId = DataProcedureSettings.Write(writer, context);
                writer.WriteField(entityId, Fields.DataProcedureSettings, procedureEntityId);
            }

            bool hasPreseationSettings = HasPresentationSettings;
            writer.WriteLegacyFormatOnly(hasPreseationSettings);
            if (hasPreseationSettings)
            {
                var presentationEntityId = PresentationSettings.Write(writer, context);
                writer.WriteField(entityId, Fields.PresentationSettings, presentationEntityId);
            }

            // ReportNumber and IsAnalysisTemplate come last because FastReadContent reads them
            // only for stream versions above 1 and 2.
            writer.WriteField(entityId, Fields.ReportNumber, ReportNumber, TargetFormatFlags.LegacyFormat | TargetFormatFlags.EAVFormat);
            writer.WriteField(entityId, Fields.IsAnalysisTemplate, IsAnalysisTemplate, TargetFormatFlags.LegacyFormat | TargetFormatFlags.EAVFormat);
        }

        public void UpdateSettings()
        {
            // Only a PhysicalView that is a ReportTab is asked to update; any other view type, or
            // none, leaves the settings as they are.
            if (PhysicalView != null)
            {
                (PhysicalView as ReportTab)?.UpdateSettings();
            }
        }

        /// <summary>
        /// Each nested chunk is replaced only when its flag is true; otherwise the existing object,
        /// such as the ones made in the constructor, stays. After the first failed chunk the
        /// remaining flags are not read.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool read = true;

            bool hasContent = reader.ReadBoolean();
            if (hasContent)
            {
                var dataSettings = new ReportDataSettings();
                read = dataSettings.Read(reader, log, o);
                DataSettings = dataSettings;
            }

            if (read)
            {
                hasContent = reader.ReadBoolean();
                if (hasContent)
                {
                    var procedureSettings = new ReportDataProcedureSettings();
                    read = procedureSettings.Read(reader, log, o);
                    DataProcedureSettings = procedureSettings;
                }
            }

            if (read)
            {
                hasContent = reader.ReadBoolean();
                if (hasContent)
                {
                    var presentationSettings = new ReportPresentationSettings();
                    read = presentationSettings.Read(reader, log, o);
                    PresentationSettings = presentationSettings;
                }
            }

            // try to read report number.
            ReportNumber = 0;

            if (read && thisVersion > 1)
            {
                ReportNumber = reader.ReadInt32();
            }

            IsAnalysisTemplate = false;
            if (read && thisVersion > 2)
            {
                IsAnalysisTemplate = reader.ReadBoolean();
            }

            return read;
        }

        /// <summary>
        /// Calls UpdateSettings first so tab state is in the settings before the spreadsheet zone
        /// ids are remapped by ReportDataSettings.AdjustZoneIds.
        /// </summary>
        public override void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds, bool refreshPhysicalView = true)
        {
            UpdateSettings();
            (DataSettings as ReportDataSettings).AdjustZoneIds(oldZoneIds, newZoneIds);
        }

        public bool DeferLoad { get; set; }
    }
}
