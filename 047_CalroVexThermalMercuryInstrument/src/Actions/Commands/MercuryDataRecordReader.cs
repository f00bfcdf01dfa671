/*
 * Turns a file transfer into a stream of parsed records. Start hooks the file reader's Ready,
 * Updated and Finished events and then starts it. The Updated handler pulls records with
 * GetMercuryRecord until it returns null and hands each one to MercuryRecord. _noMoreRecords is
 * reset while that loop runs and set when it ends. The Finished handler waits on it before raising
 * Finished, so Finished comes after the last record. When no reader is passed in, a
 * MercuryDataFileReader is built over the same file, read size and offset.
 */
using System;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using System.Threading;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryDataRecordReader : IMercuryRecordReader
    {
        private uint _readSize = 2048;
        private uint _offset = 0;
        /// <summary>
        /// Manual-reset gate: cleared while the record loop runs, set when the loop ends or on
        /// Stop. The Finished handler waits on it.
        /// </summary>
        private ManualResetEvent _noMoreRecords = new ManualResetEvent(false);
        private IMercuryInstrument _instrument;
        private IMercuryFile _file;
        private IMercuryFileReader _reader;

        #region Public Methods

        public MercuryDataRecordReader(IMercuryInstrument instrument, IMercuryFile mercuryFile, uint readSize = 2048, uint offset = 0, IMercuryFileReader reader = null)
        {
            _instrument = instrument;
            _readSize = readSize;
            _offset = offset;
            IsReading = false;
            MercuryFile = mercuryFile;
            _file = new MercuryFile(_instrument);
            
            // A supplied reader replaces the default MercuryDataFileReader. In that case readSize
            // and offset only matter to this class's own fields.
            if (null == reader)
            {
                _reader = new MercuryDataFileReader(_instrument, mercuryFile, _readSize, _offset);
            }
            else
            {
                _reader = reader;
            }
        }

        public void Start(bool isResume = false)
        {
            // A MercuryRecord subscriber is required. Without one, Start throws before any handler
            // is hooked or the reader is started.
            if (null == MercuryRecord)
            {
                throw new Exception("NO RECORD LISTENER!");
            }

            _reader.Ready += ((file) =>
            {
                if (null != Ready)
                {
                    Ready(file);
                }
            });

            _reader.Updated += ((file) =>
            {
                // The lock on this instance lets only one record loop run at a time if Updated is
                // raised more than once.
                lock (this)
                {
                    IsReading = true;
                    _noMoreRecords.Reset();
                    IMercuryRecord record;
                    try
                    {
                    while ((record = file.GetMercuryRecord()) != null)
                    {
                        {
                            // Every tag ends in a MercuryRecord call. The known four-character
                            // tags are first cast to their record type, and a failed as-cast
                            // passes null. BLOB and any unknown tag pass the record unchanged.
                            switch (record.Tag)
                            {
                                case "VER ":
                                {
                                    var vRecord = record as MercuryVersionRecord;
                                    MercuryRecord(vRecord);
                                }
                                    break;

                                case "GET ":
                                {
                                    var getRecord = record as MercuryGetRecord;                       
                                    MercuryRecord(getRecord);
                                }
                                    break;

                                case "SGMT":
                                    {
                                        var sgmtRecord = record as MercurySgmtRecord;
                                        MercuryRecord(sgmtRecord);    
                                    } 
                                    break;
                                case "DATA":
                                    {
                                        var dataRecord = record as MercuryDataRecord;
                                        MercuryRecord(dataRecord );                                        
                                    }
                                    break;
                                case "STAT":
                                    {
                                        var statRecord = record as MercuryStatRecord;
                                        MercuryRecord(statRecord);                                        
                                    }
                                    break;

                                case "EVNT":
                                    {
                                        var eventRecord = record as MercuryEventRecord;
                                        MercuryRecord(eventRecord);                                                  
                                    }
                                    break;

                                case "BLOB":
                                    MercuryRecord(record);
                                    break;
                                default:
                                    MercuryRecord(record);
                                    break;
                            }
                        }
                    }
                    }
                    finally
                    {
                        // Set in finally so that an exception from a record subscriber still
                        // releases the Finished handler.
                        _noMoreRecords.Set();
                    }
                }
            });

            _reader.Finished += (file) =>
            {
                // Waits, with no timeout, only while records are being read or the file already
                // holds data. Otherwise Finished is raised at once.
                if (IsReading || (file.Data.Count > 0))
                {
                    _noMoreRecords.WaitOne();
                    
                }
                                 
                // Exceptions from Finished subscribers are swallowed, and IsReading is cleared
                // either way.
                try
                {
                    Finished(file);
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    IsReading = false;

                }
            };
            _reader.Start(isResume);
        }


        public void Stop(bool abandonData = false)
        {
            // Setting the gate first releases a Finished handler that is waiting on records before
            // the reader is stopped.
            _noMoreRecords.Set();
            
            _reader.Stop(abandonData);                                    
        }

        #endregion

        #region Events

        public event Action<IMercuryRecord> MercuryRecord;

        public event Action<IMercuryFile> Finished;

        public event Action<IMercuryFile> Ready;

        #endregion

        #region IMercuryRecordReader Members


        public IMercuryFile MercuryFile { get; private set; }

        #endregion

        #region IFileReader Members


        public bool IsReading
        {
            get;
            set;
        }

        #endregion
    }
}
