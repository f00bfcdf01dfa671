/*
 * A DataGrid with a box-selection fill gesture. StartSelection records a start cell, switches to
 * cell selection and shows an adorner. While the adorner is visible, each selection change is
 * trimmed to the start cell's column, and the adorner is sized around the selected cells. On left
 * mouse up, a "BoxSelectionFill" request is raised through ContextMenuRequest, naming the start
 * cell's field, and full-row selection is restored. The grid also numbers its row headers and
 * offers Refresh, which rebinds ItemsSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using XamDataGridAdorningEditor;

namespace CalroVex.MercuryCommonViews.Controls
{
    // Interaction logic for CustomDataGrid.xaml
    public partial class CustomDataGrid : System.Windows.Controls.DataGrid
    {
        /// <summary>
        /// The adorner stays null until Loaded finds an adorner layer, so the members that use it
        /// check for null first.
        /// </summary>
        private UIElementAdorner<ChangeReasonEditControl> _adorner;

        protected Action RefreshAction { get; set; }

        public CustomDataGrid() : base()
        {
            InitializeComponent();

            // Setting ItemsSource to null and then back makes the grid regenerate its rows from
            // the same source.
            RefreshAction = new Action(() =>
            {
                var rem = ItemsSource;
                ItemsSource = null;
                ItemsSource = rem;
            });
        }

        public void Refresh()
        {
            // BeginInvoke queues the rebind on the dispatcher, so Refresh returns before the
            // rebind happens.
            Dispatcher.BeginInvoke(RefreshAction);
        }

        public DataGridCell StartCell { get { return _startCell; } }

        public event Action<object, string, string> ContextMenuRequest;

        /// <summary>
        /// The grid is passed as the sender, and the call does nothing when there are no
        /// subscribers.
        /// </summary>
        public void RequestAction(string field, string action)
        {
            ContextMenuRequest?.Invoke(this, field, action);
        }

        /// <summary>
        /// The presenter is found by following a Border visual child, then its ScrollViewer, then
        /// that viewer's Content. The getter returns null if any step has a different type.
        /// </summary>
        private ItemsPresenter ItemsPresenter
        {
            get
            {
                Border border = null;

                for (int i = 0; i < VisualChildrenCount; i++)
                {
                    border = GetVisualChild(i) as Border;

                    if (border != null)
                        break;
                }

                if (border == null)
                    return null;

                ScrollViewer scrollViewer = border.Child as ScrollViewer;
                if (scrollViewer == null)
                    return null;

                return scrollViewer.Content as ItemsPresenter;
            }
        }

        private void TheGrid_Loaded(object sender, RoutedEventArgs e)
        {
            var adornerLayer = AdornerLayer.GetAdornerLayer(this);

            // Without an adorner layer no adorner is created, and box selection then draws
            // nothing.
            if (adornerLayer == null) { return; }

            _adorner = new UIElementAdorner<ChangeReasonEditControl>(this, new ChangeReasonEditControl(this));

            // The adorner starts collapsed and becomes visible only in StartSelection.
            _adorner.Visibility = Visibility.Collapsed;

            adornerLayer.Add(_adorner);
        }

        /// <summary>
        /// The method climbs the visual tree one parent at a time and returns the nearest ancestor
        /// of type T, or null at the root.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            // we’ve reached the end of the tree
            if (parentObject == null) return null;

            // check if the parent matches the type we’re looking for
            T parent = parentObject as T;
            if (parent != null) return parent;
            else return FindParent<T>(parentObject);
        }

        private DataGridCell _startCell;

        public void StartSelection(DataGridCell startCell)
        {
            _startCell = startCell;

            // A null cell clears any pending start cell and leaves the selection unit unchanged.
            if (_startCell == null) { return; }

            if (_adorner != null) { _adorner.Visibility = Visibility.Visible; }

            // Cell selection lets the drag cover a block of cells instead of whole rows.
            SelectionUnit = DataGridSelectionUnit.Cell;
        }

        private void TheGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_startCell != null)
            {
                var fromWhere = _startCell.Tag as string;
                // A non-empty string Tag names the field, and any other Tag falls back to the
                // column's SortMemberPath.
                if (fromWhere == null || fromWhere.Length <= 0) { fromWhere = _startCell.Column.SortMemberPath; }
                RequestAction(fromWhere, "BoxSelectionFill");

                SelectionUnit = DataGridSelectionUnit.FullRow;

                _startCell = null;
            }
            else
            {
                SelectionUnit = DataGridSelectionUnit.FullRow;
            }

            // The adorner is hidden on every mouse up, whether or not a selection was pending.
            if (_adorner != null) { _adorner.Visibility = Visibility.Collapsed; }
        }

        private void TheGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (_adorner == null) { return; }

            if (_adorner.Visibility == Visibility.Visible && SelectionUnit == DataGridSelectionUnit.Cell)
            {
                // The handler unsubscribes while it edits SelectedCells, so Clear and Add do not
                // re-enter it, and it resubscribes afterwards.
                SelectedCellsChanged -= TheGrid_SelectedCellsChanged;

                bool sendChange = false;

                List<DataGridCellInfo> temp = new List<DataGridCellInfo>();
                // Only cells in the start cell's column are kept. For example, dragging from a
                // cell in column A across columns A and B drops the B cells and sets sendChange.
                foreach (DataGridCellInfo info in SelectedCells)
                {
                    if (info.Column == _startCell.Column)
                    {
                        temp.Add(info);
                    }
                    else
                    {
                        sendChange = true;
                    }
                }

                // The selection is rebuilt only when at least one cell has to be removed.
                if (sendChange)
                {
                    SelectedCells.Clear();
                    foreach (DataGridCellInfo info in temp)
                    {
                        SelectedCells.Add(info);
                    }
                }

                SelectedCellsChanged += TheGrid_SelectedCellsChanged;

                DrawSelectionBox(SelectedCells);
            }
        }

        /// <summary>
        /// The box is the union of the first and last selected cells that have realized content, in
        /// the order the list holds them, measured in the grid's coordinates.
        /// </summary>
        private void DrawSelectionBox(IList<DataGridCellInfo> cells)
        {
            if (cells == null || cells.Count <= 0) { return; }

            ItemsPresenter itemsPresenter = ItemsPresenter;
            if (itemsPresenter == null) { return; }

            DataGridCell topLeft = null;
            DataGridCell botRight = null;

            foreach (DataGridCellInfo gridCell in cells)
            {
                // GetCellContent yields null for cells whose rows are not realized, and those
                // cells are skipped.
                FrameworkElement cellContent = gridCell.Column.GetCellContent(gridCell.Item);
                if (cellContent != null)
                {
                    botRight = cellContent.Parent as DataGridCell;
                    if (topLeft == null) topLeft = botRight;
                }
            }

            // Nothing is drawn if no selected cell has realized content.
            if (topLeft == null) { return; }

            Rect selectionBox1 = new Rect(
                    topLeft.TranslatePoint(new Point(0, 0), this),
                    topLeft.TranslatePoint(new Point(topLeft.ActualWidth, topLeft.ActualHeight), this));
            Rect selectionBox2 = new Rect(
                    botRight.TranslatePoint(new Point(0, 0), this),
                    botRight.TranslatePoint(new Point(botRight.ActualWidth, botRight.ActualHeight), this));

            selectionBox1.Union(selectionBox2);

            Rect gridCells = new Rect(
                    itemsPresenter.TranslatePoint(new Point(0, 0), this),
                    itemsPresenter.TranslatePoint(new Point(itemsPresenter.ActualWidth, itemsPresenter.ActualHeight), this));

            // The box is clipped so that it does not rise above the items area onto the headers.
            // For example, a top of 10 with an area top of 30 and a bottom of 90 gives Y 30 and
            // height 60, and Math.Max keeps the height from going negative.
            if (selectionBox1.Top < gridCells.Top)
            {
                double bottom = selectionBox1.Bottom;
                selectionBox1.Y = gridCells.Top;
                selectionBox1.Height = Math.Max(0, bottom - gridCells.Top);
            }

            _adorner.Width = selectionBox1.Width;
            _adorner.Height = selectionBox1.Height;
            _adorner.SetOffsets(selectionBox1.X, selectionBox1.Y);
        }

        private void DataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            // Focus returns to the start cell while a box selection is pending.
            if (_startCell != null)
            {
                _startCell.Focus();
            }
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are one-based, so the row at index 0 shows "1".
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }
    }
}
