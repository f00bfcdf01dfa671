/*
 * Owns a set of report view monitors, at most one per view, matched either by view-settings
 * reference or by view id. It relays each stored monitor's TitleChanged as ViewTitleChanged,
 * carrying that monitor's view and view id. A monitor offered for a view that already has one is
 * disposed instead of stored, so the caller hands over the monitor in both cases. Removing a
 * monitor or disposing the list disposes the monitors involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Interfaces;

namespace Trios.Reports.Classes.Monitors
{
    internal class ReportViewMonitorList : IDisposable
    {
        /// <summary>
        /// Monitors owned by this list; each stored one has its TitleChanged subscribed.
        /// </summary>
        protected List<ReportViewMonitor> ViewMonitors { get; private set; }
        
        public ReportViewMonitorList()
        {
          ViewMonitors = new List<ReportViewMonitor>();
        }

        public event EventHandler<ViewTitleChangedEventArgs> ViewTitleChanged;
        
        public void AddViewMonitorIfNotPresent(ReportViewMonitor viewMonitor, Guid viewId)
        {
            CheckParameter.ForNull(viewMonitor, "The viewMonitor cannot be null");
          
            // Looks up by the given viewId against each stored monitor's ViewId; the passed
            // monitor's own ViewId is not compared.
            if (FindViewMonitor(viewId) == null)
            {
                AddViewMonitor(viewMonitor);
            }
            else
            {
                // The existing monitor for the view is kept, and the redundant new one is disposed
                // so its subscriptions are released.
                viewMonitor.Dispose();
            }
        }

        public void AddViewMonitorIfNotPresent(ReportViewMonitor viewMonitor, IAppViewSettings view)
        {
            CheckParameter.ForNull(viewMonitor, "The viewMonitor cannot be null");
          
            if (FindViewMonitor(view) == null)
            {
                AddViewMonitor(viewMonitor);
            }
            else
            {
                viewMonitor.Dispose();
            }
        }

        public void RemoveViewMonitor(ReportViewMonitor viewMonitor)
        {
            // The monitor is disposed even if it was not in the list.
            ViewMonitors.Remove(viewMonitor);
            viewMonitor.Dispose();
        }

        public virtual IReportViewMonitor FindViewMonitor(IAppViewSettings view)
        {
            // IAppViewSettings is an interface, so == compares references; returns the first match
            // or null.
            return ViewMonitors.FirstOrDefault(viewMonitor => viewMonitor.View == view);
        }
        
        public virtual IReportViewMonitor FindViewMonitor(Guid viewId)
        {
            // Also matches monitors built from a Guid, whose View is null.
            return ViewMonitors.FirstOrDefault(viewMonitor => viewMonitor.ViewId == viewId);
        }

        public virtual void Dispose()
        {
            DisconnectViewMonitors();
        }

        private void AddViewMonitor(ReportViewMonitor viewMonitor)
        {
            CheckParameter.ForNull(viewMonitor, "The viewMonitor cannot be null");

            ViewMonitors.Add(viewMonitor);
            ConnectViewMonitor(viewMonitor);
        }
        
        private void reportViewMonitor_TitleChanged(object sender, EventArgs e)
        {
            // Senders that are not ReportViewMonitor are ignored.
            ReportViewMonitor viewMonitor = sender as ReportViewMonitor;
            if (viewMonitor != null)
            {
                var handler = ViewTitleChanged;
                if (handler != null)
                {
                    handler(this, new ViewTitleChangedEventArgs { View = viewMonitor.View, ViewId = viewMonitor.ViewId });
                }
            }
        }

        private void DisconnectViewMonitors()
        {
            foreach (ReportViewMonitor viewMonitor in ViewMonitors)
            {
                DisconnectViewMonitor(viewMonitor);
            }

            // Cleared after the loop, because removing items inside the foreach would invalidate
            // the enumerator.
            ViewMonitors.Clear();
        }

        private void DisconnectViewMonitor(ReportViewMonitor viewMonitor)
        {
            viewMonitor.TitleChanged -= reportViewMonitor_TitleChanged;

            viewMonitor.Dispose();
        }

        private void ConnectViewMonitor(ReportViewMonitor viewMonitor)
        {
            viewMonitor.TitleChanged += reportViewMonitor_TitleChanged;
        }
    }
}
