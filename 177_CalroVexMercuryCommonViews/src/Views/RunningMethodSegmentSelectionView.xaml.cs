/*
 * Lets the user pick segments from a grid while a method runs, either by double-click or by
 * dragging a row out as a copy. Double-clicks on scroll bars, headers and similar chrome are
 * skipped by the clicked element's type name. A drag starts only after the pointer moves past the
 * system drag distance from where the left button went down. Whenever the view becomes visible, it
 * asks the view model to pull its collection from the test service again.
 */
#region Using Directives

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonViewModels.ViewModel;

#endregion

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for RunningMethodSegmentSelectionView.xaml
    /// </summary>
    internal partial class RunningMethodSegmentSelectionView
    {
        #region Constructor

        public RunningMethodSegmentSelectionView()
        {
            this.InitializeComponent();
        }

        #endregion
        
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var type = e.OriginalSource.GetType().Name;
            if (type == "ScrollBar" || type == "ScrollChrome" || type == "Run" ||
                type == "ScrollViewer" || type == "DataGridHeaderBorder" || type == "Rectangle")
            {
                return;
            }

            // A TextBlock click is accepted only when a ContentPresenter template made the
            // TextBlock and that presenter's parent is not a column header border; any other
            // TextBlock ends the handler.
            if (type == "TextBlock")
            {
                var txtBlock = e.OriginalSource as TextBlock;
                if (txtBlock == null) return;

                var cPresenter = txtBlock.TemplatedParent as ContentPresenter;
                if (cPresenter == null) return;

                type = cPresenter.Parent.GetType().Name;
                if (type == "DataGridHeaderBorder") return;
            }

            // Marking the event handled stops it from travelling further once the selected row has
            // been added.
            ViewModel.AddSegment((Segment)dg1.SelectedItem);
            e.Handled = true;
        }

        private Point _startPoint;

        private void dg1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Positions here and in dg1_MouseMove are both relative to the window root, so their
            // difference is the pointer's movement since the press.
            _startPoint = e.GetPosition(null);
        }

        private void dg1_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            Vector diff = _startPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Get the dragged DataGridRow
                    DataGrid dataGrid = sender as DataGrid;
                    // The nearest row is found starting from the element under the pointer; moves
                    // over parts outside any row, such as a header, return without dragging.
                    DataGridRow row = FindAncestor<DataGridRow>((DependencyObject)e.OriginalSource);
                    if (row is null)
                        return;
                    // Find the data behind the DataGridRow
                    Segment evt = (Segment)dataGrid.ItemContainerGenerator.
                        ItemFromContainer(row);

                    // Initialize the drag & drop operation
                    DataObject dragData = new DataObject("segmentFormat", evt);
                    DragDrop.DoDragDrop(row, dragData, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// This returns the nearest visual ancestor of type T, including the start element itself,
        /// or null if none is found. Non-visual elements are walked through their logical parent.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
                    ? VisualTreeHelper.GetParent(current)
                    : LogicalTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        private void RunningMethodSegmentSelectionView_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to true triggers a refresh; hiding the view does nothing.
            if ((bool) e.NewValue)
            {
                //it just became visible, refresh the data-needs to be done here because we cannot receive events from disabled TestService
                ViewModel.UpdateCollectionToTestService();
            }
        }
    }
}
