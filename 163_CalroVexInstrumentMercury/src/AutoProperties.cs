/*
 * Holds the latest ReceivedInstrumentItem for each key behind one lock, so writers and readers on
 * different threads see whole entries. Every item is cloned on the way in and on the way out, so
 * callers never share an instance with the store or with each other.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercury
{
    public class AutoProperties
    {
        private readonly Dictionary<string, ReceivedInstrumentItem> _items = new Dictionary<string, ReceivedInstrumentItem>();
        private readonly object _key = new object();

        internal void Set(ReceivedInstrumentItem item)
        {
            lock (this._key)
            {
                CheckParameter.ForNull(item, null);
                // Stores a clone under the item's own Key. A later item with the same Key replaces
                // the earlier one rather than adding a second entry.
                this._items[item.Key] = item.Clone() as ReceivedInstrumentItem;
            }
        }

        public ReceivedInstrumentItem Get(string key)
        {
            lock (this._key)
            {
                CheckParameter.ForNullOrEmpty(key, null);
                ReceivedInstrumentItem instrumentItem = null;
                // An unknown key gives null rather than an exception.
                if (this._items.ContainsKey(key))
                    instrumentItem = this._items[key].Clone() as ReceivedInstrumentItem;
                return instrumentItem;
            }
        }

        /// <summary>
        /// Returns one entry per requested key, in request order, with null for unknown keys.
        /// Calling Get(key) while holding the lock works because C# lock is re-entrant on the same
        /// thread.
        /// </summary>
        public List<ReceivedInstrumentItem> Get(List<string> keys)
        {
            lock (this._key)
            {
                CheckParameter.ForNull(keys, null);
                List<ReceivedInstrumentItem> instrumentItemList = new List<ReceivedInstrumentItem>();
                foreach (string key in keys)
                    instrumentItemList.Add(this.Get(key));
                return instrumentItemList;
            }
        }

        public List<ReceivedInstrumentItem> GetAll()
        {
            lock (this._key)
            {
                List<ReceivedInstrumentItem> instrumentItemList = new List<ReceivedInstrumentItem>();
                foreach (ReceivedInstrumentItem instrumentItem in this._items.Values)
                    instrumentItemList.Add(instrumentItem.Clone() as ReceivedInstrumentItem);
                return instrumentItemList;
            }
        }

        /// <summary>
        /// Drops every entry.
        /// </summary>
        internal void Clear()
        {
            lock (this._key)
                this._items.Clear();
        }
    }
}
