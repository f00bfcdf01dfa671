/*
 * A user control that edits a variable-length list of values as a row or column of cells in the
 * LayoutRoot grid, where each cell is a number label, an error image, a text box and a check box.
 * Text holds the list joined with '|'. Before the Loaded handler runs, Text is only stored; Loaded
 * then builds the cells from it, or pads them to InitialValueCount and NumberOfElements. Keyboard
 * handlers move focus between cells and append a cell past the last one, and an attached
 * IGridEditButtons object is refreshed whenever cells change. CellChanged and GridSizeChanged
 * report edits and size changes unless HoldUpdateMessages is set.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Automation.Peers;
using System.ComponentModel;
using CalroVex.Utils;
using System.Text;
using System.Globalization;

#pragma warning disable 1634, 1691

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public partial class GridEditGrid : UserControl, IGridEdit, ISpecialEnable, IGridEditExtended, IComponentConnector
    {

        /// <summary>
        /// Cell count last reported through GridSizeChanged. The value -1 means nothing has been
        /// reported yet, so the next NotifySizeChanged fires even if the count is unchanged.
        /// </summary>
        private int _lastSizeofGrid = -1;

        /// <summary>
        /// True until the first SetBoxesFromText call; only that first call pads the cells up to
        /// InitialValueCount.
        /// </summary>
        private bool _firstTextSet = true;

        /// <summary>
        /// Pending '|'-joined value, kept until cells exist; the Text getter returns it only while
        /// there are no text boxes.
        /// </summary>
        private string _text = string.Empty;

        private bool _enabled = true;

        /// <summary>
        /// Text of whichever box last got focus, shared by all boxes. An edit is reported through
        /// CellChanged only when the box text differs from it.
        /// </summary>
        private string _beforeFocusValue = "";

        [Localizable(false)]
        public override string ToString()
        {
            // Example: cells holding 1, 2 and 3 give Text "1|2|3", and this returns "GridEditGrid
            // [1,2,3]".
            return "GridEditGrid [" + Text.Replace('|', ',') + "]";
        }

        public int GetCellCount
        {
            get { return TextBoxes.Count; }
        }

        public object GetCell(int cellNumber)
        {
            // Returns null for an index at or past the end instead of indexing the list.
            return TextBoxes.Count > cellNumber ? (object)TextBoxes[cellNumber] : (object)null;
        }

        public int CellNumberFromCell(object cell)
        {
            int cellNumber = -1;
            // AddNewNode adds text boxes and check boxes in pairs, so either list gives the same
            // cell position; -1 means the object is neither.
            if (TextBoxes.Contains(cell))
                cellNumber = TextBoxes.IndexOf(cell);
            else if (CheckBoxes.Contains(cell))
                cellNumber = CheckBoxes.IndexOf(cell);
            return cellNumber;
        }


		

        /// <summary>
        /// Occurs when a property value of a cell changes
        /// </summary>
        public event RoutedEventHandler CellChanged;

        /// <summary>
        /// Occurs when the grid has expaned or contracted
        /// </summary>
        public event RoutedEventHandler GridSizeChanged;

        public string DefaultValue { get; set; }

        /// <summary>
        /// Number of property cells
        /// </summary>
        public int Count
        {
            get { return TextBoxes.Count; }
        }

        private IGridEditButtons _buttons;

        /// <summary>
        /// Gets or sets the method in which grid edit knows how to add/remove
        /// </summary>
        public IGridEditButtons Buttons
        {
            set
            {
                // Gives the buttons object a back reference to this grid. Assigning null only
                // drops this grid's reference and leaves the old object's Grid unchanged.
                _buttons = value;
                if (value != null)
                {
                    value.Grid = this;
                }
            }
            get { return _buttons; }
        }
        #region Dependency Properties

        /// <summary>
        /// Set by the first Loaded event; until then, setting Text only stores the value.
        /// </summary>
        private bool Initalized
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the direction that the list grows
        /// </summary>
        [DefaultValue("Horizontal")]
        public System.Windows.Controls.Orientation Direction
        {
              get { return (System.Windows.Controls.Orientation)this.GetValue(DirectionProperty); }
              set { this.SetValue(DirectionProperty, value); }
         }

        /// <summary>
        /// Set to true to display as checkbox
        /// </summary>
        [DefaultValue("CheckboxView")]
        public bool CheckboxView
        {
            get { return (bool)this.GetValue(CheckboxViewProperty); }
            set { this.SetValue(CheckboxViewProperty, value); }
        }

        /// <summary>
        /// Value to be offsetted from
        /// </summary>
        [DefaultValue("OffsetValue")]
        public int OffsetValue
        {
            get { return (int)this.GetValue(OffsetValueProperty); }
            set { this.SetValue(OffsetValueProperty, value); }
        }

        /// <summary>
        /// Size of the Grid Edit Control
        /// </summary>
        [DefaultValue("NumberOfElements")]
        public int NumberOfElements
        {
            get { return (int)this.GetValue(NumberOfElementsProperty); }
            set { this.SetValue(NumberOfElementsProperty, value); }
        }

        /// <summary>
        /// True to use advanced configuration
        /// </summary>
        [DefaultValue("ArConfiguration")]
        public bool ArConfiguration
        {
            get { return (bool)this.GetValue(ArConfigurationProperty); }
            set { this.SetValue(ArConfigurationProperty, (bool)value); }
        }

        /// <summary>
        /// Gets or sets the text value.  Individual grid values seperated with '|'
        /// </summary>
        [Localizability(LocalizationCategory.Text)]
        [DefaultValue("")]
        public string Text
        {
            set
            {
                // Stored first so that the later SetBoxesFromText, whether called here or in
                // Loaded, splits the new value.
                _text = value;
                if (Initalized)
                {
                    // Updates are held during the rebuild so that programmatic value changes do
                    // not fire CellChanged. The previous hold state is restored before the size
                    // check, so that check can still fire.
                    bool wasHeld = HoldUpdateMessages;
                    HoldUpdateMessages = true;
                    SetBoxesFromText();
                    HoldUpdateMessages = wasHeld;
                    NotifySizeChanged();
                }
            }
            get
            {
                // With no cells yet, the stored value is returned as written.
                if (TextBoxes.Count < 1)
                {
                    return _text;
                }
                StringBuilder strBldr = new StringBuilder();

                // Only the list for the current view is read, so values in hidden boxes are left
                // out. For example, checked then unchecked gives "true|false".
                if (CheckboxView)
                {
                    foreach (CheckBox box in CheckBoxes)
                    {
                        if (strBldr.Length > 0) strBldr.Append(_textSeperator);
                        strBldr.Append((bool)box.IsChecked ? "true" : "false");
                    }
                }
                else
                {
                    foreach (TextBox box in TextBoxes)
                    {
                        if (strBldr.Length > 0) strBldr.Append(_textSeperator);
                        strBldr.Append(box.Text);
                    }
                }


                return strBldr.ToString();
            }
        }

        /// <summary>
        /// When set to true, all updating method calls will be temporarily ommitted.  Useful if you want to make batch updates.
        /// Set to false when done to update.
        /// </summary>
        public bool HoldUpdateMessages { get; set; }


        /// <summary>
        /// Gets or sets the maximum number of property values this grid can hold.
        /// </summary>
        public int MaxValues
        {
            get { return (int)this.GetValue(MaxValuesProperty); }
            set { this.SetValue(MaxValuesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of values it should initially contain regardless of the amount of values in the Text property
        /// </summary>
    public int InitialValueCount
    {
        get { return (int)this.GetValue(InitialValueCountProperty); }
        set { this.SetValue(InitialValueCountProperty, value); }
    }

    // IGridEdit

    /// <summary>
    /// Enables/Disables the user to interact with this control.
    /// </summary>
    public bool Enabled
    {
        get { return _enabled; }
        set
        {
            _enabled = value;
            SetIsEnabled();
        }
    }

    /// <summary>
    /// Direction is read only when cells are added or removed; it has no change callback, so
    /// changing it does not relayout existing cells.
    /// </summary>
    public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register("Direction", typeof(System.Windows.Controls.Orientation), typeof(GridEditGrid), new PropertyMetadata(System.Windows.Controls.Orientation.Horizontal));

    public static readonly DependencyProperty CheckboxViewProperty = DependencyProperty.Register("CheckboxView", typeof(bool), typeof(GridEditGrid), new PropertyMetadata(false));

    public static readonly DependencyProperty OffsetValueProperty = DependencyProperty.Register("OffsetValue", typeof(int), typeof(GridEditGrid), new PropertyMetadata(0));

    /// <summary>
    /// Loaded creates at least this many cells; ArConfiguration replaces this value with its own
    /// count.
    /// </summary>
    public static readonly DependencyProperty NumberOfElementsProperty = DependencyProperty.Register("NumberOfElements", typeof(int), typeof(GridEditGrid), new PropertyMetadata(1));

    public static readonly DependencyProperty ArConfigurationProperty = DependencyProperty.Register("ArConfiguration", typeof(bool), typeof(GridEditGrid), new PropertyMetadata(false));

    /// <summary>
    /// The default of int.MaxValue leaves the keyboard append in KeyDownBox effectively unlimited.
    /// </summary>
    public static readonly DependencyProperty MaxValuesProperty = DependencyProperty.Register("MaxValues", typeof(int), typeof(GridEditGrid), new PropertyMetadata(int.MaxValue));

    /// <summary>
    /// Minimum cell count applied by Loaded and by the first text set; Reset uses at least 1.
    /// </summary>
    public static readonly DependencyProperty InitialValueCountProperty = DependencyProperty.Register("InitialValueCount", typeof(int), typeof(GridEditGrid), new PropertyMetadata(1));


    #endregion

	/// <summary>
	/// Separator for Text. A value containing it would be split into two cells.
	/// </summary>
	char _textSeperator = '|';

    /// <summary>
    /// Parallel lists of the cells' text boxes and check boxes; index i in each list is the same
    /// cell. Both lists are created on first use.
    /// </summary>
    ArrayList _textBoxes;
    ArrayList TextBoxes
    {
        get
        {
            if (_textBoxes == null)_textBoxes = new ArrayList();
            return _textBoxes;
        }

    }

    ArrayList _checkBoxes;
    ArrayList CheckBoxes
    {
        get
        {
            if (_checkBoxes == null)_checkBoxes = new ArrayList();
            return _checkBoxes;
        }

    }

    public GridEditGrid()
    {
        CheckboxView = false;
        Initalized = false;
        InitializeComponent();
        
        // No cells are built here; Loaded builds them after the property values from markup have
        // been applied.
        Loaded += GridEditGrid_Loaded;
    }

    private void SetBoxesFromText()
    {
        // Splitting an empty string yields one empty value, so empty Text gives one cell, and
        // "a|b" gives two.
        string[] strValues = _text.Split(_textSeperator);
        if (CheckboxView)
        {
            SetCheckBoxesFromText(strValues);
        }
        else
        {
            SetTextBoxesFromText(strValues);
        }
        // After this, later text sets no longer pad to InitialValueCount.
        _firstTextSet = false;
    }

    private void SetCheckBoxesFromText(string[] values)
    {
        int count = CheckBoxes.Count;


        // When the counts match, boxes are updated in place without rebuilding the layout.
        if (values.Length == count)
        {
            for (int i = 0; i < count; i++)
            {
                CheckBox box = CheckBoxes[i] as CheckBox;
                if (box != null)
                {
                    // Only boxes whose state differs are set, so Checked and Unchecked fire just
                    // for real changes. Matching ignores case: "True" checks the box, and any
                    // other value unchecks it.
                    if (box.IsChecked != (values[i].ToLower() == "true"))
                    {
                        box.IsChecked = values[i].ToLower() == "true";
                    }
                }
            }
        }
        else
        {
            // A count mismatch discards all cells and builds one per value.
            ClearControls();

            foreach (string s in values)
            {
                AddNewNode();
                CheckBox box = CheckBoxes[CheckBoxes.Count - 1] as CheckBox;
                if (box != null)
                {
                    box.IsChecked = s.ToLower() == "true";
                }
            }


        }

        // On the first text set only, unchecked cells are added up to InitialValueCount. For
        // example, Text "true" with InitialValueCount 3 gives one checked box and two unchecked
        // ones.
        if (_firstTextSet && CheckBoxes.Count < InitialValueCount)
        {
            while (CheckBoxes.Count < InitialValueCount)
            {
                AddNewNode();
            }
            NotifySizeChanged();
        }

    }

    private void SetTextBoxesFromText(string[] values)
    {
        // This method is reached only when CheckboxView is false, so count is the text box count.
        int count = CheckboxView ? CheckBoxes.Count : TextBoxes.Count;
        if (values.Length == count)
        {
            for (int i = 0; i < count; i++)
            {
                TextBox box = TextBoxes[i] as TextBox;
                if (box != null)
                {
                    box.Text = values[i];
                }
            }
        }
        else
        {
            ClearControls();
			// The list was just cleared; this replaces it with one sized for the values.
			_textBoxes = new ArrayList(values.Length);

            foreach (string s in values)
            {
                AddNewNode();
                TextBox box = TextBoxes[TextBoxes.Count - 1] as TextBox;
                if (box != null)
                {
                    box.Text = s;
                }
            }
        }
        // Padding cells take DefaultValue, or "0" when it is empty.
        if (_firstTextSet && TextBoxes.Count < InitialValueCount)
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
        // Both lists are cleared together with the layout so their indexes stay parallel with the
        // cells.
        LayoutRoot.Children.Clear();
        LayoutRoot.ColumnDefinitions.Clear();
        LayoutRoot.RowDefinitions.Clear();
        TextBoxes.Clear();
        CheckBoxes.Clear();
    }

    private void GridEditGrid_Loaded(object sender, RoutedEventArgs e)
    {
        // Loaded can fire more than once, so building runs only the first time;
        // UpdateFunctionButtons at the end runs every time.
        if (!Initalized)
        {
            Initalized = true;
            // ArConfiguration fixes the cell count to one cell per stored value, or 98 when there
            // is none. It numbers cells with offset 1 and hides the add and remove buttons.
            if (ArConfiguration)
            {
                OffsetValue = 1;
                if (Text.Length > 0) 
                {
                    string[] values = Text.Split(_textSeperator);
                    NumberOfElements = values.Length;
                }
                else
                {
                    NumberOfElements = 98;
                }

                if (Buttons != null)
                {
                    Buttons.ShowAddButton = false;
                    Buttons.ShowRemoveButton = false;
                }
            }

            // Stored text builds the cells. Otherwise cells are added up to the larger of
            // InitialValueCount and NumberOfElements; for example, 1 and 98 give 98.
            if (_text != string.Empty && TextBoxes.Count == 0)
                SetBoxesFromText();
            else
            {
                int initialCount = InitialValueCount;
                if (initialCount < NumberOfElements)
                {
                    initialCount = NumberOfElements;
                }
                if (TextBoxes.Count < initialCount)
                {
                    for (int i = TextBoxes.Count; i < initialCount; i++)
                    {
                        AddNewNode();
                    }
                    NotifySizeChanged();
                }
            }

            // Guarantees at least NumberOfElements cells even after building from text. For
            // example, Text "5" with NumberOfElements 3 adds two default cells.
            for(int i = CheckBoxes.Count; i < NumberOfElements; i++) AddNewNode();
            ViewWindow.ScrollToHome();
        } 

        UpdateFunctionButtons();
    }

    private void UpdateFunctionButtons()
    {
        if (Buttons != null)
        {
            Buttons.UpdateFunctionButtons();
        }
    }

    private void RemoveLastNode()
    {
        // Each cell is five children added in a fixed order: label, label, image, text box, check
        // box. So the text box is second to last and the check box is last. All five children are
        // removed, plus one column or row.
        if (LayoutRoot.Children.Count > 0)
        {
            TextBoxes.Remove(LayoutRoot.Children[LayoutRoot.Children.Count - 2]);
            CheckBoxes.Remove(LayoutRoot.Children[LayoutRoot.Children.Count - 1]);
            LayoutRoot.Children.RemoveAt(LayoutRoot.Children.Count - 1);
            LayoutRoot.Children.RemoveAt(LayoutRoot.Children.Count - 1);
            LayoutRoot.Children.RemoveAt(LayoutRoot.Children.Count - 1);
            LayoutRoot.Children.RemoveAt(LayoutRoot.Children.Count - 1);
            LayoutRoot.Children.RemoveAt(LayoutRoot.Children.Count - 1);

            if (Direction == Orientation.Horizontal)
                LayoutRoot.ColumnDefinitions.RemoveAt(LayoutRoot.ColumnDefinitions.Count - 1);
            else
                LayoutRoot.RowDefinitions.RemoveAt(LayoutRoot.RowDefinitions.Count - 1);
        }
    }

    /// <summary>
    /// A new Image is built on every read, because an element can have only one parent in the grid.
    /// The bitmap is error.png from this assembly's resources, shown at 16 by 16.
    /// </summary>
    private Image ErrorImage
    {
        get
        {
            Image image = new Image();
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri("pack://application:,,,/" +
                Constants.ThisAssemblyName +
                ";component/Resources/error.png");
            bitmap.EndInit();
            image.Source = bitmap;
            image.Width = 16;
            image.Height = 16;
            return image;
        }
    }

    private void AddNewNode()
    {
        Label cellNumber = new Label();
        cellNumber.Background = SystemColors.ControlBrush;
        LayoutRoot.Children.Add(cellNumber);


        Label errorNumber = new Label();

        errorNumber.HorizontalAlignment = HorizontalAlignment.Center;
        LayoutRoot.Children.Add(errorNumber);

        Image errorImage = ErrorImage;
        errorImage.Visibility = Visibility.Collapsed;
        LayoutRoot.Children.Add(errorImage);


        TextBox tb = new TextBox();
        tb.MinWidth = 75;
        // New text boxes start with DefaultValue, or "0" when that is null or empty.
        tb.Text = string.IsNullOrEmpty(DefaultValue) ? "0" : DefaultValue;
        tb.IsEnabled = _enabled;
        tb.LostFocus += LostFocusBox;
        tb.GotFocus += GotFocusBox;
        tb.PreviewKeyDown += KeyDownBox;
        // Every cell gets both a text box and a check box; CheckboxView only decides, at creation
        // time, which one is collapsed.
        TextBoxes.Add(tb);
        LayoutRoot.Children.Add(tb);

        CheckBox cb = new CheckBox();
        cb.VerticalAlignment = VerticalAlignment.Center;
        cb.IsEnabled = _enabled;
        cb.Checked += CheckedChanged;
        cb.Unchecked += CheckedChanged;
        CheckBoxes.Add(cb);
        LayoutRoot.Children.Add(cb);



        // Row and Column definitions must match the number of row used
		if (LayoutRoot.ColumnDefinitions.Count < 3)
		{
            // The first cell creates the base layout: three columns, the middle one at least 75
            // wide, and two rows. A third row is added when horizontal, or a fourth column when
            // vertical.
            ColumnDefinition cd = new ColumnDefinition();
            LayoutRoot.ColumnDefinitions.Add(cd);
            cd = new ColumnDefinition();
            cd.MinWidth = 75;
            LayoutRoot.ColumnDefinitions.Add(cd);
			cd = new ColumnDefinition();
			LayoutRoot.ColumnDefinitions.Add(cd);



            RowDefinition rd = new RowDefinition();
            LayoutRoot.RowDefinitions.Add(rd);
            rd = new RowDefinition();
            LayoutRoot.RowDefinitions.Add(rd);

            if (Direction == System.Windows.Controls.Orientation.Horizontal)
            {
                rd = new RowDefinition();
                LayoutRoot.RowDefinitions.Add(rd);
            }
            else
            {
                cd = new ColumnDefinition();
                LayoutRoot.ColumnDefinitions.Add(cd);
            }
        }
        else
        {
            // Each further cell adds one column or one row in the growth direction.
            if (Direction == Orientation.Horizontal)
            {
                ColumnDefinition cd = new ColumnDefinition();
                cd.MinWidth = 75;
                LayoutRoot.ColumnDefinitions.Add(cd);
            }
            else
            {
                RowDefinition rd = new RowDefinition();
                LayoutRoot.RowDefinitions.Add(rd);
            }
        }

        // Horizontal cells sit in the second-to-last column, with their parts stacked by row. For
        // example, the first cell sees three columns, so it lands in column 1 and its label reads
        // "2". OffsetValue is not used here.
        if (Direction == Orientation.Horizontal)
        {
            Grid.SetRow(cellNumber, 0);
            Grid.SetColumn(cellNumber, LayoutRoot.ColumnDefinitions.Count - 2);
            errorNumber.Content = (LayoutRoot.ColumnDefinitions.Count - 1).ToString(CultureInfo.CurrentCulture);


            Grid.SetRow(errorNumber, 0);
            Grid.SetColumn(errorNumber, LayoutRoot.ColumnDefinitions.Count - 2);


            Grid.SetRow(tb, 1);
            Grid.SetColumn(tb, LayoutRoot.ColumnDefinitions.Count - 2);

            Grid.SetRow(errorImage, 2);
            Grid.SetColumn(errorImage, LayoutRoot.ColumnDefinitions.Count - 2);

            Grid.SetRow(cb, 3);
            Grid.SetColumn(cb, LayoutRoot.ColumnDefinitions.Count - 2);

            ViewWindow.ScrollToRightEnd();
        }
        else
        {
            // Vertical cells sit in the second-to-last row across columns 0 to 3. The label is the
            // row count minus one plus OffsetValue, so the first cell (two rows) reads "1" with
            // offset 0 and "2" with offset 1.
            Grid.SetRow(cb, LayoutRoot.RowDefinitions.Count - 2);
            Grid.SetColumn(cb, 0);

            Grid.SetRow(cellNumber, LayoutRoot.RowDefinitions.Count - 2);
            Grid.SetColumn(cellNumber, 1);
            errorNumber.Content = (LayoutRoot.RowDefinitions.Count - 1 + OffsetValue).ToString(CultureInfo.CurrentCulture);


            Grid.SetRow(errorNumber, LayoutRoot.RowDefinitions.Count - 2);
            Grid.SetColumn(errorNumber, 1);

            Grid.SetRow(tb, LayoutRoot.RowDefinitions.Count - 2);
            Grid.SetColumn(tb, 2);

			Grid.SetRow(errorImage, LayoutRoot.RowDefinitions.Count - 2);
			Grid.SetColumn(errorImage, 3);

            ViewWindow.ScrollToBottom();
        }

		int col = Grid.GetColumn(tb);

		// Names combine the control's Name, the text box row and column, and a suffix per kind.
		// For example, the first vertical cell of a grid named "g" gives "g_0_2_E", "g_0_2_X" and
		// "g_0_2_D".
		tb.Name = Name + "_" + Grid.GetRow(tb).ToString() + "_" + col.ToString() + "_E";
		errorImage.Name = Name + "_" + Grid.GetRow(tb).ToString() + "_" + col.ToString() + "_X";

		cb.Name = Name + "_" + Grid.GetRow(tb).ToString() + "_" + col.ToString() + "_D";

        if (CheckboxView)
            tb.Visibility = Visibility.Collapsed;
        else
            cb.Visibility = Visibility.Collapsed;
    }

    private void CheckedChanged(object sender, RoutedEventArgs e)
    {
        // Check box toggles are reported immediately unless updates are held.
        if(!HoldUpdateMessages && CellChanged != null) CellChanged.Invoke(sender, null);
    }

    private void CompleteInCellEditing(object sender)
    {
        TextBox tb = sender as TextBox;
        if (tb != null)
        {
            // Reports the edit and records the new text as the baseline, so the LostFocus that
            // follows when focus moves does not report it a second time.
            if (_beforeFocusValue != tb.Text && CellChanged != null && !HoldUpdateMessages)
            {
                CellChanged.Invoke(sender, null);
                _beforeFocusValue = tb.Text;
            }
        }
    }

    private void KeyDownBox(object sender, KeyEventArgs e)
    {


        // Cell index of the box, or -1 when it is not one of this grid's boxes.
        int tag = CellNumberFromCell(sender);
        // Up moves to the previous cell. Return and Down move to the next cell, or append a new
        // one when on the last cell and below MaxValues.
        if (e.Key == Key.Up && tag > 0)
        {
            CompleteInCellEditing(sender);
            GetTextBox(tag - 1).Focus();
        }
        else if ((e.Key == Key.Return || e.Key == Key.Down) && (tag >= 0 && tag < TextBoxes.Count - 1))
        {
            CompleteInCellEditing(sender);
            GetTextBox(tag + 1).Focus();
        }
        else if ((e.Key == Key.Return || e.Key == Key.Down) && (tag >= 0 && tag == TextBoxes.Count - 1))
        {
            if (TextBoxes.Count < MaxValues)
            {
                CompleteInCellEditing(sender);
                AddValue();
            }
        }
        else
        {
            TextBox tb = sender as TextBox;

            if (tb != null)
            {
                // Tab after an edit reports the change and focuses the same box again.
                if (e.Key == Key.Tab && _beforeFocusValue != tb.Text)
                {
                    CompleteInCellEditing(sender);
                    GetTextBox(tag).Focus();
                }
            }
        }
    }

    private TextBox GetTextBox(int index)
    {
        return TextBoxes[index] as TextBox;
    }

    private void NotifySizeChanged()
    {
        // Fires only for a count different from the last one reported. While updates are held, the
        // last count is left as it is, so the next unheld call still reports the change.
        if (_lastSizeofGrid != TextBoxes.Count && GridSizeChanged != null && !HoldUpdateMessages)
        {
            _lastSizeofGrid = TextBoxes.Count;
            GridSizeChanged(this, null);
        }
    }

    private void GotFocusBox(object sender, RoutedEventArgs e)
    {
        TextBox tb = sender as TextBox;
        if (tb != null)
        {
            // Records the starting text for change detection and selects all of it so that typing
            // replaces it.
            _beforeFocusValue = tb.Text;
            tb.SelectAll();
        }
    }

    private void LostFocusBox(object sender, RoutedEventArgs e)
    {
        TextBox tb = sender as TextBox;
        if (tb != null)
        {
            // Reports only a real change since the box got focus.
            if (_beforeFocusValue != tb.Text && CellChanged != null && !HoldUpdateMessages)
                CellChanged.Invoke(sender, null);
        }
    }


    // IGridEdit
    public void AddValue()
    {
        // Appends a cell, refreshes the buttons, reports the new size and moves focus to the new
        // text box.
        AddNewNode();
        UpdateFunctionButtons();
        NotifySizeChanged();
        GetTextBox(TextBoxes.Count - 1).Focus();
    }



    // IGridEdit
    public void RemoveValue()
    {
        // Removes the last cell, if there is one, then refreshes the buttons and reports the size.
        RemoveLastNode();
        UpdateFunctionButtons();
        NotifySizeChanged();
    }


    // IGridEdit
    public void Reset()
    {
        // With ArConfiguration the cells are kept and only their values are cleared: boxes are
        // unchecked and texts set to "0". CellChanged is raised for every text box even while
        // updates are held.
        if(ArConfiguration)
        {
            for (int i = 0; i < CheckBoxes.Count; i++)
            {
                CheckBox box = _checkBoxes[i] as CheckBox;
                if (box != null)
                {
                    box.IsChecked = false;
                }
            }
            
            for (int i = 0; i < TextBoxes.Count; i++)
            {
                TextBox box = _textBoxes[i] as TextBox;
                if (box != null)
                {
                    box.Text = "0";
                    if (CellChanged != null) CellChanged(_textBoxes[i], null);
                }
            }

        }
        else
        {
            // Otherwise all cells are rebuilt with at least one cell; for example,
            // InitialValueCount 0 still gives one.
            LayoutRoot.Children.Clear();
            LayoutRoot.ColumnDefinitions.Clear();
            LayoutRoot.RowDefinitions.Clear();
            TextBoxes.Clear();
            CheckBoxes.Clear();
            int initialCount = Math.Max(1, InitialValueCount);
            for (int i = 0; i < initialCount; i++)
            {
                AddNewNode();
            }
        }
        UpdateFunctionButtons();
        // Forgetting the last size makes the following call report the size even if it is
        // unchanged.
        _lastSizeofGrid = -1;
        NotifySizeChanged();
    }

    private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Refreshes the buttons whenever the visibility changes.
        UpdateFunctionButtons();
    }

    private void SetIsEnabled()
    {
        // The enabled state goes to the buttons when they support it and to every existing box;
        // boxes created later read it in AddNewNode.
        ISpecialEnable buttons = Buttons as ISpecialEnable;
        if (buttons != null)
        {
            buttons.Enabled = _enabled;
        }

        foreach (TextBox box in TextBoxes)
        {
            box.IsEnabled = _enabled;
        }

        foreach (CheckBox box in CheckBoxes)
        {
            box.IsEnabled = _enabled;
        }

    }
}
}
