/*
 * Smooths the one selected Y variable of the selected zone in a graph tab, writing the smoothed
 * values back into that zone's data. CanPerformAnalysis decides whether smoothing is allowed, and
 * PerformAnalysis has two paths. On a first run it creates a curve manipulator, saves the Y
 * values, smooths once with the stored window and can open a modal parameters form. While that
 * form is open, the static _smoothingForm makes further calls take a rerun path that restores the
 * saved values and smooths again with the form's window. Smooth runs the smoothing model in the
 * foreground inside document and zone transactions, copies the results back by original point
 * number and records an undo entry.
 */
using System;

using Trios.Analysis;

using CalroVex;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using System.Windows.Forms;

namespace Trios.DocTabs
{
    /// <summary>
    /// Part of the GraphTab class to handle editing of the graph for smoothing
    /// </summary>
    internal class GraphTabAnalysisSmooth
    {
        /// <summary>
        /// The owning tab; every selection, document, graph and undo access here goes through it.
        /// </summary>
        private GraphTab GraphTab { get; set; }
         
        // if analysis is already in progress we need to give back the same form so the GUI identities can be shown correctly

        static SmoothingInputParametersForm _smoothingForm = null;

        public GraphTabAnalysisSmooth(GraphTab graphTab)
        {
            GraphTab = graphTab;
        }

        /// <summary>
        /// The smoothing window size
        /// </summary>
        public double SmoothWindow
        {
            // Backed by the shared AnalysisOptions singleton, and the setter saves the defaults on
            // every assignment, not only when the value changes.
            get { return AnalysisOptions.Instance.SmoothingWindow; }
            set
            {
                AnalysisOptions analysisOptions = AnalysisOptions.Instance;
                analysisOptions.SmoothingWindow = value;
                analysisOptions.SaveDefaults();
            }
        }

        /// <summary>
        /// Used to decide if smoothing can be performed
        /// </summary>
        /// <returns></returns>
        public bool CanPerformAnalysis()
        {
            // While delayed updates are enabled, smoothing is always refused.
            if (!GraphTab.DelayedUpdateEnabled)
            {
                if (GraphTab.SupportsAnalysis && GraphTab.HostDocument != null)
                {
                    IResultsZone resultsZone = ((IResultsDocEx)GraphTab.HostDocument).GetZone(GraphTab.SelectedZoneId);

                    if (resultsZone != null)
                    {
                        // All of these must hold. For example, a tab with two Y variables
                        // selected, or with an analysis already active, gives false.
                        return GraphTab.SelectedZoneId != Guid.Empty
                            && GraphTab.SelectedXVariableId != Guid.Empty
                            && GraphTab.SelectedYVariablesId.Count == 1
                            && resultsZone.Matrix.IsVariableUserEditable(GraphTab.SelectedYVariablesId[0])
                            && !GraphTab.IsAnalysisOrAutoAnalysisActive;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Button to perform smoothing has been pressed
        /// </summary>
        public void PerformAnalysis(bool showDialog)
        {
            // rerunning analysis
            if (_smoothingForm != null)
            {
                // Rerun path: the form's manipulator is reused, so the result applies to the same
                // zone that the first run chose.
                var manipulator = _smoothingForm.Manipulator as CurveManipulator;
                CheckParameter.ForNull(manipulator);

                if (manipulator != null)
                {
                    // Restores the values saved by SaveAdjustedZoneY on the first pass, so each
                    // rerun smooths those values and not the previous smoothing output.
                    manipulator.RestoreAdjustedZoneY();
                    // Takes the window from the form, while the descriptor uses the window type
                    // stored in the options.
                    Smooth
                    (
                        manipulator.FirstAdjustedZoneId, 
                        manipulator, 
                        _smoothingForm.Window,
                        SmoothingInputParametersForm.WindowDescriptor(AnalysisOptions.Instance.DerivativeAndSmoothingWindowType, _smoothingForm.Window)
                    );
                }
            }
            else if (CanPerformAnalysis())
            {
                // When no manipulator is returned, nothing is smoothed and no form is shown.
                var manipulator = GraphTab.CurveManipulatorHelper.AddZoneManipulatorIfRequired();
                if (manipulator != null)
                {
                    manipulator.SubManipulationType = AnalysisModels.Smoothing;
                    // The Y values are saved before the first smoothing, giving later reruns a
                    // baseline to restore.
                    manipulator.SaveAdjustedZoneY();

                    // The first smoothing uses the stored default window, so the curve already
                    // shows a result when the form opens.
                    Smooth
                    (
                        manipulator.FirstAdjustedZoneId, 
                        manipulator,
                        AnalysisOptions.Instance.SmoothingWindow,
                        SmoothingInputParametersForm.WindowDescriptor(AnalysisOptions.Instance.DerivativeAndSmoothingWindowType, AnalysisOptions.Instance.SmoothingWindow)
                    );

                    // Without the dialog, smoothing is applied once and the extra undo entry and
                    // color reset below are skipped.
                    if (showDialog)
                    {
                        manipulator.UpdateCurveColor(true);
                        // Stored in the static field before ShowDialog, so PerformAnalysis calls
                        // made while the modal form is open take the rerun branch.
                        _smoothingForm = new SmoothingInputParametersForm
                        (
                            GraphTab, 
                            manipulator, 
                            AnalysisOptions.Instance.SmoothingWindow, 
                            AnalysisOptions.Instance.DerivativeAndSmoothingWindowType
                        );

                        // Blocks until the form closes; reruns happen inside this call.
                        _smoothingForm.ShowDialog();
                        manipulator.AddUndo(new ResultsDocCommand(ResultsDocUndoableAction.Manipulate, string.Empty), CurveManipulatorUndoableAction.None);

                        // reset
                        _smoothingForm = null;
                        manipulator.UpdateCurveColor();
                    }
                }
            }
        }

        /// <summary>
        /// Smooth the data and summary data (confidence bands need smoothing too)
        /// </summary>
        /// <param name="manipulator"></param>
        private void Smooth(Guid zoneId, CurveManipulator manipulator, double smoothingWindow, string smoothingDescriptor)
        {
            // Checked again here, so Smooth on either path does nothing unless smoothing is
            // currently allowed.
            if (CanPerformAnalysis())
            {
                if (GraphTab.HostDocument != null)
                {
                    // The current cursor is kept so it can be put back after the wait cursor.
                    Cursor cursor = MainApp.App.MainForm.Cursor;

                    // force a data changed so the graph gets updated during the perform analysis
                    using (Transaction tr = Transaction.On(GraphTab.HostDocument))
                    {
                        MainApp.App.MainForm.Cursor = Cursors.WaitCursor;

                        // Use the selected zone for building the data curve - all other calculations use the actual manipulator zone and variable
                        IResultsZone resultsZone = ((IResultsDocEx)GraphTab.HostDocument).GetZone(zoneId);
                        // Read before the selected zone changes; this same variable id is used
                        // both to read the output zone and to write into the target zone.
                        Guid sourceYId = GraphTab.SelectedYVariablesId[0];
                        Guid previousZoneId = GraphTab.SelectedZoneId;
                        // The tab's selected zone is temporarily switched to the manipulator's
                        // zone, so point range lookup and input setup use that zone; the old id is
                        // put back after the inner transaction.
                        GraphTab.SelectedZoneId = zoneId;

                        using (Transaction outputDataTransaction = Transaction.On(resultsZone))
                        {
                            // The cast gives null if the created model is not a SmoothingModel,
                            // and then nothing runs.
                            SmoothingModel smoothing = AnalysisManager.Instance.Create(AnalysisModels.Smoothing) as SmoothingModel;
                            CheckParameter.ForNull(smoothing);

                            if (smoothing != null)
                            {
                                smoothing.SmoothingType = AnalysisOptions.Instance.SmoothingTechnique;
                                smoothing.WindowType = AnalysisOptions.Instance.DerivativeAndSmoothingWindowType;
                                smoothing.Window = smoothingWindow;

                                PointRangeCollection selectedPointRanges = null;
                                // Only the first selected range is used. For example, a selection
                                // of points 10 to 50 limits the model to points 10 through 50.
                                bool lineSegmentsOnly = GraphTab.GetSelectedPointRanges(out selectedPointRanges, false);
                                if (lineSegmentsOnly)
                                {
                                    int startPoint = selectedPointRanges[0].Start;
                                    int endPoint = selectedPointRanges[0].End;

                                    GraphTab.SetModelLimits(resultsZone, startPoint, endPoint, smoothing);
                                }

                                if (GraphTab.AnalysisSetInputData(smoothing, Guid.Empty))
                                {
                                    if (smoothing.CanRun)
                                    {
                                        // Runs in the foreground, so the output zone is complete
                                        // when it is read on the next lines.
                                        smoothing.Start(AnalysisModelThreading.Foreground);

                                        // our output zone
                                        IResultsZone outputZone = smoothing.GetOutputZone(smoothing.OutputZoneIds[0]);

                                        // Each output row carries its original point number. For
                                        // example, row 0 with original number 10 writes its value
                                        // into point 10 of the zone, and points outside the
                                        // model's limits keep their values.
                                        int count = outputZone.Matrix.PointCount;
                                        for (int i = 0; i < count; i++)
                                        {
                                            double value = outputZone.Matrix.GetDouble(sourceYId, i);
                                            int originalPointNumber = outputZone.Matrix.GetInt(AnalysisVariableConstants.OriginalPointNumber, i);
                                            resultsZone.Matrix.SetValue(sourceYId, originalPointNumber, value);
                                        }

                                        // Write undo before refreshing the graph curves
                                        string description = string.Format(Trios.Properties.Resources.UndoSmooth, smoothingDescriptor);
                                        // Recorded before the selection highlights are refreshed,
                                        // with the window descriptor in the undo text.
                                        manipulator.AddUndo(GraphTab.GetResultsDocCommand(null, resultsZone.Name, ResultsDocUndoableAction.Smooth, description), CurveManipulatorUndoableAction.AdjustData);

                                        // Force update of the selected points highlights after the smoothing - if points were selected
                                        IGraphCurveSelection graphCurveSelection = GraphTab.Graph.CurveSelection;
                                        if (graphCurveSelection != null && graphCurveSelection.AnyPointsSelected)
                                        {
                                            graphCurveSelection.ForceUpdateSelectedPoints();
                                        }
                                    }
                                    else
                                    {
                                        // Shows the model's own error title and message when its
                                        // inputs do not allow a run.
                                        TAMessageBox.Show(GraphTab, smoothing.ErrorTitle, smoothing.ErrorMessage, MessageBoxIcon.Warning);
                                    }
                                }
                            }
                        }

                        // Restored after the zone transaction ends but still inside the document
                        // transaction.
                        GraphTab.SelectedZoneId = previousZoneId;
                    }

                    // Puts back the cursor saved before the wait cursor was set.
                    MainApp.App.MainForm.Cursor = cursor;
                }
            }
        }
    }
}
