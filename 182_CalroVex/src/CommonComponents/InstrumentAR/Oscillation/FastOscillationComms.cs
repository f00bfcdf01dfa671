/*
 * Requests fast oscillation data from the instrument in blocks and turns each reply line into a
 * point holding time, torque, amplitude and phases. The block size is part of the command text,
 * and ProcessReply adjusts it for the next block: a full block grows it by ten, and a NOT READY
 * reply that arrives early shrinks it by ten, down to ten. Request clears the three completion
 * flags before the base sends the command, and ProcessReply sets them as replies arrive. GetData
 * parses the stored replies only when the block is complete and clears them afterwards, so each
 * Request pairs with one GetData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// A communication request that can parse the fast oscillation data contents as well as the normal reply data.
    /// </summary>
    internal class FastOscillationComms : CommsRequest
    {
        #region Constants

        /// <summary>
        /// Starting block size. Every block size must be at least MinimumBlockSize, which is also
        /// the step by which ProcessReply grows or shrinks the block.
        /// </summary>
        private const int DefaultBlockSize = 50;
        private const int MinimumBlockSize = 10;

        /// <summary>
        /// Column positions within one split reply line. A line needs more than AmplitudeSineIndex
        /// items before it is parsed.
        /// </summary>
        private const int TimeIndex = 0;
        private const int TorqueCosineIndex = 1;
        private const int TorqueSineIndex = 2;
        private const int AmplitudeCosineIndex = 3;
        private const int AmplitudeSineIndex = 4;
        /// <summary>
        /// Replies that end a block before it fills: NotReadyReply when the instrument has no more
        /// data for now, and the termination text when the data stream has finished.
        /// </summary>
        private const string NotReadyReply = "NOT READY";
        private const string FastOscillationBlockCommand = "FOBLK";
        private const string FastOscillationBlockTerminationText = "*END*";

        #endregion

        /// <summary>
        /// Set by ProcessReply once the block is finished, and reset by Request and ClearReplies.
        /// </summary>
        private bool _allDataReceived;
        private int _blockSize;

        #region Constructors

        public FastOscillationComms(ArInstrument instrument)
            : base(instrument)
        {
            // Assigning through the property validates the size and also builds the command text.
            BlockSize = DefaultBlockSize;
        }

        /// <summary>
        /// Leaves the block size at zero and sets no command, unlike the public constructor.
        /// </summary>
        protected FastOscillationComms()
        {
            // Do nothing
        }

        #endregion

        #region Instance Properties

        public override bool AllDataReceived
        {
            get
            {
                return _allDataReceived;
            }
        }

        /// <summary>
        /// True after either NOT READY or *END*. DataTerminationReceived is true only after *END*.
        /// </summary>
        public bool NotReadyReceived { get; private set; }

        public bool DataTerminationReceived { get; private set; }

        protected int BlockSize
        {
            get
            {
                return _blockSize;
            }
            set
            {
                // Sizes below ten are rejected before anything is stored, so the command never
                // asks for fewer lines than that.
                CheckParameter.ForMinimum(value, MinimumBlockSize);
                _blockSize = value;

                // Rebuilding the command here is what lets ProcessReply change the next block's
                // size. For example, after a full block of 50 the command becomes FOBLK followed
                // by the formatted 60.
                base.Command = FastOscillationBlockCommand + " " + FormatValueForComms(_blockSize);
            }
        }

        #endregion

        #region Instance Methods

        public override ActualCommsError Request()
        {
            // Flags from the previous block must be cleared first, or a leftover true would mark
            // the new block complete at once.
            _allDataReceived = false;
            NotReadyReceived = false;
            DataTerminationReceived = false;

            return base.Request();
        }

        /// <summary>
        /// Get the data from the instrument.
        /// </summary>
        /// <param name="phaseCorrection">[in] The phase correction factor.</param>
        /// <param name="failReason">[out] The reason the request did not succeed.</param>
        /// <returns>The list of data.</returns>
        /// <seealso cref="AllDataReceived"/>
        /// <seealso cref="FailReason"/>
        /// <seealso cref="FailDetail"/>
        /// <seealso cref="FailCommand"/>
        public List<FastDataPoint> GetData(double phaseCorrection, out ActualCommsError failReason)
        {
            List<FastDataPoint> parsedData = new List<FastDataPoint>();
            failReason = ActualCommsError.NoError;

            // Before a block is complete, the list comes back empty with NoError.
            if (_allDataReceived)
            {
                for (int i = 0; i < ReplyCount; ++i)
                {
                    string[] items = SplitReply(i);
                    // Every item on the line must parse as a number, not only the first five.
                    if (items.Length > AmplitudeSineIndex)
                    {
                        double[] values = new double[items.Length];
                        bool allConverted = true;
                        for (int valueIndex = 0; valueIndex < values.Length; ++valueIndex)
                        {
                            if (!TryParse(items[valueIndex], out values[valueIndex]))
                            {
                                allConverted = false;
                            }
                        }

                        // Make sure all items were parsed correctly
                        if (allConverted)
                        {
                            // Torque and amplitude come from their cosine and sine pairs. The
                            // final phase combines the displacement and torque phases with the
                            // caller's correction, and both raw phases are also kept in the point.
                            double torque = ArOscillationPoint.CalculateValue(values[TorqueCosineIndex], values[TorqueSineIndex]);
                            double amplitude = ArOscillationPoint.CalculateValue(values[AmplitudeCosineIndex], values[AmplitudeSineIndex]);
                            double phaseTorque = ArOscillationPoint.CalculatePhase(values[TorqueCosineIndex], values[TorqueSineIndex]);
                            double phaseDisplacement = ArOscillationPoint.CalculatePhase(values[AmplitudeCosineIndex], values[AmplitudeSineIndex]);
                            double phase = ArOscillationPoint.CalculatePhase(phaseDisplacement, phaseTorque, phaseCorrection);

                            FastDataPoint point = new FastDataPoint(values[TimeIndex], torque, amplitude, phase, phaseTorque, phaseDisplacement);
                            parsedData.Add(point);
                        }
                        else
                        {
                            failReason = new ActualCommsError(ArCommsErrorCode.InvalidCommsReply,
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.InvalidCommsReply, base.Command, GetReply(i)),
                                    base.Command);
                            // Points parsed before the bad line are still returned, together with
                            // the error.
                            break;
                        }
                    }
                    else
                    {
                        failReason = new ActualCommsError(ArCommsErrorCode.InvalidCommsReply,
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.InvalidCommsReply, base.Command, GetReply(i)),
                                base.Command);
                        break;
                    }
                }
            }

            // Runs on every path and also resets AllDataReceived, so a second call without a new
            // Request returns an empty list.
            ClearReplies();

            return parsedData;
        }

        protected override ArCommsErrorCode ProcessReply(string reply)
        {
            CheckParameter.ForNull(reply);
            ArCommsErrorCode returnValue;

            // Disable firmware error checking
            if (reply == NotReadyReply)
            {
                NotReadyReceived = true;
                _allDataReceived = true;
                // The FOC doesn't seem to reply very fast, and we miss it sometimes if our block size is too small.
                // This adapts the next block size if desired.
                if (ReplyCount < _blockSize / 2)
                {
                    BlockSize = Math.Max(MinimumBlockSize, _blockSize - MinimumBlockSize);
                }

                returnValue = ArCommsErrorCode.None;
            }
            else if (reply == FastOscillationBlockTerminationText)
            {
                // The end text sets both not-ready and terminated, and completes the block.
                NotReadyReceived = true;
                _allDataReceived = true;
                DataTerminationReceived = true;

                returnValue = ArCommsErrorCode.None;
            }
            else
            {
                // Ordinary data lines go to the base for storage and error checking.
                returnValue = base.ProcessReply(reply);

                // A full block makes the next request ten lines larger, for example 50 becomes 60.
                if (ReplyCount == _blockSize)
                {
                    _allDataReceived = true;
                    BlockSize += MinimumBlockSize;
                }
            }

            return returnValue;
        }

        protected override void ClearReplies()
        {
            // Keeps the completion flag consistent with the now empty reply list.
            _allDataReceived = false;

            base.ClearReplies();
        }

        #endregion

        #region Nested type: FastDataPoint

        /// <summary>
        /// Immutable result of one parsed reply line. Phase is the corrected phase, and the raw
        /// phases are the uncorrected torque and displacement phases.
        /// </summary>
        public struct FastDataPoint
        {
            private readonly double _time;
            private readonly double _torque;
            private readonly double _amplitude;
            private readonly double _phase;
            private readonly double _rawPhaseTorque;
            private readonly double _rawPhaseDisplacement;

            public FastDataPoint(double time, double torque, double amplitude, double phase, double rawPhaseTorque, double rawPhaseDisplacement)
            {
                _time = time;
                _torque = torque;
                _amplitude = amplitude;
                _phase = phase;
                _rawPhaseTorque = rawPhaseTorque;
                _rawPhaseDisplacement = rawPhaseDisplacement;
            }

            public double Time
            {
                get { return _time; }
            }

            public double Torque
            {
                get { return _torque; }
            }

            public double Amplitude
            {
                get { return _amplitude; }
            }

            public double Phase
            {
                get { return _phase; }
            }

            public double RawPhaseTorque
            {
                get { return _rawPhaseTorque; }
            }

            public double RawPhaseDisplacement
            {
                get { return _rawPhaseDisplacement; }
            }
        }

        #endregion
    }
}
