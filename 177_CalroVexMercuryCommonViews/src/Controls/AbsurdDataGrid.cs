/*
 * A DataGrid that keeps its second column's minimum width equal to the space its parent
 * UserControl leaves beside the first column. UpdateLastColumn recalculates that width whenever
 * the grid is resized, its items source is replaced or raises CollectionChanged, a new item is
 * being added, or IsEditing is set through this type. OnItemsSourceChanged moves the collection
 * handler from the old source to the new one. The finalizer detaches the handlers only when it
 * runs on the grid's dispatcher thread.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalroVex.MercuryCommonViews.Controls
{
    public class AbsurdDataGrid : DataGrid
    {
        #region Fields
        protected readonly DataGridLength _zero = new DataGridLength(0.0);
        protected readonly DataGridLength _auto = new DataGridLength(1.0, DataGridLengthUnitType.Auto);
        protected readonly DataGridLength _star = new DataGridLength(1.0, DataGridLengthUnitType.Star);
        #endregion  

        #region Destructor
        /// <summary>
        /// Removes the collection and size handlers when the grid is finalized on its own dispatcher thread.
        /// </summary>
        ~AbsurdDataGrid()
        {
            // CheckAccess is false when the finalizer runs on any thread other than the grid's
            // dispatcher thread, and then nothing is detached.
            if (!CheckAccess()) { return; }

            INotifyCollectionChanged notifyCollectionChanged = this.ItemsSource as INotifyCollectionChanged;
            if (notifyCollectionChanged != null)
            {
                notifyCollectionChanged.CollectionChanged -=
                    new NotifyCollectionChangedEventHandler(Collection_CollectionChanged);
            }

            SizeChanged -= new SizeChangedEventHandler(CustomDataGrid_SizeChanged);
        }
        #endregion Destructor

        #region Properties

        /// <summary>
        /// This hides the inherited property, so the column update runs only when the setter is
        /// reached through an AbsurdDataGrid reference.
        /// </summary>
        public new bool IsEditing
        {
            get => base.IsEditing;
            set
            {
                base.IsEditing = value;
                UpdateLastColumn();
            }
        }
        #endregion Properties

        protected override void OnAddingNewItem(AddingNewItemEventArgs e)
        {
            base.OnAddingNewItem(e);

            UpdateLastColumn();
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            SizeChanged += new SizeChangedEventHandler(CustomDataGrid_SizeChanged);
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            // The handler is removed from the previous collection before it is added to the new
            // one, so only the current source triggers updates.
            if(oldValue is INotifyCollectionChanged ovc)
            {
                ovc.CollectionChanged -= new NotifyCollectionChangedEventHandler(Collection_CollectionChanged);
            }

            if (newValue is INotifyCollectionChanged nvc)
            {
                nvc.CollectionChanged += new NotifyCollectionChangedEventHandler(Collection_CollectionChanged);
            }

            UpdateLastColumn();
        }

        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateLastColumn();
        }

        private void CustomDataGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateLastColumn();
        }

        /// <summary>
        /// The width is the parent's ActualWidth minus 2, minus the system scrollbar width when the
        /// vertical scrollbar shows. It expects Parent to be a UserControl and the grid to have at
        /// least two columns. For example, with a parent 802 wide, a 17-wide scrollbar and a first
        /// column 200 wide, 783 is available and column 1 gets MinWidth 583.
        /// </summary>
        public void UpdateLastColumn()
        {
            var scrollViewer = FindVisualChild<ScrollViewer>(this);
            double actualWidth = (Parent as System.Windows.Controls.UserControl).ActualWidth - 2;

            if (scrollViewer != null && scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                actualWidth -= SystemParameters.VerticalScrollBarWidth;

            // If the space is narrower than the first column, column 1 keeps its current MinWidth.
            if (actualWidth < Columns[0].ActualWidth) { return; }

            double maxWidth = actualWidth - Columns[0].ActualWidth;

            // MinWidth is written only when the value differs, so repeated calls with the same
            // size set nothing.
            if (maxWidth != Columns[1].MinWidth)
            {
                Columns[1].MinWidth = maxWidth;
            }
        }

        /// <summary>
        /// A depth-first search that tests each child before descending into it, and returns the
        /// first descendant of the requested type or null.
        /// </summary>
        protected childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                {
                    return (childItem)child;
                }

                childItem childOfChild = FindVisualChild<childItem>(child);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }

            return null;
        }
    }
}
