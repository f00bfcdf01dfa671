/*
 * Holds how an analysis step is drawn: for labels, lines and shading a color mode and a manual
 * color, plus a curve color, shading and label-name switches and a graph curve index. The Color
 * getters work out each element's color from its mode, while setters raise Changed only when the
 * visible result can change, gated by SuspendEvents/ResumeEvents. State moves through a versioned
 * binary format via Write and Read, which the constructor also uses to load shared defaults from a
 * file, and CopyFrom takes every field at once.
 */
using System;
using System.Drawing;
using System.IO;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisStepAppearance : IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        private bool _suppressLabelNames;

        /// <summary>
        /// Each simple setter stores the value but raises Changed only if it differs from the old
        /// one, so assigning the current value again is silent; the properties below follow the
        /// same pattern.
        /// </summary>
        public AnalysisStepColor LabelsColorType
        {
            get { return _labelsColorType; }
            set
            {
                var raise = (_labelsColorType != value);
                _labelsColorType = value;
                if (raise)
                    RaiseEvent();
            }
        }

        public AnalysisStepColor LinesColorType
        {
            get { return _linesColorType; }
            set
            {
                var raise = (_linesColorType != value);
                _linesColorType = value;
                if (raise)
                    RaiseEvent();
            }
        }

        public AnalysisStepColor ShadingColorType
        {
            get { return _shadingColorType; }
            set
            {
                var raise = (_shadingColorType != value);
                _shadingColorType = value;
                if (raise)
                    RaiseEvent();
            }
        }

        public bool UseShading
        {
            get { return _useShading; }
            set
            {
                var raise = (_useShading != value);
                _useShading = value;
                if (raise)
                    RaiseEvent();
            }
        }

        public bool SuppressLabelNames
        {
            get { return _suppressLabelNames; }
            set
            {
                var raise = (_suppressLabelNames != value);
                _suppressLabelNames = value;
                if (raise)
                    RaiseEvent();
            }
        }

        /// <summary>
        /// The curve color feeds every element whose mode is not Manual, so a change raises Changed
        /// only when at least one of lines, labels or shading is in MatchCurve; with all three
        /// Manual it is stored silently and shows up later if a mode is switched.
        /// </summary>
        public Color CurveColor
        {
            get { return _curveColor; }
            set
            {
                bool raise = (_curveColor != value);
                _curveColor = value;
                if (raise && (_linesColorType == AnalysisStepColor.MatchCurve || _labelsColorType == AnalysisStepColor.MatchCurve ||
                    _shadingColorType == AnalysisStepColor.MatchCurve))
                    RaiseEvent();
            }
        }

        /// <summary>
        /// Only Manual mode returns the manual color; any other mode returns the curve color.
        /// Example: mode Manual, manual Red, curve Blue gives Red; switching LinesColorType to
        /// MatchCurve gives Blue while Red stays stored. The setter stores the value in every mode
        /// but raises Changed only in Manual, the one mode where the visible color moves.
        /// </summary>
        public Color LinesColor
        {
            get { return (_linesColorType == AnalysisStepColor.Manual) ? _linesManualColor : _curveColor; }
            set
            {
                var raise = (_linesManualColor != value);
                _linesManualColor = value;
                if (raise && _linesColorType == AnalysisStepColor.Manual)
                    RaiseEvent();
            }
        }

        public Color ShadingColor
        {
            get { return (_shadingColorType == AnalysisStepColor.Manual) ? _shadingManualColor : _curveColor; }
            set
            {
                var raise = (_shadingManualColor != value);
                _shadingManualColor = value;
                if (raise && _shadingColorType == AnalysisStepColor.Manual)
                    RaiseEvent();
            }
        }

        public int GraphSpecialCurveIndex
        {
            get { return _graphSpecialCurveIndex; }
            set
            {
                var raise = (_graphSpecialCurveIndex != value);
                _graphSpecialCurveIndex = value;
                if (raise)
                    RaiseEvent();
            }
        }

        /// <summary>
        /// Same rule as lines and shading, but the labels mode starts as MatchCurve, so a fresh
        /// instance without saved defaults draws labels in the curve color.
        /// </summary>
        public Color LabelsColor
        {
            get { return (_labelsColorType == AnalysisStepColor.Manual) ? _labelsManualColor : _curveColor; }
            set
            {
                var raise = (_labelsManualColor != value);
                _labelsManualColor = value;
                if (raise && _labelsColorType == AnalysisStepColor.Manual)
                    RaiseEvent();
            }
        }

        /// <summary>
        /// One fixed file in the all-users "Analysis" application data folder, so SaveDefaults and
        /// LoadDefaults share one set of settings across users.
        /// </summary>
        private string DefaultsFileName { get { return Utils.MainApp.App.Prefs.GetApplicationDataPath(Utils.ApplicationDataScope.AllUsers, "Analysis") + @"\AnalysisAppearance.TAAnalysis"; } }

        private AnalysisStepColor _labelsColorType = AnalysisStepColor.MatchCurve;
        private AnalysisStepColor _linesColorType = AnalysisStepColor.Manual;

        private AnalysisStepColor _shadingColorType = AnalysisStepColor.Manual;

        private Color _labelsManualColor = Color.Black;
        private Color _linesManualColor = Color.Black;
        private Color _shadingManualColor = Color.AliceBlue;

        private Color _curveColor = Color.Black;
        private bool _useShading = true;
        private int _graphSpecialCurveIndex = -1;

        /// <summary>
        /// Passed as the sender of Changed, so handlers receive the model rather than this
        /// appearance object.
        /// </summary>
        private readonly AnalysisModel _model;
        public AnalysisStepAppearance(AnalysisModel model)
        {
            _model = model;
            // No handler can be attached yet, and Read assigns fields directly instead of through
            // the properties, so construction raises no Changed event.
            LoadDefaults();
        }

        /// <summary>
        /// With no defaults file the field initializers stand. Read's result is ignored, so if it
        /// reports failure nothing is read and current values stay; exceptions from opening or
        /// reading reach the caller, here the constructor.
        /// </summary>
        public void LoadDefaults()
        {
            var path = DefaultsFileName;
            if (File.Exists(path))
            {
                using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (var reader = new BinaryReader(stream))
                    {
                        Read(reader, null, null);
                    }
                }
            }
        }

        public void SaveDefaults()
        {
            var path = DefaultsFileName;
            // Create truncates an existing file, so no trailing bytes from the old content stay
            // at the end of the file.
            using (Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (var writer = new BinaryWriter(stream))
                {
                    using (var fastWriter = new CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter(writer, true))
                    {
                        // This file is read back by LoadDefaults through Read.
                        Write(fastWriter, null);
                    }
                }
            }
        }

        /// <summary>
        /// A public delegate field rather than an event, so outside code can also replace or invoke
        /// it directly.
        /// </summary>
        public EventHandler<AnalysisModelAppearanceChangedEventArgs> Changed;

        /// <summary>
        /// Notifications skipped while suspended are not queued, and ResumeEvents raises nothing on
        /// its own.
        /// </summary>
        private void RaiseEvent()
        {
            if (Changed != null && !_eventsSuspended)
                Changed(_model, new AnalysisModelAppearanceChangedEventArgs());
        }

        /// <summary>
        /// A plain flag, not a counter: one ResumeEvents undoes any number of SuspendEvents calls.
        /// </summary>
        private bool _eventsSuspended = false;

        public void SuspendEvents()
        {
            _eventsSuspended = true;
        }
        public void ResumeEvents()
        {
            _eventsSuspended = false;
        }

        /// <summary>
        /// Asks the writer for an entity id, passing entityIdToUse through, and has the helper
        /// write this type's id and version around FastWriteContent; the returned id lets a parent
        /// refer to this object.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        /// <summary>
        /// PreRead takes this type's id and current version and outputs the stored version, which
        /// FastReadContent uses to decide which fields exist; content is read only on success and
        /// PostRead follows it.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int remainingByteCount;
            bool success = helper.PreRead(out thisVersion, out remainingByteCount);
            if (success)
            {
                FastReadContent(reader, thisVersion);
                helper.PostRead();
            }
            return success;
        }

        /// <summary>
        /// The calls follow the order FastReadContent reads: lines mode, two constant-color flags
        /// written as false, shading switch, lines manual ARGB, curve index, curve ARGB, suppress
        /// flag, then the v3 block and the v4 block. A new field belongs at the end, with Version
        /// raised and a matching version-gated read.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.LinesColorType, typeof(AnalysisStepColor), typeof(Common.LegacyTriFileFormat.AnalysisStepColor), (int)_linesColorType);
            writer.WriteLegacyFormatOnly(false);
            writer.WriteLegacyFormatOnly(false);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.UseShading, _useShading);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.LinesManualARGBColor, _linesManualColor.ToArgb());
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.GraphSpecialCurveIndex, _graphSpecialCurveIndex);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.CurveARGBColor, _curveColor.ToArgb());
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.SuppressLabelNames, _suppressLabelNames);  // new in v2

            // v3 changes
            writer.WriteLegacyFormatOnly((int)_linesColorType);
            writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.LabelsColorType, typeof(AnalysisStepColor), typeof(Common.LegacyTriFileFormat.AnalysisStepColor), (int)_labelsColorType);
            writer.WriteLegacyFormatOnly(_linesManualColor.ToArgb());
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.LabelsManualARGBColor, _labelsManualColor.ToArgb());

            // v4 changes
            writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.ShadingColorType, typeof(AnalysisStepColor), typeof(Common.LegacyTriFileFormat.AnalysisStepColor), (int)_shadingColorType);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.ShadingManualARGBColor, _shadingManualColor.ToArgb());
        }

        /// <summary>
        /// Data from version 3 on holds the modes and manual colors directly; older data has one
        /// lines mode, one manual color and two constant-color flags, which the else branch maps
        /// onto the newer fields. Version 3 data has no shading block, so shading mode and manual
        /// color keep the values this object held before the read.
        /// </summary>
        void FastReadContent(BinaryReader reader, byte thisVersion)
        {
            int legacyLinesColorType = reader.ReadInt32(); // stuff to support old-style color scheme
            bool legacyLabelsConstantColor = reader.ReadBoolean();
            bool legacyLinesConstantColor = reader.ReadBoolean();
            _useShading = reader.ReadBoolean();
            Color legacy2LinesManualColor = Color.FromArgb(reader.ReadInt32());

            reader.ReadInt32();
            _curveColor = Color.FromArgb(reader.ReadInt32());

            // Reset first so version 1 data, which lacks this flag, clears any earlier value.
            _suppressLabelNames = false;
            if (thisVersion > 1)
            {
                _suppressLabelNames = reader.ReadBoolean();
            }

            if (thisVersion > 2)
            {
                _linesColorType = (AnalysisStepColor)reader.ReadInt32();
                _labelsColorType = (AnalysisStepColor)reader.ReadInt32();
                _linesManualColor = Color.FromArgb(reader.ReadInt32());
                _labelsManualColor = Color.FromArgb(reader.ReadInt32());
                if (thisVersion > 3)
                {
                    _shadingColorType = (AnalysisStepColor)reader.ReadInt32();
                    _shadingManualColor = Color.FromArgb(reader.ReadInt32());
                }
            }
            else
            {
                // backwards compatibility:
                _linesManualColor = Color.Black;
                _labelsManualColor = Color.Black;
                _shadingManualColor = Color.AliceBlue;

                _linesColorType = AnalysisStepColor.Manual;
                _labelsColorType = AnalysisStepColor.Manual;
                _shadingColorType = AnalysisStepColor.Manual;

                // Example: legacy mode 2 with both flags false gives MatchCurve for lines, shading
                // and labels; mode 0 copies the one stored color into the lines, shading and
                // labels manual colors; a true flag or any other mode keeps Manual with Black,
                // Black and AliceBlue. Shading follows the lines settings because that data has no
                // shading fields.
                if (!legacyLinesConstantColor)
                {
                    if (legacyLinesColorType == 2)
                    {
                        _linesColorType = AnalysisStepColor.MatchCurve;
                        _shadingColorType = AnalysisStepColor.MatchCurve;
                    }
                    else if (legacyLinesColorType == 0)
                    {
                        _linesManualColor = legacy2LinesManualColor;
                        _shadingManualColor = legacy2LinesManualColor;
                    }
                }
                if (!legacyLabelsConstantColor)
                {
                    if (legacyLinesColorType == 2)
                    {
                        _labelsColorType = AnalysisStepColor.MatchCurve;
                    }
                    else if (legacyLinesColorType == 0)
                    {
                        _labelsManualColor = legacy2LinesManualColor;
                    }
                }
            }
        }

        /// <summary>
        /// Both values are handed to the read and write helpers, and FastReadContent branches on
        /// the stored version, so changing either affects how already written data is read.
        /// </summary>
        byte Version { get { return 4; } }
        short ObjectTypeId { get { return 12070; } }

        /// <summary>
        /// Copies every field and then raises one Changed, even if nothing differed, unless events
        /// are suspended, so handlers see all the new values together instead of one event per
        /// property.
        /// </summary>
        public void CopyFrom(object o)
        {
            var source = o as AnalysisStepAppearance;
            CheckParameter.ForAsFailure(source);
            _labelsColorType = source._labelsColorType;
            _linesColorType = source._linesColorType;
            _shadingColorType = source._shadingColorType;

            _labelsManualColor = source._labelsManualColor;
            _linesManualColor = source._linesManualColor;
            _shadingManualColor = source._shadingManualColor;

            _curveColor = source._curveColor;
            _useShading = source._useShading;
            _suppressLabelNames = source._suppressLabelNames;
            _graphSpecialCurveIndex = source._graphSpecialCurveIndex;
            RaiseEvent();
        }
    }
}
