using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Divelements.SandRibbon;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using FontStyle = System.Drawing.FontStyle;

namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// This is a bordered graph object that has bordering and touching properties.  
    /// </summary>
    internal class Header : BorderedGraphObject, IVersionable, IHeader, IFontMenuHandler
    {
        #region Private Variables

        private FontSettings _font;
        private TAColor _textColor;
        private bool _displayItemNames;
        private bool _rightJustifyRightHandColumn;
        private bool _onlyDisplayOnPrinter;
        private const int SerializationVersion = 4;

        private List<GraphTextItem> _items = new List<GraphTextItem>();

        #endregion

        #region Construction/Destruction/IDisposable

        public Header(MainGraph mainGraph)
            : base(mainGraph, GraphObjectActions.Select)
        {
            SetHeaderDefaults();
        }

        /// <summary>
        /// For Fast Load
        /// </summary>
        protected Header()
            : base(GraphObjectActions.Select)
        {
            SetHeaderDefaults();
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Type of object
        /// </summary>
        [Browsable(false)]
        public override GraphObjectType ObjectType
        {
            get { return GraphObjectType.Header; }
        }

        [Browsable(false)]
        public override DrawingPart ObjectDrawingPart
        {
            get { return DrawingPart.Header; }
        }

        #endregion

        #region Write-Only Properties

        /// <summary>
        /// Determines if the item names are displayed in the heading 
        /// (showing in black to orient the user)
        /// </summary>
        [LocalizedCategory("Header_Category")]
        [PropertyOrder(3)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public bool DisplayItemNames
        {
            get { return _displayItemNames; }
            set
            {
                // The command is created before the field changes so it can record the old state;
                // CompleteChangeHeaderSettings then stores the new state for undo.
                var command = StartChangeHeaderSettings("HeaderDisplayItemNames");

                _displayItemNames = value;

                // The item names change the text drawn, so the header has to be measured again.
                CompleteChangeHeaderSettings(command, ObjectNeedsResizing.Yes);
            }
        }

        /// <summary>
        /// Right justifying right hand column of headings/footnotes
        /// </summary>
        [LocalizedCategory("Header_Category")]
        [PropertyOrder(4)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public bool RightJustifyRightHandColumn
        {
            get { return _rightJustifyRightHandColumn; }
            set
            {
                var command = StartChangeHeaderSettings("HeaderRightJustify");

                _rightJustifyRightHandColumn = value;

                CompleteChangeHeaderSettings(command, ObjectNeedsResizing.Yes);
            }
        }

        /// <summary>
        /// Determines if this item visible only when printing
        /// </summary>
        [LocalizedCategory("Header_Category")]
        [PropertyOrder(5)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public bool OnlyDisplayOnPrinter
        {
            get { return _onlyDisplayOnPrinter; }
            set
            {
                var command = StartChangeHeaderSettings("HeaderOnlyDisplayOnPrinter");

                _onlyDisplayOnPrinter = value;

                // Showing only on the printer does not change the size, but it does change whether
                // the header appears on screen, so visibility is reported as changed.
                CompleteChangeHeaderSettings(command, ObjectNeedsResizing.No, ObjectVisibilityChanged.Yes);
            }
        }

        /// <summary>
        /// Gets the items which define this text.  Multiple items can be added together
        /// </summary>
        /// <value>The items.</value>
        [Browsable(false)]
        public List<GraphTextItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        /// <summary>
        /// Stores the loaded version of the object
        /// </summary>
        /// <value>The loaded version.</value>
        [Browsable(false)]
        public int LoadedVersion { get; private set; }

        #endregion

        #region Font

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        [Browsable(false)]
        public FontSettings Font
        {
            get { return _font; }
            set
            {
                // Setting an equal font records no undo step and raises no settings change.
                if (_font != value)
                {
                    var command = StartChangeHeaderSettings("HeaderFont");

                    _font = value;
                    CompleteChangeHeaderSettings(command, ObjectNeedsResizing.Yes);
                }
            }
        }

        /// <summary>
        /// Gets or sets the header's text color.
        /// </summary>
        /// <value>The color of the text.</value>
        [Browsable(false)]
        public Color TextColor
        {
            get { return HeaderTextColor; }
            set { HeaderTextColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the header's text.
        /// </summary>
        /// <value>The color of the header text.</value>
        [Browsable(false)]
        public Color HeaderTextColor
        {
            get { return _textColor.Color; }
            set
            {
                var command = StartChangeHeaderSettings("HeaderTextColorProperty");

                // The colour is wrapped in a new TAColor instead of changing the existing one,
                // after the undo command has recorded the old state.
                _textColor = new TAColor(value);

                // Colour does not affect text size, but resizing is still requested here.
                CompleteChangeHeaderSettings(command, ObjectNeedsResizing.Yes);
            }
        }

        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Name of this object
        /// </summary>
        public override string ObjectName => Resources.Header_Name;

        /// <summary>
        /// Do not show properties if hidden only if "Parent" is NOT supplying header header
        /// </summary>
        [Browsable(false)]
        public override bool ShowPropertiesIfHidden => Parent != null && Parent.HeaderAllowed;
        
        [LocalizedCategory("Header_Category")]
        [PropertyOrder(5)]
        [DefaultValue(1)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        [Browsable(false)]
        public bool HeaderIsDisplayed
        {
            get { return Visible; }
            set
            {
                // Setting the same visibility records no undo step.
                if (Visible != value)
                {
                    var command = StartChangeHeaderSettings("HeaderIsDisplayed");

                    Visible = value;

                    // Hiding or showing the header frees or takes space, so both resizing and
                    // visibility change are reported.
                    CompleteChangeHeaderSettings(command, ObjectNeedsResizing.Yes, ObjectVisibilityChanged.Yes);
                }
            }
        }

        [Browsable(false)]
        public string FontName
        {
            get { return Font.FontName; }
        }

        [Browsable(false)]
        public int FontSize
        {
            // The cast drops any fraction, so a size of 10.5 reads as 10.
            get { return (int)Font.Size; }
            set
            {
                // A copy is changed and assigned through Font, so the old FontSettings object is
                // not changed and the change goes through the undo path in the Font setter.
                FontSettings settings = new FontSettings(Font);

                settings.Size = value;

                Font = settings;
            }
        }

        [Browsable(false)]
        public bool InitializingFontComboBox { get; set; }

        protected override string ItemTextSelection => Resources.HeaderAllTextToolTipName;

        protected override string ItemAllText => Resources.HeaderAllTextToolTipName;

        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Returns the size using the display object as a guide.
        /// </summary>
        /// <param name="graphics">The graphics used to measure the header.</param>
        /// <returns>Size, how big the object draws with the current settings</returns>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics);
            // When no HeaderDisplay is attached, the header takes no space.
            HeaderDisplay iDrawHeader = DisplayObject as HeaderDisplay;

            if (iDrawHeader != null)
            {
                return iDrawHeader.GetRequiredSize(graphics, whatToDraw);
            }

            return SizeF.Empty;
        }

        /// <summary>
        /// Return a more helpful ToString, especially for debugging.
        /// </summary>
        /// <returns>A string representation for the object</returns>
        public override string ToString()
        {
            return "Header";
        }

        #endregion

        #region IVersionable Members

        /// <summary>
        /// Gets an id that will be used to match up write/reads
        /// </summary>
        public short ObjectTypeId => 8729;

        /// <summary>
        /// Reads all the data specific to this class (not base classes)
        /// </summary>
        /// <param name="reader">The stream to read from</param>
        /// <param name="log">Allows to log all the fields/versions that are read</param>
        /// <param name="thisVersion">The version of this class</param>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Base class data comes first in the stream, matching the order in FastWriteContent; a
            // failed base read stops all further reading.
            var ret = base.Read(reader, log, o);

            if (ret)
            {
                LoadedVersion = thisVersion;
                // Version 1 streams hold only base class data, so font, colour, names and items
                // keep their defaults from SetHeaderDefaults.
                if (thisVersion > 1)
                {
                    ret = _font.Read(reader, log, o);

                    if (ret)
                    {
                        ret = _textColor.Read(reader, log, o);
                    }

                    if (ret)
                    {
                        _displayItemNames = reader.ReadBoolean();

                        // The count is written from _items.Count by FastWriteContent; the list is
                        // replaced, not appended to, so a reload does not duplicate items.
                        int cnt = reader.ReadInt32();

                        _items = new List<GraphTextItem>();

                        // The loop stops at the first item that fails to read; items read before
                        // it stay in the list and false is returned.
                        for (int i = 0; i < cnt && ret; i++)
                        {
                            GraphTextItem item = new GraphTextItem();

                            ret = item.Read(reader, log, o);

                            if (ret)
                            {
                                _items.Add(item);
                            }
                        }

                        // Version 3 added the right-justify flag and version 4 the printer-only
                        // flag; on older streams these keep their default of false.
                        if (thisVersion > 2)
                        {
                            _rightJustifyRightHandColumn = reader.ReadBoolean();
                            if (thisVersion > 3)
                            {
                                _onlyDisplayOnPrinter = reader.ReadBoolean();
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Writes all the data specific to this class (not base classes)
        /// </summary>
        /// <param name="writer">The stream to write to</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {
            // The write order must stay exactly the read order in FastReadContent: base, font,
            // colour, names flag, count, items, right-justify flag, printer-only flag. Adding a
            // field means appending it here, bumping Version and guarding the read with a new
            // version check.
            base.Write(writer, o, entityId, null);

            writer.WriteField(entityId, Fields.Font, _font.Write(writer, o));

            writer.WriteField(entityId, Fields.TextColor, _textColor.Write(writer, o));

            writer.WriteField(entityId, Fields.DisplayItemNames, _displayItemNames);

            writer.WriteLegacyFormatOnly(_items.Count);

            foreach (GraphTextItem item in _items)
            {
                writer.WriteField(entityId, Fields.GraphTextItem, item.Write(writer, o));
            }

            // These two are always written, since writing uses only the current version; readers
            // of versions 3 and 4 depend on their position after the items.
            writer.WriteField(entityId, Fields.RightJustifyRightHandColumn, _rightJustifyRightHandColumn);
            writer.WriteField(entityId, Fields.OnlyDisplayOnPrinter, _onlyDisplayOnPrinter);
        }

        /// <summary>
        /// Increment this method if read/write changes
        /// </summary>
        [Browsable(false)]
        public byte Version => 4;

        /// <summary>
        /// For reading from a binary stream quickly
        /// </summary>
        /// <param name="reader">The stream to read from</param>
        /// <param name="o"></param>
        /// <param name="log">Allows to log all the fields/versions that are read</param>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper reads the type id and stored version written by Write, so
            // ObjectTypeId and Version here must match what was written or PreRead fails and
            // nothing further is read.
            var preReadHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVer;
            int baseSize;
            // thisVer is the version found in the stream, which may be older than Version;
            // FastReadContent uses it to skip fields that older streams do not contain.
            var ret = preReadHelper.PreRead(out thisVer, out baseSize);
            if (ret)
            {
                ret = FastReadContent(reader, log, thisVer, o);
                // PostRead runs whenever PreRead succeeded, even if the content read failed, so
                // the helper can finish its handling of the stream.
                preReadHelper.PostRead();
            }
            return ret;
        }

        /// <summary>
        /// For writing to a binary stream quickly
        /// </summary>
        /// <param name="writer">The stream to write to</param>
        /// <param name="o"></param>
        public override EntityId? Write(IWriter writer, object o, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The helper brackets the content with the type id, version and block of this object
            // for the reader's helper.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, o);
            return entityId;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reset all the settings to default
        /// </summary>
        public override void ResetToDefaults()
        {
            // Go through all of the preliminary steps that have to occur before the reset to defaults can actually take place
            GraphObjectResetEventArgs args = new GraphObjectResetEventArgs(this);

            // The preliminary step is given the reset action and undo name before any value
            // changes.
            OnBeforeResetToDefaults(args, GraphAction.TextSettingsChanged, "Header_Reset");

            // Perform the reset on all necessary locations
            base.ResetToDefaults();

            // Runs after the base reset so the header defaults, such as full width at the top,
            // override whatever the base class set.
            SetHeaderDefaults();

            OnAfterResetToDefaults(args);
        }

        /// <summary>
        /// Sets the default values for the header; 
        /// </summary>
        private void SetHeaderDefaults()
        {
            // Set the defaults, overriding base class
            _font = FontSettings.GetDefaultFontSettings(12);
            // These fields are set directly, without an undo command, because this also runs from
            // the constructors before the object is on a graph.
            _textColor = new TAColor(Color.Black);

            // Note: to call this the 'border' must have zero size or it doesn't care
            XPosition = XDisplayPosition.FullWidth;
            YPosition = YDisplayPosition.Top;
            // New and reset headers are always visible; the flags not set here keep their current
            // value on reset.
            Visible = true;
        }

        /// <summary>
        /// Starts the header properties auto-store, add this for every property in this class that changes
        /// which header item.
        /// </summary>
        /// <param name="propertyName">Name of the property being changed</param>
        /// <remarks>This ties the undo string/command to the property name</remarks>
        /// <returns></returns>
        private GraphCommandAutoStore StartChangeHeaderSettings([Localizable(false)] string propertyName)
        {
            return new GraphCommandAutoStore(this, GraphAction.HeaderSettingsChanged,
                                             GraphStringPool.Instance.GetUndoString(propertyName));
        }

        /// <summary>
        /// Completes the header property auto-store
        /// </summary>
        /// <param name="command">Command being used for auto store</param>
        /// <param name="needsResizing">Yes if resizing needs to a happen, no if not - only change when necessary</param>
        /// <param name="visibilityChanged">Yes is the visibility changed, no if not (only change when necessary).</param>
        private void CompleteChangeHeaderSettings(GraphCommandAutoStore command, ObjectNeedsResizing needsResizing,
                                                  ObjectVisibilityChanged visibilityChanged = ObjectVisibilityChanged.No)
        {
            // Stores the state after the change; together with the state recorded in
            // StartChangeHeaderSettings it forms the undo step.
            command.StoreMementoNew(this);

            // OnSettingsChanged is overridden below to clear the display cache before the base
            // class handles the change.
            OnSettingsChanged(new ObjectSettingsEventArgs(needsResizing, visibilityChanged, command));
        }

        /// <summary>
        /// Needs to force reposition after loading from memento/loading the graph.
        /// </summary>
        /// <param name="stream">Stream being used to load this from</param>
        public override void LoadMemento(Stream stream)
        {
            CheckParameter.ForNull(stream);

            // Call the base class
            base.LoadMemento(stream);

            // The cache is cleared before repositioning, so the new position is worked out from
            // the loaded settings and not from stale measured text.
            ClearCache();

            ForceReposition();
        }

        /// <summary>
        /// Overridden to clear the text display's cache when repositioning.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSettingsChanged(ObjectSettingsEventArgs e)
        {
            HeaderDisplay iDrawHeader = DisplayObject as HeaderDisplay;

            if (iDrawHeader != null)
            {
                // Cleared before the base call so anything the base call triggers measures the new
                // settings.
                iDrawHeader.ClearCache();
            }

            base.OnSettingsChanged(e);
        }

        /// <summary>
        /// Determines whether the header should be drawn as a part of an entire process.
        /// </summary>
        /// <param name="whatToDraw">The type of drawing taking place.</param>
        /// <returns>If the header should be drawn.</returns>
        public override bool ShouldDraw(IGraphObjectsEnabled whatToDraw)
        {
            //When drawing to the screen, a header that is only displayed on the printer is not drawn.
            if (whatToDraw.Enabled(DrawingPart.ToScreen))
            {
                // Printer-only headers are skipped only for screen drawing; printing and other
                // targets use the base rule.
                return !OnlyDisplayOnPrinter && base.ShouldDraw(whatToDraw);
            }

            return base.ShouldDraw(whatToDraw);
        }

        /// <summary>
        /// Determines if any of the scalars with the specified ids is currently displayed.
        /// </summary>
        /// <param name="scalarIdsChanged">The scalar ids.</param>
        /// <returns>If displayed</returns>
        internal bool IsScalarDisplayed(List<Guid> scalarIdsChanged)
        {
            bool foundit = false;

            // A null or empty id list, or a header with no items, gives false.
            if (scalarIdsChanged != null)
            {
                if (_items != null && _items.Count > 0)
                {
                    foreach (Guid scalarIdChanged in scalarIdsChanged)
                    {
                        foreach (GraphTextItem item in _items)
                        {
                            if (item.Id == scalarIdChanged)
                            {
                                foundit = true;
                                // Only the inner loop is left; any single match makes the result
                                // true.
                                break;
                            }
                        }
                    }
                }

            }

            return foundit;
        }

        /// <summary>
        /// Yes, if we can handle this command with a preview
        /// </summary>
        /// <param name="command">Command to check if we can preview</param>
        /// <param name="selection">Current selection, supplied so that the current selection can be maintained.</param>
        public override bool IsCommandPreviewable(string command, IGraphSelectionCollection selection)
        {
            var ret = false;
            switch (command)
            {
                // Only font size and text colour are previewed here; every other command is left
                // to the base class.
                case "FontSize":
                case "TextColorPicker":
                    ret = true;
                    break;
                default:
                    break;
            }

            if (!ret)
            {
                ret = base.IsCommandPreviewable(command, selection);
            }

            return ret;
        }

        /// <summary>
        /// Sets up the state of a menu item that applies to this header.
        /// </summary>
        /// <returns>True, if handled, else false if not.</returns>
        public override bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            bool ret = false;

            // The feature name is only set on the menu item when this class handles the command.
            var featureName = InlineEditSupport.GetToolTipTitle(mi, ItemAllText);

            switch (mi.MenuCmd)
            {
                case "FontFamily":
                    {
                        // The trailing true is passed to the font helpers for every font command
                        // handled here.
                        FontHandler.TweakFontName(mi, _font.FontName, Parent, true);
                        mi.Enabled = true;
                        ret = true;
                    }
                    break;
                case "FontSize":
                    {
                        FontHandler.TweakFontSize(mi, this, true);
                        mi.Enabled = true;
                        ret = true;
                    }
                    break;
                case "FontLarger":
                case "FontSmaller":
                    mi.Enabled = true;
                    ret = true;
                    break;
                case "FontBold":
                    // Style items have their state set by the helper; their Enabled state is not
                    // set here.
                    FontHandler.TweakFontStyle(mi, Font, FontStyle.Bold, featureName, true);
                    ret = true;
                    break;
                case "FontItalic":
                    FontHandler.TweakFontStyle(mi, Font, FontStyle.Italic, featureName, true);
                    ret = true;
                    break;
                case "FontUnderline":
                    FontHandler.TweakFontStyle(mi, Font, FontStyle.Underline, featureName, true);
                    ret = true;
                    break;
                case "FontFamilyItems":
                    {
                        FontHandler.TweakFontFamilyItems(mi, Parent);
                        mi.Enabled = true;
                        ret = true;
                    }
                    break;
                case "FontFamilyItem":
                    mi.Enabled = true;
                    ret = true;
                    break;
                case "TextColorPicker":
                    {
                        // This uses Parent without a null check, unlike ColorPicked.
                        Parent.ColorHandler.TweakStandardColors(mi, true, false);
                        mi.Enabled = true;
                        ret = true;
                    }
                    break;
                case "TextColor":
                    {
                        mi.Enabled = true;
                        Parent.GraphRichTextHandler.TweakTextColor(mi, TextColor);
                        ret = true;
                    }
                    break;
            }

            if (ret)
            {
                // Commands not listed above go to the base class, which then sets up the item
                // itself.
                mi.FeatureName = featureName;
            }
            else
            {
                ret = base.TweakMenuItem(mi, selection);
            }

            return ret;
        }

        /// <summary>
        /// Handles menu commands (like Font Size, Bigger/Smaller and Bold/Italic/Underline) in a uniform way.
        /// </summary>
        /// <param name="mi">The menu item that was pressed.</param>
        /// <param name="selection">The Graph Selection of which the menu item was a part.</param>
        /// <returns>True, if handled, else false if not.</returns>
        public override bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi);

            var ret = false;

            string command = mi.MenuCmd;

            switch (command)
            {
                case "FontFamilyItem":
                    {
                        FontHandler.ChangeFontName(mi, this, false);
                        ret = true;
                    }
                    break;
                case "FontLarger":
                    // Size and style changes apply only when this header is selected; otherwise
                    // the base class gets the command.
                    if (IsSelected)
                    {
                        // The size goes through FontSize so the change is recorded for undo and
                        // the header is resized.
                        FontSize = FontHandler.IncreaseFontSize(FontSize);
                        ret = true;
                    }
                    break;
                case "FontSmaller":
                    if (IsSelected)
                    {
                        FontSize = FontHandler.DecreaseFontSize(FontSize);
                        ret = true;
                    }
                    break;
                case "FontBold":
                    ret = ToggleFontStyle(FontStyle.Bold);
                    break;
                case "FontItalic":
                    ret = ToggleFontStyle(FontStyle.Italic);
                    break;
                case "FontUnderline":
                    ret = ToggleFontStyle(FontStyle.Underline);
                    break;
            }

            if (!ret)
            {
                ret = base.HandleCommand(mi, selection);
            }

            return ret;
        }

        /// <summary>
        /// Handles a color picked from a menu (like the text color picker).
        /// </summary>
        /// <param name="mi">The menu item that was pressed.</param>
        /// <param name="selectedColor">The color that was picked.</param>
        /// <param name="selection">The Graph Selection of which the menu item was a part.</param>
        /// <returns>True, if handled, else false if not.</returns>
        public override bool ColorPicked(MenuItemWrapper mi, Color selectedColor, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi);

            var ret = false;

            // Without a parent the colour is not applied here and the base class is asked instead.
            if (Parent != null)
            {
                switch (mi.MenuCmd)
                {
                    case "TextColorPicker":
                        {
                            // Goes through HeaderTextColor so the colour change is recorded for
                            // undo.
                            HeaderTextColor = selectedColor;
                            ret = true;
                        }
                        break;
                }

            }

            if (!ret)
            {
                ret = base.ColorPicked(mi, selectedColor, selection);
            }

            return ret;
        }

        /// <summary>
        /// Handles menu commands (like Font Size) in a uniform way.
        /// </summary>
        /// <param name="mi">The menu item that was pressed.</param>
        /// <returns>True, if handled, else false if not.</returns>
        public override bool SelectedItemChanged(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi);

            var ret = false;

            var comboBox = mi.ContainedClass as ComboBox;

            // Only a ComboBox font size change is handled; anything else returns false, and the
            // base class is not asked.
            if (comboBox != null)
            {
                if (Parent != null)
                {
                    if (mi.MenuCmd == "FontSize")
                    {
                        FontHandler.SelectedItemChangedFontSize(comboBox, this);
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Changes the Font
        /// </summary>
        /// <param name="fontFamily"></param>
        /// <param name="keepSymbolFonts"></param>
        public void ChangeFontName(FontFamily fontFamily, bool keepSymbolFonts)
        {
            // Parent must be set even though it is not used further here.
            CheckParameter.ForNull(Parent);

            if (IsSelected)
            {
                // New family doesn't necessarily support current style
                var newStyle = FontHandler.GetSupportedStyle(fontFamily, Font.Style);

                FontSettings newSettings = new FontSettings(Font);

                newSettings.FontName = fontFamily.Name;
                newSettings.Style = newStyle;

                // Assigned as a new FontSettings so the old one is not changed and the change is
                // recorded for undo.
                Font = newSettings;
            }
        }

        /// <summary>
        /// Toggles the font style from bold to not.
        /// </summary>
        /// <param name="fontStyle"></param>
        /// <returns>If the toggle happened</returns>
        private bool ToggleFontStyle(FontStyle fontStyle)
        {
            bool ret = false;
            if (IsSelected)
            {
                // The helper returns the toggled settings, which go through the Font setter and so
                // through undo and resizing.
                Font = FontHandler.ToggleStyle(Font, fontStyle);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// This function is used to update the header position and font size to match another header. 
        /// </summary>
        /// <param name="sourceObject">The source object to compare with.</param>
        /// <param name="initialUpdate">Determines whether this call is being made at the time load is done.</param>
        /// <returns>if the position or font were changed, true.  Other wise false.</returns>
        public override bool UpdatePositionAndFont(IGraphBaseObject sourceObject, bool initialUpdate)
        {
            //Update the base class settings.
            var changedSomething = base.UpdatePositionAndFont(sourceObject, initialUpdate);

            // Only a Header source gives its font size; for any other source only the base class
            // update applies.
            Header srcObj = sourceObject as Header;

            if (srcObj != null)
            {
                // Only a size difference counts as a change for this class; the position result
                // comes from the base class.
                if (_font.Size != srcObj.Font.Size)
                {
                    changedSomething = true;
                }

                FontSettings newFont = new FontSettings(_font);

                newFont.Size = srcObj.Font.Size;

                // The font is assigned even when the sizes match; the Font setter decides whether
                // this records an undo step.
                Font = newFont;
            }

            return changedSomething;
        }

        #endregion
    }
}
