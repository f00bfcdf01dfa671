/*
 * Uses the method's segment grid dg1 as a source of segments. Double-clicking a row adds the
 * selected segment through the view model. Dragging a row starts a Copy drag carrying the segment
 * under "segmentFormat", which CustomView's Copy branch inserts into the edited collection.
 * _startPoint links the button-down handler to the MouseMove drag test.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonTestService.Model;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for MethodView.xaml
    /// </summary>
    internal partial class MethodView : View<IMethodViewModel>
    {
        /// <summary>
        /// Mouse position at left button down; MouseMove measures drag distance from it.
        /// </summary>
        Point _startPoint;

        public MethodView()
        {
            InitializeComponent();
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string tn = e.OriginalSource.GetType().Name;
            // Double-clicks on scrollbars, header borders, text runs and similar chrome add
            // nothing and stay unhandled.
            if (tn == "ScrollBar" || tn == "ScrollChrome" || tn == "Run" || tn == "ScrollViewer" || tn == "DataGridHeaderBorder" || tn == "Rectangle") return;
            // A TextBlock may sit inside a column header; its templated ContentPresenter's parent
            // tells header text from cell text.
            if (tn == "TextBlock")
            {
                TextBlock t = e.OriginalSource as TextBlock;
                if (t == null) return;
                ContentPresenter c = t.TemplatedParent as ContentPresenter;
                if (c == null) return;
                tn = c.Parent.GetType().Name;
                if (tn == "DataGridHeaderBorder") return;
            }
            // Adds the selected item, not necessarily the clicked one; with nothing selected a
            // null is passed on.
            ViewModel.AddSegment((Segment)this.dg1.SelectedItem);
            e.Handled = true;
        }

        private void dg1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(null);
        }


        private void dg1_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            Vector diff = _startPoint - mousePos;

            // Unlike CustomView, no editing mode is required to start a drag here.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    DataGrid parentDataGrid = sender as DataGrid;
                    DataGridRow row = FindAncestor<DataGridRow>((DependencyObject)e.OriginalSource);
                    if (row == null) return;
                    Segment item = (Segment)parentDataGrid.ItemContainerGenerator.ItemFromContainer(row);
                    DataObject dragData = new DataObject("segmentFormat", item);
                    // Copy is the only allowed effect, so the receiving grid inserts the segment
                    // instead of reordering it.
                    DragDrop.DoDragDrop(row, dragData, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree (logical tree for non-visual content such as text runs) from the hit element, starting with the element itself. Returns
        /// null when no ancestor has type T.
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
            } while (current != null);
            return null;
        }
    }
}
