// Stand-in for the Infragistics WPF controls the project's XAML uses (xmlns
// http://schemas.infragistics.com/xaml): XamGrid, a DataGrid whose rows, selection and column
// moves are reported the XamGrid way and whose cells are CellControls; XamCalendar, two months of
// calendar with a multi-date selection; plus the date collection, the layout persistence and the
// visual-tree helper the views call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using Infragistics.Collections;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Grids")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Editors")]

namespace Infragistics.Collections
{
    /// <summary>A list of dates that reports its changes.</summary>
    public class DateCollection : ObservableCollection<DateTime>
    {
    }
}

namespace Infragistics.Windows
{
    public static class Utilities
    {
        /// <summary>The nearest element of <paramref name="type"/> at or above <paramref name="element"/> in the visual tree.</summary>
        public static DependencyObject GetAncestorFromType(DependencyObject element, Type type, bool checkLogicalTree)
        {
            for (DependencyObject current = element; current != null;)
            {
                if (type.IsInstanceOfType(current)) return current;
                DependencyObject parent = current is Visual || current is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(current) : null;
                if (parent == null && checkLogicalTree) parent = LogicalTreeHelper.GetParent(current);
                if (parent == null && current is FrameworkContentElement) parent = ((FrameworkContentElement)current).Parent;
                current = parent;
            }
            return null;
        }
    }
}

namespace Infragistics.Persistence
{
    /// <summary>Saves and restores a grid's column layout (order, width, which are frozen).</summary>
    public static class PersistenceManager
    {
        /// <summary>
        /// Anything but a DataGrid is saved here as an empty Layout element, and only the frozen
        /// count and each column's header, display index and width are kept. The library's
        /// PersistenceManager saves the properties of any object it is given.
        /// </summary>
        public static MemoryStream Save(DependencyObject obj)
        {
            var stream = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { CloseOutput = false }))
            {
                writer.WriteStartElement("Layout");
                var grid = obj as DataGrid;
                if (grid != null)
                {
                    writer.WriteAttributeString("FrozenColumnCount", XmlConvert.ToString(grid.FrozenColumnCount));
                    foreach (DataGridColumn column in grid.Columns)
                    {
                        writer.WriteStartElement("Column");
                        writer.WriteAttributeString("Header", Convert.ToString(column.Header));
                        writer.WriteAttributeString("DisplayIndex", XmlConvert.ToString(column.DisplayIndex));
                        writer.WriteAttributeString("Width", XmlConvert.ToString(column.ActualWidth));
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
            stream.Position = 0;
            return stream;
        }

        public static void Load(DependencyObject obj, Stream stream)
        {
            // Anything but a DataGrid is ignored here, where the library would restore the saved
            // properties onto it. Columns are matched by header text, so for two columns with the
            // same header both take the last saved entry.
            var grid = obj as DataGrid;
            if (grid == null) return;
            var document = new XmlDocument();
            document.Load(stream);
            var saved = new Dictionary<string, XmlElement>();
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Column"))
            {
                saved[element.GetAttribute("Header")] = element;
            }
            Action apply = () =>
            {
                foreach (DataGridColumn column in grid.Columns.ToList())
                {
                    XmlElement element;
                    if (!saved.TryGetValue(Convert.ToString(column.Header), out element)) continue;
                    int index = XmlConvert.ToInt32(element.GetAttribute("DisplayIndex"));
                    if (index >= 0 && index < grid.Columns.Count) column.DisplayIndex = index;
                    double width = XmlConvert.ToDouble(element.GetAttribute("Width"));
                    if (width > 0) column.Width = new DataGridLength(width);
                }
                string frozen = document.DocumentElement.GetAttribute("FrozenColumnCount");
                if (frozen.Length > 0) grid.FrozenColumnCount = Math.Min(grid.Columns.Count, XmlConvert.ToInt32(frozen));
            };
            if (grid.Columns.Count > 0) apply();
            else grid.AutoGeneratedColumns += (s, e) => apply();
        }
    }
}

namespace Infragistics.Controls.Grids
{
    public enum FilteringScope
    {
        ChildBand,
        ColumnLayout,
        DataSource
    }

    /// <summary>The grid's row filters. The stand-in has no filter UI, so the list stays empty.</summary>
    public class RowFiltersCollection : Collection<object>
    {
    }

    public class FilteringSettings
    {
        public FilteringScope FilteringScope { get; set; }
        public RowFiltersCollection RowFiltersCollection { get; } = new RowFiltersCollection();
    }

    /// <summary>A row of the grid: the item it shows and whether it is selected.</summary>
    public class Row
    {
        private readonly XamGrid _grid;

        internal Row(XamGrid grid, object data, int index)
        {
            _grid = grid;
            Data = data;
            Index = index;
        }

        public object Data { get; private set; }
        public int Index { get; private set; }

        public bool IsSelected
        {
            get { return _grid.SelectedItems.Contains(Data); }
            set
            {
                if (value == IsSelected) return;
                if (value) _grid.SelectedItems.Add(Data);
                else _grid.SelectedItems.Remove(Data);
            }
        }
    }

    /// <summary>The grid's rows, in the order shown, reporting when they change.</summary>
    public class RowCollection : IEnumerable<Row>, INotifyCollectionChanged
    {
        private readonly XamGrid _grid;

        internal RowCollection(XamGrid grid)
        {
            _grid = grid;
            ((INotifyCollectionChanged)grid.Items).CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public int Count
        {
            get { return _grid.Items.Count; }
        }

        public Row this[int index]
        {
            get { return new Row(_grid, _grid.Items[index], index); }
        }

        public IEnumerator<Row> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SelectedRowsCollection : ReadOnlyCollection<Row>
    {
        internal SelectedRowsCollection(IList<Row> rows) : base(rows)
        {
        }
    }

    public class SelectionCollectionChangedEventArgs<T> : EventArgs
    {
        public SelectionCollectionChangedEventArgs(T newSelectedItems)
        {
            NewSelectedItems = newSelectedItems;
        }

        public T NewSelectedItems { get; private set; }
    }

    public class ColumnFixedStateEventArgs : EventArgs
    {
    }

    public class ColumnDroppedEventArgs : EventArgs
    {
        public ColumnDroppedEventArgs(DataGridColumn column)
        {
            Column = column;
        }

        public DataGridColumn Column { get; private set; }
    }

    public class FilteredEventArgs : EventArgs
    {
    }

    /// <summary>A cell: the row it is in.</summary>
    public class Cell
    {
        internal Cell(Row row)
        {
            Row = row;
        }

        public Row Row { get; private set; }
    }

    /// <summary>The element that shows a cell's value in the grid.</summary>
    public class CellControl : ContentControl
    {
        /// <summary>The cell shown, found from the grid row this element sits in.</summary>
        public Cell Cell
        {
            get
            {
                var gridRow = Infragistics.Windows.Utilities.GetAncestorFromType(this, typeof(DataGridRow), false) as DataGridRow;
                var grid = Infragistics.Windows.Utilities.GetAncestorFromType(this, typeof(XamGrid), false) as XamGrid;
                if (gridRow == null || grid == null) return null;
                return new Cell(new Row(grid, gridRow.Item, gridRow.GetIndex()));
            }
        }
    }

    /// <summary>A data grid that shows its items' properties as columns of CellControls.</summary>
    public class XamGrid : DataGrid
    {
        public XamGrid()
        {
            Rows = new RowCollection(this);
            AutoGenerateColumns = true;
            IsReadOnly = true;
            SelectionMode = DataGridSelectionMode.Extended;
            SelectionUnit = DataGridSelectionUnit.FullRow;
            CanUserReorderColumns = true;
        }

        public RowCollection Rows { get; private set; }

        public FilteringSettings FilteringSettings { get; } = new FilteringSettings();

        /// <summary>The item of the active (current) row.</summary>
        public object ActiveItem
        {
            get { return CurrentItem; }
            set
            {
                CurrentItem = value;
                if (value != null) ScrollIntoView(value);
            }
        }

        public event EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>> SelectedRowsCollectionChanged;
        public event EventHandler<ColumnFixedStateEventArgs> ColumnFixedStateChanged;
        public event EventHandler<ColumnDroppedEventArgs> ColumnDropped;
        /// <summary>
        /// Filtered and ColumnFixedStateChanged are declared but never raised in this stub, whereas
        /// the library's XamGrid raises them when its rows are filtered or a column is fixed or
        /// unfixed.
        /// </summary>
        public event EventHandler<FilteredEventArgs> Filtered;

        protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            base.OnAutoGeneratingColumn(e);
            if (e.Cancel) return;
            var cell = new FrameworkElementFactory(typeof(CellControl));
            cell.SetBinding(ContentControl.ContentProperty, new Binding(e.PropertyName) { Mode = BindingMode.OneWay });
            e.Column = new DataGridTemplateColumn
            {
                Header = e.Column.Header,
                SortMemberPath = e.PropertyName,
                CellTemplate = new DataTemplate { VisualTree = cell }
            };
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var added = e.AddedItems.Cast<object>().Select(item => new Row(this, item, Items.IndexOf(item))).ToList();
            SelectedRowsCollectionChanged?.Invoke(this, new SelectionCollectionChangedEventArgs<SelectedRowsCollection>(new SelectedRowsCollection(added)));
        }

        protected override void OnColumnReordered(DataGridColumnEventArgs e)
        {
            base.OnColumnReordered(e);
            ColumnDropped?.Invoke(this, new ColumnDroppedEventArgs(e.Column));
        }
    }
}

namespace Infragistics.Controls.Editors
{
    public class SelectedDatesChangedEventArgs : EventArgs
    {
    }

    /// <summary>Two months of calendar side by side (from ReferenceDate on) where several dates can be selected.</summary>
    public class XamCalendar : ContentControl
    {
        private readonly Calendar _first = new Calendar { SelectionMode = CalendarSelectionMode.MultipleRange };
        private readonly Calendar _second = new Calendar { SelectionMode = CalendarSelectionMode.MultipleRange };

        public XamCalendar()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(_first);
            panel.Children.Add(_second);
            Content = panel;
            ReferenceDate = DateTime.Today;
            _first.DisplayDateChanged += (s, e) => ShowFollowingMonth();
            _first.SelectedDatesChanged += OnCalendarSelectedDatesChanged;
            _second.SelectedDatesChanged += OnCalendarSelectedDatesChanged;
        }

        public DateCollection SelectedDates { get; } = new DateCollection();

        /// <summary>The month shown first.</summary>
        public DateTime ReferenceDate
        {
            get { return _first.DisplayDate; }
            set
            {
                _first.DisplayDate = value;
                ShowFollowingMonth();
            }
        }

        public event EventHandler<SelectedDatesChangedEventArgs> SelectedDatesChanged;

        private void ShowFollowingMonth()
        {
            DateTime first = _first.DisplayDate;
            _second.DisplayDate = new DateTime(first.Year, first.Month, 1).AddMonths(1);
        }

        private void OnCalendarSelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedDates.Clear();
            foreach (DateTime date in _first.SelectedDates.Concat(_second.SelectedDates).Distinct().OrderBy(d => d))
            {
                SelectedDates.Add(date);
            }
            SelectedDatesChanged?.Invoke(this, new SelectedDatesChangedEventArgs());
        }
    }
}
