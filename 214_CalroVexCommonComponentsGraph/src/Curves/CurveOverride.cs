/*
 * Holds the legend and display overrides for one curve, or for a whole file or zone, in a graph.
 * An override is tied either to a curve definition (results matrix id plus X and Y variable ids)
 * or to a file or zone id, and the Matches methods test it against curves, results matrices and
 * ids. The legend and display-setting setters record undo commands through the owning MainGraph
 * and report the change as an action. The rich-text helpers rewrite the overridden legend text
 * through those same setters. The binary format has grown over four versions, and reading fills
 * defaults for fields that older streams lack.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Curves
{
    [Localizable(false)]
    internal class CurveOverride : IVeryFastSerializable, IGraphObjectUndo
    {
        private string _overriddenLegendText;
        private bool _displayedInLegend=true;
        private bool _doOverrideCurveDisplaySettings;

        /// <summary>
        /// Ties the override to one curve by capturing the curve's results matrix and axis
        /// variables, and sets no file or zone id.
        /// </summary>
        public CurveOverride(IGraphCurve curve, MainGraph mainGraph) : this(mainGraph)
        {
            CurveDefinition = new GraphCurveDefinition(curve.GraphResultsMatrix, curve.XAxis.Variable, curve.YAxis.Variable);
            MainGraph = mainGraph;
        }

        /// <summary>
        /// Ties the override to a file or zone id only, with no curve definition.
        /// </summary>
        public CurveOverride(Guid fileOrZoneId, MainGraph mainGraph) : this(mainGraph)
        {
            FileOrZoneId = fileOrZoneId;
        }

        /// <summary>
        /// Every other constructor except the copy one chains here. A symbol id of -1 and automatic
        /// text colour are the defaults that a read from an older stream keeps.
        /// </summary>
        public CurveOverride(MainGraph mainGraph)
        {
            CheckParameter.ForNull(mainGraph, "mainGraph");
            MainGraph = mainGraph;
            CurveSymbolId = -1;
            TextColorUseAutomatic = true;
        }

        /// <summary>
        /// Copies every stored field, including the owning graph, but no event subscribers, so a
        /// copy raises CurveSettingsChanged to no one until it is subscribed.
        /// </summary>
        public CurveOverride(CurveOverride source)
        {
            CheckParameter.ForNull(source, "source");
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
            CurveDefinition = source.CurveDefinition;
        }

        public bool HasCurveDefinition
        {
            get { return CurveDefinition != null; }
        }

        public GraphCurveDefinition CurveDefinition { get; set; }

        private MainGraph MainGraph { get; set; }

        public Guid FileOrZoneId { get; set; }

        public bool DisplayedInLegend
        {
            get { return _displayedInLegend; }
            set
            {
                // Only a real change creates an undo step and an action event, so setting the same
                // value again records nothing.
                if (DisplayedInLegend != value)
                {
                    GraphCommand command = StartChangeCurveOverride("CurveDisplayedInLegend");
                    _displayedInLegend = value;
                    CompleteChangeCurveOverride(command);
                }
            }
        }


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
        /// The text colour flags and the colour table flag are plain properties: setting them
        /// records no undo step and raises no event.
        /// </summary>
        public bool TextColorUseAutomatic { get; set; }

        public bool TextColorUseCurveColor { get; set; }

        public Color OverriddenTextColor { get; set; }

        public bool UseOverriddenColorTable { get; set; }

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
                    // Changing the display override flag also raises CurveSettingsChanged, after
                    // the undo step has been completed.
                    OnCurveSettingsChanged();
                }
            }
        }

        /// <summary>
        /// The curve colour, line settings and symbol id can only be set inside the class: by the
        /// copy constructor and by reading a stream.
        /// </summary>
        public Color CurveColor { get; private set; }

        public LineSettings CurveLineSettings { get; private set; }

        public int CurveSymbolId { get; private set; }

        /// <summary>
        /// While this is true, setter changes still raise an action but create no undo command.
        /// </summary>
        public bool IgnoreSettingsChanged{ get; set; }

        public bool Matches(IGraphCurve curve)
        {
            if(HasCurveDefinition)
            {
                // The match needs all three ids to agree. An override created for a file or zone
                // has no definition and never matches a curve.
                return CurveDefinition.ResultsMatrixId == curve.GraphResultsMatrix.MatrixId &&
                       CurveDefinition.XVariableId == curve.XAxis.Variable.Id &&
                       CurveDefinition.YVariableId == curve.YAxis.Variable.Id;
            }
            return false;
        }

        public bool Matches(IGraphResultsMatrix resultsMatrix)
        {
            // The && binds tighter than ||, so this is a zone id match, or a file id match when
            // the matrix has a results file. For example, an override with a file id F matches a
            // matrix whose FileId is F only if ResultsFile is not null.
            bool matches = FileOrZoneId == resultsMatrix.ZoneId
                || resultsMatrix.ResultsFile != null && FileOrZoneId == resultsMatrix.FileId;
            if (HasCurveDefinition)
            {
                return matches || CurveDefinition.ResultsMatrixId == resultsMatrix.MatrixId;
            }

            return matches;
        }

        /// <summary>
        /// Like Matches(IGraphResultsMatrix) but ignores the file id, so an override held for a
        /// whole file does not match here.
        /// </summary>
        public bool MatchesZoneOnly(IGraphResultsMatrix resultsMatrix)
        {
            bool matches = FileOrZoneId == resultsMatrix.ZoneId;
            if (HasCurveDefinition)
            {
                return matches || CurveDefinition.ResultsMatrixId == resultsMatrix.MatrixId;
            }

            return matches;
        }

        /// <summary>
        /// Compares only the file or zone id, whether or not a curve definition is present.
        /// </summary>
        public bool Matches(Guid id)
        {
            return FileOrZoneId == id;
        }

        public event EventHandler CurveSettingsChanged;

        private void OnCurveSettingsChanged()
        {
            EventHandler handler = CurveSettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private GraphCommand StartChangeCurveOverride([Localizable(false)] string propertyName)
        {
            // No command is made when the graph is not recording undo or while settings changes
            // are being ignored; the caller then passes null to CompleteChangeCurveOverride.
            if (MainGraph.AddCommandToUndo && !IgnoreSettingsChanged)
            {
                // The command is created before the field changes and receives the new memento
                // after it, so the change must happen between the Start and Complete calls.
                return new GraphCommandAutoStore(this, GraphAction.CurveOverrideChanged,
                                                         GraphStringPool.Instance.GetUndoString(propertyName));
            }
            return null;
        }

        private void CompleteChangeCurveOverride(GraphCommand command)
        {
            if (command != null)
            {
                command.StoreMementoNew(this);
            }

            // The action is reported even without a command, so the graph hears about every
            // change, recorded or not.
            ObjectSettingsEventArgs e = new ObjectSettingsEventArgs(ObjectNeedsResizing.No, command);

            if (MainGraph != null)
            {
                MainGraph.OnActionOccurred(e);
            }
        }

        /// <summary>
        /// Writes the field directly, so no undo step and no action event are produced. The colour
        /// table flag is set only when the text actually changes and includesColorChange is true.
        /// </summary>
        public void SetOverriddenLegendTextNoUndo(string value, bool includesColorChange = false)
        {
            if (OverriddenLegendText != value)
            {
                _overriddenLegendText = value;
                if (includesColorChange)
                {
                    UseOverriddenColorTable = true;
                }
            }
        }

        /// <summary>
        /// Only legend text that is a rich-text package is rewritten, and plain text stays as it
        /// is. The assignment goes through the property setter, so it creates an undo step when the
        /// text changes.
        /// </summary>
        public void ReplaceTextColor(Color textColor, RichTextBox workingControl)
        {
            string legendText = OverriddenLegendText;
            if (!String.IsNullOrEmpty(legendText))
            {
                if (RichTextHandler.IsRichTextPackage(legendText))
                {
                    OverriddenLegendText = RichTextBoxHelper.ReplaceTextColor(legendText, textColor,  workingControl);
                }
            }
        }

        /// <summary>
        /// The new font's variable font table is passed along with the old and new font settings,
        /// and the graph's rich-text working control does the rewrite.
        /// </summary>
        internal void ReplaceFontName(FontSettings oldFontSettings, Font newFont)
        {
            string legendText = OverriddenLegendText;
            if (!String.IsNullOrEmpty(legendText))
            {
                if (RichTextHandler.IsRichTextPackage(legendText))
                {
                    OverriddenLegendText = RichTextBoxHelper.ReplaceFontInRichText(oldFontSettings, new FontSettings(newFont), VariablesFontHelper.GetVariableFontTable(newFont),
                                                                                   legendText, MainGraph.GraphRichTextHandler.WorkingControl, null, true);
                }
            }
        }

        /// <summary>
        /// The new font size is cast to int, so a size such as 10.5 is written as 10.
        /// </summary>
        internal void ReplaceFontSize(FontSettings oldFontSettings, Font newFont)
        {
            string legendText = OverriddenLegendText;
            if (!string.IsNullOrEmpty(legendText))
            {
                if (RichTextHandler.IsRichTextPackage(legendText))
                {
                    OverriddenLegendText = RichTextHandler.ReplaceFontSize((int)newFont.Size,
                        legendText);
                }
            }
        }

        /// <summary>
        /// The symbol font names are passed along so the style change can take them into account.
        /// </summary>
        internal void ReplaceFontStyle(Font newFont, RichTextBox workingControl)
        {
            string legendText = OverriddenLegendText;
            if (!string.IsNullOrEmpty(legendText))
            {
                if (RichTextHandler.IsRichTextPackage(legendText))
                {
                    OverriddenLegendText = RichTextBoxHelper.ReplaceFontStyleInRichText(new FontSettings(newFont),
                        legendText, workingControl, new List<string>(VariablesFontHelper.SymbolFontNames));
                }
            }
        }

        public override string ToString()
        {
            // An override with a curve definition describes itself by that definition, unless the
            // definition's matrix id is empty; in that case, and when there is no definition, it
            // is described by the file or zone id.
            if (HasCurveDefinition && CurveDefinition.ResultsMatrixId != Guid.Empty)
            {
                return "Curve=" + CurveDefinition + ",Displayed=" + DisplayedInLegend + ",OverriddenText=" +
                       OverriddenLegendText;
            }

            return "FileOrZone=" + FileOrZoneId + ",Displayed=" + DisplayedInLegend + ",OverriddenText=" +
                   OverriddenLegendText;
        }

        #region IVeryFastSerializable Members
        /// <summary>
        /// Version history as read back: 1 has the curve definition, id, legend flag and text; 2
        /// adds the display overrides; 3 adds the text colour fields, an unused flag and an
        /// optional font; 4 adds the colour table flag.
        /// </summary>
        private const int SerializationVersion = 4;

        public byte Version
        {
            get { return SerializationVersion; }
        }

        public short ObjectTypeId
        {
            get { return 8755; }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool success = true;           
            // A flag tells whether a curve definition record follows, mirroring the first two
            // writes in FastWriteContent.
            bool hasCurveDefinition = reader.ReadBoolean();
            if (hasCurveDefinition)
            {
                CurveDefinition = new GraphCurveDefinition();
                if (!CurveDefinition.FastRead(reader, log, o))
                {
                    success = false;
                }
            }
            else
            {
                CurveDefinition = null;
            }
            if (success)
            {
                byte[] guidBytes = reader.ReadBytes(16);
                FileOrZoneId = new Guid(guidBytes);

                _displayedInLegend = reader.ReadBoolean();
                bool hasOverriddenLegendText = reader.ReadBoolean();
                _overriddenLegendText = hasOverriddenLegendText ? reader.ReadString() : null;

                // These defaults are set before the version checks, so streams older than version
                // 2, or with the display override off, still give a black curve, no line and
                // symbol -1.
                CurveColor = Color.Black;
                CurveLineSettings = LineSettings.NoLine;
                CurveSymbolId = -1;
                if (thisVersion > 1)
                {
                    _doOverrideCurveDisplaySettings = reader.ReadBoolean();
                    if (_doOverrideCurveDisplaySettings)
                    {
                        TAColor tempColor = new TAColor();
                        success = tempColor.FastRead(reader, log, o);
                        if (success)
                        {
                            CurveColor = tempColor.Color;
                            success = CurveLineSettings.FastRead(reader, log, o);
                            if(success)
                            {
                                // The symbol id is read only after both the colour and the line
                                // settings succeed. A failure leaves the defaults set above in
                                // place.
                                CurveSymbolId = reader.ReadInt32();
                            }
                        }
                    }

                    if (success)
                    {
                        if (thisVersion > 2)
                        {
                            // Streams older than version 3 leave the text colour flags and colour
                            // as they were before the read, which for a newly constructed override
                            // means automatic colour.
                            TextColorUseAutomatic = reader.ReadBoolean();
                            TextColorUseCurveColor = reader.ReadBoolean();
                            TAColor tempColor = new TAColor();
                            success = tempColor.FastRead(reader, log, o);
                            if (success)
                            {
                                OverriddenTextColor = tempColor.Color;
                                // This flag and the optional font that follows are read only to
                                // move the reader past them; the font is never stored. The writer
                                // always writes false for both, so no font follows in newly
                                // written streams.
                                reader.ReadBoolean();
                                bool hasFont = reader.ReadBoolean();
                                if (hasFont)
                                {
                                    FontSettings font = new FontSettings();
                                    success = font.FastRead(reader, log, o);
                                }
                            }
                            if (success)
                            {
                                if (thisVersion > 3)
                                {
                                    // Before version 4 the colour table flag keeps its current
                                    // value.
                                    UseOverriddenColorTable = reader.ReadBoolean();
                                }
                            }
                        }
                    }
                }
            }
            return success;
        }

        private void FastWriteContent(BinaryWriter writer, object o)
        {
            // The writer always emits the newest layout, so only FastReadContent needs the version
            // branches.
            writer.Write(HasCurveDefinition);
            if (HasCurveDefinition)
            {
                CurveDefinition.FastWrite(writer, o);
            }

            byte[] guidBytes = FileOrZoneId.ToByteArray();
            writer.Write(guidBytes);

            writer.Write(DisplayedInLegend);
            bool hasOverriddenLegendText = OverriddenLegendText != null;
            writer.Write(hasOverriddenLegendText);
            if (hasOverriddenLegendText)
            {
                writer.Write(OverriddenLegendText);
            }

            writer.Write(DoOverrideCurveDisplaySettings);
            // The colour, line settings and symbol are written only when the override is on,
            // matching the conditional read.
            if (DoOverrideCurveDisplaySettings)
            {
                TAColor tempColor = new TAColor(CurveColor);
                tempColor.FastWrite(writer, 0);
                CurveLineSettings.FastWrite(writer, o);
                writer.Write(CurveSymbolId);
            }

            writer.Write(TextColorUseAutomatic);
            writer.Write(TextColorUseCurveColor);
            {
                TAColor tempColor = new TAColor(OverriddenTextColor);
                tempColor.FastWrite(writer, o);
            }
            //Old fields
            writer.Write(false);
            writer.Write(false);
            writer.Write(UseOverriddenColorTable);
        }

        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int contentSize;
            // The version found in the stream header is passed to FastReadContent so that it can
            // skip fields that older writers did not produce.
            bool success = helper.PreRead(out thisVersion, out contentSize);
            if (success)
            {
                success = FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }
            return success;
        }

        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId,
                                                                                     Version, writer);
            helper.PreWrite();

            FastWriteContent(writer, o);

            helper.PostWrite();
        }
        #endregion

        #region IGraphObjectUndo Members

        /// <summary>
        /// The undoing state lives on the owning graph and is shared by every object that reports
        /// to it.
        /// </summary>
        public bool Undoing
        {
            get { return MainGraph.Undoing; }
            set { MainGraph.Undoing = value; }
        }

        public void LoadMemento(Stream stream)
        {
            // After the stored state is restored the legend is told its contents changed, since
            // the legend text and visibility may differ.
            GraphCommand.LoadMemento(stream, this, null);
            MainGraph.OnLegendContentsChanged(true);
        }

        public void OnPropertiesChanged()
        {
            if (MainGraph != null)
            {
                MainGraph.OnPropertiesChanged();
            }
        }

        public bool CanUndo
        {
            get { return MainGraph != null && MainGraph.CanUndo; }
        }

        #endregion

        /// <summary>
        /// Two nulls are equal and null never equals an instance; otherwise value equality from
        /// Equals is used.
        /// </summary>
        public static bool operator ==(CurveOverride left, CurveOverride right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }

            return left.Equals(right);
        }

        public static bool operator !=(CurveOverride left, CurveOverride right)
        {
            if (ReferenceEquals(left, null))
            {
                return !ReferenceEquals(right, null);
            }

            return !left.Equals(right);
        }

        public override bool Equals(object obj)
        {
            CurveOverride curveOverride = obj as CurveOverride;
            if(curveOverride != null)
            {
                // Every stored field is compared, including the curve definitions through their
                // own == operator. The owning graph and event subscribers are ignored.
                return _displayedInLegend == curveOverride._displayedInLegend &&
                       FileOrZoneId == curveOverride.FileOrZoneId &&
                       _overriddenLegendText == curveOverride._overriddenLegendText &&
                       TextColorUseAutomatic == curveOverride.TextColorUseAutomatic &&
                       TextColorUseCurveColor == curveOverride.TextColorUseCurveColor &&
                       OverriddenTextColor == curveOverride.OverriddenTextColor &&
                       UseOverriddenColorTable == curveOverride.UseOverriddenColorTable &&
                       _doOverrideCurveDisplaySettings == curveOverride._doOverrideCurveDisplaySettings &&
                       CurveColor == curveOverride.CurveColor &&
                       CurveLineSettings == curveOverride.CurveLineSettings &&
                       CurveSymbolId == curveOverride.CurveSymbolId &&
                       CurveDefinition == curveOverride.CurveDefinition;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
