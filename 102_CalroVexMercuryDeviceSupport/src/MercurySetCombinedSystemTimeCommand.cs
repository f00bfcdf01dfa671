using System;
using System.Text;
using NodaTime;
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The command that sets the Mercury system time (UTC) together with the time zone
    /// </summary>
    public class MercurySetCombinedSystemTimeCommand : MercuryCommand
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public MercurySetCombinedSystemTimeCommand() : base(65571u, InstrumentCommandType.Action, "MercurySetCombinedSystemTimeCommand") { }

        /// <summary>
        /// Write to binary data
        /// </summary>
        /// <param name="writer">Binary data writer</param>
        /// <param name="instrumentVersion">Version of the instrument (may be ignored)</param>
        /// <exception cref="InstrumentSupport.InstrumentItemToBinaryException">Bad data writes</exception>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // UTC is sent here, unlike the plain set time command, because the time zone travels
            // separately after the date fields.
            var now = DateTime.UtcNow;

            writer.Write((UInt16)now.Year);
            writer.Write((UInt16)now.Month);
            writer.Write((UInt16)now.DayOfWeek);
            writer.Write((UInt16)now.Day);
            writer.Write((UInt16)now.Hour);
            writer.Write((UInt16)now.Minute);
            writer.Write((UInt16)now.Second);
            writer.Write((UInt16)now.Millisecond);

            // The zone id comes from the TZDB provider's system default rather than from the
            // Windows display name.
            var tzp = DateTimeZoneProviders.Tzdb;
            var displayName = tzp.GetSystemDefault().ToString();
            var nullChar = new char[1];

            // The length is an Int32 count of UTF-16 characters that includes the terminator, for
            // example "Europe/Paris" gives 13, followed by 26 bytes of text and 2 zero bytes.
            writer.Write(displayName.Length + 1);
            writer.Write(Encoding.Unicode.GetBytes(displayName));
            // A single default char encodes to two zero bytes, which terminate the string.
            writer.Write(Encoding.Unicode.GetBytes(nullChar));
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns>Clone as object</returns>
        public override object Clone()
        {
            var result = new MercurySetCombinedSystemTimeCommand();

            result.CopyFrom(this);

            return result;
        }
    }
}
