/*
 * Holds a list of items of type T with the indexes of the selected ones, plus units, tooltip and
 * error text for display. The selections and items setters set Modified when a different array is
 * assigned, and a new selection of at most one index raises SelectionChanged. The copy
 * constructors clone the arrays and shallow-copy each reference item, then use reflection to give
 * it a new Id and, optionally, an instOffline value where such properties exist.
 * UpdateDataSetObject checks that every selection is a valid item index, and GetDataSetValue
 * renders the selected or first item with its units.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;

namespace CalroVex.XmlRpc.BaseInterface
{

    [Serializable]
    public class TAListBase<T>
    {
        #region properties

        private string errorPrompt = "";
        private string orgTooltip = "";
        private object tag;
        /// <summary>
        /// Indexes into items0; -1 and other out-of-range values are reported by
        /// UpdateDataSetObject when it validates.
        /// </summary>
        private int[] selections0;
        private T[] items0;
        private string units0;
        [XmlIgnore]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        private string description0 = "";
        public string description
        {
            get { return description0; }
            set { description0 = value; }
        }

        public string units
        {
            get { return units0; }
            set { units0 = value; }
        }

        private string setType0 = "";
        [XmlIgnore]
        public string setType
        {
            get { return setType0; }
            set { setType0 = value; }
        }

        public string ErrorPrompt
        {
            get { return errorPrompt; }
            set { errorPrompt = value; }
        }

        public string OrgTooltip
        {
            get { return orgTooltip; }
            set { orgTooltip = value; }
        }
        #endregion
        public int[] selections
        {
            get { return selections0; }
            set
            {
                // Compares array references, so assigning a new array with the same indexes still
                // counts as a change.
                if (selections0 != value)
                {
                    Modified = true;
                    TAListSelectChangedEventArgs e = null;
                    // Only a non-null new array with zero or one index produces event args, and -1
                    // stands for no selection: [2] to [5] reports 2 and 5, [] to [4] reports -1
                    // and 4, and an array with several indexes raises nothing.
                    if (value != null && value.Length <= 1)
                    {
                        // Built before selections0 is overwritten, so the old first index can
                        // still be read.
                        e = new TAListSelectChangedEventArgs((selections0 == null ||
                            selections0.Length == 0) ? -1 : selections0[0],
                            value.Length == 0 ? -1 : value[0]);
                    }
                    selections0 = value;
                    if (SelectionChanged != null && e != null)
                    {
                        SelectionChanged(this, e);
                    }
                }
            }
        }
        public T[] items
        {
            get { return items0; }
            set
            {
                // Reference comparison, as for selections; the array's contents are not compared.
                if (items0 != value)
                {
                    Modified = true;
                    items0 = value;
                }
            }
        }

        [XmlIgnore]
        public bool ReadOnly { get; set; }
        [XmlIgnore]
        public bool Modified { get; set; }
        [XmlIgnore]
        public bool Visible { get; set; }
        public delegate void ListSetSelectChangedEventHandler(object sender, TAListSelectChangedEventArgs e);

        public event ListSetSelectChangedEventHandler SelectionChanged;

        public TAListBase()
        {

        }

        public TAListBase(int[] selections)
        {
            // Cloned so later changes to the caller's array do not show here; it is set through
            // the field, so Modified stays false and no event is raised.
            selections0 = (int[])selections.Clone();
        }

        public TAListBase(T[] items, int[] selection)
        {
            // Goes through the property, so Modified becomes true for a non-null selection; the
            // caller's array is kept rather than cloned, and no handler can be attached yet.
            this.selections = selection;
            this.items = (T[])items.Clone();
            // Each copied item gets a fresh Id where its type has one, so copies never share Ids
            // with the source items. The items are copied first, so the caller's items keep theirs.
            for (int i = 0; i < this.items.Length; i++)
            {
                T item = CopyItem(this.items[i]);
                var property = item.GetType().GetProperty("Id");
                if (property != null)
                    property.SetValue(item, Guid.NewGuid().ToString(), null);
                this.items[i] = item;
            }
        }

        public TAListBase(TAListBase<T> source)
        {
            setType0 = typeof(T).Name;
            units = source.units;
            Visible = source.Visible;
            // Selections are copied through Helpers.CloneObjectBin and items as a new array; both
            // setters set Modified, so the source's flag is copied after them.
            selections = (int[])Helpers.CloneObjectBin(source.selections);
            items = (T[])source.items.Clone();
            Modified = source.Modified;
            for (int i = 0; i < items.Length; i++)
            {
                T item = CopyItem(items[i]);
                var property = item.GetType().GetProperty("Id");
                if (property != null)
                    property.SetValue(item, Guid.NewGuid().ToString(), null);
                items[i] = item;
            }
        }
        public TAListBase(bool instOffline, TAListBase<T> source)
        {
            setType0 = typeof(T).Name;
            units = source.units;
            Visible = source.Visible;
            selections = (int[])Helpers.CloneObjectBin(source.selections);
            items = (T[])source.items.Clone();
            Modified = source.Modified;
            for (int i = 0; i < items.Length; i++)
            {
                T item = CopyItem(items[i]);
                var property = item.GetType().GetProperty("Id");
                if (property != null)
                    property.SetValue(item, Guid.NewGuid().ToString(), null);
                // Where the item type has an instOffline property, each copy gets the given flag.
                property = item.GetType().GetProperty("instOffline");
                if (property != null)
                    property.SetValue(item, instOffline, null);
                items[i] = item;
            }
        }

        /// <summary>
        /// Reference items are shallow-copied with MemberwiseClone, called through reflection
        /// because it is protected; any objects they reference stay shared with the original.
        /// </summary>
        private static T CopyItem(T item)
        {
            // Strings and values are never changed in place, so they are kept as they are.
            if (item == null || item is string || item.GetType().IsValueType)
                return item;
            return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(item, null);
        }

        public virtual object GetDataSetValue()
        {
            string s;
            // For example, items "A" and "B" with selections [1] and units "x" give "Bx", since
            // units are appended without a space; several selections or a negative one fall back
            // to the first item.
            if (selections.Length == 1 && selections[0] >= 0)
            {
                s = items[selections0[0]].ToString().Trim() + units0;
            }
            else
            {
                s = items[0].ToString().Trim() + units0;
            }
            return s;
        }

        public void UpdateDataSetObject(bool validate, string orgTooltipIn)
        {
            OrgTooltip = orgTooltipIn;
            if (!validate)
                ErrorPrompt = "";
            else
            {
                // The first index outside [0, items.Length) sets the message with that index and
                // the item count, then stops; for example, 3 items with selections [0, 3] reports
                // 3 and 3, and an empty selection passes.
                foreach (int selection in selections)
                {
                    if (selection < 0 || selection >= items.Length)
                    {
                        ErrorPrompt = string.Format(CultureInfo.CurrentCulture,
                            Properties.Resources.TAListBase_UpdateDataSetObject_Index__0__is_out_of_the_range___1____,
                            selection, items.Length);
                        return;
                    }
                }

                ErrorPrompt = "";
            }
        }
    }
}
