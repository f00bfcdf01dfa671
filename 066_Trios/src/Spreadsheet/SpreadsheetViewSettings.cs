using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using Trios.DocTabs;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// Spreadsheet View Settings
    /// </summary>
    public class SpreadsheetViewSettings : AppViewSettingsBase
    {
        #region Fields

        private SpreadsheetDataSettings _localDataSettings;
        private SpreadsheetDataProcedureSettings _localDataProcedureSettings;
        private SpreadsheetPresentationSettings _localPresentationSettings;

        private const short ObjectTypeId = 0x2303;
        private const byte Version = 1;

        #endregion
        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public SpreadsheetViewSettings()
            : base(5)
        {
        }

        /// <summary>
        /// Constructor used when creating new settings.  Creates the data settings and the presentation settings.
        /// </summary>
        /// <param name="zoneId"></param>
        /// <param name="dataProcedureSettings"> </param>
        /// <param name="presentationSettings"> </param>
        public SpreadsheetViewSettings(Guid zoneId, SpreadsheetDataProcedureSettings dataProcedureSettings, SpreadsheetPresentationSettings presentationSettings)
            : this(presentationSettings)
        {
            CheckParameter.ForNull(dataProcedureSettings, null);
            CheckParameter.ForNull(presentationSettings, null);

            // Relies on the chained constructor having already created the data settings, so the
            // zone can be set without a null check.
            _localDataSettings.ZoneId = zoneId;
            _localDataProcedureSettings = dataProcedureSettings;
            // The local field and the base DataProcedureSettings must point at the same object;
            // every setter in this class assigns both together.
            DataProcedureSettings = dataProcedureSettings;
        }
        /// <summary>
        /// Constructor used when creating new settings.  Sets the presentation settings and creates empty data settings.
        /// </summary>
        /// <param name="presentationSettings"> </param>
        public SpreadsheetViewSettings(SpreadsheetPresentationSettings presentationSettings) : base(5)
        {
            CheckParameter.ForNull(presentationSettings, null);

            // Both the typed local copy and the base property are kept in step so base-class
            // serialization and the typed accessors see one object.
            _localPresentationSettings = presentationSettings;
            PresentationSettings = presentationSettings;

            LocalDataSettings = new SpreadsheetDataSettings();
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// HasZone is true if the zoneId is not empty
        /// </summary>
        public bool HasZone
        {
            // An empty Guid means no zone, so settings read without data settings also report no
            // zone.
            get { return HasDataSettings && _localDataSettings.ZoneId != Guid.Empty; }
        }

        /// <summary>
        /// ZoneId is the zone for this spreadsheet.  It can be empty.
        /// </summary>
        public Guid ZoneId
        {
            get => HasDataSettings ? _localDataSettings.ZoneId : Guid.Empty;
            // Setting a zone when there are no data settings is silently ignored rather than
            // creating them.
            set
            {
                if (HasDataSettings)
                {
                    _localDataSettings.ZoneId = value;
                }
            }
        }


        /// <summary>
        /// GridSettings - If presentationSettings exist the value is set on them.
        /// If presentationSettings do not yet exist (say you just added a copy of data) then they are created.
        /// </summary>
        public Properties.SpreadsheetGridWrap GridSettings
        {
            // Returns null when no presentation settings exist; the setter, unlike the getter,
            // creates them on demand.
            get => HasPresentationSettings ? _localPresentationSettings.GridSettings : null;
            set
            {
                CheckParameter.ForNull(value, null);

                if (HasPresentationSettings)
                {
                    _localPresentationSettings.GridSettings = value;
                }
                else
                {
                    // New presentation settings carry only the grid settings; their other parts
                    // stay at the constructor defaults.
                    _localPresentationSettings = new SpreadsheetPresentationSettings { GridSettings = value };
                    PresentationSettings = _localPresentationSettings;
                }
            }
        }
        
        /// <summary>
        /// Settings for how events are shown in spreadsheets
        /// </summary>
        public SpreadsheetEventsSettings EventsSettings
        {
            get => HasPresentationSettings ? _localPresentationSettings.EventsSettings : null;
            set
            {
                CheckParameter.ForNull(value, null);

                if (HasPresentationSettings)
                {
                    _localPresentationSettings.EventsSettings = value;
                }
                else
                {
                    // Creates presentation settings holding only the events settings, matching the
                    // GridSettings setter.
                    _localPresentationSettings = new SpreadsheetPresentationSettings { EventsSettings = value };
                    PresentationSettings = _localPresentationSettings;
                }
            }
        }

        /// <summary>
        /// ColumnSettings - creates the data procedure settings if they do not exist yet.
        /// </summary>
        public SpreadsheetDataProcedureSettings ColumnSettings
        {
            get
            {
                // Reading this property has a side effect: it creates and attaches empty procedure
                // settings when none exist.
                if (!HasDataProcedureSettings)
                {
                    _localDataProcedureSettings = new SpreadsheetDataProcedureSettings();
                    DataProcedureSettings = _localDataProcedureSettings;
                }
                return _localDataProcedureSettings;
            }

            set
            {
                CheckParameter.ForNull(value, null);

                // Compares by reference, so assigning the same instance again raises no Column
                // changed event.
                bool changed = (_localDataProcedureSettings != value);

                _localDataProcedureSettings = value;

                DataProcedureSettings = _localDataProcedureSettings;

                if (changed)
                {
                    // Raised after both fields are updated so listeners see the new column
                    // settings.
                    Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Column, this));
                }
            }
        }

        /// <summary>
        /// LocalDataSettings is only used when we create these new from the ProcedureRunner
        /// </summary>
        protected SpreadsheetDataSettings LocalDataSettings
        {
            get
            {
                return _localDataSettings;
            }
            set { CheckParameter.ForNull(value, null);

                _localDataSettings = value;
                // Assigning null is only possible through the field; FastReadContent does so
                // when the stream has no data settings.
                DataSettings = _localDataSettings;
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Connect the viewSettings to the view and datasource
        /// </summary>
        public void ConnectView(SpreadTab tab, IUndoableHelper undoableHelper,
            Infragistics.Win.UltraWinGrid.UltraGrid ultraGridIn, TASpreadsheetTextData spreadsheetData)
        {
            PhysicalView = tab;

            if (HasPresentationSettings)
            {
                // Assumes GridSettings is non-null whenever presentation settings exist.
                _localPresentationSettings.GridSettings.Connect(undoableHelper, ultraGridIn, spreadsheetData, tab);
            }
        }

        /// <summary>
        /// Disconnect
        /// </summary>
        public void DisconnectView()
        {
            PhysicalView = null;

            if (HasPresentationSettings)
            {
                // Mirrors ConnectView; the physical view is cleared even when there are no
                // presentation settings to disconnect.
                _localPresentationSettings.GridSettings.Disconnect();
            }
        }
        
        /// <inheritdoc />
        /// <summary>
        /// Update the Presentation Settings (which includes the column settings) when you
        /// change the ZoneId.
        /// </summary>
        public override void SetPresentationSettingsToDefault()
        {
            base.SetPresentationSettingsToDefault();

            // Replaces the presentation settings, including grid and events settings, with a fresh
            // default instance.
            _localPresentationSettings = SpreadTab.CreateDefaultPresentationSettings();
            PresentationSettings = _localPresentationSettings;
        }

        /// <inheritdoc />
        /// <summary>
        /// ReplaceVariable
        /// </summary>
        public override void ReplaceVariable(Guid oldVariableId, Guid newVariableId)
        {
            // Does nothing, and raises no event, when there are no procedure settings.
            _localDataProcedureSettings?.ReplaceVariable(oldVariableId, newVariableId);
        }

        /// <inheritdoc />
        /// <summary>
        /// RemoveVariable
        /// </summary>
        /// <param name="variableId"></param>
        public override void RemoveVariable(Guid variableId)
        {
            if (_localDataProcedureSettings != null)
            {
                _localDataProcedureSettings.RemoveVariable(variableId);

                // The removal event is raised even if the variable was not in use.
                Events.Changed(new VariableRemovedEventArgs(variableId));
            }
        }
        
        /// <inheritdoc />
        /// <summary>
        /// RemoveVariables
        /// </summary>
        /// <param name="variableIds"></param>
        public override void RemoveVariables(List<Guid> variableIds)
        {
            if (_localDataProcedureSettings != null)
            {
                _localDataProcedureSettings.RemoveVariables(variableIds);

                // One combined event is raised for the whole list instead of one change per
                // variable.
                MultipleEventArgs multiArg = new MultipleEventArgs();

                foreach (Guid variableId in variableIds)
                {
                    multiArg.Add(new VariableRemovedEventArgs(variableId));
                }

                Events.OnChanged(this, multiArg);
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// UsingVariable
        /// </summary>
        /// <param name="variableId"></param>
        /// <returns></returns>
        public override bool UsingVariable(Guid variableId)
        {
            return _localDataProcedureSettings != null && _localDataProcedureSettings.UsingVariable(variableId);
        }

        /// <inheritdoc />
        /// <summary>
        /// Handles Results Zones is always true for this doc tab
        /// </summary>
        public override bool HandlesResultsZones
        {
            get { return true; }
        }

        /// <inheritdoc />
        /// <summary>
        /// When processes are copied we update the prototype.
        /// </summary>
        /// <param name="oldZoneIds"></param>
        /// <param name="newZoneIds"></param>
        /// <param name="refreshPhysicalView"></param>
        public override void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds, bool refreshPhysicalView = true)
        {
            // Make sure LocalDataSettings are used since the dataSettings internal member has been overridden
            _localDataSettings.AdjustZoneIds(oldZoneIds, newZoneIds);
        }
        #endregion
        #region Serialization

        /// <summary>
        /// Overriden read to do the locking
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Reads and writes lock the same Key so a save cannot see a half-read object.
            lock (Key)
            {
                FastSerializationReadHelper2 readHelper2 = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                byte version;
                int contentLength;

                // Content is parsed only if the header matches ObjectTypeId and Version; PostRead
                // then runs only on that path.
                bool parsed = readHelper2.PreRead(out version, out contentLength);
                if (parsed)
                {
                    parsed = FastReadContent(reader, log, o);
                    readHelper2.PostRead();
                }

                return parsed;
            }
        }

        /// <summary>
        /// Overriden write to do the locking.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        /// <param name="entityIdToUse"></param>
        /// <param name="elementKeyword"></param>
        /// <returns></returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // These literals must stay equal to ObjectTypeId and Version or files written here
                // will not read back.
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, 0x2303, 1, FastWriteContent);
            }
        }

        /// <summary>
        /// FastWrite includes old format handling so people can revert to older version of software.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="entityId"></param>
        /// <param name="context"></param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            var hasDataSettings = HasDataSettings;

            // Each part is preceded by a presence flag in the legacy format; FastReadContent reads
            // these three flags in this same order.
            writer.WriteLegacyFormatOnly(hasDataSettings);
            if (hasDataSettings)
            {
                var dataSettings = DataSettings.Write(writer, context);

                writer.WriteField(entityId, Fields.DataSettings, dataSettings);
            }

            var hasDataProcedureSettings = HasDataProcedureSettings;

            writer.WriteLegacyFormatOnly(hasDataProcedureSettings);
            if (hasDataProcedureSettings)
            {
                var dataProcedureSettings = DataProcedureSettings.Write(writer, context);

                writer.WriteField(entityId, Fields.DataProcedureSettings, dataProcedureSettings);
            }

            var hasPresentationSettings = HasPresentationSettings;

            writer.WriteLegacyFormatOnly(hasPresentationSettings);
            if (hasPresentationSettings)
            {
                var presentationSettings = PresentationSettings.Write(writer, context);

                writer.WriteField(entityId, Fields.PresentationSettings, presentationSettings);
            }
        }

        /// <summary>
        /// FastRead supports old format to be backward compatible.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var parsed = true;

            // Order is data, procedure, presentation, and must match FastReadContent's writer.
            var hasDataSettings = reader.ReadBoolean();

            SpreadsheetDataSettings tempLocalDataSettings = null;
            if (hasDataSettings)
            {
                tempLocalDataSettings = new SpreadsheetDataSettings();

                parsed = tempLocalDataSettings.Read(reader, log, o);
            }
            // Assigned even when null so settings from a previous read do not survive.
            _localDataSettings = tempLocalDataSettings;
            DataSettings = _localDataSettings;

            // After a failed part, later parts are not read and their fields keep their earlier
            // values.
            if (parsed)
            {
                var hasDataProcedureSettings = reader.ReadBoolean();
                if (hasDataProcedureSettings)
                {
                    _localDataProcedureSettings = new SpreadsheetDataProcedureSettings();

                    parsed = _localDataProcedureSettings.Read(reader, log, o);
                }
                else
                {
                    _localDataProcedureSettings = null;
                }

                DataProcedureSettings = _localDataProcedureSettings;
            }

            if (parsed)
            {
                var hasPresentationSettings = reader.ReadBoolean();

                if (hasPresentationSettings)
                {
                    _localPresentationSettings = new SpreadsheetPresentationSettings();

                    parsed = _localPresentationSettings.Read(reader, log, o);
                }
                else
                {
                    _localPresentationSettings = null;
                }

                PresentationSettings = _localPresentationSettings;
            }
            
            return parsed;
        }
        #endregion Serialization
        #region Overrides of Object
        /// <inheritdoc/>
        public override string ToString()
        {

            string s = "Spreadsheet ";
            if (HasDataSettings)
            {
                s += "Data (" + DataSettings + ")";
            }
            if (HasDataProcedureSettings)
            {
                s += "DataProcedure (" + DataProcedureSettings + ")";
            }
            return s;
        }
        #endregion

    }
}
