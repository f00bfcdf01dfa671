using System;
using System.Collections.Generic;
using System.Linq;
#if MF_FRAMEWORK
#else
using System.Collections.Specialized;
#endif
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.XmlRpc
{
    public static class XmlRpcCallbackEvents
    {
        public static string Log { get { return "Log"; } }
        public static string ServerTime { get { return "serverTime"; } }

        public static List<string> subscribedEventNameList = new List<string>();
        public static bool subscribeCallbackEvent(string eventName)
        {
            if (subscribedEventNameList != null)
            {
                subscribedEventNameList.Add(eventName);
            }
            return true;
        }
        public static bool unsubscribeCallbackEvent(string eventName)
        {
            if (subscribedEventNameList != null)
            {
                subscribedEventNameList.Remove(eventName);
            }
            return true;
        }
    }
}

namespace CalroVex.XmlRpc.BaseInterface
{
    // Name Collection
    public class TANameObjectCollection<T> : NameObjectCollectionBase
    {
        public TANameObjectCollection() { }
        public TANameObjectCollection(System.Collections.IDictionary d, bool bReadOnly)
        {
            foreach (System.Collections.DictionaryEntry e in d)
            {
                BaseAdd((string)e.Key, e.Value);
            }

            IsReadOnly = bReadOnly;
        }
        public void Add(string key, object value)
        {
            BaseAdd(key, value);
        }

        public void Remove(string key)
        {
            BaseRemove(key);
        }

        public void Remove(int index)
        {
            BaseRemoveAt(index);
        }

        public void Clear()
        {
            BaseClear();
        }

        public T this[string key]
        {
            get
            {
                return (T)BaseGet(key);
            }
            set
            {
                BaseSet(key, value);
            }
        }

        public string[] AllKeys
        {
            get { return BaseGetAllKeys(); }
        }

        public TAList<T> AllValues
        {
            get
            {
                TAList<T> l = new TAList<T>();
                object[] asArray = BaseGetAllValues();
                foreach (T newOb in asArray) { l.Add(newOb); };
                return l;
            }
        }


        public string[] AllStringValues
        {
            get
            {
                return (string[])BaseGetAllValues(typeof(string));
            }
        }
        public bool HasKeys
        {
            get { return BaseHasKeys(); }
        }

        public bool ContainsKey(string key)
        {
            return AllKeys.Any(jj => jj == key);
        }
    }

    // Base List
    [Serializable]
    public class TAListBase<T>
    {

        // ***********************
        // Public event handler
        // ***********************
        public event ListSetSelectChangedEventHandler SelectionChanged;
        public delegate void ListSetSelectChangedEventHandler(object sender, TAListSelectChangedEventArgs e);

        // ***********************
        // Must be syncronized !!!
        // ***********************
        string errorPrompt = "";
        string orgTooltip = "";
        string description0 = "";
        string setType0 = "";
        int[] selections0;
        T[] items0;
        string units0;
        object tag;
        bool readOnly;
        bool modified;
        bool m_Visible;

        // ***********************
        // Public Methods
        // ***********************
        [System.Xml.Serialization.XmlIgnore]
        public object Tag { get { return tag; } set { tag = value; } }
        public TAListBase() { }
        // Use cloned values
        public TAListBase(int[] selections)
        {
            selections0 = (int[])selections.Clone();
        }
        public TAListBase(T[] items, int[] selection)
        {
            selections = selection;
            this.items = (T[])items.Clone();
            for (int i = 0; i < this.items.Length; i++)
                this.items[i] = (T)Helpers.CloneObjectBin(this.items[i]);
            foreach (T item in this.items)
            {
                System.Reflection.PropertyInfo pi = item.GetType().GetProperty("Id");
                if (pi != null)
                    pi.SetValue(item, System.Guid.NewGuid().ToString(), null);
            }
        }

        public TAListBase(TAListBase<T> source)
        {
            setType0 = typeof(T).Name;
            units = source.units;
            Modified = source.Modified;
            Visible = source.Visible;
            selections = (int[])Helpers.CloneObjectBin(source.selections);
            items = (T[])source.items.Clone();
            for (int i = 0; i < items.Length; i++)
                items[i] = (T)Helpers.CloneObjectBin(items[i]);
            foreach (T item in items)
            {
                System.Reflection.PropertyInfo pi = item.GetType().GetProperty("Id");
                if (pi != null)
                    pi.SetValue(item, System.Guid.NewGuid().ToString(), null);
            }
        }

        public TAListBase(bool instOffline, TAListBase<T> source)
        {
            setType0 = typeof(T).Name;
            units = source.units;
            Modified = source.Modified;
            Visible = source.Visible;
            selections = (int[])Helpers.CloneObjectBin(source.selections);
            items = (T[])source.items.Clone();
            for (int i = 0; i < items.Length; i++)
                items[i] = (T)Helpers.CloneObjectBin(items[i]);
            foreach (T item in items)
            {
                System.Reflection.PropertyInfo pi = item.GetType().GetProperty("Id");
                if (pi != null)
                    pi.SetValue(item, System.Guid.NewGuid().ToString(), null);

                pi = item.GetType().GetProperty("instOffline");
                if (pi != null)
                    pi.SetValue(item, instOffline, null);
            }
        }
        public virtual object GetDataSetValue()
        {
            object val;
            if (selections.Length == 1 && selections[0] >= 0)
                val = items[selections0[0]].ToString().Trim() + units0;
            else
                val = items[0].ToString().Trim() + units0;

            return val;
        }

        public void UpdateDataSetObject(bool validate, string orgTooltipIn)
        {
            OrgTooltip = orgTooltipIn;

            if (!validate)
                ErrorPrompt = "";

            else
            {
                foreach (int x in selections)
                {
                    if (x < 0 || x >= items.Length)
                    {
                        ErrorPrompt = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                            "Index {0} is out of the range [{1}]. ", x, this.items.Length);
                        return;
                    }
                }
                ErrorPrompt = "";
            }
        }

        // ***********************
        // Public Property
        // ***********************
        public string ErrorPrompt { get { return errorPrompt; } set { errorPrompt = value; } }
        public string OrgTooltip { get { return orgTooltip; } set { orgTooltip = value; } }
        public string description { get { return description0; } set { description0 = value; } }
        public string units { get { return units0; } set { units0 = value; } }

        [System.Xml.Serialization.XmlIgnore]
        public string setType { get { return setType0; } set { setType0 = value; } }

        public int[] selections
        {
            get
            {
                return selections0;
            }

            set
            {
                if (selections0 != value)
                {
                    modified = true;

                    TAListSelectChangedEventArgs e = null;
                    if (value != null && value.Length <= 1)
                    {
                        e = new TAListSelectChangedEventArgs(((selections0 != null) && (selections0.Length != 0)) ? selections0[0] : -1, ((value.Length != 0)) ? value[0] : -1);
                    }

                    selections0 = value;

                    if (SelectionChanged != null && e != null)
                    {
                        SelectionChanged(this, e);
                    }
                }
            }
        }
        public T[] items { get { return items0; } set { if (items0 != value) { modified = true; items0 = value; } } }
        [System.Xml.Serialization.XmlIgnore]
        public bool ReadOnly { get => readOnly; set => readOnly = value; }
        [System.Xml.Serialization.XmlIgnore]
        public bool Modified { get => modified; set => modified = value; }
        [System.Xml.Serialization.XmlIgnore]
        public bool Visible { get => m_Visible; set => m_Visible = value; }
    }

    // List
    [Serializable]
    public class TAList<T> : TAListBase<T>, IList<T>, IDisposable
    {
        // ***********************
        // Public Data
        // ***********************
        [System.Xml.Serialization.XmlIgnore]
        public string TooltipText { get { return tooltipText; } set { tooltipText = value; } }

        // ***********************
        // Private Data
        // ***********************
        private string tooltipText;
        private readonly IList<T> list;

        public class TAListChangedEventArgs : EventArgs
        {
            public changTypes Triggered { get; set; }
            public T Item { get; set; }
            public int Index { get; set; }
            public TAListChangedEventArgs(changTypes type, int index, T item)
            {
                Triggered = type;
                Index = index;
                Item = item;
            }
        }

        public event ListChangedEventHandler ContentChanged;
        public delegate void ListChangedEventHandler(object sender, TAListChangedEventArgs e);
        protected virtual void OnContentChanged(TAListChangedEventArgs e)
        {
            if (ContentChanged != null)
                ContentChanged(this, e);

        }
        public TAList()
        {
            list = new List<T>();
        }
        public TAList(List<T> list)
        {
            this.list = new TAList<T>();
            foreach (T newOb in list)
            {
                object cloneOb = Helpers.CloneObjectBin(newOb);
                System.Reflection.PropertyInfo pi = cloneOb.GetType().GetProperty("Id");
                if (pi != null)
                    pi.SetValue(cloneOb, System.Guid.NewGuid().ToString(), null);
                this.list.Add((T)cloneOb);
            }
        }
        public TAList(TAList<T> source)
        {
            list = new TAList<T>();
            for (int i = 0; i < source.list.Count; i++)
            {
                object item = Helpers.CloneObjectBin(source.list[i]);
                System.Reflection.PropertyInfo pi = item.GetType().GetProperty("Id");
                if (pi != null)
                    pi.SetValue(item, System.Guid.NewGuid().ToString(), null);

                list.Add((T)item);
            }
        }

        public TAList(bool instOffline, TAList<T> source)
        {
            list = new TAList<T>();
            for (int i = 0; i < source.list.Count; i++)
            {
                object item = Helpers.CloneObject(source.list[i]);
                System.Reflection.PropertyInfo pi = item.GetType().GetProperty("Id");
                if (pi != null)
                    pi.SetValue(item, System.Guid.NewGuid().ToString(), null);


                pi = item.GetType().GetProperty("instOffline");
                if (pi != null)
                    pi.SetValue(item, instOffline, null);


                list.Add((T)item);
            }
        }



        // ***********************
        // Public Methods
        // ***********************
        public int IndexOf(T item)
        {
            return list.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            list.Insert(index, item);
            OnContentChanged(new TAListChangedEventArgs(changTypes.Insert, index, item));
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
            OnContentChanged(new TAListChangedEventArgs(changTypes.Removed, index, default(T)));
        }

        public T this[int index]
        {
            get
            {
                if (index < list.Count)
                    return list[index];
                else
                    return default(T);
            }
            set
            {
                if (ContentChanged != null)
                    OnContentChanged(new TAListChangedEventArgs(changTypes.Modified, index, default(T)));
                list[index] = value;
            }
        }

        public void Add(T item)
        {
            list.Add(item);
            OnContentChanged(new TAListChangedEventArgs(changTypes.Add, -1, item));
        }

        public void Clear()
        {
            list.Clear();
            OnContentChanged(new TAListChangedEventArgs(changTypes.Cleared, -1, default(T)));
        }

        public bool Contains(T item)
        {
            return list.Contains(item);
        }

        public int Contains(string itemName)
        {
            int index = -1;

            foreach (T i in list)
            {
                if (i.ToString().ToLower() == itemName.ToLower())
                {
                    index = list.IndexOf(i);
                    break;
                }
            }
            return index;
        }
        public void CopyTo(T[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return list.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return list.IsReadOnly;
            }
        }

        public bool Remove(T item)
        {
            bool val = list.Remove(item);
            if (val)
                OnContentChanged(new TAListChangedEventArgs(changTypes.Removed, -1, item));
            return val;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }


        public void Dispose()
        {
            list.Clear();
            if (Tag is System.Windows.Forms.Control)
                (Tag as System.Windows.Forms.Control).Dispose();
            Tag = null;
        }
    }

    public class TAListChangedArgs : EventArgs
    {
        public changTypes Triggered { get; set; }
        public object Item { get; set; }
        public int Index { get; set; }
        public TAListChangedArgs(changTypes type, object item)
        {
            Triggered = type;
            Item = item;
        }

        public TAListChangedArgs(changTypes type, int index)
        {
            Triggered = type;
            Index = index;
        }
    }

    // Array List
    public class TAArrayList : System.Collections.ArrayList
    {
        public TAArrayList() { }
        public TAArrayList(TAArrayList source)
        {
            //copy members
            this.Clear();
            foreach (object item in source)
                this.Add(item);
        }

        public event ListChangedHandler ContentChanged;

        protected virtual void OnContentChanged(TAListChangedArgs e)
        {
            if (ContentChanged != null)
                ContentChanged(this, e);

        }
        public sealed override int Add(object value)
        {
            OnContentChanged(new TAListChangedArgs(changTypes.Add, value));
            return base.Add(value);
        }

        public override void Insert(int index, object value)
        {
            OnContentChanged(new TAListChangedArgs(changTypes.Insert, value));
            base.Insert(index, value);
        }

        public override void Remove(object obj)
        {
            OnContentChanged(new TAListChangedArgs(changTypes.Removed, obj));
            base.Remove(obj);
        }

        public override object this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                OnContentChanged(new TAListChangedArgs(changTypes.Modified, index));
                base[index] = value;
            }
        }

        public sealed override void Clear()
        {
            OnContentChanged(new TAListChangedArgs(changTypes.Cleared, null));
            base.Clear();
        }
    }
    [Serializable]
    public class TAMultiArray<T>
    {
        public List<List<T>> ArrayList;
        public TAMultiArray()
        {
            ArrayList = new List<List<T>>();
        }

        public TAMultiArray(TAMultiArray<T> source)
        {
            ArrayList = source.ArrayList;
        }
    }

    [Serializable]
    public class TATemplateListSet : IDisposable
    {

        const bool noAccessInstrument = true;

        public bool multiSelectEnabled = false;
        public event ListSetSelectChangedEventHandler SelectionChanged;
        public delegate void ListSetSelectChangedEventHandler(object sender, TAListSelectChangedEventArgs e);


        string tooltipText;
        string errorPrompt;
        string orgTooltip;
        int[] selections0;
        string[] items0;
        string setType0;
        object tag;
        bool modified;
        bool m_Visible;

        // ***********************
        // Public Methods
        // ***********************
        [System.Xml.Serialization.XmlIgnore]
        public bool NoAccessInstrument { get { return noAccessInstrument; } }
        [System.Xml.Serialization.XmlIgnore]
        public object Tag { get { return tag; } set { tag = value; } }
        [System.Xml.Serialization.XmlIgnore]
        public bool Modified { get => modified; set => modified = value; }
        [System.Xml.Serialization.XmlIgnore]
        public bool Visible { get => m_Visible; set => m_Visible = value; }
        [System.Xml.Serialization.XmlIgnore]
        public int[] selections
        {
            get
            {
                return selections0;
            }

            set
            {
                if (selections0 != value)
                {
                    modified = true;

                    TAListSelectChangedEventArgs e = null;
                    if (value != null && value.Length <= 1)
                    {
                        e = new TAListSelectChangedEventArgs(((selections0 != null) && (selections0.Length != 0)) ? selections0[0] : -1, ((value.Length != 0)) ? value[0] : -1);
                    }

                    selections0 = value;

                    if (SelectionChanged != null && e != null)
                    {
                        SelectionChanged(this, e);
                    }
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string[] items { get { return items0; } set { if (items0 != value) { modified = true; items0 = value; } } }
        [System.Xml.Serialization.XmlIgnore]
        public string TooltipText { get { return tooltipText; } set { tooltipText = value; } }
        public string SetType0 { get { return setType0; } set { setType0 = value; } }
        public string ErrorPrompt { get { return errorPrompt; } set { errorPrompt = value; } }
        public string OrgTooltip { get { return orgTooltip; } set { orgTooltip = value; } }


        // Use cloned values
        public TATemplateListSet(string[] items, int[] selection)
        {
            selections = selection;
            if (items == null)
                return;
            this.items = (string[])items.Clone();
            foreach (string item in this.items)
            {
                if (item == null)
                    continue;
                System.Reflection.PropertyInfo pi = item.GetType().GetProperty("Id");
                if (pi != null)
                    pi.SetValue(item, System.Guid.NewGuid().ToString(), null);
            }
        }
        public TATemplateListSet(int[] selection)
        {
            selections = selection;
        }
        public TATemplateListSet(bool instOffline, TATemplateListSet source)
        {
            SetType0 = typeof(string).Name;
            Modified = source.Modified;
            Visible = source.Visible;

            selections = (int[])Helpers.CloneObjectBin(source.selections);
            items = (string[])source.items.Clone();
            foreach (string item in items)
            {
                System.Reflection.PropertyInfo pi = item.GetType().GetProperty("Id");
                if (pi != null)
                    pi.SetValue(item, System.Guid.NewGuid().ToString(), null);

                pi = item.GetType().GetProperty("instOffline");
                if (pi != null)
                    pi.SetValue(item, instOffline, null);
            }
        }
        public TATemplateListSet(TATemplateListSet source)
        {
            SetType0 = typeof(string).Name;
            Modified = source.Modified;
            Visible = source.Visible;

            selections = (int[])Helpers.CloneObjectBin(source.selections);
            items = (string[])source.items.Clone();
            foreach (string item in items)
            {
                System.Reflection.PropertyInfo pi = item.GetType().GetProperty("Id");
                if (pi != null)
                    pi.SetValue(item, System.Guid.NewGuid().ToString(), null);
            }
        }
        public TATemplateListSet()
        {
            SetType0 = typeof(string).Name;
            selections = new int[0];
            items = new string[0];
        }

        public int SetSingleSelection(string itemText)
        {
            if (String.IsNullOrEmpty(itemText))
                return 0;

            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].Equals(itemText))
                {
                    this.selections = new int[1];
                    this.selections[0] = i;
                    return i;
                }
            }
            return -1;
        }

        public void UpdateDataSetObject(bool validate, string orginalTooltip)
        {
            orgTooltip = orginalTooltip;

            if (!validate)
                errorPrompt = "";

            else
            {
                foreach (int x in selections)
                {
                    if (x < 0 || x >= items.Length)
                    {
                        errorPrompt = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                            "Index {0} is out of the range [{1}]. ", x, this.items.Length);
                        return;
                    }
                }
                errorPrompt = "";
            }

        }


        public void Dispose()
        {
            if (Tag is System.Windows.Forms.Control)
                (Tag as System.Windows.Forms.Control).Dispose();
            Tag = null;
        }
    }

    // List
    [Serializable]
    public class TAListSet<T> : TAListBase<T>, IDisposable
    {
        // ***********************
        // Public Data
        // ***********************
        [System.Xml.Serialization.XmlIgnore]
        public string TooltipText { get { return tooltipText; } set { tooltipText = value; } }

        // ***********************
        // Private Data
        // ***********************
        private string tooltipText;

        // ***********************
        // Public Data
        // ***********************
        public bool multiSelectEnabled = false;
        public string precision = "";
        public TAListSet(T[] items, int[] selection) : base(items, selection) { }
        public TAListSet(int[] selection) : base(selection) { }
        public TAListSet(bool instOffline, TAListSet<T> source) : base(instOffline, source) { }
        public TAListSet(TAListSet<T> source) : base(source) { }
        public TAListSet()
        {            
            setType = typeof(T).Name;
            selections  = new int[0];
            items  = new T[0];
        }

        public int SetSingleSelection(string itemText)
        {
            if (String.IsNullOrEmpty(itemText))
                return 0;

            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].Equals(itemText))
                {
                    this.selections = new int[1];
                    this.selections[0] = i;
                    return i;
                }
            }
            return -1;
        }

        public bool IsSelected(int i)
        {
            return selections.Any(jj => jj == i);
        }

        public void Dispose()
        {
            if (Tag is System.Windows.Forms.Control)
                (Tag as System.Windows.Forms.Control).Dispose();
            Tag = null;
        }
    }
}
