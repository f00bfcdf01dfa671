using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.Graph.Curves
{
    #region CurveOverride

    /// <summary>
    /// Provides overrides for the curves.  The curves may not exist (including possibly not
    /// yet being added), it may refer to a matrix or a zone.
    /// </summary>
    [Localizable(false)]
    public class CurveOverride : IWritable, ILegacyFormatReadable, IVersionable, IGraphObjectUndo
    {
        #region fields

        /// <summary>
        /// These fields are set directly by the deserializer and SetOverriddenLegendTextNoUndo,
        /// bypassing the setters that record undo.
        /// </summary>
        string _overriddenLegendText;
        bool _doOverrideCurveDisplaySettings;

        /// <summary>
        /// Written into the stream and given to FastReadContent as thisVersion; each step adds
        /// fields, so bump this only together with new gated reads.
        /// </summary>
        const int SerializationVersion = 4;

        #endregion

        #region construction

        /// <summary>
        /// Constructor with defaults.
        /// </summary>
        /// <param name="curve">The curve being overridden.</param>
        /// <param name="mainGraph">The mainGraph containing this.</param>
        public CurveOverride(IGraphCurve curve, MainGraph mainGraph)
            : this(mainGraph)
        {
            // The override is tied to the curve by matrix and by X and Y variable ids, which are
            // what Matches(IGraphCurve) compares.
            CurveDefinition = new GraphCurveDefinition(curve.GraphResultsMatrix, curve.XAxis.Variable, curve.YAxis.Variable);
            MainGraph = mainGraph;
        }

        /// <summary>
        /// Constructor with defaults to match zone id.
        /// </summary>
        /// <param name="fileOrZoneId">The zone to override.</param>
        /// <param name="mainGraph">The mainGraph containing this.</param>
        public CurveOverride(Guid fileOrZoneId, MainGraph mainGraph)
            : this(mainGraph)
        {      
            FileOrZoneId = fileOrZoneId;
        }
        bool _displayedInLegend = true;
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="mainGraph">The mainGraph containing this.</param>
        public CurveOverride(MainGraph mainGraph)
        {
            CheckParameter.ForNull(mainGraph, null);
            MainGraph = mainGraph;
            // A symbol id of -1 marks that no symbol entry exists.
            CurveSymbolId = -1;
            TextColorUseAutomatic = true;
        }
        /// <summary>
        /// Constructor for detatched legend...
        /// </summary>
        /// <param name="source">The source.</param>
        public CurveOverride(CurveOverride source)
        {
            CheckParameter.ForNull(source, null);
            // has comparitively few members so just do a copy
            _displayedInLegend = source._displayedInLegend;
            FileOrZoneId = source.FileOrZoneId;
            _overriddenLegendText = source._overriddenLegendText;
            MainGraph = source.MainGraph;
            TextColorUseAutomatic = source.TextColorUseAutomatic;
            TextColorUseCurveColor = source.TextColorUseCurveColor;
            OverriddenTextColor = source.OverriddenTextColor;
            UseOverriddenColorTable = source.UseOverriddenColorTable;
            _doOverrideCurveDisplaySettings = source._doOverrideCurveDisplaySettings;
            CurveColor = source.CurveColor;
            CurveLineSettings = source.CurveLineSettings;
            CurveSymbolId = source.CurveSymbolId;
                // CurveDefinition is shared with the source rather than copied, so changing it
                // through one override also changes the other.
                CurveDefinition = source.CurveDefinition;
        }

        #endregion

        #region properties

        /// <summary>
        /// Returns 'true' if this CurveOverride includes a CurveDefinition.
        /// </summary>
        public bool HasCurveDefinition
        {
            get { return CurveDefinition != null; }
        }

        /// <summary>
        /// The curve definition of the overriding legend
        /// </summary>
        public GraphCurveDefinition CurveDefinition { get; set; }
        /// <summary>
        /// The graph containing this curve.
        /// </summary>
        MainGraph MainGraph { get; set; }

        /// <summary>
        /// The id of the zone or file represented by this override
        /// </summary>
        /// <remarks>
        /// Guaranteed, via Guid, to be unique.  This will be used when creating
        /// a description of the legend that is attached to this zone or file.
        /// </remarks>
        public Guid FileOrZoneId { get; set; }

        /// <summary>
        /// Get/Set whether the curve displays.
        /// </summary>
        public bool DisplayedInLegend
        {
            get { return _displayedInLegend; }
            set
            {
                // Undo is only recorded for a real change, so assigning the same value adds no
                // command.
                if (DisplayedInLegend != value)
                {
                    // The command is started before the field changes so it can capture the
                    // earlier state.
                    GraphCommand command = StartChangeCurveOverride("CurveDisplayedInLegend");
                    _displayedInLegend = value;
                    CompleteChangeCurveOverride(command);
                }
            }
        }
        /// <summary>
        /// Get/Set the overridden legend "text", which is rich text that may include VariableWildcard's
        /// and will replace the automatic legend text that would regularly be generated.
        /// </summary>
        public string OverriddenLegendText
        {
            get { return _overriddenLegendText; }
            set
            {
                if (OverriddenLegendText != value)
                {
                    GraphCommand command = StartChangeCurveOverride("CurveOverriddenLegendText");
                    _overriddenLegendText = value;
                    CompleteChangeCurveOverride(command);
                }
            }
        }

        /// <summary>
        /// Whether the legend will automatically set the color of the text or allow the override.
        /// </summary>
        public bool TextColorUseAutomatic { get; set; }

        /// <summary>
        /// 'true' if the overriden color text uses the color of the curve, 'false' if we use overden color try
        /// </summary>
        public bool TextColorUseCurveColor { get; set; }

        /// <summary>
        /// The color of the overriden legend text.
        /// </summary>
        public Color OverriddenTextColor { get; set; }

        /// <summary>
        /// 'true' if we want to use the overridden color table, 'false' if we want to use the standard graph color table.
        /// </summary>
        public bool UseOverriddenColorTable { get; set; }

        /// <summary>
        /// Whether to override the curve's display settings, which are otherwise stored in the results matrix and
        /// are shared among all graphs.
        /// </summary>
        public bool DoOverrideCurveDisplaySettings
        {
            get
            {
                return _doOverrideCurveDisplaySettings;
            }
            set
            {
                if (DoOverrideCurveDisplaySettings != value)
                {
                    GraphCommand command = StartChangeCurveOverride("CurveOverrideDisplaySettings");
                    _doOverrideCurveDisplaySettings = value;
                    CompleteChangeCurveOverride(command);
                    // Display-setting listeners are notified only after the undo command has been
                    // completed.
                    OnCurveSettingsChanged();
                }
            }
        }

        /// <summary>
        /// The color of the curve.
        /// </summary>
        public Color CurveColor { get; private set; }

        /// <summary>
        /// The Line Style of the graph
        /// </summary>
        public LineSettings CurveLineSettings { get; private set; }

        /// <summary>
        /// The SymbolId of the graph, Note -1 mean entry does not exist, and is included for integrity.
        /// </summary>
        public int CurveSymbolId { get; private set; }

        /// <summary>
        /// Whether this CurveOverride is ignoring settings changed notifications.
        /// </summary>
        public bool IgnoreSettingsChanged { get; set; }

        #endregion

        #region functions

        #region events

        /// <summary>
        /// Notification that necessary-but-not-undoable settings have changed.
        /// </summary>
        public event EventHandler CurveSettingsChanged;
        void OnCurveSettingsChanged()
        {
            EventHandler eh = CurveSettingsChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }
        #endregion

        #region matching

        /// <summary>
        /// Returns 'true' if this override matches the graph curve.
        /// </summary>
        /// <param name="curve">The curve to check.</param>
        /// <returns>'true' if the overriden legend matches this curve.</returns>
        public bool Matches(IGraphCurve curve)
        {
            // Without a curve definition this never matches a curve, and a zone-only override
            // falls through to the other overloads.
            return HasCurveDefinition == true 
                && CurveDefinition.ResultsMatrixId == curve.GraphResultsMatrix.MatrixId 
                && CurveDefinition.XVariableId == curve.XAxis.Variable.Id 
                && CurveDefinition.YVariableId == curve.YAxis.Variable.Id;
        }

        /// <summary>
        /// Weak match versus a matrix or parent file.
        /// </summary>
        /// <param name="resultsMatrix">The matrix to match.  If this refers to a curve, it will only match the matrix of the curve.</param>
        /// <returns>True if this matches the parent file or the matrix.</returns>
        public bool Matches(IGraphResultsMatrix resultsMatrix)
        {
            // A file id only matches when the matrix has a results file, so a matrix without one
            // cannot match by FileId.
            bool dataMatches = this.FileOrZoneId == resultsMatrix.ZoneId
                               || (resultsMatrix.ResultsFile != null && FileOrZoneId == resultsMatrix.FileId);
                              
            return HasCurveDefinition 
                ? dataMatches || CurveDefinition.ResultsMatrixId == resultsMatrix.MatrixId
                : dataMatches;
        }

        /// <summary>
        /// Weak match versus a matrix.
        /// </summary>
        /// <param name="resultsMatrix">The matrix to match.  </param>
        /// <returns>True if matches the  matrix or a curve of the matrix.</returns>
        public bool MatchesZoneOnly(IGraphResultsMatrix resultsMatrix)
        {
            bool dataMatches = this.FileOrZoneId == resultsMatrix.ZoneId;
            // Like the weak match, except that the parent file id is ignored.
            return HasCurveDefinition
                ? dataMatches || CurveDefinition.ResultsMatrixId == resultsMatrix.MatrixId 
                : dataMatches;
        }
        /// <summary>
        /// Returns 'true' if the matrix or the zone matches this.
        /// </summary>
        /// <param name="id">The matrix id or the zone id.</param>
        /// <returns>'true' if the matrix or zoneid matches.</returns>
        public bool Matches(Guid id)
        {
            return FileOrZoneId == id;
        }

        #endregion

        #region undo / redo

        GraphCommand StartChangeCurveOverride([Localizable(false)]string propertyName)
        {
            // No command is created while the graph is not recording undo or this override ignores
            // changes; the change is then applied without undo.
            if (MainGraph.AddCommandToUndo && !IgnoreSettingsChanged)
            {
                return new GraphCommandAutoStore(this, GraphAction.CurveOverrideChanged,
                                                 GraphStringPool.Instance.GetUndoString(propertyName));
            }
            return null;
        }

        void CompleteChangeCurveOverride(GraphCommand command)
        {
            if (command != null)
            {
                // The new memento is stored after the change, pairing with the old state captured
                // when the command was created.
                command.StoreMementoNew(this, null);
            }

            // The action event is raised even when no command was created, so the graph still
            // reacts to the change.
            ObjectSettingsEventArgs ev = new ObjectSettingsEventArgs(ObjectNeedsResizing.No, command);
            if (MainGraph != null)
            {
                MainGraph.OnActionOccurred(ev);
            }
        }


        /// <summary>
        /// Sets the overridden legend text to the new value, assumes some other
        /// command is recording an undo memento for the change.
        /// </summary>
        /// <param name="value">The new text.</param>
        /// <param name="includesColorChange">If the legend is changing colors, also set the UseOverridenCurve property.</param>
        public void SetOverriddenLegendTextNoUndo(string value, bool includesColorChange = false)
        {
            // The text is set directly without going through undo; the caller is expected to
            // record the memento.
            if (this.OverriddenLegendText != value)
            {
                _overriddenLegendText = value;
                if (includesColorChange)
                {
                    // The colour-table flag is only turned on, never cleared, and only when the
                    // text really changed.
                    UseOverriddenColorTable = true;
                }
            }
        }

        public void ReplaceTextColor(Color textColor, RichTextBox workingControl)
        {
            string text = OverriddenLegendText;
            if (!string.IsNullOrEmpty(text))
            {
                // Plain text has no colour markup, so only rich-text packages are rewritten.
                if (RichTextHandler.IsRichTextPackage(text))
                {
                    OverriddenLegendText = RichTextBoxHelper.ReplaceTextColor(text, textColor, workingControl);
                }
            }
        }
        /// <summary>
        /// Replace all font styles in the rich text legend with the new font - does not affect plain text.
        /// </summary>
        /// <param name="oldFontSettings">The old font setting.</param>
        /// <param name="newFont">The new font.</param>
        internal void ReplaceFontName(FontSettings oldFontSettings, Font newFont)
        {
            var txt = OverriddenLegendText;
            if (!string.IsNullOrEmpty(txt))
            {
                if (RichTextHandler.IsRichTextPackage(txt))
                {
                    // As the legend replaces the font name in its own rich text, through the
                    // graph's working control; each run keeps its style.
                    OverriddenLegendText = RichTextBoxHelper.ReplaceFontInRichText(oldFontSettings, new FontSettings(newFont), VariablesFontHelper.GetVariableFontTable(newFont), txt,
                        MainGraph.GraphRichTextHandler.WorkingControl, null, true);
                }

            }
        }
        /// <summary>
        /// Replace the font size if the current overriden legend is a rich text string.
        /// </summary>
        /// <param name="oldFontSettings">The old font settings.</param>
        /// <param name="newFont">The new font.</param>
        internal void ReplaceFontSize(FontSettings oldFontSettings, Font newFont)
        {
            var txt = OverriddenLegendText;
            if (!string.IsNullOrEmpty(txt))
            {
                if (RichTextHandler.IsRichTextPackage(txt))
                {
                    // The size is truncated to int, e.g. 10.5 becomes 10. Going through the
                    // property setter records undo.
                    OverriddenLegendText = RichTextHandler.ReplaceFontSize((int) newFont.Size, txt);
                }

            }
        }

        internal void ReplaceFontStyle(Font newFont, RichTextBox workingControl)
        {
            var txt = OverriddenLegendText;
            if (!string.IsNullOrEmpty(txt))
            {
                if (RichTextHandler.IsRichTextPackage(txt))
                {
                    // Symbol font names are passed on so the helper can tell which runs use those
                    // fonts.
                    OverriddenLegendText = RichTextBoxHelper.ReplaceFontStyleInRichText(new FontSettings(newFont), txt, workingControl, new List<string>(VariablesFontHelper.SymbolFontNames));
                }

            }
        }
        #endregion

        #region serialize

        #region IVersionable

        /// <summary>
        /// 4 - new object
        /// </summary>
        public byte Version
        {
            get { return SerializationVersion; }
        }

        /// <summary>
        /// Type which uniquely identifies CurveOverride for serialization.
        /// </summary>
        public short ObjectTypeId
        {
            get { return 8755; }
        }

        #endregion

        #region IFastSerializable

        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool ok = true;
            // The leading flag says whether a curve definition follows; without one this is a zone
            // or file override.
            bool isYcurve = reader.ReadBoolean();
            if (isYcurve)
            {
                CurveDefinition = new GraphCurveDefinition();
                if (!CurveDefinition.Read(reader, log, o))
                {
                    ok = false;
                }
            }
            else
            {
                CurveDefinition = null;
            }

            if (ok)
            {
                FileOrZoneId = new Guid(reader.ReadBytes(16));
                this._displayedInLegend = reader.ReadBoolean();

                bool unconditionalRead = reader.ReadBoolean();
                // A false flag reads back as null text, which is distinct from an empty string.
                _overriddenLegendText = unconditionalRead ? reader.ReadString() : null;
                // Display settings are reset first, so older streams and overrides without them
                // get Black, NoLine and -1.
                CurveColor = Color.Black;
                CurveLineSettings = LineSettings.NoLine;
                CurveSymbolId = -1;
                if (thisVersion > 1)
                {
                    _doOverrideCurveDisplaySettings = reader.ReadBoolean();
                    if (_doOverrideCurveDisplaySettings)
                    {
                        TAColor color = new TAColor();
                        ok = color.Read(reader, log, o);
                        if (ok)
                        {
                            CurveColor = color.Color;
                            // The NoLine instance assigned above is the object Read is called on.
                            ok = CurveLineSettings.Read(reader, log, o);
                            if (ok)
                            {
                                CurveSymbolId = reader.ReadInt32();
                            }
                        }
                    }
                    if (ok && thisVersion > 2)
                    {
                        TextColorUseAutomatic = reader.ReadBoolean();
                        TextColorUseCurveColor = reader.ReadBoolean();
                        TAColor color = new TAColor();
                        ok = color.Read(reader, log, o);
                        if (ok)
                        {
                            OverriddenTextColor = color.Color;
                            // free text legd
                            reader.ReadBoolean();
                            bool readFont = reader.ReadBoolean();
                            if (readFont)
                            {
                                // Font settings are read to advance the stream; their values are
                                // discarded.
                                FontSettings fs = new FontSettings();
                                ok = fs.Read(reader, log, o);
                            }
                        }
                    }
                    if (ok && thisVersion > 3)
                    {
                        UseOverriddenColorTable = reader.ReadBoolean();

                    }
                }
            }
            return ok;
        }

        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Flags written only in the legacy format must stay in the same order that
            // FastReadContent reads them.
            writer.WriteLegacyFormatOnly(HasCurveDefinition);
            if (HasCurveDefinition)
            {
                var ycurveid = CurveDefinition.Write(writer, context);
                writer.WriteField(entityId, Fields.CurveDefinition, ycurveid);
            }

            writer.WriteField(entityId, Fields.FileOrZoneId, FileOrZoneId, TargetFormatFlags.All);
            writer.WriteField(entityId, Fields.DisplayedInLegend, DisplayedInLegend, TargetFormatFlags.All);

            // Null and empty text are kept apart: only null omits the text field.
            bool existsOverrideLegendText = OverriddenLegendText != null;
            writer.WriteLegacyFormatOnly(existsOverrideLegendText);
            if (existsOverrideLegendText)
            {
                writer.WriteField(entityId, Fields.OverriddenLegendText, OverriddenLegendText, TargetFormatFlags.All);
            }

            writer.WriteLegacyFormatOnly(DoOverrideCurveDisplaySettings);
            if (DoOverrideCurveDisplaySettings)
            {
                TAColor color = new TAColor(CurveColor);
                EntityId? colorEntityId = color.Write(writer, context);
                writer.WriteField(entityId, Fields.CurveColorEntity, colorEntityId);
                LineSettings ls = CurveLineSettings;
                EntityId? lineSettingsEntityId = ls.Write(writer, context);
                writer.WriteField(entityId, Fields.LineSettings, lineSettingsEntityId);
                writer.WriteField(entityId, Fields.CurveSymbolId, CurveSymbolId, TargetFormatFlags.All);
            }

            writer.WriteField(entityId, Fields.TextColorUseAutomatic, TextColorUseAutomatic, TargetFormatFlags.All);
            writer.WriteField(entityId, Fields.TextColorUseCurveColor, TextColorUseCurveColor, TargetFormatFlags.All);
            var tac = new TAColor(OverriddenTextColor);
            var colorId = tac.Write(writer, context);
            writer.WriteField(entityId, Fields.OverriddenTextColor, colorId);
            // These two falses fill the free-text and font slots that the reader consumes for
            // versions above 2.
            writer.WriteLegacyFormatOnly(false); // free text legend
            writer.WriteLegacyFormatOnly(false); // no font settings
            writer.WriteField(entityId, Fields.UseOverriddenColorTable, UseOverriddenColorTable, TargetFormatFlags.All);
        }
        #endregion

        #region IXmlSerializable

        /// <summary>
        /// Implements IFastReadable
        /// </summary>
        /// <param name="reader">A pre-configured reader</param>
        /// <param name="log">Any incompatibility logged here.</param>
        /// <param name="o">Context information</param>
        /// <returns>'false' if major incompatibility found.</returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte fastSerializationVersion;
            int contentLength;
            bool ok = helper.PreRead(out fastSerializationVersion, out contentLength);
            if (ok)
            {
                ok = FastReadContent(reader, log, fastSerializationVersion, o);
                helper.PostRead();
            }
            return ok;
        }

        /// <summary>
        /// Implements IFastWriteable
        /// </summary>
        /// <param name="writer">A pre-configured writer</param>
        /// <param name="context">Any context information</param>
        /// <param name="entityIdToUse">Used when the legacy format contains an entity id we need to set for the physical writing</param>
        /// <param name="elementKeyword">The element keyword (if Unknown)</param>
        /// <returns>The id of the object as written on the writer</returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }
        #endregion

        #endregion

        /// <summary>
        /// To string this.
        /// </summary>
        /// <returns>Diagnostic string.</returns>
        public override string ToString()
        {
            // An empty matrix id is treated as a zone and falls through to the file or zone form.
            if (HasCurveDefinition && CurveDefinition.ResultsMatrixId != Guid.Empty)
            {
                return "Curve=" + CurveDefinition + ",Displayed=" + DisplayedInLegend +
                       ",OverriddenText=" + OverriddenLegendText;
            }

            // A zone.
            return "FileOrZone=" + FileOrZoneId + ",Displayed=" + DisplayedInLegend +
                       ",OverriddenText=" + OverriddenLegendText;
        }


        #endregion

        #region IGraphObjectUndo Members

        /// <summary>
        /// The undoing flag from the parent graph.
        /// </summary>
        public bool Undoing
        {
            get { return MainGraph.Undoing; }
            set { MainGraph.Undoing = value; }
        }

        /// <summary>
        /// Load the legend override from the provided memento.
        /// </summary>
        /// <param name="stream">The stream containing the memento.</param>
        public void LoadMemento(Stream stream)
        {
            GraphCommand.LoadMemento(stream, this, null);
            // The legend is refreshed after a memento is loaded, because the load bypasses the
            // property setters.
            MainGraph.OnLegendContentsChanged(true);
        }

        /// <summary>
        /// Notify the graph properties have changed.
        /// </summary>
        public void OnPropertiesChanged()
        {
            if (MainGraph != null)
                MainGraph.OnPropertiesChanged();
        }

        /// <summary>
        /// True if the graph can undo.
        /// </summary>
        public bool CanUndo
        {
            get { return MainGraph != null && MainGraph.CanUndo; }
        }

        #endregion

        #region object

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="left">Left hand side</param>
        /// <param name="right">Right hand side</param>
        /// <returns>'true' if equal</returns>
        public static bool operator ==(CurveOverride left, CurveOverride right)
        {
            // The null checks come first so comparing with null never calls Equals on a null
            // reference.
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        /// <summary>
        /// Inequality operator.
        /// </summary>
        /// <param name="left">Left hand side</param>
        /// <param name="right">Right hand side</param>
        /// <returns>'true' if not equal</returns>
        public static bool operator !=(CurveOverride left, CurveOverride right)
        {
            return ReferenceEquals(left, null) ? !ReferenceEquals(right, null) : !left.Equals(right);
        }

        /// <summary>
        /// Equality check.
        /// </summary>
        /// <param name="obj">A CurveOverride</param>
        /// <returns>'true' if all fields are equal</returns>
        public override bool Equals(object obj)
        {
            CurveOverride other = obj as CurveOverride;
            // CurveLineSettings and CurveDefinition are compared using their own == operators.
            return other != null && this._displayedInLegend == other._displayedInLegend &&
                   this.FileOrZoneId == other.FileOrZoneId && this._overriddenLegendText == other._overriddenLegendText &&
                   this.TextColorUseAutomatic == other.TextColorUseAutomatic && this.TextColorUseCurveColor == other.TextColorUseCurveColor
                   && this.OverriddenTextColor == other.OverriddenTextColor && this.UseOverriddenColorTable == other.UseOverriddenColorTable
                   && this._doOverrideCurveDisplaySettings == other._doOverrideCurveDisplaySettings
                   && this.CurveColor == other.CurveColor && this.CurveLineSettings == other.CurveLineSettings
                   && this.CurveSymbolId == other.CurveSymbolId
                   && this.CurveDefinition == other.CurveDefinition;
        }

        /// <summary>
        /// The hashcode.
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            // FileOrZoneId is one of the fields Equals compares, so equal overrides hash alike.
            return FileOrZoneId.GetHashCode();
        }

        #endregion
    }
    #endregion


}
