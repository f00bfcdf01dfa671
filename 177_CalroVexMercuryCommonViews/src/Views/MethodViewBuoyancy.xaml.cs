/*
 * Shows the model's segments in a grid, minus any whose name contains "Equilibrate", and lets the
 * user add one by double-clicking it or dragging it out. The filtered list is built when the view
 * loads and set as the grid's item source. A left-button press records a start point that later
 * mouse moves compare against, so a drag only starts once the pointer has moved far enough with
 * the button held.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonViewModels.ViewModel;

#endregion

namespace CalroVex.MercuryCommonViews.Views
{

    /// <summary>
    /// Interaction logic for MethodViewBuoyancy.xaml
    /// </summary>
    internal partial class MethodViewBuoyancy
    {
        public ObservableCollection<ISegment> VisibleSegments { get; private set; }

        public MethodViewBuoyancy()
        {

            this.InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A fresh collection is built on every Loaded event, so segments added to
            // SegmentSource later appear only after the view loads again. The name match is
            // case-sensitive.
            VisibleSegments = new ObservableCollection<ISegment>();

            foreach (var seg in ViewModel.Model.SegmentSource)
            {
                if (!seg.Name.Contains("Equilibrate"))
                {
                    VisibleSegments.Add(seg);
                }
            }

            dg1.ItemsSource = VisibleSegments;
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks on scroll bars, headers and similar chrome are recognised by the
            // clicked element's type name and ignored, so only clicks on rows add a segment.
            var type = e.OriginalSource.GetType().Name;
            if (type == "ScrollBar" || type == "ScrollChrome" || type == "Run" || 
                type == "ScrollViewer" || type == "DataGridHeaderBorder" || type == "Rectangle")
            {
                return;
            }

            if (type == "TextBlock")
            {
                var txtBlock = e.OriginalSource as TextBlock;
                if (txtBlock == null) return;

                // A TextBlock counts only when a ContentPresenter template created it and that
                // presenter does not sit in a column header border.
                var cPresenter = txtBlock.TemplatedParent as ContentPresenter;
                if (cPresenter == null) return;

                type = cPresenter.Parent.GetType().Name;
                if (type == "DataGridHeaderBorder") return;
            }

            ViewModel.AddSegment((Segment)dg1.SelectedItem);
            e.Handled = true;
        }


        private Point _startPoint;

        private void dg1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to the window root, the same reference dg1_MouseMove
            // uses, so the two points can be subtracted.
            _startPoint = e.GetPosition(null);
        }

        private void dg1_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            Vector diff = _startPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // For example, with a horizontal threshold of 4, moving 5 pixels sideways starts a
                // drag, while 3 does not unless the vertical move passes its own threshold.
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Get the dragged DataGridRow
                    DataGrid dataGrid = sender as DataGrid;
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

        private static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = current is Visual || current is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(current)
                    : LogicalTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

    }
}
