/*
 * Holds the run state shared by the copier and walkers through NativeReadWriter.Sentinel.
 * ReadRemote sets Run, SetCancel forces Cancel, and walkers pause two seconds per record while the
 * state is not Run.
 */
using System.Threading;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    /// <summary>
    /// A record sentinel instance object is a simple object created for each read/write operation in progress. 
    /// It can be queried or set to control the partisan actions being performed while it exists
    /// </summary>
    public  class RecordSentinel 
    {
        /// <summary>
        /// Milliseconds each setter waits for the lock before throwing TimeoutException.
        /// </summary>
        const int timeout = 100;
        object lockObj = new object();
        SentinelState state = SentinelState.None;
        /// <summary>
        /// -1 until SetReadError stores an offset.
        /// </summary>
        long rereadOffset = -1;

        public RecordSentinel()
        {
            state = SentinelState.None;
        }

        /// <summary>
        /// Read without the lock.
        /// </summary>
        public SentinelState State => state;

        public long RereadOffset => rereadOffset;

        /// <summary>
        /// The finally releases the lock only if it was taken. Since a missed lock throws, any
        /// value returned is true.
        /// </summary>
        public bool SetReadError(long recordIndex, long fileOffset)
        {
            var lockTaken = false;
            try
            {
                Monitor.TryEnter(lockObj, timeout, ref lockTaken);
                if (!lockTaken) throw new System.TimeoutException();
                state = SentinelState.ReadError;
                rereadOffset = fileOffset;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(lockObj);
            }
            return lockTaken;
        }

        /// <summary>
        /// Called by ReadRemote before its loop; it replaces any earlier state, including Cancel.
        /// </summary>
        public bool SetRun()
        {
            var lockTaken = false;
            try
            {
                Monitor.TryEnter(lockObj, timeout, ref lockTaken);
                if (!lockTaken) throw new System.TimeoutException();
                state = SentinelState.Run;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(lockObj);
            }
            return lockTaken;
        }

        public bool SetReRead()
        {
            var lockTaken = false;
            try
            {
                Monitor.TryEnter(lockObj, timeout, ref lockTaken);
                if (!lockTaken) throw new System.TimeoutException();
                state = SentinelState.ReRead;

            }
            finally
            {
                if (lockTaken) Monitor.Exit(lockObj);
            }
            return lockTaken;
        }

        /// <summary>
        /// Writes without the lock, so it never waits or throws, even while a setter holds the
        /// lock.
        /// </summary>
        public void ForceCancel()
        {
            state = SentinelState.Cancel;
        }


    }
}
