/*
 * Draws its own face (a colour swatch with the colour's name, or the custom text) and replaces the
 * combo box list with a pop-up grid that is built each time ShowDropDown is called. Every click in
 * the grid closes the pop-up, then either sets the custom flag or goes through PickColor; both
 * paths end in OnSelectedColorChanged, which raises the event and repaints the face. The "More
 * Colors..." path opens the colour dialog and keeps the dialog's custom colours in this control
 * between uses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.GeneralUI;
using CalroVex.CommonComponents.GeneralUI.Properties;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// A combo box that shows a colour and drops down a grid of colours to pick from, with a
    /// "More Colors..." button for any other colour. When ShowCustomButton is on, the grid also
    /// has a button for the custom choice (its text is the first item of the list, for example
    /// "Match curve"); CustomButtonSelected tells whether that choice, rather than Color, is
    /// picked. SelectedColorChanged is raised for every pick.
    /// </summary>
    [DefaultEvent("SelectedColorChanged"), DefaultProperty("Color")]
    public class ColorPickerComboBox : ManualDropDownComboBox
    {
        /// <summary>
        /// Thirty-two colours in eight columns fill exactly four rows of swatches.
        /// </summary>
        private static readonly Color[] s_colors =
        {
            Color.Black, Color.DimGray, Color.Gray, Color.Silver, Color.White, Color.Maroon, Color.Brown, Color.Olive,
            Color.Red, Color.OrangeRed, Color.Orange, Color.Gold, Color.Yellow, Color.YellowGreen, Color.Green, Color.DarkGreen,
            Color.Lime, Color.Teal, Color.Cyan, Color.DeepSkyBlue, Color.Blue, Color.Navy, Color.Indigo, Color.Purple,
            Color.Magenta, Color.DeepPink, Color.Pink, Color.Tan, Color.SaddleBrown, Color.SteelBlue, Color.CornflowerBlue, Color.LightGray
        };

        /// <summary>
        /// Each swatch row holds this many buttons, and the text buttons span all of these columns.
        /// </summary>
        private const int Columns = 8;
        private const int SwatchSize = 18;

        private Color _color = Color.Black;
        private bool _customButtonSelected;
        /// <summary>
        /// Stays null until the colour dialog first returns OK, and is then passed back to every
        /// later dialog.
        /// </summary>
        private int[] _customColors;

        [Category("Behavior"), Description("Occurs when a colour or the custom button is picked.")]
        public event EventHandler SelectedColorChanged;

        public ColorPickerComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            // A list one pixel high and wide keeps the native list out of the way, because
            // ShowDropDown shows the grid instead.
            DropDownHeight = 1;
            DropDownWidth = 1;
            IntegralHeight = false;
            // One item gives the face an index to draw; the designer may add the item texts.
            Items.Add(string.Empty);
            // ResizeRedraw repaints the face after every resize, so the swatch and text stay
            // fitted to the new bounds.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public ColorPickerComboBox(Color color)
            : this()
        {
            // Sets the field directly, so no event is raised.
            _color = color;
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                // Setting Color does not clear CustomButtonSelected, so while that flag is on the
                // face keeps showing the custom text.
                _color = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool CustomButtonSelected
        {
            get { return _customButtonSelected; }
            set
            {
                _customButtonSelected = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool ShowCustomButton { get; set; }

        /// <summary>
        /// The text of the custom button: the first non-empty item of the list.
        /// </summary>
        private string CustomButtonText
        {
            get
            {
                // Null and empty items are skipped, which passes over the empty item the
                // constructor adds; the resource text is used when no item has text.
                foreach (object item in Items)
                {
                    string text = (item != null) ? item.ToString() : null;
                    if (!string.IsNullOrEmpty(text))
                    {
                        return text;
                    }
                }
                return Resources.OfficeStyleColorPicker_ColorName_Custom;
            }
        }

        protected virtual void OnSelectedColorChanged(EventArgs e)
        {
            EventHandler handler = SelectedColorChanged;
            if (handler != null)
            {
                handler(this, e);
            }
            // The repaint comes after the handlers run, so it shows any Color or
            // CustomButtonSelected change they make.
            Invalidate();
        }

        protected override void ShowDropDown()
        {
            // A new pop-up is built for each opening and is disposed when it closes.
            var dropDown = new ToolStripDropDown { Padding = new Padding(2), AutoClose = true };
            var panel = new TableLayoutPanel
            {
                ColumnCount = Columns,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Margin = Padding.Empty,
                Padding = Padding.Empty
            };

            // The custom button is added before the swatches and spans all columns, so it forms
            // the top row of the grid.
            if (ShowCustomButton)
            {
                Button customButton = CreateTextButton(CustomButtonText);
                customButton.Click += (sender, e) =>
                {
                    dropDown.Close();
                    // Only the flag is set; _color keeps the last colour, so clearing the flag
                    // shows that colour again.
                    _customButtonSelected = true;
                    OnSelectedColorChanged(EventArgs.Empty);
                };
                panel.Controls.Add(customButton);
                panel.SetColumnSpan(customButton, Columns);
            }

            foreach (Color color in s_colors)
            {
                // Each click handler captures its own swatch's colour.
                Color swatchColor = color;
                var swatch = new Button
                {
                    BackColor = swatchColor,
                    FlatStyle = FlatStyle.Flat,
                    Size = new Size(SwatchSize, SwatchSize),
                    Margin = new Padding(1),
                    TabStop = false
                };
                swatch.FlatAppearance.BorderColor = SystemColors.ControlDark;
                swatch.Click += (sender, e) =>
                {
                    // The pop-up is closed before the pick, so it is already gone when
                    // SelectedColorChanged handlers run.
                    dropDown.Close();
                    PickColor(swatchColor);
                };
                panel.Controls.Add(swatch);
            }

            // Added last and spanning all columns, so it forms the bottom row under the swatches.
            Button moreButton = CreateTextButton(Resources.OfficeStyleColorPicker_PaintMoreColorsButton_More_Colors___);
            moreButton.Click += (sender, e) =>
            {
                dropDown.Close();
                PickMoreColors();
            };
            panel.Controls.Add(moreButton);
            panel.SetColumnSpan(moreButton, Columns);

            var host = new ToolStripControlHost(panel) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = true };
            dropDown.Items.Add(host);
            dropDown.Closed += (sender, e) => dropDown.Dispose();
            // The point is in this control's coordinates, so the grid opens at its left edge, just
            // below its bottom edge.
            dropDown.Show(this, new Point(0, Height));
        }

        private static Button CreateTextButton(string text)
        {
            return new Button
            {
                Text = text,
                FlatStyle = FlatStyle.Flat,
                Dock = DockStyle.Fill,
                AutoSize = true,
                Margin = new Padding(1),
                TabStop = false
            };
        }

        private void PickColor(Color color)
        {
            _color = color;
            _customButtonSelected = false;
            OnSelectedColorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Lets the user pick any colour in the colour dialog; the dialog keeps its custom colours
        /// from one use to the next.
        /// </summary>
        private void PickMoreColors()
        {
            using (var colorDialog = new ColorDialog())
            using (var dialogWrapper = DialogWrapper.CreateFromCommonDialog(colorDialog))
            {
                // The dialog opens with the custom-colour area expanded, the current colour chosen
                // and any saved custom colours. Its custom colours and chosen colour are read back
                // together as one pair.
                var result = dialogWrapper.ShowDialog(
                    this,
                    dialog =>
                    {
                        dialog.FullOpen = true;
                        dialog.Color = _color;
                        if (_customColors != null)
                        {
                            dialog.CustomColors = _customColors;
                        }
                    },
                    (dialogResult, dialog) => (dialog.CustomColors, dialog.Color),
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<ICommon_GeneralUI_ModalDialogDefaultResultProvider>()
                        .CommonComponents_GeneralUI_OfficeStyleColorPicker_OpenMoreColorDialogs());

                // Any result other than OK leaves the colour, the flag and the saved custom
                // colours unchanged and raises no event.
                if (result.dialogResult == DialogResult.OK)
                {
                    _customColors = result.result.Item1;
                    PickColor(result.result.Item2);
                }
            }
        }

        /// <summary>
        /// Draws the face: a swatch of the colour and its name, or the custom button's text.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Nothing is drawn for index -1.
            if (e.Index < 0)
            {
                return;
            }

            e.DrawBackground();
            Rectangle bounds = e.Bounds;
            Color textColor = ((e.State & DrawItemState.Selected) != 0) ? SystemColors.HighlightText : ForeColor;
            string text;

            // While the custom choice is picked, only its text is drawn and no swatch appears.
            if (_customButtonSelected)
            {
                text = CustomButtonText;
            }
            else
            {
                // The swatch is twice the row height less 4 wide and the row height less 5 high,
                // and each side is at least 1. For a 17-pixel row it is 30 by 12 pixels at (X+2,
                // Y+2).
                var swatch = new Rectangle(bounds.X + 2, bounds.Y + 2, Math.Max(1, bounds.Height * 2 - 4), Math.Max(1, bounds.Height - 5));
                using (var brush = new SolidBrush(_color))
                {
                    e.Graphics.FillRectangle(brush, swatch);
                }
                e.Graphics.DrawRectangle(SystemPens.ControlDark, swatch);
                // The text starts 4 pixels right of the swatch, and its width is clamped at 0 when
                // the face is narrower than that.
                bounds = new Rectangle(swatch.Right + 4, bounds.Y, Math.Max(0, bounds.Right - swatch.Right - 4), bounds.Height);
                // Colours without a name show their RGB parts: Color.FromArgb(255, 128, 0) shows
                // "255, 128, 0".
                text = _color.IsKnownColor || _color.IsNamedColor
                    ? _color.Name
                    : string.Format("{0}, {1}, {2}", _color.R, _color.G, _color.B);
            }

            TextRenderer.DrawText(e.Graphics, text, Font, bounds, textColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }
    }
}
