using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Class to allow simple control over locking mechanisms between the graph a results matrixes.
    ///
    /// </summary>
    public class GraphLock : IGraphLock, IDisposable
    {
        #region data members

        /// <summary>
        /// Object count for debugging
        /// </summary>
        static private int _objectCount = 0;

        /// <summary>
        /// Stores the results matrixes which need to be unlocked.
        /// </summary>
        private readonly List<ResultsMatrix> _lockedResults = new List<ResultsMatrix>();
        #endregion  data members

        public GraphLock(MainGraph mainGraph, bool notifyFailure)
        {
            // The counter is static and increments without synchronization; it only tags instances
            // for debugging.
            ThisCount = _objectCount++;
            MainGraph = mainGraph;
            NotifyFailure = notifyFailure;
        }

        #region private properties
        /// <summary>
        /// Object count for debugging
        /// </summary>
        public int ThisCount { get; private set; }

        /// <summary>
        /// Gets number of results matrixes locked
        /// </summary>
        public int Count
        {
            get
            {
                return _lockedResults.Count;
            }
        }

        /// <summary>
        /// Gets the graph object being protected
        /// </summary>
        private MainGraph MainGraph { get; set; }

        /// <summary>
        /// Gets number of times redraw was suspended
        /// </summary>
        private int SuspendRedrawCount { get; set; }
        /// <summary>
        /// Gets whether a lock failure is notified
        /// </summary>
        private bool NotifyFailure { get; set; }

        /// <summary>
        /// Gets locked count
        /// </summary>
        private int GraphLockCount { get; set; }
        #endregion

        #region public methods
        /// <summary>
        /// This class will suspend the graph redraw events.
        ///
        ///
        /// </summary>
        public void SuspendRedraw()
        {
            MainGraph.SuspendRedraw();
            SuspendRedrawCount++;
        }

        #region Lock mechanisms at graph and results matrix levels

        /// <summary>
        /// Lock the graph
        /// </summary>
        /// <returns></returns>
        public bool LockGraph()
        {
            // Defaults to a 15000 ms (15 s) wait.
            return LockGraph(15000);
        }

        /// <summary>
        /// Lock the graph with a specific timeout
        /// </summary>
        /// <returns></returns>
        public bool LockGraph(int milliseconds)
        {
            // Only the first call takes the graph transaction; nested calls only bump the count,
            // so a single EndTransaction in Unlock balances them all.
            if (GraphLockCount == 0)
            {
                // A return value of zero or less from StartTransaction counts as a timeout or
                // failure, and the count stays at zero.
                if (MainGraph.StartTransaction(false, milliseconds) > 0)
                {
                    GraphLockCount++;
                }
                else
                {
                    var message = String.Format("Graph lock - Failed to lock graph (timeout {0}) - {1}", milliseconds, Environment.StackTrace);
                    if (NotifyFailure)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.ErrorPrompt, GraphNotificationNumber.NotifyGraphLockFailure, message);
                    }


                    Trace.WriteLine(message);

                    return false;
                }
            }
            else
            {
                GraphLockCount++;
            }

            // This is always true here, since every failing path has already returned false.
            return GraphLockCount > 0;
        }

        /// <summary>
        /// Lock the results matrix model
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public bool LockResultsMatrix(ResultsMatrix matrix)
        {
            return LockResultsMatrix(matrix, 15000);
        }

        /// <summary>
        /// Lock the results matrix model
        /// </summary>
        /// <param name="matrix"></param>
        /// <param name="milliseconds">timeout </param>
        /// <returns></returns>
        public bool LockResultsMatrix(ResultsMatrix matrix, int milliseconds)
        {
            if (matrix.StartTransaction(false, milliseconds) > 0)
            {
                // Each successful lock is recorded, including repeat locks of the same matrix, so
                // each one gets its own EndTransaction in Unlock.
                _lockedResults.Add(matrix);
                return true;
            }
            else
            {
                var message = String.Format("Graph lock - Failed to lock results matrix (index {0}, timeout {1}) - {2}", _lockedResults.Count, milliseconds, Environment.StackTrace);
                if (NotifyFailure)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.ErrorPrompt, GraphNotificationNumber.NotifyGraphLockFailure, message);
                }
                Trace.WriteLine(message);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Unlocks all elements involved in this locker class.
        ///
        /// To optimize the time of this operation we first unlock all results matrixes in reverse
        /// order to allow the clear and stream synchronization tasks to get started while we still
        /// have suspended redraw on the graph side
        ///
        /// </summary>
        public void Unlock()
        {
            while (_lockedResults.Count > 0)
            {
                // Matrices are released in the reverse order they were locked.
                _lockedResults[_lockedResults.Count - 1].EndTransaction();
                _lockedResults.RemoveAt(_lockedResults.Count - 1);
            }

            if (GraphLockCount > 0)
            {
                // The graph is released once, whatever its nesting depth, and the count is reset
                // so a second Unlock does nothing.
                MainGraph.EndTransaction();
                GraphLockCount = 0;
            }

            // Redraw resumes only after every lock has been released, and as many times as it was
            // suspended, so the suspend and resume calls stay balanced.
            while (SuspendRedrawCount > 0)
            {
                SuspendRedrawCount--;
                MainGraph.ResumeRedraw();
            }
        }

        public void Dispose()
        {
            // Dispose releases everything, so a using block frees every lock even when an
            // exception is thrown.
            Unlock();
        }

        #endregion public methods
    }
}
