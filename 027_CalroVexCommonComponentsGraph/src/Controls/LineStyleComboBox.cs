#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Properties;

#endregion Using

namespace CalroVex.CommonComponents.Graph.Controls
{
    /// <summary>
    /// Raises SelectedLineStyleChanged after every index change, whether the user picked an item or
    /// code set LineStyle.
    /// </summary>
    [DefaultEvent("SelectedLineStyleChanged")]
    [ToolboxBitmap(typeof(LineStyleComboBox), "LineStyleComboBox")]
    [ToolboxItem(true)]
    [Description("Displays a list of line styles in a drop down menu to select from")]
    [DefaultProperty("LineStyle")]
    public class LineStyleComboBox : ComboBox
    {
        private const uint WM_LBUTTONDOWN = 0x0201;
        private const uint WM_LBUTTONUP = 0x0202;
        /// <summary>
        /// Static, so one flag serves every LineStyleComboBox in the process. A down seen by one
        /// box counts for all of them.
        /// </summary>
        private static bool _mouseButtonDown;

        #region Fields (1)

        private LineSettings _lineStyle;

        #endregion Fields

        #region Events (1)

        // Define the event.
        [Category("Behavior")]
        [Description("Occurs when the value of the LineStyle property changes.")]
        public event EventHandler SelectedLineStyleChanged;

        #endregion Events

        #region Properties (1)

        /// <summary>
        /// Gets or sets the currently selected line style.
        /// </summary>
        /// <value>The line style.</value>
        public LineSettings LineStyle
        {
            get
            {
                return _lineStyle;
            }
            set
            {
                _lineStyle = value;
                // SelectLineStyle sets SelectedIndex, and the change handler then reassigns
                // _lineStyle from the list item. If no item matches, the index stays put and
                // _lineStyle keeps the value given.
                SelectLineStyle(_lineStyle);
                Refresh();
            }
        }

        #endregion Properties

        #region Constructors (2)

        /// <summary>
        /// Default Constructor
        /// </summary>
        public LineStyleComboBox()
        {
            InitializeComponent();
            // Item order fixes the indexes: NoLine is 0, then five styles for each width 0, 2 and
            // 3. That is 16 items, and Dash at width 2 is index 1 + 5 + 1 = 7.
            Items.Add(LineSettings.NoLine);
            AddLines(0);
            AddLines(2);
            AddLines(3);
            // OwnerDrawFixed is what makes OnDrawItem run. Without it the list shows each item's
            // ToString text.
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            SelectedIndexChanged += LineStyleComboBoxSelectedIndexChanged;

            // ResizeRedraw repaints on width changes, because each sample line spans the full item
            // width.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Constructor with initial value
        /// </summary>
        public LineStyleComboBox(LineSettings startingLineStyle) : this()
        {
            LineStyle = startingLineStyle;
            SelectLineStyle(startingLineStyle);
        }

        #endregion Constructors

        #region Methods (3)

        // Public Methods (0)

        // Protected Methods (1)

        /// <summary>
        /// Handle the Draw Item Event
        /// </summary>
        /// <param name="e">The event handler.</param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Index is -1 when there is no item to paint, so nothing is drawn.
            if (e.Index > -1)
            {
                e.DrawBackground();
                LineSettings line = (LineSettings)Items[e.Index];
                // An item with no displayed line shows the points-only text instead of a sample.
                if (line.Displayed)
                {
                    using (Pen pen = new Pen(Color.Black))
                    {
                        pen.Width = line.Width;
                        pen.DashStyle = GraphLineStyleConverter.ToDashStyle(line.LineStyle);
                        // The line sits at the vertical middle with a 2 pixel inset each side. For
                        // Top 10 and Height 15 it runs at y = 17 (integer division).
                        e.Graphics.DrawLine(pen, new Point(e.Bounds.Left + 2, (e.Bounds.Top + (e.Bounds.Height / 2))), new Point(e.Bounds.Right - 2, (e.Bounds.Top + (e.Bounds.Height / 2))));
                    }
                }
                else
                {
                    using (StringFormat stringFormat = new StringFormat())
                    {
                        stringFormat.Alignment = StringAlignment.Center;
                        stringFormat.LineAlignment = StringAlignment.Center;
                        e.Graphics.DrawString(Properties.Resources.LineStylePointsOnly, Font, Brushes.Black, e.Bounds, stringFormat);
                    }
                }

                // The rectangle is one pixel smaller than the bounds, because DrawRectangle covers
                // Width + 1 by Height + 1 pixels. This keeps the right and bottom edges inside the
                // item.
                if ((e.State & DrawItemState.Focus) != 0)
                {
                    // Now draw the focus rectangle with a grey interiors
                    Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y,
                            e.Bounds.Width - 1, e.Bounds.Height - 1);

                    // Set the pen colour to dim grey, for the line width to 1 pixel and
                    // then set the line style to a dot dashed pattern
                    using (Pen pen = new Pen(CustomColors.FocusDashedBorder, 1))
                    {
                        pen.DashStyle = DashStyle.DashDot;
                        e.Graphics.DrawRectangle(pen, rect);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the line style.
        /// </summary>
        /// <param name="lineStyleToSelect">The line style to select.</param>
        private void SelectLineStyle(LineSettings lineStyleToSelect)
        {
            for (int count = 0; count < Items.Count; ++count)
            {
                // The match uses the == of LineSettings, so the result depends on how that type
                // compares.
                if ((LineSettings)Items[count] == lineStyleToSelect)
                {
                    SelectedIndex = count;
                    return;
                }
            }
        }

        private void AddLines(int width)
        {
            Items.Add(new LineSettings(GraphLineStyle.Solid, width));
            Items.Add(new LineSettings(GraphLineStyle.Dash, width));
            Items.Add(new LineSettings(GraphLineStyle.Dot, width));
            Items.Add(new LineSettings(GraphLineStyle.DashDot, width));
            Items.Add(new LineSettings(GraphLineStyle.DashDotDot, width));
        }

        private void LineStyleComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            _lineStyle = (LineSettings)Items[SelectedIndex];
            // Skip the raise when no handler is attached.
            if (SelectedLineStyleChanged != null)
            {
                SelectedLineStyleChanged(this, EventArgs.Empty);
            }
        }

        private static int MakeLong(int hi, int lo)
        {
            return (hi << 16) | (lo & 0xffff);
        }

        protected override void WndProc(ref Message m)
        {
            //if we get the message up, and we've not seen a down followed by up (because
            //if we have seen that, the focus left our combobox, with the list, and we should just pass the message on)
            //then change the message to a down, as the click is valid and this will show the list.
            if (m.Msg == 514 && !_mouseButtonDown)
            {
                m.Msg = 513;
                base.WndProc(ref m);
                // Restored to an up, so the code below clears the flag and base still receives the
                // up. A lone up reaches base as a down followed by an up.
                m.Msg = 514;
            }

            //reset our down/up status holder
            if (m.Msg == 513)
            {
                LineStyleComboBox._mouseButtonDown = true;
            }

            if (m.Msg == 514)
            {
                LineStyleComboBox._mouseButtonDown = false;
            }

            base.WndProc(ref m);
        }

        #endregion Methods

        #region Disposal (1)

        /// <summary>
        /// The dispose override
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Disposal

        #region State (1)

        // This code was generated by the Visual Designer.

        /// <summary>
        /// The components
        /// </summary>
        private IContainer components = null;

        #endregion State

        #region Support (1)

        /// <summary>
        /// Used to initialise Designer supplied components.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // LineStyleComboBox
            //
            this.ResumeLayout(false);
        }

        #endregion Support
    }
}
