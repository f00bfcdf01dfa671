/*
 * Keeps an array of colours that lines up by index with the list items, whose text holds the
 * descriptions. SetColors rebuilds both together. OnDrawSubItem paints each row's background,
 * swatch and optional description, and the single text column is kept as wide as the client area
 * so the row fills the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// Owner-drawn list of colours, one row each: a swatch, followed by the colour's description
    /// when ShowDescription is set, otherwise a swatch across the whole row.
    /// </summary>
    public class ColorsListView : DescriptionListView
    {
        /// <summary>
        /// The gap around each swatch, doubled for the space between the swatch and its text.
        /// </summary>
        private const int SwatchMargin = 2;

        /// <summary>
        /// Entry i is the colour of item i; SetColors keeps the two counts equal.
        /// </summary>
        private Color[] _colors = new Color[0];

        public ColorsListView()
        {
            OwnerDraw = true;
            LabelEdit = false;
            ShowDescription = true;
            Columns.Add(TextColumn);
        }

        /// <summary>
        /// Whether the description is drawn beside each swatch.
        /// </summary>
        public bool ShowDescription { get; set; }

        /// <summary>
        /// The colours listed; setting them clears the descriptions.
        /// </summary>
        public Color[] Colors
        {
            // Returns a copy, so changing the array returned does not change the list.
            get { return (Color[])_colors.Clone(); }
            // A null value gives an empty list, and every description is cleared.
            set { SetColors(value ?? new Color[0], new string[0]); }
        }

        /// <summary>
        /// Lists the colours with their descriptions; missing descriptions are empty, extra ones
        /// are ignored.
        /// </summary>
        public void SetColors(Color[] colors, string[] descriptions)
        {
            BeginUpdate();
            try
            {
                ClearItems();
                // The number of rows follows the colours, and each row without a matching
                // description gets an empty string.
                _colors = (Color[])colors.Clone();
                for (int i = 0; i < _colors.Length; i++)
                {
                    Items.Add(new DescriptionListViewItem(descriptions != null && i < descriptions.Length ? descriptions[i] : string.Empty));
                }
                // One column as wide as the client area makes every row span the list.
                TextColumn.Width = ClientSize.Width;
            }
            finally
            {
                EndUpdate();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Only resizes the column once it has been added to the list.
            if (Columns.Contains(TextColumn))
            {
                TextColumn.Width = ClientSize.Width;
            }
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
            int index = e.ItemIndex;
            // Rows without a colour are left to default drawing.
            if (index < 0 || index >= _colors.Length)
            {
                e.DrawDefault = true;
                return;
            }

            Rectangle bounds = e.Bounds;
            bool selected = e.Item.Selected;
            using (var background = new SolidBrush(selected ? SystemColors.Highlight : BackColor))
            {
                e.Graphics.FillRectangle(background, bounds);
            }

            Rectangle swatch = Rectangle.Inflate(bounds, -SwatchMargin, -SwatchMargin);
            if (ShowDescription)
            {
                // With a description, the swatch is at most twice as wide as it is high. A
                // 20-pixel row gives a 16-pixel-high swatch at most 32 pixels wide.
                swatch.Width = Math.Min(swatch.Width, swatch.Height * 2);
            }
            using (var swatchBrush = new SolidBrush(_colors[index]))
            {
                e.Graphics.FillRectangle(swatchBrush, swatch);
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDark, swatch);

            if (ShowDescription)
            {
                // The text starts 4 pixels right of the swatch and ends at the row's right edge,
                // with its width clamped at 0.
                var textBounds = new Rectangle(swatch.Right + SwatchMargin * 2, bounds.Top, Math.Max(0, bounds.Right - swatch.Right - SwatchMargin * 2), bounds.Height);
                TextRenderer.DrawText(e.Graphics, e.Item.Text, Font, textBounds,
                    selected ? SystemColors.HighlightText : ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
