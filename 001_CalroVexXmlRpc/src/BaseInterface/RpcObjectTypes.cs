using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;  // using Linq expression.
using System.Reflection;
using System.Xml.Serialization;
using System.Windows.Forms;
using CalroVex.XmlRpc.Properties;
using System.Runtime.Serialization;


namespace CalroVex.XmlRpc.BaseInterface
{
    ///------------------------------------------------------------------------
    ///<summary>
    ///<remarks>Functional Requirement 2.3.5.17.</remarks>
    ///Represents a strongly typed collection of objects that can be accessed by 
    ///index and by key.
    ///</summary>
    ///------------------------------------------------------------------------
    public class TANameObjectCollection<T> : NameObjectCollectionBase
    {
        /// <summary>
        /// Non-parameter constructor
        /// </summary>
        public TANameObjectCollection() 
        {
        }

        public TANameObjectCollection(IDictionary d, bool bReadOnly)
        {
            foreach (DictionaryEntry data in d)
            {
                // Every key in the source dictionary must be a string, or this cast throws
                // InvalidCastException.
                BaseAdd((string)data.Key, data.Value);
            }

            // Read-only is set only after the entries are added, because BaseAdd throws
            // NotSupportedException on a read-only collection.
            IsReadOnly = bReadOnly;
        }
        /// <summary>
        /// BaseAdd accepts duplicate keys. The string indexer then returns the first entry with
        /// that key.
        /// </summary>
        public void Add(string key,object value) 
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

        ///<summary>
        ///Get one item
        ///</summary>
        ///<param name="key">strong key of item</param>
        ///<returns> A TAObject</returns>
        public T this[string key]
        {
            // A missing key gives null, which fails this cast when T is a value type.
            get { return (T)BaseGet(key); }
            // BaseSet replaces the first entry with this key, or adds a new entry if none exists.
            set { BaseSet(key, value); } 
        }

        ///<summary>
        ///Get all the keys of items
        ///</summary>
        ///<returns> A string array contains keys.</returns>
        public string[] AllKeys { get { return BaseGetAllKeys(); } }  

        ///<summary>
        ///Get all items
        ///</summary>
        ///<returns> A TAObject array contains all its items.</returns>
        public TAList<T> AllValues
        {
            get 
            {
                TAList<T> allValues = new TAList<T>();
                // Values come back in insertion order, and each must be a T or the cast throws.
                object[] allstrs = BaseGetAllValues();
                foreach (object str in allstrs)
                    allValues.Add((T)str);
                return allValues;
            }
        }

        ///<summary>
        ///Get all string values
        ///</summary>
        ///<returns> A string array contains all its items.</returns>
        public string[] AllStringValues { get { return (string[])BaseGetAllValues(typeof(string)); } }

        ///<summary>
        ///Check if have key
        ///</summary>
        ///<returns> True: the collection has keys; false no.</returns>
        public bool HasKeys { get { return BaseHasKeys(); } } 

        ///<summary>
        ///Check if the colletion contains the special key.
        ///</summary>
        ///<param name="key">Strong key</param>
        ///<returns> True: contains the key; false no.</returns>
        public bool ContainsKey(string key)
        {
            //Use Linq expression to assigned a Generator at the end.
            return this.AllKeys.Any((string Guid) => Guid == key);
        }
    }

    ///------------------------------------------------------------------------
    ///<summary>
    ///<remarks> Functional Requirement 2.3.5.17.</remarks>
    ///Used to wrap an collection.
    ///<para>Version		: 1.0</para>
    ///<para>Type		: XML RPC Library</para>
    ///</summary>
    ///------------------------------------------------------------------------
    [Serializable()]
    public class TAList<T> : TAListBase<T>,IList<T>, IDisposable
    {
        /// <summary>
        /// A tool tip text to describe this DetailListsSet.
        /// </summary>
        private string tooltipText;

        /// <summary>
        /// A tool tip text to describe this DetailListsSet.
        /// </summary>
        [XmlIgnore]
        public string TooltipText
        {
            get { return tooltipText; }
            set { tooltipText = value; }
        }

        /// <summary>
        /// Index is -1 for Add, Insert and Remove by item. Item is default(T) for RemoveAt,
        /// Modified and Cleared.
        /// </summary>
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

        /// <summary>
        /// Arg for the Content changed event.
        /// </summary>
        public delegate void ListChangedEventHandler(object sender, TAListChangedEventArgs e);

        /// <summary>
        /// Event is raised when the content of the dateset changed.
        /// </summary>
        public event ListChangedEventHandler ContentChanged;   // Event declaration

        protected virtual void OnContentChanged(TAListChangedEventArgs e)
        {
            if (ContentChanged != null)
                ContentChanged(this, e);
        }

        /// <summary>
        /// Array list to contain the items.
        /// </summary>
        private readonly IList<T> list;

        /// <summary>
        /// Non-parameter constructor
        /// </summary>
        public TAList()
        {
            list = new List<T>();
        }

        public TAList(List<T> list)
        {
            this.list = new TAList<T>();

            foreach (T temp in list)
            {
                object obj = Helpers.CloneObjectBin(temp);
                PropertyInfo pinfo1 = obj.GetType().GetProperty("Id");
                if (pinfo1 != null)
                    pinfo1.SetValue(obj, Guid.NewGuid().ToString(), null);
                this.list.Add((T)obj);
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public TAList(TAList<T> source)
        {
            // The backing store is another TAList, so its own ContentChanged fires on these adds,
            // not this object's. Each item is cloned, and any Id property is given a fresh GUID
            // string so copies never share an Id with the source.
            list = new TAList<T>();
            for (int i = 0; i < source.list.Count; i++)
            {
                object obj = Helpers.CloneObjectBin(source.list[i]);
                PropertyInfo pinfo1 = obj.GetType().GetProperty("Id");
                if (pinfo1 != null)
                    pinfo1.SetValue(obj, Guid.NewGuid().ToString(), null);
                this.list.Add((T)obj);
            }
        }

        /// <summary>
        /// Instrument has a parameter that is a list of the offline methods.
        /// </summary>
        /// <param name="instOffline"> does not use it</param>
        /// <param name="source"> the offline list</param>
        public TAList(bool instOffline, TAList<T> source)
        {
            // Like the copy constructor, but it uses CloneObject. It also writes the instOffline
            // flag into every item that has an instOffline property.
            list = new TAList<T>();
            for (int i = 0; i < source.list.Count; i++)
            {
                object obj = Helpers.CloneObject(source.list[i]);
                
                PropertyInfo pinfo1 = obj.GetType().GetProperty("Id");
                if (pinfo1 != null)
                    pinfo1.SetValue(obj, Guid.NewGuid().ToString(), null);
                
                pinfo1 = obj.GetType().GetProperty("instOffline");
                if (pinfo1 != null)
                    pinfo1.SetValue(obj, instOffline, null);

                this.list.Add((T)obj);
            }
        }

        #region IList<T> Members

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

        /// <summary>
        /// Get or set one item
        /// </summary>
        /// <param name="index">The position of the item in the collection</param>
        /// <returns> A TAObject </returns>
        public T this[int index]
        {
            get { 
                // An index at or past Count returns default(T) instead of throwing. A negative
                // index still reaches the inner list and throws.
                if (index < list.Count)

                       return list[index];
                 else
                       return default(T);
            }
            
            set
            {
                // The event is raised before the assignment, so handlers still see the old element
                // at Index.
                if (ContentChanged != null)
                    OnContentChanged(new TAListChangedEventArgs(changTypes.Modified, index, default(T)));
                list[index] = value;
            }
        }

        #endregion

        #region ICollection<T> Members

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

        ///<summary>
        /// Check if the collection contains the special item by item name.
        ///</summary>
        ///<param name="itemName">The item name</param>
        ///<returns>The index of item</returns>
        public int Contains(string itemName)
        {
            int index = -1;
            
            foreach(T item in list)
            {
                // Matching is on ToString(), ignoring case, and the first match wins. The result
                // is the index found by IndexOf, or -1 when no item matches.
                if (item.ToString().ToLower() == itemName.ToLower())
                {
                    index = list.IndexOf(item);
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
            get { return list.Count; }
        }

        public bool IsReadOnly
        {
            get { return list.IsReadOnly; }
        }

        public bool Remove(T item)
        {
            bool removed = list.Remove(item);
            
            // The event fires only when an item was actually removed.
            if(removed)
                OnContentChanged(new TAListChangedEventArgs(changTypes.Removed, -1, item));

            return removed;
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Clears the inner list directly, so this list's ContentChanged is not raised.
            list.Clear();
            
            // A Control held in Tag is disposed together with the list.
            if (Tag is Control)
                (Tag as Control).Dispose();
            Tag = null;
        }

        #endregion
    }

    #region TAListChangedArgs
    ///------------------------------------------------------------------------
    ///<summary>
    ///<remarks> Functional Requirement 2.3.5.17.</remarks>
    ///Representative class. It will raise an event to notify the listener to
    ///indicate one of the following event is happened.
    ///<para>1) Some items are added into the list</para>
    ///<para>2) Some items are removed from the list</para>
    ///<para>3) Some items are modified in the list</para>
    ///<para>Version		: 1.0</para>
    ///<para>Type		: XML RPC Library</para>
    ///</summary>
    ///------------------------------------------------------------------------
    public class TAListChangedArgs : EventArgs
    {
        public changTypes Triggered { get; set; }
        public Object Item { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// Each constructor sets only one of Item and Index. The other keeps its default, so Index
        /// reads 0 for events built here.
        /// </summary>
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
    #endregion

    ///------------------------------------------------------------------------
    ///<summary>
    ///<remarks> Functional Requirement 2.3.5.17.</remarks>
    ///Representative class. Array list is an array list.
    ///<para>Version		: 1.0</para>
    ///<para>Type		: XML RPC Library</para>
    ///</summary>
    ///------------------------------------------------------------------------
    public class TAArrayList : ArrayList
    {
        /// <summary>
        /// Non-parameter constructor
        /// </summary>
        public TAArrayList()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public TAArrayList(TAArrayList source)
        {
            // No handler can be attached yet, so this Clear raises nothing observable.
            Clear();
            
            foreach (object item in source)
                Add(item);
        }

        /// <summary>
        /// Event is raised when the content of the dateset changed.
        /// </summary>
        public event ListChangedHandler ContentChanged;   // Event declaration

        protected virtual void OnContentChanged(TAListChangedArgs e)
        {
            if (ContentChanged != null)
                ContentChanged(this, e);
        }

        /// <summary>
        /// Append the item to the list.
        /// </summary>
        /// <param name="value">The item</param>
        /// <returns>The index of the new inserted item</returns>
        public sealed override int Add(object value)
        {
            // The event is raised before the base call, so handlers see the list without the new
            // item.
            OnContentChanged(new TAListChangedArgs(changTypes.Add, value));

            return base.Add(value);
        }

        /// <summary>
        /// Insert the item to the list at special position.
        /// </summary>
        /// <param name="index">The index of item</param>
        /// <param name="value">The item</param>
        public override void Insert(int index, object value)
        {
            // Raised before insertion, and the index is not reported.
            OnContentChanged(new TAListChangedArgs(changTypes.Insert, value));
            
            base.Insert(index, value);
        }

        /// <summary>
        /// Remove one item from the list.
        /// </summary>
        /// <param name="obj">The item object</param>
        public override void Remove(object obj)
        {
            // Raised even when obj is not in the list and nothing is removed.
            OnContentChanged(new TAListChangedArgs(changTypes.Removed, obj));
            
            base.Remove(obj);
        }

        /// <summary>
        /// Get or set the item.
        /// </summary>
        /// <param name="index">the index of the item</param>
        /// <returns> The item object</returns>
        public override object this[int index]
        {
            get
            {
                return base[index];
            }

            set
            {
                // Writing an element through the setter raises Modified. Reading one raises no
                // event.
                OnContentChanged(new TAListChangedArgs(changTypes.Modified, index));

                base[index] = value;
            }
        }

        /// <summary>
        /// Clear the list.
        /// </summary>
        public sealed override void Clear()
        {
            // Raised before the base clear, so handlers can still see the old contents.
            OnContentChanged(new TAListChangedArgs(changTypes.Cleared, (object)null));

            base.Clear();
        }
    }

    #region TAMultiArray
    ///------------------------------------------------------------------------
    ///<summary>
    ///<remarks> Functional Requirement 2.3.5.17.</remarks>
    ///Reference class. Array list is a multi-dimension array list.
    ///<para>Version		: 1.0</para>
    ///<para>Type		: XML RPC Library</para>
    ///</summary>
    ///------------------------------------------------------------------------
    [Serializable]
    public class TAMultiArray<T>
    {
        /// <summary>
        /// multi-dimension array
        /// </summary>
        public List<List<T>> ArrayList;

        /// <summary>
        /// Non-parameter constructor
        /// </summary>
        public TAMultiArray()
        {
            ArrayList = new List<List<T>>();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"> Source</param>
        public TAMultiArray(TAMultiArray<T> source)
        {
            // The outer list and each row are copied, so rows added or removed through one object
            // do not show up in the other.
            ArrayList = source.ArrayList.Select(row => new List<T>(row)).ToList();
        }
    }
    #endregion

    #region TemplateListSet
    ///------------------------------------------------------------------------
    ///<summary>
    ///<remarks> Functional Requirement 2.3.5.17.</remarks>
    ///Template class. 1. A items list. 2. A selections list.
    ///<para>Version		: 1.0</para>
    ///<para>Type		: XML RPC Library</para>
    ///</summary>
    ///------------------------------------------------------------------------
    [Serializable]
    public class TATemplateListSet : IDisposable
    {
        /// <summary>
        /// A tool tip text to describe this DetailListsSet.
        /// </summary>
        private string tooltipText;

        #region variables
        // A list of selected items, if multiSelectEnabled is false and this is not the first element then
        // the first element is selected.
        private int[] selections0;

        // A list of items being select, multiSelectEnabled set to true to 
        // allow multiple selection.
        private string[] items0;

        // Which data type this list belong to.
        // We need keep it for in cast the items are 0.
        private string setType0;

        // A object tag for caller or other programs to extend the functionality
        // without modify this class.
        private object tag;

        // Error prompt
        private string errorPrompt;

        // Original tooltip text.
        private string orgTooltip;

        /// <summary>
        /// Represents if no instrument is need for Instrument profile.
        /// </summary>
        private const bool noAccessInstrument = true;

        #endregion

        #region TAListSelectChangedEventArgs events
        /// <summary>
        /// Arg for the selection changed event.
        /// </summary>
        public delegate void ListSetSelectChangedEventHandler(object sender, TAListSelectChangedEventArgs e);

        /// <summary>
        /// Event is generated when the selection changed.
        /// </summary>
        public event ListSetSelectChangedEventHandler SelectionChanged;
        #endregion

        #region Properties
        /// <summary>
        /// Represents if no instrument is need for Instrument profile.
        /// </summary>
        [XmlIgnore]
        public bool NoAccessInstrument
        {
            get { return noAccessInstrument; }
        }

        ///<summary>
        /// A object tag for caller or other programs to extend the functionality
        /// without modify this class.
        ///</summary> 
        [XmlIgnore]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Flags if the dataset has been modified.
        /// </summary>
        [XmlIgnore]
        public bool Modified { get; set; }

        /// <summary>
        /// Flags if the dataset is visible.
        /// </summary>
        [XmlIgnore]
        public bool Visible { get; set; }

        /// <summary>
        /// Selection items.
        /// </summary>
        [XmlIgnore]
        public int[] selections
        {
            get
            {
                return selections0;
            }

            set
            {
                // The comparison is by reference. Assigning a new array with equal contents still
                // sets Modified, while changing elements in place is not detected.
                if (selections0 != value)
                {
                    Modified = true;
                    TAListSelectChangedEventArgs args = null;

                    // Events are raised only for single or empty selections, passing the old and
                    // new first index, or -1 when empty. For example, going from {2} to {} reports
                    // (2, -1). Assigning several indexes sets Modified but raises nothing.
                    if (value != null && value.Length <= 1)
                    {
                        args = new TAListSelectChangedEventArgs(
                             (selections0 == null || selections0.Length == 0) ? -1 : selections0[0],
                             value.Length == 0 ? -1 : value[0]);
                    }

                    // Stored after args is built, so args holds the previous selection.
                    selections0 = value;

                    if (SelectionChanged != null && args != null)
                    {
                        SelectionChanged(this, args);
                    }
                }
            }
        }

        /// <summary>
        /// Return the all of the item.
        /// </summary>
        [XmlIgnore]
        public string[] items
        {
            get
            {
                return items0;
            }

            set
            {
                // Same reference-only change check as selections, so Modified is set on any new
                // array.
                if (items0 != value)
                {
                    Modified = true;
                    items0 = value;
                }
            }
        }

        /// <summary>
        /// A tool tip text to describe this DetailListsSet.
        /// </summary>
        [XmlIgnore]
        public string TooltipText
        {
            get { return tooltipText; }
            set { tooltipText = value; }
        }

        /// <summary>
        /// Which data type this list belong to.
        /// </summary>
        public string SetType0
        {
            get { return setType0; }
            set { setType0 = value; }
        }

        #region ErrorPrompt
        /// <summary>
        /// Error message is attached with params.
        /// </summary>
        public string ErrorPrompt
        {
            get { return errorPrompt; }
            set { errorPrompt = value; }
        }
        #endregion

        #region OrgTooltip
        /// <summary>
        /// Original tooltip text for the control.
        /// </summary>
        public string OrgTooltip
        {
            get { return orgTooltip; }
            set { orgTooltip = value; }
        }
        #endregion
        #endregion

        #region Constructors
        public bool multiSelectEnabled = false;

        public TATemplateListSet(string[] items, int[] selection)
        {
            // Goes through the property, so a non-null selection marks the set Modified. A null
            // items argument leaves items null.
            selections = selection;
            if (items == null)
                return;

            this.items = (string[])items.Clone();
            //reset the element ID
            foreach (string templateString in this.items)
            {
                if (templateString == null)
                {
                    continue;
                }
                PropertyInfo pinfo = templateString.GetType().GetProperty("Id");
                if (pinfo != null)
                    pinfo.SetValue(templateString, Guid.NewGuid().ToString(), null);
            }
        }

        /// <summary>
        /// 
        ///<param name="selection">
        /// Create an TATemplateListSet object by passing the new value.
        /// </param>
        /// </summary>
        public TATemplateListSet(int[] selection)
        {
            selections = selection;
        }

        public TATemplateListSet(bool instOffline, TATemplateListSet source)
        {
            // The type tag is always "String", whatever the source's SetType0 held.
            SetType0 = typeof(string).Name;
            Visible = source.Visible;

            selections = (int[])Helpers.CloneObjectBin(source.selections);

            // The source must have non-null items and selections.
            items = (string[])source.items.Clone();
            Modified = source.Modified;
            foreach (string templateString in items)
            {
                PropertyInfo pinfo = templateString.GetType().GetProperty("Id");
                if (pinfo != null)
                    pinfo.SetValue(templateString, Guid.NewGuid().ToString(), null);
                pinfo = templateString.GetType().GetProperty("instOffline");
                if (pinfo != null)
                    pinfo.SetValue(templateString, instOffline, null);
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">TATemplateListSet source</param>
        public TATemplateListSet(TATemplateListSet source)
        {
            SetType0 = typeof(string).Name;
            Visible = source.Visible;

            selections = (int[])Helpers.CloneObjectBin(source.selections);

            items = (string[])source.items.Clone();
            Modified = source.Modified;
            foreach (string templateString in items)
            {
                PropertyInfo pinfo = templateString.GetType().GetProperty("Id");
                if (pinfo != null)
                    pinfo.SetValue(templateString, Guid.NewGuid().ToString(), null);
            }
        }

        /// <summary>
        /// Starting from null, both assignments count as changes, so a new default set begins with
        /// Modified true.
        /// </summary>
        public TATemplateListSet()
        {
            SetType0 = typeof(string).Name;
            selections = new int[0];
            items = new string[0];
        }

        #endregion

        #region Method
        /// <summary>
        /// Selects the first item equal to itemText (case-sensitive) and replaces the whole
        /// selection with that one index. Null or empty text returns 0 and changes nothing. No
        /// match returns -1 and keeps the current selection.
        /// </summary>
        public Int32 SetSingleSelection(string itemText)
        {
            if (String.IsNullOrEmpty(itemText))
                return 0;

            // check the match aories item
            for (Int32 i = 0; i < items.Length; i++)
            {
                if (items[i].Equals(itemText))
                {
                    selections = new Int32[] { i };
                    return i;
                }
            }

            return -1;
        }

        #region UpdateDataSetObject
        /// <summary>
        /// Used by GUI to set the error prompt string.
        /// </summary>
        /// <param name="validate">flag: start to check input</param>
        /// <param name="orginalTooltip">tooltip text without adding error prompt</param>
        public void UpdateDataSetObject(bool validate, string orginalTooltip)
        {
            OrgTooltip = orginalTooltip;

            // Clearing validation always wipes any earlier error text.
            if (!validate)
                ErrorPrompt = "";
            // Method Range check
            else
            {
                // check the range of each index
                foreach (int index in selections)
                {
                    // Every selected index must be within [0, items.Length). With 3 items, index 3
                    // produces the message with "3, 3". Checking stops at the first bad index.
                    if (index < 0 || index >= items.Length)
                    {
                        ErrorPrompt = string.Format(
                           System.Globalization.CultureInfo.CurrentCulture,
                             Properties.Resources.StringFormatIndex__0__is_out_of_the_range___1____,
                              index, items.Length);
                        return;
                    }
                }

                ErrorPrompt = "";
            }
        }
        #endregion
        #endregion

        #region IDisposable
        public void Dispose()
        {
            if (Tag is Control)
                (Tag as Control).Dispose();
            Tag = null;
        }
        #endregion
    }
    #endregion

    #region TAListSet
    ///------------------------------------------------------------------------
    ///<summary>
    ///<remarks> Functional Requirement 2.3.5.17.</remarks>
    ///Template class. 1. A items list. 2. A selections list.
    ///<para>Version		: 1.0</para>
    ///<para>Type		: XML RPC Library</para>
    ///</summary>
    ///------------------------------------------------------------------------
    [Serializable]
    public class TAListSet<T> : TAListBase<T>, IDisposable
    {
        /// <summary>
        /// A tool tip text to describe this DetailListsSet.
        /// </summary>
        private string tooltipText;

        /// <summary>
        /// A tool tip text to describe this DetailListsSet.
        /// </summary>
        [XmlIgnore]
        public string TooltipText
        {
            get { return tooltipText; }
            set { tooltipText = value; }
        }

        public bool multiSelectEnabled = false;
        public string precision = "";
        public TAListSet(T[] items, int[] selection)
            : base(items, selection)
        {
        }

        public TAListSet(int[] selection)
            : base(selection)
        {
        }

        public TAListSet(bool instOffline, TAListSet<T> source)
            : base(instOffline, source)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">TAListSet source</param>
        public TAListSet(TAListSet<T> source)
            : base(source)
        {
        }

        public TAListSet()
        {
            // The type tag is the simple CLR name, for example "Double" for TAListSet<double>.
            setType = typeof(T).Name;
            selections = new int[0];
            items = new T[0];
        }

        public Int32 SetSingleSelection(string itemText)
        {
            if (String.IsNullOrEmpty(itemText))
                return 0;

            // check the match aories item
            for (Int32 i = 0; i < items.Length; i++)
            {
                // Items are compared with Equals against a string, so a match needs items whose
                // Equals accepts a string. A boxed double never equals one.
                if (items[i].Equals(itemText))
                {
                    selections = new Int32[] { i };
                    return i;
                }
            }

            return -1;
        }

        public bool IsSelected(int i)
        {
            // Linear scan of the selected indexes. Duplicates do not matter.
            return selections.Any((int jj) => jj == i);
        }

        #region IDisposable
        public void Dispose()
        {
            if (Tag is Control)
                (Tag as Control).Dispose();
            Tag = null;
        }
        #endregion
    }
    #endregion

    #region Datasets
    [Serializable]
    public class TADoubleSet : TADataSet<double>, IDisposable
    {
        public TADoubleSet()
        {
        }

        public TADoubleSet(double val)
            : base(val)
        {
        }

        public TADoubleSet(double val, string sUnits)
            : base(val, sUnits, "")
        {
        }
        public TADoubleSet(TADoubleSet source)
            : base(source)
        {
        }

        public TADoubleSet(TADoubleSet source, double value)
            : base(source, value)
        {
        }
        /// <summary>
        /// Check if the range of value is valid.
        /// </summary>
        /// <returns>True means valid.</returns>
        public override bool IsDataValid()
        {
            // Both bounds are inclusive. A NaN value fails both comparisons and is reported
            // invalid.
            return (value >= min
                && value <= max);
        }

        public void Dispose()
        {
            if (Tag is Control)
            {
                //The control may be used in different TabPages
                //Make sure the TabPage that will be deleted.
                if (!(Tag is Panel && (Tag as Panel).Parent != null
                    && (Tag as Panel).Parent is TabPage &&
                    (Tag as Panel).Parent.Name == "tabTemplate"))
                    return;

                (Tag as Control).Dispose();
            }
            Tag = null;
        }
    }

    [Serializable]
    public class TAIntSet : TADataSet<int>, IDisposable
    {
        public TAIntSet()
        {
        }
        public TAIntSet(int val)
            : base(val)
        {
        }
        public TAIntSet(int val, string sUnits)
            : base(val, sUnits, "")
        {
        }
        public TAIntSet(TAIntSet source)
            : base(source)
        {
        }

        public TAIntSet(TAIntSet source, int value)
            : base(source, value)
        {
        }
        /// <summary>
        /// Check if the range of value is valid.
        /// </summary>
        /// <returns>True means valid.</returns>
        public override bool IsDataValid()
        {
            return (value >= min
                && value <= max);
        }

        public void Dispose()
        {
            if (Tag is Control)
                (Tag as Control).Dispose();
            Tag = null;
        }
    }

    [Serializable]
    public class TAStringSet : TADataSet<string>, IDisposable
    {
        public TAStringSet()
            : base()
        {
            value = "";
            // For strings, min and max are length limits held as text. "0" and "0" mean free
            // length, as in UpdateDataSetObject.
            min = "0";
            max = "0";
        }

        public TAStringSet(string value)
            : base(value)
        {
            min = "0";
            max = "0";
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public TAStringSet(TAStringSet source)
            : base(source)
        {
        }

        public TAStringSet(TAStringSet source, string value)
            : base(source, value)
        {
        }

        /// <summary>
        /// Check if the range of value is valid.
        /// </summary>
        /// <returns>True means valid.</returns>
        public override bool IsDataValid()
        {
            // min and max are parsed as integers, so non-numeric text throws FormatException. With
            // min "1" and max "8", "abc" (length 3) is valid; with "0" and "0" any length is.
            if (Convert.ToInt32(min) == 0 && Convert.ToInt32(max) == 0)
                return true;
            return (value.Length >= Convert.ToInt32(min)
                && value.Length <= Convert.ToInt32(max));
        }

        public void Dispose()
        {
            if (Tag is Control)
                (Tag as Control).Dispose();
            Tag = null;
        }
    }

    [Serializable]
    public class TABoolSet : TADataSet<bool>, IDisposable
    {
        public TABoolSet()
            : base()
        {
            // Widens the range to false..true so either value lies within it.
            if (!max)
                max = true;
        }

        public TABoolSet(bool val)
            : base(val)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public TABoolSet(TABoolSet source)
            : base(source)
        {
        }

        public TABoolSet(TABoolSet source, bool value)
            : base(source, value)
        {
        }

        /// <summary>
        /// Check if the range of value is valid.
        /// </summary>
        /// <returns>True means valid.</returns>
        public override bool IsDataValid()
        {
            // Any bool is accepted, regardless of min and max.
            return true;
        }

        public void Dispose()
        {
            if (Tag is Control)
                (Tag as Control).Dispose();
            Tag = null;
        }
    }


    public class LogResult : IDisposable
    {
        public int id;
        public int messageNumber;
        public int timeStamp;
        public string dateTime;
        public string messageID;
        public bool display;

        public string formattedString;
        public string category;
        public string severity;

        public void Dispose()
        { }
    }

    #region TANumericArraySet
    ///<summary>
    /// A list of TANumericArraySet points.
    /// Make sure it is correct to copy all the properties.
    ///</summary>
    public class TADoubleArraySet : IDisposable
    {
        //We should need fail proof, so make sure the three arrays have same size!
        public TADoubleSet[] Measured;
        public TADoubleSet[] Correct;
        public TAIntSet Points;

        public TADoubleArraySet()
        {
            Measured = new TADoubleSet[0];
            Correct = new TADoubleSet[0];
            Points = new TAIntSet(0, "");
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public TADoubleArraySet(TADoubleArraySet source)
        {
            // Each TADoubleSet element is copied through its copy constructor, so both objects
            // hold separate elements. Points gets its own instance through its copy constructor.
            Measured = source.Measured.Select(m => m == null ? null : new TADoubleSet(m)).ToArray();
            Correct = source.Correct.Select(c => c == null ? null : new TADoubleSet(c)).ToArray();
            Points = new TAIntSet(source.Points);
        }

        #region Error Prompt
        /// <summary>
        /// Original tooltip text for the control.
        /// </summary>
        public string OrgTooltip { get; set; }

        /// <summary>
        /// Error message is attached with params.
        /// </summary>
        public string ErrorPrompt { get; set; }

        /// <summary>
        /// Used by GUI to set the error prompt string.
        /// </summary>
        /// <param name="validate">flag: start to check input</param>
        /// <param name="orgTooltip">tooltip text without adding error prompt</param>
        public void UpdateDataSetObject(bool validate, string orgTooltip)
        {
            OrgTooltip = orgTooltip;

            // Points must not exceed the length of either array. With 5 Measured entries,
            // Points 6 is an error. The message always quotes Measured.Length, even when Correct
            // is the shorter array.
            if (!validate)
                ErrorPrompt = "";

            else if (Points.value > Measured.Length || Points.value > Correct.Length)
            {
                ErrorPrompt = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                     Properties.Resources.TADoubleArraySet_UpdateDataSetObject_Total_points_is__0__is_out_of_the_array_size_which_is_only__1___,
                        Points.value, Measured.Length);
            }
            else
                ErrorPrompt = "";
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            // Drops the references only. The TADoubleSet elements are not disposed here.
            Measured = null;
            Correct = null;
            Points = null;
        }
        #endregion
    }
    #endregion
    #endregion

    /// <summary>
    /// Instrument directory entry object
    /// </summary>
    [DataContractAttribute()]
    public class TADirectoryEntry
    {
        /// <summary>
        /// File name
        /// </summary>
        [DataMemberAttribute()]
        public string name;
        /// <summary>
        /// File attribute
        /// </summary>
        [DataMemberAttribute()]
        public int attribute;
        /// <summary>
        /// File time
        /// </summary>
        [DataMemberAttribute()]
        public int time;
        /// <summary>
        /// File date
        /// </summary>
        [DataMemberAttribute()]
        public int date;
        /// <summary>
        /// File length
        /// </summary>
        [DataMemberAttribute()]
        public int length;

        /// <summary>
        /// Default constructor
        /// </summary>
        public TADirectoryEntry()
        {
            name = "";
            attribute = time = date = length = 0;
        }

        /// <summary>
        /// Parameter constructor
        /// </summary>
        /// <param name="inLength">File length</param>
        public TADirectoryEntry(int inLength)
        {
            length = inLength;
            attribute = time = date = 0;
            name = "";
        }
    }
    #region TALoginStruct
    /// <summary>
    /// Represents a Login input object
    /// </summary>
    [DataContractAttribute()]
    public class TALoginStruct
    {
        /// <summary>
        /// Represents an input computer name
        /// </summary>
        [DataMemberAttribute()]
        public string computerName;

        /// <summary>
        /// Represents an application name
        /// </summary>
        [DataMemberAttribute()]
        public string appName;

        /// <summary>
        /// Represents an input callback IP address
        /// </summary>
        [DataMemberAttribute()]
        public string callbackIP;

        /// <summary>
        /// Represents an input callback port number
        /// </summary>
        [DataMemberAttribute()]
        public int callbackPort;

        /// <summary>
        /// Represents an input notifications
        /// </summary>
        [DataMemberAttribute()]
        public string[] notifications;

        /// <summary>
        /// Represents an input master status
        /// </summary>
        [DataMemberAttribute()]
        public bool master;

        /// <summary>
        /// Represents an user name
        /// </summary>
        [DataMemberAttribute()]
        public string userName;

        /// <summary>
        /// Represents a user password.
        /// </summary>
        [DataMemberAttribute()]
        public string password;

        /// <summary>
        /// date and time of the machine
        /// </summary>
        [DataMemberAttribute()]
        public DateTime datetime;

        /// <summary>
        /// Parameter constructor
        /// </summary>
        public TALoginStruct(int port)
        {
            computerName = "";
            appName = "";
            callbackIP = "";
            callbackPort = port;
            // Holds one empty string rather than an empty array.
            notifications = new string[] { "" };
            master = false;
            userName = "";
            password = "";

            // Call the universal time which should be converted into local
            // time at the ExNetInterface.cs assemmbly.
            datetime = DateTime.Now.ToUniversalTime();
        }

        /// <summary>
        /// Non-parameter constructor
        /// </summary>            
        public TALoginStruct()
        {
            password = computerName = "";
            appName = "";
            callbackIP = "";
            // Without a port argument, the callback port defaults to 9865 and datetime stays at
            // DateTime.MinValue.
            callbackPort = 9865;
            notifications = new string[] { "" };
            master = false;
            userName = "";
        }
    }
    #endregion

    /// <summary>
    /// Represents a Login input object
    /// </summary>
    [DataContractAttribute()]
    public class TALoginReplyStruct
    {
        /// <summary>
        /// Represents a sessionID
        /// </summary>
        [DataMemberAttribute()]
        public string sessionID;
        /// <summary>
        /// Represents a master status
        /// </summary>
        [DataMemberAttribute()]
        public bool master;
        /// <summary>
        /// Represents a session timeout
        /// </summary>
        [DataMemberAttribute()]
        public int sessionTimeout;
        /// <summary>
        /// Represents an instrument ID
        /// </summary>        
        [DataMemberAttribute()]
        public int ID;
        /// <summary>
        /// Represents an instrument type
        /// </summary>        
        [DataMemberAttribute()]
        public string type;
        /// <summary>
        /// Represents an instrument name
        /// </summary>        
        [DataMemberAttribute()]
        public string name;
        /// <summary>
        /// Represents an instrument location
        /// </summary>        
        [DataMemberAttribute()]
        public string location;
        /// <summary>
        /// Represents an instrument serial number
        /// </summary>        
        [DataMemberAttribute()]
        public string serialNo;
        /// <summary>
        /// Represents an instrument accessoryBits
        /// </summary>        
        [DataMemberAttribute()]
        public int accessoryBits;
        /// <summary>
        /// Represents an instrument locale
        /// </summary>        
        [DataMemberAttribute()]
        public string locale;
        /// <summary>
        /// Represents an instrument callback status
        /// </summary>        
        [DataMemberAttribute()]
        public bool callbackEnabled;
        /// <summary>
        /// Parameter constructor
        /// </summary>
        public TALoginReplyStruct(int instrumentId)
        {
            sessionID = "";
            master = false;
            sessionTimeout = 0;
            ID = instrumentId;
            type = "";
            name = "";
            location = "";
            serialNo = "";
            accessoryBits = 0;
            locale = "";
            // Both constructors start with callbacks enabled.
            callbackEnabled = true;
        }

        /// <summary>
        /// Non-parameter constructor
        /// </summary>
        public TALoginReplyStruct()
        {
            sessionID = "";
            master = false;
            sessionTimeout = 0;
            ID = 0;
            type = "";
            name = "";
            location = "";
            serialNo = "";
            accessoryBits = 0;
            locale = "";
            callbackEnabled = true;
        }
    }


}
