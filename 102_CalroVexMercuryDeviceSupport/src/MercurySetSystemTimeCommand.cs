using System;
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The SetMercurySystemTime command
    /// </summary>
    public class MercurySetSystemTimeCommand : MercuryCommand
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public MercurySetSystemTimeCommand() : base(65537u, InstrumentCommandType.Action, "MercurySetSystemTimeCommand") { }

        /// <summary>
        /// Write to binary data
        /// </summary>
        /// <param name="writer">Binary data writer</param>
        /// <param name="instrumentVersion">Version of the instrument (may be ignored)</param>
        /// <exception cref="InstrumentSupport.InstrumentItemToBinaryException">Bad data writes</exception>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // Local time is taken at the moment of writing, not when the command was built, so a
            // clone sends the time of its own write.
            var now = DateTime.Now;
            // Each field is written as UInt16, two bytes, in the same order the get response reads
            // them back.
            writer.Write((UInt16)now.Year);
            writer.Write((UInt16)now.Month);
            // DayOfWeek counts Sunday as 0 and Saturday as 6.
            writer.Write((UInt16)now.DayOfWeek);
            writer.Write((UInt16)now.Day);
            writer.Write((UInt16)now.Hour);
            writer.Write((UInt16)now.Minute);
            writer.Write((UInt16)now.Second);
            writer.Write((UInt16)now.Millisecond);
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns>Clone as object</returns>
        public override object Clone()
        {
            var result = new MercurySetSystemTimeCommand();

            result.CopyFrom(this);

            return result;
        }
    }
}
