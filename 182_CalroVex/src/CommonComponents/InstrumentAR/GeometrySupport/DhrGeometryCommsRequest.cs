using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;
using static CalroVex.Utils.MainApp;

using System;
using System.Globalization;
using System.Text;
using System.Threading;

namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
    /// <summary> Handler for reading/writing DHR geometry data. </summary>
    internal class DhrGeometryCommsRequest : CommsRequest
    {
        /// <summary> The default number of DHR geometry data items to send at a time in a batch. </summary>
        private const int DefaultDhrGeometrySetionChunkSize = 1000;

        /// <summary> The default interval in milliseconds to wait before sending the next chunk of geometry data. </summary>
        private const int DefaultIntervalMsBetweenSendingChunks = 5;
        
        /// <summary> Preference key for the number of DHR geometry data items to send at a time. </summary>
        private const string GEOMWR_DhrGeometrySetionChunkSizeKey = "GEOMWR_DhrGeometrySetionChunkSize";

        /// <summary> Preference key for the interval in milliseconds to wait before sending the next chunk of geometry data. </summary>
        private const string GEOMWR_IntervalMsBetweenSendingChunksKey = "GEOMWR_IntervalMsBetweenSendingChunks";

        /// <summary> Whether all data of a read request have been received. </summary>
        private bool _dataReceived;

        /// <summary> Value cached from preferences for the number of DHR geometry data items to send at a time in a batch. </summary>
        private readonly int _dhrGeometrySetionChunkSize;

        /// <summary> Value cached from preferences for the interval in milliseconds to wait before sending the next chunk of geometry data. </summary>
        private readonly int _intervalMsBetweenSendingChunks;

        /// <summary> A class which supplies values for GEOMWR and GEOMRD. </summary>
        /// <param name="requestFlags"> The initial flags to apply to the request. </param>
        /// <param name="instrument"> The instrument to execute the request on. </param>
        public DhrGeometryCommsRequest(CommsRequestFlags requestFlags, ArInstrument instrument)
            : base("GEOMRD", requestFlags, instrument)
        {
            Instrument = instrument;
            // Chunk size and interval are read once per request from the "AR" user preferences,
            // falling back to 1000 items' worth of text and 5 ms when no setting exists.
            _dhrGeometrySetionChunkSize = (int)App.Prefs.GetUserSetting("AR", GEOMWR_DhrGeometrySetionChunkSizeKey, DefaultDhrGeometrySetionChunkSize);
            _intervalMsBetweenSendingChunks = (int)App.Prefs.GetUserSetting("AR", GEOMWR_IntervalMsBetweenSendingChunksKey, DefaultIntervalMsBetweenSendingChunks);
        }

        /// <summary> A class which supplies values for GEOMWR and GEOMRD. </summary>
        /// <param name="instrument"> The instrument to execute the request on.  </param>
        public DhrGeometryCommsRequest(ArInstrument instrument)
            : base(instrument)
        {
            // This constructor path goes through the base constructor that takes no command, so
            // the read command is set here to match the other constructor.
            Command = "GEOMRD";
            Instrument = instrument;
            _dhrGeometrySetionChunkSize = (int)App.Prefs.GetUserSetting("AR", GEOMWR_DhrGeometrySetionChunkSizeKey, DefaultDhrGeometrySetionChunkSize);
            _intervalMsBetweenSendingChunks = (int)App.Prefs.GetUserSetting("AR", GEOMWR_IntervalMsBetweenSendingChunksKey, DefaultIntervalMsBetweenSendingChunks);
        }

        // ReSharper disable once UnusedMember.Global
        // needed for serialization
        protected DhrGeometryCommsRequest()
        {
        }

        /// <summary> The instrument to execute the request on. </summary>
        private ArInstrument Instrument { get; set; }

        /// <summary> The comms request is supported. </summary>
        public bool IsCommsSupported
        {
            get
            {
                return Instrument != null && Instrument.IsDhrInstrument;
            }
        }

        /// <summary> The parsed geometry data. </summary>
        public DhrGeometryData DhrData { get; set; }

        /// <summary> The Geometry to send to the instrument if not null. </summary>
        public RheologyGeometry Geometry { get; set; }

        /// <summary> Is the current comms request a read request? </summary>
        private bool Reading { get; set; }

        /// <summary> Is the comms request reading a section of its items? </summary>
        private bool ReadingSectionItems { get; set; }

        /// <summary> Gets or sets the section count. </summary>
        /// <value> The section count. </value>
        private int SectionCount { get; set; }

        /// <summary> Gets or sets the zero-origin index of the next DhrGeometryData item to read. </summary>
        private int ItemIndex { get; set; }

        /// <summary> Test whether all data have been received, specialized to handle *GEOMRD* which returns a variable number of lines. </summary>
        public override bool AllDataReceived
        {
            get
            {
                // Reading GEOMRD requires special processing as the amount of data returned is variable.
                if (Reading)
                {
                    // A read returns a variable number of lines, so completion comes from the
                    // section parser (a negative section count) rather than from the base reply
                    // count.
                    return _dataReceived;
                }

                return base.AllDataReceived;
            }
        }

        /// <summary> Read geometry data from the instrument.  </summary>
        /// <returns> The command error etc. </returns>
        public ActualCommsError ReadGeometryData()
        {
            Command = "GEOMRD";
            return Request();
        }

        /// <summary> Write geometry data to the instrument. </summary>
        /// <returns> The command error etc. </returns>
        public ActualCommsError WriteGeometryData()
        {
            // A write streams every section before the single reply arrives, so the timeout is
            // stretched to 300000 ms and exactly one reply is expected.
            TimeoutTime = 300000;  // 5 minutes
            ExpectedReplyCount = 1;
            Command = "GEOMWR";
            return Request();
        }

        /// <summary> Execute the request. </summary>
        /// <param name="commandToSend"> The command to send to the instrument. </param>
        /// <returns> An ActualCommsError. </returns>
        public override ActualCommsError Request(string commandToSend)
        {
            CheckParameter.ForNullOrEmpty(commandToSend, null);

            // Resetting the completion flag, the mode and the read buffer happens under the
            // request lock so a concurrent reply cannot be parsed against a half-reset state.
            lock (Key)
            {
                _dataReceived = false;
                Reading = commandToSend.StartsWith("GEOMRD");
                if (Reading)
                {
                    // Each read starts from an empty collection; sections are appended as their
                    // count lines arrive.
                    DhrData = new DhrGeometryData();
                    ReadingSectionItems = false;
                }

                return base.Request(commandToSend);
            }
        }

        /// <summary> Send the command and, when writing, the geometry data to the instrument. </summary>
        /// <param name="text"> The command text. </param>
        /// <returns> true if the data was sent. </returns>
        protected override bool SendCommand(string text)
        {
            // Send the command, then for GEOMWR send the geometry data sections.
            bool commandSent = base.SendCommand(text);
            // Geometry data is only streamed after the command itself was written; a failed
            // command write returns false with nothing else sent.
            if (commandSent)
            {
                if (!Reading)
                {
                    // With no previously read data, two empty sections are made so the geometry
                    // values have the two slots that CopyGeometryValues fills.
                    if ((DhrData == null) && (Geometry != null))
                    {
                        DhrData = new DhrGeometryData();
                        DhrData.AddSection(new DhrGeometrySection());  // add first (Geometry) section
                        DhrData.AddSection(new DhrGeometrySection());  // add second (Geometry) section
                    }

                    // The display buffer setting is saved so it can be restored after bulk
                    // sections have been sent with display updates suppressed.
                    bool tempBufferEnabled = Comms.CommsDisplayBufferUpdateEnabled;

                    if (DhrData != null)
                    {
                        CopyGeometryValues();

                        // Sending stops at the first failed section write; the terminator is then
                        // not sent.
                        for (int i = 0; i < DhrData.Count && commandSent; ++i)
                        {
                            commandSent = SendSectionItems(DhrData[i]);
                            // After the fourth section (index 3) the comms display stops updating,
                            // so large trailing sections are not echoed line by line.
                            if (i > 2)
                            {
                                Comms.CommsDisplayBufferUpdateEnabled = false;
                            }
                        }
                    }

                    Comms.CommsDisplayBuffer.Add("...");
                    Comms.CommsDisplayBufferUpdateEnabled = tempBufferEnabled;
                    if (commandSent)
                    {
                        // A section count of -1 tells the instrument that no more sections follow;
                        // the read parser treats a negative count the same way.
                        commandSent = Comms.Write(MakeCommandToSend("-1"));  // no more data
                    }
                }
            }

            return commandSent;
        }

        /// <summary> Sends the item count and the items of a geometry section in chunks. </summary>
        /// <param name="section"> The geometry section. </param>
        /// <returns> true if the data was sent. </returns>
        private bool SendSectionItems(DhrGeometrySection section)
        {
            int sectionCount = section.Count;
            // Each section is sent as its item count followed by its items, all accumulated in one
            // buffer that is flushed in chunks.
            var sendCommand = new StringBuilder(MakeCommandToSend(sectionCount.ToString(CultureInfo.InvariantCulture)));
            for (int i = 0; i < sectionCount; i++)
            {
                sendCommand.Append(MakeCommandToSend(section[i]));
                // The chunk limit compares characters, not items: with the default 1000, the
                // buffer is written once it reaches 1000 characters, so a chunk can exceed the
                // limit by up to one item.
                if (sendCommand.Length >= _dhrGeometrySetionChunkSize)
                {
                    if (!Comms.Write(sendCommand.ToString()))
                    {
                        return false;
                    }

                    sendCommand.Clear();
                    //Give Instrument time to digest data before sending the next chunk.
                    Thread.Sleep(_intervalMsBetweenSendingChunks);
                }
            }

            // Sends any remainder; an empty buffer counts as success.
            return sendCommand.Length <= 0 || Comms.Write(sendCommand.ToString());
        }

        /// <summary>
        /// Copies geometry dimension values into the first two data items of a DhrGeometryData collection.
        /// </summary>
        private void CopyGeometryValues()
        {
            if (Geometry != null && DhrData.Count > 1)
            {
                // The second section is padded to at least five items so the indexed writes below
                // have slots to fill.
                while (DhrData[1].Count < 5)
                {
                    DhrData[1].AddItem("0");
                }

                // There are two geometry sections in the DhrGeometryData collection.
                // They should have the same geometry values, one is in TRIOS units and the
                // other is in instrument units, so the geometry constraints can be detected.
                // The 'geometry constraints' are what the instrument should use if the gap
                // ever reaches sample contact.  In TRIOS the unit is still set to mm and
                // the values are presented as such.
                //
                // The instrument normally presents factors in instrument units (i.e. NOT being
                // converted to TRIOS units), but this is a special case and TRIOS always
                // presents them in TRIOS units.  the geometry constraints are only sent back
                // as instrument as they are only used by the instrument.

                if (Geometry.ShowLinearConstants && !GeometryArHelper.IsOSP(Geometry.Type))
                {
                    DhrData.SetTriosDataItem(RheologyGeometrySectionIndex.StressFactor, Geometry.LinearStressConstant);
                    DhrData.SetTriosDataItem(RheologyGeometrySectionIndex.StrainFactor, Geometry.LinearStrainConstant);
                }
                else
                {
                    DhrData.SetTriosDataItem(RheologyGeometrySectionIndex.StressFactor, Geometry.StressConstant);
                    DhrData.SetTriosDataItem(RheologyGeometrySectionIndex.StrainFactor, Geometry.StrainConstant);
                }

                double instrumentGap = Instrument.InstrumentGap;

                // When factors depend on the gap, the strain factor is recomputed for the current
                // instrument gap, overwriting the fixed constant set just above; a NaN gap keeps
                // the fixed constant.
                if (Geometry.FactorsVary && !double.IsNaN(instrumentGap))
                {
                    if (Geometry.ShowLinearConstants && !GeometryArHelper.IsOSP(Geometry.Type))
                    {
                        double factor = Geometry.GetFactor(RheologyScalarIds.LinearStrainConstant, Geometry.GapDimensionId, instrumentGap, RheologyScalarIds.FluidDensityFactor, out _);
                        DhrData.SetTriosDataItem(RheologyGeometrySectionIndex.StrainFactor, factor);
                    }
                    else
                    {
                        double factor = Geometry.GetFactor(RheologyScalarIds.StrainConstant, Geometry.GapDimensionId, instrumentGap, RheologyScalarIds.FluidDensityFactor, out _);
                        DhrData.SetTriosDataItem(RheologyGeometrySectionIndex.StrainFactor, factor);
                    }
                }

                var fictGeometryTrimGap = Geometry as IRequiresTrimGap;
                double gap              = Geometry.Gap;

                if (fictGeometryTrimGap != null)
                {
                    // Gap values go to the instrument scaled by 1e6, e.g. a gap of 0.001 becomes
                    // 1000; trim-gap geometries add the trim gap, so 0.001 with a 0.00005 trim
                    // becomes 1050.
                    DhrData.SetTriosDataItem(RheologyGeometrySectionIndex.Gap, (gap + fictGeometryTrimGap.TrimGap) * 1e6);
                }
                else
                {
                    DhrData.SetTriosDataItem(RheologyGeometrySectionIndex.Gap, gap * 1e6);
                }

                // The new gap is the plain geometry gap, never including the trim gap.
                DhrData.SetTriosDataItem(RheologyGeometrySectionIndex.NewGap, gap * 1e6);
                DhrData.SetTriosDataItem(RheologyGeometrySectionIndex.Backoff, Geometry.BackoffDistance * 1e6);
            }
        }

        /// <summary> Overrides the default implementation, to process GEOMRD replies which can have zero or more lines of values. </summary>
        /// <param name="reply"> A reply line received from the instrument. </param>
        /// <returns> The result of processing the reply. </returns>
        protected override ArCommsErrorCode ProcessReply(string reply)
        {
            // If not reading data, let the default processing handle the reply.
            if (!Reading)
            {
                return base.ProcessReply(reply);
            }

            return ProcessReplyForRead(reply);
        }

        /// <summary> Processes a reply from the comms DLL for a GEOMRD read request. </summary>
        /// <param name="reply"> The reply line from the comms DLL. </param>
        /// <returns>
        /// Zero on success, else the Mercury error code from the reply, or a locally detected comms error code.
        /// </returns>
        protected ArCommsErrorCode ProcessReplyForRead(string reply)
        {
            ArCommsErrorCode retVal = ArCommsErrorCode.None;

            if (!ReadingSectionItems)
            {
                // process the expected number of sections reply from instrument
                if (string.IsNullOrEmpty(reply))
                {
                    retVal = ArCommsErrorCode.FormatError;
                }
                else if (int.TryParse(reply, NumberStyles.Integer, CultureInfo.InvariantCulture, out int sectionCount))
                {
                    // A negative count ends the read; zero still adds an empty section but expects
                    // no item lines.
                    if (sectionCount < 0)
                    {
                        _dataReceived = true;
                    }
                    else
                    {
                        DhrData.AddSection(new DhrGeometrySection());
                        SectionCount = sectionCount;
                        ReadingSectionItems = sectionCount > 0;
                        ItemIndex = 0;
                    }
                }
                else
                {
                    retVal = ArCommsErrorCode.FormatError;
                }
            }
            else
            {
                // Item lines are stored verbatim in the most recently added section until
                // SectionCount items have been taken, after which the next line is parsed as a
                // section count.
                DhrData[DhrData.Count - 1].AddItem(reply);
                ItemIndex++;
                if (ItemIndex >= SectionCount)
                {
                    ReadingSectionItems = false;
                }
            }

            return retVal;
        }
    }
}
