/*
 * Keeps a graph view's data, data-procedure, presentation and analysis settings, holding each in a
 * local field and mirroring the first three into the matching base-class properties so the two
 * stay in step. Saving first asks a connected GraphTab to push its current state into the
 * settings, using a parts mask chosen from the save context. It then writes each section as a
 * presence flag followed by its content, and finally the temporary flag and view offset. Reading
 * expects that same order, gated by the stored version. Copies and clones are made by writing the
 * source in legacy format to memory and reading it back. GraphCurveDefinition is a small mutable
 * value pairing a zone with a curve selection type and move type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Utils;
using Trios.Analysis;
using Trios.DocTabs;
using GraphCurveSelectionType = CalroVex.CommonComponents.Graph.Curves.GraphCurveSelectionType;
using GraphCurveMoveType = CalroVex.CommonComponents.Graph.Curves.GraphCurveMoveType;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace Trios.Graph
{
    public class GraphViewSettings : AppViewSettingsBase, IAnalysisAppViewSettings, IDeepCopyableFrom, ICloneable, ICloneableWithParameter
    {
        /// <summary>
        /// Mask used by FastWriteContent when the save context supplies no other choice.
        /// </summary>
        private const GraphPartsToStore DefaultPartsToStore = (GraphPartsToStore)15344;
        /// <summary>
        /// Mask used for saves whose AppViewSave context is marked Temporary.
        /// </summary>
        private const GraphPartsToStore TemporaryPartsToStore = (GraphPartsToStore)512;

        /// <summary>
        /// The three local references are what variable, zone and axis operations act on, so every
        /// assignment to one of them is followed by assigning the matching base property.
        /// </summary>
        private GraphDataSettings _localDataSettings;
        private GraphDataProcedureSettings _localDataProcedureSettings;
        private GraphPresentationSettings _localPresentationSettings;

        /// <summary>
        /// Created only by the constructor that takes presentation settings, so after the
        /// parameterless constructor it stays null and HasAnalysisViewSettings is false.
        /// </summary>
        private readonly AnalysisViewSettings _analysisViewSettings;

        /// <summary>
        /// Leaves every local settings field null; a later Read fills them in.
        /// </summary>
        public GraphViewSettings() : base(4)
        {
        }

        /// <summary>
        /// Runs the presentation-settings constructor first, so _localDataSettings already exists
        /// when the zone is added.
        /// </summary>
        public GraphViewSettings(Guid zoneId, GraphDataProcedureSettings dataProcedureSettings, GraphPresentationSettings presentationSettings) : 
            this(presentationSettings)
        {
            // These checks run only after the chained constructor has finished its own work.
            CheckParameter.ForNull(dataProcedureSettings, null);
            CheckParameter.ForNull(presentationSettings, null);

            _localDataSettings.AddZone(zoneId);
            _localDataProcedureSettings = dataProcedureSettings;
            this.DataProcedureSettings = dataProcedureSettings;
        }

        public GraphViewSettings(GraphPresentationSettings presentationSettings) : base(4)
        {
            CheckParameter.ForNull(presentationSettings, null);

            // Both the local field and the base property point at the same caller-supplied
            // instance; it is stored by reference, not copied.
            _localPresentationSettings = presentationSettings;
            this.PresentationSettings = presentationSettings;

            _localDataSettings = new GraphDataSettings();
            this.DataSettings = _localDataSettings;

            _analysisViewSettings = new AnalysisViewSettings();
        }

        /// <summary>
        /// False both when there are no data settings and when they hold zero zones.
        /// </summary>
        public bool HasZone
        {
            get
            {
                lock (Key)
                {
                    if (this.HasDataSettings)
                    {
                        return _localDataSettings.ZoneCount > 0;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Provides access to the axis settings (that are a part of <see cref="GraphViewSettings.DataProcedureSettings"/>).
        /// </summary>
        /// <exception cref="CalroVex.CommonComponents.General.TAArgumentNullException">If the value is assigned as being null.</exception>
        public GraphAxisDefaultsCollection AxisSettings
        {
            // Reading this property creates empty procedure settings if none exist, so the getter
            // has a side effect: those settings will then be written on the next save.
            get
            {
                lock (Key)
                {
                    if (!this.HasDataProcedureSettings)
                    {
                        _localDataProcedureSettings = new GraphDataProcedureSettings();
                        this.DataProcedureSettings = _localDataProcedureSettings;
                    }

                    return _localDataProcedureSettings.AxisSettings;
                }
            }
            set
            {
                lock (Key)
                {
                    // The null check runs before any lazy creation, so a rejected value leaves the
                    // procedure settings untouched.
                    CheckParameter.ForNull(value, null);

                    if (!this.HasDataProcedureSettings)
                    {
                        _localDataProcedureSettings = new GraphDataProcedureSettings();
                        this.DataProcedureSettings = _localDataProcedureSettings;
                    }

                    _localDataProcedureSettings.AxisSettings = value;
                }
            }
        }

        public bool HasAnalysisViewSettings
        {
            get { return _analysisViewSettings != null; }
        }

        public AnalysisViewSettings AnalysisViewSettings
        {
            get { return _analysisViewSettings; }
        }

        /// <summary>
        /// Only the tab is stored; FastWriteContent later pulls the current settings from it before
        /// writing.
        /// </summary>
        public void ConnectView(Trios.DocTabs.GraphTab tab, IUndoableHelper undoableHelper)
        {
            lock (this.Key)
            {
                this.PhysicalView = tab;
            }
        }

        public void DisconnectView()
        {
            lock (this.Key)
            {
                this.PhysicalView = null;
            }
        }

        /// <summary>
        /// Sets the presentation settings to their default value.  This marks them as default, but does not clear
        /// them.
        /// </summary>
        public override void SetPresentationSettingsToDefault()
        {
            // A new instance replaces the old one rather than changing it, so any other holder of
            // the previous presentation settings keeps its data.
            lock (this.Key)
            {
                base.SetPresentationSettingsToDefault();
                _localPresentationSettings = new GraphPresentationSettings();
                // CopySettingsFrom moves the buffers, so the freshly created default instance is
                // left without data after this call.
                _localPresentationSettings.CopySettingsFrom(GraphTab.CreateDefaultPresentationSettings());
                this.PresentationSettings = _localPresentationSettings;
            }
        }

        public void ClearProcedureSettings()
        {
            // Only the base property is cleared; _localDataProcedureSettings keeps its reference,
            // so the variable methods below still reach that instance.
            this.DataProcedureSettings = null;
        }

        public override void ReplaceVariable(Guid oldVariableId, Guid newVariableId)
        {
            // With no procedure settings this is a no-op; the same holds for the removal methods
            // below.
            _localDataProcedureSettings?.ReplaceVariable(oldVariableId, newVariableId);
        }

        public override void RemoveVariable(Guid variableId)
        {
            _localDataProcedureSettings?.RemoveVariable(variableId);
        }

        public override void RemoveVariables(List<Guid> variableIds)
        {
            _localDataProcedureSettings?.RemoveVariables(variableIds);
        }

        public override bool UsingVariable(Guid variableId)
        {
            // Returns false when there are no procedure settings.
            return _localDataProcedureSettings?.UsingVariable(variableId) ?? false;
        }

        public override bool HandlesResultsZones
        {
            get { return true; }
        }

        public override void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds, bool refreshPhysicalView = true)
        {
            // A null _localDataSettings, which happens after reading a file without data settings,
            // is skipped here.
            _localDataSettings?.AdjustZoneIds(oldZoneIds, newZoneIds);

            // Analysis settings are updated as well, so their zone references follow the same
            // renaming.
            _analysisViewSettings.AdjustZoneIds(oldZoneIds, newZoneIds);

            if (this.PhysicalView is GraphTab graphTab)
            {
                graphTab.AdjustZoneIds(oldZoneIds, newZoneIds);
                // Callers making several adjustments can pass false and refresh the tab once at
                // the end.
                if (refreshPhysicalView)
                {
                    graphTab.RefreshZoneSettings();
                }
            }
        }

        public override void AdjustFileIds(List<Guid> oldFileIds, List<Guid> newFileIds)
        {
            if (this.PhysicalView is GraphTab graphTab)
            {
                graphTab.AdjustFileIds(oldFileIds, newFileIds);
            }

            // graph settings currently don't store file Ids, except via their curve data graph objects
        }

        public void AdjustMatrixIds(List<Guid> oldMatrixIds, List<Guid> newMatrixIds)
        {
            if (this.PhysicalView is GraphTab graphTab)
            {
                graphTab.AdjustMatrixIds(oldMatrixIds, newMatrixIds);
            }
        }

        /// <summary>
        /// PreRead checks the stored header against this type id and version and returns the stored
        /// version. PostRead runs only when PreRead succeeded.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                bool success = readHelper.PreRead(out byte thisVersion, out int _);
                if (success)
                {
                    success = FastReadContent(reader, log, thisVersion, o);
                    readHelper.PostRead();
                }

                return success;
            }
        }

        /// <summary>
        /// FastWriteContent runs as the content callback inside WriteObject while the lock is held.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private short ObjectTypeId
        {
            // Must match between Write and Read; a stream written under another type id fails
            // PreRead.
            get { return 8744; }
        }

        private byte Version
        {
            // Version 2 added the analysis section and version 3 added the temporary flag and
            // offset, as FastReadContent shows.
            get { return 3; }
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Refreshing from the connected tab first makes the write reflect the live graph
            // rather than the last stored settings.
            if (this.PhysicalView != null)
            {
                if (this.PhysicalView is GraphTab)
                {
                    var partsToStore = DefaultPartsToStore;
                    if (context != null)
                    {
                        // An AppViewSave whose Settings is not Temporary keeps the default mask.
                        AppViewSettingsBase.AppViewSave appViewSave = context as AppViewSettingsBase.AppViewSave;
                        if (appViewSave != null)
                        {
                            if (appViewSave.Settings == AppViewSettingsSave.Temporary)
                            {
                                // for temporary AppView settings, we want to strip off as many parts as possible.  Only want the tree nodes
                                // to be stored.
                                partsToStore =
                                    TemporaryPartsToStore;
                            }
                        }
                        else if (context is GraphPartsToStore)
                        {
                            // A bare mask as context, for example the parameter passed through
                            // CloneWithParameter and CopyFrom, overrides the default.
                            partsToStore = (GraphPartsToStore)context;
                        }
                    }

                    ((GraphTab)this.PhysicalView).UpdateSettings(partsToStore);
                }
            }

            // The section order written here must match FastReadContent exactly: data, procedure,
            // presentation, analysis, then temporary flag and offset.
            bool hasValue = this.HasDataSettings;
            writer.WriteLegacyFormatOnly(hasValue); // let's make this start writing booleans using this method only if using LegacyTriFileFormat
            if (hasValue)
            {
                // Each section is written as its own entity and then linked to this entity through
                // a field.
                EntityId? valueId = ((IWritable)this.DataSettings).Write(writer, context);
                writer.WriteField(entityId, Fields.DataSettings, valueId);
            }

            hasValue = this.HasDataProcedureSettings;
            writer.WriteLegacyFormatOnly(hasValue);
            if (hasValue)
            {
                EntityId? valueId = ((IWritable)this.DataProcedureSettings).Write(writer, context);
                writer.WriteField(entityId, Fields.DataProcedureSettings, valueId);
            }
            hasValue = this.HasPresentationSettings;
            writer.WriteLegacyFormatOnly(hasValue); // let's make this start writing booleans using this method only if using LegacyTriFileFormat
            if (hasValue)
            {
                EntityId? valueId = ((IWritable)this.PresentationSettings).Write(writer, context);
                writer.WriteField(entityId, Fields.PresentationSettings, valueId);
            }

            // Always true for instances built with presentation settings.
            hasValue = this.HasAnalysisViewSettings;
            writer.WriteLegacyFormatOnly(hasValue);
            if (hasValue)
            {
                EntityId? valueId = _analysisViewSettings.Write(writer, context);
                writer.WriteField(entityId, Fields.AnalysisViewSettings, valueId);
            }

            // FastReadContent reads these two values back only for version 3 and above.
            writer.WriteField(entityId, Fields.IsTemporary, IsTemporary);

            writer.WriteField(entityId, Fields.OffsetInt32, AssociatedViewOffset);
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, Object context)
        {
            // Each later section is read only while every earlier one succeeded; after a failure
            // the remaining locals and base properties keep their previous values.
            bool success = true;
            bool hasValue = reader.ReadBoolean();
            if (hasValue)
            {
                // Reads into the existing instance. If there is none, for example because an
                // earlier read set it to null, a new one is created first.
                if (_localDataSettings == null)
                {
                    _localDataSettings = new GraphDataSettings();
                }
                success = _localDataSettings.Read(reader, log, context);
            }
            else
            {
                _localDataSettings = null;
            }
            // Reassigned even when null, so the base property and the local field agree after the
            // read.
            this.DataSettings = _localDataSettings;

            if (success)
            {
                hasValue = reader.ReadBoolean();
                if (hasValue)
                {
                    // Unlike data settings, procedure and presentation settings always get a fresh
                    // instance, so nothing from a previous read carries over.
                    _localDataProcedureSettings = new GraphDataProcedureSettings();
                    success = _localDataProcedureSettings.Read(reader, log, context);
                }
                else
                {
                    _localDataProcedureSettings = null;
                }
                this.DataProcedureSettings = _localDataProcedureSettings;
            }

            if (success)
            {
                hasValue = reader.ReadBoolean();
                if (hasValue)
                {
                    _localPresentationSettings = new GraphPresentationSettings();
                    success = _localPresentationSettings.Read(reader, log, context);
                }
                else
                {
                    _localPresentationSettings = null;
                }
                this.PresentationSettings = _localPresentationSettings;
            }

            // A version 1 stream ends after the presentation section, leaving analysis settings,
            // IsTemporary and AssociatedViewOffset at their current values.
            if (thisVersion > 1)
            {
                if (success)
                {
                    hasValue = reader.ReadBoolean();
                    // When the flag is false the existing analysis settings are kept, not cleared.
                    if (hasValue)
                    {
                        success = _analysisViewSettings.Read(reader, log, context);
                    }
                }
                if (thisVersion > 2 && success)
                {
                    this.IsTemporary = reader.ReadBoolean();
                    this.AssociatedViewOffset = reader.ReadInt32();
                }
            }
            return success;
        }

        /// <inheritdoc/>
        public void CopyFrom(object o)
        {
            CopyFrom(o, null);  // when copying like this, currently only copying to in-memory structures, so no need to bother with the parameter.
        }

        /// <inheritdoc/>
        public void CopyFrom(object o, object parameter)
        {
            // A non-null argument of another type throws InvalidCastException at the cast; only
            // null reaches the check below.
            GraphViewSettings from = (GraphViewSettings)o;
            CheckParameter.ForAsFailure(from, null);
            // Makes a deep copy by serializing the source in legacy format and reading it back
            // into this instance. Writing may first pull state from the source's connected tab,
            // using parameter as the save context.
            using (MemoryStream memStream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(memStream, new UTF8Encoding(), true))
                {
                    using (LegacyTriFileFormatWriter legacyWriter = new LegacyTriFileFormatWriter(writer, leaveOpen: true))
                    {
                        from.Write(legacyWriter, parameter);
                    }
                }

                // Rewinds the stream; without it the reader would start at the end and read
                // nothing.
                memStream.Seek(0, SeekOrigin.Begin);
                using (BinaryReader reader = new BinaryReader(memStream, new UTF8Encoding(), true))
                {
                    // The read log and the success result are not kept, and Read receives a null
                    // context.
                    this.Read(reader, new FastSerializationLog(), null);
                }
            }
        }

        public object Clone()
        {
            // Starts with default presentation settings, which the following read replaces
            // whenever the source has presentation settings.
            GraphViewSettings newViewSettings = new GraphViewSettings(GraphSettingsSupport.CreateDefaultPresentationSettings());
            newViewSettings.CopyFrom(this);
            return newViewSettings;
        }

        public object CloneWithParameter(object parameter)
        {
            // Same as Clone, but the parameter can pick the parts mask used when writing the
            // source.
            GraphViewSettings newViewSettings = new GraphViewSettings(GraphSettingsSupport.CreateDefaultPresentationSettings());
            newViewSettings.CopyFrom(this, parameter);
            return newViewSettings;
        }


        #region IAnalysisAppViewSettings Members

        /// <summary>
        /// The GUIDs of the models associated with the graph.
        /// </summary>
        public List<Guid> ModelIds
        {
            // Returns the list held by the analysis settings itself, so changes made by callers go
            // straight into these settings.
            get { return this.HasAnalysisViewSettings ? this.AnalysisViewSettings.Analyses : null; }
        }

        /// <summary>
        /// Clears the analysis settings.
        /// </summary>
        public void ClearAnalyses()
        {
            if (this.HasAnalysisViewSettings)
                this.AnalysisViewSettings.Clear();
        }

        /// <summary>
        /// Quiet registration of an analysis to delete on subsequent visits.. note that this may have unintended consequences
        /// if used for analyses that are otherwise not registered for deletion.
        /// </summary>
        /// <param name="toDelete">The analysis id to delete.</param>
        public void RegisterAnalysisForDeletionOnNextInitialization(Guid toDelete)
        {
            if (this.HasAnalysisViewSettings)
                this.AnalysisViewSettings.RegisterAnalysisForDeletionOnNextInitialization(toDelete);
        }

        #endregion
    }

    /// <summary>
    /// This struct is used by the graph, data flow, drag-drop and variable functionality.  It specifies the data required
    /// to uniquely explain where/what some data is that is dragged into a cell of a grid.
    /// </summary>
    /// <example>Example usage is when dragging data on to the graph.</example>
    public struct GraphCurveDefinition
    {
        /// <summary>
        /// Mutable value type: a copy returned from a property or collection is a separate value,
        /// so setting properties on it leaves the original unchanged.
        /// </summary>
        private Guid _zoneId;
        private GraphCurveSelectionType _selectionType;
        private GraphCurveMoveType _moveType;

        public GraphCurveDefinition(Guid zoneId, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType)
        {
            _zoneId = zoneId;
            _selectionType = selectionType;
            _moveType = moveType;
        }

        /// <summary>
        /// Defaults the move type to None.
        /// </summary>
        public GraphCurveDefinition(Guid zoneId, GraphCurveSelectionType selectionType) : this(zoneId, selectionType, GraphCurveMoveType.None)
        {
        }

        /// <summary>
        /// With only a zone given, the selection type defaults to Points and the move type to
        /// None.
        /// </summary>
        public GraphCurveDefinition(Guid zoneId) : this(zoneId, GraphCurveSelectionType.Points, GraphCurveMoveType.None)
        {
        }

        public Guid ZoneId
        {
            get { return _zoneId; }
            set { _zoneId = value; }
        }

        public GraphCurveSelectionType SelectionType
        {
            get { return _selectionType; }
            set { _selectionType = value; }
        }

        public GraphCurveMoveType MoveType
        {
            get { return _moveType; }
            set { _moveType = value; }
        }

        /// <summary>
        /// Gives text such as "ZoneId=&lt;guid&gt;, SelectionType=Points, MoveType=None" for the
        /// single-argument constructor.
        /// </summary>
        public override string ToString()
        {
            return "ZoneId=" + ZoneId.ToString() +
                ", SelectionType=" + SelectionType.ToString() +
                ", MoveType=" + MoveType.ToString();
        }
    }
}
