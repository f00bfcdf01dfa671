using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor;

using Trios.Graph;
using Trios.Reports.Enums;
using Trios.Reports.Classes.ViewSupport;
using Trios.Properties;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using Trios.Reports.Interfaces;
using Trios.DocTabs;

namespace Trios.Reports.Classes.Adapters
{
    /// <summary>
    /// One GraphAnalysisAdapter is kept for each analysis type in the graph view. This collection
    /// adds and removes those tables as analyses appear in or leave the view.
    /// </summary>
    internal class GraphAnalysisSummaryAdapter : List<ITableAdapter<ElementType>>, ITableCollectionAdapter<ElementType>, IReportAdapter, IDisposable, INotifyPropertyChanged
    {
        #region Protected Members
        /// <summary>
        /// The view information needed to create tables
        /// </summary>
        protected ViewInformation ViewInformation { get; set; }

        /// <summary>
        /// The view monitor containing information about what is going on..
        /// </summary>
        protected IReportViewMonitor ViewMonitor
        {
            get
            {
                return ViewInformation.ViewMonitor;
            }
        }

        /// <summary>
        /// The graph view settings
        /// </summary>
        protected GraphViewSettings GraphViewSettings { get; private set; }

        /// <summary>
        /// Ths analysis document
        /// </summary>
        protected IResultsAnalysisDoc ResultsAnalysisDoc { get; private set; }
        #endregion

        #region Ctor
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="viewInformation">the information needed to create tables</param>
        /// <param name="doAddSummaryModels">true if summary models should be should be added immediately</param>
        public GraphAnalysisSummaryAdapter(ViewInformation viewInformation, bool doAddSummaryModels)
        {
            CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The view must not be null");
            CheckParameter.ForNull(viewInformation.View, "Caller passed bad argument. The view must not be null");
            CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");
            CheckParameter.ForNull(viewInformation.ViewMonitor, "Caller passed bad argument. The viewMonitor must not be null");

            ViewInformation = viewInformation;
            ViewMonitor.PropertyChanged += ViewMonitor_PropertyChanged;

            ResultsAnalysisDoc = ViewInformation.ResultsDoc as IResultsAnalysisDoc;
            // The summary needs analysis models, so a results document of any other kind is
            // rejected here.
            CheckParameter.ForAsFailure(ResultsAnalysisDoc, "Caller passed bad argument. The results document must be and IResultsAnalysisDoc");

            GraphViewSettings = ViewInformation.View as GraphViewSettings;
            if (GraphViewSettings == null) throw new InvalidCastException("Cannot cast IAppViewSettings to GraphViewSettings");

            // Existing analyses are only gathered when a physical view exists. Otherwise the list
            // starts empty and is filled later through UpdateContents.
            if (viewInformation.View.HasPhysicalView && doAddSummaryModels)
                // if there is a physical view, then graph view details maybe available..
            {
                // add existing summaries..
                AddSummaries();
            }
        }
        #endregion

        #region IReportAdapter Members

        /// <summary>
        /// Id assigned to view element of this report.
        /// </summary>
        public Guid ViewId
        {
            get { return ViewInformation.ViewId; }
        }

        /// <summary>
        /// The object that this report will provide information on.  ElementType property identified
        /// what type of report object this is.
        /// </summary>
        public IResultsDoc ResultsDoc
        {
            get { return ViewInformation.ResultsDoc; }
        }

        /// <summary>
        /// Identify the type of Trios object associated with 'ResultsDoc'.
        /// </summary>
        public ElementType ElementType
        {
            get { return ElementType.AnalysisSummary; }
        }
        #endregion

        #region ITableCollectionAdapter Members

        /// <summary>
        /// The string to label this group of tables.
        /// </summary>
        public string Name
        {
            get { return "Analysis Summary"; }
        }

        /// <summary>
        /// Fetches the number of tables that will be generated for this table collection adapter
        /// will notify the table adapter to compile internal list of tables when a property changed 
        /// event occurs OR the table adapter is first created
        /// </summary>
        public int CountTables
        {
            get { return Count; }
        }

        /// <summary>
        /// Add a table adapter to this collection of table adapters
        /// </summary>
        /// <param name="adapter">table adapter</param>
        public void AddTable(ITableAdapter<ElementType> adapter)
        {
            Add(adapter);
        }

        /// <summary>
        /// Updates the contents of the table collection if required will fire off 
        /// a PropertyChange event depending on the list of content types that you may wish to query
        /// </summary>
        public void UpdateContents(out IList<ITableAdapter<ElementType>> tablesToAdd, out IList<ITableAdapter<ElementType>> tablesToRemove)
        {
            List<Guid> addModelIds, removeModelIds;
            // The adapters are compared with the view's current analyses. Ids present in both are
            // left alone, new ids are added, and ids that are no longer present are removed.
            GetModelChanges(out addModelIds, out removeModelIds);

            tablesToAdd = new List<ITableAdapter<ElementType>>();
            tablesToRemove = new List<ITableAdapter<ElementType>>();

            if (addModelIds.Count > 0)
            {
                // Only newly created adapters are returned as tables to add. Models merged into an
                // existing adapter change that table's content instead.
                tablesToAdd = AddSummaries(addModelIds);
            }

            if (removeModelIds.Count > 0)
            {
                foreach (Guid modelId in removeModelIds)
                {
                    GraphAnalysisAdapter adapter = FindAdapter(modelId);
                    if (adapter != null)
                    {
                        adapter.RemoveModel(modelId);
                        // A table is dropped only once its last model is gone. Until then it keeps
                        // showing the remaining models of the same type.
                        if (adapter.ModelCount == 0)
                        {
                            // remove it
                            Remove(adapter); // don't dispose because the image report data could still be visible.
                            tablesToRemove.Add(adapter);
                        }
                    }
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event to notify listeners of changes to thepublished properties of the table collection adapter. A listener, which processes
        /// the report model and is attached to this model using it's Report class, is notified of changes to the adapter allowing the 
        /// listener to call applicable methods (CountTables) to update it's own report model.
        /// 
        /// Event occurs if there is any change to the results model, specifically when the list of adapters has changed. 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raise the property changed event
        /// </summary>
        /// <param name="property">property to raise</param>
        protected void RaisePropertyChanged(string property)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Desposes references.
        /// </summary>
        public void Dispose()
        {
            ViewMonitor.PropertyChanged -= ViewMonitor_PropertyChanged;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Adds all graph analysis summaries - this assumes that it is correct to add all summaries
        /// </summary>
        private void AddSummaries()
        {
            // The view's analysis list is walked in order, so the first model of each analysis
            // type decides which adapter is created for it.
            AddSummaries(GraphViewSettings.AnalysisViewSettings.Analyses);
        }

        /// <summary>
        /// Add past in analysis summaries
        /// </summary>
        /// <param name="modelIds">Analysis summaries that should be added</param>
        /// <returns>List of adapters that were added and should be added to the physical report</returns>
        private List<ITableAdapter<ElementType>> AddSummaries(IEnumerable<Guid> modelIds)
        {
            List<ITableAdapter<ElementType>> addedAdapters = new List<ITableAdapter<ElementType>>();
            foreach (Guid modelId in modelIds)
            {
                AnalysisModel model = ResultsAnalysisDoc.AnalysisModels.GetAnalysis(modelId);
                if (model != null)
                {
                    // The lookup is by analysis type, so a model joins an existing table of the
                    // same type instead of getting a table of its own.
                    GraphAnalysisAdapter adapter = FindAdapter(model);
                    if (adapter != null)
                    {
                        if (!adapter.ContainsModel(model))
                        {
                            adapter.AddModel(model);
                            // don't raise the event, user should be notified when add and reported
                        }
                    }
                    else
                    {
                        adapter = new GraphAnalysisAdapter(ViewInformation, model);
                        Add(adapter);
                        addedAdapters.Add(adapter);
                    }
                }
                else if (model == null)
                {
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                        (ushort)TADiagCodes.InvalidArgument_ReportData, string.Format(Resources.NotifyReportAnalysisModelMissing, modelId));
                }
            }

            return addedAdapters;
        }

        /// <summary>
        /// Find the adapter associated with the specified model
        /// </summary>
        /// <param name="model">model to find</param>
        /// <returns>the adapter for the model or null</returns>
        private GraphAnalysisAdapter FindAdapter(AnalysisModel model)
        {
            GraphAnalysisAdapter retVal = null;
            foreach (ITableAdapter<ElementType> adapter in this)
            {
                GraphAnalysisAdapter stat = adapter as GraphAnalysisAdapter;
                if (stat != null)
                {
                    if (stat.ModelMatches(model))
                    {
                        // found the match..
                        retVal = stat;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Find the adapter associated with the model containing the specified model
        /// </summary>
        /// <param name="modelId">the model id of the model to find</param>
        /// <returns>the adapter for the model or null</returns>
        private GraphAnalysisAdapter FindAdapter(Guid modelId)
        {
            GraphAnalysisAdapter retVal = null;
            foreach (ITableAdapter<ElementType> adapter in this)
            {
                GraphAnalysisAdapter stat = adapter as GraphAnalysisAdapter;
                if (stat != null)
                {
                    if (stat.ContainsModel(modelId))
                    {
                        // found the match..
                        retVal = stat;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Handles the view monitor property changed event.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        private void ViewMonitor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // refresh the content's when we're told to do so..
            if (e.PropertyName.StartsWith("ModelAdded"))
            {
                RaisePropertyChanged("Content");
            }
            else if (e.PropertyName.StartsWith("ModelAdded") || e.PropertyName.StartsWith("ModelRemoved"))
            {
                // if any models are added / removed e.g. statistics - then force re-evaluation..
                RaisePropertyChanged("Content");
            }
        } 

        /// <summary>
        /// Gets a list of additional models to add and models to remove from the report
        /// </summary>
        /// <param name="addModelIds">list of models to add</param>
        /// <param name="removeModelIds">list of models to remove</param>
        protected void GetModelChanges(out List<Guid> addModelIds, out List<Guid> removeModelIds)
        {
            // The list starts as every id now shown. Ids still in the view are taken off it, so
            // whatever is left has been removed from the view.
            removeModelIds = GetModelList();
            addModelIds = new List<Guid>();
            foreach (Guid modelId in GraphViewSettings.AnalysisViewSettings.Analyses)
            {
                AnalysisModel model = ResultsAnalysisDoc.AnalysisModels.GetAnalysis(modelId);
                // Ids that no longer resolve to a model are neither added nor kept, so their
                // tables are removed once this adapter reports them.
                if (model != null)
                {
                    if (removeModelIds.Contains(model.Id))
                    {
                        removeModelIds.Remove(model.Id);
                    }
                    else
                    {
                        addModelIds.Add(model.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a list of all model ids contained in the contents
        /// </summary>
        /// <returns>a list of all model ids contained in the contents</returns>
        protected List<Guid> GetModelList()
        {
            List<Guid> list = new List<Guid>();
            foreach (ITableAdapter<ElementType> adapter in this)
            {
                GraphAnalysisAdapter stat = adapter as GraphAnalysisAdapter;
                if (stat != null)
                {
                    list.AddRange(stat.GetModelIds());
                }
            }
            return list;
        }
        #endregion
    }

    /// <summary>
    /// Passs off the content changed event for the graph analysis summary report.
    /// </summary>
    public class GraphContentsChangedEventArgs : IGraphContentsChangedEvent
    {
        public bool SyncRequired { get; set; }

        public GraphContentsChangedEventArgs() { }
    }
}
