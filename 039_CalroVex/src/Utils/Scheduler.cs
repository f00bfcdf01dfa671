/*
 * Runs registered idle callbacks no more often than each one's minimum interval, in ascending
 * priority order and then ascending interval. AddClientForIdleProcessing wraps a callback in a
 * ClientInformation entry, re-sorts the list with the Scheduler's own Compare, and starts a
 * one-second Windows Forms timer. OnIdle walks the list and calls each entry whose interval has
 * passed. The timer also calls OnIdle whenever more than a second has gone by since the last pass
 * that found clients.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using utilResources = CalroVex.Utils.Properties.Resources;

namespace CalroVex.Utils
{
    /// <summary>
    /// LastTimeCalled starts at construction time, so a new client is first called only after
    /// MinCallTime has passed.
    /// </summary>
    public class ClientInformation
    {
        public int Priority;
        public TimeSpan MinCallTime;
        public DateTime LastTimeCalled;
        public EventHandler Idle;
        public ClientInformation(int priorityIn, TimeSpan minCallTimeIn, EventHandler idleIn)
        {
            Priority = priorityIn;
            MinCallTime = minCallTimeIn;
            Idle = idleIn;
            LastTimeCalled = DateTime.Now;
        }
    }


    public class Scheduler : IComparer, IClientScheduler
    {
        #region fields
        private readonly ArrayList _clients;
        private readonly Timer _forceTimer;
        private DateTime _lastProcessTime;
       
        #endregion
        #region constructors
        public Scheduler()
        {
           
            _clients = new ArrayList();
            // A Windows Forms timer ticks on the thread that runs the message loop, so OnIdle runs
            // there.
            _forceTimer = new Timer { Interval = 1000 };
            _forceTimer.Tick += forceTimer_Tick;
            _lastProcessTime = DateTime.Now;
            
        }
        #endregion
        #region methods
        private void forceTimer_Tick(object sender, EventArgs e)
        {
            if ( (DateTime.Now-_lastProcessTime).TotalMilliseconds > 1000 ) OnIdle(this, null);
        }

        //add callbacks
        public void AddClientForIdleProcessing(int priority, TimeSpan minCallTime, EventHandler idle)
        {
            

            var newEntry = new ClientInformation(priority, minCallTime, idle);
            _clients.Add(newEntry);
            // Entries that compare equal have no guaranteed order, because ArrayList.Sort is not
            // stable.
            if (_clients.Count > 1) _clients.Sort(this);
            _forceTimer.Start();


        }

        //remove by matching the callback
        public void RemoveClientForIdleProcessing(EventHandler idle)
        {
            for (int i = 0; i < _clients.Count; i++)
            {
                var dat = _clients[i] as ClientInformation;
                // Delegates match only when both method and target are the same; only the first
                // match is removed.
                if (dat != null && dat.Idle == idle)
                {
                    _clients.Remove(dat);
                    return;
                }
            }
        }

        //comparer for priority and min call time
        public int Compare(Object x, Object y)
        {
            // Smaller priority values sort first; equal priorities fall back to the shorter
            // MinCallTime, and a tie on both returns 0.
            int retval = 0;

            var first = x as ClientInformation;
            var second = y as ClientInformation;
            if (first != null && second != null)
            {
                if (first.Priority > second.Priority) retval = 1;
                else
                    if (first.Priority == second.Priority && first.MinCallTime > second.MinCallTime) retval = 1;
                    else if (first.Priority < second.Priority) retval = -1;
                    else if (first.Priority == second.Priority && first.MinCallTime < second.MinCallTime) retval = -1;
            }
            return retval;
        }

        //actually make the call
        public void OnIdle(Object sender, EventArgs e)
        {
           
            if (_clients.Count > 0)
            {
                for (int i = 0; i < _clients.Count; i++)
                {
                    var item = _clients[i] as ClientInformation;
                    if (item != null)
                    {
                        TimeSpan timeSpan = DateTime.Now - item.LastTimeCalled;
                        // The elapsed time must be strictly greater, so a 500 ms client called
                        // exactly 500 ms ago waits for a later pass.
                        if (item.MinCallTime.TotalMilliseconds < timeSpan.TotalMilliseconds)
                        {
                            try
                            {
                                item.Idle.Invoke(this, e);
                            }
                            catch (Exception ex)
                            {
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                                                             10470,
                                                             utilResources.NotifyIdleCallFailed,
                                                             ex);
                            }
                            
                            // The time is stamped even after a failure, so a throwing callback is
                            // retried only after its interval, not on every pass.
                            item.LastTimeCalled = DateTime.Now;
                        }
                    }
                }
                // Only a pass that found clients resets the timer's reference time.
                _lastProcessTime = DateTime.Now;
            }
        }
        #endregion
    }
}
