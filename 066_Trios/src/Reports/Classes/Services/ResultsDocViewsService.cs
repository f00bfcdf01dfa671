/*
 * Wraps view operations on a results document. Adding and removing views are passed straight to
 * the document. An uninitialised view can be activated briefly, with the previously active view
 * restored afterwards. View settings are deep-copied by writing them to memory and reading them
 * back into a new object of the same type, and the analysis list can be stripped from a cloned
 * graph view.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.DocTabs;
using Trios.Reports.Classes.ViewSupport;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using Trios.Graph;
using Trios.Analysis;
using CalroVex.CommonComponents.General.FastSerialization;

namespace Trios.Reports.Classes.Services
{
    internal class ResultsDocViewsService
    {
        public ResultsDocViewsService(IResultsDoc resultsDoc)
        {
            CalroVex.CommonComponents.General.CheckParameter.ForNull(resultsDoc, "The results document cannot be null");
            ResultsDoc = resultsDoc;
        }

        public IResultsDoc ResultsDoc { get; private set; }

        public void AddView(IAppViewSettings view)
        {
            ResultsDoc.AddView(view);
        }

        public void RemoveView(IAppViewSettings view)
        {
            ResultsDoc.RemoveView(view);
        }

        /// <summary>
        /// Acts only when the physical view implements IViewInitialized and is not yet initialised;
        /// other views are left alone.
        /// </summary>
        public void ActivateViewIfRequired(IAppViewSettings view, bool doWait)
        {
            IViewInitialized init = view.PhysicalView as IViewInitialized;
            if (init != null)
            {
                if (init.IsViewInitialized == false)
                {
                    IAppViewSettings existingSelected = ResultsDoc.ActiveView;
                    ResultsDoc.ActiveView = view;
                    if (doWait)
                    {
                        // When doWait is set, the helper is given the physical view and the
                        // document before the previous selection is restored.
                        ViewActivator.WaitForActiveView(view.PhysicalView, ResultsDoc);
                    }
                    // Restores the previously active view, so the caller's selection is unchanged
                    // afterwards.
                    ResultsDoc.ActiveView = existingSelected;
                }
            }
        }

        /// <summary>
        /// Returns null when the document cannot create settings for the stored type id. If Read
        /// returns false, the clone is still returned, but the state values are not copied.
        /// </summary>
        public IAppViewSettings CloneViewSettings(IAppViewSettings sourceView)
        {
            IAppViewSettings viewClone = null;
            using (MemoryStream ms = new MemoryStream())
            {
                // The third argument is leaveOpen, so disposing the writer leaves the memory
                // stream usable for the read below.
                using (BinaryWriter bw = new BinaryWriter(ms, new UTF8Encoding(), true))
                {
                    using (LegacyTriFileFormatWriter written = new LegacyTriFileFormatWriter(bw, true))
                    {
                        sourceView.Write(written, null, null, null);
                    }
                }
                // Rewound so that reading starts from the first byte written.
                ms.Seek(0, SeekOrigin.Begin);

                using (BinaryReader br = new BinaryReader(ms, new UTF8Encoding(), true))
                {
                    FastSerializationHelper helper = new FastSerializationHelper();
                    // The type id at the start of the stream decides which settings type the
                    // document creates.
                    short id = helper.PeekObjectTypeId(br);
                    viewClone = ResultsDoc.CreateViewSettings(id);

                    if (viewClone != null)
                    {
                        FastSerializationLog log = new FastSerializationLog();
                        if (viewClone.Read(br, log, null))
                        {
                            IAppViewSettingsState viewCloneState = viewClone as IAppViewSettingsState;
                            IAppViewSettingsState sourceStateGraph = sourceView as IAppViewSettingsState;

                            if (viewCloneState != null && sourceStateGraph != null)
                            {
                                // Copied from the source after a successful read, so the clone
                                // carries these values whatever the stream held.
                                viewCloneState.IsTemporary = sourceStateGraph.IsTemporary;
                                viewCloneState.AssociatedViewId = sourceStateGraph.AssociatedViewId;
                            }
                        }
                    }
                }
            }

            return viewClone;
        }
        
        /// <summary>
        /// Returns a copy of the cloned graph view's analysis ids, then clears them from the clone;
        /// the copy is taken first so the returned list survives the Clear. Views that are not
        /// graph views give an empty list.
        /// </summary>
        public List<Guid> GetAndRemoveAnalyses(IAppViewSettings clonedView)
        {
            List<Guid> analyses = new List<Guid>();

            GraphViewSettings cloneGraph = clonedView as GraphViewSettings;
            if (cloneGraph != null)
            {
                analyses = new List<Guid>(cloneGraph.AnalysisViewSettings.Analyses);

                cloneGraph.AnalysisViewSettings.Analyses.Clear();
            }

            return analyses;
        }
    }
}
