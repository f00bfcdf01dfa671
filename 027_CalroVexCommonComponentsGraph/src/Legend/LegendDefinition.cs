using CalroVex.Common.Graph;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.RibbonSupport.SandRibbon;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using Immutable2;
using IWriter = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter;
using EntityId = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId;
using TargetFormatFlags = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags;

namespace CalroVex.CommonComponents.Graph.Legend
{
  /// <summary>
  /// Legend definition
  /// </summary>
  [TypeConverter(typeof(GraphPropertiesTypeConverter))]
  public class LegendDefinition : BorderedGraphObject, IVersionable, ILegend, IIndirectCurveSelection, IFontMenuHandler
  {
    /// <summary>Legend content selection info</summary>
    private class LegendIdInformation
    {
      /// <summary>Constructor</summary>
      /// <param name="id">Legend Id</param>
      /// <param name="description">Legend description</param>
      public LegendIdInformation(Guid id, string description)
      {
        Id = id;
        Description = description;
      }

      /// <summary>Id</summary>
      public Guid Id
      {
        get;
        private set;
      }

      /// <summary>Description</summary>
      public string Description
      {
        get;
        private set;
      }
    }

    /// <summary>The maximum number of columns in a legend</summary>
    public const int MaxColumnCount = 15;

    /// <summary>The default setting for MatchTextToCurveColor</summary>
    private const bool DefaultMatchTextToCurveColor = false;

    /// <summary>The default value for <see cref="GraphObjectDisplay.LimitWithinPlotArea"/></summary>
    private const LimitWithinFlags DefaultLimitWithinPlotArea = LimitWithinFlags.AllInside;


    /// <summary>The value for <see cref="GraphObjectDisplay.LimitWithinPlotArea"/> when the legend has moved</summary>
    private const LimitWithinFlags MovedLegendLimitWithinPlotArea = LimitWithinFlags.No;

    /// <summary>Version written to new files</summary>
    private const int SerializationVersion = 6;

    /// <summary>Legend ids that are handled as separate check boxes</summary>
    private static readonly List<Guid> LegendIdsAsCheckBoxes = new List<Guid>
    {
      ScalarIds.GraphLegendFileName,
      ScalarIds.GraphLegendZoneName,
      ScalarIds.GraphLegendVariableName,
      ScalarIds.GraphLegendSampleName
    };

    /// <summary>Show the title above the legend items</summary>
    private bool _showTitle;
    /// <summary>Title to display above legend</summary>
    private string _title;
    /// <summary>Horizontal placement of title within legend</summary>
    private XJustification _titleJustification;

    /// <summary>Style of legend</summary>
    private LegendStyle _style;

    /// <summary>The font for the text in the legend</summary>
    private FontSettings _font;

    /// <summary>Description of legend entries to display</summary>
    private LegendImageContents _imageContents;

    /// <summary>All customizable information about the legend text and image</summary>
    private List<LegendContentDefinition> _contentDefinitions;

    /// <summary>Cached list of available legend items</summary>
    private List<LegendIdInformation> _cachedAvailableLegendIds;

    /// <summary>Raised when a legend item changes</summary>
    public event EventHandler<LegendItemChangedEventArgs> LegendItemChanged;

    /// <summary>Raised when the legend wants to change its size and position</summary>
    public event EventHandler<LegendChangedEventArgs> LegendChanged;

    /// <summary>Gets the type of this graph object</summary>
    [Browsable(false)]
    public override GraphObjectType ObjectType => GraphObjectType.Legend;

    /// <summary>Gets the drawing part this object belongs to</summary>
    [Browsable(false)]
    public override DrawingPart ObjectDrawingPart => DrawingPart.Legend;

    /// <summary>Gets or sets LegendShowTitle</summary>
    [Browsable(false)]
    public bool LegendShowTitle
    {
      get
      {
        return _showTitle;
      }

      set
      {
        if (_showTitle != value)
        {
          // Without a display object the title flag is not changed.
          LegendDisplay display = DisplayObject as LegendDisplay;
          if (display != null)
          {
            GraphCommand command = StartChangeLegendSettings("LegendShowTitle");
            _showTitle = value;
            // Showing or hiding the title changes the height, so the display is sized once more.
            AutoSizeOnce = true;
            display.OnShowLegendTitleChanged();
            Visible = true;
            CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
          }
        }
      }
    }

    /// <summary>Gets or sets LegendTitle</summary>
    [Browsable(false)]
    public string LegendTitle
    {
      get
      {
        return _title;
      }

      set
      {
        if (_title != value)
        {
          GraphCommand command = StartChangeLegendSettings("LegendTitle");
          _title = value;
          CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
        }
      }
    }

    /// <summary>Gets or sets LegendTitleJustification</summary>
    [Browsable(false)]
    public XJustification LegendTitleJustification
    {
      get
      {
        return _titleJustification;
      }

      set
      {
        if (_titleJustification != value)
        {
          GraphCommand command = StartChangeLegendSettings("LegendTitleJustification");
          _titleJustification = value;
          Visible = true;
          CompleteChangeLegendSettings(command, ObjectNeedsResizing.No);
        }
      }
    }

    /// <summary>Gets or sets LegendStyle</summary>
        [Browsable(false)]
    public LegendStyle LegendStyle
    {
      get
      {
        return _style;
      }

      set
      {
        // The new style is only applied when it is Column or Row.
        if (value == LegendStyle.Column || value == LegendStyle.Row)
        {
          if (_style != value)
          {
            GraphCommand command = StartChangeLegendSettings("LegendStyle");
            _style = value;
            CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
          }
        }
      }
    }

    /// <summary>Gets or sets Font</summary>
    [Browsable(false)]
    public FontSettings Font
    {
      get
      {
        return _font;
      }

      set // Used for undo
      {
      }
    }

    /// <summary>Gets or sets LegendTextColor</summary>
    [Browsable(false)]
    public Color LegendTextColor
    {
      get
      {
        return ContentDefinition.LegendTextColor;
      }

      set
      {
        // The old colour is kept as the comparison value so that undo can tell whether anything
        // really changed.
        GraphCommand command = StartChangeLegendSettings("LegendTextColorProperty", ContentDefinition.LegendTextColor);
        // An explicit colour choice turns off curve-colour matching.
        ContentDefinition.MatchTextToCurveColor = false;
        CompleteChangeTextColor(value, command);
        // Keeps the ribbon gallery showing the colour now in use.
        LegendTextColorPickerHandler.CurrentColor = value;
      }
    }

    /// <summary>Gets or sets AutomaticTextIds</summary>
    [Browsable(false)]
    public List<Guid> AutomaticTextIds
    {
      get
      {
        return ContentDefinition.AutomaticTextIds;
      }

      set
      {
        // Null is rejected. The comparison below is by reference, so callers must pass a new list.
        // HandleCommandAutomaticTextIds does this.
        CheckParameter.ForNull(value, null);
        if (ContentDefinition.AutomaticTextIds != value)
        {
          GraphCommand command = StartChangeLegendSettings("LegendTextIds");
          ContentDefinition.AutomaticTextIds = value;
          // A different set of text ids changes the entry widths, so the layout is redone.
          ForceReposition();
          CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
        }
      }
    }

    /// <summary>Gets or sets whether to include info for all curves, just one per file, or one per step</summary>
    [Browsable(false)]
    public LegendEntryType LegendEntryType
    {
      get
      {
        return ContentDefinition.LegendEntryType;
      }

      set
      {
        // Parent is required because the content definition and curve overrides both come from it.
        CheckParameter.ForNull(Parent, null);
        if (ContentDefinition.LegendEntryType != value)
        {
          GraphCommand command = StartChangeLegendSettings("LegendEntryType");
          ContentDefinition.LegendEntryType = value;
          // Must run after the entry type changes, because it inserts the file or zone name that
          // the new type groups by.
          FixAutomaticTextIdsForEntryType();
          CurvesDisplaySettings curveSettings = Parent.CurvesSettings as CurvesDisplaySettings;
          if (curveSettings != null)
          {
            // Get rid of any overrides except for those related to the Legend and dependent on curve shapes
            curveSettings.CurveOverrides.ClearExceptSpecial();
          }
          Visible = true;
          ForceReposition();
          CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
        }
      }
    }

    /// <summary>Gets or sets LegendImageContents</summary>
    [Browsable(false)]
    public LegendImageContents LegendImageContents
    {
      get
      {
        return _imageContents;
      }

      set
      {
        if (_imageContents != value)
        {
          GraphCommand command = StartChangeLegendSettings("LegendImageContentsProperty");
          _imageContents = value;
          ForceReposition();
          CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
        }
      }
    }

    /// <summary>Used for properties grid</summary>
    [LocalizedCategory("Legend_Category")]
    [PropertyOrder(27)]
    public LegendImageContentsProperty LegendImageContentsProperty
    {
      get
      {
        return (LegendImageContentsProperty)_imageContents;
      }

      set
      {
        LegendImageContents = (LegendImageContents)value;
        OnLegendChanged();
      }
    }

    /// <summary>
    /// Gets or sets whether to match text to curve color
    /// </summary>
    [Browsable(false)]
    public bool MatchTextToCurveColor
    {
      get
      {
        return ContentDefinition.MatchTextToCurveColor;
      }

      set
      {
        if (ContentDefinition.MatchTextToCurveColor != value)
        {
          GraphCommand command = StartChangeLegendSettings("LegendMatchTextToCurveColor");
          ContentDefinition.MatchTextToCurveColor = value;
          Visible = true;
          LegendDisplay display = DisplayObject as LegendDisplay;
          if (display != null)
          {
            // Going back from curve colours restores the stored text colour on every entry.
            if (!MatchTextToCurveColor)
            {
              display.ReplaceTextColor(LegendTextColor);
            }
            else
            {
              display.MatchTextToCurveColor();
            }
          }

          CompleteChangeLegendSettings(command, ObjectNeedsResizing.No);
        }
      }
    }

    /// <summary>
    /// Gets or sets MaxDisplayedLegendItems
    /// </summary>
    [LocalizedCategory("Legend_Category")]
    [PropertyOrder(28)]
    [IntValueRange(1, 200)]      
    public int MaxDisplayedLegendItems
    {
      get
      {
        return ContentDefinition.MaxDisplayedLegendItems;
      }

      set
      {
        // The value is clamped first. The comparison below then checks the clamped value, so an
        // out-of-range request equal to the current limit after clamping adds no undo step.
        int limit = GraphOptions.ClampMaxDisplayedLegendItems(value);

        // The limit is stored in all 16 definitions. Nothing is recorded unless at least one of
        // them differs.
        if (AllContentDefinitionsHaveMaxDisplayedLegendItems(limit))
        {
          return;
        }

        GraphCommand command = StartChangeLegendSettings("LegendMaxDisplayedLegendItems", limit);
        ApplyMaxDisplayedLegendItemsToAllContentDefinitions(limit);
        ForceReposition();
        CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
        // The displayed entries change with the limit, so the parent is told that the contents
        // changed.
        OnContentsChanged();
      }
    }

    /// <summary>Gets whether the properties window should be automatically shown when an item of this type is added</summary>
    [Browsable(false)]
    public override bool ShowPropertiesIfHidden => true;

    /// <summary>Gets the name of the menu to show when the object is selected</summary>
    [Browsable(false)]
    public override string MenuName => IsInlineEditing ? "GraphTabLegendInlineEdit" : "GraphTabLegend";

    /// <summary>
    /// Gets the preferred edge to use when docking this object
    /// </summary>
    public override PreferredDockingEdge PreferredDockingEdge => PreferredDockingEdge.Sides;

    /// <summary>Gets the cached list of available legend items</summary>
    [Browsable(false)]
    private List<LegendIdInformation> CachedAvailableLegendIds
    {
      get
      {
        // Built lazily and only once a Parent exists. It is reset to null by
        // OnResultsAddedOrRemoved. Ids that have their own check boxes are left out, so the
        // indexes of GraphLegendDisplayItemN refer to this filtered list.
        if (_cachedAvailableLegendIds == null && Parent != null)
        {
          CheckParameter.ForNull(Parent.ParentControl, null);
          CheckParameter.ForNull(Parent.ParentControl.VariablesHandler, null);

          List<Guid> ids = Parent.GetAvailableLegendIds();
          _cachedAvailableLegendIds = new List<LegendIdInformation>();
          foreach (Guid id in ids)
          {
            // These are handled as checkboxes separately
            if (LegendIdsAsCheckBoxes.Contains(id))
            {
              continue;
            }

            string description;
            ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(id);
            // A scalar that is not tied to a variable is labelled with its Guid text.
            if (definition.VariableId != Guid.Empty)
            {
              IVariableDisplay variable = Parent.ParentControl.VariablesHandler.GetVariable(definition.VariableId);
              description = variable.GetCurrentName(Parent.ParentControl.Preferences, null, null);
            }
            else
            {
              description = id.ToString();
            }

            _cachedAvailableLegendIds.Add(new LegendIdInformation(id, description));
          }
        }

        return _cachedAvailableLegendIds;
      }
    }

    /// <summary>Whether the legend is being read from a stream</summary>
    private bool Loading
    {
      get;
      set;
    }

    /// <summary>Autosize setting before inline editing</summary>
    private AutoSizeType AutoSizeBeforeInlineEdit
    {
      get;
      set;
    }

    /// <summary>Handler for the legend text color picker</summary>
    private ColorPickerGalleryHandler LegendTextColorPickerHandler
    {
      get;
      set;
    }

    /// <summary>
    /// Indexes the per-content-type definitions by the parent's curve content type, so Parent must
    /// be set. The list always holds 16 entries: InitializeContentDefinitions adds 16, and
    /// ReadContentDefinitions pads to 16.
    /// </summary>
    private LegendContentDefinition ContentDefinition => _contentDefinitions[(int)Parent.CurveContentType];

    /// <summary>Sets whether the display should size itself automatically once</summary>
    private bool AutoSizeOnce
    {
      set
      {
        LegendDisplay display = DisplayObject as LegendDisplay;
        if (display != null)
        {
          display.AutoSizeOnce = value;
        }
      }
    }

    /// <summary>Whether a menu item is currently being tweaked</summary>
    private bool IsTweakingMenuItem
    {
      get;
      set;
    }

    #region Initialization

    /// <summary>Constructor</summary>
    /// <param name="mainGraph">Main graph this object is contained within</param>
    public LegendDefinition(MainGraph mainGraph) : base(mainGraph, GraphObjectActions.AllNoDelete)
    {
      SetLegendDefaults();
      // Set again after SetLegendDefaults, which sets the same flag. This keeps the constructor's
      // value explicit.
      LimitWithinPlotArea = DefaultLimitWithinPlotArea;
      LegendTextColorPickerHandler = new ColorPickerGalleryHandler("GraphLegendTextColorPickerGallery", "GraphLegendTextColorPickerItem") { CurrentColor = LegendTextColor };
    }

    #endregion Initialization

    #region Public Methods

    /// <summary>
    /// Gets the legend items to be displayed
    /// </summary>
    /// <param name="fontToUse">Font to use</param>
    /// <returns>The legend items to display</returns>
    public LegendItemCollection GetLegendItems(Font fontToUse)
    {
      CheckParameter.ForNull(Parent, null);
      var contentDef = ContentDefinition;
      return Parent.GetLegendItems(contentDef.AutomaticTextIds, contentDef.LegendEntryType, _imageContents, contentDef.LegendTextColor, fontToUse);
    }

    /// <summary>
    /// Must call when the concept of what is in parent might have changed
    /// </summary>
    public void OnContentsChanged()
    {
      CheckParameter.ForNull(Parent, null);
      Parent.OnLegendContentsChanged(invalidate: true);
    }

    /// <summary>
    /// Returns bounds after adjusting for change to graph size
    /// </summary>
    /// <param name="graphics">Graphics to use for measuring strings</param>
    /// <param name="bounds">Bounds that we need to adhere to</param>
    /// <param name="mainGraphDisplay">Display object for graph containing annotation (can be null)</param>
    /// <param name="limitToClient">Limit requested annotation location to client area of graph?</param>
    /// <returns>Adjusted bounds</returns>
    public override RectangleF PositionAfterResize(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient)
    {
      return Position(graphics, bounds, mainGraphDisplay, limitToClient, new GraphObjectsEnabled(), true);
    }

    /// <summary>
    /// Handle selection changing for this object
    /// </summary>
    public void OnSelectionChanged()
    {
      LegendDisplay display = DisplayObject as LegendDisplay;
      if (display != null)
      {
        display.OnSelectionChanged();
      }
    }

    /// <summary>
    /// Clear the property that tells us to match the text color to the curve color
    /// </summary>
    public void ClearMatchTextToCurveColor()
    {
      ContentDefinition.MatchTextToCurveColor = false;
    }

    /// <summary>
    /// Returns bounds based on the layout of the rest of the graph
    /// </summary>
    /// <param name="graphics">Graphics to use</param>
    /// <param name="bounds">Bounds that we need to adhere to</param>
    /// <param name="mainGraphDisplay">Display object for graph containing annotation (can be null)</param>
    /// <param name="limitToClient">Limit requested annotation location to client area of graph?</param>
    /// <returns>Adjusted bounds</returns>
    public override RectangleF PositionRelativeToGraph(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient)
    {
      return PositionRelativeToGraphCheckSize(graphics, bounds, mainGraphDisplay, limitToClient, new GraphObjectsEnabled());
    }

    /// <summary>
    /// Handle item changed notification
    /// </summary>
    /// <param name="itemIndex">Index of item in collection</param>
    /// <param name="colorChanged">Whether color of item changed</param>
    /// <param name="oldText">Old text</param>
    /// <param name="newText">New text</param>
    public void OnLegendItemChanged(int itemIndex, bool colorChanged, string oldText, string newText)
    {
      var temp = LegendItemChanged;
      if (temp != null)
      {
        temp(this, new LegendItemChangedEventArgs
        {
          ItemIndex = itemIndex,
          ColorChanged = colorChanged,
          OldText = oldText,
          NewText = newText
        });
      }
    }

    /// <summary>
    /// Handle notification that the legend object wants to change its size and position
    /// </summary>
    public void OnLegendChanged()
    {
      var temp = LegendChanged;
      if (temp != null)
      {
        temp(this, new LegendChangedEventArgs());
      }
    }

    /// <summary>
    /// Return required size based on current settings
    /// </summary>
    /// <param name="graphics">Current Graphics to use for measuring strings</param>
    /// <param name="whatToDraw">Controls what parts are drawn</param>
    /// <returns>Required size</returns>
    public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
    {
      LegendDisplay display = DisplayObject as LegendDisplay;
      return display != null ? display.GetRequiredSize(graphics, whatToDraw) : SizeF.Empty;
    }

    /// <summary>
    /// Put together object for remembering the current position of a graph object that supports repositioning
    /// </summary>
    /// <returns>Position object</returns>
    public override GraphObjectPosition RememberPosition()
    {
      return new LegendPosition(this);
    }

    /// <summary>
    /// Return string description for diagnostic display
    /// </summary>
    /// <returns>String description</returns>
    [Localizable(false)]
    public override string ToString()
    {
      return string.Concat(
          "Legend : Style=",
          LegendStyle.ToString(),
          ",Font=",
          _font.ToString(),
          ",",
          ContentDefinition.ToString());
    }

    #endregion

    #region FastSerialization

    /// <summary>
    /// Unique identifier for this type of object
    /// </summary>
    public short ObjectTypeId
    {
      get
      {
        return 0x2218;
      }
    }

    /// <summary>Used for serialization</summary>
    private bool FastReadContent(BinaryReader reader, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, byte thisVersion, object o)
    {
      bool read;

      try
      {
        // Store this locally to make it available to properties that set their values from inside
        List<Guid> oldUnitIds = new List<Guid>();
        LegendContentDefinition oldContentDefinition = new LegendContentDefinition();

        // While Loading is set, OnVisibilityChanged leaves selection and inline editing alone.
        Loading = true;

        SetLegendTitleDefaults();
        // This assignment goes through the property setter, which only takes effect when the
        // new style is Column or Row.
        LegendStyle = (LegendStyle)reader.ReadInt32();
        // Reads and discards the int that FastWriteContent writes with WriteLegacyFormatOnly(1),
        // keeping the stream aligned.
        reader.ReadInt32();
        read = _font.Read(reader, log, o);

        if (read)
        {
          // A colour is still stored at this position and must be consumed. The text colour
          // actually used comes from the content definitions read later.
          TAColor dummy = new TAColor(); // Remove with version change

          read = dummy.Read(reader, log, o);
        }

        if (read)
        {
          // Read in the unit ids
          int unitCount = reader.ReadInt32();
          oldUnitIds = new List<Guid>(unitCount);
          for (int i = 0; i < unitCount; i++)
          {
            Guid id = new Guid(reader.ReadBytes(16));
            oldUnitIds.Add(id);
          }
        }

        if (read)
        {
          // Versions 1 and below lack entry type, image contents and the match-colour flag. They
          // get EveryCurve, All and false.
          if (thisVersion > 1)
          {
            oldContentDefinition.LegendEntryType = (LegendEntryType)reader.ReadInt32();
            _imageContents = (LegendImageContents)reader.ReadInt32();
            // This is to handle first version that didn't have the unit checkbox
            if (thisVersion == 2)
            {
              _imageContents |= LegendImageContents.Units;
              if (!oldUnitIds.Contains(ScalarIds.GraphLegendVariableName))
              {
                oldUnitIds.Add(ScalarIds.GraphLegendVariableName);
              }
              oldContentDefinition.MatchTextToCurveColor = false;
            }
            else
            {
              oldContentDefinition.MatchTextToCurveColor = reader.ReadBoolean();
            }
          }
          else
          {
            oldContentDefinition.LegendEntryType = LegendEntryType.EveryCurve;
            _imageContents = LegendImageContents.All;
            oldContentDefinition.MatchTextToCurveColor = false;
          }

          // Don't allow duplicates
          oldContentDefinition.AutomaticTextIds = LegendContentDefinition.RemoveDuplicateLegendIds(oldUnitIds);

          GraphPartsToStore whatToRead = GraphPartsToStore.All;
          // With no load information, for example a normal file load, everything is read. Only
          // GraphPresentationLoadInformation can narrow this.
          if (o != null)
          {
            GraphPresentationLoadInformation loadInformation = o as GraphPresentationLoadInformation;
            if (loadInformation != null)
            {
              whatToRead = loadInformation.PartsToLoad;
            }
          }

          // Curve overrides are present only in default-settings streams such as undo mementos.
          // This must mirror the matching check in FastWriteContent, or the stream gets out of
          // step.
          if (whatToRead == GraphPartsToStore.DefaultSettingsOnly)
          {
            bool haveCurveOverrides = reader.ReadBoolean();
            if (haveCurveOverrides)
            {
              CheckParameter.ForNull(Parent, null);
              CurvesDisplaySettings curveSettings = Parent.CurvesSettings as CurvesDisplaySettings;
              if (curveSettings != null)
              {
                read = curveSettings.CurveOverrides.Read(reader, log, o);
              }
            }
          }

          if (read)
          {
            // The base object's fields come after the legend's own header fields and before the
            // content definitions. The order must match FastWriteContent.
            read = base.Read(reader, log, o);
          }

          if (read)
          {
            read = ReadContentDefinitions(reader, log, thisVersion, o, oldContentDefinition);
          }

          if (read)
          {
            // Consumes the flag that the writer emits with WriteLegacyFormatOnly(true) just before
            // the title fields.
            if (thisVersion > 4)
            {
              reader.ReadBoolean(); // Remove with version change
            }

            // Older files keep the title defaults that SetLegendTitleDefaults set at the start of
            // the read.
            if (thisVersion > 5)
            {
              _showTitle = reader.ReadBoolean();
              _title = reader.ReadString();
              _titleJustification = (XJustification)reader.ReadInt32();
            }

            // don't limit within plot area once the legend has been moved
            LimitWithinPlotArea = HasMoved ? MovedLegendLimitWithinPlotArea : DefaultLimitWithinPlotArea;
          }
        }
      }
      finally
      {
        // Cleared even if reading throws, so that visibility changes after the read again clear
        // selection and inline editing.
        Loading = false;
      }

      return read;
    }

    private bool ReadContentDefinitions(
      BinaryReader reader, 
      Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, 
      byte thisVersion, 
      object o, 
      LegendContentDefinition oldContentDefinition)
    {
      bool read = true;

      // One for each column
      if (thisVersion > 3)
      {
        // The count written is the number of definitions, normally 16. If one definition fails to
        // read, the loop stops and the list is still padded below.
        int count = reader.ReadInt32();
        _contentDefinitions = new List<LegendContentDefinition>();
        for (int i = 0; i < count; i++)
        {
          LegendContentDefinition contentDefinition = new LegendContentDefinition();
          if (!contentDefinition.Read(reader, log, o))
          {
            read = false;
            break;
          }

          _contentDefinitions.Add(contentDefinition);
        }

        // Pads to 16 so that indexing by CurveContentType stays in range when a file holds fewer
        // definitions. The padding entries copy the definition built from the older
        // single-definition fields.
        while (_contentDefinitions.Count < 16)
        {
          _contentDefinitions.Add(new LegendContentDefinition(oldContentDefinition));
        }
      }
      else
      {
        // Use current defaults for curve per file, per zone, and per channel
        _contentDefinitions = new List<LegendContentDefinition>();
        // Files before version 4 hold one definition, so all 16 content types start from that same
        // definition.
        for (int i = 0; i < 16; i++)
        {
          _contentDefinitions.Add(new LegendContentDefinition(oldContentDefinition));
        }
      }

      return read;
    }

    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      GraphPartsToStore partsToStore = GraphPartsToStore.All;
      if (context != null)
      {
        partsToStore = (GraphPartsToStore)context;
      }

      // The write order here must match the read order in FastReadContent field for field,
      // including the fields written only for the legacy format.
      writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.LegendStyle, typeof(LegendStyle), typeof(Common.LegacyTriFileFormat.LegendStyle), (int)LegendStyle, TargetFormatFlags.LegacyFormatTri);
      writer.WriteLegacyFormatOnly(1);
      EntityId? fontId = _font.Write(writer, context);
      writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.Font, fontId);
      // The text colour of the current content type is written into the legacy colour slot. The
      // reader skips this slot.
      TAColor dummy = new TAColor(LegendTextColor);
      EntityId? textColorId = dummy.Write(writer, context);
      writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.TextColor, textColorId);
      List<Guid> ids = AutomaticTextIds;
      writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.CountInt32, ids.Count, TargetFormatFlags.LegacyFormatTri);
      writer.WriteExternalDataField(
        entityId,
        Common.LegacyTriFileFormat.Fields.AutomaticTextIds,
        Guid.NewGuid().ToString("n"),
        ids,
        (id, w) =>
        {
          foreach (Guid oneId in id)
          {
            w.Write(oneId.ToByteArray());
          }
        },
        TargetFormatFlags.LegacyFormatTri);

      writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.LegendEntryType, typeof(LegendEntryType), typeof(Common.LegacyTriFileFormat.LegendEntryType), (int)LegendEntryType, TargetFormatFlags.LegacyFormatTri);
      writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.LegendImageContents, (int)_imageContents, TargetFormatFlags.LegacyFormatTri);
      writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.MatchTextToCurveColor, MatchTextToCurveColor, TargetFormatFlags.LegacyFormatTri);
      // This must match the read side, which expects the overrides flag only when default settings
      // alone are loaded.
      if (partsToStore == GraphPartsToStore.DefaultSettingsOnly)
      {
        CheckParameter.ForNull(Parent, null);
        CurvesDisplaySettings curveSettings = Parent.CurvesSettings as CurvesDisplaySettings;
        bool saveCurveOverrides = curveSettings != null;
        writer.WriteLegacyFormatOnly(saveCurveOverrides);
        if (saveCurveOverrides)
        {
          EntityId? curveSettingsId = curveSettings.CurveOverrides.Write(writer, context);
          writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.CurveOverrides, curveSettingsId);
        }
      }

      base.Write(writer, context, entityId);

      List<LegendContentDefinition> definitions = _contentDefinitions;
      int count = definitions.Count;
      writer.WriteLegacyFormatOnly(count);

      for (int i = 0; i < count; i++)
      {
        EntityId? definitionId = definitions[i].Write(writer, context);
        // Records each definition's index so that the list can be rebuilt in CurveContentType
        // order.
        writer.WriteField(definitionId.Value, Common.LegacyTriFileFormat.Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
        writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.LegendContentDefinition, definitionId);
      }

      // version 6 - title
      writer.WriteLegacyFormatOnly(true);
      writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.ShowTitle, _showTitle, TargetFormatFlags.LegacyFormatTri);
      // A null title is stored as an empty string.
      writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.Title, !string.IsNullOrEmpty(_title) ? _title : string.Empty, TargetFormatFlags.LegacyFormatTri);
      writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.TitleXJustification, typeof(XJustification), typeof(Common.LegacyTriFileFormat.XJustification), (int)_titleJustification, TargetFormatFlags.LegacyFormatTri);
    }

    /// <summary>
    /// Used when writing a new file
    /// </summary>
    [Browsable(false)]
    public byte Version => SerializationVersion;

    /// <summary>
    /// Read the presentation from stream
    /// </summary>
    /// <param name="reader">Stream to read presentation from</param>
    /// <param name="log">The log to write to, if any.</param>
    /// <param name="o">Object being read (for use in error messages)</param>
    /// <returns>Whether read worked</returns>
    public override bool Read(BinaryReader reader, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
    {
      FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
      byte foundVersion;
      int foundDataTypeId;
      bool success = helper.PreRead(out foundVersion, out foundDataTypeId);
      if (success)
      {
        success = FastReadContent(reader, log, foundVersion, o);
        helper.PostRead();
      }
      return success;
    }

    /// <summary>
    /// Writes the object to a stream.
    /// </summary>
    /// <param name="writer">Stream to write the object to.</param>
    /// <param name="context">The graph state context.</param>
    /// <param name="entityIdToUse">The entity ID to use.</param>
    /// <param name="elementKeyword">The element keyword to use.</param>
    /// <returns>Id used for writing if tracked this way, otherwise <c>null</c>.</returns>
    public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
    {
	    return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
    }

    #endregion FastSerialization

    /// <summary>
    /// Handler for visibility changed - updates selection and resets all selections.
    /// </summary>
    protected override void OnVisibilityChanged()
    {
      base.OnVisibilityChanged();
      // A hidden legend cannot stay selected or in inline editing. This is skipped while loading,
      // when visibility changes are not user actions.
      if (!Visible && !Loading)
      {
        IsSelected = false;
        IsInlineEditing = false;
      }
    }

    #region Private Methods - Settings Changes

    /// <summary>Start the process of changing a legend setting (so it can be undone)</summary>
    /// <param name="propertyName">Name of specific property being changed</param>
    /// <param name="comparisonValue">Value to compare against to see if actually changed</param>
    /// <returns>Graph Command if any of the text items might really be changed</returns>
    private GraphCommand StartChangeLegendSettings([Localizable(false)] string propertyName, object comparisonValue = null)
    {
      GraphCommand command = null;
      // No command is created when undo is not being recorded. CompleteChangeLegendSettings
      // accepts null and still raises the settings change.
      if (Parent != null && Parent.AddCommandToUndo)
      {
        command = new GraphCommandAutoStore(this, GraphAction.LegendSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName))
        {
          ComparisonValue = comparisonValue,
          UndoSelectionType = IsSelected ? CommandSelectionType.Single : CommandSelectionType.None
        };
      }

      return command;
    }

    /// <summary>
    /// Complete the legend settings change after changing its font, calling OnSettingsChanged(), if needed
    /// </summary>
    /// <param name="command">Legend command to work with</param>
    /// <param name="needsResizing">Does object need resizing?</param>
    /// <param name="visibilityChanged">Use <see cref="ObjectVisibilityChanged.Yes"/> if the object visibility has changed as a result of change.</param>
    private void CompleteChangeLegendSettings(GraphCommand command, ObjectNeedsResizing needsResizing, ObjectVisibilityChanged visibilityChanged = ObjectVisibilityChanged.No)
    {
      if (command != null)
      {
        // Only default settings are stored in the memento, which matches what LoadMemento reads
        // back.
        command.StoreMementoNew(this, GraphPartsToStore.DefaultSettingsOnly);
      }

      OnSettingsChanged(new ObjectSettingsEventArgs(needsResizing, visibilityChanged, command));
    }

    /// <summary>Complete the legend entry text color change after the legend has been updated</summary>
    /// <param name="value">Color to change to</param>
    /// <param name="command">Graph command to associated with change</param>
    private void CompleteChangeTextColor(Color value, GraphCommand command)
    {
      ContentDefinition.LegendTextColor = value;
      LegendDisplay display = DisplayObject as LegendDisplay;
      if (display != null)
      {
        display.ReplaceTextColor(value);
      }

      CompleteChangeLegendSettings(command, ObjectNeedsResizing.No);
    }

    #endregion Private Methods - Settings Changes

    /// <summary>
    /// Resets all of the settings for this object to their defaults.
    /// </summary>
    public override void ResetToDefaults()
    {
      GraphObjectResetEventArgs e = new GraphObjectResetEventArgs(this);
      // The reset is recorded for undo under the legend settings action before the defaults are
      // applied.
      OnBeforeResetToDefaults(e, GraphAction.LegendSettingsChanged, "Legend_Reset");

      base.ResetToDefaults();
      SetLegendDefaults();
      LimitWithinPlotArea = DefaultLimitWithinPlotArea;

      OnAfterResetToDefaults(e);
    }

    /// <summary>Undo or Redo - load settings from memento</summary>
    /// <param name="stream">Memento steam</param>
    public override void LoadMemento(Stream stream)
    {
      // Reads only the default-settings part. The location is then recomputed, because the memento
      // does not restore the display's place.
      GraphCommand.LoadMemento(stream, this, new GraphPresentationLoadInformation { PartsToLoad = GraphPartsToStore.DefaultSettingsOnly });
      DisplayObject.ResetLocation();
      ClearCache();
      ForceReposition();
    }

    /// <summary>
    /// The name of this object when referred to in the user interface
    /// </summary>
    public override string ObjectName =>  Resources.Legend_Name; 

    /// <summary>Sets properties to default vaues</summary>
    private void SetLegendDefaults()
    {
      _style = LegendStyle.Column;
      _font = FontSettings.GetDefaultFontSettings(12f);
      BorderStyle = BorderStyle.None;
      Transparency = 0;
      LimitWithinPlotArea = LimitWithinFlags.AllInside;
      XPosition = XDisplayPosition.Right;
      YPosition = YDisplayPosition.Top;

      _imageContents = LegendImageContents.AllExcludingUnits;
      SetLegendTitleDefaults();
      InitializeContentDefinitions();
    }

    private void SetLegendTitleDefaults()
    {
      _showTitle = false;
      _title = Resources.DefaultLegendTitle;
      _titleJustification = XJustification.Center;
    }

    /// <summary>
    /// The order of entries is the index order used by ContentDefinition, one entry per curve
    /// content type, 16 in all. Reordering them changes which settings each graph type gets,
    /// including those in saved files.
    /// </summary>
    private void InitializeContentDefinitions()
    {
      _contentDefinitions = new List<LegendContentDefinition>();

      // Per curve
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black, 
        true,
        new List<Guid> { ScalarIds.GraphLegendFileName, ScalarIds.GraphLegendZoneName, ScalarIds.GraphLegendVariableName },
        LegendEntryType.EveryCurve));

      // Per file
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black, 
        true,
        new List<Guid> { ScalarIds.GraphLegendFileName, ScalarIds.GraphLegendZoneName },
        LegendEntryType.EveryCurve));

      // Per file all curves
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black, 
        false,
        new List<Guid> { ScalarIds.GraphLegendFileName },
        LegendEntryType.OnePerFile));

      // Sort of a waste but covers a corner case in creating graph templates in code
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black, 
        false,
        new List<Guid> { ScalarIds.GraphLegendFileName },
        LegendEntryType.OnePerFile));

      // Per zone all curves
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black, 
        false,
        new List<Guid> { ScalarIds.GraphLegendZoneName },
        LegendEntryType.OnePerZone));

      // Sort of a waste but covers a corner case in creating graph templates in code
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        false, 
        new List<Guid> { ScalarIds.GraphLegendZoneName},
        LegendEntryType.OnePerZone));

      // Per channel
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        true,
        new List<Guid> { ScalarIds.GraphLegendVariableName },
        LegendEntryType.EveryCurve));

      // Per curve (with defaults for per file now - taken from previous legend settings)
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        true,
        new List<Guid> { ScalarIds.GraphLegendVariableName },
        LegendEntryType.EveryCurve));

      // Per file (with defaults for per file now - taken from previous legend settings)
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        true,
        new List<Guid> { ScalarIds.GraphLegendFileName },
        LegendEntryType.OnePerFile));

      // Per file all curves (with defaults for per file now - taken from previous legend settings)
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        true,
        new List<Guid> { ScalarIds.GraphLegendFileName },
        LegendEntryType.OnePerFile));

      // Sort of a waste but covers a corner case in creating graph templates in code
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        true,
        new List<Guid> { ScalarIds.GraphLegendFileName },
        LegendEntryType.OnePerFile));

      // Sort of a waste but covers a corner case in creating graph templates in code
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        true,
        new List<Guid> { ScalarIds.GraphLegendFileName },
        LegendEntryType.OnePerFile));

      // Per zone all curves
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        true,
        new List<Guid> { ScalarIds.GraphLegendZoneName },
        LegendEntryType.OnePerZone));

      // Sort of a waste but covers a corner case in creating graph templates in code
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        true,
        new List<Guid> { ScalarIds.GraphLegendZoneName },
        LegendEntryType.OnePerZone));

      // Per curve (with defaults for per channel now - taken from previous legend settings)
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        true,
        new List<Guid> { ScalarIds.GraphLegendVariableName },
        LegendEntryType.EveryCurve));

      // Sort of a waste but covers a corner case in creating graph templates in code
      _contentDefinitions.Add(new LegendContentDefinition(
        Color.Black,
        false,
        new List<Guid> { ScalarIds.GraphLegendFileName },
        LegendEntryType.OnePerFile));
      
      // When the constructor runs, Parent may still be null, so the limit falls back to 30.
      ApplyMaxLegendEntriesDefaultToAllContentDefinitions();
    }

    /// <summary>
    /// Apply default legend entry limit from user preferences if there are any
    /// </summary>
    public void ApplyNewGraphLegendEntryLimitFromUserPreference()
    {
      ApplyMaxLegendEntriesDefaultToAllContentDefinitions();
    }

    private void ApplyMaxLegendEntriesDefaultToAllContentDefinitions()
    {
      // The fallback of 30 is used when there is no parent or no options. Otherwise the user's
      // default for new graphs applies.
      int limit = 30;
      if (Parent?.Options != null)
      {
        limit = Parent.Options.DefaultMaxLegendEntriesForNewGraphs;
      }
      
      ApplyMaxDisplayedLegendItemsToAllContentDefinitions(limit);
    }

    private void ApplyMaxDisplayedLegendItemsToAllContentDefinitions(int limit)
    {
      for (int i = 0; i < _contentDefinitions.Count; i++)
      {
        _contentDefinitions[i].MaxDisplayedLegendItems = limit;
      }
    }

    private bool AllContentDefinitionsHaveMaxDisplayedLegendItems(int limit)
    {
      for (int i = 0; i < _contentDefinitions.Count; i++)
      {
        if (_contentDefinitions[i].MaxDisplayedLegendItems != limit)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Must be implemented by all objects - an optional/empty implementation is fine
    /// </summary>
    protected override void CompleteResetToDefaults()
    {
      LegendDisplay display = DisplayObject as LegendDisplay;
      if (display != null)
      {
        display.OnDisplaySettingsChanged();
      }

      base.CompleteResetToDefaults();
    }

    /// <summary>
    /// Must be implemented by all objects - an optional/empty implementation is fine
    /// </summary>
    protected override void OnFirstMove()
    {
      // After the first drag, the legend may extend outside the plot area. Reads restore this
      // setting from HasMoved.
      LimitWithinPlotArea = MovedLegendLimitWithinPlotArea;
    }

    /// <summary>Make menu item visible and checked based on current status.</summary>
    /// <param name="mi">Menu item to work with</param>
    /// <param name="selection"> selection to test commands toggles controlled by selection state of other objects</param>
    /// <returns>True if functionality handled, false otherwise</returns>
    public override bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
    {
      bool functionalityUsed = false;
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
          functionalityUsed = TweakFontCommands(mi);
          break;

        case "GraphLegendTextColorPicker":
          mi.Enabled = !IsInlineEditing;
          mi.Visible = true;
          functionalityUsed = true;
          break;

        case "GraphLegendTextColorPickerGallery":
        case "GraphLegendTextColorPickerItem":
          LegendTextColorPickerHandler.TweakMenuItem(mi, !IsInlineEditing && Displayed);
          functionalityUsed = true;
          break;

        case "TextColorPickerMenu":
        case "TextColorPicker":
          ColorPickerGalleryHandler handler = new ColorPickerGalleryHandler("TextColorPickerMenu", "TextColorPicker");
          handler.TweakMenuItem(mi, true);
          functionalityUsed = true;
          break;

        case "TextColor":
        case "BackgroundColorPicker":
        case "BackgroundColor":
          functionalityUsed = TweakColorCommands(mi);
          break;

        case "GraphObjectHide":
          // Only enabled, because hiding works as a toggle on visibility.
          mi.Enabled = true; // Uses toggle, not Visible = true
          functionalityUsed = true;
          break;

        case "GraphLegendFileName": // Check Box
          TweakAutomaticTextIdsMenuItem(mi, ScalarIds.GraphLegendFileName);
          functionalityUsed = true;
          break;
        case "GraphLegendStepName":
          TweakAutomaticTextIdsMenuItem(mi, ScalarIds.GraphLegendZoneName);
          functionalityUsed = true;
          break;
        case "GraphLegendVariable":
          // Variable names only apply when every curve has its own entry.
          if (LegendEntryType == LegendEntryType.EveryCurve)
          {
            TweakAutomaticTextIdsMenuItem(mi, ScalarIds.GraphLegendVariableName);
          }
          else
          {
            mi.Enabled = false;
            mi.Checked = false;
          }

          functionalityUsed = true;
          break;

        case "GraphLegendUnits":
          TweakLegendUnits(mi);
          functionalityUsed = true;
          break;

        case "GraphLegendSampleName":
          TweakAutomaticTextIdsMenuItem(mi, ScalarIds.GraphLegendSampleName);
          functionalityUsed = true;
          break;

        case "GraphLegendEveryCurve": // Radio Buttons
          TweakEntryTypeMenuItem(mi, LegendEntryType.EveryCurve);
          functionalityUsed = true;
          break;

        case "GraphLegendOnePerFile":
          TweakEntryTypeMenuItem(mi, LegendEntryType.OnePerFile);
          functionalityUsed = true;
          break;
            case "GraphLegendOnePerStep":
          TweakEntryTypeMenuItem(mi, LegendEntryType.OnePerZone);
          functionalityUsed = true;
          break;

        case "GraphLegendDisplayItems":
          TweakAdditionalOptionMenuItems(mi);
          functionalityUsed = true;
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
          TweakAdditionalOptionMenuItem(mi);
          functionalityUsed = true;
          break;

        case "GraphLegendUseCurveColor":
          mi.Enabled = Displayed;
          mi.Checked = MatchTextToCurveColor;
          mi.Visible = GetDoShowUseCurveColor();
          functionalityUsed = true;
          break;

        case "GraphLegendUseCurveColorMenu":
          mi.Enabled = true;
          mi.Visible = GetDoShowUseCurveColor();
          functionalityUsed = true;
          break;

        // functionalityUsed stays false here so that the base class also tweaks these items.
        case "GraphLegendEntryType":
        case "GraphLegendTextColor":
          mi.Enabled = Displayed;
          break;

        case "GraphEndEditAnnotation":
          mi.Enabled = IsInlineEditing;
          functionalityUsed = true;
          break;

        case "GraphLegendMaxDisplayedLegendItems":
          mi.Enabled = Displayed;
          mi.Text = string.Format(CultureInfo.CurrentCulture, Resources.LegendMaxDisplayedLegendItems_MenuFormat, MaxDisplayedLegendItems);
          functionalityUsed = true;
          break;

        case "GraphLegendShowTitle":
          mi.Checked = LegendShowTitle;
          mi.Enabled = Displayed;
          functionalityUsed = true;
          break;

        case "GraphLegendTitleJustifyLeft":
          TweakTitleJustification(mi, XJustification.Left);
          functionalityUsed = true;
          break;
        case "GraphLegendTitleJustifyCenter":
          TweakTitleJustification(mi, XJustification.Center);
          functionalityUsed = true;
          break;
        case "GraphLegendTitleJustifyRight":
          TweakTitleJustification(mi, XJustification.Right);
          functionalityUsed = true;
          break;

      }

      if (!functionalityUsed)
      {
        functionalityUsed = base.TweakMenuItem(mi, selection);
      }

      return functionalityUsed;
    }

    /// <summary>
    /// With one entry per curve the curve colour is always meaningful. Grouped entries can only
    /// take a colour when colour is what tells the files or zones apart, either through the
    /// automatic style setting or through the manual styles.
    /// </summary>
    private bool GetDoShowUseCurveColor()
    {
      bool enable = false;
      if (LegendEntryType == LegendEntryType.EveryCurve)
      {
        enable = true;
      }
      else
      {
        // Parent is dereferenced without a null check, so this is reached only with a parent.
        CurvesDisplaySettings curveSettings = Parent.CurvesSettings as CurvesDisplaySettings;
        if (curveSettings != null)
        {
          if (curveSettings.AutoGenerateStyle)
          {
            if (LegendEntryType == LegendEntryType.OnePerZone)
            {
              enable = curveSettings.AutomaticZoneSelection == CurveStyleSettings.Color;
            }
            else
            {
              enable = curveSettings.AutomaticFileSelection == CurveStyleSettings.Color;
            }
          }
          else
          {
            enable = (curveSettings.ManualUsingStyles & CurveStyleSettings.Color) != 0;
          }
        }
      }

      return enable;
    }

    private void TweakTitleJustification(MenuItemWrapper mi, XJustification whatToTest) 
    { 
      mi.Checked = LegendTitleJustification == whatToTest; 
      // Justification only applies while the title is shown.
      mi.Enabled = LegendShowTitle && Displayed;
    }

    private void TweakLegendUnits(MenuItemWrapper mi)
    {
      if (LegendEntryType == LegendEntryType.EveryCurve)
      {
        // Units are shown with the variable name, so they need per-curve entries that include it.
        if (AutomaticTextIds.Contains(ScalarIds.GraphLegendVariableName))
        {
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

    /// <summary>Make menu item visible and checked based on current status.</summary>
    /// <param name="mi">Menu item to work with</param>
    /// <returns>True if functionality handled, false otherwise</returns>
    private bool TweakFontCommands(MenuItemWrapper mi)
    {
      bool functionalityUsed = false;
      if (IsSelected)
      {
        // Prevent reentrant tweak because changing font turns off then back on other things that control the menu item enabled state
        bool savedIsTweakingMenuItem = IsTweakingMenuItem;
        try
        {
          IsTweakingMenuItem = true;
          if (IsInlineEditing)
          {
            functionalityUsed = InlineEditSupport.TweakMenuItem(mi, this, Resources.LegendDefinition_TweakFontCommands__Legend_Text_Selection_);
          }
          else
          {
            string toolTipTitle = InlineEditSupport.GetToolTipTitle(mi, Resources.LegendDefinition_TweakFontCommands__Legend_all_entries_);
            switch (mi.MenuCmd)
            {
              case "FontFamily":
                TweakFontName(mi);
                mi.Enabled = true;
                functionalityUsed = true;
                break;

              case "FontSize":
                TweakFontSize(mi);
                mi.Enabled = true;
                functionalityUsed = true;
                break;

              case "FontLarger":
              case "FontSmaller":
                mi.Enabled = true;
                functionalityUsed = true;
                break;

              case "FontBold":
                TweakFontStyle(mi, FontStyle.Bold, toolTipTitle);
                functionalityUsed = true;
                break;

              case "FontItalic":
                TweakFontStyle(mi, FontStyle.Italic, toolTipTitle);
                functionalityUsed = true;
                break;

              case "FontUnderline":
                TweakFontStyle(mi, FontStyle.Underline, toolTipTitle);
                functionalityUsed = true;
                break;

              case "FontFamilyItems":
                if (Parent != null)
                {
                  FontHandler.TweakFontFamilyItems(mi, Parent?.ParentControl);
                  mi.Enabled = true;
                }
   
                functionalityUsed = true;
                break;
              case "FontFamilyItem":
                mi.Enabled = true;
                functionalityUsed = true;
                break;
            }

            if (functionalityUsed)
            {
              mi.FeatureName = toolTipTitle;
            }
          }
        }
        finally
        {
          IsTweakingMenuItem = savedIsTweakingMenuItem;
        }
      }

      return functionalityUsed;
    }

    /// <summary>Toggle the font name based on the selection </summary>
    /// <param name="mi">Menu item to work with</param>
    private void TweakFontName(MenuItemWrapper mi)
    {
      bool allTextHaveSameFontName = true;
      LegendDisplay display = DisplayObject as LegendDisplay;
      if (display != null)
      {
        allTextHaveSameFontName = display.GetAllFontsSameName();
      }

      FontHandler.TweakFontName(mi, _font.FontName, Parent?.ParentControl, allTextHaveSameFontName);
    }

    /// <summary>Sets the enable/check/hide state of a the font size menu item.</summary>
    /// <param name="mi">Menu item to work with</param>
    private void TweakFontSize(MenuItemWrapper mi)
    {
      bool allTextHaveSameSize = true;
      LegendDisplay display = DisplayObject as LegendDisplay;
      if (display != null)
      {
        allTextHaveSameSize = display.GetAllFontsSameSize();
      }
      FontHandler.TweakFontSize(mi, this, allTextHaveSameSize);
    }

    /// <summary>Sets the enable/check/hide state of a the font style menu item.</summary>
    /// <param name="mi">Menu item to work with</param>
    /// <param name="fontStyle">Font style to use</param>
    /// <param name="toolTipTitle">Tool tip title</param>
    private void TweakFontStyle(MenuItemWrapper mi, FontStyle fontStyle, string toolTipTitle)
    {
      LegendDisplay display = DisplayObject as LegendDisplay;
      if (display != null)
      {  
        FontHandler.TweakFontStyle(mi, Font, fontStyle, toolTipTitle, display.GetAllFontsSameStyle(fontStyle));
      }
    }

    /// <summary>
    /// Make menu item visible and checked based on current status.
    /// </summary>
    /// <param name="mi">Menu item to work with</param>
    /// <returns>True if functionality handled, false otherwise</returns>
    private bool TweakColorCommands(MenuItemWrapper mi)
    {
      bool functionalityUsed = false;
      // The plain text colour command stays disabled. The legend's colour comes from its own
      // picker or from curve matching.
      if (IsSelected && Parent != null)
      {
        if (IsInlineEditing)
        {
          functionalityUsed = InlineEditSupport.TweakMenuItem(mi, this, ItemTextSelection);
        }
        else
        {
          switch (mi.MenuCmd)
          {
            case "TextColor":
              // Controlled by automatic text color setting, not here
              mi.Enabled = false;
              functionalityUsed = true;
              break;
          }
        }
      }

      return functionalityUsed;
    }

    private void TweakAdditionalOptionMenuItems(MenuItemWrapper mi)
    {
      bool haveToShow = false;
      List<LegendIdInformation> available = CachedAvailableLegendIds;
      if (available != null && available.Count > 0)
      {
        haveToShow = true;
      }

      mi.Enabled = haveToShow && Displayed;
      mi.Visible = haveToShow;
    }

    private void TweakAdditionalOptionMenuItem(MenuItemWrapper mi)
    {
      bool itemUsed = false;
      if (mi.MenuCmd.Length > 0)
      {
        int itemNumber = GetEntryNumberFromCommand(mi.MenuCmd);
        if (itemNumber >= 0)
        {
          List<LegendIdInformation> available = CachedAvailableLegendIds;
          if (available != null && itemNumber < available.Count)
          {
            mi.Text = available[itemNumber].Description;
            mi.Checked = AutomaticTextIds.Contains(available[itemNumber].Id);
            itemUsed = true;
          }
        }
      }

      mi.Visible = itemUsed;
      mi.Enabled = itemUsed && Displayed;
    }

    private int GetEntryNumberFromCommand(string commandName)
    {
      // A result of -1 makes callers hide or ignore the item.
      int itemNumber = -1; // Tells the caller not recognized as one of our own menu items after all
      if (commandName.Length > 0)
      {
        // Only the last character is parsed. For example, GraphLegendDisplayItem7 gives 7, so at
        // most 10 extra items can be addressed. A non-digit gives -1.
        string numericPart = commandName.Substring(commandName.Length - 1);
        if (!int.TryParse(numericPart, NumberStyles.Integer, CultureInfo.InvariantCulture, out itemNumber))
        {
          itemNumber = -1;
        }
      }

      return itemNumber;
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

    /// <summary>Test is the command is supported by the child graph component</summary>
    /// <param name="command">Command to test</param>
    /// <param name="selection">Objects to process the command for.</param>
    /// <returns>True if this object has handled the command, false otherwise</returns>
    public override bool IsCommandSupported(string command, IGraphSelectionCollection selection)
    {
      bool functionalityUsed = InlineEditSupport.IsCommandSupported(command);
      if (!functionalityUsed)
      {
        functionalityUsed = command == "GraphObjectHide" || base.IsCommandSupported(command, selection);
      }

      return functionalityUsed;
    }

    /// <summary>Handle commands assigned to us</summary>
    /// <param name="mi">Menu item that triggered the command</param>
    /// <param name="selection">Objects to process the command for.</param>
    /// <returns>True if this object has handled the command, false otherwise</returns>
    public override bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
    {
      bool functionalityUsed = false;
      string menuCommand = mi.MenuCmd;
      switch (menuCommand)
      {
        case "GraphObjectHide":
          Visible = false;
          functionalityUsed = true;
          break;

        case "FontFamilyItem":
        case "FontFamily":
          // While tweaking, the ribbon may set the font combo, and that raises this command. It
          // must not be taken as a user change.
          if (!IsTweakingMenuItem)
          {
            FontHandler.ChangeFontName(mi, this, true);
          }

          functionalityUsed = true;
          break;

        case "FontLarger":
          functionalityUsed = IncreaseFontSize();
          break;

        case "FontSmaller":
          functionalityUsed = DecreaseFontSize();
          break;

        case "AlignLeft":
        case "AlignCenter":
        case "AlignRight":
          // No longer supported, but don't allow them to fall through
          functionalityUsed = true;
          break;

        case "FontBold":
          functionalityUsed = ToggleFontStyle(mi, FontStyle.Bold, selection);
          break;

        case "FontItalic":
          functionalityUsed = ToggleFontStyle(mi, FontStyle.Italic, selection);
          break;

        case "FontUnderline":
          functionalityUsed = ToggleFontStyle(mi, FontStyle.Underline, selection);
          break;

        case "Superscript":
        case "Subscript":
          if (IsInlineEditing)
          {
            LegendDisplay display = DisplayObject as LegendDisplay;
            if (display != null)
            {
              BeforeInlineEditFontChanged();
              functionalityUsed = display.HandleInlineEditingCommand(mi, selection);
              if (functionalityUsed)
              {
                OnInlineEditFontChanged();
              }
            }
          }

          break;

        case "GraphLegendFileName":
          HandleCommandAutomaticTextIds(ScalarIds.GraphLegendFileName);
          functionalityUsed = true;
          break;
        case "GraphLegendStepName":
          HandleCommandAutomaticTextIds(ScalarIds.GraphLegendZoneName);
          functionalityUsed = true;
          break;
        case "GraphLegendVariable":
          HandleCommandAutomaticTextIds(ScalarIds.GraphLegendVariableName);
          functionalityUsed = true;
          break;
        case "GraphLegendUnits":
          HandleCommandDisplayUnits();
          functionalityUsed = true;
          break;
        case "GraphLegendSampleName":
          HandleCommandAutomaticTextIds(ScalarIds.GraphLegendSampleName);
          functionalityUsed = true;
          break;

        case "GraphLegendEveryCurve":
          ChangeLegendEntryType(LegendEntryType.EveryCurve);
          functionalityUsed = true;
          break;

        case "GraphLegendOnePerFile":
          ChangeLegendEntryType(LegendEntryType.OnePerFile);
          functionalityUsed = true;
          break;
        case "GraphLegendOnePerStep":
          ChangeLegendEntryType(LegendEntryType.OnePerZone);
          functionalityUsed = true;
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
          functionalityUsed = true;
          break;

        case "GraphLegendUseCurveColor":
          MatchTextToCurveColor = !MatchTextToCurveColor;
          OnLegendChanged();
          functionalityUsed = true;
          break;

        case "GraphEndEditAnnotation":
          if (IsInlineEditing)
          {
            CheckParameter.ForNull(Parent, null);
            Parent.FinishInlineEditing();
          }

          functionalityUsed = true;
          break;

        case "GraphLegendTextColorPickerItem":
          HandleLegendTextColorPicked(mi);
          functionalityUsed = true;
          break;

        case "GraphLegendMaxDisplayedLegendItems":
          HandleCommandMaxDisplayedLegendItems();
          functionalityUsed = true;
          break;

        case "GraphLegendShowTitle":
          LegendShowTitle = !LegendShowTitle;
          OnLegendChanged();
          functionalityUsed = true;
          break;

        case "GraphLegendTitleJustifyLeft":
          LegendTitleJustification = XJustification.Left;
          functionalityUsed = true;
          break;
        case "GraphLegendTitleJustifyCenter":
          LegendTitleJustification = XJustification.Center;
          functionalityUsed = true;
          break;
        case "GraphLegendTitleJustifyRight":
          LegendTitleJustification = XJustification.Right;
          functionalityUsed = true;
          break;

        default:
          functionalityUsed = base.HandleCommand(mi, selection);
          break;
      }

      return functionalityUsed;
    }

    private void HandleCommandMaxDisplayedLegendItems()
    {
      IWin32Window parent = Parent?.ParentControl;
      using (LegendMaxDisplayedLegendItemsForm form = new LegendMaxDisplayedLegendItemsForm(MaxDisplayedLegendItems, parent))
      {
        if (form.ShowDialog(parent) == DialogResult.OK)
        {
          MaxDisplayedLegendItems = form.Value;
        }
      }
    }

    private void ChangeLegendEntryType(LegendEntryType entryType)
    {
      // The setter does nothing when the type is unchanged, so no legend change is signalled then.
      bool sameType = LegendEntryType == entryType;
      LegendEntryType = entryType;
      if (!sameType)
      {
        OnLegendChanged();
      }
    }

    private void HandleLegendTextColorPicked(MenuItemWrapper mi)
    {
      LegendTextColor = LegendTextColorPickerHandler.GetColor(mi);
      OnLegendChanged();
      // During a preview the legend is not forced visible, so the preview leaves the visibility
      // unchanged.
      if (Parent != null && Parent.PreviewOperation == null)
      {
        Visible = true;
      }
    }

    private bool ToggleFontStyle(MenuItemWrapper mi, FontStyle fontStyle, IGraphSelectionCollection selection)
    {
      bool functionalityUsed = false;
      if (IsSelected)
      {
        if (IsInlineEditing)
        {
          LegendDisplay display = DisplayObject as LegendDisplay;
          if (display != null)
          {
            BeforeInlineEditFontChanged();
            functionalityUsed = display.HandleInlineEditingCommand(mi, selection);
            if (functionalityUsed)
            {
              OnInlineEditFontChanged();
            }
          }
        }
        else
        {
          ToggleFontStyle(fontStyle);
          functionalityUsed = true;
        }
      }

      return functionalityUsed;
    }

    private void ToggleFontStyle(FontStyle fontStyle)
    {
      FontSettings font = FontHandler.ToggleStyle(Font, fontStyle);
      LegendDisplay display = DisplayObject as LegendDisplay;
      if (display != null)
      {
        GraphCommand command = StartChangeLegendSettings("LegendFont");
        // The previous settings let the display replace only text that still matched the old font,
        // so entries edited one by one keep their style.
        FontSettings originalSettings = _font;
        _font = font;
        // GetFont creates a system font, which is disposed once the display has used it.
        using (Font systemFont = _font.GetFont())
        {
          display.ReplaceFontStyle(originalSettings, systemFont, fontStyle);
        }

        AutoSizeOnce = true;
        CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
      }
    }

    private void HandleAdditionalOptionMenuItem(string commandName)
    {
      // Inexpensive additional check to protect against bad command names sent to our XML menus
      int itemNumber = GetEntryNumberFromCommand(commandName);
      if (itemNumber >= 0)
      {
        List<LegendIdInformation> available = CachedAvailableLegendIds;
        if (available != null && itemNumber < available.Count)
        {
          HandleCommandAutomaticTextIds(available[itemNumber].Id);
        }
      }
    }

    private void HandleCommandDisplayUnits()
    {
      // Runs before the change, so the user can decide whether hand-edited entries survive.
      PromptKeepEditedEntries();

      // If exists then remove, if not add it.
      LegendImageContents originalImageContents = LegendImageContents;
      if ((originalImageContents & LegendImageContents.Units) != 0)
      {
        LegendImageContents = originalImageContents & ~LegendImageContents.Units;
      }
      else
      {
        LegendImageContents = originalImageContents | LegendImageContents.Units;
      }

      OnLegendChanged();

      Visible = true;
    }

    private void HandleCommandAutomaticTextIds(Guid scalarId)
    {
      // Create a new list so that changes to it don't also change the other collection
      List<Guid> newAutomaticTextIds = new List<Guid>(AutomaticTextIds);

      if (newAutomaticTextIds.Contains(scalarId))
      {
        // Remove deletes the first match only. Ids were de-duplicated on read, so this removes the
        // id.
        newAutomaticTextIds.Remove(scalarId);
      }
      else
      {
        newAutomaticTextIds.Add(scalarId);
      }

      PromptKeepEditedEntries();

      AutomaticTextIds = newAutomaticTextIds;
      OnLegendChanged();

      Visible = true;
    }

    private void PromptKeepEditedEntries()
    {
      CurvesDisplaySettings curveSettings = Parent.CurvesSettings as CurvesDisplaySettings;
      if (curveSettings != null)
      {
        // Special overrides belong to the legend and the curve shapes. They are neither counted
        // nor cleared.
        int originalOverrides = curveSettings.CurveOverrides.CountExcludingSpecial();
        if (originalOverrides > 0)
        {
          if (Parent != null && Parent.ParentControl != null)
          {
            DialogResult result = TAMessageBox.Show(
              Parent.ParentControl,
              Resources.Legend_Title,
              Resources.OverwriteLegendChanges,
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question,
              () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Graph_ModalDialogDefaultResultProvider>().CommonComponents_Graph_Legend_GetOverwriteLegendChangesConfirmation());

            // Yes keeps the edited entries. No discards them. Without a parent control, no prompt
            // is shown and nothing is cleared.
            if (result == DialogResult.No)
            {
              // Get rid of any overrides except for those related to the Legend and dependent on curve shapes
              curveSettings.CurveOverrides.ClearExceptSpecial();
            }
          }
        }
      }
    }

    #region Font Menu



    /// <summary>
    /// Respond to a color menu item being selected.
    /// </summary>
    /// <param name="mi">Menu item that was selected.</param>
    /// <param name="color">Color the user requested (can be transparent - represents the color none).</param>
    /// <param name="selection">Objects to process the command for.</param>
    /// <returns>True if this object has handled the command, false otherwise</returns>
    public override bool ColorPicked(MenuItemWrapper mi, Color color, IGraphSelectionCollection selection)
    {
      bool functionalityUsed = false;
      switch (mi.MenuCmd)
      {
        // To support behavior while inline editing
        case "TextColorPicker":
        case "BackgroundColorPicker":
          if (IsInlineEditing)
          {
            LegendDisplay display = DisplayObject as LegendDisplay;
            if (display != null)
            {
              display.ColorPicked(mi, color, selection);
            }

            functionalityUsed = true;
          }

          break;

        case "GraphLegendTextColorPicker":
          LegendTextColor = color;
          OnLegendChanged();
          functionalityUsed = true;
          break;
      }

      if (!functionalityUsed)
      {
        functionalityUsed = base.ColorPicked(mi, color, selection);
      }

      return functionalityUsed;
    }

    /// <summary> Test if the command is previewable.</summary>
    /// <param name="command">Command to check.</param>
    /// <param name="selection">selection to test commands toggles controlled by selection state of other objects</param>
    /// <returns> True if previewable, false if not.</returns>
    public override bool IsCommandPreviewable(string command, IGraphSelectionCollection selection)
    {
      bool functionalityUsed = false;
      switch (command)
      {
        case "FontSize":
        case "TextColorPicker":
        case "GraphLegendTextColorPickerItem":
        case "GraphLegendTextColorPicker":
          functionalityUsed = true;
          break;
      }

      if (!functionalityUsed)
      {
        functionalityUsed = base.IsCommandPreviewable(command, selection);
      }

      return functionalityUsed;
    }

    /// <summary>
    /// Respond to selected item in combobox changing.
    /// </summary>
    /// <param name="mi">Menu item that was selected.</param>
    /// <param name="selection">selection.</param>
    /// <returns>True if functionality handled, false if not.</returns>
    public override bool SelectedItemChanged(MenuItemWrapper mi, IGraphSelectionCollection selection)
    {
      bool functionalityUsed;
      switch (mi.MenuCmd)
      {
        case "FontSize":
          // Setting the combo value during a tweak raises this event, and it must not change the
          // font.
          if (!IsTweakingMenuItem)
          {
            FontHandler.SelectedItemChangedFontSize(mi.ContainedClass, this);
          }

          functionalityUsed = true;
          break;

        case "FontFamily":
          if (!IsTweakingMenuItem)
          {
            FontHandler.ChangeFontName(mi, this, true);
          }

          functionalityUsed = true;
          break;

        default:
          functionalityUsed = base.SelectedItemChanged(mi, selection);
          break;
      }

      return functionalityUsed;
    }

    /// <summary>Increase font size if the selected</summary>
    /// <returns>Whether we successfully handled the command</returns>
    private bool IncreaseFontSize()
    {
      bool functionalityUsed = false;
      if (IsSelected)
      {

        FontSize = FontHandler.IncreaseFontSize(FontSize);
        functionalityUsed = true;
      }

      return functionalityUsed;
    }

    /// <summary>Decrease font size if the selected</summary>
    /// <returns>Whether we successfully handled the command</returns>
    private bool DecreaseFontSize()
    {
      bool functionalityUsed = false;
      if (IsSelected)
      {

        FontSize = FontHandler.DecreaseFontSize(FontSize);
        functionalityUsed = true;
      }

      return functionalityUsed;
    }

    #endregion Font Menu

    /// <summary>Gets the graph curve that the user has selected from our legend, if any.</summary>
    [Browsable(false)]
    public IGraphCurve Curve
    {
      get
      {
        IGraphCurve curve = null;
        LegendDisplay legendDisplay = DisplayObject as LegendDisplay;
        if (legendDisplay != null)
        {
          LegendItem selectedItem = legendDisplay.GetSelectedItem();
          if (selectedItem != null)
          {
            CurveLegendItemHandler handler = selectedItem.ItemHandler as CurveLegendItemHandler;
            if (handler != null)
            {
              curve = handler.Curve;
            }
          }
        }

        return curve;
      }
    }

    /// <summary>Gets our selected result of our selected curve, if any.</summary>
    [Browsable(false)]
    public IResultsZone Zone
    {
      get
      {
        IResultsZone zone = null;
        IGraphCurve curve = Curve;
        if (curve != null)
        {
          zone = curve.GraphResultsMatrix.Zone;
        }

        return zone;
      }
    }

    /// <summary>Handle a change of the inline editing state.</summary>
    protected override void OnInlineEditingStateChanged()
    {
      CheckParameter.ForNull(Parent, null);
      if (IsInlineEditing)
      {
        // The previous autosize is restored when editing ends. Width grows automatically while
        // typing, unless the legend already sizes both ways.
        AutoSizeBeforeInlineEdit = AutoSize;
        if (AutoSize != AutoSizeType.Both)
        {
          AutoSize = AutoSizeType.X;
        }
      }
      else
      {
        AutoSize = AutoSizeBeforeInlineEdit;
      }

      // The ribbon switches between the normal and inline edit menus, as MenuName shows, so the
      // selection is refreshed.
      Parent.OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
      LegendDisplay display = DisplayObject as LegendDisplay;
      if (display != null)
      {
        display.OnInlineEditingStateChanged();
      }

      base.OnInlineEditingStateChanged();
    }

    /// <summary>
    /// Tests whether one or more of the the specified scalars is currently displayed in the legend (for tracking/updating annotations)
    /// </summary>
    /// <param name="scalarIdsChanged">The list of scalar IDs to test against our legend items</param>
    /// <returns>True of one or more of the specified scalars is displayed in the legend, false otherwise</returns>
    internal bool IsScalarDisplayed(List<Guid> scalarIdsChanged)
    {
      bool found = false;
      List<Guid> legendIds = AutomaticTextIds;
      if (scalarIdsChanged != null && legendIds != null && legendIds.Count > 0)
      {
        foreach (var scalarId in scalarIdsChanged)
        {
          if (legendIds.Contains(scalarId))
          {
            found = true;
            break;
          }
        }
      }

      return found;
    }

    /// <summary>
    /// To be called when results are removed so that available ids can be updated.
    /// </summary>
    public void OnResultsAddedOrRemoved()
    {
      _cachedAvailableLegendIds = null;
    }

    private void FixAutomaticTextIdsForEntryType()
    {
      // This is the same list instance as the stored ids, and it is changed in place before being
      // reassigned. For example, with OnePerZone, [File, Variable] becomes [File, Zone, Variable]
      // and [Variable] becomes [Zone, Variable].
      List<Guid> original = AutomaticTextIds;
      if (LegendEntryType == LegendEntryType.OnePerFile)
      {
        if (!original.Contains(ScalarIds.GraphLegendFileName))
        {
          // One entry per file is labelled by the file name, so it is put first.
          original.Insert(0, ScalarIds.GraphLegendFileName);
          ContentDefinition.AutomaticTextIds = original;
        }
      }

      if (LegendEntryType == LegendEntryType.OnePerZone)
      {
        if (!original.Contains(ScalarIds.GraphLegendZoneName))
        {
          int fileNameIndex = original.IndexOf(ScalarIds.GraphLegendFileName);
          if (fileNameIndex >= 0)
          {
            if (fileNameIndex == original.Count - 1)
            {
              original.Add(ScalarIds.GraphLegendZoneName);
            }
            else
            {
              original.Insert(fileNameIndex + 1, ScalarIds.GraphLegendZoneName);
            }
          }
          else
          {
            if (original.Count == 0)
            {
              original.Add(ScalarIds.GraphLegendZoneName);
            }
            else
            {
              original.Insert(0, ScalarIds.GraphLegendZoneName);
            }
          }

          ContentDefinition.AutomaticTextIds = original;
        }
      }
    }


    #region IFontMenuHandler Members

    /// <summary>Font name being handled</summary>
    [Browsable(false)]
    public string FontName => Font.FontName;

    /// <summary>Font size being handled</summary>
    [Browsable(false)]
    public int FontSize
    {
      get
      {
        if (IsInlineEditing)
        {
          CheckParameter.ForNull(Parent, null);
          return Parent.GraphRichTextHandler.FontSize;
        }
        else
        {
          // The cast truncates fractional sizes, for example 10.5 to 10.
          return (int)Font.Size;
        }
      }

      set
      {
        if (IsInlineEditing)
        {
          if (FontSize != value)
          {
            CheckParameter.ForNull(Parent, null);
            BeforeInlineEditFontChanged();
            Parent.GraphRichTextHandler.FontSize = value;
            OnInlineEditFontChanged();
          }
        }
        else
        {
          LegendDisplay display = DisplayObject as LegendDisplay;
          if (display != null)
          {
            // The size is applied even when unchanged if the entries have different sizes. This
            // brings all entries back to one size.
            if (FontSize != value || !display.AllFontSizesSame)
            {
              GraphCommand command = StartChangeLegendSettings("LegendFont");
              FontSettings originalSettings = _font;
              _font = new FontSettings(Font) { Size = value };
              using (Font systemFont = _font.GetFont())
              {
                display.ReplaceFontSize(originalSettings, systemFont);
              }

              AutoSizeOnce = true;
              CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
            }
          }
        }
      }
    }

    /// <summary>
    /// Change the font name being handled -- can be called during initialization - do not assume controls have been initialized.
    /// </summary>
    /// <param name="fontFamily">Font family name</param>
    /// <param name="keepSymbolFonts">Do not change symbol fonts - such as Symbols, Webdings, etc.</param>
    public void ChangeFontName(FontFamily fontFamily, bool keepSymbolFonts)
    {
      if (IsSelected)
      {
        if (IsInlineEditing)
        {
          CheckParameter.ForNull(Parent, null);
          BeforeInlineEditFontChanged();
          Parent.GraphRichTextHandler.ChangeFontName(fontFamily, keepSymbolFonts);
          OnInlineEditFontChanged();
        }
        else
        {
          FontStyle fontStyle = FontHandler.GetSupportedStyle(fontFamily, Font.Style);
          FontSettings newFont = new FontSettings(Font) { FontName = fontFamily.Name, Style = fontStyle };
          CheckParameter.ForNull(Parent, null);
          LegendDisplay display = DisplayObject as LegendDisplay;
          if (display != null)
          {
            // Font names are compared without regard to case. The font is also applied when the
            // entries use different fonts.
            if (string.Compare(_font.FontName, fontFamily.Name, StringComparison.InvariantCultureIgnoreCase) != 0 || !display.AllFontNamesSame)
            {
              GraphCommand command = StartChangeLegendSettings("LegendFont");
              FontSettings originalSettings = _font;
              _font = newFont;
              using (Font systemFont = _font.GetFont())
              {
                display.ReplaceFontName(originalSettings, systemFont);
              }

              AutoSizeOnce = true;
              CompleteChangeLegendSettings(command, ObjectNeedsResizing.Yes);
            }
          }
        }
      }
    }

    /// <summary>Initializing font info that won't cause settings to change</summary>
    [Browsable(false)]
    public bool InitializingFontComboBox
    {
      get;
      set;
    }

    /// <summary>The user may have selected a different font size while this object has inline editing in progress</summary>
    private void BeforeInlineEditFontChanged()
    {
      LegendDisplay display = DisplayObject as LegendDisplay;
      if (display != null)
      {
        display.BeforeInlineEditFontChanged();
      }
    }

    private void OnInlineEditFontChanged()
    {
      LegendDisplay display = DisplayObject as LegendDisplay;
      if (display != null)
      {
        display.OnInlineEditFontChanged();

        // Simulate the effects of a setting change
        OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.Yes, ObjectVisibilityChanged.No, null));
      }
    }

    /// <summary>
    /// Used when undoing maintain location and size - but need to switch to a new font
    /// </summary>
    /// <param name="sourceObject">Original object</param>
    /// <param name="initialUpdate">Whether this is the initial update - new presentation.</param>
    /// <returns>True if the position, size, or dimensions otherwise changed (required notifying dependencies of the change).</returns>
    public override bool UpdatePositionAndFont(IGraphBaseObject sourceObject, bool initialUpdate)
    {
      bool positionSizeOrDimensionsChanged = base.UpdatePositionAndFont(sourceObject, initialUpdate);
      LegendDefinition source = sourceObject as LegendDefinition;
      if (source != null)
      {
        // Font changed?
        if (_font.Size != source.Font.Size)
        {
          positionSizeOrDimensionsChanged = true;
        }

        // Goes through the FontSize setter, so undo is recorded and the display is resized like a
        // user change.
        FontSize = (int)source.Font.Size;
      }

      return positionSizeOrDimensionsChanged;
    }

    #endregion  IFontMenuHandler Members
  }
}
