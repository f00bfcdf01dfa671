using System;
using System.IO;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer
{
    /// <summary>
    /// MercuryTransducerGetWeightCalResultsResponse Class. Used to get weight calibration results data from the UC.
    /// </summary>
    public class MercuryTransducerGetWeightCalResultsResponse : MercuryResponse
    {
        /// <summary>
        /// Percentage Error of the low weight measure
        /// </summary>
        public float LowRangePercentError { get; set; }

        /// <summary>
        /// Percentage Error of the high weight measure
        /// </summary>
        public float HighRangePercentError { get; set; }

        /// <summary>
        /// Time that the weight was applied.
        /// </summary>
        private DateTime TimeApplied { get; set; }

        /// <summary>
        /// Read from binary
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The low and high errors are two 4-byte floats, read in this order right after the
            // base fields.
            LowRangePercentError = reader.ReadSingle();
            HighRangePercentError = reader.ReadSingle();

            // This field was not present in original release of software, was added after a subsequent release.
            // We must now check to see what instrument version this output (1.01) was created with (1.00?) to determine
            // if this field is present. Version 1.00 results before the change, version 1.01 results after the change. 
            if (instrumentVersion >= (uint)1)
            {
                // The time is only read when instrumentVersion is 1 or more. Below that, no bytes
                // are consumed and TimeApplied stays at DateTime's default. The 8-byte value is
                // decoded with DateTime.FromBinary, so it keeps its DateTimeKind.
                DateTime timeAppplied = DateTime.FromBinary(reader.ReadInt64());

                TimeApplied = timeAppplied;
            }
        }

        /// <summary>
        /// ToString override for debugging purposes
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // The "F" pattern prints the full date and long time in the current culture, so the
            // text differs between machines.
            builder.AppendFormat("LowRangePercentError: {0}, HighRangePercentError: {1} TimeApplied: {2}",
                LowRangePercentError, HighRangePercentError, TimeApplied.ToString("F"));
            builder.AppendLine();
            return builder.ToString();
        }

        /// <summary>
        /// CopyFrom - needed for Cloning.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            MercuryTransducerGetWeightCalResultsResponse commandResponse = o as MercuryTransducerGetWeightCalResultsResponse;
            CheckParameter.ForAsFailure(commandResponse);

            LowRangePercentError = commandResponse.LowRangePercentError;
            HighRangePercentError = commandResponse.HighRangePercentError;
            // The time is copied even though it is private, so a clone keeps the timestamp read
            // from the stream.
            TimeApplied = commandResponse.TimeApplied;
        }

        /// <summary>
        /// Clone Method for this command
        /// </summary>
        public override object Clone()
        {
            MercuryTransducerGetWeightCalResultsResponse newCommand = new MercuryTransducerGetWeightCalResultsResponse();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }
}
