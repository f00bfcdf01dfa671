using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Utils;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArSetInstKeysCommand for writing Key information to the Instrument.
    /// </summary>
    public class ArSetInstKeysCommand : ArSetMercuryCommand
    {
        #region Public Properties
        /// <summary>
        /// Instrument key data
        /// </summary>
        public List<TAKey> Keys { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an ArSetInstKeysCommand object.
        /// </summary>
        public ArSetInstKeysCommand()
            : base(CMD_ACT | CMD_INSTRUMENT_KEYS, InstrumentCommandType.Set, "ArSetInstKeysCommand")
        {
            Keys = new List<TAKey>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Implementation of IInstrumentMessage interface method WriteToBinary().
        /// Writes ArSetInstKeysCommand to a binary stream.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The key count always goes on the wire, even when zero, so the reader can tell an
            // empty list from a short message.
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(Keys.Count);
            // With no keys, nothing follows the count: no serial number and no key entries.
            if(Keys.Count == 0)
            {
                return;
            }

            //In Post 15.0/16.0 products such as the Discovery have the ability to apply keys that only differ
            //by their serial number (so only one entry in this list is applied at a time). Currently, the 
            //Discovery has 3 variations of this serial number.
            byte[] instSnB = Encoding.UTF8.GetBytes(Keys[0].InstSn);
            // The serial number is length-prefixed with its UTF-8 byte count, not its character
            // count, so non-ASCII text stays readable on the other side.
            writer.Write(instSnB.Length);
            writer.Write(instSnB);

            // Each key takes 16 bytes: 8 for Options, then 8 for the expiry date. The order must
            // match what ArGetInstKeysResponse reads back.
            foreach (TAKey key in Keys)
            {
                writer.Write(key.Options);
                // DateTime.ToBinary keeps the DateTimeKind bits along with the ticks.
                writer.Write(key.ExpirationDate.ToBinary());
            }
        }

        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return "ArSetInstKeysCommand";
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            // The base state is copied before the type check, so a wrong-typed argument fails only
            // after the base copy has run.
            base.CopyFrom(o);
            General.CheckParameter.ForNull(o, "o");
            ArSetInstKeysCommand rhs = o as ArSetInstKeysCommand;
            General.CheckParameter.ForAsFailure(rhs, "rhs");
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// Clone
        /// </summary>
        public override object Clone()
        {
            ArSetInstKeysCommand clone = new ArSetInstKeysCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
