/*
 * Base monitor that links one view to the report. It holds the view id, report service, element
 * builder and the report's token tree, which GetElementId uses to map Guids to element ids. When
 * built from view settings, it listens for view-settings changes and raises ViewSettingsChanged
 * with the distinct changed parts. It re-hooks the physical view when that view is replaced and
 * relays the physical view's title changes as TitleChanged. Subclasses report their own changes
 * through RaisePropertyChanged with descriptive strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.CommonComponents.General;

namespace Trios.Reports.Classes.Monitors
{
    internal class ReportViewMonitor : IReportViewMonitor
    {
        /// <summary>
        /// Taken from the static counter, so instances are numbered 0, 1, 2, ... in creation order.
        /// </summary>
        public int ThisObjectIndex { get; set; }
        /// <summary>
        /// Shared by all instances of this class and its subclasses.
        /// </summary>
        private static int ObjectCount { get; set; }

        public ReportViewMonitor(IAppViewSettings view, IResultsDocReportService reportService, IElementBuilder<ElementType> elementBuilder)
        {
            CheckParameter.ForNull(view, "The view must be specified");
            CheckParameter.ForNull(reportService, "The reportService must be specified");
            
            ThisObjectIndex = ObjectCount++;

            this.View = view;
            // View must be assigned before ConnectPhysicalView, which reads it.
            this.View.Events.OnChanged += viewSettings_Changed;
            ConnectPhysicalView();

            ViewId = this.View.Id;
            ReportService = reportService;
            ElementBuilder = elementBuilder;

            // The report tree is checked with the stated message before being kept as the element
            // source.
            CheckParameter.ForAsFailure(reportService.Report.Tree, "The element source must support IElementSource");
            ElementSource = reportService.Report.Tree;
        }
        
        /// <summary>
        /// This overload leaves View and PhysicalView null, so no view-settings or title events are
        /// raised and base Dispose has nothing to detach.
        /// </summary>
        public ReportViewMonitor(Guid viewId, IResultsDocReportService reportService, IElementBuilder<ElementType> elementBuilder)
        {
            CheckParameter.ForNull(reportService, "The reportService must be specified");
            
            ThisObjectIndex = ObjectCount++;

            ViewId = viewId;
            ReportService = reportService;
            ElementBuilder = elementBuilder;

            CheckParameter.ForAsFailure(reportService.Report.Tree, "The element source must support IElementSource");
            ElementSource = reportService.Report.Tree;
        }

        public IAppViewSettings View { get; private set; }
        public Guid ViewId { get; private set; }
        public IResultsDocReportService ReportService { get; private set; }
        public IElementBuilder<ElementType> ElementBuilder { get; private set; }
        protected ITokenTree<ElementType> ElementSource { get; private set; }
        protected IAppView PhysicalView { get; set; }
               
        public event EventHandler<ViewSettingsPartsChangedEventArgs> ViewSettingsChanged;
        public event EventHandler TitleChanged;
        
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string property)
        {
            // Nothing is raised when there are no subscribers.
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        private void viewSettings_Changed(object sender, MultipleEventArgs e)
        {
            bool physicalViewChanged;
            List<AppViewSettingsPart> changed = GetChangedParts(e, out physicalViewChanged);
            if (changed.Count > 0)
            {
                OnViewSettingsChanged(changed);
            }
            if (physicalViewChanged)
            {
                // Disconnecting first drops the title handler from the old physical view before
                // PhysicalView is pointed at the new one.
                this.DisconnectPhysicalView();
                this.ConnectPhysicalView();
            }
        }

        /// <summary>
        /// Virtual so subclasses can react to changed parts; the base only raises the event.
        /// </summary>
        protected virtual void OnViewSettingsChanged(List<AppViewSettingsPart> changedParts)
        {
            var handler = ViewSettingsChanged;
            if (handler != null)
            {
                handler(this, new ViewSettingsPartsChangedEventArgs(changedParts));
            }
        }

        void PhysicalView_TitleChanged(object sender, EventArgs e)
        {
            var handler = TitleChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Collects the distinct parts in first-seen order and flags any physical-view change. For
        /// example, entries [part A, part B, part A, physical change] give [A, B] with
        /// physicalViewChanged true. Entries of any other type are ignored.
        /// </summary>
        private List<AppViewSettingsPart> GetChangedParts(MultipleEventArgs e, out bool physicalViewChanged)
        {
            physicalViewChanged = false;

            List<AppViewSettingsPart> changedParts = new List<AppViewSettingsPart>();
            for (int index = 0; index < e.Count; index++)
            {
                AppViewSettingsEventArgs appViewSettingsEvent = e[index] as AppViewSettingsEventArgs;
                if (appViewSettingsEvent != null)
                {
                    if (changedParts.Contains(appViewSettingsEvent.Part) == false)
                    {
                        changedParts.Add(appViewSettingsEvent.Part);
                    }
                }
                else
                {
                    PhysicalViewChangedEventArgs physicalViewChangedArgs = e[index] as PhysicalViewChangedEventArgs;
                    if (physicalViewChangedArgs != null)
                    {
                        physicalViewChanged = true;
                    }
                }
            }
            return changedParts;
        }

        public virtual void Dispose()
        {
            // Only monitors built from view settings hold these subscriptions.
            if (this.View != null)
            {
                this.View.Events.OnChanged -= viewSettings_Changed;
                DisconnectPhysicalView();
            }
        }

        protected long GetElementIdForView()
        {
            return GetElementId(View.Id);
        }
        
        /// <summary>
        /// Returns the Id of the first node found for the Guid. It returns -1 when Find throws,
        /// returns null or finds nothing, and callers test for a positive result.
        /// </summary>
        protected long GetElementId( Guid guid )
        {
            IList<INodeDefinition<ElementType>> findResults = null;
            try
            {
                findResults = ElementSource.Nodes.Find(guid);
            }
            catch (Exception)
            {
            }

            return (findResults != null && findResults.Count > 0) ? findResults[0].Id : -1;
        }

        private void ConnectPhysicalView()
        {
            if (this.View.HasPhysicalView)
            {
                // The physical view is kept so that the title handler can later be removed from
                // this same object, even after View.PhysicalView has changed.
                this.PhysicalView = this.View.PhysicalView;

                this.View.PhysicalView.TitleChanged += PhysicalView_TitleChanged;
            }
        }

        private void DisconnectPhysicalView()
        {
            if (PhysicalView != null)
            {
                PhysicalView.TitleChanged -= PhysicalView_TitleChanged;
                PhysicalView = null;
            }
        }
    }
}
