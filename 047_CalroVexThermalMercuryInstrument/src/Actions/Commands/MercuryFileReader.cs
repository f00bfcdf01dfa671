/*
 * Reads a whole file from the instrument through a chain of requests. Start gets the size with a
 * blocking command and then sends the first read. Each successful reply appends its bytes,
 * advances the offset and sends the next read, until the offset reaches the size; Finish then
 * unhooks and raises Finished. _pendingRead holds the current request so replies to other commands
 * are ignored. Bytes go to both MercuryFile.Data and DataCollectionList under a lock on Data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryFileReader : IMercuryFileReader
    {
        private IMercuryInstrument _instrument;
        private int _offset;
        private Action<uint, InstrumentCommand> _commandFinished;
        private uint _readSize = MercuryReadFileResponse.MaxReadRecordSize;
        private uint _fileSize;
        private bool _recordReadStarted;
        /// <summary>
        /// The last read request sent. Replies are matched to it by reference, so only its
        /// completion moves the transfer on.
        /// </summary>
        private object _pendingRead;

        /// <summary>
        /// readSize sets how many bytes each request asks for; the default is 10,000,000.
        /// </summary>
        public MercuryFileReader(IMercuryInstrument instrument, IMercuryFile mercuryFile, uint readSize = 10000000, int offset = 0)
        {
            _instrument = instrument;
            _offset = offset;
            _readSize = readSize;
            MercuryFile = mercuryFile;
        }

        private void FireReady(IMercuryFile file)
        {
            if (null != Ready)
            {
                Ready(file);
            }
        }


        #region Public Methods
        #region IFileReader Members

        private void SendReadRequest()
        {
            var cmd = new MercuryReadFileCommand(MercuryFile.Filename);
            cmd.FileOffset = _offset;
            cmd.DataLengthRequested = _readSize;
            _pendingRead = cmd;
            _instrument.SendCommandAsync(cmd);
        }

        public void Start(bool isResume = false)
        {
            //Get File Size first
            var cmd = new MercuryGetFileSizeCommand(MercuryFile.Filename);
            var response = _instrument.SendCommand(cmd);
            // If the size request is not Golden, _fileSize stays 0, so the first good read reply
            // already meets the end test and calls Finish.
            if (response.Result == InstrumentCommandResult.Golden)
            {
                var sizeResponse = response.Response as MercuryGetFileSizeResponse;
                _fileSize = sizeResponse.Size;
            }

            _recordReadStarted = false;
            _commandFinished = (sequenceNumber, command) =>
            {
                if (command.SubCommandId == MercuryReadFileResponse.ReadFileSubCommandId && ReferenceEquals(command.Parameters, _pendingRead))
                {
                    if (command.Result == InstrumentCommandResult.Golden)
                    {
                        var readResponse = command.Response as MercuryReadFileResponse;
                        lock (MercuryFile.Data)
                        {
                            MercuryFile.Data.AddRange( readResponse.Data );
                            MercuryFile.DataCollectionList.Add(readResponse.Data);
                            // For example, a 25,000,000-byte file read with the default size takes
                            // three replies if each returns what was asked: 10,000,000, 10,000,000
                            // and 5,000,000. The third reply brings the offset to the size and
                            // ends the transfer.
                            _offset += readResponse.Data.Count;
                        }

                        //Start the record reader 
                        if (!_recordReadStarted && null != Updated)
                        {
                            Task.Factory.StartNew( () => 
                            {
                                try
                                {
                                    Updated(MercuryFile);
                                }
                                catch (Exception ex)
                                {
                                    _instrument.Log.Debug("READER: CAUGHT EXCEPTION IN UPDATED", false, ex);
                                }               
                            }  );
                            _recordReadStarted = true;
                        }

                        if (_offset < _fileSize)
                        {
                            SendReadRequest();
                        }
                        else
                        {
                            Finish();
                        }
                    }
                }
            };

            // The handler is hooked before the first request goes out, so its reply cannot arrive
            // unobserved.
            _instrument.CommandFinished += _commandFinished;
            SendReadRequest();
        }


        /// <summary>
        /// Stops listening and closes the collection to further adds without raising Finished.
        /// </summary>
        public void Stop(bool abandonData = false)
        {
            _instrument.CommandFinished -= _commandFinished;
            MercuryFile.DataCollectionList.CompleteAdding();
        }

        #endregion
        #endregion


        #region Events

        #region IFileReader Members

        public event Action<IMercuryFile> Finished;
        public event Action<IMercuryFile> Updated;

        #endregion


        #region IFileReader Members


        public event Action<IMercuryFile> Ready;

        #endregion

        /// <summary>
        /// Unhooks before completing the collection and raising Finished, so no later reply can add
        /// data afterwards.
        /// </summary>
        private void Finish()
        {
            _instrument.CommandFinished -= _commandFinished;
            MercuryFile.DataCollectionList.CompleteAdding();

            if (null != Finished)
            {
                Finished(MercuryFile);
            }
        }

        #endregion

        #region IMercuryFileReader Members


        public IMercuryFile MercuryFile { get; private set; }

        #endregion
    }
}
