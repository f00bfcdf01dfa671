/*
 * Runs a TTS session on one graph tab: each displayed data zone is a curve the user shifts along x
 * and y, and the shift values are stored in a separate results zone inside the document, one row
 * per data zone. Data moves both ways. Dragging a curve (OnCurveMoved) or a nudge command writes
 * into that shift zone. Changes to the zone reach the curves through ttsZone_OnChanged and
 * TTSUpdateGraphFromShiftZone, and ignoreTTSZoneChanged stops the class from reacting to its own
 * writes. Rows stay ordered by each zone's average shift-variable value, and
 * ttsZoneIdToShiftZonePointNumber must be rebuilt whenever rows are added, removed or
 * re-identified. A session must be begun (TTSBeginSession) or restarted (TTSRestartSession) before
 * the other commands, which are gated by their TTSCan properties; automatic shifting and
 * master-curve generation also need a reference curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.TTS;
using CalroVex.CommonComponents.Analysis.TTS;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using static CalroVex.CommonComponents.Graph.Capabilities;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.Variables;
using Trios.Analysis;
using Trios.DocTabs;
using Trios.Graph;
using Trios.Properties;

namespace Trios.Analysis.TTS
{
    /// <summary>
    /// Implements ITTSView for one GraphTab; the tab supplies the graph, curve order, selection and
    /// host document, the AnalysisGraphHelper supplies the persisted view settings, and the fields
    /// below hold per-session state that TTSBeginSession or TTSRestartSession rebuilds.
    /// </summary>
    public class TTSGraphHelper : ITTSView
    {
        private GraphTab tab;
        private AnalysisGraphHelper _analysis;

        /// <summary>
        /// Created fresh when a session begins or restarts; holds the session name, and its rule
        /// methods convert between the values stored in the shift zone and the factors applied to
        /// curves.
        /// </summary>
        private TTSHelper ttsHelper;
        /// <summary>
        /// Results zone holding one row per shifted data zone (zone id, temperature, density and
        /// shift columns) plus the session's variable and reference choices in its scalar pool;
        /// null until a session creates or reopens it.
        /// </summary>
        private IResultsZone ttsZone;
        /// <summary>
        /// Guard set while this class writes to the shift zone itself, so ttsZone_OnChanged does
        /// not redraw the graph in response to those writes.
        /// </summary>
        private bool ignoreTTSZoneChanged;
        /// <summary>
        /// Maps a data zone id to its row in the shift zone. Inserting, removing or re-identifying
        /// rows makes it stale, so TTSRebuildZoneIdMap must run after each of these or lookups
        /// return wrong rows or throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Guid, int> ttsZoneIdToShiftZonePointNumber;
        /// <summary>
        /// Parallel to ttsYShiftRules: the rule at index i belongs to the variable at index i, so
        /// rule lookups go through ttsYVariables.IndexOf. Both lists are rebuilt from the scalar
        /// pool by TTSInitializeYVariables.
        /// </summary>
        private List<Guid> ttsYVariables;
        private List<TTSYShiftRule> ttsYShiftRules;
        /// <summary>
        /// Rule for the x variable, which is entry 0 of the list written by
        /// TTSWriteVariablesToShiftZones.
        /// </summary>
        private TTSXShiftRule ttsXShiftRule;
        /// <summary>
        /// Data zone whose curve is held at zero shift; Guid.Empty means no reference, which
        /// disables automatic shifting and master-curve generation. It is mirrored in the shift
        /// zone's TTSReferenceZone scalar, so a restarted session can recover it.
        /// </summary>
        private Guid ttsReferenceZone;

        /// <summary>
        /// Last session name accepted in the name dialog, offered as the default the next time that
        /// dialog opens.
        /// </summary>
        private string defaultSessionName;

        public TTSGraphHelper(GraphTab tab, AnalysisGraphHelper analysis)
        {
            this.tab = tab;
            _analysis = analysis;
        }

        #region Private Properties

        public bool TTSWizardActive { get; set; }

        /// <summary>
        /// Persisted in the analysis view settings, and reads false while those settings are
        /// missing. The setter also publishes this tab as the document's TTSView or clears it, and
        /// TTSCanBeginSession checks that value so only one tab per document runs a session. The
        /// setter therefore needs non-null settings and a ResultsDoc host.
        /// </summary>
        public bool TTSActive
        {
            get
            {
                return (_analysis.AnalysisViewSettings != null) ? _analysis.AnalysisViewSettings.TTSActive : false;
            }
            set
            {
                _analysis.AnalysisViewSettings.TTSActive = value;
                (tab.HostDocument as ResultsDoc).TTSView = (value) ? tab : null;
            }
        }
        /// <summary>
        /// True selects horizontal-only moves; TTSUpdateGraphCurvesMoveType, OnCurveMoved and the
        /// nudge guards all branch on it, and TTSBeginSession sets it to true for a new session.
        /// </summary>
        private bool TTSHorizontal
        {
            get
            {
                return _analysis.AnalysisViewSettings.TTSHorizontal;
            }
            set
            {
                _analysis.AnalysisViewSettings.TTSHorizontal = value;
            }
        }
        /// <summary>
        /// Id of the shift zone kept in the view settings, which lets TTSRestartSession find the
        /// zone again and TTSAdjustShiftFactorZoneIds remap it.
        /// </summary>
        private Guid TTSZoneId
        {
            get
            {
                return _analysis.AnalysisViewSettings.TTSZoneId;
            }
            set
            {
                _analysis.AnalysisViewSettings.TTSZoneId = value;
            }
        }

        #endregion

        #region Shift Zone Handling

        /// <summary>
        /// Creates the shift zone and fills it from the current graph. Order matters here: the
        /// scalar pool must hold the shift variable before TTSUpdateShiftZoneEntriesFromGraph reads
        /// it to average each zone, and TTSZoneId is recorded before the rows are filled.
        /// </summary>
        private void TTSCreateShiftZone(List<Guid> variables)
        {
            // create a new results zone in the file to store our shift factors
            ttsZone = tab.HostDocument.Results.AddZone(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Unknown, AddDefaultVariables.None, false, false, false, false);

            // get correct variables to store in the zone
            ttsZone.Matrix.AddVariable(VariableConstants.Temperature);
            // Density is kept per row because the TemperatureDensity base type in
            // TTSCalculateYShiftBaseFactors multiplies and divides by it.
            ttsZone.Matrix.AddVariable(VariableConstants.SampleDensity);  
            ttsZone.Matrix.AddAvailableCalculatedVariables();

            // name the zone
            if (!string.IsNullOrEmpty(ttsHelper.SessionName)) {
                // The resource text is lower-cased, so a session named S produces a zone name of
                // the form "S - " followed by the lowered text; without a name only the lowered
                // text is used.
                ttsZone.Name = string.Format("{0} - {1}", ttsHelper.SessionName, Resources.TTSShiftFactors.ToLower());
            }
            else {
                ttsZone.Name = string.Format("{0}", Resources.TTSShiftFactors.ToLower());
            }

            // hide zone id, x and y shifts
            ttsZone.Matrix.SetColumnHiddenFromUser(VariableConstants.ShiftedZoneId, true);
            ttsZone.Matrix.SetColumnHiddenFromUser(VariableConstants.XShift, true);
            ttsZone.Matrix.SetColumnHiddenFromUser(VariableConstants.YShiftBase, true);
            ttsZone.Matrix.SetColumnHiddenFromUser(VariableConstants.YShiftDelta, true);
            ttsZone.Matrix.SetColumnHiddenFromUser(VariableConstants.YShiftTotal, true);

            // setup scalar pool for recording values
            ttsZone.ScalarPool[ScalarIds.TTSShiftVariable].SetValue(VariableConstants.Temperature);
            // Writes the x variable, the y variables and their rules into the scalar pool;
            // TTSInitializeYVariables reads them back from there later in session setup.
            TTSWriteVariablesToShiftZones(variables);

            // make sure calculations are on
            ttsZone.Matrix.CalculatorActive = true;

            // record the id of the new zone
            TTSZoneId = ttsZone.Id;

            // temporarily suppress flag changing caused by changing x/y shift factors
            // normally x/y shift changes would mark the data as ignored
            ttsZone.Matrix.SuppressFlags = true;

            // update the zone with the current graph curves
            TTSUpdateShiftZoneEntriesFromGraph();

            // log it
            tab.HostDocument.AddResultsLogRecord(ResultsLogItemType.Information, 12153, Trios.Properties.Resources.ResultsLogTTSShiftZoneCreated, ttsZone.Name);
        }

        /// <summary>
        /// Subscribes ttsZone_OnChanged to the shift zone's matrix events and does nothing while no
        /// zone is set. Each session path (begin and restart) calls it once, and TTSEndSession
        /// detaches it.
        /// </summary>
        private void TTSConnectToShiftZoneEvents()
        {
            if (ttsZone != null)
            {
                ttsZone.Matrix.Events.OnChanged += new EventHandler<MultipleEventArgs>(ttsZone_OnChanged);
            }
        }

        /// <summary>
        /// Removing a newly built delegate works because C# delegate equality compares target and
        /// method, so this detaches the handler added by TTSConnectToShiftZoneEvents.
        /// </summary>
        private void TTSDisconnectFromShiftZoneEvents()
        {
            if (ttsZone != null)
            {
                ttsZone.Matrix.Events.OnChanged -= new EventHandler<MultipleEventArgs>(ttsZone_OnChanged);
            }
        }

        /// <summary>
        /// Checks the whole batch of events and redraws at most once, and only when one of them
        /// reports modified point values; while the guard is set the batch is ignored entirely.
        /// </summary>
        private void ttsZone_OnChanged(object sender, MultipleEventArgs e)
        {
            if (!ignoreTTSZoneChanged)
            {
                bool redraw = false;

                foreach (SingleEventArgs singleEvent in e)
                {
                    if (singleEvent is ModifiedPointValuesEventArgs)
                    {
                        redraw = true;
                    }
                }

                if (redraw)
                {
                    TTSUpdateGraphFromShiftZone();
                }
            }
        }

        #endregion

        #region Graph Handling

        /// <summary>
        /// Handles a curve dragged on the graph by copying that curve's current shift factors into
        /// its data zone's row in the shift zone. The curve's zone must already be in the row map,
        /// or the lookup throws.
        /// </summary>
        public void OnCurveMoved(object sender, CurveEventArgs e)
        {
            IGraphCurve curve = e.Curve;
            IGraphResultsMatrixShiftFactors shiftFactors = curve.GraphResultsMatrix as IGraphResultsMatrixShiftFactors;

            int zonePointNumber = ttsZoneIdToShiftZonePointNumber[curve.GraphResultsMatrix.ZoneId];
            // Blocks ttsZone_OnChanged while the row is written, so the drag does not cause a
            // redraw of the curve being dragged; the explicit update at the end decides whether
            // any redraw is needed.
            ignoreTTSZoneChanged = true;

            bool requiresUpdate = false;
            int yCount = ttsYVariables.Count;

            // In horizontal mode only the x shift is stored. y variables with a Frequency,
            // DEFrequency or JEstar rule get factors that depend on x, so their curves have to be
            // recomputed after the x shift changes.
            if (TTSHorizontal)
            {
                ttsZone.Matrix.SetValue(VariableConstants.XShift, zonePointNumber, ttsHelper.GetXShiftFactorForRule(shiftFactors.XShiftFactor, ttsXShiftRule), FromExperiment.No);
                for (int i = 0; i < yCount; i++)
                {
                    if (ttsYShiftRules[i] == TTSYShiftRule.Frequency || ttsYShiftRules[i] == TTSYShiftRule.DEFrequency || ttsYShiftRules[i] == TTSYShiftRule.JEstar)
                    {
                        requiresUpdate = true;
                    }
                }
            }
            else
            {
                // Vertical mode works on the first selected y variable; it must be one of
                // ttsYVariables, otherwise IndexOf gives -1 and the rule lookup throws.
                Guid yId = tab.SelectedYVariablesId[0];
                int yNumber = ttsYVariables.IndexOf(yId);
                TTSYShiftRule yRule = ttsYShiftRules[yNumber];
                double yShift = shiftFactors.GetYShiftFactor(yId);

                // The stored value depends on the rule: Compliance stores the curve's y shift
                // negated, Modulus stores it unchanged, and JEstar adds the row's stored x shift,
                // so a y shift of 0.2 with an x shift of 0.5 stores 0.7. Any other rule writes
                // nothing.
                if (yRule == TTSYShiftRule.Compliance)
                {
                    ttsZone.Matrix.SetValue(VariableConstants.YShiftTotal, zonePointNumber, -yShift, FromExperiment.No);
                }
                else if (yRule == TTSYShiftRule.Modulus) {
                    ttsZone.Matrix.SetValue(VariableConstants.YShiftTotal, zonePointNumber, yShift, FromExperiment.No);
                }
                else if (yRule == TTSYShiftRule.JEstar)
                {
                    double xShift = ttsZone.Matrix.GetDouble(VariableConstants.XShift, zonePointNumber);
                    yShift += xShift;
                    ttsZone.Matrix.SetValue(VariableConstants.YShiftTotal, zonePointNumber, yShift, FromExperiment.No);
                }

                // With more than one y variable, the other variables' factors are rederived from
                // the new stored total so every y curve of the zone moves together.
                if (ttsYVariables.Count > 1)
                {
                    requiresUpdate = true;
                }
            }

            // Cleared before the explicit update, which sets and clears the guard itself.
            ignoreTTSZoneChanged = false;

            if (requiresUpdate)
            {
                TTSUpdateGraphFromShiftZone();
            }
        }

        /// <summary>
        /// Pushes the shift zone's values onto every graph curve. Y base factors are recalculated
        /// first. Then, for each curve, the row's x shift and y total are read, forced to zero for
        /// the reference zone (with the zero written back), converted with the session rules, and
        /// applied as one x factor plus one factor per y variable. Every curve's zone must be in
        /// the row map.
        /// </summary>
        private void TTSUpdateGraphFromShiftZone()
        {
            IGraphLock lockKey = null;
            try
            {
                ignoreTTSZoneChanged = true;
                // Without a lock nothing is updated; the finally passes the key to UnlockGraph
                // whether or not it was obtained.
                lockKey = tab.Graph.LockGraph(GraphSuspendRedraw.Yes);
                if (lockKey != null)
                {
                    // update base factors in zone
                    TTSCalculateYShiftBaseFactors();


                    for (int count = tab.Graph.Curves.Count, i = 0; i < count; i++)
                    {
                        Guid zoneId = tab.Graph.Curves[i].ZoneId;
                        int zonePointNumber = ttsZoneIdToShiftZonePointNumber[zoneId];
                        IGraphResultsMatrixShiftFactors factor = tab.Graph.Curves[i] as IGraphResultsMatrixShiftFactors;

                        // fix x shift
                        double xShift = ttsZone.Matrix.GetDouble(VariableConstants.XShift, zonePointNumber);
                        // The reference curve must stay unshifted. A nonzero value stored for it
                        // is cleared here, so the zone and the graph agree.
                        if (xShift != 0d && zoneId == ttsReferenceZone)
                        {
                            xShift = 0d;
                            ttsZone.Matrix.SetValue(VariableConstants.XShift, zonePointNumber, 0d, FromExperiment.No);
                        }
                        factor.XShiftFactor = ttsHelper.GetXShiftFactorForRule(xShift, ttsXShiftRule);

                        // fix y shift
                        double yShift = ttsZone.Matrix.GetDouble(VariableConstants.YShiftTotal, zonePointNumber);
                        if (yShift != 0d && zoneId == ttsReferenceZone)
                        {
                            yShift = 0d;
                            ttsZone.Matrix.SetValue(VariableConstants.YShiftTotal, zonePointNumber, 0d, FromExperiment.No);
                        }

                        // for each y variable, set the factors for all applicable variables
                        int yCount = ttsYVariables.Count;
                        for (int j = 0; j < yCount; j++)
                        {
                            // Each y factor depends on both the x shift and the y total through
                            // the variable's rule, which is why OnCurveMoved asks for this update
                            // after an x change.
                            double shiftFactor = ttsHelper.GetYShiftFactorForRule(xShift, yShift, ttsYShiftRules[j]);
                            factor.SetYShiftFactor(ttsYVariables[j], shiftFactor);
                        }
                    }
                }
            }
            finally
            {
                tab.Graph.UnlockGraph(lockKey);
            }
            ignoreTTSZoneChanged = false;
        }

        /// <summary>
        /// Switches the graph into session mode. Analyses are turned off and every axis becomes
        /// logarithmic. Each curve gets single-point selection and a legend showing its zone's
        /// shift-variable value. The command set is cut down and move types are applied. Every
        /// displayed curve's zone must already have a row in the map.
        /// </summary>
        private void TTSAdjustGraphPreTTS()
        {
            IGraphLock lockKey = null;
            try
            {
                lockKey = tab.Graph.LockGraph(GraphSuspendRedraw.Yes);
                if (lockKey != null)
                {
                    try
                    {
                        tab.SupportsAnalysis = false;

                        // set x and y axes to log scale
                        foreach (IAxis axis in tab.Graph.AllAxes)
                        {
                            axis.LogScale = true;
                            axis.NormalizedScale = false;
                            axis.AbsoluteScale = false;
                        }

                        // replace legend text in graph with appropriate x/y variable values from the temperature variable
                        Guid variableId = ttsZone.ScalarPool[ScalarIds.TTSShiftVariable].GetGuid();
                        IVariableDisplay variable = VariablesManager.Instance.FindVariable(variableId);
                        foreach (IGraphResultsMatrix matrix in tab.Graph.Curves)
                        {
                            matrix.SelectionType = GraphCurveSelectionType.SinglePoint;
                            // The value comes from the curve's row in the shift zone, which holds
                            // the zone average computed in TTSUpdateShiftZoneEntriesFromGraph.
                            double value = ttsZone.Matrix.GetDouble(variableId, ttsZoneIdToShiftZonePointNumber[matrix.ZoneId]);
                            // Temperature legends are converted to display units and rounded to
                            // one decimal: an average of 24.96 becomes 249.6, rounds to 250 and
                            // shows as 25.0. Other shift variables use the variable's own
                            // formatting.
                            if (variableId == VariableConstants.Temperature)
                            {
                                value = variable.ConvertToDisplay(value, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences, null);
                                value = Math.Round(value * 10) / 10;
                                matrix.OverriddenLegendText = value.ToString("f1");
                            }
                            else
                            {
                                matrix.OverriddenLegendText = variable.Format(value, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences, null, false, 0, false);
                            }
                            matrix.UseOverriddenLegendText = true;
                        }

                        // disable lots of commands
                        tab.Graph.Capabilities.AllAllowed = false;
                        // With everything disallowed and the list cleared, only the standard
                        // control commands and the four axis commands added below stay available
                        // during the session.
                        tab.Graph.Capabilities.ClearCommands();
                        tab.Graph.Capabilities.AllowListedCommands = ListedCommands.ControlStandard;
                        tab.Graph.Capabilities.AddCommand("GraphAxisLog");
                        tab.Graph.Capabilities.AddCommand("GraphAxisNormalize");
                        tab.Graph.Capabilities.AddCommand("GraphAxisInvert");
                        tab.Graph.Capabilities.AddCommand("GraphAxisAbsolute");

                        // update curve move types
                        TTSUpdateGraphCurvesMoveType();
                    }
                    finally
                    {
                    }
                }
            }
            finally
            {
                tab.Graph.UnlockGraph(lockKey);
            }
        }

        private void TTSAdjustGraphPostTTS()
        {
            tab.SupportsAnalysis = true;

            IGraphLock lockKey = null;
            try
            {
                lockKey = tab.Graph.LockGraph(GraphSuspendRedraw.Yes);
                if (lockKey != null)
                {
                    try
                    {
                        // set graph back to default
                        tab.Graph.CurvesDisplaySettings.AutoGenerateStyle = true;
                        foreach (IGraphResultsMatrix matrix in tab.Graph.Curves)
                        {

                            matrix.SelectionType = GraphCurveSelectionType.Points;
                            matrix.MoveType = GraphCurveMoveType.None;
                            matrix.UseOverriddenLegendText = false;
                            (matrix as IGraphResultsMatrixShiftFactors).ResetShiftFactors();
                        }
                        tab.Graph.Capabilities.AllAllowed = true;
                        tab.Graph.Capabilities.ClearCommands();
                        tab.Graph.Capabilities.AllowListedCommands = ListedCommands.ControlStandard;

                    }
                    finally
                    {
                    }
                }
            }
            finally
            {
                tab.Graph.UnlockGraph(lockKey);
            }
        }

        /// <summary>
        /// Keeps the shift zone's rows in step with the zones shown on the tab. Rows are ordered by
        /// ascending average shift-variable value. Rows of zones no longer shown are removed, and
        /// newly shown zones get rows with zero shifts. It ends the session when nothing is
        /// displayed and returns at once before a shift zone exists.
        /// </summary>
        public void TTSUpdateShiftZoneEntriesFromGraph()
        {
            if (ttsZone == null)
            {
                return;
            }

            int zoneCount = tab.CurrentNonAnalysisZoneIds.Count;
            if (zoneCount == 0)
            {
                TTSEndSession();
                return;
            }

            // ordering starts as 0..n-1 and is reordered together with tempValues by Array.Sort,
            // so afterwards ordering[i] is the index of the zone with the i-th lowest average;
            // averages [50, 25, 75] become [25, 50, 75] with ordering [1, 0, 2].
            int[] ordering = new int[zoneCount];
            double[] tempValues = new double[zoneCount];
            Guid tempId = ttsZone.ScalarPool[ScalarIds.TTSShiftVariable].GetGuid();

            // get the average temperature for all displayed zones, and record the original order
            for (int i = 0; i < zoneCount; i++)
            {
                IResultsZone zone = tab.HostDocument.GetZone(tab.CurrentNonAnalysisZoneIds[i]);
                double sum = 0;
                int rows = zone.Matrix.PointCount;
                for (int r = 0; r < rows; r++)
                {
                    sum += zone.Matrix.GetDouble(tempId, r);
                }
                // Plain mean over all rows of the zone; a zone with no points gives 0/0, which is
                // NaN for doubles.
                tempValues[i] = sum / rows;
                ordering[i] = i;
            }

            // sort the temperatures and the recorded order
            Array.Sort<double, int>(tempValues, ordering);

            // remove zones from the shift zone that aren't displayed
            int pointCount = ttsZone.Matrix.PointCount;
            // Walks backwards so that removing a row does not shift the indices still to be
            // visited.
            for (int i = pointCount - 1; i >= 0; i--)
            {
                Guid zoneId = ttsZone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, i);
                if (!tab.CurrentNonAnalysisZoneIds.Contains(zoneId))
                {
                    // check if this is the reference zone
                    Guid oldZoneId = ttsZone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, i);
                    ttsZone.Matrix.RemovePoint(i);
                    // Losing the reference zone's row clears the reference, which also recomputes
                    // the y bases with no reference.
                    if (ttsReferenceZone != Guid.Empty && oldZoneId == ttsReferenceZone)
                    {
                        TTSSetReferenceCurve(Guid.Empty);
                    }
                    
                }
            }

            // add new zones into the shift zone
            bool updateMap = false;
            for (int i = 0; i < tab.CurrentNonAnalysisZoneIds.Count; i++)
            {
                Guid zoneId = tab.CurrentNonAnalysisZoneIds[ordering[i]];
                // A row is kept when the sorted position already holds that zone; otherwise a new
                // row is inserted at that position. With surviving rows [A, C] and sorted zones
                // [A, B, C], position 1 finds C instead of B, so B is inserted there and the rows
                // become [A, B, C].
                if (ttsZone.Matrix.PointCount > i && ttsZone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, i) == zoneId)
                {
                    continue;
                }
                int index = i;
                ttsZone.Matrix.InsertPoint(index);
                ttsZone.Matrix.SetValue(VariableConstants.XShift, index, 0d, FromExperiment.No);
                ttsZone.Matrix.SetValue(VariableConstants.YShiftBase, index, 0d, FromExperiment.No);
                ttsZone.Matrix.SetValue(VariableConstants.YShiftDelta, index, 0d, FromExperiment.No);
                ttsZone.Matrix.SetValue(VariableConstants.ShiftedZoneId, index, zoneId, FromExperiment.No);
                ttsZone.Matrix.SetValue(tempId, index, tempValues[i], FromExperiment.No);    
                ttsZone.Matrix.SetValue(VariableConstants.SampleDensity, index, 1000d, FromExperiment.No); // approximate using density of water
                updateMap = true;
            }

            // rebuild the zone id map
            TTSRebuildZoneIdMap();

            // if we inserted points, recalculate the y shift bases
            if (updateMap)
            {
                // Only insertions recompute the bases and reapply session-mode graph settings, so
                // new curves get log axes, legend text and move types.
                TTSCalculateYShiftBaseFactors();
                TTSAdjustGraphPreTTS();
            }
        }

        /// <summary>
        /// Rebuilds the map from the ShiftedZoneId column, row by row. A zone id that appears in
        /// two rows makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private void TTSRebuildZoneIdMap()
        {
            // re-build zone id map
            if (ttsZoneIdToShiftZonePointNumber == null)
            {
                ttsZoneIdToShiftZonePointNumber = new Dictionary<Guid, int>();
            }
            ttsZoneIdToShiftZonePointNumber.Clear();
            int pointCount = ttsZone.Matrix.PointCount;
            for (int i = 0; i < pointCount; i++)
            {
                Guid zoneId = ttsZone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, i);
                ttsZoneIdToShiftZonePointNumber.Add(zoneId, i);
            }
        }

        /// <summary>
        /// Adds a rule-converted x delta to the selected curve's stored x shift, inside a
        /// transaction on the shift zone. The selected zone must have a row. The graph is not
        /// touched here; the curve follows through ttsZone_OnChanged, which is subscribed to this
        /// zone's changes.
        /// </summary>
        private void TTSShiftSelectedCurveX(double shiftBy)
        {
            // valid to call TTSShiftSelectedCurveX for y variables that shift by x

            // get drawn zone
            int shiftFactorZoneIndex = ttsZoneIdToShiftZonePointNumber[tab.SelectedZoneId];

            // adjust shiftFactor for this rather than getting it from the control
            shiftBy = ttsHelper.GetXShiftFactorForRule(shiftBy, ttsXShiftRule);

            // get full current x shift factor
            double original = ttsZone.Matrix.GetDouble(VariableConstants.XShift, shiftFactorZoneIndex);

            // adjust for new x shift
            original += shiftBy;

            // write the new x shift factor back to the zone
            using (Transaction transaction = Transaction.On(ttsZone))
            {
                ttsZone.Matrix.SetValue(VariableConstants.XShift, shiftFactorZoneIndex, original, FromExperiment.No);
            }
        }

        /// <summary>
        /// Nudges the selected curve vertically. Frequency and DEFrequency rules turn the nudge
        /// into an x shift, with the sign flipped for Frequency. Compliance, Modulus and JEstar add
        /// the nudge to the row's YShiftDelta, and only Compliance negates it first. A Temperature
        /// rule changes nothing, and the TTSCanLargeUp guard keeps that case out.
        /// </summary>
        private void TTSShiftSelectedCurveY(double shiftBy)
        {
            // valid to call TTSShiftSelectedCurveY only for y variables that shift by y delta

            // get drawn zone
            int shiftFactorZoneIndex = ttsZoneIdToShiftZonePointNumber[tab.SelectedZoneId];

            // get selected y variable
            Guid yVariableId = tab.SelectedYVariablesId[0];

            // get shift rule
            TTSYShiftRule rule = ttsYShiftRules[ttsYVariables.IndexOf(yVariableId)];

            if (rule == TTSYShiftRule.Frequency)
            {
                // shift just along x axis
                TTSShiftSelectedCurveX(-shiftBy);
            }
            else if (rule == TTSYShiftRule.DEFrequency)
            {
                TTSShiftSelectedCurveX(shiftBy);
            }
            else if (rule == TTSYShiftRule.Compliance || rule == TTSYShiftRule.Modulus || rule == TTSYShiftRule.JEstar)
            {
                // negate the shift by if this is a J* shift
                if (rule == TTSYShiftRule.Compliance)
                {
                    shiftBy = -shiftBy;
                }

                // get full current y shift factor
                double original = ttsZone.Matrix.GetDouble(VariableConstants.YShiftDelta, shiftFactorZoneIndex);

                // adjust for new y shift
                original += shiftBy;

                // write the new y shift factor back to the zone
                using (Transaction transaction = Transaction.On(ttsZone))
                {
                    ttsZone.Matrix.SetValue(VariableConstants.YShiftDelta, shiftFactorZoneIndex, original, FromExperiment.No);
                }
            }
        }
        #endregion

        #region TTS

        /// <summary>
        /// Collects every displayed variable, x axes first, so variables[0] is the first x-axis
        /// variable that TTSWriteVariablesToShiftZones treats as the x variable. Each one is then
        /// checked against every displayed data zone. If any zone lacks a variable, it shows one
        /// message naming the missing ones and returns false. A variable shown on two axes is
        /// collected twice.
        /// </summary>
        private bool TTSCheckGraphVariables(out List<Guid> variables)
        {
            bool success = true;
            variables = new List<Guid>();            
            foreach (IAxis axis in tab.Graph.XAxes)
            {
                foreach (Guid id in axis.DisplayedVariables.Ids)
                {
                    variables.Add(id);
                }
            }
            foreach (IAxis axis in tab.Graph.YAxes)
            {
                foreach (Guid id in axis.DisplayedVariables.Ids)
                {
                    variables.Add(id);
                }
            }

            StringBuilder missing = new StringBuilder();
            int missingCount = 0;
            foreach (Guid id in variables)
            {
                bool available = true;
                for (int i = 0; i < tab.CurrentNonAnalysisZoneIds.Count; i++)
                {
                    if (!tab.HostDocument.GetZone(tab.CurrentNonAnalysisZoneIds[i]).Matrix.ContainsVariable(id))
                    {
                        available = false;
                        success = false;
                    }
                }
                if (!available)
                {
                    Variable v = VariablesManager.Instance.FindVariable(id);
                    if (v != null)
                    {
                        // Names are joined with ", ", so two missing variables named A and B read
                        // "A, B".
                        if (missingCount>0)
                        {
                            missing.Append(", ");
                        }
                        missing.Append(v.GetCurrentName(tab.HostDocument.VariablePreferences, "{0}",null));
                    }
                    // Counted even when the manager cannot find the variable, so the singular or
                    // plural message is picked from this count while only found variables are
                    // named.
                    missingCount++;
                }
            }
            if (!success)
            {
                TAMessageBox.Show(MainApp.App.MainForm, Resources.TTSBadVariablesTitle, string.Format(missingCount > 1 ? Resources.TTSMissingVariables : Resources.TTSMissingVariable, missing.ToString()), MessageBoxIcon.Exclamation);
            }
            return success;
        }

        /// <summary>
        /// Shows the session-name dialog and returns true only on OK. The second lambda is the
        /// default-result callback handed to the dialog wrapper. OnModalFormShown and
        /// OnModalFormClosed bracket the dialog even if it throws, and an accepted name becomes the
        /// next default.
        /// </summary>
        private bool TTSPromptSessionName(out string sessionName)
        {
            using (var sentinel = DialogWrapper.CreateFromForm(new TTSSessionNameForm(defaultSessionName)))
            {
                bool ok = false;
                tab.OnModalFormShown();
                try
                {
                    (DialogResult result, string newSessionName) = sentinel.ShowDialog(
                        tab,
                        (res, dlg) => dlg.SessionName,
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Analysis_TTS_GetSessionName());
                    ok = (result == DialogResult.OK);
                    sessionName = newSessionName;
                }
                finally
                {
                    tab.OnModalFormClosed();
                }

                if (ok)
                {
                    defaultSessionName = sessionName;
                }

                return ok;
            }
        }

        /// <summary>
        /// Stores the variable choice in the shift zone's scalar pool. Entry 0 becomes the x
        /// variable with its rule, and every later entry becomes a y variable with its rule. The y
        /// lists are cleared first, so repeated calls replace them. An empty list leaves the stored
        /// values as they were.
        /// </summary>
        private void TTSWriteVariablesToShiftZones(List<Guid> variables)
        {
            if (variables.Count > 0)
            {
                ttsZone.ScalarPool[ScalarIds.TTSXVariable].SetValue(variables[0]);
                ttsZone.ScalarPool[ScalarIds.TTSXShiftRule].SetValue((int)ttsHelper.GetXShiftRule(variables[0]));
                ttsZone.ScalarPool[ScalarIds.TTSYVariables].Clear();
                ttsZone.ScalarPool[ScalarIds.TTSYShiftRules].Clear();

                for (int i = 1; i < variables.Count; i++)
                {
                    Guid variableId = variables[i];
                    ttsZone.ScalarPool[ScalarIds.TTSYVariables].Add(variableId);
                    ttsZone.ScalarPool[ScalarIds.TTSYShiftRules].Add((int)ttsHelper.GetYShiftRule(variableId));
                }
            }
        }

        /// <summary>
        /// Reads the variables and rules back from the scalar pool, so the pool rather than the
        /// graph defines the session's variables. It runs after TTSWriteVariablesToShiftZones and
        /// when an existing zone is reopened.
        /// </summary>
        private void TTSInitializeYVariables()
        {
            ttsYVariables = new List<Guid>();
            ttsYShiftRules = new List<TTSYShiftRule>();

            // find x variable and shift rule
            Guid xVariable = ttsZone.ScalarPool[ScalarIds.TTSXVariable].GetGuid();
            ttsXShiftRule = ttsHelper.GetXShiftRule(xVariable);

            // initialize y variables and shift rules
            int yCount = ttsZone.ScalarPool[ScalarIds.TTSYVariables].Count;
            for (int i = 0; i < yCount; i++)
            {
                Guid yVariable = ttsZone.ScalarPool[ScalarIds.TTSYVariables].GetGuid(i);
                ttsYVariables.Add(yVariable);
                ttsYShiftRules.Add(ttsHelper.GetYShiftRule(yVariable));
            }
        }

        /// <summary>
        /// Sets how curves may be dragged. In horizontal mode the move type is Horizontal.
        /// Otherwise it is None when exactly one y variable is selected and its rule is
        /// Temperature, and Both in every other case. The reference curve is set to None whatever
        /// the mode.
        /// </summary>
        private void TTSUpdateGraphCurvesMoveType()
        {
            bool horizontal = false;

            // Guid.Empty when zero or several y variables are selected, which gives Both in
            // vertical mode.
            Guid selectedYVariable = (tab.SelectedYVariablesId.Count == 1) ? tab.SelectedYVariablesId[0] : Guid.Empty;

            if (selectedYVariable != Guid.Empty)
            {
                if (ttsHelper.GetYShiftRule(selectedYVariable)==TTSYShiftRule.Temperature)
                {
                    horizontal = true;
                }
            }

            GraphCurveMoveType moveType = (TTSHorizontal) ? GraphCurveMoveType.Horizontal : horizontal ? GraphCurveMoveType.None : GraphCurveMoveType.Both;
            Guid referenceZone = ttsReferenceZone;

            IGraphLock lockKey = null;
            try
            {
                lockKey = tab.Graph.LockGraph(GraphSuspendRedraw.Yes);
                if (lockKey != null)
                {
                    for (int i = 0; i < tab.Graph.Curves.Count; i++)
                    {
                        tab.Graph.Curves[i].MoveType = (tab.Graph.Curves[i].ZoneId == referenceZone) ? GraphCurveMoveType.None : moveType;
                    }
                }
            }
            finally
            {
                tab.Graph.UnlockGraph(lockKey);
            }
        }

        /// <summary>
        /// Makes zoneId the reference curve, or clears it for Guid.Empty. The new reference's x
        /// shift is subtracted from every row, so it becomes zero while the shifts between curves
        /// are kept. The y bases are then recomputed, and the "*** " legend marker moves from the
        /// old reference curve to the new one.
        /// </summary>
        private void TTSSetReferenceCurve(Guid zoneId)
        {
            // save off previous curve to handle the legend
            int previousCurveIndex = -1;
            // Curve indices are found by walking the first PointCount graph curves, so graph curve
            // order is expected to follow the shift zone's rows.
            int zonePointCount = ttsZone.Matrix.PointCount;
            if (ttsReferenceZone != Guid.Empty)
            {
                for (int i = 0; i < zonePointCount; i++)
                {
                    if (tab.Graph.Curves[i].ZoneId == ttsReferenceZone)
                    {
                        previousCurveIndex = i;
                    }
                }
            }

            // update the reference zone variable in the scalar pool and class field
            ttsZone.ScalarPool[ScalarIds.TTSReferenceZone].SetValue(zoneId);
            ttsReferenceZone = zoneId;

            // lazy calculation: change x and y axis values based on new reference
            // update x values
            try
            {
                tab.HostDocument.StartTransaction();
                if (zoneId != Guid.Empty)
                {
                    int shiftZonePointNumber = ttsZoneIdToShiftZonePointNumber[zoneId];
                    double referenceShift = ttsZone.Matrix.GetDouble(VariableConstants.XShift, shiftZonePointNumber);
                    if (referenceShift != 0d)
                    {
                        // With x shifts [0.5, 1.2, -0.3] and the middle row as the new reference,
                        // the rows become [-0.7, 0, -1.5]. Y totals are not rebased here;
                        // TTSUpdateGraphFromShiftZone zeroes the reference's y total the next time
                        // it runs.
                        for (int i = 0; i < zonePointCount; i++)
                        {
                            ttsZone.Matrix.SetValue(VariableConstants.XShift, i, ttsZone.Matrix.GetDouble(VariableConstants.XShift, i) - referenceShift, FromExperiment.No);
                        }
                    }
                }
                // update y base values
                TTSCalculateYShiftBaseFactors();
                tab.HostDocument.EndTransaction();
            }
            catch (Exception e)
            {
                // The document transaction is ended on failure as well, before the exception is
                // rethrown.
                tab.HostDocument.EndTransaction();
                throw e;
            }
            
            // draw curves appropriately
            int curveIndex = -1;
            for (int i = 0; i < zonePointCount; i++)
            {
                if (tab.Graph.Curves[i].ZoneId == zoneId)
                {
                    curveIndex = i;
                }

            }
            IGraphLock lockKey = null;
            try
            {
                lockKey = tab.Graph.LockGraph(GraphSuspendRedraw.Yes);
                if (lockKey != null)
                {

                    // update the move type
                    TTSUpdateGraphCurvesMoveType();

                    // replace the legend text identifier
                    if (previousCurveIndex != -1 && tab.Graph.Curves[previousCurveIndex].OverriddenLegendText.StartsWith("*** "))
                    {
                        // Strips the four-character "*** " prefix from the previous reference's
                        // legend before marking the new one, so choosing the same curve again does
                        // not stack the marker.
                        tab.Graph.Curves[previousCurveIndex].OverriddenLegendText = tab.Graph.Curves[previousCurveIndex].OverriddenLegendText.Substring(4);
                    }
                    if (curveIndex != -1)
                    {
                        tab.Graph.Curves[curveIndex].OverriddenLegendText = "*** " + tab.Graph.Curves[curveIndex].OverriddenLegendText;
                    }
                    tab.Graph.Refresh();
                }
            }
            finally
            {
                tab.Graph.UnlockGraph(lockKey);
            }
        }

        /// <summary>
        /// Fills YShiftBase for every row with log10(Tref·ρref / (T·ρ)), where temperatures are
        /// made absolute by adding 273.15. Density takes part only for the TemperatureDensity base
        /// type.
        /// </summary>
        private void TTSCalculateYShiftBaseFactors()
        {
            // zone and model
            TTSYShiftBaseType type = _analysis.AnalysisViewSettings.TTSOptions.YShiftBaseType;
            using (Transaction transaction = Transaction.On(ttsZone))
            {
                int zonePointCount = ttsZone.Matrix.PointCount;

                // Subtracting -273.15 adds 273.15. With a reference of 25 and a row at 50 the
                // ratio is 298.15 / 323.15 ≈ 0.9226, so that row's base is about -0.035; the
                // reference row itself gets 0.
                double referenceT = (ttsReferenceZone != Guid.Empty) ? ttsZone.Matrix.GetDouble(VariableConstants.Temperature, ttsZoneIdToShiftZonePointNumber[ttsReferenceZone]) - -273.15 : 1;
                double referenceRho = (ttsReferenceZone != Guid.Empty && type == TTSYShiftBaseType.TemperatureDensity) ? ttsZone.Matrix.GetDouble(VariableConstants.SampleDensity, ttsZoneIdToShiftZonePointNumber[ttsReferenceZone]) : 1;
                bool skeleton = (type == TTSYShiftBaseType.Temperature || type == TTSYShiftBaseType.TemperatureDensity) && ttsReferenceZone != Guid.Empty;

                for (int i = 0; i < zonePointCount; i++)
                {
                    double targetT = ttsZone.Matrix.GetDouble(VariableConstants.Temperature, i) - -273.15;
                    double targetRho = (ttsReferenceZone != Guid.Empty && type == TTSYShiftBaseType.TemperatureDensity) ? ttsZone.Matrix.GetDouble(VariableConstants.SampleDensity, i) : 1;
                    // skeleton is false when there is no reference or the type is neither
                    // Temperature nor TemperatureDensity, which gives a ratio of 1 and a base of 0
                    // for every row.
                    double ratio = skeleton ? referenceT * referenceRho / (targetT * targetRho) : 1;

                    ttsZone.Matrix.SetValue(VariableConstants.YShiftBase, i, Math.Log10(ratio), FromExperiment.No);
                }
            }
        }

        /// <summary>
        /// Clears every row's x shift without opening a transaction; the callers wrap it in one.
        /// </summary>
        private void TTSResetXFactors()
        {
            int count = ttsZone.Matrix.PointCount;
            for (int i = 0; i < count; i++)
            {
                ttsZone.Matrix.SetValue(VariableConstants.XShift, i, 0d, FromExperiment.No);
            }
        }

        /// <summary>
        /// Clears only YShiftDelta; YShiftBase and YShiftTotal keep their stored values.
        /// </summary>
        private void TTSResetYFactors()
        {
            int count = ttsZone.Matrix.PointCount;
            for (int i = 0; i < count; i++)
            {
                ttsZone.Matrix.SetValue(VariableConstants.YShiftDelta, i, 0d, FromExperiment.No);
            }
        }

        /// <summary>
        /// Reattaches this helper to a shift zone already saved in the document, found through
        /// TTSZoneId. The stored reference is dropped if its zone is no longer displayed. Then the
        /// map, y variables, event hookup, graph mode and curve factors are restored in that order.
        /// Rows are not resynchronised with the displayed zones here, so every displayed curve
        /// needs a row for the map lookups.
        /// </summary>
        public void TTSRestartSession()
        {
            ttsHelper = new TTSHelper();
            ttsZone = tab.HostDocument.GetZone(TTSZoneId);
            ttsReferenceZone = ttsZone.ScalarPool[ScalarIds.TTSReferenceZone].GetGuid();
            if (!tab.CurrentNonAnalysisZoneIds.Contains(ttsReferenceZone))
            {
                ttsReferenceZone = Guid.Empty;
                ttsZone.ScalarPool[ScalarIds.TTSReferenceZone].SetValue(ttsReferenceZone);
            }
            TTSRebuildZoneIdMap();
            TTSInitializeYVariables();
            TTSConnectToShiftZoneEvents();
            TTSAdjustGraphPreTTS();
            TTSUpdateGraphFromShiftZone();

            // Set last; this also publishes the tab as the document's TTS view.
            TTSActive = true;
        }

        /// <summary>
        /// Rewrites zone ids when zones are replaced: oldZoneIds[i] becomes newZoneIds[i] in the
        /// ShiftedZoneId column, in the reference field and scalar, and in TTSZoneId. The two lists
        /// must line up index by index. It does nothing outside a session.
        /// </summary>
        public void TTSAdjustShiftFactorZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds)
        {
            if (TTSActive)
            {
                ignoreTTSZoneChanged = true;
                int count = ttsZone.Matrix.PointCount;
                for (int i = 0; i < count; i++)
                {
                    Guid zoneId = ttsZone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, i);
                    if (oldZoneIds.Contains(zoneId))
                    {
                        ttsZone.Matrix.SetValue(VariableConstants.ShiftedZoneId, i, newZoneIds[oldZoneIds.IndexOf(zoneId)], FromExperiment.No);
                    }
                }

                if (ttsReferenceZone != Guid.Empty)
                {
                    int index = oldZoneIds.IndexOf(ttsReferenceZone);
                    if (index != -1)
                    {
                        ttsReferenceZone = newZoneIds[index];
                        ttsZone.ScalarPool[ScalarIds.TTSReferenceZone].SetValue(ttsReferenceZone);
                    }
                }

                // The shift zone can itself be among the replaced zones, so its saved id is
                // remapped too.
                int shiftZoneIndex = oldZoneIds.IndexOf(TTSZoneId);
                if (shiftZoneIndex != -1)
                {
                    TTSZoneId = newZoneIds[shiftZoneIndex];
                }

                TTSRebuildZoneIdMap();
                ignoreTTSZoneChanged = false;
            }
        }

        #endregion

        #region Public Methods

        public bool SupportsTTS
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A session needs at least two displayed data zones and no tab of this document already
        /// holding the TTS view.
        /// </summary>
        public bool TTSCanBeginSession
        {
            get
            {
                return SupportsTTS && !TTSActive && tab.CurrentNonAnalysisZoneIds.Count > 1 && (tab.HostDocument as ResultsDoc).TTSView == null;
            }
        }

        public bool TTSCanQuickWizard
        {
            get
            {
                return TTSCanBeginSession;
            }
        }

        /// <summary>
        /// Starts a session once the variable check and the name dialog both succeed, deleting the
        /// tab's existing analyses first. Setup runs under a graph lock inside nested document
        /// transactions with redraw suspended. It returns true only when the lock was obtained and
        /// setup finished.
        /// </summary>
        public bool TTSBeginSession()
        {
            // assume failure
            bool success = false;

            if (TTSCanBeginSession && tab.Graph != null)
            {
                // attempt to find the variables of interest
                List<Guid> variables;
                if (TTSCheckGraphVariables(out variables))
                {
                    // now prompt for the session name
                    string sessionName;
                    if (TTSPromptSessionName(out sessionName))
                    {
                        IGraphLock lockKey = null;
                        try
                        {
                            tab.DeleteAllAnalyses();
                            tab.Graph.Refresh();

                            // lock the graph in advance to speed process, and make sure this is the only undo point
                            tab.Graph.SuspendRedraw();
                            // SuspendUndo is called twice in this method and ResumeUndo once; the
                            // other ResumeUndo call is in TTSEndSession.
                            tab.Graph.SuspendUndo();
                            using (Transaction trans = Transaction.On(tab.HostDocument))
                            {
                                // Setup runs only when the lock is obtained; otherwise nothing is
                                // set up and false is returned, while the transactions and redraw
                                // suspension still open and close around it.
                                lockKey = tab.Graph.LockGraph();
                                if (lockKey != null)
                                {
                                    tab.Graph.SuspendUndo();
                                    using (Transaction tttsBegin = Transaction.On(tab.HostDocument))
                                    {
                                        TTSActive = true;
                                        TTSHorizontal = true;  // set correct AFTER TTSActive

                                        // Setup order: create and fill the zone, rebuild the map,
                                        // read the variable lists back from the zone, connect
                                        // events, then switch the graph to session mode.
                                        // TTSInitializeYVariables needs the scalars that
                                        // TTSCreateShiftZone wrote.
                                        ttsHelper = new TTSHelper();
                                        ttsHelper.SessionName = sessionName;
                                        TTSCreateShiftZone(variables);
                                        TTSRebuildZoneIdMap();
                                        TTSInitializeYVariables();                                            
                                        TTSConnectToShiftZoneEvents();
                                        TTSAdjustGraphPreTTS();
                                    }
                                    tab.HostDocument.ActiveView = tab.Settings;
                                    tab.Graph.ResumeUndo();

                                    // log it
                                    StringBuilder sb = new StringBuilder();
                                    foreach (Guid zoneId in tab.CurrentNonAnalysisZoneIds)
                                    {
                                        IResultsZone zone = tab.HostDocument.GetZone(zoneId);
                                        if (zone != null)
                                        {
                                            sb.Append(zone.Name);
                                            sb.Append("\n");
                                        }
                                    }
                                    // The log record lists each displayed zone's name on its own
                                    // line.
                                    tab.HostDocument.AddResultsLogRecord(ResultsLogItemType.Information, 12150, Trios.Properties.Resources.ResultsLogTTSStarted, string.Empty, sb.ToString());
                                    
                                    success = true;
                                }

                            }
                        }
                        finally
                        {
                            tab.Graph.UnlockGraph(lockKey);
                        }

                        // Redraw resumes and the settings view is activated after the lock is
                        // released, whether or not setup succeeded.
                        tab.Graph.ResumeRedraw();
                        tab.HostDocument.ActiveView = tab.Settings;
                    }
                }
            }

            return success;
        }

        public bool TTSCanEndSession
        {
            get
            {
                return TTSActive;
            }
        }

        /// <summary>
        /// Ends the session. It turns TTSActive off first, disconnects events and re-enables flags
        /// and deletion on the shift zone. The zone is then removed or kept according to
        /// RemoveZoneOnEndSession: Yes removes it, Prompt asks, and any other value keeps it.
        /// Finally the graph is restored and the end is logged.
        /// </summary>
        public void TTSEndSession()
        {
            if (TTSCanEndSession && tab.Graph != null)
            {
                // end session immediately
                TTSActive = false;
                TTSDisconnectFromShiftZoneEvents();
                // Lifts the suppression set in TTSCreateShiftZone, so later edits to the shift
                // columns can change flags again.
                ttsZone.Matrix.SuppressFlags = false;
                ttsZone.CanDelete = true;


                if (_analysis.AnalysisViewSettings.TTSOptions.RemoveZoneOnEndSession == TTSRemoveZoneOnEndSessionType.Yes)
                {
                    // delete the zone
                    tab.HostDocument.AddResultsLogRecord(ResultsLogItemType.Action, 12038, Trios.Properties.Resources.ResultsLogDeleteStep, ttsZone.Name);
                    Guid zoneId = _analysis.AnalysisViewSettings.TTSZoneId;
                    tab.HostDocument.Results.RemoveZone(zoneId);
                }
                else if (_analysis.AnalysisViewSettings.TTSOptions.RemoveZoneOnEndSession == TTSRemoveZoneOnEndSessionType.Prompt)
                {
                    using (var sentinel = DialogWrapper.CreateFromForm(new TTSRemoveShiftZonePromptForm()))
                    {
                        tab.OnModalFormShown();
                        try
                        {
                            DialogResult dialogResult = sentinel.ShowDialog(
                                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Analysis_TTS_GetTTSRemoveShiftZonePromptFormResponse());
                            // Only a Yes answer deletes the zone; any other answer keeps it.
                            if (dialogResult == DialogResult.Yes)
                            {
                                // delete the zone
                                tab.HostDocument.AddResultsLogRecord(ResultsLogItemType.Action, 12038, Trios.Properties.Resources.ResultsLogDeleteStep, ttsZone.Name);
                                Guid zoneId = _analysis.AnalysisViewSettings.TTSZoneId;
                                tab.HostDocument.Results.RemoveZone(zoneId);
                            }
                        }
                        finally
                        {
                            tab.OnModalFormClosed();
                        }
                    }
                }                

                // change graph back:
                ttsReferenceZone = Guid.Empty;
                // The reference is cleared before the graph is restored, so a later session starts
                // without one.
                TTSAdjustGraphPostTTS();
                tab.Graph.ResumeUndo();

                // log it
                tab.HostDocument.AddResultsLogRecord(ResultsLogItemType.Information, 12151, Trios.Properties.Resources.ResultsLogTTSEnded, string.Empty);
            }
        }

        public bool TTSCanSetReferenceCurve
        {
            get
            {
                return TTSActive;
            }
        }

        /// <summary>
        /// Chooses the reference curve. With a selected curve and no forced prompt, the selection
        /// is used directly. Otherwise a dialog lists each curve's legend text and preselects the
        /// one carrying the "***" marker. It returns true only when a reference was set.
        /// </summary>
        public bool TTSSetReferenceCurve(bool alwaysPrompt)
        {
            bool success = false;

            if (TTSCanSetReferenceCurve && tab.Graph != null)
            {
                // if we have a selection and we don't care if we prompt, just set the selected curve the reference
                if (tab.SelectedZoneId != Guid.Empty && !alwaysPrompt)
                {
                    TTSSetReferenceCurve(tab.SelectedZoneId);
                    success = true;
                    return success;
                }

                // otherwise, prompt with the curves names
                List<string> temperatures = new List<string>();
                // Stays 0 when no legend carries the marker, so the first entry is preselected.
                int selectedIndex = 0;
                int zonePointCount = ttsZone.Matrix.PointCount;
                for (int i = 0; i < zonePointCount; i++)
                {
                    Guid zoneId = ttsZone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, i);
                    // The map sends this row's zone back to row i, so this reads curve i, and list
                    // entry i corresponds to tab.Graph.Curves[i] when the choice is applied below.
                    IGraphResultsMatrix curve = tab.Graph.Curves[ttsZoneIdToShiftZonePointNumber[zoneId]];
                    temperatures.Add(curve.OverriddenLegendText);
                    if (curve.OverriddenLegendText.Contains("***"))
                    {
                        selectedIndex = i;
                    }
                }

                using (var sentinel = DialogWrapper.CreateFromForm(new TTSSelectReferenceForm(temperatures, selectedIndex)))
                {
                    tab.OnModalFormShown();
                    try
                    {
                        (DialogResult result, int chosenIndex) = sentinel.ShowDialog(
                            (res, dlg) => dlg.Index,
                            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Analysis_TTS_GetTTSSelectReferenceFormResponseAndIndex(temperatures, selectedIndex));

                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            // chosenIndex is used directly as a graph curve index, matching the
                            // order in which the names were listed.
                            TTSSetReferenceCurve(tab.Graph.Curves[chosenIndex].ZoneId);
                            success = true;
                        }
                    }
                    finally
                    {
                        tab.OnModalFormClosed();
                    }
                }

            }

            return success;
        }

        /// <summary>
        /// Automatic shifting needs an active session and a reference curve to shift against.
        /// </summary>
        public bool TTSCanShiftAllCurves
        {
            get
            {
                return TTSActive && ttsReferenceZone != Guid.Empty;
            }
        }

        /// <summary>
        /// Runs the automatic shift over all curves relative to the reference. The y variable to
        /// shift by is the single selected y variable. A dialog asks instead when there is not
        /// exactly one selection or a prompt is forced, unless the selection mode is
        /// PriorSelection, which skips the dialog and can pass Guid.Empty.
        /// </summary>
        public bool TTSShiftAllCurves(bool alwaysPrompt)
        {
            bool success = false;

            if (TTSCanShiftAllCurves)
            {
                // assume success unless we are unable to determine the shift variable
                success = true;
                Guid xDisplayVariable = (tab.SelectedYVariablesId.Count == 1) ? tab.SelectedYVariablesId[0] : Guid.Empty;
                if ((tab.SelectedYVariablesId.Count != 1 || alwaysPrompt) &&
                    _analysis.AnalysisViewSettings.TTSOptions.AutoShiftYVariableSelection != TTSAutoShiftYVariableSelection.PriorSelection)
                {
                    // if we don't havea single selected id, or we have an always prompt option, we must prompt to determine the next focus

                    // in which case, assume failure until success is achieved
                    success = false;

                    // first locate the viable y axis variables
                    List<string> variables = new List<string>();
                    List<Guid> variableIds = new List<Guid>();
                    foreach (IAxis axis in tab.Graph.YAxes)
                    {
                        foreach (Guid id in axis.DisplayedVariables.Ids)
                        {
                            Variable variable = VariablesManager.Instance.FindVariable(id);
                            if (variable != null)
                            {
                                variableIds.Add(id);
                                variables.Add(variable.GetCurrentName(tab.HostDocument.VariablePreferences, "{0}",null));
                            }
                        }
                    }

                    using (var sentinel = DialogWrapper.CreateFromForm(new TTSSelectShiftVariableForm(variables)))
                    {
                        tab.OnModalFormShown();
                        try
                        {
                            (DialogResult result, int index) = sentinel.ShowDialog(
                                (res, dlg) => dlg.Index,
                                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Analysis_TTS_GetTTSSelectShiftVariableFormResponseAndIndex(variables));

                            if (result == System.Windows.Forms.DialogResult.OK)
                            {
                                success = true;
                                // The dialog index maps back through variableIds, which holds only
                                // variables the manager found, in the same order as the names
                                // shown.
                                xDisplayVariable = variableIds[index];
                            }
                        }
                        finally
                        {
                            tab.OnModalFormClosed();
                        }

                    }
                }

                if (success)
                {
                    // calculate all shifts
                    using (Transaction transaction = Transaction.On(tab.HostDocument))
                    {
                        // Data zones are collected in shift-zone row order, and the computed
                        // factors are read back below by the same row index i.
                        List<IResultsZone> data = new List<IResultsZone>();
                        for (int i = 0; i < ttsZone.Matrix.PointCount; i++)
                        {
                            data.Add(tab.HostDocument.GetZone(ttsZone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, i)));
                        }

                        // before and TTS setup, clear the shift factors
                        TTSResetXFactors();
                        // The x shifts and y deltas are cleared before TTSShift reads the zone.
                        // Each computed value is then added to what the row holds, which for x is
                        // zero after the reset.
                        TTSResetYFactors();

                        // The selection mode and shift type options are passed to TTSShift along
                        // with the helper that holds the rules.
                        TTSShift shift = new TTSShift(data, ttsZone, xDisplayVariable, _analysis.AnalysisViewSettings.TTSOptions.AutoShiftYVariableSelection, _analysis.AnalysisViewSettings.TTSOptions.ShiftType, ttsHelper);

                        for (int i = 0; i < ttsZone.Matrix.PointCount; i++)
                        {
                            double original = ttsZone.Matrix.GetDouble(VariableConstants.XShift, i);
                            double newValue = shift.XShiftFactors[i];
                            ttsZone.Matrix.SetValue(VariableConstants.XShift, i, newValue + original, FromExperiment.No);

                            original = ttsZone.Matrix.GetDouble(VariableConstants.YShiftTotal, i);
                            newValue = shift.YShiftFactors[i];
                            ttsZone.Matrix.SetValue(VariableConstants.YShiftTotal, i, newValue + original, FromExperiment.No);
                        }
                    }
                }
            }

            return success;
        }

        public bool TTSCanResetAllShiftFactors
        {
            get
            {
                return TTSActive;
            }
        }

        /// <summary>
        /// Clears the XShift column of every row inside a document transaction; y deltas are
        /// cleared by TTSResetAllYShiftFactors.
        /// </summary>
        public void TTSResetAllShiftFactors()
        {
            if (TTSCanResetAllShiftFactors)
            {
                // ownTrans records whether StartTransaction succeeded, so the catch ends only a
                // transaction this method opened before it rethrows.
                bool ownTrans = false;

                try
                {
                    tab.HostDocument.StartTransaction();
                    ownTrans = true;
                    TTSResetXFactors();
                    tab.HostDocument.EndTransaction();
                }
                catch (Exception e)
                {
                    if (ownTrans)
                        tab.HostDocument.EndTransaction();
                    throw e;
                }
            }
        }

        public bool TTSCanResetAllYShiftFactors
        {
            get
            {
                return TTSActive;
            }
        }

        /// <summary>
        /// Same pattern as TTSResetAllShiftFactors, clearing YShiftDelta for every row.
        /// </summary>
        public void TTSResetAllYShiftFactors()
        {
            if (TTSCanResetAllYShiftFactors)
            {
                bool ownTrans = false;

                try
                {
                    tab.HostDocument.StartTransaction();
                    ownTrans = true;
                    TTSResetYFactors();
                    tab.HostDocument.EndTransaction();
                }
                catch (Exception e)
                {
                    if (ownTrans)
                        tab.HostDocument.EndTransaction();
                    throw e;
                }
            }
        }

        public bool TTSCanGenerateMasterCurve
        {
            get
            {
                return TTSActive && ttsReferenceZone != Guid.Empty;
            }
        }

        /// <summary>
        /// Builds a new results zone holding every data zone's points, shifted and merged into one
        /// curve sorted by x, at a chosen temperature, frequency or angular frequency, and logs
        /// each zone's factors. It needs an active session with a reference curve. Cancelling the
        /// options dialog leaves the options and document unchanged.
        /// </summary>
        public void TTSGenerateMasterCurve()
        {
            if (TTSCanGenerateMasterCurve)
            {
                // get x axis variable
                Guid xVariable = ttsZone.ScalarPool[ScalarIds.TTSXVariable].GetGuid();

                // retrieve configuration options
                TTSGenerateMasterCurveOptions options = new TTSGenerateMasterCurveOptions();
                options.Load(EuphylliaAppWrap.Instance.Prefs);

                // load variable preferences
                IVariablePreferences preferences = EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences;

                // open configuration and GO!
                using (var sentinel = DialogWrapper.CreateFromForm(new TTSGenerateMasterCurveForm(options, preferences, TTSMasterCurveSuppressFrequency.None)))
                {
                    DialogResult dialogResult = sentinel.ShowDialog(
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Analysis_TTS_GetTTSGenerateMasterCurveFormResponse(options, preferences));
                    
                    if (dialogResult == DialogResult.OK)
                    {
                        // Options are saved to preferences only when the dialog is accepted.
                        options.Save(EuphylliaAppWrap.Instance.Prefs);

                        // the viewsettings corresponding to the tab that will be duplicated
                        Trios.Graph.GraphViewSettings settings = null;
                        // the zoneid of the zone that viewsettings will be attached to
                        Guid newZoneId = Guid.Empty;

                        using (Transaction transaction = Transaction.On(tab.HostDocument))
                        {
                            double fittedX = 0;
                            double fittedY = 0;

                            // At a temperature value, a WLF or Arrhenius fit of aT against
                            // temperature over the shift zone gives fittedX as log10 of the fitted
                            // value at that temperature. fittedY is read from YShiftBase against
                            // temperature at the same value. Every row's shifts are later taken
                            // relative to these; if the fit rejects the input, both stay 0 and
                            // shifts stay relative to the reference.
                            if (options.GenerateAt == TTSMasterCurveGenerateAt.TemperatureValue)
                            {
                                // find x and y at value
                                AnalysisModel special = AnalysisManager.Instance.Create(options.Model == TTSMasterCurveModel.Arrhenius ? AnalysisModels.ArrheniusTTS : AnalysisModels.WLFTTS);

                                if (special.SetInputData(tab, ttsZone, null, null, new AnalysisVariables(VariableConstants.Temperature, new List<Guid> { VariableConstants.aT })))
                                {
                                    special.Start(AnalysisModelThreading.RunSynchronously);

                                    fittedX = Math.Log10(special.GetPointValue(options.Value, 1));

                                    // to get y
                                    TAMatrix matrix = new TAMatrix(ttsZone.Matrix, VariableConstants.Temperature, VariableConstants.YShiftBase);
                                    Statistics stats = new Statistics(matrix);
                                    fittedY = stats.GetYAt(options.Value);
                                }
                            }

                            // get result variable
                            Guid xDrawn = ttsZone.ScalarPool[ScalarIds.TTSShiftVariable].GetGuid();

                            // if we are at temperature get from options, otherwise get the selected temperature value from the shift zone
                            double xDrawValue = (options.GenerateAt == TTSMasterCurveGenerateAt.TemperatureValue ? options.Value : ttsZone.Matrix.GetDouble(xDrawn, ttsZoneIdToShiftZonePointNumber[ttsReferenceZone]));

                            // contruct the name of the zone
                            IVariableDisplay xVariableDisplay = VariablesManager.Instance.FindVariable(xDrawn);
                            // xDrawValue is the temperature given in the options when generating
                            // at a temperature, otherwise the reference row's shift-variable
                            // value. It is written to every output row and named in the zone name,
                            // shown with one decimal for temperature and followed by the unit when
                            // there is one.
                            string resultNameSuffix = string.Empty;
                            string units = xVariableDisplay.GetCurrentUnits(EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences, null);
                            if (xDrawn == VariableConstants.Temperature)
                            {
                                double value = xVariableDisplay.ConvertToDisplay(xDrawValue, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences, null);
                                value = Math.Round(value * 10) / 10;
                                resultNameSuffix = value.ToString("f1");
                            }
                            else
                            {
                                resultNameSuffix = xVariableDisplay.Format(xDrawValue, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences, null, false, 0, false);
                            }
                            if (!string.IsNullOrEmpty(units))
                            {
                                resultNameSuffix += " " + units;
                            }


                            // create new zone
                            ProcedureType type = ((ResultsDoc)tab.HostDocument).GetZone(ttsReferenceZone).ProcedureType;
                            // The output zone copies the reference zone's procedure type and ramp
                            // type, and a FrequencySweep type selects the fixed two-column y
                            // layout below.
                            IResultsZone result = tab.HostDocument.Results.AddZone(type, false, false, false, false);
                            result.RampType = tab.HostDocument.GetZone(ttsReferenceZone).RampType;

                            // name master curve
                            if (!string.IsNullOrEmpty(ttsHelper.SessionName))
                            {
                                result.Name = string.Format("{0} - {1} ({2})", ttsHelper.SessionName, Resources.TTSMasterCurve.ToLower(), resultNameSuffix);
                            }
                            else
                            {
                                result.Name = string.Format("{0} ({1})", Resources.TTSMasterCurve.ToLower(), resultNameSuffix);
                            }

                            // generate report graph, but do not attach analysis
                            result.UseGenericCalculator = true;

                            StringBuilder sb = new StringBuilder();

                            // add x and y raw variables
                            int rawCount = 2;
                            // Column 0 holds the shifted x variable and column 1 the shift
                            // variable xDrawn; if both are the same variable, the matrix gets it
                            // once.
                            Guid[] raw = new Guid[rawCount];
                            raw[0] = xVariable;
                            raw[1] = xDrawn;
                            for (int i = 0; i < rawCount; i++)
                            {
                                if (!result.Matrix.ContainsVariable(raw[i]))
                                {
                                    result.Matrix.AddVariable(raw[i]);
                                }
                            }

                            // add y vars
                            int yCount = (type == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.FrequencySweep) ? 2 : ttsYVariables.Count;
                            // For FrequencySweep the y columns are the reference zone's
                            // equivalents of GPrime and GDoublePrime; otherwise they are the
                            // session's y variables in order. Each column's rule is looked up
                            // again for the variable actually used.
                            Guid[] yvar = new Guid[yCount];
                            TTSYShiftRule[] yvarRules = new TTSYShiftRule[yCount];
                            if (type == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.FrequencySweep)
                            {
                                List<Guid> reference = tab.HostDocument.GetZone(ttsReferenceZone).Matrix.GetVariables();
                                yvar[0] = VariablesManager.Instance.GetEquivalent(VariableConstants.GPrime, reference);
                                yvar[1] = VariablesManager.Instance.GetEquivalent(VariableConstants.GDoublePrime, reference);
                            }
                            IVariablePreferences pref = tab.HostDocument.VariablePreferences;
                            IVariableDisplay tempVariableDisplay = VariablesManager.Instance.FindVariable(xDrawn);
                            IVariableDisplay shiftVariableDisplay = VariablesManager.Instance.FindVariable(VariableConstants.XShift);
                            string tempVariableName = VariablesManager.Instance.FindVariable(xVariable).GetCurrentName(pref, "{0}",null);
                            string[] variableNames = new string[yCount];
                            for (int i = 0; i < yCount; i++)
                            {
                                if (type != CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.FrequencySweep)
                                {
                                    yvar[i] = ttsYVariables[i];
                                }
                                if (!result.Matrix.ContainsVariable(yvar[i]))
                                {
                                    result.Matrix.AddVariable(yvar[i]);
                                }
                                yvarRules[i] = ttsHelper.GetYShiftRule(yvar[i]);
                                variableNames[i] = VariablesManager.Instance.FindVariable(yvar[i]).GetCurrentName(pref, "{0}", null);
                            }
                            // AngularFrequency is added when only Frequency is present, so both
                            // forms exist in the output.
                            if (result.Matrix.ContainsVariable(VariableConstants.Frequency) && !result.Matrix.ContainsVariable(VariableConstants.AngularFrequency))
                            {
                                result.Matrix.AddVariable(VariableConstants.AngularFrequency);
                            }
                            result.Matrix.CalculatorActive = true;
                            result.Matrix.AddAvailableCalculatedVariables();


                            int rowCount = 0;
                            // The table starts with zero rows and grows by each source zone's
                            // point count. col marks the first row of the current source's block:
                            // sources of 10 and 15 points fill rows 0-9 and 10-24, for 25 rows in
                            // total.
                            TAMatrix table = new TAMatrix(rowCount, yCount + rawCount);

                            // populate results zone data with values calculate from fitting values
                            for (int row = 0; row < ttsZone.Matrix.PointCount; row++)
                            {
                                // determine source zone
                                IResultsZone source = tab.HostDocument.GetZone(ttsZone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, row));

                                // stream source data
                                sb.Append(source.Name);
                                // The logged xDrawn value is the one stored for this source zone
                                // in the shift zone.
                                sb.Append(string.Format("\t{0}: {1} {2}", tempVariableDisplay.GetCurrentName(pref, "{0}", null), tempVariableDisplay.Format(ttsZone.Matrix.GetDouble(xDrawn, row), pref, null, false, 0, false), tempVariableDisplay.GetCurrentUnits(pref, null)));
                                // The reference zone's log line gets an extra marker text from the
                                // resources.
                                if (source.Id == ttsReferenceZone)
                                {
                                    sb.Append(Resources.ResultsLogTTSMasterCurveFormatting2);
                                }
                                sb.Append("\n");
                                int sourceCount = source.Matrix.PointCount;

                                int col = rowCount;
                                rowCount += sourceCount;
                                table.RowCount = rowCount;

                                // determine shift factors for point
                                double xShift = ttsZone.Matrix.GetDouble(VariableConstants.XShift, row) - fittedX;
                                // The x shift is measured from fittedX, converted by the x rule
                                // and used as a power of ten, so a converted value of 1 multiplies
                                // every x of this source by 10 and a value of -0.5 by about 0.316.
                                double xShiftFactor = Math.Pow(10, ttsHelper.GetXShiftFactorForRule(xShift, ttsXShiftRule));

                                // The y shift is measured from fittedY, which is 0 unless
                                // generating at a temperature.
                                double yShift = ttsZone.Matrix.GetDouble(VariableConstants.YShiftTotal, row) - fittedY;
                                double[] yShiftFactors = new double[yCount];

                                // stream variable shift factors
                                sb.Append("\t");
                                sb.Append(string.Format(Resources.ResultsLogTTSMasterCurveFormatting, tempVariableName, shiftVariableDisplay.Format(xShiftFactor, pref, null, false, 0, false)));
                                sb.Append("\n");
                                for (int i = 0; i < yCount; i++)
                                {
                                    // Each y column gets its own factor from its rule, combining
                                    // the x and y shifts, again as a power of ten.
                                    yShiftFactors[i] = Math.Pow(10, ttsHelper.GetYShiftFactorForRule(xShift, yShift, yvarRules[i]));
                                    sb.Append("\t");
                                    sb.Append(string.Format(Resources.ResultsLogTTSMasterCurveFormatting, variableNames[i], shiftVariableDisplay.Format(yShiftFactors[i], pref, null, false, 0, false)));
                                    sb.Append("\n");
                                }

                                // copy and shift data points

                                for (int k = 0; k < sourceCount; k++)
                                {
                                    // Every source point is copied with x scaled by the x factor,
                                    // the same xDrawValue in column 1, and each y scaled by its
                                    // column's factor.
                                    table[col + k, 0] = source.Matrix.GetDouble(xVariable, k) * xShiftFactor;
                                    table[col + k, 1] = xDrawValue;
                                    for (int i = 0; i < yCount; i++)
                                    {
                                        table[col + k, rawCount + i] = source.Matrix.GetDouble(yvar[i], k) * yShiftFactors[i];
                                    }
                                }
                            }

                            // sort by xvariable
                            table.Sort(0);

                            // add data to results zone
                            ResultsMatrix output = result.Matrix;
                            // Rows are written in x order after the table sort, and the values are
                            // marked as experiment values, unlike the shift-zone writes.
                            output.AddPoint(rowCount);
                            for (int i = 0; i < rowCount; i++)
                            {
                                for (int j = 0; j < rawCount; j++)
                                {
                                    output.SetValue(raw[j], i, table[i, j], FromExperiment.Yes);
                                }
                                for (int j = 0; j < yCount; j++)
                                {
                                    output.SetValue(yvar[j], i, table[i, rawCount + j], FromExperiment.Yes);
                                }
                            }

                            // At a frequency the merged curve is mapped back to temperature. The
                            // fit supplies the WLF constants c1 and c2, or the Arrhenius Ea
                            // divided by 1000; the starting values 6.35, 100 and 59 remain if the
                            // fit rejects its input. Each row's frequency then becomes the target
                            // frequency, and its temperature becomes the value computed from the
                            // row's reduced frequency.
                            if (options.GenerateAt == TTSMasterCurveGenerateAt.FrequencyValue || options.GenerateAt == TTSMasterCurveGenerateAt.AngularFrequencyValue)
                            {
                                // find the aT temperature from the user input

                                AnalysisModel special = AnalysisManager.Instance.Create(options.Model == TTSMasterCurveModel.Arrhenius ? AnalysisModels.ArrheniusTTS : AnalysisModels.WLFTTS);
                                double c1 = 6.35;
                                double c2 = 100;
                                double ea = 59;

                                if (special.SetInputData(tab, ttsZone, null, null, new AnalysisVariables(VariableConstants.Temperature, new List<Guid> { VariableConstants.aT })))
                                {
                                    special.Start(AnalysisModelThreading.RunSynchronously);

                                    // get constants
                                    if (special is WLFTTSModel)
                                    {
                                        c1 = (special.Step as WLFTTSStep).C1;
                                        c2 = (special.Step as WLFTTSStep).C2;
                                    }
                                    else
                                    {
                                        ea = (special.Step as ArrheniusTTSStep).Ea / 1000;
                                    }
                                }

                                // convert user input to frequency
                                double frequency = options.Value;
                                // Angular input is converted to hertz by dividing by 2π, so 62.83
                                // rad/s becomes 10 Hz.
                                if (options.GenerateAt == TTSMasterCurveGenerateAt.AngularFrequencyValue)
                                {
                                    frequency /= (2 * Math.PI);
                                }

                                // determine frequency variable to modify:
                                Guid freqVariable = Guid.Empty;
                                // The column rewritten is the first one present among DEFrequency,
                                // Frequency and AngularFrequency, in that order.
                                if (output.ContainsVariable(VariableConstants.DEFrequency))
                                {
                                    freqVariable = VariableConstants.DEFrequency;
                                }
                                else if (output.ContainsVariable(VariableConstants.Frequency))
                                {
                                    freqVariable = VariableConstants.Frequency;
                                }
                                else if (output.ContainsVariable(VariableConstants.AngularFrequency))
                                {
                                    freqVariable = VariableConstants.AngularFrequency;
                                }

                                for (int row = 0; row < rowCount; row++)
                                {
                                    double originalFreq = output.GetDouble(freqVariable, row);
                                    // Angular values are converted to hertz, so they compare with
                                    // the target frequency in the same unit.
                                    if (freqVariable == VariableConstants.AngularFrequency)
                                    {
                                        originalFreq /= (2 * Math.PI);                                          
                                    }
                                    
                                    // get reduced frequency
                                    double reduced = originalFreq / frequency;

                                    // get temp
                                    double t = output.GetDouble(VariableConstants.Temperature, row) - -273.15;

                                    // reduced is the row's frequency over the target, so 100 Hz at
                                    // a 10 Hz target gives 10; t is the row's Temperature value
                                    // made absolute by adding 273.15.
                                    double original;

                                    // WLF solves log10(reduced) = c1·(t − T)/(c2 + T − t) for T;
                                    // with c1 6.35, c2 100, t 300 and reduced 10, T = (1905 + 300
                                    // − 100)/7.35 ≈ 286.4. Arrhenius uses 1/T = 1/t +
                                    // 8.31451·ln(reduced)/(Ea·1000); with t 300, ln(reduced) 1 and
                                    // Ea 59, T ≈ 287.8.
                                    if (options.Model == TTSMasterCurveModel.WLF)
                                    {
                                        // calculate the original temperature (WLF)
                                        original = ((c1 * t) + (Math.Log10(reduced) * t) - (Math.Log10(reduced) * c2)) / (Math.Log10(reduced) + c1);
                                    }
                                    else
                                    {
                                        // calculate the original temperature (Arrhenius)
                                        original = (1 / ((1 / t) + ((8.31451 * Math.Log(reduced)) / (ea * 1000))));
                                    }


                                    // reset back to original frequency, and recalculated temperature
                                    output.SetValue(freqVariable, row, frequency, FromExperiment.Yes);                                    
                                    // The frequency is first written as the target in hertz and
                                    // then overwritten with the angular value when the column is
                                    // angular. The temperature goes back to the stored scale by
                                    // subtracting 273.15.
                                    output.SetValue(VariableConstants.Temperature, row, original + -273.15, FromExperiment.Yes);
                                    if (freqVariable == VariableConstants.AngularFrequency)
                                        output.SetValue(freqVariable, row, frequency * 2 * Math.PI, FromExperiment.Yes);
                                }
                                output.Zone.RampType = 2;

                                IVariableDisplay variableDisplay = VariablesManager.Instance.FindVariable(options.GenerateAt == TTSMasterCurveGenerateAt.AngularFrequencyValue ? VariableConstants.AngularFrequency : VariableConstants.Frequency);
                                double value = variableDisplay.ConvertToDisplay(options.Value, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences, null);
                                // The zone name is rebuilt from the entered frequency, rounded to
                                // one decimal in display units and followed by the unit, replacing
                                // the temperature suffix set earlier.
                                value = Math.Round(value * 10) / 10;
                                string suffix = value.ToString("f1") + " " + variableDisplay.GetCurrentUnits(EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences, null);

                                if (!string.IsNullOrEmpty(ttsHelper.SessionName))
                                {
                                    result.Name = string.Format("{0} - {1} ({2})", ttsHelper.SessionName, Resources.TTSMasterCurve.ToLower(), suffix);
                                }
                                else
                                {
                                    result.Name = string.Format("{0} ({1})", Resources.TTSMasterCurve.ToLower(), suffix);
                                }                                
                            }

                            // duplicate the graph settings from the reference curve to this display
                            settings = tab.DuplicateSettingsWithNewZone(result.Id);
                            // Settings are duplicated inside the transaction, while
                            // RevertNewZoneToDuplicate runs after it closes and only when a zone
                            // was created.
                            newZoneId = result.Id;


                            // for reporting purposes, must not always use base variables
                            result.CanDelete = true;

                            // log to original zone
                            tab.HostDocument.AddResultsLogRecord(ResultsLogItemType.Information, 12154, Trios.Properties.Resources.ResultsLogTTSMasterCurveGenerated, result.Name, sb.ToString());
                        }

                        // revert the new zone
                        if (settings != null && newZoneId != Guid.Empty)
                        {
                            tab.RevertNewZoneToDuplicate(settings, newZoneId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs a whole session as one chain. An intro dialog comes first unless suppressed;
        /// cancelling it aborts, and the suppress choice is saved only on OK. Then come the graph
        /// variables setup command, begin, options and a forced-prompt reference choice. A
        /// forced-prompt automatic shift and master-curve generation follow; generation runs
        /// whatever the shift returns. A begun session is ended even when a later step is
        /// cancelled, and TTSWizardActive is set for the whole chain and reset in finally.
        /// </summary>
        public void TTSQuickWizard()
        {
            bool wizardAborted = false;

            // check to see if dialog should be suppressed
            if (!_analysis.AnalysisViewSettings.TTSOptions.SuppressWizardDialog)
            {
                using (var sentinel = DialogWrapper.CreateFromForm(new TTSWizardForm()))
                {
                    try
                    {
                        tab.OnModalFormShown();
                        (DialogResult result, bool suppressDialog) = sentinel.ShowDialog(
                            (res, dlg) => dlg.SuppressDialog,
                            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_Analysis_GetTTSWizardFormSuppressDialogResponse());

                        if (result == DialogResult.OK)
                        {
                            _analysis.AnalysisViewSettings.TTSOptions.SuppressWizardDialog = suppressDialog;
                            _analysis.AnalysisViewSettings.TTSOptions.Save(EuphylliaAppWrap.Instance.Prefs);
                        }
                        else
                        {
                            wizardAborted = true;
                        }
                    }
                    finally
                    {
                        tab.OnModalFormClosed();
                    }
                }
            }


            if (!wizardAborted)
            {
                try
                {
                    TTSWizardActive = true;
                    if (tab.Graph.HandleCmd(new MenuItemWrapper("GraphVariablesSetup")))
                    {
                        if (TTSBeginSession())
                        {
                            if (TTSShowOptions())
                            {
                                if (TTSSetReferenceCurve(true))
                                {
                                    TTSShiftAllCurves(true);
                                    TTSGenerateMasterCurve();
                                }
                            }
                            TTSEndSession();
                        }
                    }
                }
                finally
                {
                    TTSWizardActive = false;
                }
            }
        }

        public bool TTSCanShowOptions
        {
            get
            {
                return TTSActive;
            }
        }

        /// <summary>
        /// Shows the options dialog for the session's TTSOptions. On OK the options are saved to
        /// preferences, then the y bases and curve move types are recomputed, since the base
        /// calculation reads the saved base type.
        /// </summary>
        public bool TTSShowOptions()
        {
            bool success = false;
            if (TTSCanShowOptions)
            {
                TTSOptions options = _analysis.AnalysisViewSettings.TTSOptions;

                using (var sentinel = DialogWrapper.CreateFromForm(new TTSOptionsForm(options)))
                {
                    DialogResult result = DialogResult.Cancel;
                    tab.OnModalFormShown();
                    try
                    {
                        result = sentinel.ShowDialog(
                            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Analysis_TTS_GetTTSOptionsFormResponse(options));
                    }
                    finally
                    {
                        tab.OnModalFormClosed();
                    }

                    // if OK set options and change graph behavior
                    if (result == DialogResult.OK)
                    {
                        _analysis.AnalysisViewSettings.TTSOptions.Save(EuphylliaAppWrap.Instance.Prefs);
                        TTSCalculateYShiftBaseFactors();
                        TTSUpdateGraphCurvesMoveType();
                        success = true;
                    }
                }
            }

            return success;
        }

        public bool TTSCanToggleShiftDirection
        {
            get
            {
                return TTSActive;
            }
        }

        /// <summary>
        /// Flips between horizontal-only moves and vertical mode and reapplies move types; stored
        /// shifts are not changed.
        /// </summary>
        public void TTSToggleShiftDirection()
        {
            if (TTSCanToggleShiftDirection)
            {
                TTSHorizontal = !TTSHorizontal;
                TTSUpdateGraphCurvesMoveType();
            }
        }

        /// <summary>
        /// Horizontal nudges need horizontal mode and a selected curve other than the reference;
        /// the left, right and small-step guards reuse this one.
        /// </summary>
        public bool TTSCanLargeLeft
        {
            get
            {
                return TTSActive &&
                    TTSHorizontal &&
                    tab.SelectedZoneId != Guid.Empty &&
                    tab.SelectedZoneId != ttsReferenceZone;
            }
        }

        public void TTSLargeLeft()
        {
            if (TTSCanLargeLeft)
            {
                // Large steps are 0.1 and small steps 0.01; each is converted by the x rule before
                // it is added to the stored shift.
                TTSShiftSelectedCurveX(-0.1);
            }
        }

        public bool TTSCanLargeRight
        {
            get
            {
                return TTSCanLargeLeft;
            }
        }
        public void TTSLargeRight()
        {
            if (TTSCanLargeRight)
            {
                TTSShiftSelectedCurveX(0.1);
            }
        }
        public bool TTSCanLargeUp
        {
            get
            {
                // Vertical nudges need vertical mode, a selected curve other than the reference,
                // and a selected y variable whose rule is not Temperature. The first selected y
                // variable must exist and be one of ttsYVariables, or the lookup throws.
                return TTSActive &&
                    !TTSHorizontal &&
                    tab.SelectedZoneId != Guid.Empty &&
                    tab.SelectedZoneId != ttsReferenceZone &&
                    ttsYShiftRules[ttsYVariables.IndexOf(tab.SelectedYVariablesId[0])] != TTSYShiftRule.Temperature;
            }
        }

        public void TTSLargeUp()
        {
            if (TTSCanLargeUp)
            {
                // Up adds and down subtracts the same step sizes as the horizontal commands,
                // routed by the y rule in TTSShiftSelectedCurveY.
                TTSShiftSelectedCurveY(0.1);
            }
        }
        public bool TTSCanLargeDown
        {
            get { return TTSCanLargeUp; }
        }
        public void TTSLargeDown()
        {
            if (TTSCanLargeDown)
            {
                TTSShiftSelectedCurveY(-0.1);
            }
        }

        public bool TTSCanLeft
        {
            get
            {
                return TTSCanLargeLeft;
            }
        }
        public void TTSLeft()
        {
            if (TTSCanLeft)
            {
                TTSShiftSelectedCurveX(-0.01);
            }
        }

        public bool TTSCanRight
        {
            get
            {
                return TTSCanLargeLeft;
            }
        }
        public void TTSRight()
        {
            if (TTSCanRight)
            {
                TTSShiftSelectedCurveX(0.01);
            }
        }
        
        public bool TTSCanUp
        {
            get
            {
                return TTSCanLargeUp;
            }
        }
        public void TTSUp()
        {
            if (TTSCanUp)
            {
                TTSShiftSelectedCurveY(0.01);
            }
        }

        public bool TTSCanDown
        {
            get
            {
                return TTSCanLargeUp;
            }
        }
        public void TTSDown()
        {
            if (TTSCanDown)
            {
                TTSShiftSelectedCurveY(-0.01);
            }
        }

        /// <summary>
        /// Re-validates after the graph's variables change. On success the new choice replaces the
        /// stored one and the curves are refactored; otherwise the missing-variable message is
        /// shown and the session keeps its previous variables.
        /// </summary>
        public void OnGraphVariablesChanged()
        {
            if (TTSActive && ttsZone != null)
            {
                List<Guid> variables;
                if (TTSCheckGraphVariables(out variables))
                {
                    TTSWriteVariablesToShiftZones(variables);
                    TTSInitializeYVariables();
                    TTSUpdateGraphFromShiftZone();
                }
            }
        }

        public void OnGraphSelectionChanged()
        {
            if (TTSActive && ttsZone != null)
            {
                // Move types depend on the selected y variable, so they are recomputed whenever
                // the selection changes during a session.
                TTSUpdateGraphCurvesMoveType();
            }
        }

        #endregion
    }
}
