/*
 * A WPF user control that edits a list of values held as one string separated by '|', showing each
 * value as a numbered cell with a text box or a check box along a row or a column of the
 * LayoutRoot grid. Setting Text before the control has loaded only stores the string; the Loaded
 * handler then builds cells from it, or pads to InitialValueCount and NumberOfElements, and later
 * Text sets update or rebuild the cells. Reading Text joins the current cells back into the same
 * separated form, with "true"/"false" in check-box view. AddNewNode and RemoveLastNode keep the
 * grid children, the text-box list and the check-box list in step, so one index names the same
 * cell in each. Edits, key navigation and the Add, Remove and Reset buttons raise CellChanged and
 * GridSizeChanged, mostly gated by HoldUpdateMessages, while UpdateFunctionButtons keeps Add and
 * Remove within MaxValues and a minimum of one cell.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public partial class CGridEdit : UserControl, IGridEdit, ISpecialEnable
    {
        /// <summary>
        /// Separator used both to split Text into cells and to join them back; ToString swaps it
        /// for commas, and the Loaded handler splits with the same character written as a literal.
        /// </summary>
        const char TextSeperator = '|';
        /// <summary>
        /// Parallel lists in cell order: each AddNewNode appends one text box and one check box, so
        /// index i in both lists refers to the same cell in either view.
        /// </summary>
        ArrayList    _textBoxes;
        ArrayList    _checkBoxes;
        /// <summary>
        /// Count last reported through GridSizeChanged; -1 makes the first NotifySizeChanged
        /// report, and ResetClick sets it back to -1 to force a report.
        /// </summary>
        Int32        _lastSizeofGrid = -1;
        /// <summary>
        /// True until SetBoxesFromText first runs; only that first build pads the cells up to
        /// InitialValueCount.
        /// </summary>
        bool         _firstTextSet = true;
        Orientation  _direction = Orientation.Horizontal;
        Int32        _numberOfElements = 1;
        /// <summary>
        /// Last string given to Text; the getter returns it only while no cells exist yet.
        /// </summary>
        String       _text = String.Empty;
        bool         _enabled = true;

        /// <summary>
        /// Text of the focused box at the moment it got focus; one shared value is enough because
        /// only the focused box is compared against it on keys or lost focus.
        /// </summary>
        String       _beforeFocusValue = "";

        [Localizable(false)]
        public override String ToString()
        {
            // Example: Text "1.5|2|3" gives "[1.5,2,3]".
            return "[" + Text.Replace(TextSeperator, ',') + "]";
        }

        public CGridEdit()
        {
            // Initalized starts false so any Text set before Loaded is only stored in _text and
            // the cells wait for the Loaded handler.
            CheckboxView = false;
            Initalized = false;

            InitializeComponent();
            Loaded += new RoutedEventHandler(CGridEdit_Loaded);

            AddButton.Click += new RoutedEventHandler(AddValueClick);
            RemoveButton.Click += new RoutedEventHandler(RemoveValueClick);
            ResetButton.Click += new RoutedEventHandler(ResetClick);
        }

        /// <summary>
        /// Counts text boxes, which equals the number of cells in either view because every cell
        /// has both controls.
        /// </summary>
        public int                  GetCellCount { get {return TextBoxes.Count;} }
        public Object               GetCell(Int32 cellNumber)
        {
            // A cell is returned as the text box at that index, also in check-box view; an index
            // at or past the end gives null.
            return (TextBoxes.Count > cellNumber) ? TextBoxes[cellNumber] : null;
        }

        public Int32                CellNumberFromCell(Object cell)
        {
            // Looks up a text box first, then a check box; with the parallel lists the index names
            // the same cell either way, and -1 means the control is not a cell of this grid.
            Int32 cellRet = -1;

            if (TextBoxes.Contains(cell))
                cellRet = TextBoxes.IndexOf(cell);
            else if (CheckBoxes.Contains(cell))
                cellRet = CheckBoxes.IndexOf(cell);

            return cellRet;
        }

        /// <summary>
        /// Raised with the changed text box or check box as sender and null arguments; held back
        /// while HoldUpdateMessages is true, except by Reset in ArConfiguration mode.
        /// </summary>
        public event RoutedEventHandler CellChanged;
        /// <summary>
        /// Raised with this control as sender when the cell count differs from the last count
        /// reported.
        /// </summary>
        public event RoutedEventHandler GridSizeChanged;

        public String               DefaultValue { get; set; }
        private bool                Initalized { get; set; }

        /// <summary>
        /// These DefaultValue attributes are metadata only; the working defaults come from the
        /// field initializers, the constructor, or the type default (OffsetValue 0, ArConfiguration
        /// false).
        /// </summary>
        [DefaultValue("Horizontal")]
        public Orientation          Direction { get { return this._direction; } set { this._direction = value; } }

        [DefaultValue("CheckboxView")]
        public Boolean              CheckboxView { get; set; }

        /// <summary>
        /// Added to the number shown beside each cell in vertical layout only; ArConfiguration sets
        /// it to 1 on load.
        /// </summary>
        [DefaultValue("OffsetValue")]
        public Int32                OffsetValue { get; set; }

        /// <summary>
        /// Minimum cell count applied by the Loaded handler, together with InitialValueCount.
        /// </summary>
        [DefaultValue("NumberOfElements")]
        public Int32                NumberOfElements { get { return this._numberOfElements; } set { _numberOfElements = value; } }

        /// <summary>
        /// On load this fixes the cell count, hides Add and Remove, and makes Reset zero the values
        /// in place instead of rebuilding.
        /// </summary>
        [DefaultValue("ArConfiguration")]
        public Boolean              ArConfiguration { get; set; }

        [Localizability(LocalizationCategory.Text)]
        [DefaultValue("")]
        public String                 Text
        {
            get
            {
                // Before cells exist the stored string is returned unchanged.
                if (TextBoxes.Count < 1)
                {
                    return _text;
                }
                else
                {
                    StringBuilder gridText = new StringBuilder();
                    // In check-box view each cell becomes "true" or "false", e.g. checked,
                    // unchecked, checked gives "true|false|true"; the hidden text boxes are not
                    // read.
                    if (CheckboxView)
                    {
                        foreach (CheckBox check in this.CheckBoxes)
                        {
                            if (gridText.Length > 0)
                                gridText.Append(TextSeperator);
                            gridText.Append(check.IsChecked.Value ? "true" : "false");
                        }
                    }
                    else
                    {
                        // Text view joins the raw box texts, e.g. boxes "1" and "2" give "1|2".
                        foreach (TextBox txtbox in this.TextBoxes)
                        {
                            if (gridText.Length > 0)
                                gridText.Append(TextSeperator);
                            gridText.Append(txtbox.Text);
                        }
                    }
                    return gridText.ToString();
                }
            }

            set
            {
                // Stored first so the getter and a later Loaded handler see it even when no cells
                // are built yet.
                _text = value;
                if (Initalized)
                {
                    // Events are held during the rebuild so handlers see no per-cell changes or
                    // interim sizes; the size is then reported once after the hold is cleared.
                    HoldUpdateMessages = true;
                    SetBoxesFromText();
                    HoldUpdateMessages = false;
                    NotifySizeChanged();
                    UpdateFunctionButtons();
                }
            }
        }

        /// <summary>
        /// While true, CellChanged from edits and toggles and GridSizeChanged are not raised;
        /// NotifySizeChanged then also leaves _lastSizeofGrid unchanged so the next unheld call
        /// still reports.
        /// </summary>
        public bool                 HoldUpdateMessages { get; set; }

        /// <summary>
        /// Upper bound on the cell count, used to enable Add and to allow appending with Return or
        /// Down on the last cell; defaults to int.MaxValue.
        /// </summary>
        public static readonly DependencyProperty MaxValuesProperty =
             DependencyProperty.Register(
                    "MaxValues",
                    typeof(Int32),
                    typeof(CGridEdit),
                    new PropertyMetadata(int.MaxValue)
                    );

        /// <summary>
        /// Minimum cells built on load and on the first text build; Reset also uses it, with at
        /// least one cell.
        /// </summary>
        public static readonly DependencyProperty InitialValueCountProperty =
            DependencyProperty.Register(
                   "InitialValueCount",
                   typeof(Int32),
                   typeof(CGridEdit),
                   new PropertyMetadata((Int32)1)
                   );
        public Int32 MaxValues
        {
            get { return (Int32)GetValue(MaxValuesProperty); }
            set { SetValue(MaxValuesProperty, value); }
        }
        public Int32 InitialValueCount
        {
            get { return (Int32)GetValue(InitialValueCountProperty); }
            set { SetValue(InitialValueCountProperty, value); }
        }

        private void SetBoxesFromText()
        {
            // Splitting never yields an empty array: an empty string gives one empty value, so one
            // cell is built (an unchecked box in check-box view).
            String[] textBoxString = _text.Split(TextSeperator);
            if (CheckboxView)
            {
                SetCheckBoxesFromText(textBoxString);
            }
            else
            {
                SetTextBoxesFromText(textBoxString);
            }
            // Cleared after the first build so later Text sets may leave fewer cells than
            // InitialValueCount.
            _firstTextSet = false;
        }

        private void SetCheckBoxesFromText(String[] values)
        {
            Int32 checkboxCount = this.CheckBoxes.Count;
            // Same count: boxes are updated in place, keeping the existing controls; a different
            // count clears all cells and builds one per value.
            if (values.Length == checkboxCount)
            {
                for (int i = 0; i < checkboxCount; i++)
                {
                    CheckBox check = this.CheckBoxes[i] as CheckBox;
                    if (null != check)
                    {
                        // Compared through ToLower, so "True" checks the box and any other value
                        // unchecks it; a box already in the wanted state is left untouched.
                        if (check.IsChecked != (values[i].ToLower() == "true"))
                        {
                            check.IsChecked = (values[i].ToLower() == "true");
                        }
                    }
                }
            }
            else
            {
                // Each rebuilt cell also gets a hidden text box holding "0.0".
                ClearControls();

                foreach (String str in values)
                {
                    AddNewNode();
                    CheckBox check = this.CheckBoxes[CheckBoxes.Count - 1] as CheckBox;
                    if (null != check)
                    {
                        check.IsChecked = (str.ToLower() == "true");
                    }
                }
            }

            // Example: InitialValueCount 3 and a first text "true" give one checked box followed
            // by two unchecked ones.
            if (this._firstTextSet && CheckBoxes.Count < InitialValueCount)
            {
                while (CheckBoxes.Count < InitialValueCount)
                {
                    AddNewNode();
                }
                NotifySizeChanged();
            }
        }

        private void SetTextBoxesFromText(String[] values)
        {
            Int32 boxCount = this.CheckboxView ? this.CheckBoxes.Count : TextBoxes.Count;
            // Example: with three cells, "4|5|6" rewrites the three boxes, while "4|5" clears them
            // and builds two new cells.
            if (values.Length == boxCount)
            {
                for (int i = 0; i < boxCount; i++)
                {
                    TextBox text = this.TextBoxes[i] as TextBox;
                    if (null != text)
                    {
                        text.Text = values[i];
                    }
                }
            }
            else 
            {
                ClearControls();
                // Replaced with a list sized for the values; the check-box list keeps its cleared
                // instance.
                this._textBoxes = new ArrayList(values.Length);

                foreach (String str in values)
                {
                    AddNewNode();
                    TextBox text = this.TextBoxes[TextBoxes.Count - 1] as TextBox;
                    if (null != text)
                    {
                        text.Text = str;
                    }
                }
            }

            // Example: a first text "7" with InitialValueCount 2 gives cells "7" and "0.0".
            if (this._firstTextSet && TextBoxes.Count < InitialValueCount)
            {
                while (TextBoxes.Count < InitialValueCount)
                {
                    AddNewNode();
                }
                NotifySizeChanged();
            }

        }
        
        private void ClearControls()
        {
            // Removes every cell and all row and column definitions, so the next AddNewNode starts
            // the layout over with the first-cell setup.
            LayoutRoot.Children.Clear();
            LayoutRoot.ColumnDefinitions.Clear();
            LayoutRoot.RowDefinitions.Clear();
            TextBoxes.Clear();
            this.CheckBoxes.Clear();
        }

        private void CGridEdit_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters a visual tree; the flag makes the
            // build happen once, while the buttons are refreshed every time.
            if (!Initalized)
            {
                Initalized = true;
                if (ArConfiguration)
                {
                    // The cell count comes from the stored text, e.g. "1|2|3" gives 3, or 98 when
                    // the text is empty; Add and Remove are hidden so the count stays fixed.
                    OffsetValue = 1; 
                    if (Text.Length > 0)
                    {
                        String[] textBoxString = this.Text.Split('|');
                        NumberOfElements = textBoxString.Length;
                    }
                    else
                    {
                        NumberOfElements = 98;
                    }
                    AddButton.Visibility = Visibility.Hidden;
                    RemoveButton.Visibility = Visibility.Hidden;
                }
                // A stored non-empty text builds the cells from it; otherwise the grid is padded
                // to the larger of InitialValueCount and NumberOfElements, e.g. 1 and 4 give four
                // cells of "0.0".
                if (String.Empty != _text && 0 == TextBoxes.Count)
                    SetBoxesFromText();
                else 
                {
                    Int32 numToAdd = InitialValueCount;

                    if (numToAdd < NumberOfElements)
                    {
                        numToAdd = NumberOfElements;
                    }
                    if (TextBoxes.Count < numToAdd)
                    {
                        for (int addCount = TextBoxes.Count; addCount < numToAdd; addCount++)
                        {
                            AddNewNode();
                        }
                        NotifySizeChanged();
                    }
                }

                // Tops up to NumberOfElements when the text held fewer values, e.g.
                // NumberOfElements 4 and text "1|2" add two "0.0" cells.
                for (int addCount = CheckBoxes.Count; addCount < NumberOfElements; addCount++)
                    AddNewNode();

                // Each AddNewNode scrolled to the end, so the view is moved back to the first
                // cell.
                ViewWindow.ScrollToHome();
            }
            UpdateFunctionButtons();
        }

        private void UpdateFunctionButtons()
        {
            // Add needs fewer cells than MaxValues and Remove needs more than one cell; both stay
            // off while the control is disabled. Example: MaxValues 5 with 5 cells disables Add.
            AddButton.IsEnabled = _enabled && (TextBoxes.Count < MaxValues);
            RemoveButton.IsEnabled = _enabled && (TextBoxes.Count > 1);
        }

        private void RemoveLastNode()
        {
            // Each cell owns five children added in a fixed order (background label, number label,
            // error image, text box, check box), so the last two are its text box and check box
            // and five removals take the whole cell.
            if (LayoutRoot.Children.Count > 0)
            {
                this.TextBoxes.Remove(LayoutRoot.Children[LayoutRoot.Children.Count - 2]);
                this.CheckBoxes.Remove(LayoutRoot.Children[LayoutRoot.Children.Count - 1]);

                LayoutRoot.Children.RemoveAt(LayoutRoot.Children.Count - 1);
                LayoutRoot.Children.RemoveAt(LayoutRoot.Children.Count - 1);
                LayoutRoot.Children.RemoveAt(LayoutRoot.Children.Count - 1);
                LayoutRoot.Children.RemoveAt(LayoutRoot.Children.Count - 1);
                LayoutRoot.Children.RemoveAt(LayoutRoot.Children.Count - 1);

                // Drops one column in horizontal or one row in vertical layout, the amount
                // AddNewNode adds for each cell after the first.
                if (Orientation.Horizontal == this.Direction)
                    LayoutRoot.ColumnDefinitions.RemoveAt(LayoutRoot.ColumnDefinitions.Count - 1);
                else
                    LayoutRoot.RowDefinitions.RemoveAt(LayoutRoot.RowDefinitions.Count - 1);
            }
        }

        private Image ErrorImage
        {
            get
            {
                // A new Image and bitmap per call, because a WPF element can sit in only one panel
                // and every cell needs its own; the pack URI loads error.png from the assembly
                // named by Constants.ThisAssemblyName.
                Image image = new Image();
                System.Windows.Media.Imaging.BitmapImage img = new System.Windows.Media.Imaging.BitmapImage();
                img.BeginInit();
                img.UriSource = new Uri("pack://application:,,,/" + Constants.ThisAssemblyName + ";component/Resources/error.png");
                img.EndInit();
                image.Source = img;
                image.Width = 16;
                image.Height = 16;
                return image;
            }
        }

        private void AddNewNode()
        {
            // The background label and the centred number label share one grid cell; the number
            // label, added later, is drawn on top.
            Label label = new Label()
            {
                Background = SystemColors.ControlBrush,
            };
            LayoutRoot.Children.Add(label);

            Label label1 = new Label() { HorizontalAlignment = HorizontalAlignment.Center };
            LayoutRoot.Children.Add(label1);
            Image image = ErrorImage;
            image.Visibility = Visibility.Hidden;
            LayoutRoot.Children.Add(image);
            // New text boxes start with "0.0" and the current enabled state.
            TextBox textBox = new TextBox()
            {
                MinWidth = 75,
                Text = "0.0",
                IsEnabled=_enabled,
            };
            textBox.LostFocus += new RoutedEventHandler(LostFocusBox);
            textBox.GotFocus += new RoutedEventHandler(GotFocusBox);
            textBox.PreviewKeyDown += new KeyEventHandler(KeyDownBox);
            this.TextBoxes.Add(textBox);
            LayoutRoot.Children.Add(textBox);

            CheckBox checkBox = new CheckBox()
            {
                VerticalAlignment = VerticalAlignment.Center,
                IsEnabled=_enabled
            };
            checkBox.Checked += new RoutedEventHandler(CheckedChanged);
            checkBox.Unchecked += new RoutedEventHandler(CheckedChanged);
            this.CheckBoxes.Add(checkBox);
            LayoutRoot.Children.Add(checkBox);

            // First cell in an empty grid: three columns and two rows, plus an extra row
            // (horizontal) or column (vertical); later cells add only one column or row. Scroll
            // bars are set once here, the growing direction's bar always visible and the other
            // automatic.
            if (LayoutRoot.ColumnDefinitions.Count < 3)
            {
                ColumnDefinition col = new ColumnDefinition();
                LayoutRoot.ColumnDefinitions.Add(col);
                col = new ColumnDefinition() { MinWidth = 75 };
                LayoutRoot.ColumnDefinitions.Add(col);
                col = new ColumnDefinition();
                LayoutRoot.ColumnDefinitions.Add(col);

                RowDefinition row = new RowDefinition();
                LayoutRoot.RowDefinitions.Add(row);
                row = new RowDefinition();
                LayoutRoot.RowDefinitions.Add(row);

                if (Orientation.Horizontal == this.Direction)
                {
                    row = new RowDefinition();
                    LayoutRoot.RowDefinitions.Add(row);
                }
                else
                {
                    col = new ColumnDefinition();
                    LayoutRoot.ColumnDefinitions.Add(col);
                }
                ViewWindow.HorizontalScrollBarVisibility = Orientation.Vertical == this.Direction ? ScrollBarVisibility.Auto : ScrollBarVisibility.Visible;
                ViewWindow.VerticalScrollBarVisibility = Orientation.Vertical == this.Direction ? ScrollBarVisibility.Visible : ScrollBarVisibility.Auto;
            }
            else
            {
                if (Orientation.Horizontal == this.Direction)
                {
                    ColumnDefinition col = new ColumnDefinition() { MinWidth = 75 };
                    LayoutRoot.ColumnDefinitions.Add(col);
                }
                else
                {
                    RowDefinition row = new RowDefinition();
                    LayoutRoot.RowDefinitions.Add(row);
                }
            }

            // Horizontal: after the first cell there are 3 columns, so it uses column 1 and its
            // label reads 2; the second cell adds a column, uses column 2 and reads 3. The cell's
            // controls stack in rows 0 to 3 of that column.
            if (Orientation.Horizontal == this.Direction)
            {
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, LayoutRoot.ColumnDefinitions.Count - 2);
                label1.Content = (LayoutRoot.ColumnDefinitions.Count - 1).ToString(CultureInfo.CurrentCulture);
                Grid.SetRow(label1, 0);
                Grid.SetColumn(label1, LayoutRoot.ColumnDefinitions.Count - 2);
                Grid.SetRow(textBox, 1);
                Grid.SetColumn(textBox, LayoutRoot.ColumnDefinitions.Count - 2);
                Grid.SetRow(image, 2);
                Grid.SetColumn(image, LayoutRoot.ColumnDefinitions.Count - 2);
                Grid.SetRow(checkBox, 3);
                Grid.SetColumn(checkBox, LayoutRoot.ColumnDefinitions.Count - 2);
                this.ViewWindow.ScrollToRightEnd();
            }
            else
            {
                // Vertical: the first cell leaves 2 rows, so it takes row 0 and its label reads 1
                // + OffsetValue; each further cell adds a row and takes the next one. Columns are
                // fixed: check box 0, labels 1, text box 2, image 3.
                Grid.SetRow(checkBox, LayoutRoot.RowDefinitions.Count - 2);
                Grid.SetColumn(checkBox, 0);

                Grid.SetRow(label, LayoutRoot.RowDefinitions.Count - 2);
                Grid.SetColumn(label, 1);
                label1.Content = (LayoutRoot.RowDefinitions.Count - 1 + this.OffsetValue).ToString(CultureInfo.CurrentCulture);
                Grid.SetRow(label1, LayoutRoot.RowDefinitions.Count - 2);
                Grid.SetColumn(label1, 1);
                Grid.SetRow(textBox, LayoutRoot.RowDefinitions.Count - 2);
                Grid.SetColumn(textBox, 2);
                Grid.SetRow(image, LayoutRoot.RowDefinitions.Count - 2);
                Grid.SetColumn(image, 3);
                this.ViewWindow.ScrollToBottom();
            }

            Int32 column = Grid.GetColumn(textBox);

            // Names join this control's Name with the text box's row and column and a suffix, e.g.
            // name "G", row 1, column 2 give "G_1_2_E", "G_1_2_X" and "G_1_2_D".
            textBox.Name = this.Name + "_" + Grid.GetRow(textBox).ToString() + "_" + column.ToString() + "_E";
            image.Name = this.Name + "_" + Grid.GetRow(textBox).ToString() + "_" + column.ToString() + "_X";
            checkBox.Name = this.Name + "_" + Grid.GetRow(textBox).ToString() + "_" + column.ToString() + "_D";

            // Both controls exist in every cell; the view only decides which one is hidden.
            if (this.CheckboxView)
                textBox.Visibility = Visibility.Hidden;
            else
                checkBox.Visibility = Visibility.Hidden;
            
        }

        private void CheckedChanged(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked both land here, so any toggle is reported with the check box
            // as sender.
            if (!HoldUpdateMessages && null != CellChanged) CellChanged(sender, null);
        }

        private void CompleteInCellEditing(object sender)
        {
            TextBox tb = sender as TextBox;
            if (null != tb)
            {
                // Raises only for a real change since focus and then records the new text, so the
                // LostFocus that follows the focus move does not raise CellChanged a second time.
                if (_beforeFocusValue != tb.Text)
                {
                    if (null != CellChanged && !HoldUpdateMessages)
                    {
                        CellChanged(sender, null);
                        _beforeFocusValue = tb.Text;
                    }
                }
            }
        }

        private void KeyDownBox(object sender, KeyEventArgs e)
        {
            // Up and Return/Down move to the neighbouring cell after reporting the edit; Return or
            // Down on the last cell appends a cell while under MaxValues, and AddValueClick
            // focuses it. No branch sets e.Handled, so the key still reaches the text box.
            Int32 cellNumber = CellNumberFromCell(sender);

            if (Key.Up == e.Key && cellNumber > 0)
            {
                CompleteInCellEditing(sender);
                GetTextBox(cellNumber - 1).Focus();
            }
            else if ((Key.Return == e.Key || Key.Down == e.Key) &&
                        (cellNumber >= 0 && cellNumber < (TextBoxes.Count - 1)))
            {
                CompleteInCellEditing(sender);
                GetTextBox(cellNumber + 1).Focus();
            }
            else if ((Key.Return == e.Key || Key.Down == e.Key) &&
                        (cellNumber >= 0 && cellNumber == (TextBoxes.Count - 1)))
            {
                if (TextBoxes.Count < MaxValues)
                {
                    CompleteInCellEditing(sender);
                    AddValueClick(null, null);
                }
            }
            else
            {
                TextBox tb = sender as TextBox;
                if (null != tb)
                {
                    // Tab with a changed value reports the edit, then calls Focus on the same box.
                    if (Key.Tab == e.Key && _beforeFocusValue != tb.Text)
                    {
                        CompleteInCellEditing(sender);
                        GetTextBox(cellNumber).Focus();
                    }
                }
            }
        }

        private System.Windows.Controls.TextBox GetTextBox(int index)
        {
            // Callers pass the neighbour of a known cell or the last index.
            return TextBoxes[index] as TextBox;
        }

        private void NotifySizeChanged()
        {
            // Reports only a count that differs from the last one reported, and only when a
            // handler exists and messages are not held; e.g. adding then removing a cell from 3
            // reports 4 then 3, while a Text set that keeps 3 cells reports nothing.
            if (this._lastSizeofGrid != this.TextBoxes.Count && GridSizeChanged != null && !HoldUpdateMessages)
            {
                _lastSizeofGrid = TextBoxes.Count;
                GridSizeChanged(this, null);
            }
        }

        private void GotFocusBox(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (null != tb)
            {
                // Saves the text at focus for later change checks and selects it so typing
                // replaces the value.
                _beforeFocusValue = tb.Text;
                tb.SelectAll();
            }
        }

        private void LostFocusBox(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (null != tb)
            {
                // Leaving a box reports a change only if the text differs from the focus-time
                // value.
                if (_beforeFocusValue != tb.Text && null != CellChanged && !HoldUpdateMessages)
                    CellChanged(sender, null);
            }

        }

        private void AddValueClick(Object sender, RoutedEventArgs e)
        {
            AddNewNode();
            UpdateFunctionButtons();
            NotifySizeChanged();
            // Focusing the new last box runs GotFocusBox, which resets _beforeFocusValue for it.
            GetTextBox(TextBoxes.Count - 1).Focus();
        }

        private void RemoveValueClick(Object sender, RoutedEventArgs e)
        {
            // Remove's enabled state is refreshed before the smaller count is reported.
            this.RemoveLastNode();
            UpdateFunctionButtons();
            this.NotifySizeChanged();
        }

        private void ResetClick(Object sender, RoutedEventArgs e)
        {
            // ArConfiguration keeps the cells: every box is unchecked and every text set to "0",
            // with CellChanged raised for each text box even while HoldUpdateMessages is set.
            // Otherwise all cells are rebuilt as fresh "0.0" cells, at least one, e.g.
            // InitialValueCount 0 still gives one.
            if (this.ArConfiguration)
            {
                for (int boxCount = 0; boxCount < this._checkBoxes.Count; boxCount++)
                {
                    CheckBox check = this._checkBoxes[boxCount] as CheckBox;
                    if (null != check)
                    {
                        check.IsChecked = false;
                    }
                }
                for (int boxCount = 0; boxCount < this._textBoxes.Count; boxCount++)
                {
                    TextBox text = this._textBoxes[boxCount] as TextBox;
                    if (null != text)
                    {
                        text.Text = "0";
                        if (null != CellChanged)
                            CellChanged(this._textBoxes[boxCount], null);
                    }
                }
            }
            else
            {
                LayoutRoot.Children.Clear();
                LayoutRoot.ColumnDefinitions.Clear();
                LayoutRoot.RowDefinitions.Clear();
                TextBoxes.Clear();
                this._checkBoxes.Clear();

                int numberToAdd = Math.Max(1, InitialValueCount);
                for (int addCount = 0; addCount < numberToAdd; addCount++)
                {
                    AddNewNode();
                }
            }

            UpdateFunctionButtons();

            // Set to -1 so the following NotifySizeChanged reports even when the count equals the
            // one reported before.
            this._lastSizeofGrid = -1;

            this.NotifySizeChanged();
        }

        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Refreshes Add and Remove whenever the panel's visibility changes.
            UpdateFunctionButtons();
        }

        public bool Enabled
        {
            get { return _enabled; }
            // Applies the state to the buttons and every existing cell; cells added later read
            // _enabled in AddNewNode.
            set { _enabled = value; SetIsEnabled(); }
        }

        private ArrayList TextBoxes
        {
            get
            {
                // Created on first use so the lists exist before any cell is built, e.g. when Text
                // is read before Loaded.
                if (null == this._textBoxes)
                    this._textBoxes = new ArrayList();
                return this._textBoxes;
            }
        }

        private ArrayList CheckBoxes
        {
            get
            {
                if (null == this._checkBoxes)
                    this._checkBoxes = new ArrayList();
                return this._checkBoxes;
            }
        }

        private void SetIsEnabled()
        {
            // Enabling first switches on Add and Remove; UpdateFunctionButtons then applies the
            // count limits again.
            AddButton.IsEnabled = _enabled;
            RemoveButton.IsEnabled = _enabled;
            ResetButton.IsEnabled = _enabled;
            UpdateFunctionButtons();
            // Every text box and check box follows the flag, the hidden ones included.
            foreach (TextBox text in this.TextBoxes)
            {
                text.IsEnabled = _enabled;
            }
            foreach (CheckBox check in this.CheckBoxes)
            {
                check.IsEnabled = _enabled;
            }
        }
    }
}
