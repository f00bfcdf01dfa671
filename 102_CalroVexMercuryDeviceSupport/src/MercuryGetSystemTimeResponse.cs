using System;
using System.Linq;
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The response to the GetMercurySystemTime command
    /// </summary>
    public class MercuryGetSystemTimeResponse : MercuryResponse
    {
        /// <summary>
        /// Year
        /// </summary>
        public Int16 Year { get; set; }
        /// <summary>
        /// Month
        /// </summary>
        public Int16 Month { get; set; }
        /// <summary>
        /// Day of the week
        /// </summary>
        public Int16 DayOfWeek { get; set; }
        /// <summary>
        /// Day of the month
        /// </summary>
        public Int16 Day { get; set; }
        /// <summary>
        /// Hour
        /// </summary>
        public Int16 Hour { get; set; }
        /// <summary>
        /// Minute
        /// </summary>
        public Int16 Minute { get; set; }
        /// <summary>
        /// Second
        /// </summary>
        public Int16 Second { get; set; }
        /// <summary>
        /// Milliseconds
        /// </summary>
        public Int16 Milliseconds { get; set; }

        /// <summary>
        /// Read from binary data
        /// </summary>
        /// <param name="reader">Binary data reader</param>
        /// <param name="instrumentVersion">Version of the instrument (may be ignored)</param>
        /// <exception cref="InstrumentSupport.InstrumentItemFromBinaryException">Bad data read</exception>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base header must be read first because the date fields follow it directly in the
            // stream.
            base.ReadFromBinary(reader, instrumentVersion);

            // Eight Int16 fields are read in this exact order, matching the order the set time
            // commands write them; reordering would shift every field.
            Year = reader.ReadInt16();
            Month = reader.ReadInt16();
            DayOfWeek = reader.ReadInt16();
            Day = reader.ReadInt16();
            Hour = reader.ReadInt16();
            Minute = reader.ReadInt16();
            Second = reader.ReadInt16();
            Milliseconds = reader.ReadInt16();
        }

        /// <summary>
        /// Output the item in a printable format
        /// </summary>
        /// <returns>The item, for debug use only</returns>
        public override string ToString()
        {
            // DateTime throws ArgumentOutOfRangeException if the instrument sends an invalid date,
            // such as month 0 or day 31 in April, so the raw field values are printed in that case.
            try
            {
                DateTime dt = new DateTime(Year, Month, Day, Hour, Minute, Second, Milliseconds);

                return dt.ToString("MM/dd/yyyy HH:mm:ss.fff");
            }
            catch (ArgumentOutOfRangeException)
            {
                return string.Format("{0:00}/{1:00}/{2:0000} {3:00}:{4:00}:{5:00}.{6:000}",
                    Month, Day, Year, Hour, Minute, Second, Milliseconds);
            }
        }

        /// <summary>
        /// Copy from another instrument item (used for cloning), and that this object is not null
        /// </summary>
        /// <param name="o">Object to copy from</param>
        /// <exception cref="NullReferenceException">The object to copy from is null</exception>
        public override void CopyFrom(object o)
        {
            // The base copy runs before the type check, so a wrong-typed argument has already been
            // partly copied when ForAsFailure rejects it.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var r = o as MercuryGetSystemTimeResponse;
            CheckParameter.ForAsFailure(r);

            Year = r.Year;
            Month = r.Month;
            DayOfWeek = r.DayOfWeek;
            Day = r.Day;
            Hour = r.Hour;
            Minute = r.Minute;
            Second = r.Second;
            Milliseconds = r.Milliseconds;
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns>Clone as object</returns>
        public override object Clone()
        {
            var result = new MercuryGetSystemTimeResponse();

            result.CopyFrom(this);

            return result;
        }

    }
}
