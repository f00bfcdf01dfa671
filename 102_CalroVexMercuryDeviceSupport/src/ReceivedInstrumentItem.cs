using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// Instrument received item.
    /// </summary>
    public class ReceivedInstrumentItem : IDeepCopyableFrom, ICloneable
    {
        /// <summary>
        /// Time the item was received.
        /// </summary>
        public DateTime ReceivedAt { get; protected set; }
        /// <summary>
        /// Instrument defined key
        /// </summary>
        public string Key { get; protected set; }
        /// <summary>
        /// The received item.
        /// </summary>
        public IInstrumentItem Item { get; protected set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        private ReceivedInstrumentItem() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Instrument item definition key</param>
        /// <param name="item">Item instance out of cache</param>
        /// <param name="receivedAt">Time the client got the value</param>
        public ReceivedInstrumentItem(string key, IInstrumentItem item, DateTime receivedAt)
        {
            // Key must be non-empty and item non-null; receivedAt is stored as given.
            CheckParameter.ForNullOrEmpty(key);
            CheckParameter.ForNull(item);

            Key = key;
            Item = item;
            ReceivedAt = receivedAt;
        }

        /// <summary>
        /// Return a string representation of this item.
        /// </summary>
        /// <returns>Debug string</returns>
        public override string ToString()
        {
            // The time prints only hundredths of a second, unlike the time response, which prints
            // milliseconds.
            return string.Format("{0} {1} {2}", ReceivedAt.ToString("MM/dd/yyyy HH:mm:ss.ff"), Key, Item);
        }

        #region IDeepCopyableFrom Members

        /// <summary>
        /// Copy another object of the same type to this object.
        /// </summary>
        /// <param name="o">Object to copy from</param>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            ReceivedInstrumentItem other = o as ReceivedInstrumentItem;
            CheckParameter.ForAsFailure(other);
            ReceivedAt = other.ReceivedAt;
            Key = other.Key;
            // The item is cloned so the copy does not share it, while the key string and time are
            // copied as values.
            Item = other.Item.Clone() as IInstrumentItem;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Duplicate this object.
        /// </summary>
        /// <returns>The cloned object (caller must destroy).</returns>
        public object Clone()
        {
            // The private constructor leaves every field empty; CopyFrom must run before the
            // result is used.
            var result = new ReceivedInstrumentItem();
            result.CopyFrom(this);
            return result;
        }

        #endregion

    }
}
