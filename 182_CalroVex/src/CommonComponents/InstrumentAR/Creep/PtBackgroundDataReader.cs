/*
 * Runs a reader's ReadPtData on a dedicated background thread, controlled by two manual-reset
 * events. Start creates the thread on first use and sets the start event. The thread waits for
 * either event and runs ReadPtData only if start wins. Stop sets the end event and joins the
 * thread, and after disposal both event flags read as set so loops end.
 */
using System;
using System.Threading;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    internal abstract class PtBackgroundDataReader : PtDataReader
    {
        /// <summary>
        /// Returns at once once the thread is started; failures appear later through RequestError.
        /// </summary>
        public override ActualCommsError RequestData()
        {
            Start();
            return ActualCommsError.NoError;
        }

        private readonly ManualResetEvent _endDataCollectionEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent _startDataCollectionEvent = new ManualResetEvent(false);

        private Thread _dataReadThread;
        private bool _alreadyDisposed;

        /// <summary>
        /// This is the method that must be implemented by inherited types.
        /// </summary>
        protected abstract void ReadPtData();

        protected PtBackgroundDataReader()
        {
            // Starts as NoError so loops conditioned on RequestError.IsNoError can run.
            RequestError = ActualCommsError.NoError;
        }

        /// <summary>
        /// Reads true after disposal, so a running loop ends. Sets are ignored after disposal,
        /// because the events are closed.
        /// </summary>
        public bool EndDataCollection
        {
            get { return _alreadyDisposed || _endDataCollectionEvent.WaitOne(0, false); }
            set
            {
                if (!_alreadyDisposed)
                {
                    if (value)
                    {
                        _endDataCollectionEvent.Set();
                    }
                    else
                    {
                        _endDataCollectionEvent.Reset();
                    }
                }
            }
        }

        public ManualResetEvent EndDataCollectionEvent
        {
            get { return _endDataCollectionEvent; }
        }

        protected bool StartDataCollection
        {
            get { return _alreadyDisposed || _startDataCollectionEvent.WaitOne(0, false); }
            set
            {
                if (!_alreadyDisposed)
                {
                    if (value)
                    {
                        _startDataCollectionEvent.Set();
                    }
                    else
                    {
                        _startDataCollectionEvent.Reset();
                    }
                }
            }
        }

        protected ManualResetEvent StartDataCollectionEvent
        {
            get { return _startDataCollectionEvent; }
        }

        /// <summary>
        /// Only the first call creates the thread; later calls only set the start event again.
        /// </summary>
        public void Start()
        {
            if (_dataReadThread == null)
            {
                _dataReadThread = new Thread(DataRead) { Name = "AR Bulk data read" };
                _dataReadThread.Start();
            }

            StartDataCollection = true;
        }

        /// <summary>
        /// Blocks until ReadPtData returns. If the thread is still waiting, the end event wakes it
        /// without reading. Does nothing if Start never ran.
        /// </summary>
        public override void Stop()
        {
            if (_dataReadThread != null)
            {
                EndDataCollection = true;
                _dataReadThread.Join();
            }
        }

        /// <summary>
        /// Closes both events once; EndDataCollection and StartDataCollection then always read
        /// true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_alreadyDisposed)
            {
                if (_endDataCollectionEvent != null)
                {
                    _endDataCollectionEvent.Close();
                }
                if (_startDataCollectionEvent != null)
                {
                    _startDataCollectionEvent.Close();
                }

                _alreadyDisposed = true;
            }

            base.Dispose(disposing);
        }

        private void DataRead()
        {
            try
            {
                WaitHandle[] waitEvents = { StartDataCollectionEvent, EndDataCollectionEvent };
                // WaitAny returns the lowest index when both events are set, so a start set before
                // the end still runs ReadPtData.
                int waitResult = WaitHandle.WaitAny(waitEvents);
                switch (waitResult)
                {
                    case 0: //start data collection
                        ReadPtData();
                        break;
                    case 1: //end data collection
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception from reading is reported as a runtime notification and ends the
                // thread without rethrowing.
                Utils.MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.RunTime, 35213,
                   Properties.Resources.PTDataReadFailed, e);
            }
        }
    }
}
