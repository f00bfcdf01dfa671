/*
 * Keeps the curve manipulators for one GraphTab in a collection that is created on first use, and
 * links them to the tab's zones, analyses and curve selection. Lookups return null until a zone,
 * file or definition-based manipulator has been added. A new manipulator is built against the
 * tab's selected X axis and first Y axis and offered to the tab as analysis input; only if the tab
 * accepts it is an analysis registered for it, otherwise it is disposed. Accepting or rejecting
 * first finds the manipulator for the active zone, falling back to the only one present, then
 * removes the analyses fed by its adjusted zones and its own analysis. Dispose releases the whole
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.Analysis;
using Trios.Graph;

namespace Trios.DocTabs
{
    /// <summary>
    /// Each instance serves a single GraphTab, given at construction, and reads its selection, axes
    /// and host document on every call rather than caching them.
    /// </summary>
    internal class GraphTabCurveManipulators : IDisposable
    {
        /// <summary>
        /// Null until AddZoneManipulator, AddFileManipulator or AddManipulator first runs; every
        /// manipulator is constructed with this collection passed in, and DisposeCurveManipulators
        /// sets it back to null.
        /// </summary>
        private CurveManipulators _curveManipulators = null;

        private GraphTab GraphTab { get; set; }

        public GraphTabCurveManipulators(GraphTab graphTab)
        {
            this.GraphTab = graphTab;
        }


        public CurveManipulator FindAdjustedCurveManipulator(Guid zoneId)
        {
            CurveManipulator retVal = null;

            // With no collection yet, the result is null without a lookup.
            if (_curveManipulators != null)
            {
                retVal = _curveManipulators.FindAdjustedCurveManipulator(zoneId);
            }

            return retVal;
        }

        public CurveManipulator FindActiveCurveManipulator(Guid zoneId)
        {
            CurveManipulator retVal = null;

            // Returns null for an empty zone id or when no Y variable is selected; otherwise each
            // selected Y variable is tried in order with the single selected X variable, and the
            // loop stops at the first hit. For example, with Y ids [a, b] and a manipulator on b,
            // the first call returns null and the second returns it.
            if (_curveManipulators != null && zoneId != Guid.Empty && this.GraphTab.SelectedYVariablesId.Count > 0)
            {
                for (int i = 0; i < this.GraphTab.SelectedYVariablesId.Count && retVal == null; i++)
                {
                    retVal = _curveManipulators.FindActiveCurveManipulator(zoneId, this.GraphTab.SelectedXVariableId, this.GraphTab.SelectedYVariablesId[i]);
                }
            }

            return retVal;
        }

        public CurveManipulatorFile FindFileCurveManipulator()
        {
            CurveManipulatorFile retVal = null;

            if (_curveManipulators != null)
            {
                // The lookup uses only the host document, but it sits inside the Y-variable loop,
                // so with no Y variable selected the body never runs and null is returned.
                for (int i = 0; i < this.GraphTab.SelectedYVariablesId.Count && retVal == null; i++)
                {
                    retVal = _curveManipulators.FindFileCurveManipulator(this.GraphTab.HostDocument);
                }
            }

            return retVal;
        }

        public CurveManipulator FindCurveManipulator(AnalysisModel model)
        {
            CurveManipulator retVal = null;

            if (_curveManipulators != null)
            {
                retVal = _curveManipulators.FindCurveManipulator(model);
            }

            return retVal;
        }

        public CurveManipulator FindCurveManipulator(Guid manipulatorId)
        {
            CurveManipulator retVal = null;

            if (_curveManipulators != null)
            {
                retVal = _curveManipulators.FindCurveManipulator(manipulatorId);
            }

            return retVal;
        }

        public CurveManipulator FindCurveManipulator(IGraphResultsMatrix resultsMatrix)
        {
            CurveManipulator retVal = null;

            // A null results matrix gives null without querying the collection.
            if (_curveManipulators != null && resultsMatrix != null)
            {
                retVal = _curveManipulators.FindCurveManipulator(resultsMatrix);
            }

            return retVal;
        }


        public void AcceptCurveManipulation(bool showDialogs)
        {
            Guid zoneId = this.GraphTab.GetActiveZoneId();

            CurveManipulator manipulator = FindActiveCurveManipulator(zoneId);

            // The fallback lets accept still work when the active zone or the Y selection matches
            // nothing, such as an empty zone id, as long as exactly one manipulator exists.
            if (manipulator == null && _curveManipulators != null && _curveManipulators.Count == 1)
            {
                //There is only one within the document...
                manipulator = _curveManipulators.First;
            }

            // A null manipulator reaches the overload below, which then does nothing.
            AcceptCurveManipulation(manipulator, showDialogs);
        }


        public void AcceptCurveManipulation(CurveManipulator manipulator, bool showDialogs)
        {
            if (manipulator != null)
            {
                // The analyses are removed only when AcceptAdjustment returns true; on false the
                // manipulator and its analyses stay as they are.
                if (manipulator.AcceptAdjustment(showDialogs))
                {
                    //Remove the analyses for this curve...
                    RemoveAnalysesForManipulator(manipulator);
                    // Besides the analyses fed by adjusted zones, the analysis registered under
                    // the manipulator's own Id is removed.
                    this.GraphTab.RemoveAnalysis(manipulator.Id);
                }
            }
        }


        public void RejectCurveManipulation()
        {
            Guid zoneId = this.GraphTab.GetActiveZoneId();

            CurveManipulator manipulator = FindActiveCurveManipulator(zoneId);

            // Same single-manipulator fallback as in AcceptCurveManipulation.
            if (manipulator == null && _curveManipulators != null && _curveManipulators.Count == 1)
            {
                manipulator = _curveManipulators.First;
            }

            RejectCurveManipulation(manipulator);
        }


        public void RejectCurveManipulation(CurveManipulator manipulator)
        {
            if (manipulator != null)
            {
                // The dependent analyses are found through AdjustedZones, so they are removed
                // before Reject is called on the manipulator.
                RemoveAnalysesForManipulator(manipulator);
                manipulator.Reject();
                this.GraphTab.RemoveAnalysis(manipulator.Id);
            }
        }


        private void RemoveAnalysesForManipulator(CurveManipulator manipulator)
        {
            //We can't use visible analyses because some may be currently invisible (not showing)...
            List<Guid> analyses = new List<Guid>(this.GraphTab.AnalysisViewSettings.Analyses);
            // Iterating the copied list keeps the loop valid while RemoveAnalysis changes the
            // tab's own list.
            foreach (Guid analysisId in analyses)
            {
                AnalysisModel aModel = this.GraphTab.GetAnalysis(analysisId);

                if (aModel != null)
                {
                    foreach (IResultsZone zone in manipulator.AdjustedZones)
                    {
                        // An analysis is removed when its input zone is any of the manipulator's
                        // adjusted zones; analyses the tab cannot resolve are skipped.
                        if (aModel.InputZoneId == zone.Id)
                        {
                            this.GraphTab.RemoveAnalysis(analysisId);
                        }
                    }
                }
            }
        }


        public void ExecuteManipulateCommand(string command)
        {
            bool isRedundant;
            // The redundancy flag is not used; the command runs only when the tab allows it, and a
            // manipulator is created first if the active zone has none.
            if (this.GraphTab.CanExecuteCommand(command, out isRedundant))
            {
                CurveManipulator manipulator = AddZoneManipulatorIfRequired();

                if (manipulator != null)
                {
                    manipulator.ExecuteCommand(command);
                }
            }
        }


        public CurveManipulator AddZoneManipulatorIfRequired()
        {
            GraphDataSettings graphDataSettings = this.GraphTab.GraphDataSettings;

            // The graph, the data settings, the X axis and the first Y axis must all exist and
            // both scales must be calculated; otherwise null is returned and nothing is created.
            if (this.GraphTab.Graph != null && graphDataSettings != null &&
                this.GraphTab.SelectedXAxis != null && this.GraphTab.SelectedXAxis.ScaleCalculated &&
                this.GraphTab.SelectedYAxes.Count > 0 &&
                this.GraphTab.SelectedYAxes[0] != null && this.GraphTab.SelectedYAxes[0].ScaleCalculated)
            {
                //If we do not have a current curve manipulator, add one... then select the zones and the curve...
                Guid zoneId = this.GraphTab.GetActiveZoneId();
                CurveManipulator manipulator = FindActiveCurveManipulator(zoneId);

                // An existing manipulator is returned as it is, without adding its zones again or
                // changing the selection.
                if (manipulator == null)
                {
                    manipulator = AddZoneManipulator(zoneId);

                    if (manipulator != null)
                    {
                        //Now select them...
                        SelectedPointRangeCollection selectedPointRanges = null;
                        // The graph's current point ranges are carried over to the new analysis
                        // curve; with no curve selection they stay null.
                        if (this.GraphTab.Graph.CurveSelection != null)
                        {
                            selectedPointRanges = this.GraphTab.Graph.CurveSelection.SelectedPointRanges;
                        }

                        Guid firstId = Guid.Empty;
                        // Every adjusted zone is added to the data settings so it is plotted, and
                        // the first one's id is kept for the selection; with no adjusted zones it
                        // stays Guid.Empty.
                        foreach (IResultsZone zone in manipulator.AdjustedZones)
                        {
                            graphDataSettings.AddZone(zone.Id);
                            if (firstId == Guid.Empty)
                            {
                                firstId = zone.Id;
                            }
                        }

                        this.GraphTab.SelectAnalysisCurve(manipulator, firstId, selectedPointRanges);
                    }
                }

                return manipulator;
            }

            return null;
        }


        /// <summary>
        /// Mirrors AddZoneManipulatorIfRequired for a whole-document manipulator; because it relies
        /// on FindFileCurveManipulator, an existing file manipulator is only found while at least
        /// one Y variable is selected.
        /// </summary>
        public CurveManipulatorFile AddFileManipulatorIfRequired()
        {
            GraphDataSettings graphDataSettings = this.GraphTab.GraphDataSettings;

            if (this.GraphTab.Graph != null && graphDataSettings != null &&
                this.GraphTab.SelectedXAxis != null && this.GraphTab.SelectedXAxis.ScaleCalculated &&
                this.GraphTab.SelectedYAxes.Count > 0 &&
                this.GraphTab.SelectedYAxes[0] != null && this.GraphTab.SelectedYAxes[0].ScaleCalculated)
            {
                //If we do not have a current curve manipulator, add one... then select the zones and the curve...
                CurveManipulatorFile manipulator = FindFileCurveManipulator();

                if (manipulator == null)
                {
                    manipulator = AddFileManipulator();

                    if (manipulator != null)
                    {
                        //Now select them...
                        SelectedPointRangeCollection selectedPointRanges = null;
                        if (this.GraphTab.Graph.CurveSelection != null)
                        {
                            selectedPointRanges = this.GraphTab.Graph.CurveSelection.SelectedPointRanges;
                        }

                        Guid firstId = Guid.Empty;
                        foreach (IResultsZone zone in manipulator.AdjustedZones)
                        {
                            graphDataSettings.AddZone(zone.Id);
                            if (firstId == Guid.Empty)
                            {
                                firstId = zone.Id;
                            }
                        }

                        this.GraphTab.SelectAnalysisCurve(manipulator, firstId, selectedPointRanges);
                    }
                }

                return manipulator;
            }

            return null;
        }


        /// <summary>
        /// For a file definition, an existing file manipulator is reused, or one is created from
        /// the definition and only then are its zones added. For any other definition nothing is
        /// created: the active manipulator for the definition's first original zone is looked up
        /// and, if found, its zones are added. The result is null when no manipulator is found or
        /// made.
        /// </summary>
        public CurveManipulator AddManipulatorIfRequired(CurveManipulatorDefinition definition, Guid manipulatorId, bool firstUndo)
        {
            CurveManipulator manipulator;

            bool addZones = false;
            if (definition.IsFileDefinition)
            {
                manipulator = this.FindFileCurveManipulator();

                if (manipulator == null)
                {
                    manipulator = this.AddManipulator(definition, manipulatorId, firstUndo);
                    addZones = true;
                }
            }
            else
            {
                manipulator = this.FindActiveCurveManipulator(definition.FirstOriginalZoneId);
                addZones = true;
            }

            if (manipulator != null & addZones)
            {
                foreach (IResultsZone zone in manipulator.AdjustedZones)
                {
                    this.GraphTab.GraphDataSettings.AddZone(zone.Id);
                }
            }

            return manipulator;
        }

        private CurveManipulator AddZoneManipulator(Guid zoneId)
        {
            CurveManipulator manipulator = null;

            if (this.GraphTab.HostDocument != null)
            {
                // An unknown zone id leaves the result null before the collection is created.
                IResultsZone zone = this.GraphTab.HostDocument.GetZone(zoneId);

                if (zone != null)
                {
                    if (_curveManipulators == null)
                    {
                        _curveManipulators = new CurveManipulators();
                    }

                    IGraphCurve curve;
                    IGraphCurveSelection selection = this.GraphTab.Graph.CurveSelection;
                    // With no curve selected, the curve is looked up from the zone's matrix on the
                    // selected X axis and the first Y axis, at the position of the first selected
                    // Y variable among that axis's displayed variables.
                    if (selection == null)
                    {
                        //There is no curve selected...so it must be an original zone, so look up the curve...
                        IGraphResultsMatrix resultsMatrix = (IGraphResultsMatrix)this.GraphTab.Graph.Curves.Find(zone.Matrix);
                        curve = (IGraphCurve)this.GraphTab.Graph.FindGraphCurve(resultsMatrix,
                                                                                 this.GraphTab.SelectedXAxis,
                                                                                 this.GraphTab.SelectedYAxes[0],
                                                                                 this.GraphTab.SelectedYAxes[0].DisplayedVariables.IndexOf(this.GraphTab.SelectedYVariablesId[0]));
                    }
                    else
                    {
                        curve = selection.Curve;
                    }

                    // A zone manipulator is tied to the first Y axis and the first selected Y
                    // variable only.
                    manipulator = new CurveManipulatorZone(this.GraphTab, zone, this.GraphTab.SelectedXAxis, this.GraphTab.SelectedXVariableId, this.GraphTab.SelectedYAxes[0], this.GraphTab.SelectedYVariablesId[0], curve, _curveManipulators);

                    // When the tab refuses the manipulator as analysis input, it is disposed and
                    // null is returned, but the collection created above remains.
                    if (this.GraphTab.AnalysisSetInputData(manipulator))
                    {
                        AddAnalysisForManipulator(manipulator);
                    }
                    else
                    {
                        manipulator.Dispose();
                        manipulator = null;
                    }
                }
            }

            return manipulator;
        }


        /// <summary>
        /// No axis or selection checks are made here; it indexes SelectedYAxes[0] and
        /// SelectedYVariablesId[0], so callers must make sure at least one of each exists, as
        /// AddFileManipulatorIfRequired does.
        /// </summary>
        public CurveManipulatorFile AddFileManipulator()
        {
            CurveManipulatorFile manipulator = null;

            if (this.GraphTab.HostDocument != null)
            {
                if (_curveManipulators == null)
                {
                    _curveManipulators = new CurveManipulators();
                }

                manipulator = new CurveManipulatorFile(this.GraphTab, this.GraphTab.HostDocument, this.GraphTab.SelectedXAxis, this.GraphTab.SelectedXVariableId, this.GraphTab.SelectedYAxes[0], this.GraphTab.SelectedYVariablesId[0], _curveManipulators);

                // A refused file manipulator is disposed and null returned, with no analysis
                // added.
                if (this.GraphTab.AnalysisSetInputData(manipulator))
                {
                    AddAnalysisForManipulator(manipulator);
                }
                else
                {
                    manipulator.Dispose();
                    manipulator = null;
                }
            }
 
            return manipulator;
        }


        private void AddAnalysisForManipulator(CurveManipulator manipulator)
        {
            List<GraphCursorStyles> images = manipulator.CursorStyles;
            List<GraphCursorImageType> imagetypes = manipulator.ImageTypes;
            Color primaryColor = manipulator.GetFirstCurveColor();
            // The colour list holds the first curve colour twice.
            List<Color> colors = new List<Color>() { primaryColor, primaryColor };

            // The analysis is registered first, and input data is then set on it again.
            this.GraphTab.AddAnalysis(manipulator, images, imagetypes, colors);
            this.GraphTab.AnalysisSetInputData(manipulator);
        }


        /// <summary>
        /// Builds a manipulator from a stored definition under the given id, as a file manipulator
        /// or as a zone manipulator when the definition's first original zone exists in the host
        /// document. If the zone is missing, null is returned and SelectedZoneId is not changed.
        /// </summary>
        public CurveManipulator AddManipulator(CurveManipulatorDefinition definition, Guid manipulatorId, bool firstUndo)
        {
            CurveManipulator manipulator = null;

            if (this.GraphTab.HostDocument != null)
            {
                Guid originalZoneId = Guid.Empty;

                if (_curveManipulators == null)
                {
                    _curveManipulators = new CurveManipulators();
                }

                if (definition.IsFileDefinition)
                {
                    manipulator = new CurveManipulatorFile(this.GraphTab, this.GraphTab.HostDocument, definition, _curveManipulators, manipulatorId);
                }
                else
                {
                    IResultsZone zone = this.GraphTab.HostDocument.GetZone(definition.FirstOriginalZoneId);

                    if (zone != null)
                    {
                        //set this so that we don't get some random data that the CurveManipulatorZone might use
                        //  when it finds its zone...
                        originalZoneId = this.GraphTab.SelectedZoneId;
                        // The tab's selected zone is pointed at the definition's zone while the
                        // adjustment is built, and put back whether or not the analysis input is
                        // accepted.
                        this.GraphTab.SelectedZoneId = zone.Id;

                        manipulator = new CurveManipulatorZone(this.GraphTab, zone, definition, _curveManipulators, manipulatorId);
                    }
                }

                if (manipulator != null)
                {
                    // Only accepted manipulators get an analysis.
                    if (this.GraphTab.AnalysisSetInputData(manipulator))
                    {
                        // UndoAdded is the inverse of firstUndo: firstUndo true gives UndoAdded
                        // false.
                        manipulator.UndoAdded = !firstUndo;
                        AddAnalysisForManipulator(manipulator);

                        //reset the zone id...
                        this.GraphTab.SelectedZoneId = originalZoneId;
                    }
                    else
                    {
                        // The refused manipulator is disposed and null returned.
                        manipulator.Dispose();
                        manipulator = null;

                        //reset the zone id...
                        if (!definition.IsFileDefinition)
                            this.GraphTab.SelectedZoneId = originalZoneId;
                    }
                }
            }

            return manipulator;
        }


        /// <summary>
        /// Null is ignored; the manipulator's model analysis, if any, is removed by the model's Id
        /// before the manipulator leaves the collection.
        /// </summary>
        public void RemoveManipulator(CurveManipulator manipulator)
        {
            if (manipulator != null)
            {
                if (manipulator.Model != null)
                {
                    this.GraphTab.RemoveAnalysis(manipulator.Model.Id);          //Remove the associated analysis if possible
                }

                if (_curveManipulators != null)
                {
                    _curveManipulators.Remove(manipulator);
                }
            }
        }

        public void RemoveManipulatorAndAnalysis(CurveManipulator manipulator)
        {
            // There is no null check here; RemoveAnalysesForManipulator reads the manipulator's
            // adjusted zones, so callers must pass a manipulator. Analyses are removed under both
            // the model's Id and the manipulator's Id.
            this.RemoveManipulator(manipulator);
            this.RemoveAnalysesForManipulator(manipulator);
            this.GraphTab.RemoveAnalysis(manipulator.Id);          //Remove the associated analysis if possible
        }

        public void FixCurveManipulators()
        {
            if (_curveManipulators != null)
            {
                // Each manipulator the collection reports as invalid is removed together with its
                // analyses.
                List<CurveManipulator> badManipulators = _curveManipulators.GetInvalidCurveManipulators();

                foreach (CurveManipulator manipulator in badManipulators)
                {
                    RemoveManipulatorAndAnalysis(manipulator);
                }
            }
        }

        private void DisposeCurveManipulators()
        {
            if (_curveManipulators != null)
            {
                _curveManipulators.Dispose();
                _curveManipulators = null;
            }
        }


        public bool GetAnyCurveManipulatorForFile(CurveManipulator manipulatorToIgnore)
        {
            // False when no manipulator has been created; otherwise the collection checks the host
            // document, leaving out the given manipulator.
            if (_curveManipulators != null)
            {
                return _curveManipulators.GetAnyCurveManipulatorForFile(GraphTab.HostDocument, manipulatorToIgnore);
            }
            else
            {
                return false;
            }
        }


        public bool OnlyManipulatingOneCurve
        {
            get
            {
                // True only when exactly one manipulator exists, the same condition the accept and
                // reject fallbacks use.
                if (_curveManipulators != null && _curveManipulators.Count == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }


        public void Dispose()
        {
            // After disposal the field is null, so lookups return null and the next add creates a
            // new collection.
            DisposeCurveManipulators();
        }


        public bool IsManipulationActive
        {
            get
            {
                // False when no collection exists; otherwise the collection's AnyActive decides.
                if (_curveManipulators != null && _curveManipulators.AnyActive)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
