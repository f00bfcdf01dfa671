/*
 * Parses the instrument's key-list reply after the base response header. The layout is an optional
 * 32-bit key count, then a length-prefixed UTF-8 serial number shared by all keys, then two 64-bit
 * values per key. Each key becomes a TAKey built from the serial, its options and its expiration.
 * When the stream is seekable, the counts and lengths are checked against the remaining data, and
 * an InvalidDataException is thrown if they do not fit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArGetMercuryResponse for getting Key information from the instrument.
    /// </summary>
    public class ArGetInstKeysResponse : ArGetMercuryResponse
    {
        #region Public Properties
        /// <summary>
        /// Keys that the instrument returns.
        /// </summary>
        public List<TAKey> Keys { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Implementation of IInstrumentMessage interface method ReadFromBinary.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // A new empty list is made on every read, so a zero-count message leaves Keys empty
            // rather than null.
            Keys = new List<TAKey>();

            Int32 numKeys = 0;
            
            // On seekable streams the key count is only read when enough data remains.
            if (!reader.BaseStream.CanSeek ||
                reader.BaseStream.Length - reader.BaseStream.Position >= sizeof(Int32))
            {
                numKeys = reader.ReadInt32();
            }

            // A zero count ends parsing before the serial number is read. This includes a count
            // that was skipped for lack of data.
            if (numKeys == 0)
            {
                return;
            }


            if (numKeys < 0)
            {
                throw new InvalidDataException("Key count is negative.");
            }

            Int32 instSnLength = reader.ReadInt32();
            if (instSnLength < 0 || (reader.BaseStream.CanSeek &&
                instSnLength > reader.BaseStream.Length - reader.BaseStream.Position))
            {
                throw new InvalidDataException("Serial number length is outside the message data.");
            }
            byte[] instSnData = reader.ReadBytes(instSnLength);
            string instSn = Encoding.UTF8.GetString(instSnData);

            // Each key takes 16 bytes. Widening to long keeps the product from overflowing: for
            // example, 200,000,000 keys need 3.2e9 bytes, which is beyond the int range.
            if (reader.BaseStream.CanSeek &&
                (long)numKeys * (2 * sizeof(long)) > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new InvalidDataException("Key count is larger than the message data.");
            }

            for(int i = 0; i < numKeys; i++)
            {
                long keyData = reader.ReadInt64();
                // The second value is passed to the DateTime constructor as a tick count.
                DateTime dateData = new DateTime(reader.ReadInt64());
                Keys.Add(new TAKey(instSn, keyData, dateData));
            }
        }

        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return Keys.ToString();
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method CopyFrom.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o");
            ArGetInstKeysResponse rhs = o as ArGetInstKeysResponse;
            CheckParameter.ForAsFailure(rhs, "rhs");
            // The source's list reference is shared, so a change to one list also shows in the
            // other.
            Keys = rhs.Keys;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            ArGetInstKeysResponse clone = new ArGetInstKeysResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
