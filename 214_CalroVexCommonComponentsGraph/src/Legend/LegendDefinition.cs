/*
 * Holds a graph legend's settings and turns ribbon commands, colour picks and font changes into
 * setting changes. The settings are style, font, title, which image parts to draw, and one content
 * definition per curve content type. Most setters follow one sequence: StartChangeLegendSettings
 * creates an undo command when the parent collects them, then the field or current content
 * definition is updated and any attached LegendDisplay is told. CompleteChangeLegendSettings then
 * stores the memento and raises OnSettingsChanged. Entry type, text ids, text colour and
 * curve-colour matching live in the content definition that the parent's CurveContentType selects,
 * so they all switch with that type. FastRead and FastWrite wrap a versioned binary layout whose
 * field order must match on both sides, and Loading is set while reading.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport.SandRibbon;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Legend
{    
    /// <summary>
    /// Present the Content And appearance of a legend including which <see
    /// cref="GraphObjectAttribute">graph attributes</see> to present and in
    /// what layout.
    /// </summary>
    [TypeConverter(typeof (GraphPropertiesTypeConverter))]
    internal class LegendDefinition : BorderedGraphObject, IVersionable, ILegend, IIndirectCurveSelection, IFontMenuHandler
    {
        #region Constants
        /// <summary>
        /// Maximum number of columns supported for the curve
        /// legend.
        /// </summary>
        public const int MaxColumnCount = 15;

        /// <summary>
        /// True, if all text in the legend automatically match their
        /// respective curve color. False is the default; the text will be in a
        /// constant color.
        /// </summary>
        private const bool DefaultMatchTextToCurveColor = false;

        /// <summary>
        /// Default limits for legend position.
        /// </summary>
        private const LimitWithinFlags DefaultLimitWithinPlotArea = LimitWithinFlags.AllInside;
        /// <summary>
        /// Limit used once the legend has moved: OnFirstMove switches to it, and FastReadContent
        /// picks it when HasMoved is true, so the legend is no longer held inside the plot area.
        /// </summary>
        private const LimitWithinFlags MovedLegendLimitWithinPlotArea = LimitWithinFlags.No;

        #endregion

        #region Member variables
        /// <summary>
        /// Flag indicating whether or not the legend title is to be shown.
        /// </summary>
        private bool _showTitle;

        /// <summary>
        /// Title to show above legend entries. This will only be shown
        /// if _showTitle is TRUE.
        /// </summary>
        private string _title;

        /// <summary>
        /// Justification of the legend title.
        /// </summary>
        private XJustification _titleJustification;

        /// <summary>
        /// Returns the current <see cref="LegendStyle"/>.
        /// </summary>
        private LegendStyle _style;

        /// <summary>
        /// Font settings used for rendering legend text.
        /// </summary>
        private FontSettings _font;

        /// <summary>
        /// Determines which parts of the legend are shown/displayed.
        /// </summary>
        private LegendImageContents _imageContents;

        /// <summary>
        /// Collection of legend contents for the various Primary ContentTypes.
        /// </summary>
        private List<LegendContentDefinition> _contentDefinitions;
        #endregion

        /// <summary>
        /// Builds a legend that allows every action except delete, applies the legend defaults and
        /// the all-inside limit, and creates the ribbon colour picker handler seeded with the
        /// current text colour.
        /// </summary>
        public LegendDefinition(MainGraph mainGraph)
            : base(mainGraph, GraphObjectActions.AllNoDelete)
        {
            // Defaults must run first so that the font, the title fields and all sixteen content
            // definitions exist before LegendTextColor is read below.
            SetLegendDefaults();
            LimitWithinPlotArea = DefaultLimitWithinPlotArea;
            // LegendTextColor reads through ContentDefinition, which dereferences Parent, so this
            // line relies on the base constructor having provided a parent with a
            // CurveContentType.
            LegendTextColorPickerHandler = new ColorPickerGalleryHandler("GraphLegendTextColorPickerGallery",
                                                                         "GraphLegendTextColorPickerItem")
                {CurrentColor = LegendTextColor};
        }

        #region Properties

        [Browsable(false)] public override GraphObjectType ObjectType
        {
            get { return GraphObjectType.Legend; }
        }

        [Browsable(false)] public override DrawingPart ObjectDrawingPart
        {
            get { return DrawingPart.Legend; }
        }

        /// <summary>
        /// Flag indicating whether or not the legend title is to be shown.
        /// </summary>
        [Browsable(false)] public bool LegendShowTitle
        {
            get { return _showTitle; }
            set
            {
                // The change is applied only when a LegendDisplay is attached; without one the
                // field keeps its old value and no undo step or settings event is produced.
                if (_showTitle != value)
                {
                    LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
                    if (legendDisplay != null)
                    {
                        GraphCommand command = StartChangeLegendSettings("LegendShowTitle");     // No Translation Needed

                        _showTitle = value;
                        // AutoSizeOnce forwards to the display so it recomputes its size once for
                        // the title change, and the legend is made visible so the change can be
                        // seen.
                        AutoSizeOnce = true;
                        legendDisplay.OnShowLegendTitleChanged();
                        Visible = true;
                        // Resizing is requested because showing or hiding the title changes the
                        // space the legend needs.
                        CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
                    }
                }
            }
        }

        /// <summary>
        /// Title to show above legend entries. This will only be shown
        /// if LegendShowTitle is TRUE.
        /// </summary>
        [Browsable(false)] public string LegendTitle
        {
            get { return _title; }
            set
            {
                // Only a changed string records an undo step and raises the settings event;
                // assigning the same text does nothing.
                if (_title != value)
                {
                    GraphCommand command = StartChangeLegendSettings("LegendTitle");     // No Translation Needed

                    _title = value;

                    CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
                }
            }
        }

        /// <summary>
        /// Justification of the legend title.
        /// </summary>
        [Browsable(false)] public XJustification LegendTitleJustification
        {
            get { return _titleJustification; }
            set
            {
                if (_titleJustification != value)
                {
                    GraphCommand command = StartChangeLegendSettings("LegendTitleJustification");     // No Translation Needed

                    _titleJustification = value;
                    Visible = true;

                    // Justification only moves the title within the space already reserved, so no
                    // resize is requested, unlike the title text and visibility setters.
                    CompleteChangeLegendSettings(command, ObjectNeedsResizing.No);
                }
            }
        }

        /// <summary>
        /// Returns the current <see cref="LegendStyle"/>.
        /// </summary>
        [Browsable(false)] public LegendStyle LegendStyle
        {
            get { return _style; }
            set
            {
                if (_style == LegendStyle.Column ||
                    _style == LegendStyle.Row)
                {
                    if (_style != value)
                    {
                        GraphCommand command = StartChangeLegendSettings("LegendStyle");     // No Translation Needed

                        _style = value;

                        // Row and column layouts need different space, so a resize is requested.
                        CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
                    }
                }

                else
                {
                    // If the style is not a legend style, we should not be assigning to
                    // the legend's style?!?
                    Debug.Assert(false);
                }
            }
        }

        [Browsable(false)] public FontSettings Font
        {
            get { return _font; }
            set
            {
            }
        }

        [Browsable(false)] public Color LegendTextColor
        {
            get { return ContentDefinition.LegendTextColor; }
            set
            {
                // The previous colour goes to the undo command as its ComparisonValue, and the
                // command is created before anything is changed.
                GraphCommand command = StartChangeLegendSettings("LegendTextColorProperty", ContentDefinition.LegendTextColor);     // No Translation Needed

                // An explicit text colour overrides curve-colour matching, so matching is switched
                // off for the current content definition before the new colour is applied.
                ContentDefinition.MatchTextToCurveColor = false;
                CompleteChangeTextColor(value, command);
                // Keeps the ribbon gallery's current colour in line with the stored value.
                LegendTextColorPickerHandler.CurrentColor = value;
            }
        }

        [Browsable(false)] public List<Guid> AutomaticTextIds
        {
            get { return ContentDefinition.AutomaticTextIds; }
            set
            {
                // Null is rejected. A change is detected by reference, so a list edited in place
                // and assigned again records nothing; HandleCommandAutomaticTextIds therefore
                // always passes a fresh copy.
                CheckParameter.ForNull(value);

                if (!ReferenceEquals(ContentDefinition.AutomaticTextIds, value))
                {
                    GraphCommand command = StartChangeLegendSettings("LegendTextIds");     // No Translation Needed

                    ContentDefinition.AutomaticTextIds = value;

                    // Changing the id list changes the text of every entry, so the legend is
                    // repositioned before the settings event is raised.
                    ForceReposition();
                    CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
                }
            }
        }

        [Browsable(false)] public LegendEntryType LegendEntryType
        {
            get { return ContentDefinition.LegendEntryType; }
            set
            {
                // A parent is required because the curve overrides that are cleared below live in
                // Parent.CurvesSettings.
                CheckParameter.ForNull(Parent);

                if (ContentDefinition.LegendEntryType != value)
                {
                    GraphCommand command = StartChangeLegendSettings("LegendEntryType");     // No Translation Needed

                    ContentDefinition.LegendEntryType = value;
                    // Must follow the assignment above, since it reads LegendEntryType to decide
                    // whether the file name or zone name id has to be present.
                    FixAutomaticTextIdsForEntryType();

                    CurvesDisplaySettings curveSettings = Parent.CurvesSettings as CurvesDisplaySettings;
                    if (curveSettings != null)
                    {
                        //Here we need to clear the legend override collections because it can be migrating 
                        //from onePerFile to OneperCurve
                        //and we don't want to update. and vice versa
                        curveSettings.CurveOverrides.ClearExceptSpecial();
                    }
                    Visible = true;

                    ForceReposition();
                    CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
                }
            }
        }

        [Browsable(false)] public LegendImageContents LegendImageContents 
        {
            get { return _imageContents; }
            set
            {
                if (_imageContents != value)
                {
                    GraphCommand command = StartChangeLegendSettings("LegendImageContentsProperty");     // No Translation Needed

                    _imageContents = value;

                    // Image flags decide which parts each entry draws, so the layout is redone and
                    // a resize requested.
                    ForceReposition();
                    CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
                }
            }
        }

        /// <summary>
        /// This is only used for Property browser support and
        /// should not be called from within code.
        /// </summary>
        [LocalizedCategory("Legend_Category")]
        [PropertyOrder(27)] public LegendImageContentsProperty LegendImageContentsProperty 
        {
            // Both directions are plain enum casts, so LegendImageContentsProperty must keep the
            // same underlying values as LegendImageContents.
            get { return (LegendImageContentsProperty)_imageContents; }
            set
            {
                LegendImageContents = (LegendImageContents)value;
                // Unlike the plain LegendImageContents setter, the property browser path also
                // raises LegendChanged.
                OnLegendChanged();
            }
        }

        /// <summary>
        /// Flag indicating whether or not text is to match curve
        /// color when in one per curve mode - this only makes sense
        /// if LegendEntryType = EveryCurve.
        /// </summary>
        [Browsable(false)] public bool MatchTextToCurveColor
        {
            get { return ContentDefinition.MatchTextToCurveColor; }
            set
            {
                if (ContentDefinition.MatchTextToCurveColor != value)
                {
                    GraphCommand command = StartChangeLegendSettings("LegendMatchTextToCurveColor");     // No Translation Needed

                    ContentDefinition.MatchTextToCurveColor = value;
                    Visible = true;

                    LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
                    if (legendDisplay != null)
                    {
                        // Turning matching off repaints every entry with the stored constant text
                        // colour; turning it on lets the display recolour each entry from its own
                        // curve.
                        if (MatchTextToCurveColor == false)
                        {
                            legendDisplay.ReplaceTextColor(LegendTextColor);
                        }
                        else
                        {
                            legendDisplay.MatchTextToCurveColor();
                        }
                    }

                    // Only colours change, so no resize is requested.
                    CompleteChangeLegendSettings(command, ObjectNeedsResizing.No);
                }
            }
        }

        [Browsable(false)] public override bool ShowPropertiesIfHidden
        {
            get { return true; }
        }

        [Browsable(false)] public override string MenuName
        {
            // A separate ribbon tab is used while inline editing so text-selection commands are
            // offered.
            get { return IsInlineEditing ? "GraphTabLegendInlineEdit" : "GraphTabLegend"; }
        }

        public override PreferredDockingEdge PreferredDockingEdge
        {
            get { return PreferredDockingEdge.Sides; }
        }

        /// <summary>
        /// Built lazily and set back to null by OnResultsAddedOrRemoved; stays null while Parent is
        /// null. Holds the parent's available legend ids minus the four in LegendIdsAsCheckBoxes,
        /// each paired with a display name, and its order is the order that GraphLegendDisplayItem0
        /// to 9 map onto.
        /// </summary>
        [Browsable(false)] private List<LegendIdInformation> CachedAvailableLegendIds
        {
            get
            {
                if (_cachedAvailableLegendIds == null && Parent != null)
                {
                    CheckParameter.ForNull(Parent.ParentControl);
                    CheckParameter.ForNull(Parent.ParentControl.VariablesHandler);

                    List<Guid> availableLegendIds = Parent.GetAvailableLegendIds();

                    _cachedAvailableLegendIds = new List<LegendIdInformation>();
                    foreach (Guid availableLegendId in availableLegendIds)
                    {
                        // The four fixed ids already have their own menu items, so they are left
                        // out to avoid listing them twice among the numbered display items.
                        if (LegendIdsAsCheckBoxes.Contains(availableLegendId) == false)
                        {
                            string name;
                            ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(availableLegendId);
                            // A scalar tied to a variable is named by that variable's current name
                            // under the control's preferences.
                            if (scalarDefinition.VariableId != Guid.Empty)
                            {
                                IVariableDisplay variable = Parent.ParentControl.VariablesHandler.GetVariable(scalarDefinition.VariableId);
                                name = variable.GetCurrentName(Parent.ParentControl.Preferences);
                            }

                            else
                            {
                                // No variable is associated with this scalar - just return the scalar id since it's all we have
                                name = availableLegendId.ToString();
                            }

                            _cachedAvailableLegendIds.Add(new LegendIdInformation(availableLegendId, name));
                        }
                    }
                }

                return _cachedAvailableLegendIds;
            }
        }

        /// <summary>
        /// True while TweakFontCommands updates font menu items, so font-name and font-size
        /// commands arriving during that time are ignored rather than applied to the legend.
        /// </summary>
        private bool IsTweakingMenuItem { get; set; }

        #endregion

        #region LegendDefinition methods

        /// <summary>
        /// Passes the current content definition's ids, entry type and text colour, together with
        /// the legend-wide image flags, to the parent that builds the items; the font comes from
        /// the caller.
        /// </summary>
        public LegendItemCollection GetLegendItems(Font fontToUse)
        {
            CheckParameter.ForNull(Parent);

            LegendContentDefinition contentDefinition = ContentDefinition;

           return Parent.GetLegendItems(contentDefinition.AutomaticTextIds,
                                        contentDefinition.LegendEntryType,
                                        _imageContents,
                                        contentDefinition.LegendTextColor,
                                        fontToUse);
        }

        public void OnContentsChanged() 
        {
            CheckParameter.ForNull(Parent);
            Parent.OnLegendContentsChanged(true);
        }

        public override RectangleF PositionAfterResize(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient)
        {
            return Position(graphics, bounds, mainGraphDisplay, limitToClient, new GraphObjectsEnabled(), true);
        }

        public void OnSelectionChanged()
        {
            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
            if (legendDisplay != null)
            {
                legendDisplay.OnSelectionChanged();
            }
        }

        /// <summary>
        /// Allow saving of matchtext to curve color option.
        /// </summary>
        public void ClearMatchTextToCurveColor()
        {
            // Writes straight to the current content definition, with no undo command, display
            // update or settings event.
            ContentDefinition.MatchTextToCurveColor = false;
        }

        public override RectangleF PositionRelativeToGraph(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient)
        {
            return PositionRelativeToGraphCheckSize(graphics, bounds, mainGraphDisplay, limitToClient, new GraphObjectsEnabled());
        }

        public event EventHandler<LegendItemChangedEventArgs> LegendItemChanged;
        public event EventHandler<LegendChangedEventArgs> LegendChanged;

        public void OnLegendItemChanged(int itemIndex, bool colorChanged, string oldText, string newText)
        {
            // The delegate is copied to a local first so a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler<LegendItemChangedEventArgs> handlers = LegendItemChanged;
            if (handlers != null)
            {
                LegendItemChangedEventArgs e = new LegendItemChangedEventArgs
                {
                    ItemIndex = itemIndex,
                    ColorChanged = colorChanged,
                    OldText = oldText,
                    NewText = newText
                };
                handlers(this, e);
            }
        }

        public void OnLegendChanged()
        {
            // Same copy-then-invoke pattern as OnLegendItemChanged; the event arguments carry no
            // data.
            EventHandler<LegendChangedEventArgs> handlers = LegendChanged;
            if (handlers != null)
            {
                LegendChangedEventArgs e = new LegendChangedEventArgs();
                handlers(this, e);
            }
        }

        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
            // With no LegendDisplay attached the required size is empty; otherwise the display
            // measures its own entries.
            return (legendDisplay != null) ? legendDisplay.GetRequiredSize(graphics, whatToDraw) : SizeF.Empty;
        }

        public override GraphObjectPosition RememberPosition()
        {
            return new LegendPosition(this);
        }

        [Localizable(false)]
        public override string ToString()
        {
            return string.Concat("Legend : Style=", LegendStyle, ",Font=", _font, ",", ContentDefinition);     // No Translation Needed
        }

        #endregion

        #region Versioning (IVersionable support)

        public short ObjectTypeId
        {
            get { return 0x2218; }
        }

        /// <summary>
        /// Version history.
        /// 1) Original tonight 3.0 version.
        ///   FastWriteLegend put collection ids
        ///   Since it does not include entry, image and smart color options, set defaults when reading from file.
        /// 2) Version that includes entryType and image options. No smart color support option. Does not include variable name
        ///   Legend id enumeration. Read properties from file.
        /// 3) Adds variable name and smart color options to entry and image options.
        /// </summary>
        private const byte SerializationVersion = 6;

        /// <summary>
        /// Reads fields in the order FastWriteContent writes them and uses thisVersion to default
        /// the fields that older files lack. Each stage runs only while result stays true, so the
        /// first failed sub-read stops all later reads and false is returned. Loading stays true
        /// throughout and is cleared in finally even if a read throws.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, Object o)
        {
            bool result = true;
            try
            {
                List<Guid> legendIds = new List<Guid>();
                // Collects the single entry type, curve-colour matching and id list used by older
                // layouts; ReadContentDefinitions uses it to build content definitions the file
                // does not supply.
                LegendContentDefinition oldContentDefinition = new LegendContentDefinition();

                //we have to set this flag to let the legend know we are loading 
                //the legend and not to do its normal logic when the settings change  
                Loading = true;

                // Title fields are reset first because only files of version 6 and later carry
                // them.
                SetLegendTitleDefaults();
                LegendStyle = (LegendStyle)reader.ReadInt32();
                reader.ReadInt32(); //skip legend type enumeration. Uneeded

                // Font settings used for rendering legend text.
                if (!_font.FastRead(reader, log, o))
                {
                    result = false;
                }
                else
                {
                    // Legend text color (used to be for _legendFont; now implemented in LegendContentDefinition[]
                    TAColor tempColor = new TAColor();
                    // The colour is read only to advance past it; the value is dropped because
                    // text colour now lives in each content definition.
                    result = tempColor.FastRead(reader, log, o);
                }

                // version 1
                if (result)
                {
                    // The id count comes first, then 16 bytes per GUID, the layout produced by
                    // Guid.ToByteArray on the write side.
                    int legendIdCount = reader.ReadInt32();
                    legendIds = new List<Guid>(legendIdCount);
                    for (int i = 0; i < legendIdCount; i++)
                    {
                        Guid id = new Guid(reader.ReadBytes(16));
                        legendIds.Add(id);
                    }
                }

                // version 3
                if (result)
                {
                    if (thisVersion > 1)
                    {
                        // EntryType and image options restructured from v1.
                        oldContentDefinition.LegendEntryType = (LegendEntryType)reader.ReadInt32();
                        // Image flags are legend-wide, so they go straight into the field rather
                        // than into the old content definition.
                        _imageContents = (LegendImageContents)reader.ReadInt32();

                        //add the new variable name and unit options for old legends
                        if (thisVersion == 2)
                        {
                            // Version 2 files predate the units flag and the variable name id in
                            // this list, so both are added on load.
                            _imageContents |= LegendImageContents.Units;
                            if (!legendIds.Contains(ScalarIds.GraphLegendVariableName))
                                legendIds.Add(ScalarIds.GraphLegendVariableName);

                            //MatchTextToCurveColor option restructured from v1.
                            oldContentDefinition.MatchTextToCurveColor = false;
                        }
                        // Just read the value
                        else
                        {
                            // Files of version 3 and later carry the matching flag directly after
                            // the image flags.
                            oldContentDefinition.MatchTextToCurveColor = reader.ReadBoolean();
                        }
                    }
                    else
                    {
                        // Version 1 files have neither entry type nor image flags, so every-curve
                        // entries with all image parts are assumed.
                        oldContentDefinition.LegendEntryType = LegendEntryType.EveryCurve;
                        _imageContents = LegendImageContents.All;
                        oldContentDefinition.MatchTextToCurveColor = false;
                    }

                    // Removes duplicates from legendIds.
                    oldContentDefinition.AutomaticTextIds = LegendContentDefinition.RemoveDuplicateLegendIds(legendIds);
                }

                // Curve overrides are in the stream only when the load information asks for
                // default settings only, mirroring FastWriteContent, which writes them only for
                // GraphPartsToStore.DefaultSettingsOnly.
                bool storeDefaultSettingsOnly = false;
                // version 4 - manual settings stored in a differnt location only written when preset file is output.
                // written in place of the LegendDef values for manual settings.
                // In this case the curve settings and the legend defintion are written in different cached object
                // caches. When writing the graph.gra file (versioning if part of a gra file) it saves a null value 
                // for this cache entry and gets the curve settings defintion from the LegendDisplaySettings.
                // When writing a pre-set where the GraphPartsToStore.DefaultSettingsOnly flag is set this has custom
                // write and read routines that are versioned seperately from the main gra file.
                if (o != null)
                {
                    // Any other kind of state object leaves storeDefaultSettingsOnly false, so no
                    // override block is expected.
                    GraphPresentationLoadInformation loadInfo = o as GraphPresentationLoadInformation;
                    if (loadInfo != null)
                    {
                        storeDefaultSettingsOnly = loadInfo.PartsToLoad == GraphPartsToStore.DefaultSettingsOnly;
                    }
                }

                // Restores the CurveOverrides settings.
                if (result && storeDefaultSettingsOnly)
                {
                    // A boolean marker tells whether curve settings existed when writing; when it
                    // is false nothing else was written for the overrides.
                    bool notNull = reader.ReadBoolean();
                    if (notNull)
                    {
                        CheckParameter.ForNull(Parent);
                        CurvesDisplaySettings curveSettings = Parent.CurvesSettings as CurvesDisplaySettings;
                        if (curveSettings != null)
                        {
                            result = curveSettings.CurveOverrides.FastRead(reader, log, o);
                        }
                    }
                }

                // Version 2 only - properties read in base.FastRead                
                if (result)
                {
                    // Base-class fields come next, at the same point where FastWriteContent calls
                    // base.FastWrite.
                    result = base.FastRead(reader, log, o);
                }

                // version 4;
                if (result)
                {
                    // From version 4 the definitions are read from the file; earlier versions get
                    // them built from oldContentDefinition.
                    result = ReadContentDefinitions(reader, log, thisVersion, o, oldContentDefinition);
                }

                // Show legend title
                if (result)
                {
                    if (thisVersion > 4)
                    {
                        // Files of version 5 and later hold one boolean that is read and ignored,
                        // matching the placeholder true written by FastWriteContent.
                        reader.ReadBoolean(); //skip first-move, not used
                    }

                    if (thisVersion > 5)
                    {
                        // Title visibility, text and justification were added in version 6, in
                        // this order.
                        _showTitle = reader.ReadBoolean();

                        _title = reader.ReadString();

                        _titleJustification = (XJustification)reader.ReadInt32();
                    }
                    
                    //after a first move, this at least partially in the legend...
                    LimitWithinPlotArea = (HasMoved == false) ? DefaultLimitWithinPlotArea : MovedLegendLimitWithinPlotArea;
                }
            }
            finally
            {
                // Cleared in finally so that a throwing read does not leave Loading set, which
                // would stop OnVisibilityChanged from dropping selection and inline editing when
                // the legend is hidden.
                Loading = false;
            }

            return result;
        }

        /// <summary>
        /// Read the list of content definitions.
        /// </summary> 
        private bool ReadContentDefinitions(BinaryReader reader, IFastSerializationLog log, byte thisVersion, Object o, LegendContentDefinition oldContentDefinition)
        {
            // From version 4 the file holds a count followed by that many definitions; older files
            // get sixteen copies built from oldContentDefinition. Padding runs after the read loop
            // even when a sub-read fails, so the list always ends with at least sixteen entries
            // for ContentDefinition to index. For example, a file holding 14 definitions gets
            // entries 14 and 15 built from oldContentDefinition.
            bool result = true;
            //backward compatibility - loads defaults for older versions.
            if (thisVersion > 3)
            {
                int contents = reader.ReadInt32();
                _contentDefinitions = new List<LegendContentDefinition>();
                for (int i = 0; i < contents; i++)
                {
                    LegendContentDefinition contentDefinition = new LegendContentDefinition();
                    if (!contentDefinition.FastRead(reader, log, o))
                    {
                        result = false;
                        break;
                    }
                    _contentDefinitions.Add(contentDefinition);
                }

                // This will never happen for packaged files saved after this version.
                // It presents the case where a new primary content type was added to the software.
                while (_contentDefinitions.Count < 16)
                {
                    // Each padding entry is constructed from oldContentDefinition, so it takes the
                    // entry type, matching flag and ids read from the older part of the stream.
                    _contentDefinitions.Add(new LegendContentDefinition(oldContentDefinition));
                }
            }

            else if (thisVersion < 4)
            {
                //completely overrwite it with all the legnedcontent defintions. None are unique, 
                //so we can just take the primaryunused one.
                _contentDefinitions = new List<LegendContentDefinition>();
                // Sixteen matches the number of definitions created by
                // InitializeContentDefinitions.
                for (int i = 0; i < 16; i++)
                {
                    _contentDefinitions.Add(new LegendContentDefinition(oldContentDefinition));
                }
            }

            return result;
        }

        /// <summary>
        /// Write the LegendDefinition
        /// </summary> 
        private void FastWriteContent(BinaryWriter writer, Object o)
        {
            // A non-null state object must be a boxed GraphPartsToStore, or the unboxing cast
            // throws; only DefaultSettingsOnly adds the curve overrides block.
            GraphPartsToStore partsToStore = GraphPartsToStore.All;

            if (o != null)
            {
                partsToStore = (GraphPartsToStore)o;
            }

            writer.Write((int)LegendStyle);
            writer.Write(1);        //this legend type enumeration is obselete but we need it for previous sw/files.
            // Font settings used for rendering legend text.
            _font.FastWrite(writer, o);

            // Legend text color. Unsed, but saved for file backwards compatibility.
            TAColor tempColor = new TAColor(LegendTextColor);
            tempColor.FastWrite(writer, o);

            // version 1 - legendIds saved as GUID bytes.
            List<Guid> collection = AutomaticTextIds;
            // Count first, then 16 bytes per id, the layout FastReadContent reads back.
            writer.Write(collection.Count);
            foreach (Guid id in collection)
            {
                byte[] bytes = id.ToByteArray();
                writer.Write(bytes);
            }

            // version 3
            writer.Write((int)LegendEntryType);
            // Entry type and matching are taken from the current content definition only; on read
            // they just seed oldContentDefinition for files without stored definitions, while the
            // image flags set the legend-wide field.
            writer.Write((int)_imageContents);

            // version 1. Unsed, but saved for file backwards compatibility.
            writer.Write(MatchTextToCurveColor);

            // Must match the DefaultSettingsOnly test in FastReadContent, or the reader misreads
            // every byte that follows.
            if (partsToStore == GraphPartsToStore.DefaultSettingsOnly)
            {
                CheckParameter.ForNull(Parent);

                CurvesDisplaySettings curveSettings = Parent.CurvesSettings as CurvesDisplaySettings;

                // version 4
                if (curveSettings != null)
                {
                    // The marker tells the reader whether an overrides block follows.
                    writer.Write(true);
                    curveSettings.CurveOverrides.FastWrite(writer, o);
                }
                else
                {
                    writer.Write(false);
                }

            }

            // Version 2 only - properties written in super class FastWrite
            base.FastWrite(writer, o);

            // version 4
            writer.Write(_contentDefinitions.Count);

            // Every content definition is written, not only the current one, so each curve content
            // type keeps its own settings.
            foreach (LegendContentDefinition contentDefinition in _contentDefinitions)
            {
                contentDefinition.FastWrite(writer, o);
            }

            // Show legend title
            writer.Write(true);         // reserve space - no longer used. could be overwritten with HasMoved, but this is safer.
            // Title fields come last; FastReadContent reads them only for version 6 and later.
            writer.Write(_showTitle);
            // A null title is written as an empty string because BinaryWriter.Write does not
            // accept a null string.
            writer.Write(!string.IsNullOrEmpty(_title) ? _title : string.Empty);
            writer.Write((int)_titleJustification);
        }

        [Browsable(false)] public byte Version
        {
            get { return SerializationVersion; }
        }

        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper receives the type id and the current version; PreRead reports the version
            // actually found in the stream.
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte thisVersion;
            int versionStartPosition;
            bool result = readHelper.PreRead(out thisVersion, out versionStartPosition);
            if (result)
            {
                result = FastReadContent(reader, log, thisVersion, o);
                // PostRead runs whenever PreRead succeeded, whatever the content read returned.
                readHelper.PostRead();
            }
            return result;
        }

        public override void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);

            // PreWrite and PostWrite bracket exactly the bytes written by FastWriteContent.
            writeHelper.PreWrite();
            FastWriteContent(writer, o);
            writeHelper.PostWrite();
        }

        #endregion

        #region Overrides

        protected override void OnVisibilityChanged()
        {
           base.OnVisibilityChanged();

            // Hiding the legend drops selection and inline editing, except while Loading is set
            // during FastReadContent.
            if (Visible == false && Loading == false)
            {
                IsSelected = false;
                IsInlineEditing = false;
            }
        }

        /// <summary>
        /// Returns null when there is no parent or the parent is not collecting undo commands;
        /// callers pass the result straight to CompleteChangeLegendSettings, which accepts null.
        /// The property name is looked up in the undo string pool for the command label. The
        /// selection type is Selected when the legend is selected at the time of the change,
        /// otherwise LastSelected.
        /// </summary>
        private GraphCommand StartChangeLegendSettings([Localizable(false)] string propertyName, object comparisonValue = null)
        {
            GraphCommand command = null;
            if (Parent != null)
            {
                if (Parent.AddCommandToUndo)
                {
                    command = new GraphCommandAutoStore(this, GraphAction.LegendSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName))
                    {
                        ComparisonValue = comparisonValue,
                        UndoSelectionType = IsSelected ? CommandSelectionType.Selected : CommandSelectionType.LastSelected
                    };
                }
            }

            return command;
        }

        /// <summary>
        /// Must be called after the fields are updated, because the memento stored here captures
        /// the state after the change. The settings event is raised in every case, with or without
        /// an undo command.
        /// </summary>
        private void CompleteChangeLegendSettings(GraphCommand command, ObjectNeedsResizing needsResizing, ObjectVisibilityChanged visibilityChanged = ObjectVisibilityChanged.No)
        {
            if (command != null)
            {
                command.StoreMementoNew(this, GraphPartsToStore.DefaultSettingsOnly);
            }

            OnSettingsChanged(new ObjectSettingsEventArgs(needsResizing, visibilityChanged, command));
        }

        private void CompleteChangeTextColor(Color value, GraphCommand command)
        {
            // The colour is stored before the display repaints its entries so the two agree; no
            // resize follows because colour does not affect size.
            ContentDefinition.LegendTextColor = value;

            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
            if (legendDisplay != null)
            {
                legendDisplay.ReplaceTextColor(value);
            }

            CompleteChangeLegendSettings(command, ObjectNeedsResizing.No);
        }

        public override void LoadMemento(Stream stream)
        {
            // DefaultSettingsOnly is the mode CompleteChangeLegendSettings stores mementos with,
            // so the curve overrides block is read back as well.
            GraphCommand.LoadMemento(stream, this, new GraphPresentationLoadInformation
            {
                PartsToLoad = GraphPartsToStore.DefaultSettingsOnly
            });

            // The display location is reset and cached layout cleared so the restored settings are
            // laid out afresh.
            DisplayObject.ResetLocation();
            ClearCache();
            ForceReposition();
        }

        public override string ObjectName
        {
            get { return CalroVex.CommonComponents.Graph.Properties.Resources.Legend_Name; }
        }

        public override void ResetToDefaults()
        {
            // Order matters: the before-reset notification sees the old settings, base defaults
            // are applied, legend defaults then overwrite border style, transparency and
            // placement, and the after-reset notification sees the result.
            GraphObjectResetEventArgs resetEventArgs = new GraphObjectResetEventArgs(this);
            // The legend uses GraphAction.LegendSettingsChanged which does not have an undo command.
            OnBeforeResetToDefaults(resetEventArgs, GraphAction.LegendSettingsChanged, "Legend_Reset");     // No Translation Needed

            base.ResetToDefaults();
            SetLegendDefaults();
            LimitWithinPlotArea = DefaultLimitWithinPlotArea;
            OnAfterResetToDefaults(resetEventArgs);
        }

        /// <summary>
        /// Initializes an instance of this class with default
        /// values.
        /// </summary>
        private void SetLegendDefaults()
        {
            // Defaults are column style, a 12-point font, no border, Transparency 0, top-right
            // placement and every image part except units.
            _style = LegendStyle.Column;

            _font = FontSettings.GetDefaultFontSettings(12f);

            BorderStyle = BorderStyle.None;
            Transparency = 0;
            LimitWithinPlotArea = DefaultLimitWithinPlotArea;
            
            XPosition = XDisplayPosition.Right;
            YPosition = YDisplayPosition.Top;

            _imageContents = CalroVex.CommonComponents.Graph.Legend.LegendImageContents.AllExcludingUnits;

            SetLegendTitleDefaults();
            // Rebuilds all sixteen content definitions, discarding any per-content-type changes.
            InitializeContentDefinitions();
        }

        /// <summary>
        /// Set the defaults that are set on the legend when reset to default
        /// </summary>
        private void SetLegendTitleDefaults()
        {
            // Title defaults are hidden, the localized default text, and centred.
            _showTitle = false;

            _title = Resources.DefaultLegendTitle;

            _titleJustification = XJustification.Center;
        }

         /// <summary>
        /// Initializes a content definition for each primary content type.
        /// </summary>
        private void InitializeContentDefinitions()
        {
            // Exactly sixteen entries are added. ContentDefinition indexes this list by the
            // integer value of the parent's CurveContentType, so the order here must follow that
            // enum, and adding an entry means changing the sixteen used in ReadContentDefinitions
            // too.
            _contentDefinitions = new List<LegendContentDefinition>();

            //Primary Content Types
            //EveryCurve - Multiple Files and MultipleZones
           _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendFileName, ScalarIds.GraphLegendZoneName, ScalarIds.GraphLegendVariableName},
                LegendEntryType.EveryCurve)); 
            //EveryCurve - Multiple Files and MultipleZones
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendFileName, ScalarIds.GraphLegendZoneName}, 
                LegendEntryType.EveryCurve));
            //OnePerFile - Multiple Files and Single Zone
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, false, 
                new List<Guid>(){ScalarIds.GraphLegendFileName}, 
                LegendEntryType.OnePerFile));  
            //OnePerFile - Multiple Files and Single Zone
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, false, 
                new List<Guid>(){ScalarIds.GraphLegendFileName}, 
                LegendEntryType.OnePerFile));  
            //OnePerZone - Single Files and Multiple Zones
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, false, 
                new List<Guid>(){ScalarIds.GraphLegendZoneName}, 
                LegendEntryType.OnePerZone));    
            //OnePerZone - Single Files and Multiple Zones
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, false, 
                new List<Guid>(){ScalarIds.GraphLegendZoneName}, 
                LegendEntryType.OnePerZone));    
                
            //Combine First EveryCurve with all Single Primary Modes
            //EveryCurve - Multiple Files and MultipleZones
           _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendVariableName},
                LegendEntryType.EveryCurve)); 
            //EveryCurve - Multiple Files and MultipleZones
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendVariableName},
                LegendEntryType.EveryCurve));
            //OnePerFile - Multiple Files and Single Zone
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendFileName}, 
                LegendEntryType.OnePerFile));  
            //OnePerFile - Multiple Files and Single Zone
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendFileName}, 
                LegendEntryType.OnePerFile));  
            //OnePerFile - Multiple Files and Single Zone
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendFileName}, 
                LegendEntryType.OnePerFile));  
            //OnePerFile - Multiple Files and Single Zone
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendFileName}, 
                LegendEntryType.OnePerFile));  
            //OnePerZone - Single Files and Multiple Zones
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendZoneName}, 
                LegendEntryType.OnePerZone));    
            //OnePerZone - Single Files and Multiple Zones
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendZoneName}, 
                LegendEntryType.OnePerZone));    
            //EveryCurve - Multiple Files and MultipleZones
           _contentDefinitions.Add(new LegendContentDefinition(Color.Black, true, 
                new List<Guid>(){ScalarIds.GraphLegendVariableName},
                LegendEntryType.EveryCurve));     
            //OnePerFile - Multiple Files and Single Zone
             _contentDefinitions.Add(new LegendContentDefinition(Color.Black, false, 
                new List<Guid>(){ScalarIds.GraphLegendFileName}, 
                LegendEntryType.OnePerFile));                  
        }

        #region Event Handling Methods

        protected override void CompleteResetToDefaults()
        {
            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
            if (legendDisplay != null)
            {
                // The display refreshes from the reset settings before the base class finishes the
                // reset.
                legendDisplay.OnDisplaySettingsChanged();
            }

            base.CompleteResetToDefaults();
        }

        protected override void OnFirstMove()
        {
            // Once the legend has moved it is no longer held within the plot area; FastReadContent
            // restores this choice from HasMoved.
            LimitWithinPlotArea = MovedLegendLimitWithinPlotArea;
        }

        #endregion

        #region IGraphObjectUI Support Methods

        /// <summary>
        /// Sets Enabled, Checked, Visible and text on ribbon items for the legend's current state;
        /// anything left unhandled falls back to the base class. Most legend-specific items are
        /// enabled only while Displayed.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            bool handled = false;

            ColorPickerGalleryHandler legendTextColorPickerHandler;

            switch (mi.MenuCmd)
            {
                case "FontFamily":
                case "FontSize":
                case "FontLarger":
                case "FontSmaller":
                case "FontBold":
                case "FontItalic":
                case "FontUnderline":
                case "FontFamilyItems":
                case "FontFamilyItem":

                case "Subscript":
                case "Superscript":
                    // Font items, subscript and superscript included, are handled only while the
                    // legend is selected; otherwise TweakFontCommands returns false and the base
                    // class takes over.
                    handled = TweakFontCommands(mi);
                    break;

                case "GraphLegendTextColorPicker":
                    // The legend-wide colour picker is disabled during inline editing, when colour
                    // applies to the selected text instead.
                    mi.Enabled = IsInlineEditing == false;
                    mi.Visible = true;
                    handled = true;
                    break;

                case "GraphLegendTextColorPickerGallery":
                case "GraphLegendTextColorPickerItem":
                    LegendTextColorPickerHandler.TweakMenuItem(mi, IsInlineEditing == false && Displayed);
                    handled = true;
                    break;

                case "TextColorPickerMenu":
                case "TextColorPicker":
                    // A new handler is made for the generic text colour picker each time, and it
                    // is always enabled.
                    legendTextColorPickerHandler = new ColorPickerGalleryHandler("TextColorPickerMenu", "TextColorPicker");
                    legendTextColorPickerHandler.TweakMenuItem(mi, true);
                    handled = true;
                    break;

                case "TextColor":
                case "BackgroundColorPicker":
                case "BackgroundColor":
                    handled = TweakColorCommands(mi);
                    break;

                case "GraphObjectHide":
                    // Hide stays enabled in every state.
                    mi.Enabled = true;
                    handled = true;
                    break;

                case "GraphLegendFileName":
                    TweakAutomaticTextIdsMenuItem(mi, ScalarIds.GraphLegendFileName);
                    handled = true;
                    break;

                case "GraphLegendStepName":
                    TweakAutomaticTextIdsMenuItem(mi, ScalarIds.GraphLegendZoneName);
                    handled = true;
                    break;

                case "GraphLegendVariable":
                    //only enable the menu if there is an enabled variable. 
                    if (LegendEntryType == LegendEntryType.EveryCurve)
                        TweakAutomaticTextIdsMenuItem(mi, ScalarIds.GraphLegendVariableName);

                    //There is always a single variable and a we don't want to present the variable name,
                    //just the values, so disable that menu option
                    else
                    {
                        mi.Enabled = false;
                        mi.Checked = false;
                    }
                    handled = true;
                    break;

                case "GraphLegendUnits":
                    TweakLegendUnits(mi);        //only enable the menu if there is an enabled variable and if this legend id is displayed
                    handled = true;
                    break;

                case "GraphLegendSampleName":
                    TweakAutomaticTextIdsMenuItem(mi, ScalarIds.GraphLegendSampleName);
                    handled = true;
                    break;

                case "GraphLegendEveryCurve":
                    TweakEntryTypeMenuItem(mi, LegendEntryType.EveryCurve);
                    handled = true;
                    break;

                case "GraphLegendOnePerFile":
                    TweakEntryTypeMenuItem(mi, LegendEntryType.OnePerFile);
                    handled = true;
                    break;

                case "GraphLegendOnePerStep":
                    TweakEntryTypeMenuItem(mi, LegendEntryType.OnePerZone);
                    handled = true;
                    break;

                case "GraphLegendDisplayItems":
                    TweakAdditionalOptionMenuItems(mi);
                    handled = true;
                    break;

                // The ten numbered slots map by their last digit onto CachedAvailableLegendIds; a
                // slot without a matching entry is hidden.
                case "GraphLegendDisplayItem0":
                case "GraphLegendDisplayItem1":
                case "GraphLegendDisplayItem2":
                case "GraphLegendDisplayItem3":
                case "GraphLegendDisplayItem4":
                case "GraphLegendDisplayItem5":
                case "GraphLegendDisplayItem6":
                case "GraphLegendDisplayItem7":
                case "GraphLegendDisplayItem8":
                case "GraphLegendDisplayItem9":
                    TweakAdditionalOptionMenuItem(mi);
                    handled = true;
                    break;

                case "GraphLegendUseCurveColor":
                    mi.Enabled = Displayed;
                    // Checked reflects the current content definition's matching flag.
                    mi.Checked = MatchTextToCurveColor;

                    //only show for one per curve legends
                    mi.Visible = GetDoShowUseCurveColor();
                    handled = true;
                    break;

                case "GraphLegendUseCurveColorMenu":
                    mi.Enabled = true;
                    mi.Visible = GetDoShowUseCurveColor();
                    handled = true;
                    break;

                case "GraphLegendEntryType":
                case "GraphLegendTextColor":
                    mi.Enabled = Displayed;
                    break;

                case "GraphEndEditAnnotation":
                    mi.Enabled = IsInlineEditing;
                    handled = true;
                    break;

                case "GraphLegendShowTitle":
                    mi.Checked = LegendShowTitle;
                    mi.Enabled = Displayed;
                    handled = true;
                    break;

                case "GraphLegendTitleJustifyLeft":
                    TweakTitleJustification(mi, XJustification.Left);
                    handled = true;
                    break;

                case "GraphLegendTitleJustifyCenter":
                    TweakTitleJustification(mi, XJustification.Center);
                    handled = true;
                    break;

                case "GraphLegendTitleJustifyRight":
                    TweakTitleJustification(mi, XJustification.Right);
                    handled = true;
                    break;
            }

            if (handled == false)
            {
                handled = base.TweakMenuItem(mi, selection);
            }

            return handled;
        }

        /// <summary>
        /// Every-curve legends always offer the option. Otherwise it depends on the curve styling:
        /// with automatic styling the zone selection (one per zone) or file selection (one per
        /// file) must be Color, and with manual styling the Color bit must be set in
        /// ManualUsingStyles. For example, a one-per-zone legend with AutoGenerateStyle true and
        /// AutomaticZoneSelection equal to Color shows it. False when the curve settings are not
        /// CurvesDisplaySettings.
        /// </summary>
        private bool GetDoShowUseCurveColor()
        {
            if (LegendEntryType == LegendEntryType.EveryCurve)
                return true;

            CurvesDisplaySettings curveSettings = Parent.CurvesSettings as CurvesDisplaySettings;
            if (curveSettings != null)
            {
                if (curveSettings.AutoGenerateStyle)
                {
                    return LegendEntryType == LegendEntryType.OnePerZone ?
                        curveSettings.AutomaticZoneSelection == CurveStyleSettings.Color :
                        curveSettings.AutomaticFileSelection == CurveStyleSettings.Color;
                }
                return (curveSettings.ManualUsingStyles & CurveStyleSettings.Color) != 0;
            }

            return false;
        }

        /// <summary>
        /// Checked marks the current justification; the items are enabled only while the title is
        /// shown and the legend is displayed.
        /// </summary>
        private void TweakTitleJustification(MenuItemWrapper mi, XJustification whatToTest)
        {
            mi.Checked = LegendTitleJustification == whatToTest;
            mi.Enabled = LegendShowTitle && Displayed;
        }

        /// <summary>
        /// Units can be toggled only in every-curve legends that include the variable name id;
        /// otherwise the item is disabled and unchecked whatever the Units flag holds.
        /// </summary>
        private void TweakLegendUnits(MenuItemWrapper mi)
        {
            if (LegendEntryType == LegendEntryType.EveryCurve)
            {
                if (AutomaticTextIds.Contains(ScalarIds.GraphLegendVariableName))
                {
                    // The ScalarIds.GraphLegendVariableName must occur on the line so flip this enable state.
                    mi.Enabled = Displayed;
                    mi.Checked = (_imageContents & LegendImageContents.Units) != 0;
                }
                else
                {
                    mi.Enabled = false;
                    mi.Checked = false;
                }
            }
            else
            {
                mi.Enabled = false;
                mi.Checked = false;
            }
        }

        /// <summary>
        /// Handles font items only while the legend is selected. During inline editing they go to
        /// InlineEditSupport for the text selection; otherwise they describe the whole legend font
        /// and get a tooltip title naming all entries. IsTweakingMenuItem is saved and restored in
        /// finally, so a nested call keeps the outer value.
        /// </summary>
        private bool TweakFontCommands(MenuItemWrapper mi)
        {
            bool handled = false;

            if (IsSelected)
            {
                bool priorTweakingMenuItem = IsTweakingMenuItem;
                try
                {
                    IsTweakingMenuItem = true;
                    if (IsInlineEditing)
                    {
                        handled = InlineEditSupport.TweakMenuItem(mi, this, Resources.LegendDefinition_TweakFontCommands__Legend_Text_Selection_);
                    }
                    else
                    {
                        string toolTipTitle = InlineEditSupport.GetToolTipTitle(mi, Resources.LegendDefinition_TweakFontCommands__Legend_all_entries_);

                        switch (mi.MenuCmd)
                        {
                            case "FontFamily":
                                TweakFontName(mi);
                                mi.Enabled = true;
                                handled = true;
                                break;
                            case "FontSize":
                                TweakFontSize(mi);
                                mi.Enabled = true;
                                handled = true;
                                break;
                            case "FontLarger":
                            case "FontSmaller":
                                mi.Enabled = true;
                                handled = true;
                                break;
                            case "FontBold":
                                TweakFontStyle(mi, FontStyle.Bold, toolTipTitle);
                                handled = true;
                                break;
                            case "FontItalic":
                                TweakFontStyle(mi, FontStyle.Italic, toolTipTitle);
                                handled = true;
                                break;
                            case "FontUnderline":
                                TweakFontStyle(mi, FontStyle.Underline, toolTipTitle);
                                handled = true;
                                break;
                            case "FontFamilyItems":
                                // The font family list needs the parent control; without a parent
                                // the item is reported handled but left as it was.
                                if (Parent != null)
                                {
                                    FontHandler.TweakFontFamilyItems(mi, (Control)(Parent != null ? Parent.ParentControl : null));
                                    mi.Enabled = true;
                                }

                                handled = true;
                                break;
                            case "FontFamilyItem":
                                mi.Enabled = true;
                                handled = true;
                                break;
                        }

                        if (handled)
                        {
                            mi.FeatureName = toolTipTitle;
                        }
                    }
                }
                finally
                {
                    IsTweakingMenuItem = priorTweakingMenuItem;
                }
            }

            return handled;
        }

        private void TweakFontName(MenuItemWrapper mi)
        {
            bool fontNamesSame = true;

            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
            if (legendDisplay != null)
            {
                // The display reports whether all entries share one font name; without a display
                // all names count as the same.
                fontNamesSame = legendDisplay.GetAllFontsSameName();
            }

            FontHandler.TweakFontName(mi,
                _font.FontName,
                (Control)(Parent != null ? Parent.ParentControl : null),
                fontNamesSame);
        }

        private void TweakFontSize(MenuItemWrapper mi)
        {
            bool fontSizesSame = true;

            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
            if (legendDisplay != null)
            {
                // Same as for the font name, but for sizes.
                fontSizesSame = legendDisplay.GetAllFontsSameSize();
            }

            FontHandler.TweakFontSize(mi, this, fontSizesSame);
        }

        private void TweakFontStyle(MenuItemWrapper mi, FontStyle fontStyle, string toolTipTitle)
        {
            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;

            // If we don't have a legend display handler, then below is bogus and runtime bad things will happen.
            if (legendDisplay != null)
            {
                FontHandler.TweakFontStyle(mi, Font, fontStyle, toolTipTitle, legendDisplay.GetAllFontsSameStyle(fontStyle));
            }
        }

        private bool TweakColorCommands(MenuItemWrapper mi)
        {
            bool handled = false;

            if (IsSelected && Parent != null)
            {
                if (IsInlineEditing)
                {
                    handled = InlineEditSupport.TweakMenuItem(mi, this, ItemTextSelection);
                }
                else
                {
                    // Outside inline editing the plain text colour item is disabled, because the
                    // legend-wide colour is set through GraphLegendTextColorPicker; the background
                    // items fall through unhandled.
                    switch (mi.MenuCmd)
                    {
                        case "TextColor":
                            mi.Enabled = false;
                            handled = true;
                            break;
                    }
                }
            }

            return handled;
        }

        private void TweakAdditionalOptionMenuItems(MenuItemWrapper mi)
        {
            List<LegendIdInformation> additionalIds = CachedAvailableLegendIds;

            // The parent display-items menu is shown only when there are extra ids to offer.
            bool haveAdditional = additionalIds != null && additionalIds.Count > 0;

            // Only enable if we have other options defined.
            mi.Enabled = haveAdditional && Displayed;
            mi.Visible = haveAdditional;
        }

        /// <summary>
        /// Each numbered item takes its text and checked state from the matching
        /// CachedAvailableLegendIds entry; an item with no entry is hidden and disabled.
        /// </summary>
        private void TweakAdditionalOptionMenuItem(MenuItemWrapper mi)
        {
            bool haveValidDescription = false;

            if (mi.MenuCmd.Length > 0)
            {
                int entryNumber = GetEntryNumberFromCommand(mi.MenuCmd);

                if (!(entryNumber < 0))
                {
                    List<LegendIdInformation> additionalIds = CachedAvailableLegendIds;
                    if (additionalIds != null && entryNumber < additionalIds.Count)
                    {
                        mi.Text = additionalIds[entryNumber].Description;
                        mi.Checked = AutomaticTextIds.Contains(additionalIds[entryNumber].Id);
                        haveValidDescription = true;
                    }
                }
            }

            mi.Visible = haveValidDescription;
            mi.Enabled = haveValidDescription && Displayed;
        }

        /// <summary>
        /// Parses only the final character, so numbered commands are limited to 0 to 9.
        /// GraphLegendDisplayItem7 gives 7, while an empty name or one ending in a non-digit gives
        /// -1.
        /// </summary>
        private int GetEntryNumberFromCommand(string commandName)
        {
            int entryNumber = -1;

            if (commandName.Length > 0)
            {
                // This string better be! the last character of the of the command
                string entryNumberString = commandName.Substring(commandName.Length - 1);

                // Convert string to integer
                if (!int.TryParse(entryNumberString, NumberStyles.Integer, CultureInfo.InvariantCulture, out entryNumber))
                {
                    entryNumber = -1;
                }
            }

            return entryNumber;
        }

        private void TweakAutomaticTextIdsMenuItem(MenuItemWrapper mi, Guid scalarId)
        {
            mi.Enabled = Displayed;
            mi.Checked = AutomaticTextIds.Contains(scalarId);
        }

        private void TweakEntryTypeMenuItem(MenuItemWrapper mi, LegendEntryType typeToTest)
        {
            mi.Enabled = Displayed;
            mi.Checked = LegendEntryType == typeToTest;
        }

        #endregion

        #region Command Handling Methods

        public override bool IsCommandSupported(string command, IGraphSelectionCollection selection)
        {
            bool handled = InlineEditSupport.IsCommandSupported(command);

            if (handled == false)
            {
                // Not handled by super class as it does not not check hide.
                handled = command == "GraphObjectHide" || base.IsCommandSupported(command, selection);
            }

            return handled;
        }

        /// <summary>
        /// Applies a ribbon command to the legend. Most toggles go through the property setters so
        /// undo and settings events are produced, and OnLegendChanged then notifies listeners.
        /// Unrecognised commands go to the base class.
        /// </summary>
        public override bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            bool handled = false;

            string menuCommand = mi.MenuCmd;
            switch (menuCommand)
            {
                case "GraphObjectHide":
                    Visible = false;
                    handled = true;
                    break;

                case "FontFamilyItem":
                case "FontFamily":
                    // Ignored while TweakFontCommands is updating the font items, but still
                    // reported as handled.
                    if (IsTweakingMenuItem == false)
                    {
                        FontHandler.ChangeFontName(mi, this, true);
                    }

                    handled = true;
                    break;

                case "FontLarger":
                    handled = IncreaseFontSize();
                    break;

                case "FontSmaller":
                    handled = DecreaseFontSize();
                    break;

                case "AlignLeft":
                case "AlignCenter":
                case "AlignRight":
                    handled = true;
                    break;

                case "FontBold":
                    handled = ToggleFontStyle(mi, FontStyle.Bold, selection);
                    break;

                case "FontItalic":
                    handled = ToggleFontStyle(mi, FontStyle.Italic, selection);
                    break;

                case "FontUnderline":
                    handled = ToggleFontStyle(mi, FontStyle.Underline, selection);
                    break;

                case "Superscript":
                case "Subscript":
                    // Subscript and superscript act only inside inline editing; otherwise the
                    // command reports unhandled and does not reach the base class.
                    if (IsInlineEditing)
                    {
                        LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
                        if (legendDisplay != null)
                        {
                            BeforeInlineEditFontChanged();

                            handled = legendDisplay.HandleInlineEditingCommand(mi, selection);
                            if (handled)
                            {
                                OnInlineEditFontChanged();
                            }
                        }
                    }

                    break;
                case "GraphLegendFileName":
                    HandleCommandAutomaticTextIds(ScalarIds.GraphLegendFileName);
                    handled = true;
                    break;

                case "GraphLegendStepName":
                    HandleCommandAutomaticTextIds(ScalarIds.GraphLegendZoneName);
                    handled = true;
                    break;

                case "GraphLegendVariable":
                    //this one is being turned on, therefore we want the Anon Id to be deleted.
                    HandleCommandAutomaticTextIds(ScalarIds.GraphLegendVariableName);
                    handled = true;
                    break;

                case "GraphLegendUnits":
                    HandleCommandDisplayUnits();
                    handled = true;
                    break;

                case "GraphLegendSampleName":
                    HandleCommandAutomaticTextIds(ScalarIds.GraphLegendSampleName);
                    handled = true;
                    break;

                case "GraphLegendEveryCurve":
                    ChangeLegendEntryType(LegendEntryType.EveryCurve);
                    handled = true;
                    break;

                case "GraphLegendOnePerFile":
                    ChangeLegendEntryType(LegendEntryType.OnePerFile);
                    handled = true;
                    break;

                case "GraphLegendOnePerStep":
                    ChangeLegendEntryType(LegendEntryType.OnePerZone);
                    handled = true;
                    break;

                case "GraphLegendDisplayItem0":
                case "GraphLegendDisplayItem1":
                case "GraphLegendDisplayItem2":
                case "GraphLegendDisplayItem3":
                case "GraphLegendDisplayItem4":
                case "GraphLegendDisplayItem5":
                case "GraphLegendDisplayItem6":
                case "GraphLegendDisplayItem7":
                case "GraphLegendDisplayItem8":
                case "GraphLegendDisplayItem9":
                    HandleAdditionalOptionMenuItem(mi.MenuCmd);
                    handled = true;
                    break;

                case "GraphLegendUseCurveColor":
                    // Toggles through the property, which records undo and recolours the entries.
                    MatchTextToCurveColor = !MatchTextToCurveColor;
                    OnLegendChanged();
                    handled = true;
                    break;

                case "GraphEndEditAnnotation":
                    if (IsInlineEditing)
                    {
                        CheckParameter.ForNull(Parent);
                        // Inline editing is ended through the parent; outside inline editing the
                        // command is accepted and does nothing.
                        Parent.FinishInlineEditing();
                    }

                    handled = true;
                    break;

                case "GraphLegendTextColorPickerItem":
                    HandleLegendTextColorPicked(mi);
                    handled = true;
                    break;

                case "GraphLegendShowTitle":
                    // Toggles through LegendShowTitle, which takes effect only when a display is
                    // attached.
                    LegendShowTitle = !LegendShowTitle;
                    OnLegendChanged();
                    handled = true;
                    break;

                case "GraphLegendTitleJustifyLeft":
                    LegendTitleJustification = XJustification.Left;
                    handled = true;
                    break;

                case "GraphLegendTitleJustifyCenter":
                    LegendTitleJustification = XJustification.Center;
                    handled = true;
                    break;

                case "GraphLegendTitleJustifyRight":
                    LegendTitleJustification = XJustification.Right;
                    handled = true;
                    break;

                default:
                    handled = base.HandleCommand(mi, selection);
                    break;
            }

            return handled;
        }

        private void ChangeLegendEntryType(LegendEntryType entryType)
        {
            // LegendChanged is raised only for a real change, because the setter does nothing when
            // given the current type.
            bool changed = LegendEntryType != entryType;
            LegendEntryType = entryType;

            if (changed)
            {
                OnLegendChanged();
            }
        }

        private void HandleLegendTextColorPicked(MenuItemWrapper mi)
        {
            // The colour goes through LegendTextColor, which also turns off curve-colour matching
            // and records undo.
            LegendTextColor = LegendTextColorPickerHandler.GetColor(mi);
            OnLegendChanged();

            // Only show the legend when no preview operation is in progress.
            if (Parent != null && Parent.PreviewOperation == null)
            {
                Visible = true;
            }
        }

        /// <summary>
        /// Helper method to toggle the setting of the passed font style.
        /// </summary>
        /// <param name="mi">The current menu item object.</param>
        /// <param name="fontStyle">The font enum value, of the passed menu item, to toggle on or off.</param>
        /// <param name="selection">The collection of selected annotations.</param>
        /// <returns></returns>
        private bool ToggleFontStyle(MenuItemWrapper mi, FontStyle fontStyle, IGraphSelectionCollection selection)
        {
            // This is valid to do outside inline editing, but it
            // causes weirdness to text gets selected when in editing
            // mode, and the proper font isn't always set.  See RI 16694.

            // Only pay attention to this if this object is the first selected.
            bool handled = false;

            // Only a selected legend reacts. During inline editing the display applies the command
            // to the text selection, between the before and after font-change calls; otherwise the
            // style is toggled for the whole legend font.
            if (IsSelected)
            {
                if (IsInlineEditing)
                {
                    LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
                    if (legendDisplay != null)
                    {
                        BeforeInlineEditFontChanged();

                        handled = legendDisplay.HandleInlineEditingCommand(mi, selection);
                        if (handled)
                        {
                            OnInlineEditFontChanged();
                        }
                    }
                }

                else
                {
                    ToggleFontStyle(fontStyle);
                    handled = true;
                }
            }

            return handled;
        }

        private void ToggleFontStyle(FontStyle fontStyle)
        {
            // FontHandler.ToggleStyle supplies the new settings. The display replaces the old
            // style in its entries, the temporary Font is disposed once used, and nothing changes
            // when no display is attached.
            FontSettings newFont = FontHandler.ToggleStyle(Font, fontStyle);

            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
            if (legendDisplay != null)
            {
                GraphCommand command = StartChangeLegendSettings("LegendFont");       // No Translation Needed

                FontSettings oldFont = _font;
                _font = newFont;

                using (Font fontToUse = _font.GetFont())
                {
                    legendDisplay.ReplaceFontStyle(oldFont, fontToUse, fontStyle);
                }

                AutoSizeOnce = true;
                CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
            }
        }

        private void HandleAdditionalOptionMenuItem(string commandName)
        {
            // Same last-digit mapping as TweakAdditionalOptionMenuItem; an out-of-range index does
            // nothing.
            int entryNumber = GetEntryNumberFromCommand(commandName);

            if (entryNumber >= 0)
            {
                List<LegendIdInformation> additionalIds = CachedAvailableLegendIds;
                if (additionalIds != null && entryNumber < additionalIds.Count)
                {
                    HandleCommandAutomaticTextIds(additionalIds[entryNumber].Id);
                }
            }
        }

        private void HandleCommandDisplayUnits()
        {
            // The user is asked about edited entries before the flags change, so any clearing of
            // overrides happens first.
            PromptKeepEditedEntries();

            LegendImageContents newContents = LegendImageContents;

            // Is the item already set?   If so clear it.
            if ((newContents & LegendImageContents.Units) != 0)
            {
                // Only the Units bit is cleared or set; every other image flag keeps its value.
                LegendImageContents = newContents & ~LegendImageContents.Units;
            }

            // The item is not already set, set it.
            else
            {
                LegendImageContents = newContents | LegendImageContents.Units;
            }

            OnLegendChanged();
            Visible = true;
        }

        private void HandleCommandAutomaticTextIds(Guid scalarId)
        {
            // Toggles one id in a copy: a present id is removed and an absent one appended at the
            // end. The copy is needed because the AutomaticTextIds setter detects changes by
            // reference.
            List<Guid> automaticConstruction = new List<Guid>(AutomaticTextIds); // Copy to avoid modification of original.

            if (automaticConstruction.Contains(scalarId)) automaticConstruction.Remove(scalarId);
            else automaticConstruction.Add(scalarId);

            PromptKeepEditedEntries();

            AutomaticTextIds = automaticConstruction;
            OnLegendChanged();
            Visible = true;
        }

        /// <summary>
        /// When non-special curve overrides exist and a parent control is available, asks whether
        /// to keep them. Answering No clears all but the special overrides and Yes leaves them.
        /// With no control there is no prompt and the overrides are kept.
        /// </summary>
        private void PromptKeepEditedEntries()
        {
            CurvesDisplaySettings curveSettings = Parent.CurvesSettings as CurvesDisplaySettings;
            if (curveSettings != null)
            {
                int count = curveSettings.CurveOverrides.CountExcludingSpecial();
                if (count > 0) // Only prompt when there are edited legend entries.
                {
                    // if there is no control, then it is not meant to be displayed.
                    if (Parent != null && Parent.ParentControl != null)
                    {
                        DialogResult result = TAMessageBox.Show((IWin32Window)Parent.ParentControl,
                        Resources.Legend_Title,
                        Resources.OverwriteLegendChanges,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                        if (result == DialogResult.No)
                        {
                            curveSettings.CurveOverrides.ClearExceptSpecial();
                        }
                    }

                }
            }
        }

        #endregion

        #region IGraphUI Color Handling Methods
        public override bool ColorPicked(MenuItemWrapper mi, Color color, IGraphSelectionCollection selection)
        {
            bool handled = false;

            switch (mi.MenuCmd)
            {
                case "TextColorPicker":
                case "BackgroundColorPicker":
                    // Text and background picks go to the display only during inline editing, and
                    // are reported handled even without a display; outside inline editing they
                    // fall to the base class.
                    if (IsInlineEditing)
                    {
                        LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
                        if (legendDisplay != null)
                        {
                            legendDisplay.ColorPicked(mi, color, selection);
                        }

                        handled = true;
                    }

                    break;

                case "GraphLegendTextColorPicker":
                    // The legend picker sets the legend-wide colour through the property, so
                    // curve-colour matching is turned off.
                    LegendTextColor = color;
                    OnLegendChanged();

                    handled = true;
                    break;
            }

            if (handled == false)
            {
                handled = base.ColorPicked(mi, color, selection);
            }

            return handled;
        }
        #endregion

        #region IGraphUndo Support

        public override bool IsCommandPreviewable(string command, IGraphSelectionCollection selection)
        {
            bool isPreviewable = false;

            switch (command)
            {
                // Font size and the text colour pickers are previewable in addition to whatever
                // the base class allows.
                case "FontSize":
                case "TextColorPicker":
                case "GraphLegendTextColorPickerItem":
                case "GraphLegendTextColorPicker":
                    isPreviewable = true;
                    break;
            }

            if (isPreviewable == false)
            {
                isPreviewable = base.IsCommandPreviewable(command, selection);
            }

            return isPreviewable;
        }
        #endregion

        #region ISelectionChanged Support

        public override bool SelectedItemChanged(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            bool handled;

            switch (mi.MenuCmd)
            {
                case "FontSize":
                    // Changes arriving while the font items are being updated are ignored, but
                    // still reported as handled.
                    if (IsTweakingMenuItem == false)
                    {
                        FontHandler.SelectedItemChangedFontSize(mi.ContainedClass, this);
                    }

                    handled = true;
                    break;

                case "FontFamily":
                    if (IsTweakingMenuItem == false)
                    {
                        FontHandler.ChangeFontName(mi, this, true);
                    }

                    handled = true;
                    break;

                default:
                    handled = base.SelectedItemChanged(mi, selection);
                    break;
            }

            return handled;
        }

        #endregion

        private bool IncreaseFontSize()
        {
            bool handled = false;
            // Goes through FontSize, so inline editing changes the text selection and otherwise
            // the whole legend; nothing happens unless the legend is selected.
            if (IsSelected)
            {
                FontSize = FontHandler.IncreaseFontSize(FontSize);
                handled = true;
            }

            return handled;
        }

        #endregion

        private bool DecreaseFontSize()
        {
            bool handled = false;
            // Mirrors IncreaseFontSize, using FontHandler to pick the smaller size.
            if (IsSelected)
            {
                FontSize = FontHandler.DecreaseFontSize(FontSize);
                handled = true;
            }

            return handled;
        }

        [Browsable(false)]
        public IGraphCurve Curve
        {
            // The curve behind the selected legend item, or null when there is no display, no
            // selected item, or the item is not a curve item.
            get
            {
                IGraphCurve graphCurve = null;

                LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
                if (legendDisplay != null)
                {
                    LegendItem selectedItem = legendDisplay.GetSelectedItem();
                    if (selectedItem != null)
                    {
                        CurveLegendItemHandler curveLegendItem = selectedItem.ItemHandler as CurveLegendItemHandler;
                        if (curveLegendItem != null)
                        {
                            graphCurve = curveLegendItem.Curve;
                        }
                    }
                }

                return graphCurve;
            }
        }

        [Browsable(false)]
        public ResultsZone Zone
        {
            // The zone of that curve's results matrix, or null when there is no curve.
            get
            {
                ResultsZone zone = null;

                IGraphCurve curve = Curve;
                if (curve != null)
                {
                    zone = curve.GraphResultsMatrix.Zone;
                }

                return zone;
            }
        }

        protected override void OnInlineEditingStateChanged()
        {
            CheckParameter.ForNull(Parent);

            // Entering inline editing remembers AutoSize and, unless it is Both, limits it to X;
            // leaving restores the remembered value. The parent, then the display, then the base
            // class are told of the change, in that order.
            if (IsInlineEditing)
            {
                AutoSizeBeforeInlineEdit = AutoSize;
                if (AutoSize != AutoSizeType.Both)
                {
                    // Don't attempt to resize tables when editing a legend
                    AutoSize = AutoSizeType.X;
                }
            }
            else
            {
                AutoSize = AutoSizeBeforeInlineEdit;
            }

            Parent.OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));

            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
            if (legendDisplay != null)
            {
                legendDisplay.OnInlineEditingStateChanged();
            }

            base.OnInlineEditingStateChanged();
        }

        private AutoSizeType AutoSizeBeforeInlineEdit { get; set; }

        private ColorPickerGalleryHandler LegendTextColorPickerHandler { get; set; }

        /// <summary>
        /// True when any changed id is among the current automatic text ids; false for a null list
        /// or when no ids are shown. For example, changed ids {A, B} with displayed ids {B} give
        /// true.
        /// </summary>
        internal bool IsScalarDisplayed(List<Guid> scalarIdsChanged)
        {
            bool found = false;

            List<Guid> idsDisplayed = AutomaticTextIds;
            if (scalarIdsChanged != null && idsDisplayed != null && idsDisplayed.Count > 0)
            {
                foreach (Guid id in scalarIdsChanged)
                {
                    if (idsDisplayed.Contains(id))
                    {
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }

        #region LegendContent methods

        /// <summary>
        /// Returns the current content definition.
        /// </summary>
        private LegendContentDefinition ContentDefinition
        {
            // Indexes the sixteen-entry list by the integer value of Parent.CurveContentType, so
            // every property routed through here follows the curve content type and needs a
            // non-null Parent.
            get { return _contentDefinitions[(int)Parent.CurveContentType]; }
        }

        #endregion

        #region Legend Label auto-generation

        public void OnResultsAddedOrRemoved()
        {
            // Dropping the cache makes CachedAvailableLegendIds rebuild it on next use from the
            // new results.
            _cachedAvailableLegendIds = null;
        }

        private bool AutoSizeOnce
        {
            // A set-only pass-through to the display; ignored when no display is attached.
            set
            {
                LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
                if (legendDisplay != null)
                {
                    legendDisplay.AutoSizeOnce = value;
                }
            }
        }

        /// <summary>
        /// One-per-file legends get the file name id added at the front if it is missing.
        /// One-per-zone legends get the zone name id if it is missing, placed right after the file
        /// name id when present, otherwise at the front. For example, [File, Variable] becomes
        /// [File, Zone, Variable], [Variable] becomes [Zone, Variable], and an empty list becomes
        /// [Zone].
        /// </summary>
        private void FixAutomaticTextIdsForEntryType()
        {
            // Fix the legend ids to be compatible with the new LegendEntryType. This takes advantage of
            // some specific ordering in the ScalarIds enum (i.e., FileName comes before Step)
            List<Guid> newTextIds = AutomaticTextIds;
            if (LegendEntryType == LegendEntryType.OnePerFile)
            {
                if (!newTextIds.Contains(ScalarIds.GraphLegendFileName))
                {
                    // Insert at the head of the list.
                    newTextIds.Insert(0, ScalarIds.GraphLegendFileName);
                    ContentDefinition.AutomaticTextIds = newTextIds;
                }
            }

            if (LegendEntryType == LegendEntryType.OnePerZone)
            {
                if (!newTextIds.Contains(ScalarIds.GraphLegendZoneName))
                {
                    int index = newTextIds.IndexOf(ScalarIds.GraphLegendFileName);
                    if (!(index < 0))
                    {
                        // Insert step after file or end
                        if (index == (newTextIds.Count - 1))
                        {
                            newTextIds.Add(ScalarIds.GraphLegendZoneName);
                        }
                        else
                        {
                            newTextIds.Insert(index + 1, ScalarIds.GraphLegendZoneName);
                        }
                    }
                    else
                    {
                        // Insert at beginning if there are other entries or add if none
                        if (newTextIds.Count == 0)
                        {
                            newTextIds.Add(ScalarIds.GraphLegendZoneName);
                        }
                        else
                        {
                            newTextIds.Insert(0, ScalarIds.GraphLegendZoneName);
                        }
                    }

                    ContentDefinition.AutomaticTextIds = newTextIds;
                }
            }
        }

        /// <summary>
        /// True only while FastReadContent is running.
        /// </summary>
        private bool Loading { get; set; }

        [Browsable(false)]
        public string FontName
        {
            get { return Font.FontName; }
        }

        [Browsable(false)]
        public int FontSize
        {
            get
            {
                // During inline editing the size comes from the rich-text handler for the
                // selection; otherwise it is the legend font size truncated to an int, so 10.5
                // reads as 10.
                if (IsInlineEditing)
                {
                    CheckParameter.ForNull(Parent);
                    return Parent.GraphRichTextHandler.FontSize;
                }

                return (int)Font.Size;
            }
            set
            {
                // If you are in edit mode, just let the RichTextboxLogic handle it.
                if (IsInlineEditing)
                {
                    if (FontSize != value)
                    {
                        CheckParameter.ForNull(Parent);
                        BeforeInlineEditFontChanged();

                        Parent.GraphRichTextHandler.FontSize = value;

                        OnInlineEditFontChanged();
                    }
                }

                // Else, if you are already in this mode, then we have some work to do...            
                else
                {
                    LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
                    if (legendDisplay != null)
                    {
                        // The change also goes through when entries already differ in size, so a
                        // mixed legend can be brought back to one size even when the value matches
                        // the legend font.
                        if ((FontSize != value) || (legendDisplay.AllFontSizesSame == false)) // always set if mixed sizes.
                        {
                            GraphCommand command = StartChangeLegendSettings("LegendFont");       // No Translation Needed

                            FontSettings oldFont = _font;
                            _font = new FontSettings(Font) { Size = value };
                            using (Font fontToReplace = _font.GetFont())
                            {
                                legendDisplay.ReplaceFontSize(oldFont, fontToReplace);
                            }

                            AutoSizeOnce = true;
                            CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
                        }
                    }
                }
            }
        }

        public void ChangeFontName(FontFamily fontFamily, bool keepSymbolFonts)
        {
            // Acts only for a selected legend. Outside inline editing the style is first reduced
            // to what the new family supports, names are compared ignoring case, and mixed names
            // force the change as in FontSize.
            if (IsSelected)
            {
                // If you are in edit mode, just let the RichTextboxLogic handle it.
                if (IsInlineEditing)
                {
                    CheckParameter.ForNull(Parent);
                    BeforeInlineEditFontChanged();

                    Parent.GraphRichTextHandler.ChangeFontName(fontFamily, keepSymbolFonts);
                    OnInlineEditFontChanged();
                }
                    //Else, if you are already in this mode, then we have some work to do...            
                else
                {
                    FontStyle fontStyle = FontHandler.GetSupportedStyle(fontFamily, Font.Style);
                    FontSettings newFont = new FontSettings(Font) { FontName = fontFamily.Name, Style = fontStyle };

                    CheckParameter.ForNull(Parent);

                    LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
                    if (legendDisplay != null)
                    {
                        if ((string.Compare(_font.FontName, fontFamily.Name, StringComparison.InvariantCultureIgnoreCase) != 0) ||
                            (legendDisplay.AllFontNamesSame == false)) // Always do this if mixed fonts
                        {
                            GraphCommand command = StartChangeLegendSettings("LegendFont");       // No Translation Needed

                            FontSettings oldFont = _font;
                            _font = newFont;
                            using (Font fontToReplace = _font.GetFont())
                            {
                                legendDisplay.ReplaceFontName(oldFont, fontToReplace);
                            }

                            AutoSizeOnce = true;
                            CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
                        }
                    }
                }
            }
        }

        [Browsable(false)]
        public bool InitializingFontComboBox { get; set; }

        #endregion

        #region ILegend support members

        private void BeforeInlineEditFontChanged()
        {
            // Both inline-edit font helpers forward to the display; the after-change one also
            // requests a resize, but only when a display exists.
            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
            if (legendDisplay != null)
            {
                legendDisplay.BeforeInlineEditFontChanged();
            }
        }

        private void OnInlineEditFontChanged()
        {
            LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
            if (legendDisplay != null)
            {
                legendDisplay.OnInlineEditFontChanged();
                OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.Yes, ObjectVisibilityChanged.No));
            }
        }

        public override bool UpdatePositionAndFont(IGraphBaseObject sourceObject, bool initialUpdate)
        {
            // After the base update the source legend's size is copied through FontSize, truncated
            // to an int, and a differing size counts as a size change.
            bool sizeChanged = base.UpdatePositionAndFont(sourceObject, initialUpdate);

            LegendDefinition sourceLegend = sourceObject as LegendDefinition;
            if (sourceLegend != null)
            {
                if (_font.Size != sourceLegend.Font.Size)
                {
                    sizeChanged = true;
                }

                FontSize = (int)sourceLegend.Font.Size;
            }

            return sizeChanged;
        }

        /// <summary>
        /// Immutable id and display-name pair for one entry of the additional display-items list.
        /// </summary>
        private class LegendIdInformation
        {
            public LegendIdInformation(Guid id, string description)
            {
                Id = id;
                Description = description;
            }

            public Guid Id
            {
                get;
                private set;
            }

            public string Description
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Ids with dedicated menu items, left out of CachedAvailableLegendIds so they are not
        /// offered twice.
        /// </summary>
        private static readonly List<Guid> LegendIdsAsCheckBoxes = new List<Guid>() { ScalarIds.GraphLegendFileName, ScalarIds.GraphLegendZoneName, ScalarIds.GraphLegendVariableName, ScalarIds.GraphLegendSampleName };
        private List<LegendIdInformation> _cachedAvailableLegendIds;        // Cached list Guid ids for other given variables (not file name, step name or sample name).

        #endregion
    }
}
