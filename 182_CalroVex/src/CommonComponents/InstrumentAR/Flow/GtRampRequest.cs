/*
 * Parses one reply to the "GTRAMP" request into the typed properties of the base request and into
 * a list of raw values. ProcessReply splits the reply, reads each base signal enabled in DataFlags
 * from a fixed position, then reads each enabled diagnostic temperature from a position that
 * IndexOf derives from the flags. The derived positions are cached in fields across replies, while
 * ReplyValues is rebuilt on every reply and backs Count and GetValue.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// Provide process specific details for getting a GT data point
    /// </summary>
    internal class GtRampRequest : FlowRequest
    {
        #region Private constants

        /// <summary>
        /// Fixed positions in the split reply for the base signals; each is read only when its
        /// DataFlags bit is set, but its position does not shift when earlier signals are off.
        /// </summary>
        private const int OffsetTime = 0;

        private const int OffsetTemperature = 1;

        private const int OffsetTorque = 2;

        private const int OffsetVelocity = 3;

        private const int OffsetNormalForce = 4;

        private const int OffsetDisplacement = 5;

        private const int OffsetGap = 6;

        #endregion

        #region Private fields

        /// <summary>
        /// Cached positions of the diagnostic signals, where -1 means not yet worked out; each is
        /// set on the first reply that carries its flag and reused for every later reply.
        /// </summary>
        private int _offsetUppHeatSinkTemperature = -1;

        private int _offsetLppHeatSinkTemperature = -1;

        private int _offsetCirculatorSetTemperature = -1;

        private int _offsetCirculatorTemperature = -1;

        #endregion

        /// <summary>
        /// Initializes a new instance of the GtRampRequest class
        /// </summary>
        /// <param name="requestFlags">Allow overrides of request default settings</param>
        /// <param name="instrument">The instrument to send messages to</param>
        public GtRampRequest(CommsRequestFlags requestFlags, ArInstrument instrument)
            : base("GTRAMP", requestFlags, instrument)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GtRampRequest class
        /// CAUTION: Do not use this form of the method.
        /// </summary>
        protected GtRampRequest()
        {
        }

        /// <summary>
        /// Gets the allocated size of the data collected (={LastIndex}+1)
        /// </summary>
        public override int Count
        {
            // Zero until a reply has been processed; after that it is the number of fields in the
            // latest reply.
            get { return ReplyValues != null ? ReplyValues.Count : 0; }
        }

        private List<double> ReplyValues { get; set; }

        /// <summary>
        /// Gives the position of a signal among the packed reply fields, or -1 when its flag is not
        /// in DataFlags.
        /// </summary>
        private int IndexOf(DataConfigureSettings signal)
        {
            if ((DataFlags & signal) == 0)
            {
                return -1;
            }
            else
            {
                // Counts the DataFlags bits set below the signal's lowest bit. For example, with
                // DataFlags bits 0, 1, 2 and 5 set and the signal at bit 5, bits 0 to 2 give a
                // count of 3. The loop always ends because the check above proves the signal
                // shares a set bit with DataFlags.
                int count = 0;
                int index = 0;
                while (((Int64)signal & (1L << index)) == 0)
                {
                    if (((Int64)DataFlags & (1L << index)) > 0)
                    {
                        ++count;
                    }
                    ++index;
                }

                return count;
            }
        }

        public override double GetValue(int index)
        { /* returns the requested value from the data point or double.NaN if there is no data at the requested index */
            // Gives NaN before any reply; an index outside the latest reply makes the List indexer
            // throw.
            return ReplyValues != null ? ReplyValues[index] : Double.NaN;
        }

        /// <summary>
        /// Base parser result from the instrument
        /// </summary>
        /// <param name="reply">The response</param>
        /// <returns>Value to show whether the data parsed successfully</returns>
        protected override ArCommsErrorCode ProcessReply(string reply)
        {
            string[] data = SplitReply(reply);
            // A new list for each reply, so values from an earlier reply never remain.
            ReplyValues = new List<double>();

            #region Config settings

            if ((DataFlags & DataConfigureSettings.Time) != 0)
            {
                Time = ReadValue(data[OffsetTime]);
            }
            if ((DataFlags & DataConfigureSettings.Temperature) != 0)
            {
                Temperature = ReadValue(data[OffsetTemperature]);
            }
            if ((DataFlags & DataConfigureSettings.Torque) != 0)
            {
                Torque = ReadValue(data[OffsetTorque]);
            }
            if ((DataFlags & DataConfigureSettings.Velocity) != 0)
            {
                Velocity = ReadValue(data[OffsetVelocity]);
            }
            if ((DataFlags & DataConfigureSettings.NormalForce) != 0)
            {
                NormalForce = ReadValue(data[OffsetNormalForce]);
            }
            if ((DataFlags & DataConfigureSettings.Encoder) != 0)
            {
                Displacement = ReadValue(data[OffsetDisplacement]);
            }
            if ((DataFlags & DataConfigureSettings.Gap) != 0)
            {
                // The reply gives the gap in microns; scaling by 0.000001 gives metres, and the
                // current gap offset is then added.
                Gap = (ReadValue(data[OffsetGap])) * 0.000001 + ArGapControl.CurrentGapValueDefinition.Offset;  /* Convert from microns */
            }

            #endregion

            #region Diagnostic settings

            if ((DataFlags & DataConfigureSettings.GTUppHeatSinkTemperature) != 0)
            {
                if (-1 == _offsetUppHeatSinkTemperature)
                {
                    // IndexOf depends only on DataFlags, so it runs once per signal and the result
                    // is kept.
                    _offsetUppHeatSinkTemperature = IndexOf(DataConfigureSettings.GTUppHeatSinkTemperature);
                }

                // The range check skips the value, leaving the property unchanged, when the reply
                // has fewer fields than the worked-out position.
                if ((_offsetUppHeatSinkTemperature >= 0) && (_offsetUppHeatSinkTemperature < data.Length))
                {
                    UppHeatSinkTemperature = ReadValue(data[_offsetUppHeatSinkTemperature]);
                }
            }

            if ((DataFlags & DataConfigureSettings.GTLppHeatSinkTemperature) != 0)
            {
                if (-1 == _offsetLppHeatSinkTemperature)
                {
                    _offsetLppHeatSinkTemperature = IndexOf(DataConfigureSettings.GTLppHeatSinkTemperature);
                }

                if ((_offsetLppHeatSinkTemperature >= 0) && (_offsetLppHeatSinkTemperature < data.Length))
                {
                    LppHeatSinkTemperature = ReadValue(data[_offsetLppHeatSinkTemperature]);
                }
            }

            if ((DataFlags & DataConfigureSettings.GTCirculatorSetTemperature) != 0)
            {
                if (-1 == _offsetCirculatorSetTemperature)
                {
                    _offsetCirculatorSetTemperature = IndexOf(DataConfigureSettings.GTCirculatorSetTemperature);
                }

                if ((_offsetCirculatorSetTemperature >= 0) && (_offsetCirculatorSetTemperature < data.Length))
                {
                    CirculatorSetTemperature = ReadValue(data[_offsetCirculatorSetTemperature]);
                }
            }

            if ((DataFlags & DataConfigureSettings.GTCirculatorTemperature) != 0)
            {
                if (-1 == _offsetCirculatorTemperature)
                {
                    _offsetCirculatorTemperature = IndexOf(DataConfigureSettings.GTCirculatorTemperature);
                }

                if ((_offsetCirculatorTemperature >= 0) && (_offsetCirculatorTemperature < data.Length))
                {
                    CirculatorTemperature = ReadValue(data[_offsetCirculatorTemperature]);
                }
            }

            #endregion

            // Stores every field in reply order, applying only the micron scaling at the gap
            // position and not the gap offset used for Gap.
            for (int i = 0; i < data.Length; ++i)
            {
                double value = ReadValue(data[i]);
                ReplyValues.Add((i == OffsetGap) ? (value * 0.000001) : value);  /* Convert gap from microns */
            }

            // The base handler runs only after all properties and ReplyValues are filled from this
            // reply.
            return base.ProcessReply(reply);
        }

        private static double ReadValue(string text)
        {
            // Case-insensitive "UNKNOWN" becomes NaN, so an unknown reading stays distinct from
            // text that fails to parse.
            if (String.Compare(text, "UNKNOWN", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Double.NaN;
            }
            else
            {
                double value;
                if (CommsRequest.TryParse(text, out value))
                {
                    return value;
                }
            }

            // Text that is neither "UNKNOWN" nor parseable becomes negative infinity.
            return Double.NegativeInfinity;
        }
    }
}
