// Stand-in for the Infragistics WinForms data source (Infragistics.Win.UltraWinDataSource): a
// list of rows with a band of columns whose cell values are asked for on demand
// (OnCellDataRequested, cached unless the handler says not to) and handed back when edited
// (OnCellDataUpdated). It is a bindable list, so a grid shows it like any other data source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataSource : Component, IBindingList, ITypedList
    {
        private ListChangedEventHandler _listChanged;

        public UltraDataSource()
        {
            Band = new UltraDataBand(this);
            Rows = new UltraDataRowsCollection(this);
        }

        public UltraDataBand Band { get; private set; }
        public UltraDataRowsCollection Rows { get; private set; }

        /// <summary>Asks for a cell's value; a subclass sets e.Data (and e.CacheData = false to be asked each time).</summary>
        protected virtual void OnCellDataRequested(CellDataRequestedEventArgs e)
        {
        }

        /// <summary>Hands over a value the user entered in a cell.</summary>
        protected virtual void OnCellDataUpdated(CellDataUpdatedEventArgs e)
        {
        }

        /// <summary>
        /// In this stub a cell value can come only from an override of OnCellDataRequested, whose
        /// base body is empty. A value is cached per row unless the override clears CacheData. The
        /// Infragistics class also raises a public CellDataRequested event, which this stub does
        /// not have.
        /// </summary>
        internal object GetCellValue(UltraDataRow row, UltraDataColumn column)
        {
            object value;
            if (row.TryGetCached(column, out value)) return value;
            var e = new CellDataRequestedEventArgs(row, column);
            OnCellDataRequested(e);
            if (e.CacheData) row.SetCached(column, e.Data);
            return e.Data;
        }

        /// <summary>
        /// The base OnCellDataUpdated is empty here and the stub offers no CellDataUpdated event.
        /// The Infragistics class raises a public CellDataUpdated event for each edited cell.
        /// </summary>
        internal void SetCellValue(UltraDataRow row, UltraDataColumn column, object value)
        {
            row.ResetCachedValue(column);
            OnCellDataUpdated(new CellDataUpdatedEventArgs(row, column, value));
            RaiseListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, row.Index));
        }

        internal void RaiseListChanged(ListChangedEventArgs e)
        {
            _listChanged?.Invoke(this, e);
        }

        #region IBindingList / ITypedList

        event ListChangedEventHandler IBindingList.ListChanged
        {
            add { _listChanged += value; }
            remove { _listChanged -= value; }
        }

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            var properties = new List<PropertyDescriptor>();
            foreach (UltraDataColumn column in Band.Columns)
            {
                properties.Add(new ColumnPropertyDescriptor(this, column));
            }
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return Band.Key ?? string.Empty;
        }

        int ICollection.Count
        {
            get { return Rows.Count; }
        }

        object IList.this[int index]
        {
            get { return Rows[index]; }
            set { throw new NotSupportedException(); }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        void IList.RemoveAt(int index)
        {
            Rows.RemoveAt(index);
        }

        void IList.Remove(object value)
        {
            var row = value as UltraDataRow;
            if (row != null && row.Index >= 0) Rows.RemoveAt(row.Index);
        }

        int IList.IndexOf(object value)
        {
            var row = value as UltraDataRow;
            return row != null ? row.Index : -1;
        }

        bool IList.Contains(object value)
        {
            return ((IList)this).IndexOf(value) >= 0;
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        void IList.Clear()
        {
            Rows.Clear();
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Rows.Count; i++)
            {
                array.SetValue(Rows[i], index + i);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            for (int i = 0; i < Rows.Count; i++)
            {
                yield return Rows[i];
            }
        }

        bool IBindingList.AllowNew
        {
            get { return false; }
        }

        bool IBindingList.AllowEdit
        {
            get { return true; }
        }

        bool IBindingList.AllowRemove
        {
            get { return true; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return false; }
        }

        bool IBindingList.IsSorted
        {
            get { return false; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { return null; }
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return ListSortDirection.Ascending; }
        }

        object IBindingList.AddNew()
        {
            throw new NotSupportedException();
        }

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.RemoveSort()
        {
            throw new NotSupportedException();
        }

        /// <summary>A column as a property of the rows.</summary>
        private sealed class ColumnPropertyDescriptor : PropertyDescriptor
        {
            private readonly UltraDataSource _source;
            private readonly UltraDataColumn _column;

            public ColumnPropertyDescriptor(UltraDataSource source, UltraDataColumn column) : base(column.Key, null)
            {
                _source = source;
                _column = column;
            }

            public override Type ComponentType
            {
                get { return typeof(UltraDataRow); }
            }

            public override bool IsReadOnly
            {
                get { return _column.ReadOnly == DefaultableBoolean.True; }
            }

            public override Type PropertyType
            {
                get { return _column.DataType; }
            }

            public override object GetValue(object component)
            {
                return _source.GetCellValue((UltraDataRow)component, _column);
            }

            public override void SetValue(object component, object value)
            {
                _source.SetCellValue((UltraDataRow)component, _column, value);
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }

        #endregion
    }

    public class UltraDataBand
    {
        internal UltraDataBand(UltraDataSource source)
        {
            Columns = new UltraDataColumnsCollection(source);
        }

        public string Key { get; set; }
        public UltraDataColumnsCollection Columns { get; private set; }
    }

    /// <summary>A column of the data source: its key and type.</summary>
    public class UltraDataColumn
    {
        public UltraDataColumn(string key)
        {
            Key = key;
            DataType = typeof(string);
        }

        public string Key { get; set; }
        public Type DataType { get; set; }
        public object DefaultValue { get; set; }
        public DefaultableBoolean AllowDBNull { get; set; }
        public DefaultableBoolean ReadOnly { get; set; }
        public object Tag { get; set; }

        internal UltraDataColumnsCollection Owner { get; set; }

        public int Index
        {
            get { return Owner != null ? Owner.IndexOf(this) : -1; }
        }

        /// <summary>Forgets this column's cached values in every row.</summary>
        public void ResetCachedValues()
        {
            if (Owner == null) return;
            foreach (UltraDataRow row in Owner.Source.Rows)
            {
                row.ResetCachedValue(this);
            }
        }
    }

    public class UltraDataColumnsCollection : IEnumerable<UltraDataColumn>
    {
        private readonly List<UltraDataColumn> _columns = new List<UltraDataColumn>();

        internal UltraDataColumnsCollection(UltraDataSource source)
        {
            Source = source;
        }

        internal UltraDataSource Source { get; private set; }

        public int Count
        {
            get { return _columns.Count; }
        }

        public UltraDataColumn this[int index]
        {
            get { return _columns[index]; }
        }

        public UltraDataColumn this[string key]
        {
            get { return _columns.Find(c => c.Key == key); }
        }

        public int IndexOf(UltraDataColumn column)
        {
            return _columns.IndexOf(column);
        }

        public UltraDataColumn Add(string key)
        {
            return Add(key, typeof(string));
        }

        public UltraDataColumn Add(string key, Type dataType)
        {
            return Insert(_columns.Count, key, dataType);
        }

        public UltraDataColumn Insert(int index, string key, Type dataType)
        {
            var column = new UltraDataColumn(key) { DataType = dataType, Owner = this };
            _columns.Insert(index, column);
            Changed();
            return column;
        }

        public void Clear()
        {
            foreach (UltraDataColumn column in _columns)
            {
                column.Owner = null;
            }
            _columns.Clear();
            Changed();
        }

        private void Changed()
        {
            foreach (UltraDataRow row in Source.Rows)
            {
                row.ResetCachedValues();
            }
            Source.RaiseListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, null));
        }

        public IEnumerator<UltraDataColumn> GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _columns.GetEnumerator();
        }
    }

    /// <summary>A row of the data source, with the cell values it has cached.</summary>
    public class UltraDataRow
    {
        private readonly Dictionary<UltraDataColumn, object> _cache = new Dictionary<UltraDataColumn, object>();

        internal UltraDataRow()
        {
        }

        internal int IndexValue { get; set; }

        public int Index
        {
            get { return IndexValue; }
        }

        public object Tag { get; set; }

        internal bool TryGetCached(UltraDataColumn column, out object value)
        {
            return _cache.TryGetValue(column, out value);
        }

        internal void SetCached(UltraDataColumn column, object value)
        {
            _cache[column] = value;
        }

        public void ResetCachedValue(UltraDataColumn column)
        {
            _cache.Remove(column);
        }

        public void ResetCachedValues()
        {
            _cache.Clear();
        }
    }

    public class UltraDataRowsCollection : IEnumerable<UltraDataRow>
    {
        private readonly List<UltraDataRow> _rows = new List<UltraDataRow>();

        internal UltraDataRowsCollection(UltraDataSource source)
        {
            Source = source;
        }

        internal UltraDataSource Source { get; private set; }

        public int Count
        {
            get { return _rows.Count; }
        }

        public UltraDataRow this[int index]
        {
            get { return _rows[index]; }
        }

        /// <summary>Adds or removes rows at the end until there are <paramref name="count"/>.</summary>
        public void SetCount(int count)
        {
            if (count == _rows.Count) return;
            if (count < _rows.Count)
            {
                _rows.RemoveRange(count, _rows.Count - count);
            }
            else
            {
                while (_rows.Count < count)
                {
                    _rows.Add(new UltraDataRow { IndexValue = _rows.Count });
                }
            }
            Source.RaiseListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>Inserts a new row at <paramref name="index"/>.</summary>
        public UltraDataRow Insert(int index, bool initializeRow)
        {
            var row = new UltraDataRow();
            _rows.Insert(index, row);
            Renumber(index);
            Source.RaiseListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            return row;
        }

        public void RemoveAt(int index)
        {
            _rows.RemoveAt(index);
            Renumber(index);
            Source.RaiseListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        public void Clear()
        {
            if (_rows.Count == 0) return;
            _rows.Clear();
            Source.RaiseListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private void Renumber(int from)
        {
            for (int i = from; i < _rows.Count; i++)
            {
                _rows[i].IndexValue = i;
            }
        }

        public IEnumerator<UltraDataRow> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _rows.GetEnumerator();
        }
    }

    public class CellDataRequestedEventArgs : EventArgs
    {
        internal CellDataRequestedEventArgs(UltraDataRow row, UltraDataColumn column)
        {
            Row = row;
            Column = column;
            CacheData = true;
        }

        public UltraDataRow Row { get; private set; }
        public UltraDataColumn Column { get; private set; }
        public object Data { get; set; }
        public bool CacheData { get; set; }
    }

    public class CellDataUpdatedEventArgs : EventArgs
    {
        internal CellDataUpdatedEventArgs(UltraDataRow row, UltraDataColumn column, object newValue)
        {
            Row = row;
            Column = column;
            NewValue = newValue;
        }

        public UltraDataRow Row { get; private set; }
        public UltraDataColumn Column { get; private set; }
        public object NewValue { get; private set; }
    }
}
