/*
 * Captures the graph view settings of a results document, together with the procedure type and
 * ramp type of each results zone in zone order. It can later replace the views of another results
 * document with those graph views. CanClone is the compatibility check: the target must be a
 * ResultsDoc with the same zone count and the same procedure and ramp type at every index.
 * CloneGraphAndAnalysis runs that check first. Inside a transaction it then removes the target's
 * views, keeping an experiment details view if one exists, and adds the recorded graph views.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Trios.Graph;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace Trios.PyThunkHelpers.Clone
{
    /// <summary>
    /// Clone set that records a results document's graph views and zone layout, to apply them to matching documents
    /// </summary>
    public class DocCloneSet : ICloneSet
    {
        /// <summary>
        /// Graph views from the source document in view order; these same objects are what
        /// CloneGraphAndAnalysis adds to the target.
        /// </summary>
        private List<GraphViewSettings> graphViews { get; set; }
        private List<ProcedureType> procTypes { get; set; }
        /// <summary>
        /// Parallel to procTypes: index i holds the ramp type of source zone i.
        /// </summary>
        private List<int> rampTypes { get; set; }
        public DocCloneSet(IAppDoc doc)
        {
            graphViews = new();
            procTypes = new();
            rampTypes = new();
            // Any other document type leaves all three lists empty, and CanClone then accepts only
            // a ResultsDoc with zero zones.
            if (doc is ResultsDoc)
            {
                ResultsDoc rdoc = doc as ResultsDoc;

                //clone these items
                foreach (IAppViewSettings view in rdoc.Views)
                {

                    if (view is GraphViewSettings)
                    {
                        GraphViewSettings graphView = view as GraphViewSettings;
                        GraphDataSettings gvs = graphView.DataSettings as GraphDataSettings;

                        for (int curve = 0, count = gvs.ZoneCount; curve < count; curve++)
                        {
                            GraphCurveDefinition defs = gvs.GetZoneDefinition(curve);
                        }
                        graphViews.Add(graphView);
                    }
                }

                //record the various procedure types present in the dataset - if it doesn't match, we can't clone
                int numZones = rdoc.Results.Count;
                for (int i = 0; i < numZones; i++)
                {
                    IResultsZone zone = rdoc.Results[i];
                    procTypes.Add(zone.ProcedureType);
                    rampTypes.Add(zone.RampType);
                }
            }
        }
        public bool CanClone(IAppDoc doc)
        {
            if(doc is ResultsDoc)
            {
                IResultsFile others = (doc as ResultsDoc).Results;
                // Example: with source zones recorded as [A, B], a target with three zones fails
                // on the count, and a target with [A, C] fails at index 1.
                if (others.Count == procTypes.Count)
                {
                    for (int i = 0; i < others.Count; i++)
                    {
                        if (others[i].ProcedureType != procTypes[i])
                            return false;

                        if (others[i].RampType != rampTypes[i])
                            return false;
                    }

                    return true;
                }                
            }

            return false;
        }

        public bool CloneGraphAndAnalysis(IAppDoc doc)
        {
            if (CanClone(doc))
            {
                //We are doing this under an atomic transaction so that the entire thing happens and we don't get a half-broken document if something goes wrong
                ResultsDoc rdoc = doc as ResultsDoc;
                using (CalroVex.CommonComponents.General.Transaction undo = CalroVex.CommonComponents.General.Transaction.On(rdoc))
                {
                    IAppViewSettings details = null;
                    // If several experiment details views exist, the last one found is the one
                    // kept.
                    foreach (IAppViewSettings view in rdoc.Views)
                    {
                        if (view is ExperimentDetailsViewSettings)
                            details = view;
                    }

                    if (details != null)
                        rdoc.RemoveAllViewsButOne(details);
                    else
                        rdoc.RemoveAllViews();

                    // Views are added in the order they had in the source document.
                    foreach (GraphViewSettings view in graphViews)
                    {
                        rdoc.AddView(view);
                    }                    
                }
                return true;
            }
            else
                return false;
        }
    }
}
