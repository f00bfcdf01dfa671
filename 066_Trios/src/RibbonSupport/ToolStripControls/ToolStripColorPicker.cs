/*
 * Hosts a fixed fifteen-colour swatch grid in a tool strip and turns a pick into a click. A mouse
 * click on a swatch sets ColorGrid.SelectedColor, which stores the colour, repaints and raises
 * SelectedColorChanged. The host forwards that as its own Clicked event, and listeners read the
 * picked colour back from Color. SetColorNoEvent, on either class, changes the shown colour
 * without any event, and Clone relies on it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.RibbonSupport.ToolStripControls
{
    /// <summary>
    /// A tool strip item holding a grid of colours. Picking a colour sets Color, raises the
    /// grid's SelectedColorChanged and then Clicked, so the menu's command (the item's Tag) is
    /// sent with the item, whose Color is the picked colour.
    /// </summary>
    public class ToolStripColorPicker : ToolStripControlHost, IMenuItemWrapperControlHost
    {
        public ToolStripColorPicker()
            : base(new ColorGrid())
        {
            // Subscribed for the host's whole life, so any change through SelectedColor raises
            // Clicked, not only a mouse click.
            ColorPickerControl.SelectedColorChanged += OnGridColorChanged;
        }

        /// <summary>
        /// The colour grid shown by the item.
        /// </summary>
        [Browsable(false)]
        public ColorGrid ColorPickerControl
        {
            get { return (ColorGrid)Control; }
        }

        public Color Color
        {
            get { return ColorPickerControl.SelectedColor; }
            // Goes through SelectedColor, so this setter raises Clicked; SetColorNoEvent only
            // shows the colour.
            set { ColorPickerControl.SelectedColor = value; }
        }

        /// <summary>
        /// Shows the colour as the current one without raising any event.
        /// </summary>
        public void SetColorNoEvent(Color color)
        {
            ColorPickerControl.SetColorNoEvent(color);
        }

        #region IMenuItemWrapperControlHost

        [DefaultValue(false)]
        public bool Checked { get; set; }

        [DefaultValue(null)]
        public string FeatureName { get; set; }

        [DefaultValue(null)]
        public ContextMenuStrip ContextMenu
        {
            get { return Control.ContextMenuStrip; }
            set { Control.ContextMenuStrip = value; }
        }

        public event EventHandler Clicked;

        /// <summary>
        /// A picked colour is not handled by the item itself; the command goes to the application.
        /// </summary>
        public bool HandleClick()
        {
            return false;
        }

        public ToolStripControlHost Clone()
        {
            var clone = new ToolStripColorPicker
            {
                Tag = Tag,
                Name = Name,
                FeatureName = FeatureName,
                Checked = Checked,
                ContextMenu = ContextMenu
            };
            // No event is raised, so the clone starts on the same colour without sending a
            // command; handlers of Clicked are not carried over to the new object.
            clone.SetColorNoEvent(Color);
            return clone;
        }

        #endregion

        private void OnGridColorChanged(object sender, EventArgs e)
        {
            // Copied to a local before the null test so the call cannot hit a handler list emptied
            // in between; the sender is the host, not the grid.
            EventHandler handler = Clicked;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A grid of colour swatches; clicking one selects its colour and raises
    /// SelectedColorChanged.
    /// </summary>
    public class ColorGrid : Control
    {
        private static readonly Color[] s_colors =
        {
            Color.Black, Color.DimGray, Color.Gray, Color.Silver, Color.White,
            Color.FromArgb(192, 0, 0), Color.Red, Color.FromArgb(255, 192, 0), Color.Yellow, Color.FromArgb(146, 208, 80),
            Color.FromArgb(0, 176, 80), Color.FromArgb(0, 176, 240), Color.FromArgb(0, 112, 192), Color.FromArgb(0, 32, 96), Color.FromArgb(112, 48, 160)
        };

        private const int Columns = 5;
        private const int Swatch = 16;
        private const int Gap = 2;

        private Color _selectedColor = Color.Black;

        public ColorGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            // Rounds up: (15 + 5 - 1) / 5 = 3 rows for the 15 colours.
            int rows = (s_colors.Length + Columns - 1) / Columns;
            // Each cell is a swatch plus one gap, with one more gap closing the far edge: 5 * 18 +
            // 2 = 92 wide and 3 * 18 + 2 = 56 high.
            Size = new Size(Columns * (Swatch + Gap) + Gap, rows * (Swatch + Gap) + Gap);
        }

        public event EventHandler SelectedColorChanged;

        public Color SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                // There is no equality check, so the event fires even when the colour is
                // unchanged; clicking the swatch that is already selected still raises Clicked.
                SetColorNoEvent(value);
                EventHandler handler = SelectedColorChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public void SetColorNoEvent(Color color)
        {
            _selectedColor = color;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < s_colors.Length; i++)
            {
                Rectangle swatch = SwatchBounds(i);
                using (var brush = new SolidBrush(s_colors[i]))
                {
                    e.Graphics.FillRectangle(brush, swatch);
                }
                // Compared by ARGB value, so a named colour and an equal FromArgb colour both mark
                // the swatch; a colour not in the grid marks none.
                bool selected = s_colors[i].ToArgb() == _selectedColor.ToArgb();
                // The usual outline lies on the swatch's own edge pixels; the selected outline is
                // pushed one pixel outward on every side.
                e.Graphics.DrawRectangle(selected ? SystemPens.Highlight : SystemPens.ControlDark,
                    swatch.X - (selected ? 1 : 0), swatch.Y - (selected ? 1 : 0),
                    swatch.Width - 1 + (selected ? 2 : 0), swatch.Height - 1 + (selected ? 2 : 0));
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            for (int i = 0; i < s_colors.Length; i++)
            {
                // A click in a gap hits no swatch and changes nothing.
                if (SwatchBounds(i).Contains(e.Location))
                {
                    SelectedColor = s_colors[i];
                    return;
                }
            }
        }

        private static Rectangle SwatchBounds(int index)
        {
            // Index 7 is in column 7 % 5 = 2 and row 7 / 5 = 1, so x = 2 + 2 * 18 = 38 and y = 2 +
            // 1 * 18 = 20.
            return new Rectangle(Gap + (index % Columns) * (Swatch + Gap), Gap + (index / Columns) * (Swatch + Gap), Swatch, Swatch);
        }
    }
}
