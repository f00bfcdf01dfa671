using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using static CalroVex.CommonComponents.Graph.Properties.Resources;

namespace CalroVex.CommonComponents.Graph.Text
{
    #region "Title"

    /// <summary>
    ///     A title
    /// </summary>
    public class Title : TextBaseObject, ITitle
    {
        private const int SerializationVersion = 1;

        #region "Constructors and Initialization "

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="mainGraph">The main graph.</param>
        public Title(MainGraph mainGraph)
            : base(mainGraph, GraphObjectActions.AllNoDeleteOrCopy)
        {
            // The protected parameterless constructor does not apply these defaults.
            SetTitleDefaults();
        }


        /// <summary>
        ///     Constructor
        /// </summary>
        protected Title()
        {
        }

        #endregion

        #region -Overrides of GraphObject-

        [Browsable(false)]
        public override GraphObjectType ObjectType => GraphObjectType.Title;

        [Browsable(false)]
        public override DrawingPart ObjectDrawingPart => DrawingPart.Title;

        [LocalizedCategory("Text_Category")]
        [PropertyOrder(19)]
        [DefaultValue(true)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        [Browsable(false)]
        public bool TitleIsDisplayed
        {
            get => Visible;
            set
            {
                // Setting the same value does nothing, so no change command is started.
                if (Visible != value)
                {
                    var command = StartChangeTextSettings(nameof(TitleIsDisplayed));
                    // Inline editing is ended before a visible title is hidden.
                    if (Visible)
                    {
                        IsInlineEditing = false;
                    }
                    Visible = value;
                    // The title is marked as both resized and changed in visibility.
                    CompleteChangeTextSettings(command, ObjectNeedsResizing.Yes, ObjectVisibilityChanged.Yes);
                }
            }
        }

        [Browsable(false)]
        public override bool ShowPropertiesIfHidden
        {
            get
            {
                // Parent must be set. The title's properties are shown while hidden only if the
                // parent allows a title.
                CheckParameter.ForNull(Parent, null);
                return Parent.TitleAllowed;
            }
        }

        public override string ObjectName => Title_Name;

        /// <summary>
        /// While inline editing, the inline-edit menu is used instead of the title menu.
        /// </summary>
        [Browsable(false)]
        public override string MenuName => IsInlineEditing ? "GraphTabInlineEdit" : "GraphTabTitle";

        #endregion

        /// <summary>
        /// Write tags the record with this id and Read checks for it, so both use this one value.
        /// </summary>
        public short ObjectTypeId => 8731;

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // This calls base.Read rather than Read. Read is overridden to call this method, so
            // calling it here would recurse without end.
            return base.Read(reader, log, o);
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // No context means every part is stored; a context that isn't a GraphPartsToStore
            // makes the cast throw.
            var flags = GraphPartsToStore.All;
            if (context != null)
            {
                flags =(GraphPartsToStore)context;
                // When the caller's parts don't include the title text, IgnoreText is added so the
                // base writes the title without its text.
                if ((flags & GraphPartsToStore.TitleText) == 0)
                {
                    flags |= GraphPartsToStore.IgnoreText;
                }
            }
            base.Write(writer, flags, entityId, null);
        }

        /// <summary>
        /// This is the version passed on both write and read.
        /// </summary>
        [Browsable(false)]
        public byte Version => 1;

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The same ObjectTypeId and Version are passed to WriteObject, so both sides must
            // change together.
            var fh = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            var ret = fh.PreRead(out _, out _);
            // The content is read, and PostRead called, only when PreRead succeeds. Otherwise
            // false is returned with no content read.
            if (ret)
            {
                ret = FastReadContent(reader, log, o);
                fh.PostRead();
            }
            return ret;
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null) =>
            writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);

        /// <summary>
        /// Resets to defaults.
        /// </summary>
        public override void ResetToDefaults()
        {
            var args = new GraphObjectResetEventArgs(this);
            OnBeforeResetToDefaults(args, GraphAction.TextSettingsChanged, "Title_Reset");
            // The base reset runs first so that the title defaults below win over the base
            // defaults.
            base.ResetToDefaults();
            SetTitleDefaults();
            // The same args object goes to the before and after notifications.
            OnAfterResetToDefaults(args);
        }

        /// <summary>
        /// Sets the title defaults.
        /// </summary>
        private void SetTitleDefaults()
        {
            //Defaults for display settings
            BorderStyle = BorderStyle.None;
            XPosition = XDisplayPosition.Center;
            YPosition = YDisplayPosition.Top;
            // The title starts centred at the top and docked vertically, with transparency 0 and a
            // 14-point default font.
            FullyDockedY = true;
            Transparency = 0;
            TextColor = System.Drawing.Color.Black;
            BorderColor = System.Drawing.Color.DimGray;
            Font = FontSettings.GetDefaultFontSettings(14f);
        }


        /// <summary>
        ///     Tweak the contents of the menu item.
        /// </summary>
        /// <param name="mi">The menu item object to tweak.</param>
        /// <param name="selection">Selection</param>
        /// <returns>Action occurred</returns>
        public override bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            bool handled;
            switch (mi.MenuCmd)
            {
                case "GraphObjectHide":
                    // Hide is always enabled for a title, whatever the base rules say.
                    mi.Enabled = true;
                    handled = true;
                    break;
                default:
                    handled = base.TweakMenuItem(mi, selection);
                    break;
            }
            return handled;

        }

        /// <summary>
        ///     Is menu item supported
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="selection">Selected Objects</param>
        /// <returns>True if the command is supported.</returns>
        public override bool IsCommandSupported(string command, IGraphSelectionCollection selection)
        {
            // Hide is supported in every state. Other commands go to the base.
            return (command == "GraphObjectHide") || base.IsCommandSupported(command, selection);
        }

        /// <summary>
        ///     Handle the command.
        /// </summary>
        /// <param name="mi">The menu item object to handle.</param>
        /// <param name="selection">Selected Objects</param>
        /// <returns>True if the command was handled.</returns>
        public override bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull(mi, null);
            bool handled;
            switch (mi.MenuCmd)
            {
                case "GraphObjectHide":
                    // Hiding goes through TitleIsDisplayed so that inline editing ends and a
                    // change command is recorded.
                    TitleIsDisplayed = false;
                    handled = true;
                    break;
                default:
                    handled = base.HandleCommand(mi, selection);
                    break;
            }
            return handled;

        }

        /// <summary>
        /// Overload of the ToString method.
        /// </summary>
        /// <returns>
        /// String.
        /// </returns>
        public override string ToString()
        {
            return Title_Name;
        }

        /// <summary>
        /// What to show down near the toolbar where the user can see the text when editing.
        /// </summary>
        protected override string ItemTextSelection => TitleInlineEditToolTipName;

        /// <summary>
        /// Name to use when concatenating all the text for display
        /// </summary>
        protected override string ItemAllText => TitleAllTextToolTipName;

    }

    #endregion



    #region "TitleDisplay"

    /// <summary>
    /// Class used to draw a title.
    /// </summary>
    internal class TitleDisplay : TextDisplay
    {

        /// <summary>
        /// Empty constructor.
        /// </summary>
        protected TitleDisplay()
        {
        }

        /// <summary>
        /// Create the display object.
        /// </summary>
        /// <param name="parent">The MainGraph.</param>
        /// <param name="title">The title.</param>
        public TitleDisplay(MainGraph parent, Title title)
            : base(parent, title)
        {
        }

        /// <summary>
        /// Handles the mouse up.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"></see> instance containing the event data.</param>
        /// <param name="mainGraphDisplay">The main graph display.</param>
        public override void OnMouseUp(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            // Mouse up only completes docking; the base mouse-up handling is not called.
            OnMouseUpWhenDocking(mainGraphDisplay);
        }


        /// <summary>
        /// Reposition/resize the Title object as the mouse is moved under left click control.
        /// </summary>
        /// <param name="newRect">The new bounding rectangle in client coordinates.</param>
        /// <param name="mainGraphDisplay">The Graph Display.</param>
        /// <param name="sizingAction">Whether we're sizing.</param>
        /// <returns>Result of the move or size operation.</returns>
        protected override bool MoveObject(RectangleF newRect, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
        {
            CheckParameter.ForNull(TextDefinition, null);
            if (sizingAction == SizingAction.None)
            {
                // The bitmap is regenerated only on the first move or size. After that, FirstMove
                // is false and the existing bitmap is reused.
                return MoveObjectAllowDocking(newRect, mainGraphDisplay, TextDefinition.FirstMove ? RequireRegenerateBitmap.Yes : RequireRegenerateBitmap.No);
            }
            return SizeObjectAllowDocking(newRect, mainGraphDisplay, TextDefinition.FirstMove ? RequireRegenerateBitmap.Yes : RequireRegenerateBitmap.No, sizingAction);
        }

        protected override void AfterRepositionWhenDocking(bool dockedStateChanged)
        {
            CheckParameter.ForNull(TextDefinition, null);
            // Cleared after every docking reposition, so only the first move asks for a new
            // bitmap.
            TextDefinition.FirstMove = false;
        }

        /// <summary>
        /// Whether the title is to be displayed.
        /// </summary>
        /// <param name="whatToDraw">What to draw</param>
        protected override bool DoDisplay(IGraphObjectsEnabled whatToDraw)
            => base.DoDisplay(whatToDraw) && whatToDraw.Enabled(DrawingPart.Title);
    }

    #endregion
}
