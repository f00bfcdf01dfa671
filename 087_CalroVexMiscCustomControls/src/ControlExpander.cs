/*
 * Draws a clickable header bar that shows and hides an attached Panel, and shifts the panel's
 * sibling controls up or down by the panel's height as it does so. Setting ExpandedState, from a
 * mouse click, Space/Return or code, runs HideShowPanel, raises ExpandedStateChanged and repaints.
 * When it opens with ExclusiveOpen set, it collapses every other ControlExpander under the panel's
 * parent. It paints in one of two styles: a gradient bar with a double chevron, or, with
 * SimpleExpander, an arrow image followed by the text. While a panel is attached, the expander
 * also draws a border around that panel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace CalroVex.Misc.CustomControls
{
    /// <summary>
    /// Paint state comes from _mouseOver, Focused and ExpandedState, and each of these changes ends
    /// in Refresh or Invalidate.
    /// </summary>
    [ToolboxBitmap(typeof(ControlExpander))]
    [ToolboxItem(true), ToolboxItemFilter("System.Windows.Forms")]
    [Description("Raises an event when the user clicks it.")]
    public class ControlExpander : UserControl
    {

        /// <summary>
        /// These colours and pens are static, so every instance shares them and none of them is
        /// disposed in Dispose.
        /// </summary>
        private static readonly Color MasterTitleBackgroundColor1 = Color.FromArgb(0xE1, 0xED, 0xFF);
        private static readonly Color MasterTitleBackgroundColor2 = Color.FromArgb(0xB4, 0xD5, 0xFF);
        private static readonly Color MasterTitleBackgroundFocusColor1 = Color.FromArgb(200, 255, 174, 66);
        private static readonly Color MasterTitleBackgroundFocusColor2 = Color.FromArgb(200, 254, 222, 119);
        private static readonly Color BorderColor = Color.FromArgb(0x65, 0x93, 0xCF);
        private static readonly Pen BorderPen = new Pen(BorderColor);
        private static readonly Color MasterFontColor = Color.FromArgb(0x15, 0x42, 0x8B);
        private static readonly Pen ArrowTopColorPen = new Pen(MasterFontColor, 1.5f);
        private static readonly Pen ArrowHighliteColorPen = new Pen(MasterTitleBackgroundColor1, 3.0f);
        private static readonly Pen ArrowHighliteFocusColorPen = new Pen(MasterTitleBackgroundFocusColor2, 3.0f);
        /// <summary>
        /// Null until the constructor assigns the resource text; an empty or null value draws no
        /// text.
        /// </summary>
        private string _expanderText;
        private Panel _attachedPanel;
        private bool _mouseOver;
        /// <summary>
        /// Starts true, so a newly built expander counts as open before any panel is attached.
        /// </summary>
        private bool _expandedState = true;
        private bool _exclusiveOpen = true;
        private IContainer components = null;

        /// <summary>
        /// Created by the first instance for the UI culture current at that moment, then given as
        /// Font to every later instance.
        /// </summary>
        private static Font _masterFont;
        /// <summary>
        /// Per-instance caches built lazily by FontToUse for zh-CN and ja-JP and disposed in
        /// DisposeMain.
        /// </summary>
        private Font _regularMenuFont;
        private Font _regularFont;
        /// <summary>
        /// FontToUse is the font the ControlExpander draws its text with.
        /// For Chinese and Japanese UI cultures a regular style is used.
        /// When SimpleExpander is set, the menu font is used.
        /// </summary>
        private Font FontToUse
        {
            // For zh-CN and ja-JP a cached regular Font is used, instead of the bold
            // master font.
            get
            {
                if(System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
                {   //asia CultureInfo(chinese and japanese)

                    if( _regularMenuFont == null )
                        _regularMenuFont = new Font(SystemFonts.MenuFont.Name, SystemFonts.MenuFont.Size, FontStyle.Regular);
                    // The cache is rebuilt whenever Font's name or size has changed since it was
                    // made; the old font is disposed first so each rebuild leaks no GDI handle.
                    if( _regularFont == null || _regularFont.Name != Font.Name || _regularFont.Size != Font.Size )
                    {
                        if( _regularFont != null )
                            _regularFont.Dispose();
                        _regularFont = new Font(Font.Name, Font.Size, FontStyle.Regular);
                    }
                    Font FontMaster = _regularMenuFont;
                    Font FontNotMaster = _regularFont;
                    return SimpleExpander ? FontMaster : FontNotMaster;

                }
                else return SimpleExpander ? SystemFonts.MenuFont : Font;
            }
        }
        private static Pen _focusPen;
        /// <summary>
        /// _masterFont is built from Font before InitializeComponent and the property assignments
        /// below, so it copies the family and size of the font the control starts with.
        /// </summary>
        public ControlExpander()
        {
            if( _masterFont == null )
                if(System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
                {
                    _masterFont = new Font(Font.FontFamily, Font.Size, FontStyle.Regular);
                }
                else
                {
                    _masterFont = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
                }

            InitializeComponent();
            // These assignments follow InitializeComponent, so they take precedence over anything
            // ApplyResources set for the same properties.
            BackColor = Color.Transparent;
            Font = _masterFont;
            ForeColor = MasterFontColor;
            ExpanderText = Properties.Resources.ControlExpander_ExpanderText;
        }

        public event System.EventHandler ExpandedStateChanged;
        /// <summary>
        /// This represents whether or not the attached panel is
        /// expanded or not.
        /// </summary>
        [ Browsable( false ) ]
        public bool ExpandedState
        {
            get
            {
                return _expandedState;
            }
            set
            {
                // The field is set before HideShowPanel runs, because that method reads
                // ExpandedState to decide between showing and hiding. The event and the repaint
                // follow even when the value is unchanged.
                _expandedState = value;
                if( _attachedPanel != null )
                    HideShowPanel();
                if( ExpandedStateChanged != null )
                    ExpandedStateChanged(this, EventArgs.Empty);
                Refresh();
            }
        }

        /// <summary>
        /// This determines if this expander is the only one open when
        /// it is opened. This controls whether to close any currently open
        /// when this one is. Default is true.
        /// </summary>
        [ Category( "Appearance" ),
        Description( "If this is set, this will be the only expander open when opened as it will close any others on the form." ) ]
        public bool ExclusiveOpen
        {
            // Only read by HideShowPanel when a panel is being opened; closing never touches other
            // expanders.
            get
            {
                return _exclusiveOpen;
            }
            set
            {
                _exclusiveOpen = value;
            }
        }

        /// <summary>
        /// This property determines whether the expander will try to forward
        /// focus to the first edit type control that has been found on attached
        /// panel. Default is false.
        /// </summary>
        [ Category( "Appearance" ) ]
        [ Description( "If this is set, when the expander opens focus will shift to the first edit control if it exists." ) ]
        public bool ForwardFocus { get; set; }

        /// <summary>
        /// This property determines whether this ControlExpander draws in the simple style, with an image and text only.
        /// </summary>
        [ Category( "Appearance" ) ]
        [ Description( "If this is set, this Expander will draw with a circle and text only, no bar" ) ]
        public bool SimpleExpander { get; set; }

        /// <summary>
        /// This controls the text to display next to the button.
        /// </summary>
        [ Category( "Appearance" ),
        Description( "The text displayed next to the button." ),
        Localizable( true ) ]
        public string ExpanderText
        {
            get
            {
                return _expanderText;
            }
            set
            {
                // A layout pass, which re-queries GetPreferredSize, runs only for a real change
                // under AutoSize, but the control is always invalidated.
                bool changed = _expanderText != value;

                _expanderText = value;

                if( changed )
                {
                    if( AutoSize )
                    {
                        PerformLayout();
                    }
                }
                Invalidate();
            }
        }

        /// <summary>
        /// This is the panel that will be "attached" or hidden when the user
        /// presses the button.
        /// </summary>
        [ Category( "Appearance" ),
        Description( "The panel that is attached to this control in design mode, defined at form level." ) ]
        public Panel AttachedPanel
        {
            get
            {
                return _attachedPanel;
            }
            set
            {
                // The handlers are removed from the old panel before the new one is hooked.
                // Reassigning the same panel therefore leaves exactly one subscription. Assigning
                // a panel does not show or hide it; that happens on the next ExpandedState set.
                if( _attachedPanel != null )
                {
                    _attachedPanel.Paint -= OnPaintFormBackground;
                    _attachedPanel.SizeChanged -= OnFormSizeChanged;
                }

                _attachedPanel = value;
                if( value != null )
                {
                    _attachedPanel.Paint += OnPaintFormBackground;
                    _attachedPanel.SizeChanged += OnFormSizeChanged;
                }
            }
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            Graphics graph = e.Graphics;

            if(SimpleExpander)
            {
                // Simple style example: with Height 20 and a 16x16 image, the arrow sits at (2,2),
                // the text starts at x=20, and GetFullImageWidth also gives 20, so the text may
                // use ClientSize.Width - 20.
                Size ResourcesImageSize = Properties.Resources.ArrowDown.Size;

                Rectangle JsonExpanderButtonRect = new Rectangle(new Point(Height / 2 - ResourcesImageSize.Width / 2, Height / 2 - ResourcesImageSize.Height / 2), ResourcesImageSize);

                // The arrow image is picked from hover and expanded state: the Hot images while
                // hovered, and ArrowDown images while expanded.
                if( _mouseOver && ExpandedState )
                    graph.DrawImage( Properties.Resources.ArrowDownHot, JsonExpanderButtonRect);
                else if( _mouseOver && !ExpandedState )
                    graph.DrawImage( Properties.Resources.ArrowUpHot, JsonExpanderButtonRect);
                else if( !_mouseOver && ExpandedState )
                    graph.DrawImage( Properties.Resources.ArrowDown, JsonExpanderButtonRect);
                else
                    graph.DrawImage( Properties.Resources.ArrowUp, JsonExpanderButtonRect);

                int fullTabWidth = GetFullImageWidth();
                int textMaxWidth = ClientSize.Width - fullTabWidth;

                DrawText(graph, new Point(JsonExpanderButtonRect.X + JsonExpanderButtonRect.Width + 2, Height / 2 - SystemFonts.MenuFont.Height / 2),
                    textMaxWidth, SystemColors.WindowText);

                if( Focused )
                {
                    if(_focusPen == null)
                    {
                        _focusPen = new Pen(System.Drawing.SystemBrushes.WindowText) { DashStyle = DashStyle.Dot };
                    }
                    // The dotted focus box is inflated by one pixel so it frames the arrow image
                    // without covering it.
                    JsonExpanderButtonRect.Inflate(1,1);
                    graph.DrawRectangle(_focusPen, JsonExpanderButtonRect);
                }

            }
            else
            {
                LinearGradientBrush brush = Focused ?
                new LinearGradientBrush(ClientRectangle, MasterTitleBackgroundFocusColor1, MasterTitleBackgroundFocusColor2, LinearGradientMode.Vertical) :
                new LinearGradientBrush(ClientRectangle, MasterTitleBackgroundColor1, MasterTitleBackgroundColor2, LinearGradientMode.Vertical);

                // The base gradient is skipped only while hovered and unfocused; in that case the
                // translucent overlay below is the only fill, painted over the transparent back
                // colour.
                if( Focused || !_mouseOver )
                    graph.FillRectangle( brush, ClientRectangle );

                brush.Dispose();

                if( _mouseOver )
                {
                    // An alpha of 150 blends the orange focus gradient over whatever is already
                    // painted, so hovering a focused bar deepens the focus colours.
                    brush = new LinearGradientBrush(ClientRectangle, Color.FromArgb(150, MasterTitleBackgroundFocusColor1),
                        Color.FromArgb(150, MasterTitleBackgroundFocusColor2), LinearGradientMode.Vertical);

                    graph.FillRectangle( brush, ClientRectangle );
                    brush.Dispose();
                }

                // Width-1 and Height-1 are used because DrawRectangle covers one pixel more than
                // its size, and the full size would put the right and bottom edges outside the
                // control.
                graph.DrawRectangle(BorderPen, new Rectangle(0, 0, Width-1, Height-1));

                // The inner lines along the left and top edges, two pixels in, are drawn in the
                // window colour to give the bar a raised edge.
                graph.DrawLine(SystemPens.Window, new Point(2, 2), new Point(2, Height - 3));
                graph.DrawLine(SystemPens.Window, new Point(2, 2), new Point(Width - 3, 2));

                DrawArrow( graph );

                int fullTabWidth = GetFullImageWidth();
                int textMaxWidth = ClientSize.Width - fullTabWidth;

                // Text starts at (5,6), and its width is cut by the 23-pixel arrow area plus this
                // 5-pixel left margin.
                DrawText( graph, new Point( 5, 6 ), textMaxWidth - 5,
                    ForeColor );
            }
        }

        /// <summary>
        /// Hooked to the attached panel's Paint event. It draws the panel's left, bottom and right
        /// edges in the border colour through four points and leaves the top edge undrawn. Nothing
        /// is drawn in the simple style.
        /// </summary>
        public void OnPaintFormBackground( object sender, PaintEventArgs e )
        {
            Panel panel = sender as Panel;
            if( panel != null && !SimpleExpander)
            {
                Graphics graph = e.Graphics;
                Point[] cornerPoints = new Point[4];
                int pointIndex = 0;

                cornerPoints[ pointIndex++ ] = new Point( 0, 0 );
                cornerPoints[ pointIndex++ ] = new Point( 0, panel.Height - 1 );
                cornerPoints[ pointIndex++ ] = new Point( panel.Width - 1, panel.Height - 1 );
                cornerPoints[ pointIndex++ ] = new Point( panel.Width - 1, 0 );

                graph.DrawLines( BorderPen, cornerPoints );
            }
        }

        /// <summary>
        /// Repaints the whole panel on resize so the border drawn by OnPaintFormBackground follows
        /// the new edges.
        /// </summary>
        public static void OnFormSizeChanged( object sender, System.EventArgs e )
        {
            Panel panel = sender as Panel;
            if( panel != null )
            {
                panel.Refresh();
            }
        }

        /// <summary>
        /// Builds a 7-pixel-wide, 4-pixel-tall stepped chevron from 13 points. With upArrow false,
        /// the Y offsets run 0,0,1,1,2,2,3 and back to 0, giving a V whose tip is at start.Y+3.
        /// With upArrow true, they start at 3 and fall to 0, which points the tip up.
        /// </summary>
        private void SingleArrowDraw( Graphics g, Point start, Pen pen, bool upArrow )
        {
            Point[] polys = new Point[13];
            int pointIndex = 0;
            int move = upArrow ? 3 : 0;
            int lineMove = upArrow ? -1 : 1;
            polys[ pointIndex++ ] = new Point( start.X - 3, start.Y + move );
            polys[ pointIndex++ ] = new Point( start.X - 2, start.Y + move );
            move += lineMove;
            polys[ pointIndex++ ] = new Point( start.X - 2, start.Y + move );
            polys[ pointIndex++ ] = new Point( start.X - 1, start.Y + move );
            move += lineMove;
            polys[ pointIndex++ ] = new Point( start.X - 1, start.Y + move );
            polys[ pointIndex++ ] = new Point( start.X, start.Y + move );
            move += lineMove;
            polys[ pointIndex++ ] = new Point( start.X, start.Y + move );
            move -= lineMove;
            polys[ pointIndex++ ] = new Point( start.X, start.Y + move );
            polys[ pointIndex++ ] = new Point( start.X + 1, start.Y + move );
            move -= lineMove;
            polys[ pointIndex++ ] = new Point( start.X + 1, start.Y + move );
            polys[ pointIndex++ ] = new Point( start.X + 2, start.Y + move );
            move -= lineMove;
            polys[ pointIndex++ ] = new Point( start.X + 2, start.Y + move );
            polys[ pointIndex++ ] = new Point( start.X + 3, start.Y + move );

            g.DrawLines( pen, polys );
        }

        protected void DrawArrow( Graphics g )
        {
            Point start = new Point( Width - 15, Height / 2 - 3 );
            // Each chevron is drawn first with a 3-pixel pale pen and then with a 1.5-pixel dark
            // pen, which leaves a light outline. The second chevron sits 4 pixels below the first;
            // with Height 20 they start at Y 7 and 11, 15 pixels from the right edge.
            // ExpandedState is passed as upArrow, so an open expander shows up-pointing chevrons.
            SingleArrowDraw( g, start, Focused ? ArrowHighliteFocusColorPen : ArrowHighliteColorPen, ExpandedState );
            SingleArrowDraw( g, new Point( start.X, start.Y + 4 ), Focused ? ArrowHighliteFocusColorPen : ArrowHighliteColorPen, ExpandedState );
            SingleArrowDraw( g, start, ArrowTopColorPen, ExpandedState );
            SingleArrowDraw( g, new Point( start.X, start.Y + 4 ), ArrowTopColorPen, ExpandedState );
        }

        /// <summary>
        /// Depth-first search in Controls order, descending into nested Panels. It returns the
        /// first TextBox that is both Visible and Enabled, or null when the panel is null or none
        /// qualifies.
        /// </summary>
        private TextBox FindFirstActiveTextBox( Panel panel )
        {
            TextBox target = null;

            if( panel != null )
            {
                foreach( Control c in panel.Controls )
                {
                    Panel childPanel = c as Panel;

                    if( childPanel != null )
                    {
                        // A non-null result from a nested panel ends the outer loop through the
                        // check below, so the search stops at the first match.
                        target = FindFirstActiveTextBox(childPanel);
                    }
                    else
                    {
                        TextBox box = c as TextBox;
                        if (box != null)
                        {
                            if (box.Visible && box.Enabled)
                            {
                                target = box;
                            }
                        }
                    }

                    if( target != null )
                    {
                        break;
                    }
                }
            }

            return target;
        }

        private void HideShowPanel()
        {
            if( _attachedPanel != null )
            {
                // Each branch runs only when the panel's visibility differs from the requested
                // state, so setting the same state twice moves no controls a second time.
                if( ExpandedState && !_attachedPanel.Visible )
                {
                    if( _attachedPanel.Parent != null && _attachedPanel.Parent.Controls.Count > 1 && ExclusiveOpen )
                    {
                        // Setting ExpandedState on each sibling expander runs that expander's own
                        // HideShowPanel, which hides its panel and moves controls up. This happens
                        // before this panel is shown and before its own shift is measured.
                        foreach( Control ctrl in _attachedPanel.Parent.Controls )
                            if( ctrl is ControlExpander && ctrl != this )
                                (ctrl as ControlExpander).ExpandedState = false;
                    }
                    _attachedPanel.Visible = true;
                    if( _attachedPanel.Parent != null && _attachedPanel.Parent.Controls.Count > 1 )
                    {
                        // Example: a panel at Y 100 with height 50. When it opens, every other
                        // sibling at Y 100 or below it moves down 50, so a control at 120 goes to
                        // 170.
                        foreach( Control ctrl in _attachedPanel.Parent.Controls )
                            if( ctrl != AttachedPanel && ctrl.Location.Y >= AttachedPanel.Location.Y )
                                ctrl.Location = new Point( ctrl.Location.X, ctrl.Location.Y + AttachedPanel.Height );
                    }

                    if( ForwardFocus )
                    {
                        TextBox box = FindFirstActiveTextBox(AttachedPanel);
                        if (box != null)
                        {
                            // Focus goes to the text box only after the panel is visible and the
                            // siblings have moved.
                            box.Focus();
                        }
                    }

                }
                else if( !ExpandedState && _attachedPanel.Visible )
                {
                    _attachedPanel.Visible = false;
                    if( _attachedPanel.Parent != null && _attachedPanel.Parent.Controls.Count > 1 )
                    {
                        foreach( Control ctrl in _attachedPanel.Parent.Controls )
                        {
                            // Closing uses a strict greater-than, so a sibling at the panel's own
                            // Y stays put while a control at 170 returns to 120.
                            if( ctrl.Location.Y > AttachedPanel.Location.Y )
                                ctrl.Location = new Point( ctrl.Location.X, ctrl.Location.Y - AttachedPanel.Height );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Focus changes repaint at once because focus selects the orange gradient, the focused
        /// arrow pen and the dotted focus box.
        /// </summary>
        protected override void OnGotFocus( EventArgs e )
        {
            base.OnGotFocus( e );
            Refresh();
        }

        protected override void OnLostFocus( EventArgs e )
        {
            base.OnLostFocus( e );
            Refresh();
        }

        protected override void OnKeyDown( KeyEventArgs e )
        {
            base.OnKeyDown( e );

            // Space and Return toggle the state as a click does, but without calling Focus, since
            // a key press already needs focus.
            if( e.KeyCode == Keys.Space || e.KeyCode == Keys.Return )
                ExpandedState = !ExpandedState;
        }

        private void OnMouseClick( object sender, MouseEventArgs e )
        {
            // Focus is taken before toggling, so the repaint triggered by the ExpandedState setter
            // already shows the focused look.
            Focus();
            ExpandedState = !ExpandedState;

            Control control = sender as Control;
            if( control != null )
            {
                control.Invalidate();
            }
        }

        protected override void OnMouseLeave( EventArgs e )
        {
            base.OnMouseLeave( e );

            // _mouseOver is written and a repaint requested only when the hover state flips, not
            // on every mouse move.
            if( _mouseOver )
            {
                _mouseOver = false;
                Refresh();
            }
        }

        protected override void OnMouseMove( MouseEventArgs e )
        {
            base.OnMouseMove( e );

            if( !_mouseOver )
            {
                _mouseOver = true;
                Refresh();
            }
        }

        /// <summary>
        /// Under AutoSize, the size is the measured text plus the image area, with the height
        /// raised to the image height and padded by 4. Example: a non-simple expander with text
        /// measuring 60 by 15 gives 23+60 by max(15,13)+4 = 83 by 19. Empty text still reserves one
        /// line of FontToUse height.
        /// </summary>
        public override Size GetPreferredSize( Size proposedSize )
        {
            if( AutoSize )
            {
                SizeF sizeText;
                int imageWidth;
                int imageHeight;

                using( Graphics graphics = CreateGraphics() )
                {
                    sizeText = string.IsNullOrEmpty( ExpanderText )
                                   ? new SizeF( 0, (int)Math.Ceiling( FontToUse.GetHeight( graphics ) ) )
                                   : graphics.MeasureString( ExpanderText, FontToUse );
                }

                if(SimpleExpander)
                {
                    Size imageRectSize = Properties.Resources.ArrowDown.Size;
                    // This repeats the offset-plus-width formula of GetFullImageWidth, so the
                    // preferred width matches the text origin used in OnPaint.
                    imageWidth = Height/2 - imageRectSize.Width/2 + imageRectSize.Width + 2;
                    imageHeight = imageRectSize.Height;
                }

                else
                {
                    imageWidth = 23;
                    imageHeight = 13;
                }

                return new Size( imageWidth + (int)Math.Ceiling( (decimal)sizeText.Width ),
                    (int)Math.Ceiling( (decimal)Math.Max( sizeText.Height, imageHeight ) ) + 4 );
            }

            return base.GetPreferredSize( proposedSize );
        }

        /// <summary>
        /// Returns the pixels taken by the arrow before the text: 23 for the bar style, or for the
        /// simple style the image's left offset plus its width plus a 2-pixel gap.
        /// </summary>
        private int GetFullImageWidth()
        {
            int imageWidth;
            if(SimpleExpander)
            {
                Size imageRectSize = Properties.Resources.ArrowDown.Size;
                int imageXOffSet = Height/2 - imageRectSize.Width/2 + 2;
                imageWidth = imageRectSize.Width + imageXOffSet;
            }
            else
            {
                imageWidth = 23;
            }
            return imageWidth;
        }

        private void OnSizeChange( object sender, EventArgs e )
        {
            Refresh();
        }

        /// <summary>
        /// The text is clipped to maximumWidth and one font-line height at location, intersected
        /// with any existing clip, so long text is cut off rather than drawn over the arrow. The
        /// saved graphics state is restored in finally so the clip does not leak into later
        /// painting.
        /// </summary>
        private void DrawText( Graphics graphics, Point location, int maximumWidth, Color foreColor )
        {
            if ( !String.IsNullOrEmpty(ExpanderText) )
            {
                GraphicsState gs = graphics.Save();
                try
                {
                    Rectangle clip = new Rectangle(location, new Size(maximumWidth, (int)Math.Ceiling(FontToUse.GetHeight(graphics))));
                    graphics.SetClip(clip, CombineMode.Intersect);
                    using (SolidBrush brush = new SolidBrush(foreColor))
                    {
                        graphics.DrawString(ExpanderText, FontToUse, brush, location);
                    }
                }
                finally
                {
                    graphics.Restore(gs);
                }
            }
        }

        /// <summary>
        /// Detaches this instance's handlers from the attached panel and frees only the
        /// per-instance fonts. The static _masterFont, pens and focus pen stay alive because other
        /// instances share them.
        /// </summary>
        protected void DisposeMain( bool disposing )
        {
            if( disposing )
            {
                if( _attachedPanel != null )
                {
                    _attachedPanel.Paint -= OnPaintFormBackground;
                    _attachedPanel.SizeChanged -= OnFormSizeChanged;
                    _attachedPanel = null;
                }
                if( _regularMenuFont != null )
                {
                    _regularMenuFont.Dispose();
                    _regularMenuFont = null;
                }
                if( _regularFont != null )
                {
                    _regularFont.Dispose();
                    _regularFont = null;
                }
            }
        }

        protected override void Dispose( bool disposing )
        {
            // The designer container is disposed first, then this instance's own resources, then
            // the base control.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            DisposeMain( disposing );
            base.Dispose( disposing );
        }

        /// <summary>
        /// Loads designer resources for the control and wires its own SizeChanged and MouseClick
        /// events to OnSizeChange and OnMouseClick, so a click on the control toggles it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager( typeof( ControlExpander ) );
            SuspendLayout();
            Name = "ControlExpander";
            resources.ApplyResources( this, "$this" );
            SizeChanged += OnSizeChange;
            MouseClick += OnMouseClick;
            ResumeLayout( false );
        }
    }
}
