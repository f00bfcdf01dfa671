// Stand-in for the Infragistics WinForms value lists (Infragistics.Win.ValueList): the pairs of
// stored value and shown text a grid column or combo column offers for its cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum ValueListDisplayStyle
    {
        Default,
        DisplayText,
        DataValue
    }

    /// <summary>What a cell sees of its value list.</summary>
    public interface IValueList
    {
        int ItemCount { get; }
        int SelectedItemIndex { get; set; }
        object GetValue(string text, ref int index);
        object GetValue(int index);
        void DropDown(Rectangle bounds, int index, string text);
    }

    public class ValueListItem
    {
        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText;
        }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }

        public override string ToString()
        {
            return DisplayText ?? Convert.ToString(DataValue);
        }
    }

    public class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        private readonly List<ValueListItem> _items = new List<ValueListItem>();

        public int Count
        {
            get { return _items.Count; }
        }

        public ValueListItem this[int index]
        {
            get { return _items[index]; }
        }

        public ValueListItem Add(object dataValue)
        {
            return Add(dataValue, Convert.ToString(dataValue));
        }

        public ValueListItem Add(object dataValue, string displayText)
        {
            var item = new ValueListItem(dataValue, displayText);
            _items.Add(item);
            return item;
        }

        public void Clear()
        {
            _items.Clear();
        }

        public int IndexOf(ValueListItem item)
        {
            return _items.IndexOf(item);
        }

        public IEnumerator<ValueListItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class ValueList : IValueList
    {
        private int _selectedIndex = -1;

        public ValueList()
        {
        }

        public ValueList(int id)
        {
        }

        internal ValueList(string key)
        {
            Key = key;
        }

        public string Key { get; set; }
        internal Control Owner { get; set; }
        public ValueListDisplayStyle DisplayStyle { get; set; }

        /// <summary>How many items the drop-down shows at once (0: as many as fit).</summary>
        public int MaxDropDownItems { get; set; }
        public ValueListItemsCollection ValueListItems { get; } = new ValueListItemsCollection();

        public int ItemCount
        {
            get { return ValueListItems.Count; }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value >= 0 && value < ItemCount ? value : -1; }
        }

        public int SelectedItemIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        public ValueListItem SelectedItem
        {
            get { return _selectedIndex >= 0 && _selectedIndex < ItemCount ? ValueListItems[_selectedIndex] : null; }
            set { _selectedIndex = value == null ? -1 : ValueListItems.IndexOf(value); }
        }

        /// <summary>The data value of the item shown as <paramref name="text"/>, with its index (-1 and null when none).</summary>
        public object GetValue(string text, ref int index)
        {
            for (int i = 0; i < ItemCount; i++)
            {
                ValueListItem item = ValueListItems[i];
                if (string.Equals(item.ToString(), text, StringComparison.CurrentCulture))
                {
                    index = i;
                    return item.DataValue;
                }
            }
            index = -1;
            return null;
        }

        /// <summary>The data value of the item at <paramref name="index"/>, or null.</summary>
        public object GetValue(int index)
        {
            return index >= 0 && index < ItemCount ? ValueListItems[index].DataValue : null;
        }

        /// <summary>The text shown for <paramref name="dataValue"/>, or null when no item holds it.</summary>
        internal string GetText(object dataValue)
        {
            foreach (ValueListItem item in ValueListItems)
            {
                if (Equals(item.DataValue, dataValue) || Equals(Convert.ToString(item.DataValue), Convert.ToString(dataValue)))
                {
                    return DisplayStyle == ValueListDisplayStyle.DataValue ? Convert.ToString(item.DataValue) : item.ToString();
                }
            }
            return null;
        }

        /// <summary>Shows the items in a drop-down under <paramref name="bounds"/> and selects the one picked.</summary>
        public void DropDown(Rectangle bounds, int index, string text)
        {
            // MaxDropDownItems is not read in this stub: the menu lists every item, while
            // Infragistics limits the drop-down to that many rows and scrolls the rest.
            var menu = new ContextMenuStrip();
            for (int i = 0; i < ItemCount; i++)
            {
                int itemIndex = i;
                var menuItem = new ToolStripMenuItem(ValueListItems[i].ToString()) { Checked = i == index };
                menuItem.Click += (s, e) => SelectedIndex = itemIndex;
                menu.Items.Add(menuItem);
            }
            menu.Closed += (s, e) => menu.BeginInvoke(new Action(menu.Dispose));
            menu.MinimumSize = new Size(bounds.Width, 0);
            var at = new Point(bounds.Left, bounds.Bottom);
            menu.Show(Owner != null ? Owner.PointToScreen(at) : at);
        }
    }

    public class ValueListsCollection : IEnumerable<ValueList>
    {
        private readonly List<ValueList> _items = new List<ValueList>();

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>The control whose coordinates the lists' drop-downs take.</summary>
        internal Control Owner { get; set; }

        public ValueList this[string key]
        {
            get { return _items.Find(v => v.Key == key); }
        }

        public int IndexOf(string key)
        {
            return _items.FindIndex(v => v.Key == key);
        }

        public ValueList Add(string key)
        {
            var list = new ValueList(key) { Owner = Owner };
            _items.Add(list);
            return list;
        }

        public void Clear()
        {
            _items.Clear();
        }

        public IEnumerator<ValueList> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
