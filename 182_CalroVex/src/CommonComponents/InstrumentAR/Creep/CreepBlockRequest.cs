/*
 * Builds the block-transfer command with a record count and turns each instrument reply into one
 * PtData record, which it passes to the PtDataReader given at construction. The reply count and
 * the not-ready flag are reset by Request, updated by ProcessReply for each reply, and read by
 * AllDataReceived to decide when the block is complete. The block is complete once the configured
 * number of data replies has arrived or a NOT READY reply ends it early. In the gap column, the
 * raw reading is replaced or converted using GapValue.
 */
using System;
using System.Collections.Generic;

using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    /// <summary>
    /// Implements a request to the Instrument PtBlock feature.
    /// </summary>
    internal class CreepBlockRequest : CommsRequest
    {
        /// <summary>
        /// Base command text; the MaximumRecordCount setter appends the record count to it to form
        /// the command actually sent.
        /// </summary>
        private const string PtBlockCommand = "PTBLK";
       
        private int _maxRecordCount;
        private int _replyCount;
        private bool _notReadyReceived;
        private GapValue _gapValue = GapValue.InvalidGap;

        private readonly PtDataReader _dataStore;

        const string NotReadyReply = "NOT READY";

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CreepBlockRequest"/> class.
        /// </summary>
        /// <param name="requestFlags">The request flags.</param>
        /// <param name="instrument">The instrument.</param>
        /// <param name="dataFlags">The data flags.</param>
        /// <param name="dataStore">The class where the data is sent.</param>
        public CreepBlockRequest(CommsRequestFlags requestFlags, ArInstrument instrument, PtDataReader dataStore, DataConfigureSettings dataFlags)
            : base(PtBlockCommand, requestFlags, instrument)
        {
            CheckParameter.ForNull(dataStore);
            // Goes through the property setter, so the count is range-checked and Command is
            // rebuilt before the first Request.
            MaximumRecordCount = 50;
            _dataStore = dataStore;
            DataFlags = dataFlags;
        }
        #endregion

        #region Properties
        public int MaximumRecordCount
        {
            get { return _maxRecordCount; }
            set
            {
				// Only counts from 10 to 500 are accepted; the check runs before the field or
				// Command changes.
				CheckParameter.ForOutOfRange(value, 10, 500);
                _maxRecordCount = value;
                Command = PtBlockCommand + " " + FormatValueForComms(_maxRecordCount);
            }
        }

        public override bool AllDataReceived
        {
            get
            {
                // A NOT READY reply ends the block at once, even if fewer than MaximumRecordCount
                // data replies have arrived.
                if(_notReadyReceived)
                    return true;

                return _replyCount >= MaximumRecordCount;
            }
        }

        public GapValue GapValue
        {
            get { return _gapValue; }
            set { _gapValue = value; }
        }

        private DataConfigureSettings DataFlags { get; set; }
        #endregion

        /// <summary>
        /// Sends the request to the instrument.
        /// </summary>
        public override ActualCommsError Request()
        {
            // Both counters are reset so a reused request counts each block from zero.
            _replyCount = 0;
            _notReadyReceived = false;
            return base.Request();
        }

        /// <summary>
        /// Processes a reply from the instrument.
        /// </summary>
        /// <param name="reply">The instrument reply, after the '+'.</param>
        protected override ArCommsErrorCode ProcessReply(string reply)
        {
            ArCommsErrorCode error = ArCommsErrorCode.None;

            PtData dataRecord;
            // NOT READY is matched without regard to case; it stores an empty PtData record but
            // does not add to the reply count.
            if (string.Compare(reply, NotReadyReply, StringComparison.OrdinalIgnoreCase) == 0)
            {
                _notReadyReceived = true;
                dataRecord = new PtData();
            }
            else
            {
                string[] words = SplitReply(reply);
                System.Collections.Generic.List<double> dataList = new System.Collections.Generic.List<double>();
                for (int i = 0; i < words.Length; i++)
                {
                    double value;
                    if (TryParse(words[i], out value))
                    {
                        // For the gap column only: when GapValue is not valid the parsed number is
                        // discarded and InstrumentGap is used; otherwise, for example, a reading
                        // of 1500 becomes 0.0015 plus the current gap offset.
                        if (i == PtRequestIndex.Gap)
                        {
                            if (!GapValue.IsGapValid)
                                value = GapValue.InstrumentGap;
                            else
                            {
                                value /= 1000000;  // microns to meters
                                value += ArGapControl.CurrentGapValueDefinition.Offset;    
                            }
                        }
                        dataList.Add(value);
                    }
                    else
                    {
                        // Parsing stops at the first word that is not a number, and InvalidReply
                        // is returned to the caller.
                        error = ArCommsErrorCode.InvalidReply;
                        break;
                    }
                }

                if (error == ArCommsErrorCode.None)
                {
                    // Four NaN entries are appended after the parsed values, but only when every
                    // word parsed.
                    dataList.Add(double.NaN);
                    dataList.Add(double.NaN);
                    dataList.Add(double.NaN);
                    dataList.Add(double.NaN);
                }

                dataRecord = new PtData(dataList, DataFlags, 7);
                // Every reply other than NOT READY is counted, including one that failed to parse.
                _replyCount++;
            }

            _dataStore.AddData(dataRecord);
            return error;
        }
    }
}
