/*
 * Manages small floating forms that appear beside a graph's context menus or beside text selected
 * in an inline-edit rich text box. Forms are registered by name and looked up by their Tag. One at
 * a time becomes the active window, which is positioned, shown, faded and hidden. Context-menu
 * events place it above or below the menu in two passes: once before the menu can be measured, and
 * again once it is visible. Inline-edit events hook the text box's selection and mouse events, so
 * a selection shows the window and pointer distance sets its opacity. Windows that ask for it are
 * refreshed on an idle timer, registered while shown and removed on hide or dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.CommonComponents.Graph;

namespace Trios.DocTabs
{
    /// <summary>
    /// Holds the registered windows and the shared state that ties the context-menu, inline-edit
    /// and mouse handlers together. Callers forward events into its public methods. Dispose
    /// releases the forms and the idle registration.
    /// </summary>
    internal class GraphMiniToolWindowHandler : IDisposable
    {
        /// <summary>
        /// Gap in pixels between a window shown for a text selection and the top of the text box.
        /// It is doubled to 4 px when placing above a context menu that has no text box.
        /// </summary>
        private const int MiniToolWindowOffsetY = 2;
        /// <summary>
        /// Gap in pixels kept between the window and the context menu or text box when a context
        /// menu opens on a rich text box.
        /// </summary>
        private const int MiniToolWindowToContextMenuOffsetY = 10;
        /// <summary>
        /// Radius in pixels within which the pointer fades a selection window in. At 50 px or more
        /// the opacity is 0.
        /// </summary>
        private const int MaxFadeDistance = 50;

        /// <summary>
        /// Every registered window. FindMiniToolWindow matches them by Tag, so each form needs a
        /// string Tag to be found.
        /// </summary>
        private readonly List<Form> _miniToolWindows = new List<Form>();

        /// <summary>
        /// True when the window was last placed for a context menu on a rich text box.
        /// ContextMenuClosed then leaves the window showing instead of hiding it.
        /// </summary>
        private bool AssociatedWithControl
        {
            get;
            set;
        }

        /// <summary>
        /// Tracks whether OnIdle is registered with the idle scheduler. This keeps registration to
        /// once per show; HideMiniToolWindow and Dispose remove it.
        /// </summary>
        private bool TweakingEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Used as the owner for a window's first Show and passed to Tweak. PositionMiniToolWindow
        /// replaces it with the context menu's source when that source is an ElteVan.
        /// </summary>
        public ElteVan Graph
        {
            get;
            set;
        }

        /// <summary>
        /// The one window currently placed or shown. Hiding does not clear it, so showing the same
        /// window again takes the reposition branch rather than a fresh show.
        /// </summary>
        private Form ActiveMiniToolWindow
        {
            get;
            set;
        }

        /// <summary>
        /// True when the window was shown for a text selection, so its opacity follows pointer
        /// distance. Context-menu placement sets it false, which keeps the window fully opaque.
        /// </summary>
        private bool IsFading
        {
            get;
            set;
        }

        /// <summary>
        /// Set while a mouse button is held in the connected text box. It is cleared on mouse up
        /// and whenever the window is hidden.
        /// </summary>
        private bool TextBoxMouseDown
        {
            get;
            set;
        }

        /// <summary>
        /// Records that the selection changed during a press, so RichTextBoxOnMouseUp can handle it
        /// once the button is released.
        /// </summary>
        private bool SelectionChangedWhenMouseDown
        {
            get;
            set;
        }

        /// <summary>
        /// Creates and registers a window for a known menu name, compared in lower case. Unknown,
        /// null or empty names are ignored. A repeat call is skipped only if an existing form's Tag
        /// matches the name, because lookup goes by Tag.
        /// </summary>
        public void AddMiniToolWindow(string toolWindowMenuName)
        {
            if (!string.IsNullOrEmpty(toolWindowMenuName))
            {
                Form miniToolWindow = FindMiniToolWindow(toolWindowMenuName);

                if (miniToolWindow == null)
                {
                    switch (toolWindowMenuName.ToLower())
                    {
                        case "legendinlineedit":
                            _miniToolWindows.Add(new GraphLegendInlineEditMiniToolWindow());
                            break;
                        case "curveinformation":
                            _miniToolWindows.Add(new CurveMiniToolWindow());
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs before the menu is visible. It positions the window matching the menu's Tag without
        /// showing it (doShow false), and that call also makes it the active window. A menu with no
        /// matching window hides whatever was shown.
        /// </summary>
        public void ContextMenuOpening( ContextMenuStrip contextMenu )
        {
            if (contextMenu != null)
            {
                var toolWindowMenuName = contextMenu.Tag as string;
                var miniToolWindow = FindMiniToolWindow(toolWindowMenuName);

                if (miniToolWindow != null)
                {
                    // at this point, the contextMenu is still not visible, therefore, 
                    //      the coordinates of the contextMenu can not be measured properly
                    PositionMiniToolWindow(contextMenu, miniToolWindow, false);
                }
                else
                {
                    HideMiniToolWindow();
                }
            }
        }

        /// <summary>
        /// Occurs after context menu is displayed. This handler will position and display MiniToolWindow 
        /// if one is associated with the context menu.
        /// </summary>
        /// <param name="contextMenu"></param>
        public void ContextMenuOpened(ContextMenuStrip contextMenu)
        {
            // ContextMenuOpening already made this window active, so PositionMiniToolWindow takes
            // its same-window branch here: it moves the window to the now-measurable location and
            // shows it.
            if (contextMenu != null)
            {
                var toolWindowMenuName = contextMenu.Tag as string;
                var miniToolWindow = FindMiniToolWindow(toolWindowMenuName);
                if (miniToolWindow != null)
                {
                    // at this point, the contextMenu is visible, therefore,
                    //      the coordinates of the contextMenu can be measured properly
                    PositionMiniToolWindow(contextMenu, miniToolWindow, true);
                }
                else
                {
                    HideMiniToolWindow();
                }
            }
        }

        /// <summary>
        /// A window placed for a rich text box stays up after the menu closes, tied to the ongoing
        /// selection. A window placed for the graph alone is hidden with the menu.
        /// </summary>
        public void ContextMenuClosed( ContextMenuStrip contextMenu )
        {
            if (!AssociatedWithControl )
            {
                HideMiniToolWindow();
            }
        }

        /// <summary>
        /// Check the current state of the Graph editing state.
        /// 
        /// </summary>
        /// <param name="e"></param>
        /// <param name="toolWindowMenuName"></param>
        public void Graph_InlineEditStateChanged(GraphInlineEditEventArgs e, string toolWindowMenuName)
        {
            // this method is only responsible for inline editing state change
            // if it is not inline editing, just exit
            var inlineEditRichTextBox = e.RichTextBox as RichTextBoxWithMiniToolWindow;
            if (inlineEditRichTextBox != null)
            {
                if (e.IsInlineEditing)
                {
                    // inline editing started
                    // try to find a Mini-Tool-Window that matched the Tool-Window
                    Form miniToolWindow = FindMiniToolWindow(toolWindowMenuName);

                    if (miniToolWindow != null)
                    {
                        // Giving the edit box its parent's context menu lets a right-click inside
                        // the text open the same menu as the parent.
                        Control parentControl = ((Control)inlineEditRichTextBox).Parent;
                        if (parentControl != null)
                        {
                            ((Control)inlineEditRichTextBox).ContextMenuStrip = parentControl.ContextMenuStrip;
                        }
                        // The text box stores the window's Tag as its name, so later selection
                        // changes in the box find this same window.
                        ConnectRichTextBox(inlineEditRichTextBox, (string)miniToolWindow.Tag);
                        // An empty start position skips the immediate show; the window can still
                        // appear later from a selection change. Only X is used here, because Y
                        // comes from the text box's top edge in ShowMiniToolWindow.
                        if (e.ObjectBeingEdited.InlineEditStartPosition != System.Drawing.PointF.Empty) 
                        {
                            ShowMiniToolWindow(e.ObjectBeingEdited.InlineEditStartPosition.X, miniToolWindow, (Control)inlineEditRichTextBox);
                        }
                    }
                }
                else
                {
                    // Editing ended: the window is hidden, and the text box's handlers and stored
                    // window name are removed. A later edit must connect again.
                    HideMiniToolWindow();
                    DisconnectRichTextBox(inlineEditRichTextBox);
                }
            }
        }

        /// <summary>
        /// The event is raised when graphed object is changed.
        /// The current Tool-Window is notified.
        /// </summary>
        internal void OnSelectedObjectChanged()
        {
            // Forwarded to the active window even when it is hidden. Forms that are not
            // IMiniToolWindow are skipped.
            var miniToolWindow = ActiveMiniToolWindow as IMiniToolWindow;
            if (miniToolWindow != null)
            {
                miniToolWindow.OnSelectionChanged();
            }
        }

        /// <summary>
        /// Stops idle tweaking, then empties the list one entry at a time and disposes each form.
        /// ActiveMiniToolWindow is cleared first, so miniToolWindow_Disposed finds no active window
        /// and changes nothing.
        /// </summary>
        public void Dispose()
        {
            if (TweakingEnabled)
            {
                EuphylliaAppWrap.Instance.IdleScheduler.RemoveClientForIdleProcessing(new EventHandler(OnIdle));
                TweakingEnabled = false;
            }
            if (_miniToolWindows != null)
            {
                this.ActiveMiniToolWindow = null;
                while (_miniToolWindows.Count > 0)
                {
                    var miniToolWindow = _miniToolWindows[0];
                    _miniToolWindows.RemoveAt(0);

                    if (miniToolWindow != null)
                    {
                        miniToolWindow.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Find RichTextBox for a given ContextMenu.
        /// Note: RichTextBoxWithMiniToolWindow is not directly accessible in the ContextMenu
        /// because a) it is a user-created control, therefore it has to be searched through
        /// the list of ContextMenu controls; and, b) simetimes ContextMenu quick-launches 
        /// other mini-tool-window where RichTextBoxWithMiniToolWindow is not the SourceControl.
        /// </summary>
        /// <param name="contextMenu"></param>
        /// <returns></returns>
        private static RichTextBoxWithMiniToolWindow GetRichTextBox(ContextMenuStrip contextMenu)
        {
            // Falls back to a search of only the direct children of SourceControl and returns the
            // first match, or null. The caller must ensure SourceControl is not null.
            RichTextBoxWithMiniToolWindow parentRichTextBox = contextMenu.SourceControl as RichTextBoxWithMiniToolWindow;

            if (parentRichTextBox == null)
            {
                foreach (Control control in contextMenu.SourceControl.Controls)
                {
                    parentRichTextBox = control as RichTextBoxWithMiniToolWindow;
                    if(parentRichTextBox != null)
                    {
                        break;
                    }
                }
            }
            return parentRichTextBox;
        }

        /// <summary>
        /// Computes a screen location from the menu and, when present, the text box. It then shows,
        /// moves or swaps the active window, matches widths with the menu, and connects the text
        /// box. A menu without a source control is ignored.
        /// </summary>
        private void PositionMiniToolWindow(ContextMenuStrip contextMenu, Form miniToolWindowForm, bool doShow)
        {
            if (contextMenu.SourceControl != null)
            {
                // Height before showing. ShowMiniToolWindow compares against it after Show and
                // re-places the window if showing changed its height.
                var orginalToolWindowHeight = miniToolWindowForm.Height;
                Point toolWindowLocation;
                int toolWindowTopFromScreen;
                int toolWindowToContextMenuOffset;

                RichTextBoxWithMiniToolWindow parentRichTextBox = GetRichTextBox(contextMenu);

                if (parentRichTextBox != null)
                {
                    toolWindowToContextMenuOffset = MiniToolWindowToContextMenuOffsetY;            // tool window is above/below context menu by this much
                    // Screen top of the text box, taken from its bounds in parent coordinates
                    // converted to screen coordinates.
                    toolWindowTopFromScreen = parentRichTextBox.Parent.RectangleToScreen(new Rectangle(parentRichTextBox.Location, parentRichTextBox.Size)).Top;

                    if (contextMenu.Location.Y < toolWindowTopFromScreen)
                    {
                        // Menu is above the text, so the window is drawn 10 px below the menu's
                        // bottom edge.
                        toolWindowLocation = new Point(contextMenu.Location.X, contextMenu.Location.Y + contextMenu.Height + toolWindowToContextMenuOffset);
                    }
                    else
                    {
                        // Otherwise the window's bottom sits 10 px above the text box. For
                        // example, a text top of 300 and a window height of 40 give Y = 300 - 40 -
                        // 10 = 250.
                        toolWindowLocation = new Point(contextMenu.Location.X, toolWindowTopFromScreen - miniToolWindowForm.Height - toolWindowToContextMenuOffset);
                    }
                }
                else
                {
                    // GraphControl here under mouse maybe not the same as the initial GraphControl
                    // so set this property
                    var tagraph = contextMenu.SourceControl as ElteVan;
                    if (tagraph != null)
                    {
                        this.Graph = tagraph;
                    }

                    toolWindowToContextMenuOffset = MiniToolWindowOffsetY * 2;          // offset = 4, offset above it
                    toolWindowTopFromScreen = contextMenu.Top - toolWindowToContextMenuOffset;
                    // With no text box the window sits above the menu. For example, a menu top of
                    // 500 and a window height of 60 give 500 - 4 - 60 = 436.
                    toolWindowLocation = new Point(contextMenu.Location.X, toolWindowTopFromScreen - miniToolWindowForm.Height);
                }

                // Context-menu placement never fades. Recording whether a text box is involved
                // decides what ContextMenuClosed does.
                this.IsFading = false;
                this.AssociatedWithControl = parentRichTextBox != null;
                if (ActiveMiniToolWindow == null)
                {
                        // First placement makes the window active. It is shown only when doShow is
                        // true and the window is not yet visible.
                        ShowMiniToolWindow(miniToolWindowForm, contextMenu.Parent, toolWindowLocation, orginalToolWindowHeight, toolWindowTopFromScreen, toolWindowToContextMenuOffset, doShow, parentRichTextBox);
                        FixWidths(contextMenu, miniToolWindowForm);
                }
                else
                {
                    // Same window: it is only moved and made opaque. On the visible pass it is
                    // also shown and widths are matched, with focus handed to the text box's
                    // parent.
                    if (ActiveMiniToolWindow == miniToolWindowForm)
                    {
                        miniToolWindowForm.Opacity = 1;
                        miniToolWindowForm.Location = toolWindowLocation;
                        if (doShow)
                        {
                            ShowAndMonitorMiniToolWindow(null, parentRichTextBox != null ? parentRichTextBox.Parent : null);
                            FixWidths(contextMenu, miniToolWindowForm);
                        }
                    }
                    else
                    {
                        // Another window was active: it is hidden and this one takes its place.
                        this.HideMiniToolWindow();
                        ShowMiniToolWindow(miniToolWindowForm, contextMenu.Parent, toolWindowLocation, orginalToolWindowHeight, toolWindowTopFromScreen, toolWindowToContextMenuOffset, doShow, parentRichTextBox);
                        FixWidths(contextMenu, miniToolWindowForm);
                    }
                }

                if(parentRichTextBox != null)
                {
                    // Reconnecting on each open replaces the handlers, so one edit box holds a
                    // single subscription.
                    ConnectRichTextBox(parentRichTextBox, (string)miniToolWindowForm.Tag);
                }
            }
        }

        /// <summary>
        /// MatchLarger widens the narrower of menu and window to the wider one, turning off the
        /// menu's AutoSize so its new width is kept. For example, window 300 and menu 200 make the
        /// menu 300. MatchContextMenuWidth always sets the window to the menu's width. Other sizing
        /// values and non-IMiniToolWindow forms change nothing.
        /// </summary>
        private void FixWidths(ContextMenuStrip contextMenu, Form miniToolWindowForm)
        {
            var miniToolWindow = miniToolWindowForm as IMiniToolWindow;
            if (miniToolWindow != null)
            {
                if (miniToolWindow.SizeHandling == MiniToolWindowSizing.MatchLarger)
                {

                    if (miniToolWindowForm.Width > contextMenu.Width)
                    {
                        contextMenu.AutoSize = false;
                        contextMenu.Width = miniToolWindowForm.Width;
                    }
                    else if (contextMenu.Width > miniToolWindowForm.Width)
                    {
                        miniToolWindowForm.Width = contextMenu.Width;
                    }
                }
                else if (miniToolWindow.SizeHandling == MiniToolWindowSizing.MatchContextMenuWidth)
                {
                    miniToolWindowForm.Width = contextMenu.Width;
                }
            }
        }

        /// <summary>
        /// Shows the active window and sets up its refresh. Forms that are not IMiniToolWindow are
        /// never shown by this method.
        /// </summary>
        private void ShowAndMonitorMiniToolWindow(Control control = null, Control controlForFocus = null)
        {
            if (ActiveMiniToolWindow != null)
            {
                var miniToolWindow = ActiveMiniToolWindow as IMiniToolWindow;
                if (miniToolWindow != null)
                {
                    // The first show passes an owner (the given control, else Graph). Later shows
                    // call plain Show, and the window keeps the Owner set by its first show.
                    if (!miniToolWindow.AlreadyShown) 
                    { 
                        miniToolWindow.AlreadyShown = true;               
                        ActiveMiniToolWindow.Show(control != null ? control : this.Graph);    
                    }
                    else
                    {
                        ActiveMiniToolWindow.Show();
                    }

                    // Windows needing repeated refresh get OnIdle registered once, on a 500 ms
                    // interval. Other windows are tweaked once, right now.
                    if (miniToolWindow.TweakingRequired)
                    {
                        if (!TweakingEnabled)
                        {
                            EuphylliaAppWrap.Instance.IdleScheduler.AddClientForIdleProcessing(0x05, new TimeSpan(0, 0, 0, 0, 500), new EventHandler(OnIdle));
                            TweakingEnabled = true;
                        }
                    }
                    else
                    {
                        miniToolWindow.Tweak(this.Graph);
                    }

                    // Assigned on every show, so a null controlForFocus clears any earlier focus
                    // control.
                    miniToolWindow.FocusControl = controlForFocus;
                }
            }
        }
        
        /// <summary>
        /// Runs on each idle tick while registered. A missing or hidden active window is skipped,
        /// but the registration stays until HideMiniToolWindow or Dispose removes it.
        /// </summary>
        private void OnIdle(object sender, EventArgs e)
        {
            if (ActiveMiniToolWindow != null && ActiveMiniToolWindow.Visible)
            {
                var miniToolWindow = ActiveMiniToolWindow as IMiniToolWindow;
                if( miniToolWindow != null )
                {
                    miniToolWindow.Tweak(this.Graph);
                }

                EuphylliaAppWrap.Instance.CheckAllVisibleButtons(ActiveMiniToolWindow.Controls);
            }
        }

        /// <summary>
        /// Shows a window for a text selection and does nothing without selected text. X comes from
        /// the caller, Y puts the window's bottom 2 px above the text box, and the point is then
        /// clamped to the screen.
        /// </summary>
        private void ShowMiniToolWindow(float x, Form miniToolWindow, Control control )
        {
            var richTextBox = control as RichTextBoxWithMiniToolWindow;
            if (richTextBox != null)
            {
                if (!string.IsNullOrEmpty(richTextBox.SelectedText))
                {
                    var rectScreen = control.Parent.RectangleToScreen(new Rectangle(control.Location,
                                                                                    control.Size));

                    // A selection window starts at opacity 0 when first shown and becomes visible
                    // as the pointer nears.
                    this.IsFading = true;
                    var p = new Point( (int) x, rectScreen.Y - miniToolWindow.Height - MiniToolWindowOffsetY);
                    p = LimitMiniToolWindowToScreen(miniToolWindow, control, p);

                    if (ActiveMiniToolWindow == null )
                    {
                        // Height -1 disables re-placement after the show. The text box's parent
                        // becomes the focus control through associatedControl.
                        ShowMiniToolWindow(miniToolWindow, control, p, -1, rectScreen.Y, 0x02, true, richTextBox);
                        return;
                    }

                    // If this window is already active it is moved and shown again. A different
                    // active window makes this call do nothing.
                    if (ActiveMiniToolWindow == miniToolWindow )
                    {
                        ActiveMiniToolWindow.Location = p;
                        ShowAndMonitorMiniToolWindow(null, richTextBox.Parent);
                    }
                }
            }
        }

        /// <summary>
        /// Adjust tool window position so the tool window will remain inside of the enclosing screen
        ///     as best it can. If the tool window is bigger than the screen, the tool window will extend 
        ///     beyond the boundaries of the screen.
        /// </summary>
        /// <param name="miniToolWindow">The tool window.</param>
        /// <param name="control">       Control associated with tool window</param>
        /// <param name="newLocation">   The new location.</param>
        /// <returns></returns>
        private static Point LimitMiniToolWindowToScreen(Form miniToolWindow, Control control, Point newLocation)
        {
            var transformedLocation = newLocation;

            // Currently do a simple algorithm. Just rearrange the toolWindow to be inside the
            // screen.
            var screen = Screen.FromControl(control);
            // WorkingArea excludes taskbars. Right is checked before left and bottom before top,
            // so a window larger than the screen is pinned to the left or top edge. For example,
            // an area from 0 to 1920 with width 200 moves X 1800 to 1720.
            var screenRect = screen.WorkingArea;
            
            // don't ever disappear off the right side
            if( transformedLocation.X + miniToolWindow.Width > screenRect.Right )
            {
                transformedLocation.X = screenRect.Right - miniToolWindow.Width;
            }
            // don't ever disappear off the left side
            if( transformedLocation.X < screenRect.Left )
            {
                transformedLocation.X = screenRect.Left;
            }

            // don't ever disappear off the bottom
            if (transformedLocation.Y + miniToolWindow.Height > screenRect.Bottom)
            {
                transformedLocation.Y = screenRect.Bottom - miniToolWindow.Height;
            }
            // don't ever disappear off the top
            if (transformedLocation.Y < screenRect.Top)
            {
                transformedLocation.Y = screenRect.Top;
            }
            return transformedLocation;
        }

        /// <summary>
        /// Sets opacity and location, shows the window only if it is not visible and doShow is
        /// true, then records it as active and hooks its events. ActiveMiniToolWindow must be set
        /// before ShowAndMonitorMiniToolWindow, which acts only on the active window.
        /// </summary>
        private void ShowMiniToolWindow(Form miniToolWindow, Control control, Point newLocation, int originalHeight, int yPosition, int yOffset, bool doShow, Control associatedControl)
        {
            miniToolWindow.Opacity = IsFading ? 0 : 1;
            miniToolWindow.Location = newLocation;
            if ( !miniToolWindow.Visible && doShow )
            {
                ActiveMiniToolWindow = miniToolWindow;
                this.ShowAndMonitorMiniToolWindow(control != null ? control : this.Graph );
            }
            // If a real original height was given and showing changed the height, the window is
            // moved so its bottom again sits yOffset above yPosition.
            if( originalHeight >= 0 && originalHeight != miniToolWindow.Height)
            {
                miniToolWindow.Location = new Point(newLocation.X, yPosition - miniToolWindow.Height - yOffset);
            }
            if (IsFading)
            {
                // When the pointer is over the window it becomes fully opaque. HideMiniToolWindow
                // removes this handler.
                miniToolWindow.MouseMove += miniToolWindow_MouseMove;
            }
            ActiveMiniToolWindow = miniToolWindow;
            miniToolWindow.Disposed += miniToolWindow_Disposed;
            var newMiniToolWindow = miniToolWindow as IMiniToolWindow;
            if (newMiniToolWindow != null)
            {
                // FocusControl is set here, after ShowAndMonitorMiniToolWindow, because that call
                // cleared it by passing no focus control.
                newMiniToolWindow.AttachToCommandHandling();
                if(associatedControl != null)
                {
                    newMiniToolWindow.FocusControl = associatedControl.Parent;
                }
            }
        }
        
        /// <summary>
        /// Measures the pointer's distance to the window rectangle. It uses the straight line to
        /// the nearest corner when the point is diagonal, the horizontal or vertical gap when the
        /// point is beside, above or below, and 0 inside. The window location and the point are
        /// both in screen coordinates.
        /// </summary>
        private void ShowMiniToolWindowWithFading(Point point)
        {
            if (ActiveMiniToolWindow != null)
            {
                var rectScreen = new Rectangle(ActiveMiniToolWindow.Location, ActiveMiniToolWindow.Size);

                double offset;
                double verticalOffset = rectScreen.Top - point.Y;          // positive top => floating window is above point
                double verticalOffset2 = point.Y - rectScreen.Bottom;      // positive top => floating window is below point

                double horizontalOffset = rectScreen.Left - point.X;       // positive left => floating window is right of point
                double horizontalOffset2 = point.X - rectScreen.Right;     // positive right => floating window is left of point

                if (point.X < rectScreen.Left)                        // point is to the left of floating window
                {
                    if (point.Y < rectScreen.Top)                     // point is above floating window
                    {
                        offset = Math.Sqrt((verticalOffset*verticalOffset) + (horizontalOffset * horizontalOffset));
                    }
                    else if (point.Y > rectScreen.Bottom)             // point is below floating window
                    {
                        offset = Math.Sqrt((verticalOffset2*verticalOffset2) + (horizontalOffset * horizontalOffset));
                    }
                    else // point is same height as floating window --> use horizontal offset
                    {
                        offset = horizontalOffset;
                    }
                }
                else if (point.X > rectScreen.Right)                  // point is right of floating window
                {
                    if (point.Y < rectScreen.Top)                     // point is above floating window
                    {
                        offset = Math.Sqrt((verticalOffset * verticalOffset) + (horizontalOffset2 * horizontalOffset2));
                    }
                    else if (point.Y > rectScreen.Bottom)             // point is below floating window
                    {
                        offset = Math.Sqrt((verticalOffset2 * verticalOffset2) + (horizontalOffset2 * horizontalOffset2));
                    }
                    else // point is same height as floating window --> use horizontal offset
                    {
                        offset = horizontalOffset2;
                    }
                }
                else // point is neither above, below, left of or right of floating window --> directly above or below
                {
                    if (point.Y < rectScreen.Top)                     // point is above floating window
                    {
                        offset = verticalOffset;
                    }
                    else if (point.Y > rectScreen.Bottom)             // point is below floating window
                    {
                        offset = verticalOffset2;
                    }
                    else 
                    {
                        offset = 0;
                    }
                }
                double fade;
                if (offset > MaxFadeDistance)
                {
                    fade = 0;
                }
                else
                {
                    // Linear fade. A point 20 px above gives (50 - 20) / 50 = 0.6. A point 30 px
                    // left and 40 px above is 50 px away and gives opacity 0.
                    fade = (MaxFadeDistance - offset) / MaxFadeDistance;
                }
                ActiveMiniToolWindow.Opacity = fade;
            }
        }

        /// <summary>
        /// Hide tool window.
        /// </summary>
        private void HideMiniToolWindow()
        {
            // Hides without clearing ActiveMiniToolWindow, resets the mouse-press flag, and stops
            // idle tweaking.
            if (ActiveMiniToolWindow != null)
            {
                ActiveMiniToolWindow.MouseMove -= miniToolWindow_MouseMove;

                TextBoxMouseDown = false;
                ActiveMiniToolWindow.Hide();
            }
            if (TweakingEnabled)
            {
                EuphylliaAppWrap.Instance.IdleScheduler.RemoveClientForIdleProcessing(new EventHandler(OnIdle));
                TweakingEnabled = false;
            }
        }
        
        private void ConnectRichTextBox(RichTextBoxWithMiniToolWindow richTextBox, string toolWindowName)
        {
            // Disconnecting first keeps each handler subscribed only once per text box. The stored
            // name lets ShowOrHideMiniToolWindow find the window later. The parent's mouse moves
            // are hooked so fading also tracks the pointer outside the text box.
            DisconnectRichTextBox(richTextBox);
            richTextBox.ToolWindowName = toolWindowName;
            richTextBox.VisibleChanged += RichTextBoxOnVisibleChanged;
            richTextBox.SelectionChanged += RichTextBoxOnSelectionChanged;

            richTextBox.MouseDown += RichTextBoxOnMouseDown;
            richTextBox.MouseUp += RichTextBoxOnMouseUp;
            richTextBox.MouseMove += RichTextBoxOnMouseMove;

            if (richTextBox.Parent != null)
            {
                richTextBox.Parent.MouseMove += GraphOnMouseMove;
            }
        }

        private void DisconnectRichTextBox(RichTextBoxWithMiniToolWindow richTextBox)
        {
            // Reverses ConnectRichTextBox. The cleared name makes FindMiniToolWindow return null
            // for this box.
            richTextBox.ToolWindowName = string.Empty;
            richTextBox.VisibleChanged -= RichTextBoxOnVisibleChanged;
            richTextBox.SelectionChanged -= RichTextBoxOnSelectionChanged;

            richTextBox.MouseDown -= RichTextBoxOnMouseDown;
            richTextBox.MouseUp -= RichTextBoxOnMouseUp;
            richTextBox.MouseMove -= RichTextBoxOnMouseMove;

            if (richTextBox.Parent != null)
            {
                richTextBox.Parent.MouseMove -= GraphOnMouseMove;
            }
        }

        /// <summary>
        /// Any selection change made during the press is handled once, here on release.
        /// </summary>
        private void RichTextBoxOnMouseUp(object sender, MouseEventArgs e)
        {
            TextBoxMouseDown = false;
            if( SelectionChangedWhenMouseDown )
            {
                SelectionChangedWhenMouseDown = false;
                ShowOrHideMiniToolWindow(sender);
            }
        }

        private void RichTextBoxOnMouseDown(object sender, MouseEventArgs e)
        {
            // Only the first mouse-down of a press resets the deferred flag.
            if (!TextBoxMouseDown)
            {
                SelectionChangedWhenMouseDown = false;
            }
            TextBoxMouseDown = true;
        }

        private void RichTextBoxOnMouseMove(object sender, MouseEventArgs e)
        {
            // Fading follows pointer movement over the text box. The point is converted to screen
            // coordinates to match the window's location.
            if (IsFading)
            {
                var control = sender as Control;
                if (control != null)
                {
                    ShowMiniToolWindowWithFading(control.PointToScreen(e.Location));
                }
            }
        }

        private void GraphOnMouseMove(object sender, MouseEventArgs e)
        {
            // Same fading as for the text box, for movement over the text box's parent.
            if (IsFading)
            {
                var control = sender as Control;
                if (control != null)
                {
                    ShowMiniToolWindowWithFading(control.PointToScreen(e.Location));
                }
            }
        }

        private void miniToolWindow_MouseMove(object sender, MouseEventArgs e)
        {
            // IsFading stays true, so moving back off the window resumes distance-based fading.
            if (IsFading && ActiveMiniToolWindow != null)
            {
                ActiveMiniToolWindow.Opacity = 1;
            }
        }

        private void RichTextBoxOnSelectionChanged(object sender, EventArgs e)
        {
            // With no button held, the window is shown or hidden and the visible active window is
            // notified. A change during a press is handled on mouse up, which only shows or hides
            // the window.
            if (!TextBoxMouseDown)
            {
                ShowOrHideMiniToolWindow(sender);

                // notified for change
                if (ActiveMiniToolWindow != null && ActiveMiniToolWindow.Visible)
                {
                    var miniToolWindow = ActiveMiniToolWindow as IMiniToolWindow;
                    if (miniToolWindow != null)
                    {
                        miniToolWindow.OnSelectionChanged();
                    }
                }
            }
            else
            {
                // Don't process this event until later when no mouse button is being held down.
                SelectionChangedWhenMouseDown = true;
            }
        }

        private void ShowOrHideMiniToolWindow(object sender)
        {
            var richTextBox = sender as RichTextBoxWithMiniToolWindow;
            if (richTextBox != null)
            {
                // Needs both a recorded click position and selected text, and then uses the
                // click's screen X to place the window. Otherwise, or when no window matches the
                // box's stored name, the window is hidden.
                var position = richTextBox.MouseClickPosition;
                if (position != Point.Empty && !string.IsNullOrEmpty(richTextBox.SelectedText))
                {
                    // we need to use this mouse click position, which is directly from
                    // the mouse click event arg of the Rich Text Box, 
                    // otherwise, use the graph mouse position
                    var positionScreen = richTextBox.PointToScreen(position);
                    var toolWindowName = richTextBox.ToolWindowName;
                    var miniToolWindow = FindMiniToolWindow(toolWindowName);
                    
                    if (miniToolWindow != null)
                    {
                        ShowMiniToolWindow((float) positionScreen.X, miniToolWindow, richTextBox);
                    }
                    else
                    {
                        HideMiniToolWindow(sender);
                    }
                }
                else
                {
                    HideMiniToolWindow(sender);
                }
            }
        }

        private void HideMiniToolWindow(object sender)
        {
            // Hides only when the sender is a RichTextBox.
            var richTextBox = sender as RichTextBox;
            if (richTextBox != null)
            {
                HideMiniToolWindow();
            }
        }

        private void RichTextBoxOnVisibleChanged(object sender, EventArgs e)
        {
            var richTextBox = sender as RichTextBox;
            // A text box becoming invisible hides the window.
            if ((richTextBox != null) && (!richTextBox.Visible))
            {
                HideMiniToolWindow();
            }
        }

        private void miniToolWindow_Disposed(object sender, EventArgs e)
        {
            var form = sender as Form;
            if (form != null)
            {
                if (ActiveMiniToolWindow != null)
                {
                    // Unsubscribes only when the disposed form is the active one; other forms keep
                    // the handler.
                    if (form == ActiveMiniToolWindow)
                    {
                        form.Disposed -= miniToolWindow_Disposed;
                    }
                }
            }
        }

        /// <summary>
        /// Find the mini-tool-window with the given name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private Form FindMiniToolWindow(string name)
        {
            Form toolWindow = null;
            if (_miniToolWindows != null)
            {
                // Forms with a null or empty Tag are skipped, and a null name matches no non-empty
                // tag. The first case-insensitive match wins.
                foreach (Form form in _miniToolWindows)
                {
                    var tag = (string)form.Tag;
                    if (!string.IsNullOrEmpty(tag))
                    {
                        if (string.Compare(name, tag, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            toolWindow = form;
                            break;
                        }
                    }
                }
            }
            return toolWindow;
        }
    }
}
