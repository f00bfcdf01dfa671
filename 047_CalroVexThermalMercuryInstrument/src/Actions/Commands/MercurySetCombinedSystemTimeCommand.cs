/*
 * Sends the host's current UTC time and time zone to the instrument, and reads the instrument's
 * combined time back. The set command writes eight 16-bit date and time fields followed by a
 * length-prefixed UTF-16 zone id. The get command has no payload; its response reads the same
 * layout and rebuilds a local time through NodaTime's TZDB provider. GetAsDateTime needs the
 * response to have been filled by ReadFromBinary or CopyFrom first, since it reads TimeZone.
 */
using NodaTime;
using System;
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercurySetCombinedSystemTimeCommand : MercuryCommand
    {
        #region Methods
        public MercurySetCombinedSystemTimeCommand() : base( GenericCommands.MercurySetCombinedSystemTimeCommand, InstrumentCommandType.SetOnly, nameof(MercurySetCombinedSystemTimeCommand))
        {
        }

        /// <summary>
        /// The time is taken from the clock when the command is written, so a copy or clone sent
        /// later carries the later moment, not a value captured at construction.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            DateTime now = DateTime.UtcNow;
            writer.Write((UInt16)(now.Year));
            writer.Write((UInt16)(now.Month));
            // DayOfWeek is written as the enum's number, where Sunday is 0 and Saturday is 6.
            writer.Write((UInt16)(now.DayOfWeek));
            writer.Write((UInt16)(now.Day));
            writer.Write((UInt16)(now.Hour));
            writer.Write((UInt16)(now.Minute));
            writer.Write((UInt16)(now.Second));
            writer.Write((UInt16)(now.Millisecond));
            // Uses the system default zone from the TZDB provider. Its string form is the zone id,
            // such as "Europe/London".
            string id = DateTimeZoneProviders.Tzdb.GetSystemDefault().ToString();
            // The time zone id is sent with a terminating null character
            char[] temp = {'\0'};
            // The count is in characters and includes the terminator. For "Europe/London" (13
            // characters) the prefix is 14, followed by 26 bytes of id and 2 bytes for the null.
            writer.Write( id.Length + temp.Length);
            // Encoding.Unicode is UTF-16 little-endian, two bytes per character here. The byte
            // array is written raw, with no further length prefix.
            writer.Write( Encoding.Unicode.GetBytes( id ));
            writer.Write( Encoding.Unicode.GetBytes( temp ) );
        }

        public override object Clone()
        {
            var clonedCommand = new MercurySetCombinedSystemTimeCommand();
            clonedCommand.CopyFrom(this);
            return clonedCommand;
        }

        #endregion /* Methods */
    }

    /// <summary>
    /// Get-only request for the instrument's combined time. Its reply is read by
    /// MercuryGetCombinedSystemTimeResponse.
    /// </summary>
    public class MercuryGetCombinedSystemTime : MercuryCommand
    {
        #region Methods
        public MercuryGetCombinedSystemTime() : base(GenericCommands.MercuryGetCombinedSystemTime, InstrumentCommandType.GetOnly, nameof(MercuryGetCombinedSystemTime))
        {
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryGetCombinedSystemTime();
            clonedCommand.CopyFrom(this);
            return clonedCommand;
        }

        #endregion /* Methods */
    }

    public class MercuryGetCombinedSystemTimeResponse : MercuryResponse
    {
        #region Properties
        public ushort Year { get; set; }
        public ushort Month { get; set; }
        public ushort DayOfWeek { get; set; }
        public ushort Day { get; set; }
        public ushort Hour { get; set; }
        public ushort Minute { get; set; }
        public ushort Second { get; set; }
        public ushort Milliseconds { get; set; }
        public int TimeZoneLength { get; set; }
        /// <summary>
        /// Holds the zone id as read, including the trailing null that GetAsDateTime strips.
        /// </summary>
        public char[] TimeZone { get; set; }
        #endregion /* Properties */

        #region Methods
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Each field is read as a signed 16-bit value and reinterpreted as unsigned, so the
            // bit pattern is kept; for example, 0xFFFF becomes 65535.
            Year = (UInt16)reader.ReadInt16();
            Month = (UInt16)reader.ReadInt16();
            DayOfWeek = (UInt16)reader.ReadInt16();
            Day = (UInt16)reader.ReadInt16();
            Hour = (UInt16)reader.ReadInt16();
            Minute = (UInt16)reader.ReadInt16();
            Second = (UInt16)reader.ReadInt16();
            Milliseconds = (UInt16)reader.ReadInt16();
            TimeZoneLength = reader.ReadInt32();
            // Before any allocation, this rejects a negative count, and on a seekable stream a
            // count larger than the bytes left. Comparing against remaining bytes is a valid
            // bound, since every character takes at least one byte.
            if (TimeZoneLength < 0 ||
                (reader.BaseStream.CanSeek && TimeZoneLength > reader.BaseStream.Length - reader.BaseStream.Position))
            {
                throw new InvalidDataException($"Time zone length {TimeZoneLength} is out of range.");
            }
            TimeZone = new char[TimeZoneLength];
            for (int i = 0; i < TimeZoneLength; i++)
            {
                // Characters are decoded one at a time by the reader's own encoding,
                // TimeZoneLength times.
                TimeZone[i] = reader.ReadChar();
            }
        }

        public override string ToString()
        {
            return GetAsDateTime().ToString();
        }

        public DateTime GetAsDateTime()
        {
            // The device fields are treated as UTC. The DateTime constructor throws if any field
            // is out of range, for example Month 0 or Day 31 in April.
            DateTime readFromDevice = new DateTime(Year, Month, Day, Hour, Minute, Second, Milliseconds, DateTimeKind.Utc);
            //Mercury appends a null character at the end of the string
            char[] nullChar = { '\0' };
            // Drops the last character as the null terminator. An empty TimeZone makes the length
            // -1, and the string constructor throws.
            string zone = new string(TimeZone, 0, TimeZone.Length - nullChar.Length);
            // The TZDB indexer throws if the id is not a known zone.
            var tz = DateTimeZoneProviders.Tzdb[zone];
            // Converts the UTC instant to wall-clock time in that zone and returns it with
            // DateTimeKind.Unspecified.
            return Instant.FromDateTimeUtc(readFromDevice).InZone(tz).ToDateTimeUnspecified();
        }
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CommonComponents.General.CheckParameter.ForNull(o);
            var r = o as MercuryGetCombinedSystemTimeResponse;
            CommonComponents.General.CheckParameter.ForAsFailure(r);

            Year = r.Year;
            Month = r.Month;
            DayOfWeek = r.DayOfWeek;
            Day = r.Day;
            Hour = r.Hour;
            Minute = r.Minute;
            Second = r.Second;
            Milliseconds = r.Milliseconds;
            TimeZoneLength = r.TimeZoneLength;
            // The array reference is shared with the source, not duplicated, so both instances see
            // any later change to its elements.
            TimeZone = r.TimeZone;
        }

        public override object Clone()
        {
            var clonedResponse = new MercuryGetCombinedSystemTimeResponse();
            clonedResponse.CopyFrom(this);
            return clonedResponse;
        }

        #endregion /* Methods */
    }
}
