/*
 * Runs the desmear analysis on a graph tab's single selected Y curve and writes the result back
 * into the zone's matrix. PerformAnalysis has two paths. While the shared static parameters form
 * is open, it restores the saved Y data and runs again with the form's window and time constant.
 * Otherwise it checks CanPerformAnalysis, attaches a zone manipulator, snapshots the Y data, runs
 * with the AnalysisOptions defaults, and can show the form modally. Desmear does the work inside
 * document and zone transactions, copies each output point back by its original point number, and
 * records an undo entry.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Trios.Analysis;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using TAProperties = CalroVex.Utils.Properties;

namespace Trios.DocTabs
{
    internal class GraphTabAnalysisDesmear
    {
        // only one instance of desmearing form shared by all GraphTabs
        static private DesmearInputParametersForm _desmearingForm;

        private GraphTab GraphTab { get; set; }

        public GraphTabAnalysisDesmear(GraphTab graphTab)
        {
            GraphTab = graphTab;
        }

        /// <summary>
        /// Reads and writes the shared AnalysisOptions singleton, and saves the defaults on every
        /// set. A change is therefore seen by every tab.
        /// </summary>
        public double DesmearWindow
        {
            get
            {
                return AnalysisOptions.Instance.DesmearingWindow;
            }
            set
            {
                AnalysisOptions options = AnalysisOptions.Instance;
                options.DesmearingWindow = value;
                options.SaveDefaults();
            }
        }

        public bool CanPerformAnalysis()
        {
            if (!GraphTab.DelayedUpdateEnabled && GraphTab.SupportsAnalysis && GraphTab.HostDocument != null)
            {
                IResultsZone zone = GraphTab.HostDocument.GetZone(GraphTab.SelectedZoneId);
                if (zone != null)
                {
                    // Needs exactly one user-editable Y variable, no active analysis, an
                    // experiment-time variable, and a thermal results file. A missing zone gives
                    // false.
                    return GraphTab.SelectedZoneId != Guid.Empty &&
                            GraphTab.SelectedXVariableId != Guid.Empty &&
                            GraphTab.SelectedYVariablesId.Count == 1 &&
                            zone.Matrix.IsVariableUserEditable(GraphTab.SelectedYVariablesId[0]) &&
                            !GraphTab.IsAnalysisOrAutoAnalysisActive &&
                            zone.Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds) &&
                            zone.Matrix.File != null &&
                            zone.Matrix.File.IsThermalResultsFile;
                }
            }
            return false;
        }

        public DialogResult PerformAnalysis(bool showDialog)
        {
            DialogResult result = DialogResult.None;
            // The form field is non-null only while the dialog below is open, so any call made
            // during that modal loop takes this path.
            if (_desmearingForm != null)
            {
                CurveManipulator manipulator = _desmearingForm.Manipulator as CurveManipulator;
                CheckParameter.ForNull(manipulator);
                if (manipulator != null)
                {
                    // Restores the snapshot before running again, so each run starts from the
                    // original data rather than from the previous desmear result.
                    manipulator.RestoreAdjustedZoneY();
                    Desmear(manipulator.FirstAdjustedZoneId, manipulator, _desmearingForm.Window, _desmearingForm.TimeConstant,
                        DesmearInputParametersForm.WindowDescriptor(_desmearingForm.Window, _desmearingForm.TimeConstant));
                }
            }
            else if (CanPerformAnalysis())
            {
                // If no manipulator is returned, nothing runs and DialogResult.None is returned.
                CurveManipulator manipulator = GraphTab.CurveManipulatorHelper.AddZoneManipulatorIfRequired();
                if (manipulator != null)
                {
                    manipulator.SubManipulationType = AnalysisModels.Desmear;
                    // Takes the snapshot that the form path restores on each later run.
                    manipulator.SaveAdjustedZoneY();

                    Desmear(manipulator.FirstAdjustedZoneId, manipulator,
                        AnalysisOptions.Instance.DesmearingWindow, AnalysisOptions.Instance.DesmearingTimeConstant, 
                        DesmearInputParametersForm.WindowDescriptor(AnalysisOptions.Instance.DesmearingWindow, AnalysisOptions.Instance.DesmearingTimeConstant));
                    if (showDialog)
                    {
                        manipulator.UpdateCurveColor(true);
                        // Stored in the static field before ShowDialog, so calls made while the
                        // dialog is open reuse this manipulator.
                        _desmearingForm = new DesmearInputParametersForm(GraphTab, manipulator, AnalysisOptions.Instance.DesmearingWindow, AnalysisOptions.Instance.DesmearingTimeConstant);
                        result = _desmearingForm.ShowDialog();
                        manipulator.AddUndo(new ResultsDocCommand(ResultsDocUndoableAction.TriggerRefreshGraphs, string.Empty), CurveManipulatorUndoableAction.None);
                        _desmearingForm.Dispose();
                        // Cleared so that the next call takes the fresh-setup path again.
                        _desmearingForm = null;
                        manipulator.UpdateCurveColor();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// At this time the user has the ability to select either the manipulated or original 
        /// zone. This method makes sure that we always send the original zone to this method.
        /// </summary>
        private void Desmear(Guid zoneId, CurveManipulator manipulator, double desmearingWindow, double desmearingTimeConstant, string desmearingDescriptor)
        {
            // Checks CanPerformAnalysis again, so a run requested from the form does nothing if
            // the tab no longer qualifies.
            if (CanPerformAnalysis() && GraphTab.HostDocument != null)
            {
                Cursor currentCursor = App.MainForm.Cursor;
                using (Transaction transaction = Transaction.On(GraphTab.HostDocument))
                {
                    App.MainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    IResultsZone currentResultsZone = GraphTab.HostDocument.GetZone(zoneId);

                    // The Y variable and selected zone are saved because SelectedZoneId is
                    // switched to the manipulator's zone. Point ranges and input data are then
                    // taken from that zone, and the original selection is restored after the zone
                    // transaction.
                    Guid savedYVariablesId = GraphTab.SelectedYVariablesId[0];
                    Guid savedZoneId = GraphTab.SelectedZoneId;

                    GraphTab.SelectedZoneId = zoneId;

                    using (Transaction t = Transaction.On(currentResultsZone))
                    {
                        DesmearModel desmear = AnalysisManager.Instance.Create(AnalysisModels.Desmear) as DesmearModel;
                        CheckParameter.ForNull(desmear);
                        if (desmear != null)
                        {
                            desmear.Window = desmearingWindow;
                            desmear.TimeConstant = desmearingTimeConstant;

                            PointRangeCollection rangeCollection;
                            // Only when this returns true are the model's limits set, and then
                            // only from the first selected range.
                            bool downSampled = GraphTab.GetSelectedPointRanges(out rangeCollection, false);
                            if (downSampled)
                            {
                                int start = rangeCollection[0].Start;
                                int end = rangeCollection[0].End;
                                GraphTab.SetModelLimits(currentResultsZone, start, end, desmear);
                            }
                            if (GraphTab.AnalysisSetInputData(desmear))
                            {
                                if (!desmear.CanRun)
                                {
                                    // If the model cannot run, only a warning is shown and the
                                    // data stay unchanged.
                                    TAMessageBox.Show(GraphTab, desmear.ErrorTitle, desmear.ErrorMessage, MessageBoxIcon.Warning);
                                }
                                else
                                {
                                    // Runs synchronously on the main thread, so the output zone is
                                    // ready on the next line.
                                    desmear.Start(AnalysisModelThreading.MainThread);
                                    IResultsZone outputZone = desmear.GetOutputZone(desmear.OutputZoneIds[0]);

                                    int numPoints = outputZone.Matrix.PointCount;
                                    // Each output point carries its original point number. For
                                    // example, output point 0 with original number 120 overwrites
                                    // row 120, so a limited range changes only the rows it covers.
                                    for (int p = 0; p < numPoints; p++)
                                    {
                                        double yVal = outputZone.Matrix.GetDouble(savedYVariablesId, p);
                                        int originalPointNumber = outputZone.Matrix.GetInt(AnalysisVariableConstants.OriginalPointNumber, p);

                                        currentResultsZone.Matrix.SetValue(savedYVariablesId, originalPointNumber, yVal, FromExperiment.No);
                                    }
                                    string description = string.Format(Trios.Properties.Resources.UndoDesmear, desmearingDescriptor);
                                    // Records the change as an AdjustData undo step described by
                                    // the window descriptor.
                                    manipulator.AddUndo(GraphTab.GetResultsDocCommand(null, currentResultsZone.Name, 
                                        ResultsDocUndoableAction.Desmear, description, null, null), CurveManipulatorUndoableAction.AdjustData);
                                    IGraphCurveSelection curveSelection = GraphTab.Graph.CurveSelection;
                                    // Refreshes any existing point selection so that it reflects
                                    // the new Y values.
                                    if (curveSelection != null && curveSelection.AnyPointsSelected)
                                    {
                                        curveSelection.ForceUpdateSelectedPoints();
                                    }
                                }
                            }
                        }
                    }
                    GraphTab.SelectedZoneId = savedZoneId;
                }
                // The cursor is restored after the document transaction has been disposed.
                App.MainForm.Cursor = currentCursor;
            }
        }
    }
}
