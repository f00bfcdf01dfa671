using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The definition of a command response
    /// </summary>
    public class StatusDefinitionBase
    {
        /// <summary>
        /// The status name
        /// </summary>
        public string StatusKey { get; protected set; }

        /// <summary>
        /// The subcommand number, or UInt32.MaxValue when the item id is to be matched instead
        /// </summary>
        public UInt32 SubCommandNumber { get; protected set; }

        /// <summary>
        /// The response model to fill
        /// </summary>
        public IInstrumentItemBinaryReadable Item { get; protected set; }

        /// <summary>
        /// Value indicating if this item is a property
        /// </summary>
        public bool IsProperty { get; protected set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="statusKey">The status name</param>
        /// <param name="item">The response model to fill</param>
        /// <param name="subCommandNumber">The sub command number (when status with type byte 0 and 3) and the item number when
        /// status is with type byte 1 and 2 is UInt32.MaxValue</param>
        /// <param name="isProperty">Value indicating if this item is a property</param>
        /// <exception cref="CmdArgException">Bad parameter</exception>
        public StatusDefinitionBase(string statusKey, IInstrumentItemBinaryReadable item, UInt32 subCommandNumber, bool isProperty)
        {
            // The status key and the item are both required; the sub command number may be any
            // value, including UInt32.MaxValue.
            CheckParameter.ForNullOrEmpty(statusKey);
            CheckParameter.ForNull(item);

            StatusKey = statusKey;
            Item = item;
            SubCommandNumber = subCommandNumber;
            IsProperty = isProperty;
        }

    }

    /// <summary>
    /// An unknown status.
    /// </summary>
    public class UnknownStatus : InstrumentItemBase, IInstrumentItemBinaryReadable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">The status id</param>
        public UnknownStatus(UInt32 id) : base(id) { }

        /// <summary>
        /// Duplicate this object.
        /// </summary>
        /// <returns>The cloned object (caller must destroy).</returns>
        public override object Clone()
        {
            // The clone keeps only the id; no data read from the stream is copied.
            return new UnknownStatus(Id);
        }

        /// <summary>
        /// Parse the data from a binary stream.
        /// </summary>
        /// <param name="reader">Binary stream reader</param>
        /// <param name="instrumentVersion">Version number of the instrument to parse for</param>
        public void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // Only the common item fields are read, so any remaining bytes of an unknown status
            // stay unread by this item.
            InstrumentItemBase.ReadFromBinary(this, reader);
        }
    }

    /// <summary>
    /// The definition of a command response for unknown command data
    /// </summary>
    public class UnknownStatusDefinition : StatusDefinitionBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">The status id this applies to</param>
        public UnknownStatusDefinition(UInt32 id) : base("UNKNOWNSTATUS", new UnknownStatus(id), id, false) { }
    }

    /// <summary>
    /// Status definitions
    /// </summary>
    public class StatusDefinitions : List<StatusDefinitionBase>
    {
        /// <summary>
        /// Returns a list of status keys that are properties
        /// </summary>
        /// <returns>List of property keys</returns>
        public List<string> GetPropertyKeys()
        {
            // Create result
            var result = new List<string>();

            // Search for properties
            foreach (var i in new List<StatusDefinitionBase>(this))
            {
                // The loop walks a copy of the list so adding to or removing from the definitions
                // during iteration does not throw.
                if (i.IsProperty)
                {
                    // Save key
                    result.Add(i.StatusKey);
                }
            }

            return result;
        }

        /// <summary>
        /// Use this method to find the status data.
        /// </summary>
        /// <param name="subCommandNumber">Instrument ID</param>
        /// <returns>The status definition, unknown if it cannot be found </returns>
        public StatusDefinitionBase Find(UInt32 subCommandNumber)
        {
            // The loop does not stop at the first match, so when several definitions match, the
            // last one wins.
            StatusDefinitionBase status = null;

            // Note!!! The Mercury status subCommandNumber don't always matched the Item Id inside the StatusDefitionBase
            foreach (var item in this.ToList())
                if (item.SubCommandNumber == UInt32.MaxValue)
                {
                    // Definitions with UInt32.MaxValue as their sub command number are matched on
                    // the item id; all others are matched on the sub command number.
                    if (item.Item.Id == subCommandNumber)
                        status = item;
                }
                else
                    if (item.SubCommandNumber == subCommandNumber)
                     status = item;

            // A miss never returns null; it returns a new unknown definition built on the given
            // id.
            if (status != null)
                return status;

            return new UnknownStatusDefinition(subCommandNumber);
        }
    }
}
