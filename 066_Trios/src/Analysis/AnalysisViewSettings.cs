/*
 * Holds one view's analysis state: the active analysis model and its list of limits, the ids of
 * the analyses shown, the TTS display options, and ids queued for deletion on the next
 * initialization. Most members take the base class's Key lock, and adding or removing an analysis
 * raises ModelAdded or ModelRemoved while that lock is still held. Write passes FastWriteContent
 * to Functions.WriteObject with type id 12032 and version 4. Read has a helper check the header,
 * then FastReadContent reads the legacy binary fields in the same order that FastWriteContent
 * emits them, and it reads newer fields only when the stored version is high enough.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.TTS;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace Trios.Analysis
{
    /// <summary>
    /// Carries the id of an analysis that was just taken out of the view's analysis list.
    /// </summary>
    public class AnalysisViewSettingsModelRemovedEventArgs : EventArgs
    {
        private readonly Guid _modelId;
        public Guid ModelId { get { return _modelId; } }

        public AnalysisViewSettingsModelRemovedEventArgs(Guid modelId)
        {
            _modelId = modelId;
        }
    }
    /// <summary>
    /// Carries the id of an analysis that was just added to the view's analysis list.
    /// </summary>
    public class AnalysisViewSettingsModelAddedEventArgs : EventArgs
    {
        private readonly Guid _modelId;
        public Guid ModelId { get { return _modelId; } }

        public AnalysisViewSettingsModelAddedEventArgs(Guid modelId)
        {
            _modelId = modelId;
        }
    }

    /// <summary>
    /// Carries the model passed to AnalysisAdjusted so that ModelAdjusted handlers can see which
    /// model changed.
    /// </summary>
    public class AnalysisViewSettingsModelAdjustedEventArgs : EventArgs
    {
        private readonly AnalysisModel _model;
        public AnalysisModel Model { get { return _model; } }

        public AnalysisViewSettingsModelAdjustedEventArgs(AnalysisModel model)
        {
            _model = model;
        }
    }

    public class AnalysisViewSettings : AppViewSettingsChunkBase
    {
        /// <summary>
        /// Ordered list of the analysis ids shown in this view. AddAnalysis keeps it free of
        /// duplicates, but callers that change it through Analyses or a read can still bring them
        /// in.
        /// </summary>
        private readonly List<Guid> _analysisModels = new List<Guid>();

        private AnalysisModel _model;
        /// <summary>
        /// Null when there are no limits. LimitsCount treats null as a count of 0 and sets the list
        /// back to null when the count is set to 0.
        /// </summary>
        private List<AnalysisLimits> _limits;
        private bool _limitsDisplayed;

        // TTS variables
        private bool _ttsActive;
        private bool _ttsHorizontal;
        private Guid _ttsZoneId;
        private readonly TTSOptions _ttsOptions;

        private bool _hideAllAnalyses = false;

        /// <summary>
        /// Ids queued by RegisterAnalysisForDeletionOnNextInitialization. The list is saved and
        /// restored with the rest of the settings.
        /// </summary>
        private readonly List<Guid> _analysisModelsToDeleteOnInitialization = new List<Guid>();

        public Guid ModelId
        {
            get
            {
                lock (Key)
                {
                    return _model != null ? _model.TypeId : Guid.Empty;
                }
            }
            // Setting the id always drops the current model first, so Guid.Empty simply clears it
            // and leaves the limits as they are. Any other id creates a fresh model through
            // AnalysisManager.
            set
            {
                lock (Key)
                {
                    _model = null;

                    if (value != Guid.Empty)
                    {
                        _model = AnalysisManager.Instance.Create(value);

                        // When the model's first required input is a matrix input, the number of
                        // limits is resized to the region count that input requires. Otherwise the
                        // existing limits are kept.
                        var inputs = _model.RequiredInputs();
                        if (inputs.Count >= 1)
                        {
                            var mi = inputs[0] as AnalysisMatrixInputDefinition;
                            if (mi != null)
                                LimitsCount = mi.RequiredRegionCount;
                        }
                    }
                }
            }
        }

        public AnalysisModel Model
        {
            get { lock (Key) { return _model; } }
        }
        public bool HasModel
        {
            get { lock (Key) { return _model != null; } }
        }

        public int LimitsCount
        {
            get { lock (Key) return _limits == null ? 0 : _limits.Count; }
            // The list is resized at its end, and surviving entries keep their position and
            // content. For example, going from 3 to 1 removes index 2 and then index 1, and going
            // from 1 to 3 appends two new AnalysisLimits.
            set
            {
                lock (Key)
                {
                    // The value is checked against a minimum of 0 before anything changes.
                    CheckParameter.ForMinimum(value, 0);
                    if (value == 0)
                        _limits = null;
                    else
                    {
                        if (_limits == null)
                            _limits = new List<AnalysisLimits>();

                        var current = _limits.Count;
                        if (value > current)
                        {
                            for (int i = 0; i < value - current; i++)
                            {
                                _limits.Add(new AnalysisLimits());
                            }
                        }
                        else if (value < current)
                        {
                            for (int i = 0; i < current - value; i++)
                            {
                                // current - 1 - i walks down from the last element, so each
                                // RemoveAt targets an index that is still valid.
                                _limits.RemoveAt(current - 1 - i);
                            }
                        }
                    }
                }
            }
        }
        
        public List<AnalysisLimits> Limits
        {
            get { lock (Key) { return _limits; } }
        }

        public bool LimitsDisplayed
        {
            get { lock (Key) { return _limitsDisplayed; } } set { lock (Key) { _limitsDisplayed = value; } }
        }

        public int AnalysisCount
        {
            get { lock(Key) { return _analysisModels.Count; } }
        }

        /// <summary>
        /// Returns the live list, not a copy, and without the lock. Changes made through it raise
        /// no ModelAdded or ModelRemoved events.
        /// </summary>
        public List<Guid> Analyses
        {
            get { return _analysisModels; }
        }

        public bool TTSActive
        {
            get { return _ttsActive; }
            set { _ttsActive = value; }
        }

        public bool TTSHorizontal
        {
            get { return _ttsHorizontal; }
            set { _ttsHorizontal = value; }
        }

        public Guid TTSZoneId
        {
            get { return _ttsZoneId; }
            set { _ttsZoneId = value; }
        }

        public TTSOptions TTSOptions
        {
            get { return _ttsOptions; }
        }

        public bool SuppressReconsileViewAnalyses { get; set; }

        public bool HideAllAnalyses
        { 
            get { return _hideAllAnalyses; }
            set { _hideAllAnalyses = value; }
        }

        public List<Guid> AnalysesToDeleteOnInitialization
        {
            get { return _analysisModelsToDeleteOnInitialization; }
        }

        /// <summary>
        /// The TTS options start from the application's stored preferences, and a later Read can
        /// overwrite them.
        /// </summary>
        public AnalysisViewSettings()
        {
            _ttsOptions = new TTSOptions();
            _ttsOptions.Load(EuphylliaAppWrap.Instance.Prefs);
        }

        public event EventHandler<AnalysisViewSettingsModelAddedEventArgs> ModelAdded;
        private void OnModelAdded(Guid modelId)
        {
            var handler = ModelAdded;
            if (handler != null) handler(this, new AnalysisViewSettingsModelAddedEventArgs(modelId));
        }

        public event EventHandler<AnalysisViewSettingsModelRemovedEventArgs> ModelRemoved;
        private void OnModelRemoved(Guid modelId)
        {
            var handler = ModelRemoved;
            if (handler != null) handler(this, new AnalysisViewSettingsModelRemovedEventArgs(modelId));
        }

        /// <summary>
        /// Empties the analysis list and turns TTS off without raising ModelRemoved. The model, the
        /// limits and the deletion queue are left unchanged.
        /// </summary>
        public void Clear()
        {
            _analysisModels.Clear();
            _ttsActive = false;
        }

        /// <summary>
        /// Returns an empty string when the limits are hidden or absent. Otherwise it joins each
        /// limit's text with "; ", for example "a; b" for two limits.
        /// </summary>
        public string GetLimitsText(IVariableDisplay variable, IVariablePreferences preferences)
        {
            lock (Key)
            {
                var limitCount = _limitsDisplayed && _limits != null ? _limits.Count : 0;
                var sb = new StringBuilder();
                for (int i = 0; i < limitCount; i++)
                {
                    sb.Append(_limits[i].GetText(variable, preferences));

                    if (i != _limits.Count - 1)
                        sb.Append("; ");
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Ignores an id that is already present, so ModelAdded fires only on a real addition.
        /// </summary>
        public void AddAnalysis(Guid id)
        {
            lock (Key)
            {
                if (!_analysisModels.Contains(id))
                {
                    _analysisModels.Add(id);
                    OnModelAdded(id);
                }
            }
        }

        public void RemoveAnalysis(Guid id)
        {
            lock (Key)
            {
                if (_analysisModels.Contains(id))
                {
                    _analysisModels.Remove(id);
                    OnModelRemoved(id);
                }
            }
        }


        public event EventHandler<AnalysisViewSettingsModelAdjustedEventArgs> ModelAdjusted;
        /// <summary>
        /// Only raises ModelAdjusted for the given model. It takes no lock and changes no state.
        /// </summary>
        public void AnalysisAdjusted(AnalysisModel model)
        {
            var handler = ModelAdjusted;
            if (handler != null) handler(this, new AnalysisViewSettingsModelAdjustedEventArgs(model));
        }

        /// <summary>
        /// The index must be within 0 to AnalysisCount - 1, because List indexing throws
        /// ArgumentOutOfRangeException otherwise.
        /// </summary>
        public Guid GetAnalysis(int index)
        {
            lock (Key)
            {
                return _analysisModels[index];
            }
        }

        /// <summary>
        /// Maps the TTS zone by position: if the current zone id sits at index k in oldZoneIds, it
        /// becomes newZoneIds[k]. The two lists must line up and newZoneIds must be at least as
        /// long.
        /// </summary>
        public void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds)
        {
            if (oldZoneIds.Contains(_ttsZoneId))
                _ttsZoneId = newZoneIds[oldZoneIds.IndexOf(_ttsZoneId)];
        }

        public void RegisterAnalysisForDeletionOnNextInitialization(Guid toDelete)
        {
            // Plain Add, so the same id can be queued more than once.
            _analysisModelsToDeleteOnInitialization.Add(toDelete);
        }

        public void ClearAnalysesForDeletionOnNextInitialization()
        {
            _analysisModelsToDeleteOnInitialization.Clear();
        }

        /// <summary>
        /// Holds Key for the whole write so that the model, limits and lists stay consistent while
        /// FastWriteContent runs as the content callback.
        /// </summary>
        public override Nullable<EntityId> Write(IWriter writer, object context, Nullable<EntityId> entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                // PreRead checks the stored header against this type id and version and reports
                // the stored version and length. Content is read only when it returns true.
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int length;
                bool isRead = helper.PreRead(out thisVersion, out length);
                if (isRead)
                {
                    FastReadContent(reader, log, thisVersion, o);
                    helper.PostRead();
                }
                return isRead;
            }
        }

        /// <summary>
        /// Field order here must match FastReadContent's order for the legacy format. Values
        /// written with WriteLegacyFormatOnly, such as counts, exist only in that format.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.ModelId, this.ModelId, TargetFormatFlags.LegacyOnly | TargetFormatFlags.NewestFormatOnly);

            int count = _limits != null ? _limits.Count : 0;
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; i++)
            {
                // Each limit is written as its own entity. Its position is recorded on it for the
                // newest format, and its id is linked to this entity.
                var aeId = _limits[i].Write(writer, context);
                writer.WriteField(aeId.Value, Fields.PositionInParent, i, TargetFormatFlags.NewestFormatOnly);        
                writer.WriteField(entityId, Fields.AnalysisLimits, aeId);
            }

            writer.WriteField(entityId, Fields.LimitsDisplayed, this.LimitsDisplayed, TargetFormatFlags.LegacyOnly | TargetFormatFlags.NewestFormatOnly);

            IEnumerable<Guid> c = _analysisModels;
            // When the context is an AppViewSave, any analysis ids in IdsToIgnore are left out,
            // and the written count is the filtered count.
            var savelimit = context as AppViewSettingsBase.AppViewSave;
            if (savelimit != null)
            {
                var exclusionList = savelimit.IdsToIgnore ?? Array.Empty<Guid>();
                c = _analysisModels.Where(m => !exclusionList.Contains(m));
            }
            writer.WriteLegacyFormatOnly(c.Count());
            foreach (Guid at in c)
            {
                writer.WriteField(entityId, Fields.AnalysisModelId, at, TargetFormatFlags.LegacyOnly | TargetFormatFlags.NewestFormatOnly);
            }
            writer.WriteField(entityId, Fields.TTSActive, _ttsActive, TargetFormatFlags.LegacyOnly | TargetFormatFlags.NewestFormatOnly);
            writer.WriteField(entityId, Fields.TTSHorizontal, _ttsHorizontal, TargetFormatFlags.LegacyOnly | TargetFormatFlags.NewestFormatOnly);
            writer.WriteField(entityId, Fields.ZoneId, _ttsZoneId, TargetFormatFlags.LegacyOnly | TargetFormatFlags.NewestFormatOnly);
            var oo = _ttsOptions;
            // The legacy reader reads this flag before deciding whether to read the TTS options,
            // so writing true makes the options always follow.
            writer.WriteLegacyFormatOnly(true); // true hardcoded to maintain backwards compatiability
            Nullable<EntityId> ooo = oo.Write(writer, context);
            writer.WriteField(entityId, Fields.TTSOptions, ooo);

            writer.WriteField(entityId, Fields.HideAllAnalyses, _hideAllAnalyses, TargetFormatFlags.LegacyOnly | TargetFormatFlags.NewestFormatOnly);

            var coolerLambdas = _analysisModelsToDeleteOnInitialization;
            writer.WriteLegacyFormatOnly(coolerLambdas.Count);
            foreach (Guid atoToDelete in coolerLambdas)
            {
                writer.WriteField(entityId, Fields.AnalysisModelIdToDeleteOnInitialization, atoToDelete, TargetFormatFlags.LegacyOnly | TargetFormatFlags.NewestFormatOnly);
            }
        }

        /// <summary>
        /// Version gates build on each other: above 1 the core fields are read, above 2 the hide
        /// flag, and above 3 the deletion queue. A version 2 stream therefore leaves
        /// _hideAllAnalyses and the deletion queue unchanged.
        /// </summary>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            if (thisVersion > 1)
            {
                _model = null;
                // The stored model id is read to advance past its 16 bytes, but the model itself
                // stays null after a read.
                var modelId = new Guid(reader.ReadBytes(16));
                var count = reader.ReadInt32();
                // Sizing through LimitsCount creates the list entries first, and each one is then
                // filled in place from the stream.
                this.LimitsCount = count;
                for(int i = 0; i < count; i++)
                {
                    _limits[i].Read(reader, log, o);
                }
                this._limitsDisplayed = reader.ReadBoolean();

                // The analysis list is replaced, not merged, and ModelAdded is not raised for the
                // ids that are read.
                this._analysisModels.Clear();
                var anCount = reader.ReadInt32();
                for (int i = 0; i < anCount; i++)
                {
                    this._analysisModels.Add(new Guid(reader.ReadBytes(16)));
                }

                this._ttsActive = reader.ReadBoolean();
                this._ttsHorizontal = reader.ReadBoolean();
                this._ttsZoneId = new Guid(reader.ReadBytes(16));
                var readTTSOptions = reader.ReadBoolean();
                if (readTTSOptions)
                    this._ttsOptions.Read(reader, log, o);
            }
            if (thisVersion > 2)
            {
                this._hideAllAnalyses = reader.ReadBoolean();
            }
            if (thisVersion > 3)
            {
                _analysisModelsToDeleteOnInitialization.Clear();
                var count = reader.ReadInt32();
                for (var i = 0; i < count; ++i)
                {
                    _analysisModelsToDeleteOnInitialization.Add(new Guid(reader.ReadBytes(16)));
                }
            }
        }

        /// <summary>
        /// Type id and version are passed to the serialization helpers. Version 4 matches the
        /// highest gate in FastReadContent.
        /// </summary>
        private short ObjectTypeId { get { return 12032; } }
        private byte Version { get { return 4; } }
    }
}
