/*
 * Switches a graph tab into a restricted analysis-edit mode and back out again, with both
 * directions done under a suspended redraw. GraphAnalysisEditModeOn can grey out curves outside
 * the model's zones and hide other visible annotations. It also records which drawing parts were
 * selectable, leaves only zones, annotations and annotation text links selectable, and limits
 * commands to zooming and full-scale. GraphAnalysisEditModeOff undoes this from the two lists that
 * the On call filled in. Off therefore has to follow a matching On call.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Text;
using Trios.DocTabs;

namespace Trios.Analysis
{
    /// <summary>
    /// Base for helpers that edit an analysis on a GraphTab; derived classes call the protected
    /// On/Off pair.
    /// </summary>
    public class AnalysisGraphHelperBase
    {
        protected readonly GraphTab Tab;
        protected bool _revertOnCancel;

        /// <summary>
        /// Annotations that On hid, so Off can make them visible again; filled only when On runs
        /// with performHide true.
        /// </summary>
        private readonly List<IAnnotation> _makeVisibleAfterAnalysisEdit = new List<IAnnotation>();
        /// <summary>
        /// Selectability of each DrawingPart before edit mode, indexed by the part's integer value,
        /// so On and Off must loop over the same range.
        /// </summary>
        private readonly List<bool> _makeSelectableAfterAnalysisEdit = new List<bool>();
        public AnalysisGraphHelperBase(GraphTab tab)
        {
            Tab = tab;
        }

        /// <summary>
        /// Snapshots and restricts the graph state; when performHide is false, curves and
        /// annotations are left as they are and only selection and commands are limited.
        /// </summary>
        protected void GraphAnalysisEditModeOn(AnalysisModel model, bool performHide)
        {
            Tab.Graph.SuspendRedraw();
            try
            {
                _makeSelectableAfterAnalysisEdit.Clear();
                _makeVisibleAfterAnalysisEdit.Clear();

                if (performHide)
                {
                    // Copied into a new list so that adding the input zone below does not change
                    // the model's own OutputZoneIds.
                    List<Guid> list = new List<Guid>(model.OutputZoneIds);
                    // With one X cursor the input zone is drawn in full colour with the outputs;
                    // with any other count it goes into the half-grey list instead, so the input
                    // zone is in exactly one of the two lists.
                    if (model.XCursorCount == 1)
                    {
                        list.Add(model.InputZoneId);
                    }

                    Tab.Graph.Curves.NonGreyCurveZoneIds = list;

                    List<Guid> halfGreyZoneList =
                        (model.XCursorCount == 1) ? new List<Guid>() : new List<Guid>() { model.InputZoneId };

                    Tab.Graph.Curves.HalfGreyCurveZoneIds = halfGreyZoneList;
                    Tab.SetHalfGreyPointRange(model);

                    //hide all other visible annotations, remembering them so they can be shown again
                    _makeVisibleAfterAnalysisEdit.Clear();
                    foreach (IAnnotation annot in Tab.Graph.Annotations)
                    {
                        // The annotation whose Id equals model.Id is never hidden or recorded, so
                        // Off will not touch it.
                        if (annot.Visible && annot.Id != model.Id)
                        {
                            annot.Visible = false;
                            _makeVisibleAfterAnalysisEdit.Add(annot);
                        }
                    }

                    Tab.Graph.WhatToDraw.Set(DrawingPart.Annotations, false);
                }

                _makeSelectableAfterAnalysisEdit.Clear();
                // Make every graph object not selectable except zones and annotations
                for (int i = 0; i < 48; i++)
                {
                    _makeSelectableAfterAnalysisEdit.Add(Tab.Graph.WhatCanBeSelected.Enabled((DrawingPart)i));
                }
                Tab.Graph.WhatCanBeSelected.DisableAll();
                Tab.Graph.WhatCanBeSelected.Set(DrawingPart.Zone, true);
                Tab.Graph.WhatCanBeSelected.Set(DrawingPart.AnnotationTextLinkObject, true);
                // we need to be able to select annotations to be able to edit them
                Tab.Graph.WhatCanBeSelected.Set(DrawingPart.Annotation, true);

                // Builds the restricted set on a copy taken from the graph's current Capabilities,
                // then copies it back in one step.
                Capabilities cap = new Capabilities();
                cap.CopyFrom(Tab.Graph.Capabilities);
                cap.AllAllowed = false;
                cap.ClearCommands();
                cap.AllowListedCommands = Capabilities.ListedCommands.AllowAll;
                cap.AddCommand("GraphZoom");
                cap.AddCommand("GraphFullScaleAll");

                Tab.Graph.Capabilities.CopyFrom(cap);


            }
            finally
            {
                // Redraw resumes even if a step above throws, so the graph is never left
                // suspended.
                Tab.Graph.ResumeRedraw();
            }
        }

        /// <summary>
        /// Restores the state recorded by GraphAnalysisEditModeOn; greying is cleared and
        /// annotation drawing is switched back on whether or not On hid anything.
        /// </summary>
        protected void GraphAnalysisEditModeOff()
        {
            Tab.Graph.SuspendRedraw();
            try
            {
                Tab.Graph.WhatToDraw.Set(DrawingPart.Annotations, true);
                Tab.Graph.Curves.NonGreyCurveZoneIds = null;
                Tab.Graph.Curves.HalfGreyCurveZoneIds = null;

                // An empty list means On has not run, and indexing it would throw, so
                // selectability is left unchanged in that case.
                if (_makeSelectableAfterAnalysisEdit.Count > 0)
                {
                    for (int i = 0; i < 48; i++)
                    {
                        Tab.Graph.WhatCanBeSelected.Set((DrawingPart)i, _makeSelectableAfterAnalysisEdit[i]);
                    }
                }

                Capabilities cap = new Capabilities();
                cap.CopyFrom(Tab.Graph.Capabilities);
                // Commands are re-enabled wholesale (all allowed, all listed commands) rather than
                // restored from a saved copy of the earlier Capabilities.
                cap.AllAllowed = true;
                cap.ClearCommands();
                cap.AllowListedCommands = Capabilities.ListedCommands.AllowAllListed;

                Tab.Graph.Capabilities.CopyFrom(cap);

                // The list is not cleared here; the next On call clears it before it records
                // again.
                foreach (IAnnotation annot in _makeVisibleAfterAnalysisEdit)
                {
                    annot.Visible = true;
                }
            }
            finally
            {
                Tab.Graph.ResumeRedraw();
            }
        }
    }
}
