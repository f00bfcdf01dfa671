/*
 * Shows one row per line style, each with a description text and an embedded LineStyleComboBox the
 * user can change. Rows are added through AddEntry, which wires the row's change event to the
 * list's handler and registers the row's combo box with the base class for the embedded column.
 * Each row keeps its current LineSettings and updates it, raising its change notification, only
 * when the combo box selection really differs. LineStyles reads these values back in row order.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.GeneralUI;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// 
    /// Class LineStylesListView defines a ListView that displays line styles and allows the user to choose descriptions for the line styles.
    /// 
    /// </summary>
    internal class LineStylesListView : DescriptionListView
    {
        #region Constructors

        public LineStylesListView()
        {
            // The column that hosts each row's combo box; AddEntry uses its Index to place the
            // controls.
            EmbeddedControlColumn = new ColumnHeader()
            {
                Text = Resources.LineStyleHeader
            };

            Columns.AddRange(new ColumnHeader[] {TextColumn, EmbeddedControlColumn });

            // The row height comes from measuring a temporary combo box and is passed to the base
            // SetImageList.
            int requiredHeight = LineStylesListViewItem.GetRequiredHeight();

            SetImageList(requiredHeight);

        } // LineStylesListView()

        #endregion // Constructors

        #region Public Methods

        /// <summary>
        /// The LineStyles getter method returns an array with all of the line styles in the list.
        /// The LineStyles setter method replaces the list with the given line styles, without descriptions.
        ///  
        /// </summary>
        public LineSettings[] LineStyles
        {
            get
            {
                // Slots for rows that are not LineStylesListViewItem stay at the default value of
                // LineSettings.
                LineSettings[] lineStyles = new LineSettings[Items.Count];
                for (int i = 0; i < Items.Count; i++)
                {
                    LineStylesListViewItem item = Items[i] as LineStylesListViewItem;
                    if (item != null)
                    {
                        lineStyles[i] = item.LineStyle;
                    }
                }
                return lineStyles;
            }

            set
            {
                // Unlike SetLineStyles, this path adds no descriptions and does not call
                // OnSizeChanged.
                ClearItems();
                foreach (LineSettings lineStyle in value)
                {
                    AddEntry(lineStyle, string.Empty);
                }
            }
        }

        /// <summary>
        /// Sets the line styles.
        /// </summary>
        /// <param name="lineStyles">The line styles.</param>
        /// <param name="descriptions">The descriptions.</param>
        public void SetLineStyles(LineSettings[] lineStyles, string[] descriptions)
        {
            ClearItems();

            for (int i = 0; i < lineStyles.Length; i++)
            {
                // Missing descriptions become empty and extra ones are ignored. Example: three
                // styles with one description give a first row with that description, then two
                // rows with empty ones.
                AddEntry(lineStyles[i], i < descriptions.Length ? descriptions[i] : string.Empty);
            }

            // Raised once, after all rows are added.
            OnSizeChanged(System.EventArgs.Empty);

        }

        /// <summary>
        /// Adds an entry.
        /// </summary>
        /// <param name="lineStyle">A line style.</param>
        /// <param name="description">A description for the line style.</param>
        public void AddEntry(LineSettings lineStyle, string description)
        {
            LineStylesListViewItem item = new LineStylesListViewItem(lineStyle, description);
            item.SettingsChanged += ListViewItemSettingsChanged;
            Items.Add(item);
            // Reading item.Control here creates the combo box on first use. Items.Count - 1 is the
            // row just added, so this call must follow Items.Add.
            AddEmbeddedControlMonitorFocus(item.Control, EmbeddedControlColumn.Index, Items.Count - 1);
        }

        #endregion // Public Methods

        #region Private Class Definitions

        class LineStylesListViewItem : DescriptionListViewItem
        {
            #region Private Members

            private LineStyleComboBox _control;

            #endregion // Private Members

            #region Constructors

            public LineStylesListViewItem(LineSettings lineStyle, string description) : base(description)
            {
                LineStyle = lineStyle;
            }

            #endregion // Constructors

            #region Public Properties

            public LineSettings LineStyle { get; private set; }

            public LineStyleComboBox Control
            {
                get
                {
                    // Created once, on first use; the handler is hooked and the base
                    // EmbeddedControl is set at the same time.
                    if (_control == null)
                    {
                        _control = new LineStyleComboBox(LineStyle);
                        _control.SelectedLineStyleChanged += ControlSelectedLineStyleChanged;
                        EmbeddedControl = _control;
                    }
                    return _control;
                }
            }

            #endregion // Public Properties

            #region Internal Methods

            internal static int GetRequiredHeight()
            {
                // A temporary combo box built only to measure its height, disposed at once; one
                // pixel is added to that height.
                using (var lineComboBox = new LineStyleComboBox(LineSettings.ThinSolid))
                {
                    return lineComboBox.Height + 1;
                }
            } // GetRequiredHeight()


            #endregion // Internal Methods

            #region Event Handlers

            private void ControlSelectedLineStyleChanged(object sender, System.EventArgs e)
            {
                // Only a real change updates LineStyle and raises OnSettingsChanged, so choosing
                // the same style again sends no notification.
                if (LineStyle != _control.LineStyle)
                {
                    LineStyle = _control.LineStyle;
                    OnSettingsChanged();
                }
            }

            #endregion // Event Handlers

            #region Explicit Dispose Stuff

            protected override void Dispose(bool isDisposing)
            {
                if (EmbeddedControl != null)
                {
                    // Unhooks the handler from the combo box before the base disposal runs.
                    LineStyleComboBox lineStyleComboBox = EmbeddedControl as LineStyleComboBox;
                    if (lineStyleComboBox != null)
                    {
                        lineStyleComboBox.SelectedLineStyleChanged -= ControlSelectedLineStyleChanged;
                    }
                }

                base.Dispose(isDisposing);
            }

            #endregion // Explicit Dispose Stuff
        }


        #endregion // Private Class Definitions
    }
}
